/*
 * Drives the main menu scene through the shared GameTest host. Each test writes SecurePlayerPrefs
 * values, loads scene 0 with Open, then sends press and run commands with Do. It checks prefs, UI
 * text, active objects, the screen dump, the log and the loaded level. Prefs have to be written
 * before Open, because the menu reads them while it starts during the first 0.1 s. Clip reads
 * animation state from the screen dump text, not from components. One test sets a private static
 * flag on StoreHandler and resets it in finally, because static state outlives a single test.
 */
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using SecPlayerPrefs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>
    /// Shown and Hidden are the clip names a panel or button plays when it appears or goes away.
    /// Banner is the log line written when the banner ad is requested, so tests can check that it
    /// is present or absent.
    /// </summary>
    const string Shown = "Button_Scale_Animation_2", Hidden = "Button_Scale_Animation_1", Banner = "Adad: banner ad shown";

    /// <summary>
    /// Writes every pair through SecurePlayerPrefs, so the game reads them the way it reads its own
    /// saves. A repeated key keeps its last value.
    /// </summary>
    static void Save(params (string key, int value)[] prefs)
    {
        foreach (var p in prefs) SecurePlayerPrefs.SetInt(p.key, p.value);
    }

    static int Pref(string key) { return SecurePlayerPrefs.GetInt(key); }

    static string Text(string name) { return Obj(name).GetComponent<Text>().text; }

    static bool Active(string name) { return Obj(name).activeInHierarchy; }

    /// <summary>The clip the object's Animation last played, as the screen shows it.</summary>
    string Clip(string name)
    {
        // Screen lines look like "Name  plays Clip" once trimmed, so a line is found by matching
        // the name followed by two spaces and "plays ".
        string line = Screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + "  plays "));
        // Skips the name plus the 8 characters of "  plays " (two spaces, five letters, one
        // space). For "InfoButton  plays X" this returns "X". It returns null when the object has
        // no clip line.
        return line == null ? null : line.Substring(name.Length + 8);
    }

    void Open(params (string key, int value)[] prefs)
    {
        Save(prefs);
        // Loads scene 0, the menu, then runs 0.1 s so the Start methods have read the prefs before
        // anything is checked.
        Do("load 0", "run 0.1");
    }

    [Fact]
    public void StartShowsSavedCoinsBestScoresAndUpgrades()
    {
        // Best scores are stored as the shown score minus a fixed amount, so 500 - 9173 has to
        // display as "500". An unset Level1 best displays as "0".
        Open(("PlayerCoin", 1234), ("Level2HighScore", 500 - 9173), ("MiniGame4HighScore", 70 - 2369), ("PBItemUpgrate", 3),
            ("SpeedItemUpgrateNum", 2), ("SpeedItemStayUpgrateNum", 8));
        Assert.Equal("1234", Text("CoinText"));
        Assert.Equal("500", Text("Level2Best"));
        Assert.Equal("70", Text("MiniGame4Best"));
        Assert.Equal("0", Text("Level1Best"));
        Assert.Equal("3", Text("PBItemLevel"));
        // PB item level 3 shows a next-upgrade cost of 800.
        Assert.Equal("800", Text("PBItemCost"));
        Assert.Equal("4", Text("SpeedItemLevel"));
        // The older SpeedItemUpgrateNum and SpeedItemStayUpgrateNum keys are read into the level
        // shown, "4". Start then deletes SpeedItemUpgrateNum.
        Assert.False(SecurePlayerPrefs.HasKey("SpeedItemUpgrateNum"));

        Open(("PlayerCoin", 250000));
        // A second load with 250000 coins pins the exact text that the coin label shows for that
        // balance.
        Assert.Equal("-250000", Text("CoinText"));
    }

    [Fact]
    public void StartRequestsACommentAfterTenStartsUntilDeclined()
    {
        // Each start adds one to RequestComment: 1, then 2. Below 10, no clip has ever played on
        // the panel, so Clip returns null.
        Open();
        Assert.Equal(1, Pref("RequestComment"));
        Open();
        Assert.Equal(2, Pref("RequestComment"));
        Assert.Null(Clip("RequestCommentPanel"));

        // A count of 10 shows the request panel, hides InfoButton and resets the counter to 1 in
        // the same start.
        Open(("RequestComment", 10));
        Assert.Equal(Shown, Clip("RequestCommentPanel"));
        Assert.Equal(Hidden, Clip("InfoButton"));
        Assert.Equal(1, Pref("RequestComment"));

        // Declining saves PlayerDontLoveGame = 1. After that, a count of 10 no longer brings the
        // panel back.
        Do("press MainMenuManger.ClickButton BackRequestComment");
        Assert.Equal(Hidden, Clip("RequestCommentPanel"));
        Assert.Equal(1, Pref("PlayerDontLoveGame"));
        Open(("RequestComment", 10));
        Assert.Null(Clip("RequestCommentPanel"));
    }

    [Fact]
    public void PanelsOpenAndCloseWithTheirButtons()
    {
        Open();
        (string button, string panel)[] panels = { ("InfoButton", "InfoPanel"), ("SelectLevelButton", "SelectLevelPanel"),
            ("UpgrateButton", "UpgratePanel"), ("ShopButton", "ShopPanel"), ("HSButton", "HSPanel"),
            ("BuyingCoinButton", "BuyingCoinPanel"), ("CostumButton", "CostumMenuPanel") };
        // The camera's IsCostuming bool is checked for every panel, so opening any panel other
        // than the costume menu must leave it false.
        Animator camera = Obj("Main Camera").GetComponent<Animator>();
        foreach (var p in panels)
        {
            // The back button for each panel is named "Back" plus its open button. InfoPanel opens
            // with ScaleDamping, and every other panel opens with the Shown clip.
            Do("press MainMenuManger.ClickButton " + p.button);
            Assert.Equal(p.panel == "InfoPanel" ? "ScaleDamping" : Shown, Clip(p.panel));
            Assert.Equal(Hidden, Clip("PlayButton"));
            Assert.Equal(p.panel == "CostumMenuPanel", camera.GetBool("IsCostuming"));
            // Runs 0.4 s after closing so that PlayButton and ShopButton go back to their idle
            // clips before the next panel is opened.
            Do("press MainMenuManger.ClickButton Back" + p.button, "run 0.4");
            Assert.Equal(Hidden, Clip(p.panel));
            Assert.Equal(Shown, Clip("PlayButton"));
            Assert.Equal("ShopButton_Dance", Clip("ShopButton"));
        }
        Assert.False(camera.GetBool("IsCostuming"));
    }

    [Fact]
    public void PlayFadesShowsALoadingTextAndLoadsTheLevel()
    {
        Open();
        // GoLevel1 starts the fade, picks one of the manager's loadingTexts and requests the
        // banner ad at once. The scene change itself waits.
        Do("press MainMenuManger.GoLevel1");
        Assert.True(Active("FadeOutPanel"));
        Assert.True(Obj("FadeOutPanel").GetComponent<Animator>().GetBool("CanFade"));
        Assert.Contains(Text("LoadingText"), Find<MainMenuManger>().loadingTexts);
        Assert.Contains(Banner, Log);
        // The scene is still 0 after 2.9 s and is 1 after 3.1 s, so the load happens between those
        // two times.
        Do("run 2.9");
        Assert.Equal(0, Application.loadedLevel);
        Do("run 0.2");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void Level3UnlocksWithCoinsThenPlays()
    {
        // With 5500 coins, the first press buys level 3 for 5000, leaving 500. It only unlocks the
        // level, so no fade starts.
        Open(("PlayerCoin", 5500));
        Do("press MainMenuManger.GoLevel3");
        Assert.Equal(1, Pref("CanGoLevel3"));
        Assert.Equal(500, Pref("PlayerCoin"));
        Assert.Equal("500", Text("CoinText"));
        Assert.False(Active("Level3Lock"));
        Assert.True(Active("MiniGame3Button"));
        Assert.False(Active("FadeOutPanel"));

        // A second press, now unlocked, plays mini-game 3, which is scene 7, after the same fade
        // delay.
        Do("press MainMenuManger.GoMiniGame3", "run 3.1");
        Assert.Equal(7, Application.loadedLevel);
    }

    [Fact]
    public void LockedLevelsAreRefusedWhenShortAndStayUnlockedOnceBought()
    {
        // 5999 coins is one short of the level 4 price. Each press on a locked entry only plays
        // the ClickSE3 sound, with no spending and no fade.
        Open(("PlayerCoin", 5999));
        Do("press MainMenuManger.GoLevel4", "press MainMenuManger.GoMiniGame4", "press MainMenuManger.GoMiniGame3");
        Assert.Equal(0, Pref("CanGoLevel4"));
        Assert.Equal(5999, Pref("PlayerCoin"));
        Assert.True(Active("Level4Lock"));
        Assert.False(Active("FadeOutPanel"));
        Assert.Contains("ClickSE3  (sound)", Screen);

        // 6001 coins buys level 4 for 6000, leaving 1. Reloading the menu shows that the unlock is
        // saved and that it also removes the MiniGame4 lock.
        Open(("PlayerCoin", 6001));
        Do("press MainMenuManger.GoLevel4");
        Assert.Equal(1, Pref("PlayerCoin"));
        Open();
        Assert.True(Active("Level4Button"));
        Assert.False(Active("MiniGame4Lock"));
        Do("press MainMenuManger.GoLevel4", "run 3.1");
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void UpgradeSpendsCoinsAndRaisesTheLevel()
    {
        // The first speed upgrade costs 300 (1000 → 700) and raises the level from 1 to 2. The
        // next cost shown is 500, and the panel stays open.
        Open(("PlayerCoin", 1000));
        Do("press MainMenuManger.ClickButton UpgrateButton", "press MainMenuManger.UpgrateSpeedItem");
        Assert.Equal(700, Pref("PlayerCoin"));
        Assert.Equal(2, Pref("SpeedItemUpgrate"));
        Assert.Equal("2", Text("SpeedItemLevel"));
        Assert.Equal("500", Text("SpeedItemCost"));
        Assert.Equal(Shown, Clip("UpgratePanel"));
    }

    [Fact]
    public void UpgradeStopsAtSixAndShortCoinsOpenBuyCoins()
    {
        Open(("PlayerCoin", 5000), ("RandomItemUpgrate", 5));
        // From level 5, one upgrade costs 1700 (5000 → 3300) and reaches 6. The second press
        // spends nothing, yet the upgrade panel is replaced by the buy-coins panel.
        Do("press MainMenuManger.ClickButton UpgrateButton", "press MainMenuManger.UpgrateRandomItem", "press MainMenuManger.UpgrateRandomItem");
        Assert.Equal(6, Pref("RandomItemUpgrate"));
        Assert.Equal(3300, Pref("PlayerCoin"));
        Assert.Equal(Hidden, Clip("UpgratePanel"));
        Assert.Equal(Shown, Clip("BuyingCoinPanel"));

        // With 300 coins, the first PB upgrade is not affordable, so the level stays 1, no coins
        // are spent and buy-coins opens.
        Open(("PlayerCoin", 300));
        Do("press MainMenuManger.ClickButton UpgrateButton", "press MainMenuManger.UpgratePBItem");
        Assert.Equal(1, Pref("PBItemUpgrate"));
        Assert.Equal(300, Pref("PlayerCoin"));
        Assert.Equal(Shown, Clip("BuyingCoinPanel"));
    }

    [Fact]
    public void CostumeIsTriedThenBoughtThenSelected()
    {
        Open(("PlayerCoin", 1200));
        // Group 1 is glasses: selecting it shows GlassesGroup and hides HatsGroup.
        Do("press MainMenuManger.ClickButton CostumButton", "press CostumManager.SelectAGroup 1");
        Assert.True(Active("GlassesGroup"));
        Assert.False(Active("HatsGroup"));

        // The first press on an unowned item is a free try-on: it shows the item and Message2, and
        // saves Glasses as 1 without spending.
        Do("press CostumManager.BuyGlasses 2");
        Assert.True(Active("Glasses2"));
        Assert.True(Active("Message2"));
        Assert.Equal(1200, Pref("PlayerCoin"));
        Assert.Equal(1, Pref("Glasses"));

        // Pressing the same item again buys it for 1000 (1200 → 200), saves Glasses as 2, marks it
        // selected and hides its price.
        Do("press CostumManager.BuyGlasses 2");
        Assert.Equal(200, Pref("PlayerCoin"));
        Assert.Equal("200", Text("CoinText"));
        Assert.Equal(2, Pref("Glasses"));
        Assert.True(Active("GlassesSelected2"));
        Assert.False(Active("GlassesCost2"));

        // Item 0 removes the glasses: Message5 is shown, Eyes are visible and Glasses is saved as
        // 0, at no cost.
        Do("press CostumManager.BuyGlasses 0");
        Assert.True(Active("Message5"));
        Assert.True(Active("Eyes"));
        Assert.False(Active("Glasses2"));
        Assert.Equal(0, Pref("Glasses"));
        Assert.Equal(200, Pref("PlayerCoin"));

        // Costume 2 is only tried on with 200 coins, so leaving the costume menu puts back the
        // texture of costume 1.
        Do("press CostumManager.BuyFullCostum 2");
        Assert.Contains("Character  texture=Costum2", Screen);
        Do("press CostumSetting.ExitFromCostumMenu");
        Assert.Contains("Character  texture=Costum1", Screen);
    }

    [Fact]
    public void CostumeShortOfCoinsOpensBuyCoinsAndAnotherTryStartsOver()
    {
        Open(("PlayerCoin", 2000));
        // With 2000 coins, the first press on costume 2 dresses the character in it as a try-on.
        Do("press MainMenuManger.ClickButton CostumButton", "press CostumManager.BuyFullCostum 2");
        Assert.Equal("Costum2", Find<CostumSetting>().jafarMat.mainTexture.name);
        // Trying costume 3 and then costume 2 again starts a new try-on, with Message2, instead of
        // counting as the second press that buys.
        Do("press CostumManager.BuyFullCostum 3", "press CostumManager.BuyFullCostum 2");
        Assert.True(Active("Message2"));
        Assert.Equal("Costum2", Find<CostumSetting>().jafarMat.mainTexture.name);

        // A second press in a row with too few coins shows Message4 and saves nothing. It puts
        // back costume 1, closes the costume menu, clears IsCostuming and opens buy-coins.
        Do("press CostumManager.BuyFullCostum 2");
        Assert.True(Active("Message4"));
        Assert.Equal(0, Pref("Costum_2_Free"));
        Assert.Equal(2000, Pref("PlayerCoin"));
        Assert.Equal("Costum1", Find<CostumSetting>().jafarMat.mainTexture.name);
        Assert.Equal(Hidden, Clip("CostumMenuPanel"));
        Assert.Equal(Shown, Clip("BuyingCoinPanel"));
        Assert.False(Obj("Main Camera").GetComponent<Animator>().GetBool("IsCostuming"));
    }

    [Fact]
    public void CoinShopShowsTheErrorWhenTheStoreDoesNotPay()
    {
        Open(("PlayerCoin", 100));
        // With the store left unpaid, buying pack 2 ends on ErrorDialog with the loading dialog
        // closed and the balance unchanged.
        Do("press MainMenuManger.ClickButton BuyingCoinButton", "press InAppStore.purchaseProduct 2");
        Assert.True(Active("ErrorDialog"));
        Assert.False(Active("LoadingDialog"));
        Assert.Equal(100, Pref("PlayerCoin"));

        // Checking ownership of product 4 on an unpaid store also shows the error, and RemoveAds
        // stays 0.
        Do("press InAppStore.SetFalse ErrorDialog", "press InAppStore.checkIfUserHasProduct 4");
        Assert.True(Active("ErrorDialog"));
        Assert.Equal(0, Pref("RemoveAds"));
    }

    [Fact]
    public void PaidCoinPackCreditsCoinsAndRemoveAdsStopsTheBanner()
    {
        // Turns on the private static paid flag so the store reports success. The finally block
        // turns it off so that later tests again get the unpaid store.
        FieldInfo paid = typeof(StoreHandler).GetField("paid", BindingFlags.NonPublic | BindingFlags.Static);
        paid.SetValue(null, true);
        try
        {
            Open(("PlayerCoin", 100));
            // Pack 2 credits 5000 coins (100 → 5100) and updates the label, with both dialogs
            // closed.
            Do("press InAppStore.purchaseProduct 2");
            Assert.Equal(5100, Pref("PlayerCoin"));
            Assert.Equal("5100", Text("CoinText"));
            Assert.False(Active("LoadingDialog"));
            Assert.False(Active("ErrorDialog"));

            // Owning product 4 saves RemoveAds as 10 without touching coins. Starting a level
            // afterwards no longer writes the banner line to the log.
            Do("press InAppStore.checkIfUserHasProduct 4");
            Assert.Equal(10, Pref("RemoveAds"));
            Assert.Equal(5100, Pref("PlayerCoin"));
            Do("press MainMenuManger.GoLevel1");
            Assert.DoesNotContain(Banner, Log);
        }
        finally { paid.SetValue(null, false); }
    }

    [Fact]
    public void LikeOpensTheStoreAppWebOpensThePageAndExitQuits()
    {
        Open();
        // Like builds a store URI from the package id and starts an Android activity. GoWeb passes
        // its URL to Application.OpenURL.
        Do("press MainMenuManger.Like com.example.game", "press MainMenuManger.GoWeb https://example.com/");
        Assert.Contains("Android: android.net.Uri.parse(bazaar://details?id=com.example.game)", Log);
        Assert.Contains("currentActivity.startActivity(android.content.Intent)", Log);
        Assert.Contains("Application.OpenURL: https://example.com/", Log);
        // Execute returns false for ExitGame, and the log records Application.Quit.
        Assert.False(Host.Execute("press MainMenuManger.ExitGame"));
        Assert.Contains("Application.Quit", Log);
    }

    [Fact]
    public void NameIsNeededBeforeTheNamePanelCloses()
    {
        Open();
        // Opening the name panel from the high-score panel hides HSPanel.
        Do("press MainMenuManger.ClickButton HSButton", "press MainMenuManger.ClickButton GetName");
        Assert.Equal(Hidden, Clip("HSPanel"));
        // SetName with no argument leaves no name. Back then keeps the name panel open, plays
        // ClickSE3 and leaves NameSetted at 0.
        Do("press HSController.SetName", "press MainMenuManger.ClickButton BackGetName");
        Assert.Equal(Shown, Clip("GetNamePanel"));
        Assert.Contains("ClickSE3  (sound)", Screen);
        Assert.DoesNotContain("No button", Log);
        Assert.Equal(0, Pref("NameSetted"));

        // After a name is set, Back closes the panel and the name is saved under PlayerName.
        Do("press HSController.SetName Ali", "press MainMenuManger.ClickButton BackGetName");
        Assert.Equal(Hidden, Clip("GetNamePanel"));
        Assert.Equal("Ali", SecurePlayerPrefs.GetString("PlayerName"));
    }

    [Fact]
    public async Task LeaderboardShowsTopScoresBestFirstAndRefreshes()
    {
        // Starts the host's leaderboard before the menu loads, so the first fetch returns an empty
        // board and row 1 reads just "1.".
        StartLeaderboard();
        Open();
        Assert.Equal("1.", Text("TopScore1"));
        // Posting a score and running 0.1 s shows it as "1.<name> - <score>".
        Do("press HSController.SetName Ali", "press HSController.startPostScores 1200", "run 0.1");
        Assert.Equal("1.Ali - 1200", Text("TopScore1"));

        // AddNewHighScore triggers a refresh: after 0.1 s the rows are sorted best first, with
        // 1500 above 1200.
        HighScoreScript.AddNewHighScore("Reza", 1500);
        Do("run 0.1");
        Assert.Equal("1.Reza - 1500", Text("TopScore1"));
        Assert.Equal("2.Ali - 1200", Text("TopScore2"));
        // A score added over HTTP with the private code does not trigger a refresh. It appears
        // only on the timed refresh, which comes after 5 s and within 10 s.
        using (HttpClient otherPlayer = new HttpClient())
            await otherPlayer.GetStringAsync(Host.LeaderboardUrl + Host.PrivateCode + "/add/Sara/2000");
        Do("run 5");
        Assert.Equal("1.Reza - 1500", Text("TopScore1"));
        Do("run 5");
        Assert.Equal("1.Sara - 2000", Text("TopScore1"));
        // The new score at the top pushes 1200 to row 3, and row 4 keeps only its number because
        // there is no fourth score.
        Assert.Equal("3.Ali - 1200", Text("TopScore3"));
        Assert.Equal("4.", Text("TopScore4"));
    }
}
