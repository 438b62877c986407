/*
 * Helpers the scene builders use to make the objects a scene's scripts need, the way a Unity scene
 * file holds them: named objects in a hierarchy, UI texts and sliders, audio sources with clips of
 * a length, and blank placeholders for the art.
 */
using UnityEngine;
using UnityEngine.UI;

static class Make
{
    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, float x, float y, bool active = true, string tag = null)
    {
        GameObject go = Obj(name, parent, active, tag);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    public static GameObject[] Objs(string prefix, GameObject parent, int count, bool active = true)
    {
        GameObject[] list = new GameObject[count];
        for (int i = 0; i < count; i++) list[i] = Obj(prefix + (i + 1), parent, active);
        return list;
    }

    /// <summary>A new object holding one component of type T.</summary>
    public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Text[] Texts(string prefix, GameObject parent, int count)
    {
        Text[] list = new Text[count];
        for (int i = 0; i < count; i++) list[i] = Text(prefix + (i + 1), parent);
        return list;
    }

    /// <summary>A slider from 0 to max, as the game's bars are set up.</summary>
    public static Slider Slider(string name, GameObject parent, float value = 0, float max = 100)
    {
        Slider s = Add<Slider>(name, parent);
        s.maxValue = max;
        s.value = value;
        return s;
    }

    public static Image Image(string name, GameObject parent, float fill = 1, bool active = true)
    {
        Image i = Add<Image>(name, parent, active);
        i.fillAmount = fill;
        return i;
    }

    public static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static AudioClip[] Clips(string prefix, int count, float seconds)
    {
        AudioClip[] list = new AudioClip[count];
        for (int i = 0; i < count; i++) list[i] = Clip(prefix + (i + 1), seconds);
        return list;
    }

    /// <summary>An audio source holding a clip of the given length (none for 0).</summary>
    public static AudioSource Audio(string name, GameObject parent, float seconds = 1)
    {
        AudioSource a = Add<AudioSource>(name, parent);
        if (seconds > 0) a.clip = Clip(name, seconds);
        return a;
    }

    public static AudioSource[] Audios(string prefix, GameObject parent, int count, float seconds = 1)
    {
        AudioSource[] list = new AudioSource[count];
        for (int i = 0; i < count; i++) list[i] = Audio(prefix + (i + 1), parent, seconds);
        return list;
    }

    /// <summary>A blank placeholder for a picture.</summary>
    public static Sprite Sprite(string name)
    {
        return new Sprite { name = name };
    }

    public static Sprite[] Sprites(string prefix, int count)
    {
        Sprite[] list = new Sprite[count];
        for (int i = 0; i < count; i++) list[i] = Sprite(prefix + (i + 1));
        return list;
    }

    public static Color[] Colors(int count)
    {
        Color[] list = new Color[count];
        for (int i = 0; i < count; i++) list[i] = new Color(1, 1, 1, 1 - i * 0.5f);
        return list;
    }

    /// <summary>A box the 2D physics sees, a trigger unless said otherwise.</summary>
    public static BoxCollider2D Box2D(GameObject go, float width, float height, bool trigger = true)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A box the mouse's rays hit.</summary>
    public static BoxCollider Box(GameObject go, float width, float height)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1);
        return box;
    }

    /// <summary>The orthographic camera tagged MainCamera, 10 units high, looking along +z.</summary>
    public static Camera MainCamera()
    {
        GameObject go = Obj("Main Camera", null, 0, 0, true, "MainCamera");
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    /// <summary>A score that rises and fades from (x, y), hidden until it is shown.</summary>
    public static GoUpScript Popup(string name, GameObject parent, float x, float y)
    {
        GameObject go = Obj(name, parent, x, y, false);
        go.AddComponent<SpriteRenderer>().sprite = Sprite(name);
        GoUpScript up = go.AddComponent<GoUpScript>();
        up.targetY = Obj(name + "Target", parent, x, y + 2).transform;
        up.targetColor = Colors(2);
        up.goSpeed = 3;
        return up;
    }

    /// <summary>The tutorial on the game's object, with its panel (hidden until Start opens it) on the canvas.</summary>
    public static TutorialScript Tutorial(GameObject on, TutorialScript.TypeOfLevel type, GameObject canvas, AudioSource click, params string[] texts)
    {
        TutorialScript tutorial = on.AddComponent<TutorialScript>();
        tutorial.LevelType = type;
        tutorial.tutorialTexts = texts;
        GameObject panel = Obj("TutorialPanel", canvas, false);
        tutorial.tutorialPanelAnimator = panel.AddComponent<Animator>();
        tutorial.tutorialText = Text("TutorialText", panel);
        tutorial.clickSound = click;
        return tutorial;
    }

    /// <summary>The frame-rate overlay every scene has.</summary>
    public static FPS Fps()
    {
        return Add<FPS>("FPS");
    }
}
