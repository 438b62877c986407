/*
 * Scene 0, the main menu: MainMenuManger with its animated panels, level buttons and upgrades, the
 * costume shop (CostumManager, CostumSetting and the character), the coin shop (InAppStore on the
 * billing stand-in), the leaderboard (HSController, HighScoreScript, HighScoreShower), the camera
 * and the FPS overlay.
 */
using UnityEngine;
using UnityEngine.UI;

static class MainMenuScene
{
    /// <summary>
    /// Build sets up the main menu. MainMenuManger gets its panels and texts, and the costume shop,
    /// the store and the leaderboard each get a reference back to the menu or their own settings.
    /// </summary>
    public static void Build()
    {
        Make.Fps();
        Make.MainCamera().gameObject.AddComponent<Animator>();
        GameObject canvas = Make.Obj("Canvas");

        MainMenuManger menu = Make.Add<MainMenuManger>("MainMenuManger");
        menu.gameObject.AddComponent<AdadPlugin>();
        menu.clickSE = Make.Audios("ClickSE", menu.gameObject, 3, 0.2f);
        menu.buySucces = Make.Audio("BuySuccess", menu.gameObject, 0.5f);
        menu.coinText = Make.Text("CoinText", canvas);

        // The order of these names matters. Each object gets an Animation, hideInClick keeps their
        // GameObjects in this order, and shopButton is read back from index 6, "ShopButton".
        string[] buttons = { "PlayButton", "InfoButton", "UpgrateButton", "HSButton", "CostumButton", "BuyingCoinButton", "ShopButton" };
        menu.hideInClick = new GameObject[buttons.Length];
        for (int i = 0; i < buttons.Length; i++) menu.hideInClick[i] = Make.Add<Animation>(buttons[i], canvas).gameObject;
        menu.shopButton = menu.hideInClick[6].GetComponent<Animation>();

        menu.InfoPanel = Make.Add<Animation>("InfoPanel", canvas);
        menu.ShopPanel = Make.Add<Animation>("ShopPanel", canvas);
        menu.HSPanel = Make.Add<Animation>("HSPanel", canvas);
        menu.requestCommentPanel = Make.Add<Animation>("RequestCommentPanel", canvas);
        menu.costumMenuPanel = Make.Add<Animation>("CostumMenuPanel", canvas);
        menu.getNamePanel = Make.Add<Animation>("GetNamePanel", canvas);
        // The coinNotEnough field is bound to the object named BuyingCoinPanel.
        menu.coinNotEnough = Make.Add<Animation>("BuyingCoinPanel", canvas);

        menu.SelectLevelPanel = Make.Add<Animation>("SelectLevelPanel", canvas);
        GameObject levels = menu.SelectLevelPanel.gameObject;
        menu.highScoreShowers = new Text[8];
        // The eight best-score texts hold levels at indices 0 to 3 and mini-games at 4 to 7. For i
        // = 2, index 2 is Level3Best and index 6 is MiniGame3Best.
        for (int i = 0; i < 4; i++)
        {
            menu.highScoreShowers[i] = Make.Text("Level" + (i + 1) + "Best", levels);
            menu.highScoreShowers[i + 4] = Make.Text("MiniGame" + (i + 1) + "Best", levels);
        }
        // Only levels 3 and 4 get locks, each a four-object array from Locks.
        menu.level3Objects = Locks(3, levels);
        menu.level4Objects = Locks(4, levels);

        menu.upgratePanel = Make.Add<Animation>("UpgratePanel", canvas);
        GameObject upgrades = menu.upgratePanel.gameObject;
        menu.speedItemUpgrateText = Make.Text("SpeedItemLevel", upgrades);
        menu.SIcostText = Make.Text("SpeedItemCost", upgrades);
        menu.PBItemUpgrateText = Make.Text("PBItemLevel", upgrades);
        menu.PIcostText = Make.Text("PBItemCost", upgrades);
        menu.randomItemUpgrateText = Make.Text("RandomItemLevel", upgrades);
        menu.RIcostText = Make.Text("RandomItemCost", upgrades);
        menu.feakNumberUpgrate = 2;
        // The six upgrade costs rise by growing steps: 400, 600, 800, 1000 and 1200.
        menu.costOfUpgrates = new[] { 600, 1000, 1600, 2400, 3400, 4600 };

        menu.fadePanel = Make.Obj("FadeInPanel", canvas, false);
        menu.panelObject = Make.Obj("FadeOutPanel", canvas, false);
        menu.panelAnimator = menu.panelObject.AddComponent<Animator>();
        menu.loadingText = Make.Text("LoadingText", menu.panelObject);
        menu.loadingTexts = new[] { "Loading...", "Off to the office...", "The boss is watching..." };

        BuildCostumes(menu, menu.costumMenuPanel.gameObject);

        InAppStore store = Make.Add<InAppStore>("InAppStore");
        store.gameObject.AddComponent<CheckIABValidate>();
        store.mmm = menu;
        // Of the five products only remove_ads sets a type; the four coin packs keep Product's
        // default type.
        store.products = new[]
        {
            new Product { productId = "coins_1500" }, new Product { productId = "coins_3000" },
            new Product { productId = "coins_5000" }, new Product { productId = "coins_10000" },
            new Product { productId = "remove_ads", type = Product.ProductType.NonConsumable }
        };
        store.errorDialog = Make.Obj("ErrorDialog", canvas, false);
        store.loadingDialog = Make.Obj("LoadingDialog", canvas, false);

        // The leaderboard lives on its own object, with the same three Host settings as the
        // levels. Its shower fills five TopScore texts under the high-score panel.
        HSController names = Make.Add<HSController>("Leaderboard");
        names.isGoHereWithHighScorePanel = true;
        HighScoreScript board = names.gameObject.AddComponent<HighScoreScript>();
        board.webURL = Host.LeaderboardUrl;
        board.privateCode = Host.PrivateCode;
        board.publicCode = Host.PublicCode;
        names.gameObject.AddComponent<HighScoreShower>().highScoreTexts = Make.Texts("TopScore", menu.HSPanel.gameObject, 5);
    }

