/*
 * Mini-game 3, the bakery: twelve bread slots, each a raw bread and its ready bread with their
 * sliders, the pan that toggles oiling, the spoon, the kureg and the tutorial, beside the shared menus.
 */
using UnityEngine;

static class BreadScene
{
    /// <summary>
    /// Build connects MiniGame_3_Manager (mg3m) to the shared UI and to every object of the round.
    /// Each bread slot, the pan and the tutorial get a reference back to the same mg3m through
    /// their own fields.
    /// </summary>
    public static void Build()
    {
        UIGeneralScript ui = MiniGameUI.Build("MiniGame3HighScore");
        // No object called Canvas is made in this method, so this lookup relies on one already
        // existing once MiniGameUI.Build has returned.
        GameObject canvas = GameObject.Find("Canvas");

        GameObject table = Make.Obj("Table");
        Make.Box(table, 20, 12);

        GameObject manager = Make.Obj("BreadManager");
        MiniGame_3_Manager mg3m = manager.AddComponent<MiniGame_3_Manager>();
        // The manager does not get a score text, music or death sound of its own. It takes them
        // from the UIGeneralScript returned above, so the in-game text it updates is the one the
        // shared menus show.
        mg3m.uiG = ui;
        mg3m.scoreInGameText = ui.scoreInGameText;
        mg3m.backgroundMusic = ui.backgroundMusic;
        mg3m.diedSound = ui.diedSound;
        mg3m.scoreSound = Make.Audio("ScoreSound", manager, 0.5f);
        mg3m.splatSound = Make.Audio("SplatSound", manager, 0.3f);
        mg3m.tavaSounds = Make.Audios("TavaSound", manager, 2, 0.3f);

        GameObject tava = Make.Obj("Tava", null, 6, -3);
        Make.Box2D(tava, 3, 2);
        tava.AddComponent<MiniGame_3_Tava>().mg3m = mg3m;
        // The manager keeps the pan's renderer and both pan sprites, index 0 dry and index 1
        // oiled, so it can change the pan's look without a reference to MiniGame_3_Tava.
        mg3m.tavaSpriteOnScene = tava.AddComponent<SpriteRenderer>();
        mg3m.tavaSpritesOnProject = new[] { Make.Sprite("TavaDry"), Make.Sprite("TavaOiled") };
        mg3m.spoon = Make.Obj("Spoon", null, 6, -3, false);
        mg3m.spoon.AddComponent<SpriteRenderer>().sprite = Make.Sprite("Spoon");
        mg3m.kureg = Make.Obj("Kureg", null, -6, -3).AddComponent<Animator>();

        // Both arrays are sized to the loop bound of 12. Index i in breads and in readyBreads
        // always holds the two halves of the same slot.
        mg3m.breads = new MiniGame_3_Bread[12];
        mg3m.readyBreads = new MiniGame_3_ReadyBread[12];
        for (int i = 0; i < 12; i++)
        {
            // Four columns three units apart and three rows 2.5 units apart. For example, i = 0
            // gives (-4.5, 3), i = 3 gives (4.5, 3), i = 4 gives (-4.5, 0.5) and i = 11 gives
            // (4.5, -2). The raw and the ready bread of a slot share these numbers.
            float x = -4.5f + 3 * (i % 4), y = 3 - 2.5f * (i / 4);
            // The ready bread is made first because the raw bread's readyBread field needs its
            // GameObject.
            MiniGame_3_ReadyBread ready = Make.Obj("ReadyBread" + (i + 1), null, x, y, false).AddComponent<MiniGame_3_ReadyBread>();
            Make.Box2D(ready.gameObject, 2, 1.5f);
            ready.mg3m = mg3m;
            ready.thisBreadSider = Make.Slider("Slider", ready.gameObject, 100);
            MiniGame_3_Bread bread = Make.Obj("Bread" + (i + 1), null, x, y, false).AddComponent<MiniGame_3_Bread>();
            Make.Box2D(bread.gameObject, 2, 1.5f);
            bread.mg3m = mg3m;
            bread.thisBreadSider = Make.Slider("Slider", bread.gameObject, 100);
            bread.readyBread = ready.gameObject;
            mg3m.breads[i] = bread;
            mg3m.readyBreads[i] = ready;
        }

        mg3m.scoreObject = Make.Popup("ScoreTen", null, -6, -1);

        // The tutorial hangs on the manager object and gets its own click sound, with nine step
        // texts.
        Make.Tutorial(manager, TutorialScript.TypeOfLevel.Minigame_3, canvas, Make.Audio("TutorialClick", manager, 0.2f),
            "Welcome to the bakery.", "Raw dough comes to the tray.", "Here is a raw bread.",
            "Tap the pan to oil it.", "Tap the raw bread to bake it.", "Tap the pan to stop oiling.",
            "Tap the ready bread to hand it over.", "Wait for the kureg.", "Breads that run out end the round.");
    }
}
