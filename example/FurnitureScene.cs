/*
 * Mini-game 4, the workshop: planks fall in a column on the left and tools on the right, from their
 * poolers; the order's slots sit beside each column, with the hearts, the request and the tutorial
 * beside the shared menus.
 */
using UnityEngine;

static class FurnitureScene
{
    /// <summary>
    /// Build ties MiniGame_4_Manager to two falling columns of parts, planks on the left and tools
    /// on the right. It also adds the order slots, hearts and request image that the manager and
    /// its helpers share.
    /// </summary>
    public static void Build()
    {
        UIGeneralScript ui = MiniGameUI.Build("MiniGame4HighScore");
        GameObject canvas = GameObject.Find("Canvas");

        GameObject manager = Make.Obj("FurnitureManager");
        MiniGame_4_Manager mg4m = manager.AddComponent<MiniGame_4_Manager>();
        mg4m.uiG = ui;
        // Planks and tools have separate speed fields, 1.5 for planks and 1.2 for tools.
        mg4m.ySpeed = 1.5f;
        mg4m.ySpeedTool = 1.2f;
        mg4m.clickedFailed = Make.Audio("ClickedFailed", manager, 0.3f);
        mg4m.clickedSucces = Make.Audio("ClickedSucces", manager, 0.3f);
        mg4m.collideSucces = Make.Audio("CollideSucces", manager, 0.3f);
        mg4m.startingAlarm = Make.Audio("StartingAlarm", manager, 2);

        // Each column gets one array of six sprites. The same instance goes to that column's part
        // prefab as dependSprites and to each of its need slots as tahtaSprites, so both sides
        // index one list.
        Sprite[] plankSprites = Make.Sprites("Plank", 6), toolSprites = Make.Sprites("Tool", 6);
        mg4m.tahtaButtonSpawner = Make.Obj("PlankSpawner", null, -7, 8);
        // Part builds the hidden prefab and Pooler places its pooler at the column's x, -7 for
        // planks and 7 for tools, at height 8.
        mg4m.tahtaButtonPooler = Pooler("PlankPooler", Part("Plank", MiniGame_4_MovingButton.TypeOfObject.tahta, plankSprites, mg4m), -7);
        mg4m.toolButtonPooler = Pooler("ToolPooler", Part("Tool", MiniGame_4_MovingButton.TypeOfObject.tool, toolSprites, mg4m), 7);
        // Each column gets two alarm objects at its own x: a Spawner at height 5 and a Destroyer
        // at -6.5. The creator type tells them apart: Tahta for planks and tools for tools.
        Alarm("PlankSpawnAlarm", MiniGame_4_SpawnAlarm.TypeOfCreator.Tahta, MiniGame_4_SpawnAlarm.TypeOfCollider.Spawner, -7, 5, mg4m);
        Alarm("PlankDestroyer", MiniGame_4_SpawnAlarm.TypeOfCreator.Tahta, MiniGame_4_SpawnAlarm.TypeOfCollider.Destroyer, -7, -6.5f, mg4m);
        Alarm("ToolSpawnAlarm", MiniGame_4_SpawnAlarm.TypeOfCreator.tools, MiniGame_4_SpawnAlarm.TypeOfCollider.Spawner, 7, 5, mg4m);
        Alarm("ToolDestroyer", MiniGame_4_SpawnAlarm.TypeOfCreator.tools, MiniGame_4_SpawnAlarm.TypeOfCollider.Destroyer, 7, -6.5f, mg4m);

        // There are four plank slots and three tool slots.
        mg4m.tahtaNeedButtons = new GameObject[4];
        mg4m.toolNeedButtons = new GameObject[3];
        // One loop fills both arrays. The guard skips the tool slot when i is 3. Slots step down
        // 1.5 units from height 3, so planks sit at 3, 1.5, 0 and -1.5 and tools stop at 0.
        for (int i = 0; i < 4; i++)
        {
            mg4m.tahtaNeedButtons[i] = Need("PlankNeed" + (i + 1), plankSprites, -4.5f, 3 - 1.5f * i, mg4m);
            if (i < mg4m.toolNeedButtons.Length) mg4m.toolNeedButtons[i] = Need("ToolNeed" + (i + 1), toolSprites, 4.5f, 3 - 1.5f * i, mg4m);
        }

        // The heart manager lives under the canvas with three heart images and two sprites, full
        // at index 0 and half at index 1.
        MiniGame_4_HeartManager hearts = Make.Add<MiniGame_4_HeartManager>("Hearts", canvas);
        hearts.mg4m = mg4m;
        hearts.heart1 = Make.Image("Heart1", hearts.gameObject);
        hearts.heart2 = Make.Image("Heart2", hearts.gameObject);
        hearts.heart3 = Make.Image("Heart3", hearts.gameObject);
        hearts.heartSprites = new[] { Make.Sprite("HeartFull"), Make.Sprite("HeartHalf") };

        mg4m.requestToMakeObjectImage = Make.Image("Request", canvas);
        // The Animation is added to the request image's own GameObject, so animating it moves the
        // image the manager swaps among the three request sprites.
        mg4m.requestToMakeObjectAnimation = mg4m.requestToMakeObjectImage.gameObject.AddComponent<Animation>();
        mg4m.requestSprites = new[] { Make.Sprite("Chair"), Make.Sprite("Desk"), Make.Sprite("Komod") };

        mg4m.scoreTen = Make.Popup("ScoreTen", null, 0, -2);

        // The tutorial is attached to the manager object with its own click sound and seven step
        // texts.
        Make.Tutorial(manager, TutorialScript.TypeOfLevel.Minigame_4, canvas, Make.Audio("TutorialClick", manager, 0.2f),
            "Welcome to the workshop.", "Here is what the customer wants.", "These are the parts it needs.",
            "Planks fall on the left, tools on the right.", "Tap a needed part to send it to its place.",
            "A wrong part costs half a heart.", "A finished piece brings the next order.");
    }

