/*
 * Scene 5 "1_MiniGame": the player throws bricks from his hand (-6, 0) into the wheelbarrow at
 * (4, -2); bricks of mass 10 thrown with the good force land in it, the others on the ground or wall.
 */
using System.Linq;
using UnityEngine;

static class BricksScene
{
    /// <summary>
    /// Build gives MiniGame_1_Brick its links to the shared UI, the sliders, the player and the
    /// sounds. It also makes the pooled brick prefab and the three collider objects that report
    /// hits.
    /// </summary>
    public static void Build()
    {
        UIGeneralScript ui = MiniGameUI.Build("MiniGame1HighScore");
        GameObject canvas = GameObject.Find("Canvas");
        GameObject game = Make.Obj("MiniGame1");
        MiniGame_1_Brick mg = game.AddComponent<MiniGame_1_Brick>();
        mg.uiG = ui;
        mg.canBrick = true;
        mg.scoreInGameText = ui.scoreInGameText;
        mg.backgroundMusic = ui.backgroundMusic;
        mg.playerAudioManager = ui.playerAudioManager;
        mg.hadafSlider = Make.Slider("HadafSlider", canvas);
        mg.sliderShouldStopThere = Make.Add<Animator>("SliderShouldStopThere", mg.hadafSlider.gameObject);
        // The two fields get equal values but separate array instances, so writing into one leaves
        // the other at 40, 60 and 80.
        mg.whereSliderShouldStop = new float[] { 40, 60, 80 };
        mg.whereSliderShouldStopReal = new float[] { 40, 60, 80 };
        mg.timeSlider = Make.Slider("TimeSlider", canvas, 100);
        mg.timeSlider.gameObject.AddComponent<Animator>();
        mg.playerAudioSprite = Make.Obj("PlayerDialogSprite", canvas, false);
        GameObject throwButton = Make.Obj("ThrowButton", canvas);
        // An array cannot grow, so Concat and ToArray build a new one. It keeps every object the
        // UI already hides in pause and adds the two sliders and the throw button. The field must
        // be reassigned for the change to take effect.
        ui.falseInPause = ui.falseInPause.Concat(new[] { mg.hadafSlider.gameObject, mg.timeSlider.gameObject, throwButton }).ToArray();

        GameObject player = Make.Obj("Player", null, -7, 0);
        mg.playerAnimator = player.AddComponent<Animator>();
        // The hand position and the held brick are children of the player, so they follow the
        // player's transform.
        mg.handPosition = Make.Obj("HandPosition", player, -6, 0).transform;
        mg.insideBrick = Make.Obj("InsideBrick", player, -6, 0);

        mg.dropBrick = Make.Audio("DropBrickSound", game, 0.5f);
        mg.succesDrop = Make.Audio("SuccessDropSound", game, 0.5f);
        mg.score10SE = Make.Audio("Score10Sound", game, 0.5f);
        mg.goodDialogs = Make.Clips("GoodDialog", 3, 2);
        mg.badDialogs = Make.Clips("BadDialog", 3, 2);

        mg.score = Make.Popup("Score10", null, 4, -1);

        // The brick is only a template for the pooler: it is created with the false flag, and its
        // Rigidbody2D of mass 10 and box collider are copied with it.
        GameObject brick = Make.Obj("Brick", null, false, "Minigame1_Brick");
        brick.AddComponent<Rigidbody2D>().mass = 10;
        Make.Box2D(brick, 0.4f, 0.4f, false);
        mg.brickObjectPooler = Make.Add<ObjectPooler>("BrickPooler");
        mg.brickObjectPooler.pooledObject = brick;

        // Each call makes a root object with a box and a MiniGame1_Colliders of the given type
        // string. The ground and the wall share the type "OtherColliders", and their return values
        // are not kept.
        MiniGame1_Colliders barrow = Collider("WheelBarrow", "WheelBarrow", 4, -2, 2, 0.6f);
        barrow.gameObject.AddComponent<Animation>();
        barrow.brickFallSE = Make.Audio("BrickFallSound", barrow.gameObject, 0.5f);
        Collider("Ground", "OtherColliders", 0, -3.5f, 20, 1);
        Collider("Wall", "OtherColliders", 9, 0, 1, 12);

        // The tutorial's click sound reuses entry 0 of the UI's clickSounds, so that array must
        // hold at least one source.
        Make.Tutorial(game, TutorialScript.TypeOfLevel.Minigame_1, canvas, ui.clickSounds[0],
            "Throw the bricks into the wheelbarrow", "Tap when the marker is on the target", "Good! Once more", "Well done, the time bar refills with good throws");
    }

    /// <summary>
    /// Collider returns the component rather than the object so the caller can add more to it, as
    /// the wheelbarrow does with its Animation and fall sound.
    /// </summary>
    static MiniGame1_Colliders Collider(string name, string type, float x, float y, float width, float height)
    {
        GameObject go = Make.Obj(name, null, x, y);
        Make.Box2D(go, width, height);
        MiniGame1_Colliders c = go.AddComponent<MiniGame1_Colliders>();
        c.colliderType = type;
        return c;
    }
}
