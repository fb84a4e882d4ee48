// Stand-in for Unity's player loop (Unity is not available here): lifecycle messages, scene wiring, coroutines,
// Invoke timers, Time, scene loading handed over to the host (host/ calls Engine), yield instructions (a CustomYieldInstruction is
// waited on through keepWaiting; its IEnumerator Reset has nothing to do).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Each Frame call moves time by the fixed FrameStep of 1/30 s, scaled by timeScale, unlike
        /// Unity, where the step is the measured length of the frame.
        /// </summary>
        public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameStep; } }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal bool done;
    }

    public static class Engine
    {
        public const float FrameStep = 1f / 30f;
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        public static string currentScene { get; private set; }
        internal static string pendingScene;
        internal static AsyncOperation pendingLoad;
        /// <summary>The host builds the scene of this name (its root scripts) and gives its build index; set by host/.</summary>
        public static Func<string, int> SceneLoader;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Component> awoken = new HashSet<Component>(ReferenceEqualityComparer.Instance);
        static readonly HashSet<Component> onEnabled = new HashSet<Component>(ReferenceEqualityComparer.Instance);
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>(ReferenceEqualityComparer.Instance);
        static readonly HashSet<MonoBehaviour> starting = new HashSet<MonoBehaviour>(ReferenceEqualityComparer.Instance);
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        class Timer { public MonoBehaviour target; public string method; public float at; }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> Live() { return objects.Where(o => !o.destroyed && !o.isAsset).ToList(); }

        /// <summary>Loads a scene now: the objects of the current scene are destroyed, then the host builds the new one.</summary>
        public static void LoadScene(string name)
        {
            if (currentScene == null) BeforeFirstScene();
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && go.scene != DontDestroyScene) DestroyNow(go);
            currentScene = name;
            int level = SceneLoader == null ? -1 : SceneLoader(name);
            foreach (MonoBehaviour b in Behaviours()) CallMessage(b, "OnLevelWasLoaded", level);
        }

        // Before the first scene: the static methods marked [RuntimeInitializeOnLoadMethod(BeforeSceneLoad)] (the stand-ins' own
        // scripts: the game's hold none).
        static void BeforeFirstScene()
        {
            foreach (Type t in typeof(Engine).Assembly.GetTypes())
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethod>()?.loadType == RuntimeInitializeLoadType.BeforeSceneLoad) m.Invoke(null, null);
        }

        /// <summary>The player quits: every live script hears OnApplicationQuit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours()) CallMessage(b, "OnApplicationQuit", null);
        }

        internal static void RequestScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            pendingLoad = op;
        }

        /// <summary>One frame: Start, Update, Invoke timers, coroutines, LateUpdate, end of frame, destroys, scene load.
        /// True when the frame ended by loading a scene.</summary>
        public static bool Frame()
        {
            WWW.WaitForOpen();
            Time.frameCount++;
            Time.unscaledTime += FrameStep;
            Time.time += FrameStep * Time.timeScale;
            foreach (MonoBehaviour b in toStart.ToList())
                if (!b.destroyed && b.isActiveAndEnabled) StartNow(b);
            foreach (MonoBehaviour b in Behaviours()) if (started.Contains(b)) CallMessage(b, "Update", null);
            foreach (Timer t in timers.ToList())
            {
                if (t.at > Time.time || !timers.Contains(t)) continue;
                timers.Remove(t);
                if (t.target.destroyed) continue;
                CallMessage(t.target, t.method, null);
            }
            foreach (Coroutine c in coroutines.ToList()) if (!(c.waiting is WaitForEndOfFrame) && Ready(c)) Step(c);
            foreach (MonoBehaviour b in Behaviours()) if (started.Contains(b)) CallMessage(b, "LateUpdate", null);
            foreach (Coroutine c in coroutines.ToList()) if (c.waiting is WaitForEndOfFrame) Step(c);
            foreach (var pair in toDestroy.ToList())
                if (pair.Value <= Time.time) { toDestroy.Remove(pair); DestroyNow(pair.Key); }
            Input.EndFrame();
            if (pendingScene != null)
            {
                string name = pendingScene;
                AsyncOperation op = pendingLoad;
                pendingScene = null;
                LoadScene(name);
                // The operation from LoadSceneAsync turns done at the end of the same frame it was
                // asked for, with the new scene already built, where Unity's loading runs over
                // later frames.
                if (op != null) op.isDone = true;
                return true;
            }
            return false;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Live())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) list.Add((MonoBehaviour)c);
            return list;
        }

        static void StartNow(MonoBehaviour b)
        {
            Unstart(b);
            started.Add(b);
            object result = CallMessage(b, "Start", null);
            if (result is IEnumerator) b.StartCoroutine((IEnumerator)result);
        }

        static void Unstart(MonoBehaviour b)
        {
            if (starting.Remove(b)) toStart.RemoveAll(x => ReferenceEquals(x, b));
        }

        static List<Component> deferredWiring;

        /// <summary>The host builds a scene's root objects: all their scripts are in the scene before any is wired
        /// (so they find each other), then they wake up.</summary>
        public static void AddRootScripts(IEnumerable<KeyValuePair<string, Type>> scripts, IEnumerable<string> facts)
        {
            Facts.scene = new Facts(facts);
            deferredWiring = new List<Component>();
            var roots = Facts.scene.MakeRoots().ToList();
            foreach (var script in scripts)
            {
                GameObject go = new GameObject(script.Key);
                go.activeSelf = false;
                go.AddComponent(script.Value);
                roots.Add(go);
            }
            List<Component> added = deferredWiring;
            deferredWiring = null;
            foreach (Component c in added) Wire(c);
            foreach (GameObject go in roots) go.SetActive(true);
        }

        // Scene wiring: what a saved scene would hold in a script's serialized fields: objects, and empty strings, lists, arrays.
        internal static void Wire(Component c)
        {
            if (deferredWiring != null) deferredWiring.Add(c); else Wire(c, 0);
        }
        static void Wire(Component c, int depth)
        {
            foreach (FieldInfo f in Object.SerializedFields(c.GetType(), false))
            {
                Type t = f.FieldType;
                // Unlike Unity, which reads fields from saved scene data, fields are filled from
                // facts: a set field without a fact, or any field with 'empty', is kept; '= text'
                // sets a parsed value; 'self' takes this object or its component; 'at=path' takes
                // the child found at that path or its component; strings become empty; arrays and
                // lists get as many made entries as the fact's first positive number, each also
                // reading the facts under field#index.
                string[] fact = Facts.For(c.GetType(), f.Name, '.');
                if (f.GetValue(c) != null && fact == null) continue;
                fact = fact ?? new string[0];
                if (fact.Contains("empty")) continue;
                if (fact.Length > 1 && fact[0] == "=") { f.SetValue(c, Facts.Value(t, string.Join(" ", fact.Skip(1)))); continue; }
                if (fact.Contains("self")) { f.SetValue(c, t == typeof(GameObject) ? (object)c.gameObject : c.gameObject.GetComponent(t)); continue; }
                string at = fact.FirstOrDefault(w => w.StartsWith("at="));
                if (at != null) { GameObject held = c.transform.Find(at.Substring(3)).gameObject; f.SetValue(c, t == typeof(GameObject) ? (object)held : held.GetComponent(t)); continue; }
                int count = fact.Select(w => { int n; return int.TryParse(w, out n) ? n : 0; }).FirstOrDefault(n => n > 0);
                if (t == typeof(string)) { f.SetValue(c, ""); continue; }
                Type element = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
                if (element != null)
                {
                    IList list = t.IsArray ? (IList)Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(t);
                    for (int i = 0; i < count; i++)
                    {
                        object entry = Made(c, element, f.Name + i, fact.Concat(Facts.For(c.GetType(), f.Name + "#" + i, '.') ?? new string[0]).ToArray(), depth, 0);
                        if (t.IsArray) list[i] = entry; else list.Add(entry);
                    }
                    f.SetValue(c, list);
                    continue;
                }
                if (!typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Object)) continue;
                bool projectScript = typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Engine).Assembly;
                // A field of a project script's type points at a script of that type on a scene
                // root or in the DontDestroyOnLoad scene when one exists, else a new one is made
                // under this object, instead of a reference saved with the scene.
                Object existing = projectScript ? ExistingScript(t) : null;
                object value = existing ?? Made(c, t, f.Name, fact, depth, count);
                if (value is Object && ((Object)value).name == null) ((Object)value).name = f.Name;
                if (value != null) f.SetValue(c, value);
            }
            Facts.MakeChildren(c);
        }

        // An object that a saved scene would hold in a field (or a list's entry), made on its own object under the
        // script's; a fact's count gives a GameObject or Transform that many children, its names add components.
        static object Made(Component c, Type t, string name, string[] fact, int depth, int children)
        {
            if (t.IsAbstract) t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(x => !x.IsAbstract && t.IsAssignableFrom(x) && fact.Contains(x.Name)) ?? t;
            if (!typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Object)) return null;
            if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
                return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null ? null : Activator.CreateInstance(t, true);
            // Past depth 6 only GameObjects and Transforms are still made and other components are
            // left null, which ends chains of scripts whose own fields make further scripts.
            if (depth > 6 && t != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(t)) return null;
            GameObject holder = Child(c, name);
            string under = fact.FirstOrDefault(w => w.StartsWith("parent="));
            if (under != null) holder.transform.SetParent(c.transform.Find(under.Substring(7)), false);
            if (fact.Contains("inactive")) holder.activeSelf = false;
            holder.isAsset = fact.Contains("asset");
            if (fact.Contains("root")) holder.transform.SetParent(null, false);
            if (t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t))
            {
                for (int i = 0; i < children; i++) Facts.AddComponents(Child(holder.transform, name + i), fact);
                if (children == 0) Facts.AddComponents(holder, fact);
                return t == typeof(GameObject) ? (object)holder : holder.transform;
            }
            Component made = (Component)Activator.CreateInstance(t, true);
            made.gameObject = holder;
            made.name = holder.name;
            holder.components.Add(made);
            Wire(made, depth + 1);
            Facts.AddComponents(holder, fact);
            return made;
        }

        // A scene's root script, or one that survives scene loads: what a saved scene's field may point at.
        static Object ExistingScript(Type t)
        {
            foreach (GameObject go in objects)
                if (!go.destroyed && !go.isAsset && (go.transform.parent == null || go.transform.root.gameObject.scene == DontDestroyScene))
                    foreach (Component c in go.components) if (t.IsInstanceOfType(c)) return c;
            return null;
        }

        static GameObject Child(Component c, string name)
        {
            GameObject go = new GameObject(name, !c.transform.root.gameObject.isAsset);
            go.transform.SetParent(c.transform, false);
            return go;
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Activate(c);
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour) || c.destroyed || !c.gameObject.activeInHierarchy) return;
            MonoBehaviour b = (MonoBehaviour)c;
            if (awoken.Add(b)) CallMessage(b, "Awake", null);
            if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy || onEnabled.Contains(b)) return;
            onEnabled.Add(b);
            CallMessage(b, "OnEnable", null);
            if (!started.Contains(b) && starting.Add(b)) toStart.Add(b);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c);
                Disable(c);
            }
            foreach (Transform child in go.transform.children.ToList()) Deactivate(child.gameObject);
        }

        static void Disable(Component c)
        {
            if (onEnabled.Remove(c)) CallMessage(c, "OnDisable", null);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (value) Activate(b); else Disable(b);
        }

        internal static void ScheduleDestroy(Object obj, float at) { toDestroy.Add(new KeyValuePair<Object, float>(obj, at)); }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                Disable(comp);
                if (comp is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)comp);
                    CancelTimers((MonoBehaviour)comp, null);
                    if (awoken.Remove(comp)) CallMessage(comp, "OnDestroy", null);
                    started.Remove((MonoBehaviour)comp);
                    Unstart((MonoBehaviour)comp);
                }
                if (!(comp is Transform)) comp.gameObject.components.RemoveAll(x => ReferenceEquals(x, comp));
            }
            obj.destroyed = true;
        }

        /// <summary>Calls a message method (private too) by name; an exception is logged, as Unity does, and play goes on.</summary>
        internal static object CallMessage(Component target, string name, object value)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + name + (value == null ? "" : "/1");
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (value == null ? 0 : 1))
                        ?? (value == null ? null : t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0));
                methods[key] = m;
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToList())
                if (c.owner == (object)owner) { c.done = true; coroutines.Remove(c); }
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waiting;
            if (c.owner.destroyed) { c.done = true; coroutines.Remove(c); return false; }
            if (w is WaitForSeconds) return Time.time >= c.resumeAt;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0 && !c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); }
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator && !(current is CustomYieldInstruction)) { c.stack.Push((IEnumerator)current); continue; }
                c.waiting = current;
                if (current is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void AddTimer(MonoBehaviour target, string method, float time)
        {
            timers.Add(new Timer { target = target, method = method, at = Time.time + time });
        }
        internal static void CancelTimers(MonoBehaviour target, string method)
        {
            timers.RemoveAll(t => t.target == (object)target && (method == null || t.method == method));
        }

        /// <summary>The host's key command: the key is held down for the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.PressForOneFrame(key); }
        /// <summary>The host's click on an object's mouse message: the mouse stands on the object, as the camera shows it.</summary>
        public static void PointAt(Component target)
        {
            Camera cam = Camera.main;
            Vector3 w = target.transform.position - cam.transform.position;
            Input.mousePosition = new Vector3((w.x / (2f * cam.orthographicSize * cam.aspect) + 0.5f) * Screen.width, (w.y / (2f * cam.orthographicSize) + 0.5f) * Screen.height, 0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene carries only its name, which is null until the first LoadScene, unlike Unity's
        /// Scene with its build index and other data.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { name = Engine.currentScene }; }
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName, null); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestScene(sceneName, op);
            return op;
        }
    }
}
