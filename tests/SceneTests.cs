/*
 * Drives game scenes through scripted steps and checks what the screen, UI texts, saved prefs and
 * leaderboard end up showing. Each test issues "load" for a scene, "run" for a number of seconds
 * and "press" for a component method, then reads the text or active state of named objects. Some
 * tests seed SecurePlayerPrefs first, setting the tutorial flags and a known coin count, so the
 * later numbers can be predicted.
 */
using SecPlayerPrefs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : GameTest
{
    static string Text(string name) { return Obj(name).GetComponent<Text>().text; }
    static bool Shown(string name) { return Obj(name).activeInHierarchy; }

    [Fact]
    public void FpsOverlayShowsFrameTimeAndRate()
    {
        Do("load SecurePlayerPrefsDemo", "run 2");
        // 20.0 ms per frame matches 50 fps, since 1000 / 20 = 50.
        Assert.Contains("GUI: 20.0 ms (50 fps)", Screen);
    }

    [Fact]
    public void ALevelsCoinsAndPostedScoreReachTheMenu()
    {
        StartLeaderboard();
        SecurePlayerPrefs.SetInt("PlayerCoin", 400);
        SecurePlayerPrefs.SetInt("Game_Tutorial", 1);
        Do("load 0", "run 0.1", "press HSController.SetName Mina", "press MainMenuManger.GoLevel1", "run 3.1", "press PlayerScript.PlayerOn");
        GMScript gm = Find<GMScript>();
        // Polls in 0.1 s steps, at most 200 times (20 s of game time), until the resume offer
        // appears.
        for (int i = 0; i < 200 && !gm.isResumeWith; i++) Do("run 0.1");
        Assert.True(gm.isResumeWith);
        // Expected values are derived from the in-game score: with scoreInGame 27, score is 9200
        // and coins are 400 + 9200 / 2 = 5000.
        int score = gm.scoreInGame + 9173, coins = 400 + score / 2;
        Assert.True(score > 0);
        Do("press GMScript.ExitEndFortune", "run 1.1", "press GMScript.PostHSButton", "press GMScript.ShortFunctions 2", "run 0.2");

        Assert.Equal(coins.ToString(), Text("CoinText"));
        Assert.Equal("1.Mina - " + score, Text("TopScore1"));
        Do("press MainMenuManger.UpgrateSpeedItem");
        Assert.Equal(2, SecurePlayerPrefs.GetInt("SpeedItemUpgrate"));
        // The upgrade moves the level to 2 and costs 300 coins.
        Assert.Equal(coins - 300, SecurePlayerPrefs.GetInt("PlayerCoin"));
    }

    [Fact]
    public void LeaderboardKeepsItsTextsWhenTheServerRefusesTheCode()
    {
        Do("load 0", "run 0.1");
        Assert.Equal("1.Bargozari", Text("TopScore1"));
        StartLeaderboard();
        // The finally block restores the configured code so later tests talk to the leaderboard
        // normally.
        Host.PublicCode = "wrong-code";
        try
        {
            Do("load 0", "run 0.1");
            HighScoreScript.AddNewHighScore("Mina", 900);
            Do("run 10.1");
            // After 10 s the first entry still shows the text it had before the post.
            Assert.Equal("1.Bargozari", Text("TopScore1"));
        }
        finally { Host.PublicCode = Host.Setting("LEADERBOARD_PUBLIC_CODE", "public-code"); }
    }

    [Fact]
    public void AContinueInTheOffersLastSecondLeavesTheNextOfferToEndTheGame()
    {
        SecurePlayerPrefs.SetInt("Game_Tutorial", 1);
        SecurePlayerPrefs.SetInt("MG2_Tutorial", 1);
        foreach (string ui in new[] { "GMScript", "UIGeneralScript" })
        {
            // The main game needs the player switched on, while the mini game only needs a
            // zero-second run.
            string work = ui == "GMScript" ? "press PlayerScript.PlayerOn" : "run 0";
            Do("load " + (ui == "GMScript" ? "1" : "2_MiniGame"), "run 0.1", work);
            Image circle = Obj("CircleTime").GetComponent<Image>();
            // Steps in 0.02 s, at most 2000 times (40 s), until the offer menu is shown with its
            // countdown circle under 10% full.
            for (int i = 0; i < 2000 && !(Shown("ResumeWithMenu") && circle.fillAmount < 0.1f); i++) Do("run 0.02");
            Assert.True(circle.fillAmount < 0.1f);
            Do("press " + ui + ".ResumeWithADS", "press " + ui + ".OKWatchVideo", "run 0.1", "press " + ui + ".ResumeAfterResumeWith", work, "run 2");
            Assert.False(Shown("DiedMenu") || Shown("ResumeWithMenu"));
            for (int i = 0; i < 600 && !Shown("ResumeWithMenu"); i++) Do("run 0.1");
            Do("run 6");
            // Waits for the next offer and lets it time out, and the scene name is passed as the
            // failure message.
            Assert.True(Shown("DiedMenu"), ui);
        }
    }
}
