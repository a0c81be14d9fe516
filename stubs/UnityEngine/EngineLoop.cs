// Stands in for Unity's player loop: scenes, frames, message methods, coroutines, Invoke, Destroy, Time and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Drives the stand-in engine: the player and the tests register scenes and run frames through it.</summary>
    public static class EngineLoop
    {
        private static readonly List<GameObject> allObjects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        private static List<Action> scheduled = new List<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;

        /// <summary>Where Unity's clock (counted from the app's launch) stands when the first scene shows, after the splash screen.</summary>
        private const double SplashSeconds = 3;

        internal static bool building;
        internal static double clock;
        internal static int frameCount;

        public static event Action<string> LogWritten;

        public static int ExceptionCount { get; private set; }

        public static bool QuitRequested { get; internal set; }

        internal static List<GameObject> AllObjects => allObjects;

        public static IEnumerable<GameObject> RootObjects => allObjects.Where(go => go.InScene && go.transform.parentT == null).ToList();

        public static void Log(string line)
        {
            Console.Error.WriteLine(line);
            LogWritten?.Invoke(line);
        }

        internal static void LogException(Exception e)
        {
            ExceptionCount++;
            Log(e.ToString());
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        internal static void RequestScene(string name) => pendingScene = name;

        public static void LoadSceneNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogException(new ArgumentException("Scene '" + name + "' is not registered"));
                return;
            }
            foreach (GameObject go in allObjects.ToList())
            {
                if (go.InScene && go.transform.parentT == null && !go.dontDestroy) DestroyNow(go, true);
                else if (go.isPrefab && go.transform.parentT == null) DestroyNow(go, false);
            }
            building = true;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in allObjects.ToList())
            {
                if (go.InScene && go.activeInHierarchy) AwakeComponents(go);
            }
        }

        public static void MarkAsPrefab(GameObject root)
        {
            root.isPrefab = true;
            foreach (Transform child in root.transform.children) MarkAsPrefab(child.gameObject);
        }

        public static void Schedule(Action action) => scheduled.Add(action);

        public static void RunFrame()
        {
            frameCount++;
            clock += Time.deltaTime;
            Input.BeginFrame();
            List<Action> actions = scheduled;
            scheduled = new List<Action>();
            foreach (Action action in actions) Guard(action);

            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                SendMessage(mb, "Start");
            }
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started && mb.isActiveAndEnabled) SendMessage(mb, "Update");
            }
            RunCoroutines();
            RunInvokes();
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started && mb.isActiveAndEnabled) SendMessage(mb, "LateUpdate");
            }
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb is UI.GridLayoutGroup grid && grid.enabled) grid.Arrange();
            }
            foreach (var d in destroys.ToList())
            {
                if (d.due > clock + 1e-9) continue;
                destroys.Remove(d);
                DestroyNow(d.target, true);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }

        public static void RunSeconds(float seconds)
        {
            double end = clock + seconds - 1e-6;
            while (clock < end) RunFrame();
        }

        public static void Reset()
        {
            foreach (GameObject go in allObjects.ToList()) MarkDestroyed(go);
            allObjects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            scheduled.Clear();
            pendingScene = null;
            building = false;
            Input.Reset();
            ExceptionCount = 0;
            QuitRequested = false;
            clock = SplashSeconds;
            frameCount = 0;
            Application.targetFrameRate = -1;
            PlayerPrefs.Forget();
        }

        internal static void Register(GameObject go) => allObjects.Add(go);

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in allObjects)
            {
                if (!go.InScene || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.awoken) list.Add(mb);
                }
            }
            return list;
        }

        internal static void CollectBehaviours(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb) list.Add(mb);
            }
            foreach (Transform child in go.transform.children) CollectBehaviours(child.gameObject, list);
        }

        internal static void RunAwake(MonoBehaviour mb)
        {
            mb.awoken = true;
            // Only Awake is sent here. In Unity, OnEnable follows Awake for an enabled script on
            // an active object, but this stub never sends OnEnable.
            SendMessage(mb, "Awake");
        }

        private static void AwakeComponents(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && go.activeInHierarchy) RunAwake(mb);
            }
        }

        /// <summary>Awake for the scripts of an active tree that never had it (outside a scene build).</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (building || !go.InScene || !go.activeInHierarchy) return;
            AwakeComponents(go);
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name);
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message method (private ones too) as Unity does; an exception is logged.</summary>
        internal static void SendMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.Ready()) c.Step();
                if (c.done) coroutines.Remove(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, clock + delay));

        private static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (inv.due > clock + 1e-9) continue;
                invokes.Remove(inv);
                if (inv.owner != null) SendMessage(inv.owner, inv.method);
            }
        }

        internal static void QueueDestroy(Object target, float delay) => destroys.Add((target, clock + delay));

        private static void DestroyNow(Object target, bool sendMessages)
        {
            if (target == null) return;
            if (target is GameObject go)
            {
                List<MonoBehaviour> wereOn = new List<MonoBehaviour>();
                if (sendMessages) CollectBehaviours(go, wereOn);
                foreach (MonoBehaviour mb in wereOn)
                {
                    // Only OnDisable is sent, both here and when a single component is destroyed.
                    // Unity also sends OnDestroy to each script that had Awake, which this stub
                    // never does.
                    if (mb.awoken && mb.enabledValue) SendMessage(mb, "OnDisable");
                }
                go.transform.parentT?.children.Remove(go.transform);
                go.transform.parentT = null;
                MarkDestroyed(go);
            }
            else if (target is Component c)
            {
                if (sendMessages && c is MonoBehaviour mb && mb.awoken && mb.isActiveAndEnabled) SendMessage(mb, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                target.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            allObjects.Remove(go);
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }
    }

    public class YieldInstruction
    {
        internal virtual bool KeepWaiting => false;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private double resumeAt;
        private int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready()
        {
            if (EngineLoop.frameCount <= yieldFrame) return false;
            if (waitingFor is WaitForSeconds) return EngineLoop.clock + 1e-9 >= resumeAt;
            return !(waitingFor is YieldInstruction y && y.KeepWaiting);
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = top.Current;
                yieldFrame = EngineLoop.frameCount;
                if (waitingFor is WaitForSeconds w) resumeAt = EngineLoop.clock + w.seconds;
                return;
            }
            done = true;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at one over targetFrameRate, or 1/30 when that is not positive, so 60 fps gives
        /// about 0.0167 s. In Unity it is the measured duration of the last frame.
        /// </summary>
        public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);

        /// <summary>
        /// Follows the simulated clock, which Reset sets to SplashSeconds and each RunFrame
        /// advances by deltaTime. In Unity it is real elapsed time since launch.
        /// </summary>
        public static float realtimeSinceStartup => (float)EngineLoop.clock;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape is defined, with Unity's value of 27; Unity's KeyCode has many more keys.
        /// </summary>
        Escape = 27
    }

    public struct Touch
    {
        /// <summary>
        /// Holds only a position; Unity's Touch also carries fingerId, phase and more.
        /// </summary>
        public Vector2 position;
    }

    /// <summary>Keyboard, mouse and touches as the player sets them; each simulated change shows in the next frame.</summary>
    public static class Input
    {
        private static readonly Queue<Touch[]> touchQueue = new Queue<Touch[]>();
        private static Touch[] touches = new Touch[0];
        private static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        private static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
        private static readonly Queue<(Vector3 position, bool pressed)> mouseQueue = new Queue<(Vector3, bool)>();
        private static bool pressed, down, up;
        private static float pendingScroll;

        public static Vector3 mousePosition { get; private set; }

        public static Vector2 mouseScrollDelta { get; private set; }

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyDown(KeyCode key) => frameKeys.Contains(key);

        /// <summary>
        /// Only button 0 reports presses and releases. Any other button always gives false, for
        /// both GetMouseButtonDown and GetMouseButtonUp, unlike Unity, which tracks the right and
        /// middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        public static void SimulateKeyDown(KeyCode key) => pendingKeys.Add(key);

        public static void SimulateMouse(Vector3 screenPos, bool pressed) => mouseQueue.Enqueue((screenPos, pressed));

        public static void SimulateScroll(float deltaY) => pendingScroll += deltaY;

        public static void SimulateTouches(params Vector2[] positions) => touchQueue.Enqueue(positions.Select(p => new Touch { position = p }).ToArray());

        internal static void BeginFrame()
        {
            frameKeys = pendingKeys;
            pendingKeys = new HashSet<KeyCode>();
            down = up = false;
            if (mouseQueue.Count > 0)
            {
                var next = mouseQueue.Dequeue();
                mousePosition = next.position;
                down = next.pressed && !pressed;
                up = !next.pressed && pressed;
                pressed = next.pressed;
            }
            if (touchQueue.Count > 0) touches = touchQueue.Dequeue();
            mouseScrollDelta = new Vector2(0, pendingScroll);
            pendingScroll = 0;
        }

        internal static void Reset()
        {
            pendingKeys.Clear();
            frameKeys.Clear();
            mouseQueue.Clear();
            touchQueue.Clear();
            touches = new Touch[0];
            pressed = down = up = false;
            pendingScroll = 0;
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineLoop.RequestScene(sceneName);
    }
}
