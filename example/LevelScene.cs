/*
 * Scenes 1-4, the office levels: the worker, the boss with his eyes, the friend and his balloon,
 * the game manager with its item bar, menus, leaderboard post, mission and (levels 1-2) tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

static class LevelScene
{
    /// <summary>
    /// Build makes one office level. The level number goes to GMScript and decides whether a
    /// tutorial is made, and gm is linked to the player, boss and friend once all three exist.
    /// </summary>
    public static void Build(int level)
    {
        Make.Fps();
        GameObject canvas = Make.Obj("Canvas");
        GameObject gmObj = Make.Obj("GameManager", null, true, "GameManager");
        GMScript gm = gmObj.AddComponent<GMScript>();
        // HSController, HighScoreScript and HighScoreShower all share the game manager's object.
        // The shower gets an empty text array, and the score script gets the three leaderboard
        // settings Host reads from the environment.
        gmObj.AddComponent<HSController>();
        HighScoreScript hs = gmObj.AddComponent<HighScoreScript>();
        gmObj.AddComponent<HighScoreShower>().highScoreTexts = new Text[0];
        hs.webURL = Host.LeaderboardUrl;
        hs.privateCode = Host.PrivateCode;
        hs.publicCode = Host.PublicCode;

        gm.currentLevel = level;
        gm.itemsCanUse = 3;
        gm.scoreFeak = 9173;
        gm.coinToResume = 200;
        // Five speed values rise by 1 from 3 to 7.
        gm.speedS = new[] { 3f, 4f, 5f, 6f, 7f };
        gm.fadePanelIntro = Make.Obj("FadePanelIntro", canvas, false);
        gm.scoreText = Make.Text("ScoreText", canvas, "0000");
        gm.coinText = Make.Text("CoinText", canvas, "0");
        GameObject itemButtons = Make.Obj("ItemButtons", canvas);
        // These three objects go in the array of things hidden while paused: the pause button, the
        // score text and the whole item button group.
        gm.falseInPause = new[] { Make.Obj("PauseButton", canvas), gm.scoreText.gameObject, itemButtons };
        gm.khastegiSlider = Make.Slider("KhastegiSlider", canvas, 100);
        gm.khastegiSlider.gameObject.AddComponent<Animator>();

        // The order of the three item buttons is fixed. Index 0 holds the speed slider, 1 the
        // paper bag slider and 2 the random slider.
        GameObject[] buttons = { Make.Obj("SpeedButton", itemButtons, false), Make.Obj("PaperBagButton", itemButtons, false), Make.Obj("RandomButton", itemButtons, false) };
        gm.itemButtons = buttons;
        gm.speedSlider = Make.Slider("SpeedSlider", buttons[0]);
        gm.paperBagSlider = Make.Slider("PaperBagSlider", buttons[1]);
        gm.randomSlider = Make.Slider("RandomSlider", buttons[2]);
        GameObject itemBar = Make.Obj("ItemBar", canvas);
        // The item bar's images and sliders are index-aligned over four slots. Each slider is a
        // child of its image, and itemsEndSpeed and listOfItemSprites also have four entries.
        gm.listOfItems = new Image[4];
        gm.listOfItemSliders = new Slider[4];
        for (int i = 0; i < 4; i++)
        {
            gm.listOfItems[i] = Make.Image("Item" + (i + 1), itemBar, 1, false);
            gm.listOfItemSliders[i] = Make.Slider("ItemSlider" + (i + 1), gm.listOfItems[i].gameObject);
        }
        gm.listOfItemSprites = Make.Sprites("ItemSprite", 4);
        gm.itemsEndSpeed = new[] { 25f, 25f, 25f, 25f };

        gm.bgMusicVolumes = new[] { 0.3f, 1f };
        gm.birdSound = Make.Audio("BirdSound", gmObj, 2);
        gm.backgroundMusic = Make.Audio("BackgroundMusic", gmObj, 0);
        gm.diedMusic = Make.Audio("DiedMusic", gmObj, 2);
        gm.clickSounds = Make.Audios("ClickSound", gmObj, 2, 0.2f);
        gm.paperBagSE = Make.Audio("PaperBagSE", gmObj, 0.5f);
        gm.ballonSE = Make.Audio("BallonSE", gmObj, 0.5f);
        gm.hitBallonsObjectSE = Make.Audio("HitBallonsObjectSE", gmObj, 0.5f);
        gm.partabingSE = Make.Audio("PartabingSE", gmObj, 0.5f);

        // The died menu owns the record and the real restart and menu buttons, which are made with
        // the false flag. The two feak buttons are made without it.
        gm.pauseMenu = MiniGameUI.Menu("PauseMenu", canvas);
        gm.diedMenu = MiniGameUI.Menu("DiedMenu", canvas);
        gm.record = Make.Obj("Record", gm.diedMenu, false);
        gm.realyButtons = new[] { Make.Obj("RestartButton", gm.diedMenu, false), Make.Obj("MenuButton", gm.diedMenu, false) };
        gm.feakButton = new[] { Make.Obj("FeakRestartButton", gm.diedMenu), Make.Obj("FeakMenuButton", gm.diedMenu) };
        gm.ok = MiniGameUI.Ending(canvas, gm.diedMenu);

        gm.resumeWithMenu = MiniGameUI.Menu("ResumeWithMenu", canvas);
        gm.circleTime = Make.Image("CircleTime", gm.resumeWithMenu);
        gm.coinToResumeText = Make.Text("CoinToResumeText", gm.resumeWithMenu);
        gm.resumeWithADSButton = Make.Obj("ResumeWithADSButton", gm.resumeWithMenu);
        gm.readyMenu = MiniGameUI.Menu("ReadyMenu", canvas);
        gm.errorOnSearchingMenu = MiniGameUI.Menu("ErrorOnSearchingMenu", canvas);
        gm.errorOnDownloadingADS = MiniGameUI.Menu("ErrorOnDownloadingADS", canvas);
        gm.watchButton = Make.Obj("WatchButton", gm.errorOnDownloadingADS, false);
        gm.errorNoInternet = MiniGameUI.Menu("ErrorNoInternet", canvas);

        // The player object carries an Animator beside PlayerScript.
        GameObject playerObj = Make.Obj("Player", null, -3, 0, true, "Player");
        playerObj.AddComponent<Animator>();
        PlayerScript player = playerObj.AddComponent<PlayerScript>();
        player.moreGameSpeed = 1;
        player.deActiveObject = Make.Obj("Phone", playerObj);
        player.playerDialogSprite = Make.Obj("PlayerDialog", playerObj, false);
        player.speedItemEffect = Make.Obj("SpeedItemEffect", playerObj, false);
        // Three score amounts of 10, 15 and 20 go with three popups and three score sprites. The
        // sprites sit at x -3.5, -3 and -2.5 and are kept in no field, only as children of the
        // player.
        player.scoreImprove = new[] { 10, 15, 20 };
        player.scoreObjects = new GoUpScript[3];
        for (int i = 0; i < 3; i++)
        {
            player.scoreObjects[i] = Make.Popup("ScorePopup" + (i + 1), playerObj, -3, 1.5f);
            GameObject scoreSprite = Make.Obj("ScoreSprite" + (i + 1), playerObj, -3.5f + i * 0.5f, -1.5f);
            scoreSprite.AddComponent<Animator>();
            scoreSprite.AddComponent<ScoreObjects>();
        }
        player.scoreSE = Make.Audios("ScoreSE", playerObj, 3, 0.3f);
        player.playerAudioManager = Make.Audio("PlayerAudioManager", playerObj, 0);
        player.speedSound = Make.Audio("SpeedSound", playerObj, 11);
        player.onTurnedDialogs = Make.Clips("OnTurnedDialog", 21, 2);
        player.onRestDialogs = Make.Clips("OnRestDialog", 4, 2);
        player.onDiedDialogs = Make.Clips("OnDiedDialog", 2, 1.5f);

        GameObject bossObj = Make.Obj("Boss", null, 0, 0);
        bossObj.AddComponent<Animator>();
        Make.Box2D(bossObj, 2, 3);
        PatronScript boss = bossObj.AddComponent<PatronScript>();
        // The boss gets ranges for staying, 2 to 4, and for facing right, 2 to 6.
        boss.minStay = 2;
        boss.maxStay = 4;
        boss.minRight = 2;
        boss.maxRight = 6;
        boss.duringChangingPose = 2;
        boss.friendFeak = 4;
        boss.paperBag = Make.Obj("PaperBag", bossObj, false);
        boss.patronDialogSprite = Make.Obj("PatronDialog", bossObj, false);
        boss.confusingParticle = Make.Obj("ConfusingParticle", bossObj, 0, 1.8f, false);
        // The particle turns about the z axis by the vector (0, 0, 5).
        boss.confusingParticle.AddComponent<RotateScript>().rotationVector = new Vector3(0, 0, 5);
        boss.patronDialogsOnTurned = Make.Clips("PatronDialog", 4, 2);
        boss.patronFriendDialogs = Make.Clips("FriendDialog", 4, 3);
        // Both counters hold four zeros, one per clip in the four-clip PatronDialog and
        // FriendDialog sets above.
        boss.dialogOnTurnedNumbers = new int[4];
        boss.dialogWithFriendNumbers = new int[4];
        boss.patronSoundManager = Make.Audio("PatronSoundManager", bossObj, 0);
        boss.patronTurnSounds = Make.Audios("PatronTurnSound", bossObj, 2, 0.3f);
        boss.confusionSE = Make.Audio("ConfusionSE", bossObj, 10);
        // The eye target is a separate child at the same point as the eyes, so EyeScript has a
        // transform to aim at.
        Transform eyesTarget = Make.Obj("EyesTarget", bossObj, 0, 1).transform;
        boss.patronEyes = Make.Obj("PatronEyes", bossObj, 0, 1);
        boss.patronEyes.AddComponent<Animator>();
        EyeScript eyes = boss.patronEyes.AddComponent<EyeScript>();
        eyes.target = eyesTarget;
        eyes.blinkSE = Make.Audio("BlinkSE", boss.patronEyes, 0.2f);
        eyes.minPelkBetween = 2;
        eyes.maxPelkBetween = 5;
        // The game manager's confusion popup is parented under the boss.
        gm.scoreShowerWhenConfusion = Make.Popup("ConfusionScorePopup", bossObj, 0, 2);

        GameObject friendObj = Make.Obj("Friend", null, 3, 0);
        friendObj.AddComponent<Animator>();
        FriendScript friend = friendObj.AddComponent<FriendScript>();
        // The friend's dialog sprite is a child of the friend but is stored on the boss's script.
        boss.friendDialogSprite = Make.Obj("FriendDialog", friendObj, false);
        // The balloon is a root object, not a child of the friend, with gravity off. FriendScript
        // reaches it only through its ballon field.
        GameObject ballon = Make.Obj("Ballon", null, 0, 3, false);
        ballon.AddComponent<Rigidbody2D>().gravityScale = 0;
        BallonScript ballonScript = ballon.AddComponent<BallonScript>();
        ballonScript.circle = Make.Image("BallonCircle", ballon);
        ballonScript.insideObject = Make.Obj("InsideObject", ballon, 0, 2.5f).transform;
        ballonScript.speed = 100;
        friend.ballon = ballon;
        // The explosion animator is kept in no field.
        Make.Obj("explosionAnimator", null, 0, 3).AddComponent<Animator>();
        // The dropped-object prefab is made with the false flag, a body and a box, and its pooler
        // holds it as the template.
        GameObject dropped = Make.Obj("BallonObject", null, false, "BallonPartabObject");
        dropped.AddComponent<Rigidbody2D>();
        Make.Box2D(dropped, 0.5f, 0.5f, false);
        Make.Obj("BallonObjectPooler", null, true, "BallonPartabObjectPooler").AddComponent<ObjectPooler>().pooledObject = dropped;

        gm.playerim = player;
        gm.patronum = boss;
        gm.friendim = friend;

        MissionManagerScript mission = Make.Add<MissionManagerScript>("MissionManager", canvas);
        mission.missionSounds = Make.Audios("MissionSound", mission.gameObject, 2, 1);
        mission.mission1 = Make.Text("MissionText", mission.gameObject);
        mission.missionOneChildText = Make.Text("MissionChildText", mission.gameObject);
        // The mission gets two texts, one for the mission itself and one for when it is complete.
        mission.missionOneTexts = new[] { "Skor 200 yap", "Gorev tamam" };
        mission.missionOneOK = Make.Obj("MissionOneOK", mission.gameObject, false);
        mission.missionCompleteText = Make.Text("MissionCompleteText", mission.gameObject);
        mission.missionAnimator = mission.gameObject.AddComponent<Animator>();

        // Only levels 1 and 2 build a tutorial, with seven generic step texts.
        if (level < 3)
        {
            string[] steps = new string[7];
            for (int i = 0; i < 7; i++) steps[i] = "Tutorial step " + (i + 1);
            GameObject tutorial = Make.Obj("Tutorial", canvas);
            Make.Tutorial(tutorial, TutorialScript.TypeOfLevel.Base, canvas, Make.Audio("TutorialClick", tutorial, 0.2f), steps);
        }

        GameObject randomItem = Make.Obj("RandomItem", null, 0, 6);
        Make.Box2D(randomItem, 0.5f, 0.5f, false);
        // The random item can use five x positions, two units apart from -4 to 4.
        randomItem.AddComponent<RandomItemScript>().randomX = new[] { -4f, -2f, 0f, 2f, 4f };
    }
}
