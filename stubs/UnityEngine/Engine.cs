// Stand-in for the Unity player loop: object lifecycle, frames, Invoke, coroutines, destroys,
// scene loads and the events that the SDK stand-ins and the host queue for the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameLength = 1f / 30f;
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static List<string> errors = new List<string>();
        public static int frameCount;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(GameObject target, float at)> destroys = new List<(GameObject, float)>();
        static List<(float at, Action action)> events = new List<(float, Action)>();
        static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int suspended;
        internal static int activeScene, requestedScene = -1;

        public static void Reset(string dataPath)
        {
            foreach (GameObject g in objects.ToList()) g.destroyed = true;
            objects.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear(); events.Clear(); errors.Clear();
            suspended = 0; requestedScene = -1; frameCount = 0;
            Time.Reset();
            Input.Reset();
            Random.state = new System.Random(1);
            Screen.width = 1080; Screen.height = 1920; Screen.dpi = 432;
            Application.persistentDataPath = dataPath;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.quitRequested = false;
            Directory.CreateDirectory(dataPath);
            PlayerPrefs.Load();
            Collider2D.contacts.Clear();
            GoogleMobileAds.Api.RewardBasedVideoAd.instance = null;
            AdColony.Ads.Reset();
            AppLovin.Reset();
        }

        /// <summary>Runs action at the start of the first frame at least delay unscaled seconds on.</summary>
        public static void Post(Action action, float delay = 0f)
        {
            events.Add((Time.unscaledTime + delay, action));
        }

        public static IReadOnlyList<GameObject> All { get { return objects; } }

        public static void Log(string line)
        {
            Console.WriteLine(line);
        }

        static void Fail(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string line = "error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains("/src/") || l.Contains("/example/"))?.Trim();
            errors.Add(line);
            Log(line);
        }

        internal static void Run(Action action)
        {
            try { action(); } catch (Exception e) { Fail(e); }
        }

        /// <summary>Calls a message on a behaviour by reflection, private methods included.</summary>
        public static void Call(MonoBehaviour target, string method, params object[] args)
        {
            var key = (target.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = target.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                }
                methods[key] = m;
            }
            if (m == null) return;
            Run(() => m.Invoke(target, args));
        }

        public static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour m in Behaviours()) Call(m, method, args);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Wake(GameObject g)
        {
            if (suspended > 0 || !g.activeInHierarchy) return;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (m.awoken) continue;
                m.awoken = true;
                Call(m, "Awake");
                if (m.enabled && g.activeInHierarchy) Call(m, "OnEnable");
            }
            foreach (Transform child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        internal static void ActiveChanged(GameObject g)
        {
            if (suspended > 0) return;
            if (g.activeInHierarchy) { Wake(g); Enable(g); } else Disable(g);
        }

        static void Enable(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (m.awoken && m.enabled && m.gameObject.activeInHierarchy && m.wasDisabled) { m.wasDisabled = false; Call(m, "OnEnable"); }
            }
            foreach (Transform child in g.transform.children.ToList()) if (child.gameObject.activeSelf) Enable(child.gameObject);
        }

        static void Disable(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
            {
                coroutines.RemoveAll(c => c.owner == m);
                if (m.awoken && m.enabled && !m.wasDisabled) { m.wasDisabled = true; Call(m, "OnDisable"); }
            }
            foreach (Transform child in g.transform.children.ToList()) if (child.gameObject.activeSelf) Disable(child.gameObject);
        }

        internal static void DestroyNow(GameObject g)
        {
            if (g == null) return;
            if (g.activeInHierarchy) Disable(g);
            foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
            g.transform.SetParentQuiet(null);
            g.destroyed = true;
            objects.Remove(g);
        }

        internal static void Step(Coroutine c)
        {
            bool more = false;
            Run(() => more = c.routine.MoveNext());
            if (!more) { coroutines.Remove(c); return; }
            c.resumeFrame = frameCount + 1;
            // Only WaitForSeconds waits on time; every other yielded value, a nested Coroutine
            // included, resumes the next frame, unlike Unity, which waits for a yielded Coroutine
            // to finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        /// <summary>Loads a scene at once: the host's start, and the end of a frame that asked for one.</summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject g in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(g);
            activeScene = buildIndex;
            suspended++;
            Run(scenes[buildIndex]);
            suspended--;
            foreach (GameObject g in objects.ToList()) Wake(g);
            Log("scene " + buildIndex + " loaded");
        }

        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            Input.NewFrame();
            List<(float at, Action action)> due = events.Where(e => e.at <= Time.unscaledTime + 0.0001f).ToList();
            foreach (var e in due) { events.Remove(e); Run(e.action); }

            foreach (MonoBehaviour m in Behaviours())
            {
                if (m.awoken && m.enabled && !m.started && m.gameObject.activeInHierarchy) { m.started = true; Call(m, "Start"); }
            }
            foreach (MonoBehaviour m in Behaviours())
            {
                if (m.started && m.enabled && m.gameObject.activeInHierarchy) Call(m, "Update");
            }
            // Physics steps once per frame after Update, with the frame's deltaTime, not on
            // Unity's fixed time step before Update, and there are no collision responses.
            foreach (Rigidbody2D body in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList())
            {
                body.Simulate(Time.deltaTime);
            }
            foreach (var inv in invokes.Where(i => i.at <= Time.time + 0.0001f).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(inv);
                if (inv.target) Call(inv.target, inv.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (frameCount >= c.resumeFrame && Time.time + 0.0001f >= c.resumeAt) Step(c);
            }
            foreach (var d in destroys.Where(d => d.at <= Time.time + 0.0001f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            Collider2D.contacts.RemoveAll(c => c.until < frameCount);
            if (requestedScene >= 0)
            {
                int index = requestedScene;
                requestedScene = -1;
                LoadScene(index);
            }
        }
    }
}
