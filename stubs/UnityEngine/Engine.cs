// The engine's stand-in: the frame loop, scenes, messages and cloning, with no rendering. A host
// registers its scenes, loads one and steps frames of 1/60 s; what the engine would show or play
// is printed to Engine.Output instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static TextWriter Output = Console.Out;
        public static bool quit;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static bool loading;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingLevel;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // Prefabs stand as assets: never updated, never found, only cloned.
        public static void MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
        }

        // Clears everything a run leaves behind, for the next test.
        public static void Reset()
        {
            ClearScene();
            destroyQueue.Clear();
            pendingLevel = null;
            quit = false;
            Time.Reset();
            Input.Reset();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Screen.width = 960;
            Screen.height = 640;
        }

        public static void LoadScene(string name)
        {
            ClearScene();
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            Wake(objects.ToList());
        }

        static void ClearScene()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            Coroutine.running.Clear();
        }

        // Wakes every component of the active objects, once their fields are all in place.
        static void Wake(List<GameObject> gameObjects)
        {
            foreach (GameObject go in gameObjects)
                if (go.live)
                    foreach (Component c in go.components.ToArray()) Wake(c);
        }

        internal static void RequestLevel(string name) { pendingLevel = name; }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !quit; i++) Step();
        }

        // Start comes before the frame's time moves on, so a scene's first frame starts at its time.
        public static void Step()
        {
            StartNew();
            Time.Advance();
            // Exactly one FixedUpdate and one physics step run per frame here, whereas Unity runs
            // as many fixed steps as its own timestep fits into the frame's time, which can be
            // none or several.
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step();
                Coroutine.Resume(Coroutine.Phase.Fixed);
            }
            Each("Update");
            Coroutine.Resume(Coroutine.Phase.Update);
            Each("LateUpdate");
            foreach (GameObject go in objects.ToArray())
                if (go.live) go.GetComponent<ParticleEmitter>()?.Tick(Time.deltaTime);
            Coroutine.Resume(Coroutine.Phase.EndOfFrame);
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
                StartNew();
            }
        }

        static void StartNew()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.gameObject.live && mb.enabled)
                {
                    mb.started = true;
                    Run(mb, "Start");
                }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) yield return mb;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && mb.gameObject.live && !mb.destroyed) Run(mb, message);
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Run(mb, "Awake");
                }
                if (mb.enabled && mb.gameObject.live) Run(mb, "OnEnable");
            }
            else if (c is ParticleEmitter pe) pe.OnActivated();
        }

        internal static void Disable(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (mb.enabled) Run(mb, "OnDisable");
                Coroutine.StopAll(mb);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                objects.Remove(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (o is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken && !c.gameObject.isPrefab)
            {
                if (c.gameObject.active && mb.enabled) Run(mb, "OnDisable");
                Run(mb, "OnDestroy");
                Coroutine.StopAll(mb);
            }
            c.destroyed = true;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = m;
        }

        // Runs a message method, private ones too; one that returns IEnumerator runs as a coroutine.
        internal static void Call(Component c, string name, object value)
        {
            MethodInfo m = value == null ? Method(c.GetType(), name, 0) : null;
            object[] args = null;
            if (m == null)
            {
                m = Method(c.GetType(), name, 1);
                args = new[] { value };
            }
            if (m == null) return;
            object result;
            try { result = m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); return; }
            if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        internal static void Run(Component c, string name) { Call(c, name, null); }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject copy = CloneTree(source, null, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Wake(Tree(copy).ToList());
            return map[original];
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform t = copy.transform;
            t.parent = parent;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, t, map, pairs);
            return copy;
        }

        // Scripts keep what the engine would have saved (their public fields and whether they are
        // enabled); engine components copy every field. References into the original point into the copy.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool script = from is MonoBehaviour;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // No attributes are read: a private [SerializeField] field of a script is not
                    // copied, and a public [NonSerialized] one is; a public field of any type is
                    // copied, whereas Unity's Instantiate leaves fields of types it cannot
                    // serialise at their defaults.
                    if (script && !f.IsPublic && t != typeof(Behaviour)) continue;
                    if (t == typeof(MonoBehaviour)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            to.OnCloned();
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        internal static double exactTime;
        public static float time { get { return (float)exactTime; } }

        internal static void Advance()
        {
            frameCount++;
            // Every unscaled frame lasts exactly FrameTime; Unity's deltaTime follows the real
            // time the frame took.
            deltaTime = Engine.FrameTime * timeScale;
            exactTime += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            frameCount = 0;
            exactTime = 0;
            deltaTime = 0;
        }
    }

    public enum SystemLanguage { English, Chinese, Korean }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        /// <summary>
        /// Quit only sets the flag that stops Engine.Run before its next frame, and Step itself
        /// never checks it, whereas Unity's Quit closes the running player.
        /// </summary>
        public static void Quit() { Engine.quit = true; }
        public static void OpenURL(string url) { Engine.Output.WriteLine("url " + url); }

        // The machine's culture names the language; English where none fits.
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.Chinese;
                    case "ko": return SystemLanguage.Korean;
                    default: return SystemLanguage.English;
                }
            }
        }
    }

    public static class Screen
    {
        public static int width = 960, height = 640;
        public static int sleepTimeout;
        public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
    }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    // The device's input: values that the host sets.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration;
        public static DeviceOrientation deviceOrientation;
        public static Touch[] touches = new Touch[0];

        /// <summary>
        /// A name never set gives 0 here; Unity throws an ArgumentException for an axis that is not
        /// set up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void Reset()
        {
            axes.Clear();
            acceleration = Vector3.zero;
            deviceOrientation = DeviceOrientation.LandscapeLeft;
            touches = new Touch[0];
        }
    }

    // Kept in the file that PLAYERPREFS_FILE names, so settings last from one run to the next.
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static Dictionary<string, string> values;

        static string FilePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".spaceshooter-playerprefs");
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (path != loadedFrom)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    loadedFrom = path;
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once; Unity keeps changes in memory and writes
            // them on PlayerPrefs.Save or when the application quits.
            File.WriteAllLines(loadedFrom, values.Select(kv => kv.Key + "\t" + kv.Value));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static float GetFloat(string key)
        {
            return Values.TryGetValue(key, out string v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : 0f;
        }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Reads the files under Resources/ beside the program.
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            // The type argument is ignored and a TextAsset is always returned. Only files directly
            // in the folder are matched, by name without extension, so a path with subfolders
            // finds nothing. Unity loads any asset type, from nested Resources folders too.
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == path)
                : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
        /// <summary>
        /// An empty body: nothing is unloaded, and no AsyncOperation is returned, as Unity's method
        /// does.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Output.WriteLine(message); }
        /// <summary>
        /// Errors print exactly like plain logs, with no mark of their level, unlike in Unity's
        /// console.
        /// </summary>
        public static void LogError(object message) { Engine.Output.WriteLine(message); }
        /// <summary>
        /// An empty body; Unity draws the line in the Scene view for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }
}
