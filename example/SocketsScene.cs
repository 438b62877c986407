/*
 * Scene 6 "2_MiniGame": six sockets ask for a voltage from 1 to 6; the player sets it with the
 * voltage buttons and taps the sockets. The arm slides under the pointer along a backdrop.
 */
using System.Linq;
using UnityEngine;

static class SocketsScene
{
    public static void Build()
    {
        // MiniGameUI.Build must run first: it makes the active "Canvas" object that
        // GameObject.Find looks up on the next line, plus the camera, menus and shared sounds.
        UIGeneralScript ui = MiniGameUI.Build("MiniGame2HighScore");
        GameObject canvas = GameObject.Find("Canvas");
        GameObject game = Make.Obj("MiniGame2");
        MiniGame_2_Manager mg = game.AddComponent<MiniGame_2_Manager>();
        mg.uiG = ui;
        mg.scoreInGameText = ui.scoreInGameText;
        // The time bar starts full, at 100 of its maximum of 100.
        mg.timeSlider = Make.Slider("TimeSlider", canvas, 100);
        mg.timeSliderAnimator = mg.timeSlider.gameObject.AddComponent<Animator>();
        mg.voltajShower = Make.Add<Animator>("VoltajShower", canvas);
        GameObject up = Make.Obj("VoltajUpButton", canvas), down = Make.Obj("VoltajDownButton", canvas);
        // Arrays have a fixed length, so a new array is built. It holds the pause button and score
        // text already in the array, then this mini-game's bar, voltage display and both voltage
        // buttons.
        ui.falseInPause = ui.falseInPause.Concat(new[] { mg.timeSlider.gameObject, mg.voltajShower.gameObject, up, down }).ToArray();

        mg.scoreSound = Make.Audio("ScoreSound", game, 0.5f);
        mg.changeVoltaj = Make.Audio("ChangeVoltajSound", game, 0.2f);
        mg.clickedSucces = Make.Audio("ClickedSuccessSound", game, 0.5f);
        mg.clickedFailed = Make.Audio("ClickedFailedSound", game, 0.5f);

        mg.cooshPoints = new GameObject[6];
        for (int i = 0; i < mg.cooshPoints.Length; i++)
        {
            // The sockets sit 2 units apart from x = -5 to x = 5 and alternate in height. For
            // example, i = 0 gives (-5, 2), i = 1 gives (-3, 0.5) and i = 5 gives (5, 0.5).
            float x = -5 + 2 * i, y = i % 2 == 0 ? 2 : 0.5f;
            // Each socket starts hidden and carries the tag given here. Its 3D box lets the
            // mouse's rays hit it.
            GameObject point = Make.Obj("Point" + (i + 1), null, x, y, false, "MiniGame2_CooshPoint");
            Make.Box(point, 1.2f, 1.2f);
            MiniGame_2_CooshPoint cp = point.AddComponent<MiniGame_2_CooshPoint>();
            cp.voltajRequestText = point.AddComponent<TextMesh>();
            cp.voltajNumbers = new[] { 100, 200, 300, 400, 500, 600 };
            // Each socket's score popup starts at the socket's own position.
            cp.scoreObject = Make.Popup("Score10_" + (i + 1), null, x, y);
            mg.cooshPoints[i] = point;
        }
        // The backdrop is a 3D box, so the mouse's rays hit it. It is centred at z = 2, behind the
        // sockets' boxes at z = 0, so a ray from the camera at z = -10 reaches a socket first
        // wherever the two overlap.
        Make.Box(Make.Obj("Backdrop", null, 0, 0), 20, 12).center = new Vector3(0, 0, 2);

        GameObject arm = Make.Obj("Arm", null, 0, -3);
        ui.mg2a2 = arm.AddComponent<MiniGame_2_Arm>();
        mg.jafarHand = arm.AddComponent<SpriteRenderer>();
        // Three hand sprites are made for the manager, next to the arm's SpriteRenderer.
        mg.MG2Hands = Make.Sprites("Hand", 3);

        // The eight strings are the tutorial's texts, in order. The TutorialScript that is
        // returned is then linked to this mini-game's manager through mg2m.
        Make.Tutorial(game, TutorialScript.TypeOfLevel.Minigame_2, canvas, ui.clickSounds[0],
            "Sockets light up and ask for a voltage", "Tap a socket only with its voltage", "Here is a socket", "It asks for 200",
            "Raise the voltage", "Now tap the socket", "Each good tap scores and adds time", "Well done!").mg2m = mg;
    }
}