    /// <summary>The prefab of a falling part: hidden, moved by Translate, a trigger the slots and alarms see.</summary>
    static GameObject Part(string name, MiniGame_4_MovingButton.TypeOfObject type, Sprite[] sprites, MiniGame_4_Manager mg4m)
    {
        // The prefab is created with the false flag, and every pooled copy takes from it the
        // manager reference, the column's type and the sprite list.
        GameObject part = Make.Obj(name, null, false);
        MiniGame_4_MovingButton button = part.AddComponent<MiniGame_4_MovingButton>();
        button.mg4m = mg4m;
        button.objectType = type;
        button.dependSprites = sprites;
        // The part's visible sprite sits on a child named Inside, while the part itself carries
        // the collider and body.
        button.insideObject = Make.Add<SpriteRenderer>("Inside", part);
        // A gravity scale of 0 keeps 2D physics from pulling the body down, so falling speed comes
        // only from the manager's speed values.
        part.AddComponent<Rigidbody2D>().gravityScale = 0;
        Make.Box2D(part, 1, 1);
        return part;
    }

    /// <summary>
    /// Both poolers sit at height 8, so only the x argument differs between the columns.
    /// </summary>
    static ObjectPooler Pooler(string name, GameObject prefab, float x)
    {
        ObjectPooler pooler = Make.Obj(name, null, x, 8).AddComponent<ObjectPooler>();
        pooler.pooledObject = prefab;
        return pooler;
    }

    /// <summary>
    /// Alarm returns nothing; the object stays in the scene, found through its collider and its
    /// creatorType and whichType fields.
    /// </summary>
    static void Alarm(string name, MiniGame_4_SpawnAlarm.TypeOfCreator creator, MiniGame_4_SpawnAlarm.TypeOfCollider type, float x, float y, MiniGame_4_Manager mg4m)
    {
        GameObject go = Make.Obj(name, null, x, y);
        MiniGame_4_SpawnAlarm alarm = go.AddComponent<MiniGame_4_SpawnAlarm>();
        alarm.mg4m = mg4m;
        alarm.creatorType = creator;
        alarm.whichType = type;
        Make.Box2D(go, 1, 1);
    }

    /// <summary>
    /// Need builds one order slot: created with the false flag, with two colours, the column's
    /// sprites and an Inside child renderer. The slot also gets a SpriteRenderer of its own besides
    /// that child.
    /// </summary>
    static GameObject Need(string name, Sprite[] sprites, float x, float y, MiniGame_4_Manager mg4m)
    {
        GameObject slot = Make.Obj(name, null, x, y, false);
        MiniGame_4_NeedObject need = slot.AddComponent<MiniGame_4_NeedObject>();
        need.mg4m = mg4m;
        need.aColors = Make.Colors(2);
        need.tahtaSprites = sprites;
        need.insideTahtaObject = Make.Add<SpriteRenderer>("Inside", slot);
        slot.AddComponent<SpriteRenderer>();
        Make.Box2D(slot, 1, 1);
        return slot;
    }
}
