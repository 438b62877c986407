/*
 * Plain stand-in for the Unity engine: the built-in components and assets the scripts use (UI
 * Text, Slider and Image, SpriteRenderer, MeshRenderer, TextMesh, Camera, AudioSource, Animator,
 * Animation, GUI). They keep their state for the host to show; nothing is drawn or heard.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Mostly plain fields: AudioSource takes its clock from Time.realtime, and Slider and Image
    /// clamp the values they store.
    /// </summary>
    public class Sprite : Object { }
    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        /// <summary>An orthographic camera looking along +z.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            // Unlike Unity, the camera's rotation and any perspective mode are ignored here.
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 p = transform.position;
            return new Ray(new Vector3(p.x + (position.x - Screen.width / 2f) * unit, p.y + (position.y - Screen.height / 2f) * unit, p.z), new Vector3(0, 0, 1));
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        bool playing;
        float position;
        double startedAt;

        float Elapsed { get { return (float)Math.Max(0, Time.realtime - startedAt); } }

        public float time
        {
            get { return playing ? position + Elapsed : position; }
            set { position = value; startedAt = Time.realtime; }
        }

        /// <summary>From Play until the clip's length has passed (unscaled), Stop or Pause.</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                if (position + Elapsed < clip.length) return true;
                playing = false;
                position = 0;
                return false;
            }
        }

        public void Play() { PlayDelayed(0); }

        public void PlayDelayed(float delay)
        {
            if (isPlaying) position = 0;
            playing = true;
            startedAt = Time.realtime + delay;
        }

        public void Stop()
        {
            playing = false;
            position = 0;
        }

        public void Pause()
        {
            if (!playing) return;
            position = time;
            playing = false;
        }

        /// <summary>
        /// The body is empty, so nothing is kept, whereas Unity plays the clip on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool b && b; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0; }

        internal override Object CloneFields()
        {
            Animator copy = (Animator)base.CloneFields();
            copy.parameters = new Dictionary<string, object>(parameters);
            return copy;
        }
    }

    public class Animation : Behaviour
    {
        internal string clip;

        public bool Play(string animation)
        {
            clip = animation;
            // This always returns true, whereas Unity returns false when no clip of that name can
            // be played.
            return true;
        }

        public void CrossFade(string animation) { clip = animation; }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>
        /// Position and style are ignored and only the text is kept, whereas Unity draws the label.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { Engine.guiLabels.Add(text); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        public float minValue = 0, maxValue = 1;
        float current;

        public float value
        {
            get { return current; }
            set { current = Math.Clamp(value, minValue, maxValue); }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        float fill = 1;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0f, 1f); }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
