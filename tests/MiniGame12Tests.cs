/*
 * Plays mini-games 1 (bricks) and 2 (sockets) through the GameTest host, starting each scene the
 * way the main menu leaves it. Load writes the tutorial flag, a reset best score, costume 1 and a
 * coin balance before loading. Tests then move time with run, press UI handlers and read the
 * screen dump, the log and fields of the game's components. ThrowAt waits on the bricks game's own
 * slider and target fields, so its timing comes from the game rather than from a fixed delay.
 * Point and Asked find a live socket and the voltage it asks for, and the socket tests build on
 * them.
 */
using System;
using System.Linq;
using SecPlayerPrefs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiniGame12Tests : GameTest
{
    /// <summary>Loads a mini-game as the main menu leaves it: best score reset, costume 1, coins, tutorial flag.</summary>
    void Load(string scene, int game, int tutorialDone = 1, int coins = 0)
    {
        SecurePlayerPrefs.SetInt("MG" + game + "_Tutorial", tutorialDone);
        // -2369 is the stored value for a best score of 0. With this base a score of 10 reads
        // -2359, as the asserts below expect.
        SecurePlayerPrefs.SetInt("MiniGame" + game + "HighScore", -2369);
        SecurePlayerPrefs.SetInt("Costum_Current", 1);
        SecurePlayerPrefs.SetInt("PlayerCoin", coins);
        Do("load " + scene, "run 0.1");
    }

    /// <summary>Waits until the hand is ready and the marker is offset from the target, then throws.</summary>
    void ThrowAt(float offset)
    {
        MiniGame_1_Brick mg = Find<MiniGame_1_Brick>();
        // Steps 0.02 s at a time, at most 250 times (5 s), until a throw is allowed and the marker
        // is within 3 of the target plus offset. With target 50 and offset 15 it waits for a value
        // from 62 to 68. If that never happens, it throws anyway after 5 s.
        for (int i = 0; i < 250 && !(mg.canBrick && Math.Abs(mg.hadafSlider.value - mg.whereSliderShouldStopReal[mg.curWhereSliderShouldStop] - offset) <= 3); i++) Do("run 0.02");
        Do("press MiniGame_1_Brick.DropBrick");
    }

    /// <summary>
    /// Returns the first active socket. First throws InvalidOperationException when none is active.
    /// </summary>
    static GameObject Point() { return Engine.Objects.First(o => o.activeInHierarchy && o.tag == "MiniGame2_CooshPoint"); }
    /// <summary>
    /// A socket's label is its voltage times 100, so "300" asks for 3.
    /// </summary>
    static int Asked(GameObject point) { return int.Parse(point.GetComponent<TextMesh>().text) / 100; }
    static bool Shown(string name) { return Engine.Objects.Any(o => o.name == name && o.activeInHierarchy); }

    [Fact]
    public void BricksGoodThrowFillsTheBarrowAndTimeOutOffersContinue()
    {
        Load("1_MiniGame", 1);
        ThrowAt(0);
        float time = Find<MiniGame_1_Brick>().timeSlider.value;
        Do("run 1");
        Assert.Contains("ScoreText  \"10\"", Screen);
        Assert.Contains("WheelBarrow  plays WheelBorrowAnimation", Screen);
        // A scoring throw adds time, so the time slider is higher one second later.
        Assert.True(Find<MiniGame_1_Brick>().timeSlider.value > time);
        // Letting time run out offers a continue through ResumeWithMenu and hides the throw
        // button.
        Do("run 15");
        Assert.True(Shown("ResumeWithMenu"));
        Assert.False(Shown("ThrowButton"));
    }

    [Fact]
    public void BrickForceFollowsTheMarkerAndOnlyTheGoodOneScores()
    {
        Load("1_MiniGame", 1);
        // Each offset is thrown in turn and the brick is given 1.6 s to leave. The throw force
        // logged for each is one line of digits only.
        foreach (float offset in new float[] { 0, 15, -20, -35 })
        {
            ThrowAt(offset);
            Do("run 1.6");
            Assert.False(Shown("Brick(Clone)"));
        }
        // Offsets 0, 15, -20 and -35 log forces 1500, 2500, 100 and 0. Only the first throw
        // scores, leaving scoreInGame at -2359 (score 10).
        Assert.Equal(new[] { "1500", "2500", "100", "0" }, Log.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && l.All(char.IsDigit)));
        Assert.Equal(-2359, Find<MiniGame_1_Brick>().scoreInGame);
    }

    [Fact]
    public void BricksTutorialAdvancesOnGoodThrowsAndIsSaved()
    {
        Load("1_MiniGame", 1, tutorialDone: 0);
        TutorialScript tutorial = Find<TutorialScript>();
        Assert.True(Shown("TutorialPanel"));
        Do("press TutorialScript.OkayButton");
        // An early throw, 25 short, still moves the tutorial from step 1 to step 2.
        ThrowAt(-25);
        Assert.Equal(2, tutorial.tutorialLevel);
        ThrowAt(0);
        Do("run 1.2");
        // The on-target throw reaches step 3 and scores 10, while the time slider stays at 100
        // during the tutorial.
        Assert.Equal(3, tutorial.tutorialLevel);
        Assert.Equal(-2359, Find<MiniGame_1_Brick>().scoreInGame);
        Assert.Equal(100, Find<MiniGame_1_Brick>().timeSlider.value);
        // The last two OKs save MG1_Tutorial, close the panel and let the time slider start
        // draining.
        Do("press TutorialScript.OkayButton", "press TutorialScript.OkayButton", "run 0.1");
        Assert.Equal(1, SecurePlayerPrefs.GetInt("MG1_Tutorial"));
        Assert.False(Shown("TutorialPanel"));
        Assert.True(Find<MiniGame_1_Brick>().timeSlider.value < 100);
    }

    [Fact]
    public void SocketsClickAtTheAskedVoltageScoresAndTheArmFollows()
    {
        Load("2_MiniGame", 2);
        Do("run 2");
        GameObject point = Point();
        // Voltage starts at 1, and each press raises it by one until it matches the asked value.
        for (int v = 1; v < Asked(point); v++) Do("press MiniGame_2_Manager.ChangeVoltaj 1");
        Do("click " + point.name);
        Assert.False(point.activeSelf);
        Assert.Contains("ScoreText  \"10\"", Screen);
        // Holding the mouse at screen (1000, 300) moves the arm to x = 5, to two decimals, with
        // the Hand1 sprite.
        Do("mouse 1000 300 down", "run 0.1");
        Assert.Equal(5, Obj("Arm").transform.position.x, 2);
        Assert.Contains("Arm  sprite=Hand1", Screen);
    }

    [Fact]
    public void VoltageWrapsAndAWrongVoltageFails()
    {
        Load("2_MiniGame", 2);
        // Voltage wraps both ways: down from 1 gives 6, and up from 6 gives 1.
        Do("run 2", "press MiniGame_2_Manager.ChangeVoltaj 0");
        Assert.Contains("CurVoltaj=6", Screen);
        Do("press MiniGame_2_Manager.ChangeVoltaj 1");
        Assert.Contains("CurVoltaj=1", Screen);
        GameObject point = Point();
        // Raises the voltage to 2 only when the socket asks for 1, so the click is always at a
        // wrong voltage.
        if (Asked(point) == 1) Do("press MiniGame_2_Manager.ChangeVoltaj 1");
        Do("click " + point.name);
        Assert.True(point.activeSelf);
        Assert.Contains("ClickedFailedSound  (sound)", Screen);
        Assert.Contains("ScoreText  \"0\"", Screen);
    }

    [Fact]
    public void SocketsTutorialStepsThroughVoltageAndClick()
    {
        Load("2_MiniGame", 2, tutorialDone: 0);
        TutorialScript tutorial = Find<TutorialScript>();
        Do("run 3");
        Assert.Null(Find<MiniGame_2_CooshPoint>());
        // No socket spawns before the first two OKs. Then the tutorial places Point2, asking for
        // 200.
        Do("press TutorialScript.OkayButton", "press TutorialScript.OkayButton", "run 0.1");
        Assert.Contains("Point2  \"200\"", Screen);
        // Clicking at the wrong voltage and then lowering it moves the tutorial to step 5. Raising
        // it and clicking then reaches step 7 with a score of 10.
        Do("press TutorialScript.OkayButton", "press TutorialScript.OkayButton", "click Point2", "press MiniGame_2_Manager.ChangeVoltaj 0");
        Assert.Equal(5, tutorial.tutorialLevel);
        Do("press MiniGame_2_Manager.ChangeVoltaj 1", "click Point2");
        Assert.Equal(7, tutorial.tutorialLevel);
        Assert.Contains("ScoreText  \"10\"", Screen);
        Assert.Equal(100, Find<MiniGame_2_Manager>().timeSlider.value);
        Do("press TutorialScript.OkayButton", "press TutorialScript.OkayButton", "run 2.5");
        // Two more OKs and 2.5 s save MG2_Tutorial, and normal sockets start to spawn.
        Assert.Equal(1, SecurePlayerPrefs.GetInt("MG2_Tutorial"));
        Assert.False(Shown("TutorialPanel"));
        Assert.NotNull(Find<MiniGame_2_CooshPoint>());
    }

    [Fact]
    public void SocketsTimeDrainsFasterWithTimeAndEndsTheRound()
    {
        Load("2_MiniGame", 2);
        Do("run 9.9");
        // The slider loses 30 in the first 9.9 s and 45 in the next 10 s, so the drain speeds up
        // over time. After another 5 s the round ends and the arm is hidden.
        Assert.Equal(70, Find<MiniGame_2_Manager>().timeSlider.value, 0);
        Do("run 10");
        Assert.Equal(25, Find<MiniGame_2_Manager>().timeSlider.value, 0);
        Do("run 5");
        Assert.True(Shown("ResumeWithMenu"));
        Assert.False(Shown("Arm"));
    }

    [Fact]
    public void PauseStopsTheGameAndResumeRestartsIt()
    {
        Load("1_MiniGame", 1);
        // Pausing sets timeScale to 0, so the time slider stays frozen while the pause menu is up.
        Do("press UIGeneralScript.PauseTheGame true", "run 1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseMenu"));
        Assert.False(Shown("ThrowButton"));
        float time = Find<MiniGame_1_Brick>().timeSlider.value;
        Do("run 1");
        Assert.Equal(time, Find<MiniGame_1_Brick>().timeSlider.value);
        // Resuming waits about a second before timeScale is 1 again and the throw button comes
        // back.
        Do("press UIGeneralScript.ResumeTheGame", "run 1.1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseMenu"));
        Assert.True(Shown("ThrowButton"));
    }

    [Fact]
    public void ContinueWithCoinsDoublesThePriceAndIsRefusedWhenShort()
    {
        Load("1_MiniGame", 1, coins: 300);
        // The first continue costs 200 (300 → 100) and doubles the next price to 400.
        Do("run 14", "press UIGeneralScript.ResumeWithCoin");
        Assert.True(Shown("ReadyMenu"));
        Assert.Equal(100, SecurePlayerPrefs.GetInt("PlayerCoin"));
        Assert.Equal("400", Obj("CoinToResumeText").GetComponent<Text>().text);
        Do("press UIGeneralScript.ResumeAfterResumeWith", "run 1");
        Assert.False(Find<MiniGame_1_Brick>().died);
        Assert.True(Shown("ThrowButton"));
        // With 100 coins against a price of 400, the second continue is refused and the menu
        // stays. After 6 more seconds the died menu appears.
        Do("run 13", "press UIGeneralScript.ResumeWithCoin");
        Assert.True(Shown("ResumeWithMenu"));
        Assert.Equal(100, SecurePlayerPrefs.GetInt("PlayerCoin"));
        Do("run 6");
        Assert.True(Shown("DiedMenu"));
    }

    [Fact]
    public void ContinueWithAnAdOnceThenTheSameAdFails()
    {
        Load("1_MiniGame", 1);
        Do("run 14", "press UIGeneralScript.ResumeWithADS");
        Assert.True(Shown("WatchButton"));
        // The first watched ad leads to ReadyMenu. A second watch attempt shows
        // ErrorOnSearchingMenu and leaves canSeeADS at 2.
        Do("press UIGeneralScript.OKWatchVideo");
        Assert.True(Shown("ReadyMenu"));
        Do("press UIGeneralScript.OKWatchVideo");
        Assert.True(Shown("ErrorOnSearchingMenu"));
        Assert.False(Shown("ReadyMenu"));
        Assert.Equal(2, Find<UIGeneralScript>().canSeeADS);
    }

    [Fact]
    public void DeathSavesTheBestScoreCreditsCoinsAndCounts()
    {
        Load("1_MiniGame", 1, coins: 100);
        ThrowAt(0);
        // One scoring throw (10 points) is a new best, saved as -2359, and earns 5 coins (100 →
        // 105).
        Do("run 16", "press UIGeneralScript.ExitEndFortune", "run 1.5");
        Assert.True(Shown("Record"));
        Assert.Equal(-2359, SecurePlayerPrefs.GetInt("MiniGame1HighScore"));
        Assert.Equal(105, SecurePlayerPrefs.GetInt("PlayerCoin"));
        Assert.Contains("CoinText  \"105\"", Screen);
        // The died menu's coin text is only filled in after feakButtonClicked.
        Assert.DoesNotContain("DiedCoinsText  \"105\"", Screen);
        Do("press UIGeneralScript.feakButtonClicked", "run 0.1");
        Assert.Contains("DiedScoreText  \"10\"", Screen);
        Assert.Contains("DiedCoinsText  \"105\"", Screen);
        Assert.True(Shown("RestartButton"));
        // ShortFunctions 1 restarts in place with timeScale 1 and the died menu closed.
        // ShortFunctions 2 goes back to scene 0.
        Do("press UIGeneralScript.ShortFunctions 1", "run 0.1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("DiedMenu"));
        Do("press UIGeneralScript.ShortFunctions 2", "run 0.02");
        Assert.Equal(0, Application.loadedLevel);
    }
}
