/*
 * Mini-games 3 (bread) and 4 (furniture) played through the host: serving breads, filling orders,
 * the rules they rest on and both tutorials.
 */
using System.Collections.Generic;
using System.Linq;
using SecPlayerPrefs;
using UnityEngine;
using Xunit;

public class MiniGame34Tests : GameTest
{
    void Load(string scene, string tutorialFlag, int done)
    {
        // Writes only the tutorial flag and loads without running, so each test controls the first
        // frames itself.
        SecurePlayerPrefs.SetInt(tutorialFlag, done);
        Do("load " + scene);
    }

    static List<string> LiveBreads()
    {
        // Names of live objects carrying MiniGame_3_Bread. Their order follows Engine.Objects.
        return Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<MiniGame_3_Bread>() != null).Select(o => o.name).ToList();
    }

    /// <summary>Waits for a raw bread, oils it, hands it over and waits for the kureg.</summary>
    void ServeBread()
    {
        // Waits up to 10 s for a bread, then 0.1 s more before picking the first one.
        for (int i = 0; i < 100 && LiveBreads().Count == 0; i++) Do("run 0.1");
        Do("run 0.1");
        string bread = LiveBreads()[0];
        // The first Tava click switches the pan to oiling for the bread, and the second switches
        // it back so that the Ready copy can be handed over. The 2.6 s lets the kureg come back
        // free.
        Do("click Tava", "click " + bread, "click Tava", "click Ready" + bread, "run 2.6");
    }

    [Fact]
    public void BreadOiledThenHandedOverScoresTen()
    {
        Load("3_MiniGame", "MG3_Tutorial", 1);
        ServeBread();
        Assert.Contains("ScoreText  \"10\"", Screen);
        // After a serve the kureg is back with OkGo false and the score is 10.
        Assert.Contains("Kureg  {OkGo=False}", Screen);
    }

    [Fact]
    public void BreadClicksNeedTheRightPanModeAndAFreeKuregAndAnEmptyBreadEndsTheRound()
    {
        Load("3_MiniGame", "MG3_Tutorial", 1);
        Do("run 10");
        string a = LiveBreads()[0], b = LiveBreads()[1];
        // Clicking a bread before the pan mode is set does nothing, and the bread stays active.
        Do("click " + a);
        Assert.True(Obj(a).activeSelf);
        // Only bread a is oiled: the click on b and the click on Ready a fall in the oiling mode,
        // so Ready a stays.
        Do("click Tava", "click " + a, "click " + b, "click Ready" + a);
        Assert.True(Obj("Ready" + a).activeSelf);
        // Ready a is handed over. Ready b stays while the kureg is busy, then goes once it has
        // come back, for 20 points.
        Do("click Tava", "click Ready" + a, "click Ready" + b);
        Assert.False(Obj("Ready" + a).activeSelf);
        Assert.True(Obj("Ready" + b).activeSelf);
        Do("run 2.6", "click Ready" + b, "run 2.6");
        Assert.Contains("ScoreText  \"20\"", Screen);

        // Waits at most 40 s for the round to end, with the slider at 0 and the continue menu
        // shown.
        for (int i = 0; i < 400 && !Find<MiniGame_3_Manager>().died; i++) Do("run 0.1");
        Assert.Contains("Slider  slider=0", Screen);
        Assert.Contains("ResumeWithMenu", Screen);
    }

    [Fact]
    public void BreadLevelRisesAboveHundredAndAboveThreeHundred()
    {
        Load("3_MiniGame", "MG3_Tutorial", 1);
        MiniGame_3_Manager mg3m = Find<MiniGame_3_Manager>();
        // Sets the score to 90 using the same -2369 base. One serve makes 100 and stays at level
        // 1, and the next makes 110 and reaches level 2 with slider speed 5.
        mg3m.scoreInGame = 90 - 2369;
        ServeBread();
        Assert.Equal(1, mg3m.currentLevel);
        ServeBread();
        Assert.Equal(2, mg3m.currentLevel);
        Assert.Equal(5, SecurePlayerPrefs.GetInt("MG3_SliderSpeeds"));
        // A jump to 400 and one serve (410) reaches level 3, with slider speed 7 and music pitch
        // 1.2.
        mg3m.scoreInGame = 400 - 2369;
        ServeBread();
        Assert.Equal(3, mg3m.currentLevel);
        Assert.Equal(7, SecurePlayerPrefs.GetInt("MG3_SliderSpeeds"));
        Assert.Equal(1.2f, Find<UIGeneralScript>().backgroundMusic.pitch, 3);
    }

    [Fact]
    public void BreadTutorialStepsThroughOneBreadAndIsSaved()
    {
        Load("3_MiniGame", "MG3_Tutorial", 0);
        // In the tutorial, Bread11 is the only bread, and the steps advance only on the expected
        // clicks.
        Do("run 0.1", "click Tava", "press TutorialScript.OkayButton", "press TutorialScript.OkayButton", "run 0.1");
        Assert.Contains("{tutorialLevel=3}", Screen);
        Assert.Equal(new[] { "Bread11" }, LiveBreads());
        Do("click Tava", "press TutorialScript.OkayButton", "click Tava", "click Bread11", "click Tava", "click ReadyBread11", "run 2.6");
        Assert.Contains("{tutorialLevel=9}", Screen);
        Assert.Contains("ScoreText  \"10\"", Screen);
        // The last OK saves MG3_Tutorial and removes the tutorial panel.
        Do("press TutorialScript.OkayButton", "run 0.1");
        Assert.Equal(1, SecurePlayerPrefs.GetInt("MG3_Tutorial"));
        Assert.DoesNotContain("TutorialPanel", Screen);
    }

    /// <summary>The N (1-based) in show's order of a falling part of that kind whose picture an empty
    /// slot of the order shows (or, if not needed, shows nowhere); 0 if none is on screen.</summary>
    static int Part(string kind, bool needed)
    {
        // Empty slots are the ones drawn with alpha below 1. A full slot has alpha 1.
        List<Sprite> wanted = Engine.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(kind + "Need") && o.GetComponent<SpriteRenderer>().color.a < 1)
            .Select(o => o.GetComponent<MiniGame_4_NeedObject>().insideTahtaObject.sprite).ToList();
        List<MiniGame_4_MovingButton> parts = Obj(kind + "Pooler").transform.children.Where(t => t.gameObject.activeInHierarchy)
            .Select(t => t.GetComponent<MiniGame_4_MovingButton>()).ToList();
        // Counts only still parts below y = 4.5. FindIndex gives -1 when none matches, which
        // becomes 0.
        return parts.FindIndex(p => !p.canGo && p.transform.position.y < 4.5f && wanted.Contains(p.insideObject.sprite) == needed) + 1;
    }

    /// <summary>Clicks a needed part if one is on screen, else waits a little.</summary>
    void PlayFurniture()
    {
        // Planks are tried before tools. A click is followed by 0.5 s so the part can reach its
        // slot.
        foreach (string kind in new[] { "Plank", "Tool" })
        {
            int n = Part(kind, true);
            if (n > 0)
            {
                Do("click " + kind + "(Clone) " + n, "run 0.5");
                return;
            }
        }
        Do("run 0.2");
    }

    [Fact]
    public void FurnitureNeededPartScoresAndFliesToItsSlot()
    {
        Load("4_MiniGame", "MG4_Tutorial", 1);
        Do("run 6");
        for (int i = 0; i < 200 && Find<MiniGame_4_Manager>().scoreInGame < 10 - 2369; i++) PlayFurniture();
        Assert.Contains("ScoreText  \"10\"", Screen);
        // Exactly one slot is full after the first scoring part.
        Assert.Single(Engine.Objects, o => o.activeInHierarchy && o.name.Contains("Need") && o.GetComponent<SpriteRenderer>().color.a == 1);
    }

    [Fact]
    public void FurnitureFinishedOrderBringsTheNext()
    {
        Load("4_MiniGame", "MG4_Tutorial", 1);
        Do("run 6");
        int needs = Engine.Objects.Count(o => o.activeInHierarchy && o.name.Contains("Need"));
        // Each filled slot scores 10, so the order is done when the score reaches the slot count
        // times 10. While the order changes, parts stop (ySpeed 0).
        for (int i = 0; i < 400 && Find<MiniGame_4_Manager>().scoreInGame < needs * 10 - 2369; i++) PlayFurniture();
        Assert.Equal(0, Find<MiniGame_4_Manager>().ySpeed);
        Do("run 6");
        List<GameObject> slots = Engine.Objects.Where(o => o.activeInHierarchy && o.name.Contains("Need")).ToList();
        Assert.NotEmpty(slots);
        Assert.All(slots, s => Assert.True(s.GetComponent<SpriteRenderer>().color.a < 1));
        // After 6 s a new order is shown with all slots empty and parts falling faster than 1.5.
        Assert.True(Find<MiniGame_4_Manager>().ySpeed > 1.5f);
    }

    [Fact]
    public void FurnitureSlotTakesTheLastFreePartWhateverItsRandomPicks()
    {
        Load("4_MiniGame", "MG4_Tutorial", 1);
        foreach (string kind in new[] { "Tahta", "Tool" })
            for (int trial = 0; trial < 20; trial++)
            {
                // Uses plain PlayerPrefs keys. Filling slots 0 to 4 and clearing 5 leaves slot 5
                // as the only free choice.
                for (int i = 0; i < 5; i++) PlayerPrefs.SetInt("Filled" + kind + "Need_" + i, 1);
                PlayerPrefs.DeleteKey("Filled" + kind + "Need_5");
                PlayerPrefs.DeleteKey(kind + "_Column_1_Is");
                MiniGame_4_NeedObject need = Obj(kind == "Tahta" ? "PlankNeed1" : "ToolNeed1").GetComponent<MiniGame_4_NeedObject>();
                need.insideTahtaObject.sprite = null;
                if (kind == "Tahta") need.SetFromNew(1);
                else need.SetToolFromNew(1);
                // Repeated 20 times per kind so that a random pick that ignores filled slots would
                // show up.
                Assert.Equal(5, PlayerPrefs.GetInt(kind + "_Column_1_Is"));
                Assert.Equal(need.tahtaSprites[5], need.insideTahtaObject.sprite);
            }
    }

    [Fact]
    public void FurnitureWrongPartCostsHalfAHeartUntilDeath()
    {
        Load("4_MiniGame", "MG4_Tutorial", 1);
        Do("run 6");
        // The index is worked out once, so every later click targets the same unneeded plank.
        string wrong = "click Plank(Clone) " + Part("Plank", false);
        Do(wrong, "run 0.1");
        // Each wrong part costs half a heart: one click halves Heart3, and two more empty it and
        // halve Heart2.
        Assert.Contains("Heart3  image=HeartHalf", Screen);
        Do(wrong, wrong, "run 0.1");
        Assert.Contains("Heart2  image=HeartHalf", Screen);
        Assert.DoesNotContain("Heart3", Screen);
        Do(wrong, wrong, "run 0.1");
        Assert.Contains("Heart1  image=HeartHalf", Screen);
        // After six wrong clicks all three hearts are gone. The round ends, and a click after that
        // leaves MG4_HeartCount at 0.
        Do(wrong, "run 0.1");
        Assert.True(Find<MiniGame_4_Manager>().isDied);
        Assert.Contains("ResumeWithMenu", Screen);
        Do(wrong);
        Assert.Equal(0, SecurePlayerPrefs.GetInt("MG4_HeartCount"));
    }

    [Fact]
    public void FurnitureTutorialShowsTheOrderThenItsNeedsAndIsSaved()
    {
        Load("4_MiniGame", "MG4_Tutorial", 0);
        Do("run 3", "press TutorialScript.OkayButton", "run 0.1");
        Assert.Contains("{tutorialLevel=2}", Screen);
        Assert.Contains("Request  plays ShowAndFallDown", Screen);
        Do("press TutorialScript.OkayButton", "run 1.1");
        // The tutorial fills PlankNeed1 and ToolNeed1 with the first plank and tool, and no parts
        // fall yet.
        Assert.Contains("PlankNeed1  @(-4.5, 3)\n  Inside  sprite=Plank1", Screen);
        Assert.Contains("ToolNeed1  @(4.5, 3)\n  Inside  sprite=Tool1", Screen);
        Assert.DoesNotContain("(Clone)", Screen);
        // OKs for steps 3 to 7 finish the tutorial. After 3 s the flag is saved and planks start
        // falling.
        for (int i = 3; i <= 7; i++) Do("press TutorialScript.OkayButton");
        Do("run 3");
        Assert.Equal(1, SecurePlayerPrefs.GetInt("MG4_Tutorial"));
        Assert.Contains("Plank(Clone)", Screen);
    }
}
