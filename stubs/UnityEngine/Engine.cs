/*
 * Plain stand-in for the Unity engine: the player loop. It is the one entry point the host and the
 * tests use: they register a builder per scene, load one, step frames and deliver input. A frame
 * runs time, pending Starts, Update, due Invokes, coroutines, 2D physics and OnGUI, then a
 * requested scene load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene's objects and schedules in static lists, builds a scene through its
    /// registered builder with waking held back until the build ends, and delivers messages to
    /// scripts by reflection.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<string> guiLabels = new List<string>();
        static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int? pendingLoad;
        static int frame;
        // Frames of 0.02 s never add up exactly: a timer due at the end of a frame fires in it.
        const double Epsilon = 1e-4;

        /// <summary>Seconds of one frame the host steps; 2D physics runs in steps of the same size.</summary>
        public static float FrameTime = 0.02f;
        public static bool QuitRequested { get; internal set; }

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        public static void RegisterScene(int index, string name, Action build)
        {
            sceneNames[index] = name;
            builders[index] = build;
        }

        /// <summary>Clears the scene, time, input and everything scheduled, keeping the registered builders.</summary>
        public static void Reset()
        {
            Unload();
            pendingLoad = null;
            QuitRequested = false;
            Time.timeScale = 1;
            Time.now = 0;
            Time.realtime = 0;
            Time.timeSinceLevelLoad = 0;
            Input.Clear();
            Physics2D.Clear();
        }

        /// <summary>Loads a scene at once, by build index or name.</summary>
        public static void Load(string scene)
        {
            pendingLoad = SceneIndex(scene);
            FinishLoad();
        }

        internal static int SceneIndex(string scene)
        {
            int index;
            if (int.TryParse(scene, out index) && builders.ContainsKey(index)) return index;
            foreach (KeyValuePair<int, string> s in sceneNames)
                if (s.Value == scene) return s.Key;
            throw new ArgumentException("No scene " + scene + " in the build");
        }

        internal static void RequestLoad(int index) { pendingLoad = index; }

        static void Unload()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            guiLabels.Clear();
        }

        static void FinishLoad()
        {
            int index = pendingLoad.Value;
            pendingLoad = null;
            Unload();
            PlayerPrefs.Flush();
            Application.loadedLevel = index;
            Time.timeSinceLevelLoad = 0;
            building = true;
            try { builders[index](); }
            finally { building = false; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parentTransform == null && go.activeInHierarchy) Activate(go);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            frame++;
            float dt = FrameTime;
            Time.realtime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            StartPending();
            foreach (Behaviour b in Behaviours())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "Update");
            RunInvokes();
            RunCoroutines();
            // Unity runs its fixed physics steps before Update, but here physics and its trigger
            // messages come after Update, invokes and coroutines, and no FixedUpdate or LateUpdate
            // is sent.
            Physics2D.Simulate(Time.deltaTime);
            guiLabels.Clear();
            foreach (Behaviour b in Behaviours())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnGUI");
            Input.EndFrame();
            if (pendingLoad.HasValue) FinishLoad();
        }

        /// <summary>The Starts still pending, which Unity runs before a frame's input and updates.</summary>
        public static void StartPending()
        {
            foreach (Behaviour b in Behaviours())
                if (!b.started && b.enabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        /// <summary>The scene's live objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
        public static void SetMouse(float x, float y, bool down)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.mouseDown = down;
        }
        public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0, 0); }

        /// <summary>A click on the object: its OnMouseDown, as Unity sends it to a clicked collider.</summary>
        public static void Click(GameObject go)
        {
            // No collider or ray test is made here, unlike Unity, where OnMouseDown needs a
            // collider under the pointer.
            StartPending();
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m) Send(m, "OnMouseDown");
        }

        static List<Behaviour> Behaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is Behaviour b && c.awoken && !c.destroyed) list.Add(b);
            return list;
        }

        // ---- messages ----

        static MethodInfo Find(Type type, string name, int args)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            if (!(target is MonoBehaviour)) return;
            MethodInfo m = Find(target.GetType(), message, args.Length);
            if (m != null) Invoke(target, m, args);
        }

        internal static object Call(MonoBehaviour target, string method)
        {
            MethodInfo m = Find(target.GetType(), method, 0);
            if (m == null)
            {
                Debug.Log("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
                return null;
            }
            return Invoke(target, m, new object[0]);
        }

        static object Invoke(Component target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return null;
        }

        /// <summary>Unity logs an exception thrown by a script and goes on with the frame.</summary>
        internal static void LogException(Exception e)
        {
            Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- life cycle ----

        internal static Component AddComponentOfType(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            go.Attach(c);
            if (!building && go.activeInHierarchy) Wake(c);
            return c;
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && b.enabled && c.awoken) Send(c, "OnDisable");
                else if (c is Rigidbody2D body) body.velocity = body.force = new Vector2(0, 0);
            coroutines.RemoveAll(co => co.owner.gameObject == go);
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (building) return;
            if (nowActive) Activate(go);
            else Deactivate(go);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                DestroyNow(go);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                invokes.RemoveAll(i => i.target == (object)c);
                coroutines.RemoveAll(co => co.owner == (object)c);
            }
        }

        /// <summary>
        /// Neither OnDisable nor OnDestroy is sent to the removed scripts here, whereas Unity sends
        /// both.
        /// </summary>
        static void DestroyNow(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            invokes.RemoveAll(i => i.target.gameObject == (object)go);
            coroutines.RemoveAll(co => co.owner.gameObject == (object)go);
        }

        /// <summary>Instantiate: copies the object with its children and components; references
        /// inside the copy that point into the original point at the copies.</summary>
        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<GameObject> made = new List<GameObject>();
            GameObject copy = CopyTree(original, null, map, made);
            foreach (Object o in map.Values)
                if (o is Component c) Remap(c, map);
            if (!building)
                foreach (GameObject go in made)
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components.ToArray()) Wake(c);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            Transform t = (Transform)source.transform.CloneFields();
            t.children = new List<Transform>();
            t.parentTransform = parent;
            if (parent != null) parent.children.Add(t);
            else t.localPosition = source.transform.position;
            GameObject go = GameObject.ForClone(t);
            go.name = source.name + (parent == null ? "(Clone)" : "");
            go.tag = source.tag;
            go.active = source.active;
            t.awoken = false;
            go.Attach(t);
            map[source] = go;
            map[source.transform] = t;
            objects.Add(go);
            made.Add(go);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, private ones included, whereas Unity copies
                // only serialized fields and leaves the rest at their initial values.
                Component cc = (Component)c.CloneFields();
                cc.awoken = false;
                if (cc is Behaviour b) b.started = false;
                go.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, t, map, made);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && map.ContainsKey(o)) f.SetValue(c, map[o]);
                    else if (value is Array a)
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.ContainsKey(e)) copy.SetValue(map[e], i);
                        f.SetValue(c, copy);
                    }
                }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.now + delay });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && i.method == method);
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Exists(i => i.target == (object)target && i.method == method);
        }

        static void RunInvokes()
        {
            while (true)
            {
                Invocation next = null;
                foreach (Invocation i in invokes)
                    if (i.due <= Time.now + Epsilon && (next == null || i.due < next.due)) next = i;
                if (next == null) return;
                invokes.Remove(next);
                if (!next.target.destroyed) Call(next.target, next.method);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            if (routine == null) return co;
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = frame;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            object current = co.routine.Current;
            co.waitingFor = current as WWW;
            // Any other yielded value, a Coroutine included, resumes on the next frame, whereas
            // Unity waits for a yielded Coroutine to finish.
            co.resumeAt = current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == frame || !coroutines.Contains(co)) continue;
                if (co.waitingFor != null) co.waitingFor.Wait();
                else if (Time.now + Epsilon < co.resumeAt) continue;
                Advance(co);
            }
        }
    }
}
