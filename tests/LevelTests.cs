/*
 * Levels 1-4 (example/LevelScene.cs) played through the host: one test per job of the level
 * scenes, then the rules they rest on (best score, coin continue, item timers, fatigue, levels 3-4).
 */
using System.Linq;
using SecPlayerPrefs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Each helper looks its object up again on every use, so it finds the current objects after a
    /// load or restart replaces the scene.
    /// </summary>
    static GMScript GM { get { return Find<GMScript>(); } }
    static PlayerScript Worker { get { return Find<PlayerScript>(); } }
    /// <summary>
    /// The shown score is GM.scoreInGame plus 9173, while the saved best score holds the raw field,
    /// so tests compare it as Score - 9173. With ScoreText in D4 format, a Score of 42 shows as
    /// 0042.
    /// </summary>
    static int Score { get { return GM.scoreInGame + 9173; } }
    /// <summary>
    /// Uses activeInHierarchy, so an object that Obj can still find counts as hidden when it or any
    /// parent is inactive.
    /// </summary>
    static bool Shown(string name) { return Obj(name).activeInHierarchy; }
    static Animator Anim(string name) { return Obj(name).GetComponent<Animator>(); }
    static string TextOf(string name) { return Obj(name).GetComponent<Text>().text; }

    /// <summary>Comes from the main menu: the upgrade levels it saves, the tutorial done or not.</summary>
    void Load(int upgrade = 1, int tutorial = 1, int level = 1)
    {
        // These values are written before the level loads, so the scene reads them when it starts.
        SecurePlayerPrefs.SetInt("Game_Tutorial", tutorial);
        foreach (string item in new[] { "SpeedItemUpgrate", "PBItemUpgrate", "RandomItemUpgrate" }) SecurePlayerPrefs.SetInt(item, upgrade);
        // The extra 0.1 s step runs the new scene's first frame before the test inspects it.
        Do("load " + level, "run 0.1");
    }

    /// <summary>A careful player: holds the worker while the boss looks away and lets go when he turns.</summary>
    void Play(float seconds, System.Func<bool> until = null)
    {
        // Each pass is one 0.1 s step, so Play(25) makes 250 steps. The until test is checked
        // before each step and ends the loop as soon as it returns true.
        for (int i = 0; i < seconds * 10 && (until == null || !until()); i++)
            Do(Find<PatronScript>().turned ? "press PlayerScript.PlayerOut" : "press PlayerScript.PlayerOn", "run 0.1");
    }

    /// <summary>Holds the worker through the boss's turn until the continue offer opens.</summary>
    void GetCaught()
    {
        // The worker is pressed once and never released, so the boss's next turn catches him. Up
        // to 200 steps, 20 s of game time, are allowed before the offer must be open.
        Do("press PlayerScript.PlayerOn");
        for (int i = 0; i < 200 && !Shown("ResumeWithMenu"); i++) Do("run 0.1");
        Assert.True(Shown("ResumeWithMenu"));
    }

    void Die()
    {
        GetCaught();
        // ExitEndFortune declines the continue, and the 1.1 s run gives the died menu time to
        // appear.
        Do("press GMScript.ExitEndFortune", "run 1.1");
        Assert.True(Shown("DiedMenu"));
    }

    [Fact]
    public void HoldingTheWorkerScoresWhileTheBossLooksAwayAndBeingCaughtOffersAContinue()
    {
        Load();
        // Play switches hold and release with the boss, so 25 s must bring some score without a
        // catch.
        Play(25);
        Assert.True(Score > 0);
        Assert.Equal(Score.ToString("D4"), TextOf("ScoreText"));
        Assert.True(PlayerPrefs.GetInt("DialogWithFriend") >= 0, "the boss talked with his friend");
        Assert.False(Shown("ResumeWithMenu"));
        GetCaught();
        // The worker's animation index must read 5 once caught.
        Assert.Equal(5, Worker.curAnim);
        Assert.Contains("ResumeWithMenu  {Allowed=True}", Screen);
    }

    [Fact]
    public void DifficultyRisesAfterFiftySeconds()
    {
        Load();
        Play(49);
        // Level 1 holds through 49 s. Two more seconds pass the 50 s mark and give level 2, the
        // new slider speed and a music pitch of 1.05 checked to three decimals.
        Assert.Equal(1, GM.gameHardLevel);
        Play(2);
        Assert.Equal(2, GM.gameHardLevel);
        Assert.Equal(4f, SecurePlayerPrefs.GetFloat("NormalGame_SliderSpeed"));
        Assert.Equal(1.05f, GM.backgroundMusic.pitch, 3);
    }

    [Fact]
    public void FullItemSlidersGiveTheirItemsWithTimersInTheItemBar()
    {
        Load(upgrade: 6);
        // With upgrade 6, a press at the start followed by 24 s gives no item, so the speed slider
        // is not full yet.
        Do("press GMScript.CheckSpeedButton", "run 24");
        Assert.False(Shown("Item1"));
        // One second later, about 25 s in, all three presses give items. Two sprites fill the
        // bar's first slots, and the third slot, the speed effect and the paper bag appear.
        Do("run 1", "press GMScript.CheckSpeedButton", "press GMScript.CheckPBButton", "press GMScript.CheckRandomButton", "run 0.1");
        Assert.Equal(new[] { "ItemSprite1", "ItemSprite2" }, GM.listOfItems.Take(2).Select(i => i.sprite.name));
        Assert.True(Shown("Item3") && Shown("SpeedItemEffect") && Shown("PaperBag"));
        // The speed item sets the extra speed to 2.5, empties the speed slider and starts its bar
        // between 98 and 100.
        Assert.Equal(2.5f, Worker.moreGameSpeed);
        Assert.Equal(0, (int)GM.speedSlider.value);
        Assert.InRange(GM.listOfItemSliders[0].value, 98, 100);
    }

    [Fact]
    public void BalloonSteeredByTiltPopsAndItsDropConfusesTheBoss()
    {
        Load();
        // tilt sets the acceleration the balloon steers by, and 0.5 s at tilt 1 must move it right
        // of x = 0.1.
        Do("press FriendScript.ThrowBallon", "tilt 1", "run 0.5");
        float x = Obj("Ballon").transform.position.x;
        Assert.True(x > 0.1f, "tilting steers the balloon");
        // After tilting back and then level, the balloon pops within 5.5 s and its drop confuses
        // the boss. No work is done in this test, yet the shown score must reach exactly 40.
        Do("tilt -1", "run 0.5", "tilt 0", "run 5.5");
        Assert.False(Shown("Ballon"));
        PatronScript boss = Find<PatronScript>();
        Assert.True(boss.isConsfuison);
        Assert.Equal(40, Score);
        Assert.True(Anim("Boss").GetBool("Confusion") && Anim("Friend").GetBool("PatronConfusion"));
        Assert.True(Obj("PatronEyes").GetComponent<EyeScript>().isConfusing);
        Assert.True(Shown("ConfusingParticle") && Shown("ConfusionScorePopup"));
        // zAngle reads the particle's rotation about z, and it must change within one 0.1 s step.
        float angle = Obj("ConfusingParticle").transform.rotation.zAngle;
        Do("run 0.1");
        Assert.NotEqual(angle, Obj("ConfusingParticle").transform.rotation.zAngle);
        // Ten more seconds end both the boss's confusion and the friend's balloon state.
        Do("run 10");
        Assert.False(boss.isConsfuison || Find<FriendScript>().isBalloning);
        Assert.False(Anim("Boss").GetBool("Confusion"));
    }

    [Fact]
    public void EscapeAndTheButtonsPauseAndResume()
    {
        Load();
        // Escape toggles pause: the first press sets timeScale to 0 and swaps the pause button for
        // the menu.
        Do("key Escape");
        Assert.True(GM.paused && Shown("PauseMenu") && !Shown("PauseButton"));
        Assert.Equal(0, Time.timeScale);
        // The second press resumes, and the 1.1 s run lets the menu close before the check.
        Do("key Escape", "run 1.1");
        Assert.False(GM.paused || Shown("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
        Do("press GMScript.PauseTheGame");
        // While the game is paused by the button, a 1 s run must leave timeSinceLevelLoad
        // unchanged.
        float paused = Time.timeSinceLevelLoad;
        Do("run 1");
        Assert.Equal(paused, Time.timeSinceLevelLoad);
        Do("press GMScript.ResumeTheGame", "run 1.1");
        Assert.True(Shown("PauseButton") && !Shown("PauseMenu"));
    }

    [Fact]
    public void ContinueWithAnAdOnceGivingUpOrTheCountdownEndsTheGame()
    {
        Load();
        GetCaught();
        // The first ad request shows an error with a watch button. OKWatchVideo then opens
        // ReadyMenu, and canSeeADS reads 2.
        Do("press GMScript.ResumeWithADS");
        Assert.True(Shown("ErrorOnDownloadingADS") && Shown("WatchButton"));
        Do("press GMScript.OKWatchVideo", "run 0.1");
        Assert.True(Shown("ReadyMenu"));
        Assert.Equal(2, GM.canSeeADS);
        // A second OKWatchVideo gets the search-error menu instead of ReadyMenu.
        Do("press GMScript.OKWatchVideo", "run 0.1");
        Assert.True(Shown("ErrorOnSearchingMenu") && !Shown("ReadyMenu"));
        Do("press GMScript.ExitEndFortune", "run 1.1");
        Assert.True(Shown("DiedMenu"));

        // After a fresh load and a catch with no choice made, the died menu is still hidden after
        // 4 s and shown by 6 s.
        Load();
        GetCaught();
        Do("run 4");
        Assert.False(Shown("DiedMenu"));
        Do("run 2");
        Assert.True(Shown("DiedMenu") && GM.isDied);
    }

    [Fact]
    public void DeathCountsScoreAndCoinsThenRestartsOrGoesToTheMenu()
    {
        SecurePlayerPrefs.SetInt("PlayerCoin", 50);
        Load();
        Play(3);
        Die();
        int score = Score;
        Assert.True(score > 0);
        // Dying adds half the score, rounded down, to the saved coins. For example, a score of 37
        // gives 18 + 50 = 68.
        Assert.Equal(score / 2 + 50, SecurePlayerPrefs.GetInt("PlayerCoin"));
        Do("run 1");
        // The died menu first shows 0 coins and only the fake restart button. Pressing that button
        // fills in score, coins and best score, and best equals score because no best was saved
        // before.
        Assert.Equal("0", TextOf("DiedCoinsText"));
        Assert.True(Shown("FeakRestartButton") && !Shown("RestartButton"));
        Do("press GMScript.feakButtonClicked", "run 0.1");
        Assert.Equal(new[] { score, score / 2 + 50, score }.Select(n => n.ToString()), new[] { "DiedScoreText", "DiedCoinsText", "DiedBestScoreText" }.Select(TextOf));
        Assert.True(Shown("RestartButton") && Shown("MenuButton") && !Shown("FeakRestartButton"));
        // The died menu keeps timeScale at 0.
        Assert.Equal(0, Time.timeScale);
        // ShortFunctions 1 reloads scene 1 and restores timeScale to 1, and ShortFunctions 2 below
        // goes to scene 0.
        Do("press GMScript.ShortFunctions 1", "run 0.1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Shown("DiedMenu"));
        Assert.Equal(1, Time.timeScale);
        Die();
        Do("press GMScript.ShortFunctions 2", "run 0.1");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void PostScoreSendsTheNamedScoreToTheLeaderboard()
    {
        // The leaderboard runs on a free loopback port, so the posted entry can be read back
        // through HighScoreScript's list.
        StartLeaderboard();
        SecurePlayerPrefs.SetString("PlayerName", "Ali Worker");
        SecurePlayerPrefs.SetInt("NameSetted", 1);
        Load();
        Play(3);
        Die();
        Do("press GMScript.PostHSButton", "run 0.2");
        HighScoreScript.Highscore entry = Find<HighScoreScript>().highScoresList.Single();
        // The name, with its space, must come back unchanged and paired with the shown score.
        Assert.Equal(("Ali Worker", Score), (entry.userName, entry.score));
    }

    [Fact]
    public void TutorialStepsThroughSevenTextsWhileTheGameWaitsThenSavesAndReloads()
    {
        Load(tutorial: 0);
        // With the tutorial pending, 3 s pass and the fatigue slider is still full, so the game
        // waits.
        Do("run 3");
        Assert.Equal(100, GM.khastegiSlider.value);
        for (int step = 1; step <= 7; step++)
        {
            Assert.True(Shown("TutorialPanel"));
            Assert.Equal("Tutorial step " + step, TextOf("TutorialText"));
            // Screen shows the panel's tutorialLevel field, which must match the step number.
            Assert.Contains("TutorialPanel  {tutorialLevel=" + step + "}", Screen);
            Do("press TutorialScript.OkayButton", "run 0.1");
        }
        // After the seventh OK the flag is saved and the level has restarted, since
        // timeSinceLevelLoad is under 0.2 s, and fatigue then drains within a second.
        Assert.Equal(1, SecurePlayerPrefs.GetInt("Game_Tutorial"));
        Assert.True(Time.timeSinceLevelLoad < 0.2f);
        Assert.False(Shown("TutorialPanel"));
        Do("run 1");
        Assert.True(GM.khastegiSlider.value < 100);
    }

    [Fact]
    public void ReachingTwoHundredPointsCompletesTheMission()
    {
        Load();
        Assert.Equal("Skor 200 yap", TextOf("MissionText"));
        Assert.Equal("Skor  200  yap", TextOf("MissionChildText"));
        // The test first plays until any score appears, so the child text shows what remains: a
        // Score of 35 gives "Skor  165  yap". It then plays past 200 to complete the mission.
        Play(120, () => Score > 0);
        Assert.Equal("Skor  " + (200 - Score) + "  yap", TextOf("MissionChildText"));
        Play(120, () => Score > 200);
        Do("run 0.1");
        Assert.True(Anim("MissionManager").GetBool("MC") && Shown("MissionOneOK"));
        Assert.Equal("Skor 200 yap", TextOf("MissionCompleteText"));
        // Completion is saved in plain PlayerPrefs as Mission1 = 2, and the MC flag drops again
        // within 3 s.
        Assert.Equal(2, PlayerPrefs.GetInt("Mission1"));
        Do("run 3");
        Assert.False(Anim("MissionManager").GetBool("MC"));
    }

    [Fact]
    public void EyesBlinkAndFollowPopupsRiseRandomItemFallsScoreSpritesChange()
    {
        Load();
        // By 5 s the eyes are blinking and sit on EyesTarget. ToString compares the two positions
        // to two decimals through the stub's formatting. By 6 s the eyes are open again.
        Do("run 5");
        Assert.True(Anim("PatronEyes").GetBool("pelking"));
        Assert.Equal(Obj("EyesTarget").transform.position.ToString(), Obj("PatronEyes").transform.position.ToString());
        Do("run 1");
        Assert.False(Anim("PatronEyes").GetBool("pelking"));

        // Key A drops the random item at one of five x slots, and after 0.1 s it is already below
        // y = 6.
        Do("key A", "run 0.1");
        Vector3 item = Obj("RandomItem").transform.position;
        Assert.Contains(item.x, new[] { -4f, -2f, 0f, 2f, 4f });
        Assert.True(item.y < 6);

        // GetChange sets the score sprite's GOGOGO flag, and the sprite is hidden within 0.7 s.
        Do("press ScoreObjects.GetChange", "run 0.1");
        Assert.True(Anim("ScoreSprite1").GetBool("GOGOGO"));
        Do("run 0.7");
        Assert.False(Shown("ScoreSprite1"));

        // Holding for 1.4 s shows a score popup that has risen above y = 1.5, and it is gone a
        // second later.
        Do("press PlayerScript.PlayerOn", "run 1.4");
        Assert.True(Shown("ScorePopup1"));
        Assert.True(Obj("ScorePopup1").transform.position.y > 1.5f);
        Do("run 1");
        Assert.False(Shown("ScorePopup1"));
    }

    [Fact]
    public void EyesStoppingAConfusionTheyNeverHadKeepOneBlinkAtATime()
    {
        Load();
        // StopConfusing is pressed with no confusion before it, and the loop then watches 30 s of
        // blinks.
        Do("press EyeScript.StopConfusing");
        float closed = -1, opened = 0;
        for (int i = 0; i < 300; i++)
        {
            Do("run 0.1");
            bool pelking = Anim("PatronEyes").GetBool("pelking");
            // closed <= opened means the eyes are open, and the starting values -1 and 0 make the
            // first close count as new. Each new close must come more than 1.9 s after the last
            // opening, so a second chain overlapping the first fails.
            if (pelking && closed <= opened)
            {
                Assert.True(Time.timeSinceLevelLoad - opened > 1.9f, "a second blink chain");
                closed = Time.timeSinceLevelLoad;
            }
            else if (!pelking && closed > opened) opened = Time.timeSinceLevelLoad;
        }
    }

    [Fact]
    public void TheBossPlaysADialogNotYetPlayedBeforeAnyRepeats()
    {
        Load();
        PatronScript boss = Find<PatronScript>();
        for (int round = 0; round < 4; round++)
        {
            // Each round resets both lists to 1, 2, 3 with slot 3 empty. The first number the boss
            // writes there must be 4, the only one not yet played.
            boss.dialogWithFriendNumbers = new[] { 1, 2, 3, 0 };
            boss.dialogOnTurnedNumbers = new[] { 1, 2, 3, 0 };
            int[] withFriend = null, onTurned = null;
            Play(60, () =>
            {
                // Clone keeps the list as it was when slot 3 filled, so later changes by the game
                // don't alter what is checked.
                if (withFriend == null && boss.dialogWithFriendNumbers[3] != 0) withFriend = (int[])boss.dialogWithFriendNumbers.Clone();
                if (onTurned == null && boss.dialogOnTurnedNumbers[3] != 0) onTurned = (int[])boss.dialogOnTurnedNumbers.Clone();
                return withFriend != null && onTurned != null;
            });
            Assert.Equal(new[] { 1, 2, 3, 4 }, withFriend);
            Assert.Equal(new[] { 1, 2, 3, 4 }, onTurned);
        }
    }

    [Fact]
    public void BestScoreAndItsBadgeOnlyWhenBeaten()
    {
        Load();
        Play(3);
        Die();
        Assert.True(Shown("Record"));
        // The first run has no saved best to beat, so the Record badge shows and the raw score is
        // stored.
        Assert.Equal(Score - 9173, SecurePlayerPrefs.GetInt("Level1HighScore"));
        // A stored 5000 - 9173 shows as 5000. The short second run doesn't beat it, so no badge
        // appears and the stored value stays.
        SecurePlayerPrefs.SetInt("Level1HighScore", 5000 - 9173);
        Do("press GMScript.ShortFunctions 1", "run 0.1");
        Die();
        Assert.False(Shown("Record"));
        Assert.Equal(5000 - 9173, SecurePlayerPrefs.GetInt("Level1HighScore"));
        Do("press GMScript.feakButtonClicked", "run 0.1");
        Assert.Equal("5000", TextOf("DiedBestScoreText"));
    }

    [Fact]
    public void CoinContinuePriceDoublesAndIsRefusedWhenShort()
    {
        SecurePlayerPrefs.SetInt("PlayerCoin", 500);
        Load();
        GetCaught();
        // 500 coins pay the 200 continue, leaving 300, and the next price shows as 400.
        Do("press GMScript.ResumeWithCoin");
        Assert.True(Shown("ReadyMenu"));
        Assert.Equal(300, SecurePlayerPrefs.GetInt("PlayerCoin"));
        Assert.Equal("400", TextOf("CoinToResumeText"));
        Do("press GMScript.ResumeAfterResumeWith", "run 0.1");
        Assert.False(GM.isResumeWith || Shown("ReadyMenu"));
        // Resuming refills fatigue to 100, checked at zero decimals.
        Assert.Equal(100, GM.khastegiSlider.value, 0);
        GetCaught();
        // With 300 coins against a price of 400, the continue is refused: the offer stays open and
        // no coins are taken.
        Do("press GMScript.ResumeWithCoin", "run 0.1");
        Assert.False(Shown("ReadyMenu"));
        Assert.True(Shown("ResumeWithMenu"));
        Assert.Equal(300, SecurePlayerPrefs.GetInt("PlayerCoin"));
    }

    [Fact]
    public void AnItemEndsAfterItsUpgradesTimeAndItsBarEmpties()
    {
        Load(upgrade: 3);
        Play(39.3f);
        // The worker is released and the speed item taken. At upgrade 3 the item is still on after
        // 5.9 s with its bar between 0.5 and 3, and by 6.1 s it has ended: the effect is hidden,
        // the bar reads 0 and extra speed is back at 1.
        Do("press PlayerScript.PlayerOut", "press GMScript.CheckSpeedButton", "run 5.9");
        Assert.True(Shown("Item1"));
        Assert.InRange(GM.listOfItemSliders[0].value, 0.5f, 3);
        Do("run 0.2");
        Assert.False(Shown("Item1") || Shown("SpeedItemEffect"));
        Assert.Equal(0, GM.listOfItemSliders[0].value);
        Assert.Equal(1, Worker.moreGameSpeed);
    }

    [Fact]
    public void FatigueDrainsWhileIdleWorkRefillsItAndExhaustionOffersAContinue()
    {
        Load();
        // After 5 s idle in all, fatigue falls from 100 to 85, which is 3 per second.
        Do("run 4.9");
        Assert.Equal(85, GM.khastegiSlider.value, 0);
        Do("press PlayerScript.PlayerOn", "run 1.4", "press PlayerScript.PlayerOut");
        // Holding for 1.4 s and then releasing gives 85 - 3 × 1.4 + 8 = 88.8, compared at zero
        // decimals.
        Assert.Equal(85 - 3 * 1.4f + 8, GM.khastegiSlider.value, 0);
        // Left idle for 30 s, the worker reaches animation 6, and a second later the continue
        // offer opens.
        Do("run 30");
        Assert.Equal(6, Worker.curAnim);
        Do("run 1");
        Assert.True(Shown("ResumeWithMenu"));
    }

    [Fact]
    public void LevelThreePlaysWithoutTheTutorialAndKeepsItsOwnBestScore()
    {
        // Level 3 has no TutorialScript even with the tutorial flag unset, and fatigue drains at
        // once.
        Load(tutorial: 0, level: 3);
        Assert.Null(Find<TutorialScript>());
        Do("run 1");
        Assert.True(GM.khastegiSlider.value < 100);
        Play(3);
        Die();
        Assert.True(Score > 0);
        // Level 3's best goes under its own key. Level1HighScore reads -9173, the same as Score -
        // 9173 for a shown score of 0.
        Assert.Equal(Score - 9173, SecurePlayerPrefs.GetInt("Level3HighScore"));
        Assert.Equal(-9173, SecurePlayerPrefs.GetInt("Level1HighScore"));
    }
}
