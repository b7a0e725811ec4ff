// Stand-in for the Unity player loop: scene loading from builders the host registers, the script lifecycle
// (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy), coroutines, Invoke, deferred Destroy,
// Instantiate's cloning of serialized fields, Time, Debug, Application, PlayerPrefs and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        internal static double time, fixedTime;
        internal static int frameCount;
        internal static bool inFixed;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static int building;

        public static string SceneName { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static List<string> Errors { get; } = new List<string>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        internal static void LoadScene(string name) { pendingScene = name; }

        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            foreach (GameObject o in go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject)) objects.Remove(o);
            return go;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / FrameTime) && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            time += Time.deltaTime;
            fixedTime += Time.deltaTime;
            // Each fixed step advances by the 0.02 constant and is fed by the scaled frame delta.
            // Setting Time.fixedDeltaTime therefore changes only what deltaTime reports inside
            // FixedUpdate, not how often FixedUpdate runs. Unity steps by fixedDeltaTime.
            while (fixedTime >= FrameTime - 1e-6)
            {
                fixedTime -= FrameTime;
                inFixed = true;
                // A behaviour created during a frame gets Start only after this loop, so its first
                // FixedUpdate comes a frame later. Unity calls Start before the first FixedUpdate.
                foreach (Behaviour b in Live()) if (b.started) Send(b, "FixedUpdate");
                Physics.Step(FrameTime);
                inFixed = false;
            }
            foreach (Behaviour b in Live()) if (!b.started) { b.started = true; Send(b, "Start"); }
            foreach (Behaviour b in Live()) if (b.started) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray()) if (!c.endOfFrame && Due(c)) Step(c);
            foreach (var i in invokes.Where(i => i.at <= time).ToArray())
            {
                invokes.Remove(i);
                if (i.owner) Send(i.owner, i.method);
            }
            Animator.FireEvents();
            // OnRenderImage receives two new placeholder textures each frame and nothing is
            // rendered into them. In Unity they hold the camera's rendered image and the output
            // target.
            var source = new RenderTexture();
            var destination = new RenderTexture();
            foreach (Camera cam in Object.FindObjectsOfType<Camera>().Where(c => c.enabled))
                foreach (Behaviour b in cam.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray())
                    Send(b, "OnRenderImage", source, destination);
            foreach (Coroutine c in coroutines.ToArray()) if (c.endOfFrame && Due(c)) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroyQueue.Where(d => d.at <= time).ToArray())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                DestroyObjects(objects.Where(o => o.transform.parent == null && !o.keep).ToArray());
                SceneName = name;
                building++;
                try { scenes[name](); }
                finally { building--; }
                foreach (GameObject go in objects.ToArray()) Wake(go);
            }
        }

        // Enabled behaviours on active scene objects, in creation order; each is checked again when its turn comes.
        static IEnumerable<Behaviour> Live()
        {
            return objects.SelectMany(o => o.components.OfType<Behaviour>()).ToArray()
                .Where(b => b.enabled && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy);
        }

        internal static IEnumerable<T> Find<T>()
        {
            return objects.Where(o => o.InScene && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());
        }

        public static void Reset()
        {
            pendingScene = null;
            DestroyObjects(objects.Where(o => o.transform.parent == null).ToArray());
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Errors.Clear();
            Physics.Clear();
            Animator.pending.Clear();
            Time.timeScale = 1f;
            QuitRequested = false;
        }

        // Lifecycle

        internal static void Added(Component c)
        {
            if (c is Behaviour b && building == 0 && c.gameObject.InScene && c.gameObject.activeInHierarchy) Awake(b);
        }

        static void Awake(Behaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        static void Wake(GameObject go)
        {
            if (!go.InScene || !go.activeInHierarchy) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) Awake(b);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building > 0 || !go.InScene) return;
            foreach (GameObject o in Tree(go).Where(o => o.active && o.activeInHierarchy == nowActive))
            {
                if (nowActive)
                {
                    foreach (Behaviour b in o.components.OfType<Behaviour>().ToArray())
                    {
                        if (!b.awoken) Awake(b);
                        else if (b.enabled) Send(b, "OnEnable");
                    }
                }
                else
                {
                    foreach (Behaviour b in o.components.OfType<Behaviour>().Where(b => b.awoken && b.enabled).ToArray()) Send(b, "OnDisable");
                    StopCoroutines(o);
                }
            }
        }

        static void StopCoroutines(GameObject o)
        {
            foreach (Coroutine c in coroutines) if (c.owner.gameObject == o) c.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                DestroyObjects(new[] { go });
                go.transform.SetParent(null, false);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && c.gameObject.InScene)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // Every behaviour gets OnDisable before any is destroyed, as when Unity unloads a scene.
        static void DestroyObjects(GameObject[] roots)
        {
            GameObject[] all = roots.SelectMany(Tree).Where(o => o.InScene).ToArray();
            Behaviour[] behaviours = all.SelectMany(o => o.components.OfType<Behaviour>()).Where(b => b.awoken).ToArray();
            foreach (Behaviour b in behaviours) if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
            foreach (Behaviour b in behaviours) Send(b, "OnDestroy");
            foreach (GameObject o in all)
            {
                StopCoroutines(o);
                foreach (Component c in o.components) c.destroyed = true;
                o.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
        }

        // Messages are found by name at any access level, inherited ones included.
        internal static MethodInfo Method(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                methods[key] = m;
            }
            return m;
        }

        internal static bool Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), message, args.Length);
            if (m == null) return false;
            try
            {
                if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Send(mb, message, args);
        }

        // Coroutines

        static bool Due(Coroutine c)
        {
            if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) return false;
            return c.until > 0 ? time >= c.until : frameCount > c.frame;
        }

        internal static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            object y = c.routine.Current;
            c.endOfFrame = y is WaitForEndOfFrame;
            c.frame = frameCount;
            c.until = y is WaitForSeconds w ? time + w.seconds : 0;
        }

        // Instantiate: the whole hierarchy, each component's serialized fields copied, references into the clone remapped.

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject root;
            try
            {
                root = CloneTree(source, map);
                foreach (var pair in map.Where(p => p.Key is Component && (!(p.Key is Transform) || p.Key is RectTransform)).ToArray())
                    CopyFields(pair.Key, pair.Value, map);
            }
            finally { building--; }
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            if (building == 0) foreach (GameObject go in Tree(root)) Wake(go);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            Transform st = source.transform;
            var go = new GameObject(source.name, st is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = source.tag;
            go.active = source.active;
            Transform t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                Transform ct = CloneTree(child.gameObject, map).transform;
                ct.SetParent(t, false);
                ct.localScale = child.localScale;
            }
            return go;
        }

        static bool EngineType(Type t) { return t.Assembly == typeof(Engine).Assembly; }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform)
                && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (EngineType(t) || Serialized(f)) yield return f;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v is Delegate ? null : v;
            if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list) copy.Add(Copy(item, map, depth));
                return copy;
            }
            if (depth > 10 || !(v.GetType().IsDefined(typeof(SerializableAttribute), false) || EngineType(v.GetType()))) return v;
            object created = New(v.GetType());
            if (!(v is UnityEngine.Events.UnityEvent)) CopyFields(v, created, map, depth + 1);
            return created;
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Like Unity's loader: serialized Lists and arrays left null become empty, [Serializable] objects new.
        internal static void FillNulls(object target, int depth)
        {
            if (depth > 10) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (EngineType(f.DeclaringType) || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(t) || t == typeof(string)) continue;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract)
                {
                    object created = New(t);
                    FillNulls(created, depth + 1);
                    f.SetValue(target, created);
                }
            }
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// deltaTime is always 0.02 times timeScale, not the measured frame time as in Unity.
        /// unscaledDeltaTime is likewise always 0.02.
        /// </summary>
        public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : Engine.FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
        public static float time { get { return (float)Engine.time; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here, while Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        /// <summary>
        /// Messages go to the standard error stream rather than Unity's console and log file.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message)
        {
            Engine.Errors.Add(message + "");
            Console.Error.WriteLine("Error: " + message);
        }
        public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        /// <summary>
        /// Empty body: nothing is drawn, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        public static string identifier { get; set; } = "";
        /// <summary>
        /// Prints the URL instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
        /// <summary>
        /// Only sets a flag, which Engine.Run checks before each frame to stop its loop.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    // Kept in memory and in one JSON file that Save writes and the next run reads.
    public static class PlayerPrefs
    {
        const string File = "playerprefs.json";
        static Dictionary<string, JsonElement> values = System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, JsonElement>();

        static void Set(string key, object value) { values[key] = JsonSerializer.SerializeToElement(value); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? values[key].GetInt32() : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Only this call writes the file. Unity also saves PlayerPrefs on its own when the
        /// application quits.
        /// </summary>
        public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values)); }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always reports done at full progress. allowSceneActivation is never read, so setting it
        /// false does not hold the load back as it does in Unity.
        /// </summary>
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        /// <summary>
        /// Loads just as LoadScene does, at the end of the current Frame, rather than over later
        /// frames in the background as Unity does.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}
