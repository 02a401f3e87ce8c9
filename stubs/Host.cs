// Stand-in for the Unity engine's player loop (not the engine's code): scene loading by build index,
// the message order (Awake, OnEnable, Start, Update, coroutines, LateUpdate, triggers, OnGUI,
// OnRenderImage, OnDisable, OnDestroy), Destroy and DontDestroyOnLoad, and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly RenderTexture screenSource = new RenderTexture(4, 4), screenTarget = new RenderTexture(4, 4);
        static int? pendingScene;
        static bool building;

        /// <summary>The scenes by build index: a name and the code that builds its objects.</summary>
        public static readonly Dictionary<int, (string name, Action build)> Scenes = new Dictionary<int, (string, Action)>();
        public static Action<string> Output = Console.WriteLine;
        public static string SceneName = "";
        public static int Frame;
        public static bool QuitRequested;
        public static string DataFolder = System.IO.Path.Combine(Environment.CurrentDirectory, "Data");

        public static IEnumerable<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToList(); }
        public static void AddResource(string path, Object asset) { resources[path] = asset; }
        internal static Object Resource(string path) { return resources.TryGetValue(path, out Object o) ? o : null; }
        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void Keep(Object o) { GameObject g = o as GameObject ?? (o as Component)?.gameObject; if (g != null) kept.Add(g); }

        public static Object FindObjectOfType(Type type)
        {
            return Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        public static void RequestLoad(int index) { pendingScene = index; }

        /// <summary>Replaces the scene: every object that is not kept is destroyed, then the scene's objects are built and woken.</summary>
        public static void LoadScene(int index)
        {
            pendingScene = null;
            foreach (GameObject g in Objects().Where(g => !kept.Contains(g) && g.transform.parent == null)) Destroy(g);
            FlushDestroyed();
            touching.Clear();
            RenderSettings.Reset();
            SceneName = Scenes[index].name;
            building = true;
            try { Scenes[index].build(); }
            finally { building = false; }
            foreach (GameObject g in Objects().Where(g => g.activeInHierarchy && !kept.Contains(g)).ToList())
                foreach (Component c in g.components.ToList()) if (c is MonoBehaviour b && !b.awoken && g.activeInHierarchy) WakeComponent(c);
        }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, triggers, OnGUI and image effects, then destruction and a requested scene load.</summary>
        public static void RunFrame()
        {
            Frame++;
            Time.Advance();
            foreach (MonoBehaviour b in Live()) if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Live()) if (b.started && Runs(b)) Call(b, "Update");
            StepCoroutines();
            foreach (MonoBehaviour b in Live()) if (b.started && Runs(b)) Call(b, "LateUpdate");
            CheckTriggers();
            GUI.BeginPass();
            foreach (MonoBehaviour b in Live()) if (b.started && Runs(b)) Call(b, "OnGUI");
            GUI.EndPass();
            // Every enabled camera's scripts get the same two fixed 4 by 4 textures each frame,
            // whatever the screen size, while Unity hands over images of the camera's rendered
            // size.
            foreach (Camera cam in Objects().SelectMany(g => g.components).OfType<Camera>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList())
                foreach (MonoBehaviour b in cam.gameObject.components.OfType<MonoBehaviour>().Where(Runs).ToList())
                    Call(b, "OnRenderImage", screenSource, screenTarget);
            FlushDestroyed();
            Input.EndFrame();
            if (pendingScene.HasValue) LoadScene(pendingScene.Value);
        }

        static List<MonoBehaviour> Live() { return Objects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList(); }
        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void Added(Component c)
        {
            if (!building && c.gameObject.activeInHierarchy) WakeComponent(c);
        }

        static void Wake(GameObject g)
        {
            foreach (Component c in g.components.ToList()) if (g.activeInHierarchy) WakeComponent(c);
        }

        static void WakeComponent(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform.children.ToList())
                foreach (GameObject d in Tree(child.gameObject)) yield return d;
        }

        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            if (building || wasActive == g.activeInHierarchy) return;
            foreach (GameObject d in Tree(g).ToList())
            {
                if (g.activeInHierarchy && d.activeInHierarchy) Wake(d);
                else if (!g.activeInHierarchy && d.activeSelf)
                    foreach (MonoBehaviour b in d.components.OfType<MonoBehaviour>().ToList())
                    {
                        routines.RemoveAll(r => r.owner == b);
                        if (b.enabled && b.awoken) Call(b, "OnDisable");
                    }
            }
        }

        internal static void EnabledChanged(Behaviour c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (building || b == null || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) WakeComponent(b);
            else Call(b, b.enabled ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object o)
        {
            if ((object)o != null && !toDestroy.Contains(o)) toDestroy.Add(o);
        }

        static void FlushDestroyed()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject g)
                {
                    foreach (GameObject d in Tree(g).ToList()) DestroyOne(d);
                    g.transform.parent?.children.Remove(g.transform);
                }
                else if (o is Component c)
                {
                    End(c);
                    c.gameObject.components.Remove(c);
                }
                else o.destroyed = true;
            }
        }

        static void DestroyOne(GameObject g)
        {
            foreach (Component c in g.components.ToList()) End(c);
            g.destroyed = true;
            kept.Remove(g);
        }

        static void End(Component c)
        {
            if (c is MonoBehaviour b && b.awoken)
            {
                routines.RemoveAll(r => r.owner == b);
                if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls a message on one script; an exception is printed, as the engine logs it, and the frame goes on.</summary>
        public static bool Call(Component target, string name, params object[] args)
        {
            MethodInfo m = Method(target.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                m.Invoke(target, args.Select((a, i) => Convert(a, m.GetParameters()[i].ParameterType)).ToArray());
            }
            catch (TargetInvocationException ex)
            {
                Output("Exception: " + ex.InnerException.GetType().Name + ": " + ex.InnerException.Message + " (" + target.GetType().Name + "." + name + ")");
            }
            return true;
        }

        static object Convert(object value, Type type)
        {
            if (!(value is string s) || type == typeof(string)) return value;
            if (type == typeof(GameObject)) return Objects().FirstOrDefault(g => g.name == s);
            if (type.IsEnum) return Enum.Parse(type, s, true);
            return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static void Send(GameObject g, string name, object value, bool broadcast)
        {
            bool received = false;
            foreach (GameObject d in broadcast ? Tree(g).ToList() : new List<GameObject> { g })
                foreach (MonoBehaviour b in d.components.OfType<MonoBehaviour>().ToList())
                    received |= value == null ? Call(b, name) || Call(b, name, new object[] { null }) : Call(b, name, value);
            if (!received) Output("Error: SendMessage " + name + " has no receiver!");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            routines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex)
            {
                Output("Exception: " + ex.GetType().Name + ": " + ex.Message + " (" + c.owner.GetType().Name + " coroutine)");
                more = false;
            }
            if (!more) { routines.Remove(c); return; }
            c.resumeFrame = Frame + 1;
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in routines.ToList())
                if (routines.Contains(c) && Frame >= c.resumeFrame && Time.time >= c.resumeAt - 1e-4f) Step(c);
        }

        /// <summary>
        /// Runs once a frame after LateUpdate and needs no Rigidbody on either collider; in Unity
        /// trigger messages come from the physics step before Update and need a Rigidbody on one of
        /// the pair.
        /// </summary>
        static void CheckTriggers()
        {
            List<Collider> all = Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && Collider.Overlap(all[i], all[j]))
                        now.Add((all[i], all[j]));
            foreach ((Collider a, Collider b) in now.Where(p => !touching.Contains(p))) Pair(a, b, "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed)) Pair(a, b, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Pair(Collider a, Collider b, string message)
        {
            // Only enabled scripts on active objects get the message here, while Unity also sends
            // trigger messages to disabled scripts.
            foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().Where(Runs).ToList()) Call(m, message, b);
            foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().Where(Runs).ToList()) Call(m, message, a);
        }

        /// <summary>The engine leaves a script's serialized Gradient, AnimationCurve, string, array and List fields non-null.</summary>
        internal static void FillSerializedFields(Component c)
        {
            // Fields of other serializable class types stay null here; the engine creates those as
            // well.
            if (!(c is MonoBehaviour)) return;
            for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft == typeof(Gradient) || ft == typeof(AnimationCurve) || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }
    }
}
