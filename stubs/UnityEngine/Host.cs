// A stand-in of the Unity engine: the player loop. Not part of Unity's API: the host program (example/ and
// the tests) drives it, as the engine would: Frame runs Start, Update, Invoke timers, coroutines, delayed
// destroys and scene loads; Log holds every line the engine and the stand-ins write.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static int suspend;
        internal static string pendingScene;

        internal class Timer { public MonoBehaviour owner; public string method; public float due, rate; }

        public static void Write(string line) { Log.Add(line); }

        /// <summary>A fresh world: every object destroyed, time, input, log and the player prefs cache reset.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Destroy(go, 0f);
            Flush();
            objects.Clear(); behaviours.Clear(); kept.Clear(); timers.Clear(); nextFrame.Clear();
            destroyQueue.Clear(); delayedDestroy.Clear();
            pendingScene = null;
            SceneManagement.SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Log.Clear(); Errors.Clear();
        }

        /// <summary>Runs frames for that many seconds of real time.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / deltaTime));
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Flush();
            LoadPendingScene();
            Time.Advance(deltaTime);
            Input.NextFrame();
            foreach (Action a in nextFrame.ToArray()) { nextFrame.Remove(a); Guard(a); }
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (b.started || b.destroyed || !b.awoken || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    any = true;
                    Send(b, "Start");
                }
                if (!any) break;
            }
            // Only Start and Update are sent in a frame; FixedUpdate and LateUpdate, which Unity
            // also calls, never run in this loop.
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, "Update");
            foreach (Timer t in timers.ToArray())
            {
                if (!timers.Contains(t) || t.due > Time.time) continue;
                if (t.rate > 0f) t.due += t.rate; else timers.Remove(t);
                if (t.owner.destroyed) { timers.Remove(t); continue; }
                MethodInfo m = FindMethod(t.owner.GetType(), t.method, true);
                if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                else Guard(delegate { m.Invoke(t.owner, null); });
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                foreach (Coroutine c in b.coroutines.ToArray()) if (c.Ready()) c.Step();
                b.coroutines.RemoveAll(c => c.done);
            }
            foreach (KeyValuePair<float, Object> d in delayedDestroy.ToArray())
                if (d.Key <= Time.time) { delayedDestroy.Remove(d); destroyQueue.Add(d.Value); }
            Flush();
            LoadPendingScene();
        }

        internal static IEnumerable<GameObject> Hierarchy()
        {
            foreach (GameObject root in objects.ToArray())
            {
                if (root.transform.parent != null || root.destroyed) continue;
                foreach (GameObject go in Subtree(root)) yield return go;
            }
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        internal static List<GameObject> ActiveSubtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject g in Subtree(go)) if (g.activeInHierarchy) list.Add(g);
            return list;
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Subtree(go))
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray()) if (g.activeInHierarchy) Wake(c);
            }
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken && c is MonoBehaviour) { c.awoken = true; Send(c, "Awake"); }
            c.awoken = true;
            if (c.destroyed || !c.owner.activeInHierarchy) return;
            if (c is Behaviour && ((Behaviour)c).enabled) Send(c, "OnEnable");
            c.EngineEnable();
        }

        internal static void Deactivate(List<GameObject> wasActive)
        {
            foreach (GameObject g in wasActive)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null) continue;
                    if (b.awoken && b.enabled) Send(b, "OnDisable");
                    b.StopAllCoroutines();
                }
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0f) delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void Flush()
        {
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject) DestroyGameObject((GameObject)obj);
                else if (obj is Component) DestroyComponent((Component)obj);
                else obj.destroyed = true;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>(Subtree(go));
            Deactivate(ActiveSubtree(go));
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray()) DestroyComponent(c, false);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); kept.Remove(g); }
        }

        static void DestroyComponent(Component c, bool disable = true)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                if (disable && b.awoken && b.enabled && b.owner.activeInHierarchy) Send(b, "OnDisable");
                b.StopAllCoroutines();
                if (b.awoken) Send(b, "OnDestroy");
                timers.RemoveAll(t => t.owner == b);
                behaviours.Remove(b);
            }
            c.destroyed = true;
            if (disable) c.owner.components.Remove(c);
        }

        static void LoadPendingScene()
        {
            if (pendingScene == null) return;
            string scene = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !kept.Contains(go)) destroyQueue.Add(go);
            Flush();
            SceneManagement.SceneManager.Build(scene);
        }

        internal static void AddTimer(MonoBehaviour owner, string method, float time, float rate)
        {
            timers.Add(new Timer { owner = owner, method = method, due = Time.time + time, rate = rate });
        }

        /// <summary>Calls a message (Awake, Start, Update...) by name, as Unity does, private ones too.</summary>
        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, false);
            if (m == null) return;
            Guard(delegate
            {
                object result = m.Invoke(c, null);
                // Any message that returns an IEnumerator, Awake and Update included, is started
                // here as a coroutine; Unity runs Start and event messages that way but reports an
                // error for an Update written as a coroutine.
                if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
            });
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            string key = type.FullName + ":" + name + withArgument;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && (m.GetParameters().Length == 0 || (withArgument && m.GetParameters().Length == 1))) { found = m; break; }
            methods[key] = found;
            return found;
        }

        /// <summary>Runs engine-called code; an exception is logged and kept, and the loop goes on, as in Unity.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                string[] trace = (e.StackTrace ?? "").Split('\n');
                Write(e.GetType().Name + ": " + e.Message + " " + trace[0].Trim());
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly MonoBehaviour owner;
        object waiting;
        float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        internal bool Ready()
        {
            if (done) return false;
            if (waiting is WaitForSeconds) return Time.time >= resumeAt;
            if (waiting is CustomYieldInstruction) return !((CustomYieldInstruction)waiting).keepWaiting;
            if (waiting is Coroutine) return ((Coroutine)waiting).done;
            return true;
        }

        internal void Step()
        {
            bool ok = false;
            Host.Guard(delegate { Advance(); ok = true; });
            if (!ok || stack.Count == 0) { done = true; owner.coroutines.Remove(this); }
        }

        void Advance()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                waiting = top.Current;
                if (waiting is WaitForSecondsRealtime) ((WaitForSecondsRealtime)waiting).Begin();
                if (waiting is CustomYieldInstruction) return;
                if (waiting is IEnumerator) { stack.Push((IEnumerator)waiting); continue; }
                if (waiting is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)waiting).seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        float end;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        internal void Begin() { end = Time.realtimeSinceStartup + seconds; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < end; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

}