    /// <summary>The lock and the play button of level N and of mini-game N, locked.</summary>
    static GameObject[] Locks(int n, GameObject parent)
    {
        // The array order is level lock, level button, mini-game lock, mini-game button, and both
        // buttons are made with the false flag.
        return new[] { Make.Obj("Level" + n + "Lock", parent), Make.Obj("Level" + n + "Button", parent, false),
            Make.Obj("MiniGame" + n + "Lock", parent), Make.Obj("MiniGame" + n + "Button", parent, false) };
    }

    /// <summary>The character and the shop of 4 glasses and 4 hats (id 0 is none) and 3 full costumes.</summary>
    static void BuildCostumes(MainMenuManger menu, GameObject panel)
    {
        // The character and the CostumSetting object are separate roots. CostumManager is added to
        // the CostumSetting's object, not to the character.
        GameObject character = Make.Obj("Character");
        CostumSetting look = Make.Add<CostumSetting>("Costum");
        look.characterEyes = Make.Obj("Eyes", character);
        look.characterGlasses = Make.Objs("Glasses", character, 4, false);
        look.characterHats = Make.Objs("Hat", character, 4, false);
        // The chained assignment puts one Material instance both on the character's MeshRenderer
        // and in jafarMat.
        look.jafarMat = character.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "CharacterMaterial" };
        look.characterCostumTextures = new[] { new Texture { name = "Costum1" }, new Texture { name = "Costum2" }, new Texture { name = "Costum3" } };

        CostumManager shop = look.gameObject.AddComponent<CostumManager>();
        shop.mmm = menu;
        shop.costumSettingObject = look;
        shop.feak = 2;
        // Each ownership array matches its cost array in length, and index 0 of each costs 0.
        shop.checkingGlasses = new bool[4];
        shop.checkingHats = new bool[4];
        shop.checkingFullCostums = new bool[3];
        shop.costOfGlasses = new[] { 0, 2000, 3000, 4000 };
        shop.costOfHats = new[] { 0, 2000, 3000, 4000 };
        shop.costOfFullCostum = new[] { 0, 6000, 10000 };
        shop.clickAgainError = Make.Obj("ClickAgainError", panel, false);
        string[] messages = { "Pick one to try it on", "Click again to buy it", "Bought", "Not enough coins", "Selected" };
        shop.messageTexts = new GameObject[messages.Length];
        // The five messages are kept by index in messageTexts, so their order in the array
        // matters.
        for (int i = 0; i < messages.Length; i++) shop.messageTexts[i] = Make.Text("Message" + (i + 1), panel, messages[i]).gameObject;

        string[] groups = { "Glasses", "Hats", "FullCostum" };
        shop.whichGroup = new GameObject[3];
        shop.groupButtonSelected = new GameObject[3];
        shop.whichGroupText = new GameObject[3];
        // The group order is the same everywhere: index 0 glasses, 1 hats and 2 full costume. The
        // whichGroup entries are the parents of the cost texts and marks below.
        for (int i = 0; i < 3; i++)
        {
            shop.whichGroup[i] = Make.Obj(groups[i] + "Group", panel);
            shop.groupButtonSelected[i] = Make.Obj(groups[i] + "TabSelected", panel);
            shop.whichGroupText[i] = Make.Obj(groups[i] + "TabText", panel, false);
        }
        shop.costTextOfGlasses = Make.Objs("GlassesCost", shop.whichGroup[0], 4);
        shop.glassesSelectedImages = Selected("GlassesSelected", shop.whichGroup[0]);
        shop.costTextOfHats = Make.Objs("HatsCost", shop.whichGroup[1], 4);
        shop.hatsSelectedImages = Selected("HatsSelected", shop.whichGroup[1]);
        shop.costTextOfFullCostum = Make.Objs("FullCostumCost", shop.whichGroup[2], 3);
        shop.fullCostumSelectedImages = Make.Objs("FullCostumSelected", shop.whichGroup[2], 3, false);
    }

    /// <summary>The selection marks of ids 0 (none) to 4.</summary>
    static GameObject[] Selected(string prefix, GameObject group)
    {
        GameObject[] list = new GameObject[5];
        for (int i = 0; i < 5; i++) list[i] = Make.Obj(prefix + i, group, false);
        return list;
    }
}
