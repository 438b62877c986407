/*
 * The in-game UI every mini-game scene shares: UIGeneralScript with its pause, death, continue,
 * ready and ad menus, and the Ending that counts score, coins and best score on the death menu.
 */
using UnityEngine;
using UnityEngine.UI;

static class MiniGameUI
{
    /// <summary>Builds the canvas and the menus; the mini-game adds its own objects beside them.</summary>
    public static UIGeneralScript Build(string highscoreKey)
    {
        Make.Fps();
        Make.MainCamera();
        GameObject canvas = Make.Obj("Canvas");
        UIGeneralScript ui = Make.Add<UIGeneralScript>("UIGeneral");
        ui.highscoreInPlayerPrefs = highscoreKey;
        ui.scoreFeak = 2369;
        ui.coinToResume = 200;

        ui.fadePanelIntro = Make.Obj("FadePanelIntro", canvas, false);
        ui.scoreInGameText = Make.Text("ScoreText", canvas, "0");
        ui.coinInGameText = Make.Text("CoinText", canvas, "0");
        GameObject pauseButton = Make.Obj("PauseButton", canvas);
        ui.falseInPause = new[] { pauseButton, ui.scoreInGameText.gameObject };

        ui.pauseMenu = Menu("PauseMenu", canvas);

        ui.diedMenu = Menu("DiedMenu", canvas);
        ui.record = Make.Obj("Record", ui.diedMenu, false);
        ui.realyButtons = new[] { Make.Obj("RestartButton", ui.diedMenu, false), Make.Obj("MenuButton", ui.diedMenu, false) };
        ui.feakButton = new[] { Make.Obj("FeakRestartButton", ui.diedMenu), Make.Obj("FeakMenuButton", ui.diedMenu) };
        ui.ok = Ending(canvas, ui.diedMenu);

        ui.resumeWithMenu = Menu("ResumeWithMenu", canvas);
        ui.circleTime = Make.Image("CircleTime", ui.resumeWithMenu);
        ui.coinToResumeText = Make.Text("CoinToResumeText", ui.resumeWithMenu);
        ui.resumeWithADSButton = Make.Obj("ResumeWithADSButton", ui.resumeWithMenu);
        ui.readyMenu = Menu("ReadyMenu", canvas);
        ui.errorOnSearchingMenu = Menu("ErrorOnSearchingMenu", canvas);
        ui.errorOnDownloadingADS = Menu("ErrorOnDownloadingADS", canvas);
        ui.watchButton = Make.Obj("WatchButton", ui.errorOnDownloadingADS, false);
        ui.errorNoInternet = Menu("ErrorNoInternet", canvas);

        ui.BGMusicVolumes = new[] { 0.3f, 1f };
        ui.backgroundMusic = Make.Audio("BackgroundMusic", ui.gameObject, 0);
        ui.playerAudioManager = Make.Audio("PlayerAudioManager", ui.gameObject, 0);
        ui.clickSounds = Make.Audios("ClickSound", ui.gameObject, 2, 0.2f);
        ui.diedSound = Make.Audio("DiedSound", ui.gameObject, 1);
        return ui;
    }

    /// <summary>The Ending that counts on the death menu, on an object live from the start.</summary>
    public static Ending Ending(GameObject canvas, GameObject diedMenu)
    {
        Ending ending = Make.Add<Ending>("Ending", canvas);
        ending.countingSound = Make.Audio("CountingSound", ending.gameObject, 0.1f);
        ending.scoreText = Make.Text("DiedScoreText", diedMenu, "0");
        ending.coinsText = Make.Text("DiedCoinsText", diedMenu, "0");
        ending.bestScoreText = Make.Text("DiedBestScoreText", diedMenu, "0");
        ending.waitTimes = new[] { 0.5f, 0.3f, 0.3f };
        ending.countingDurations = new[] { 1f, 1f, 1f };
        return ending;
    }

    /// <summary>A hidden panel that an Animator shows and hides.</summary>
    public static GameObject Menu(string name, GameObject parent)
    {
        GameObject menu = Make.Obj(name, parent, false);
        menu.AddComponent<Animator>();
        return menu;
    }
}
