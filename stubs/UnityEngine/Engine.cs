// Plain stand-in for the Unity engine's player loop: the stand-in's own control surface (settings,
// scene registry, frame loop on a simulated clock, input feeding, clicks, UnitySendMessage) and the
// life cycle (Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        #region Settings
        public static string PrefsPath;
        public static string ResourcesPath = FindResources();
        public static SystemLanguage Language = SystemLanguage.English;
        public static int ScreenWidth = 1280, ScreenHeight = 720;
        public static bool ShowDebugLog = true;
        public static Action<string> Output = Console.WriteLine;
        /// <summary>
        /// Every frame advances the simulated clock by exactly this many seconds; in Unity the
        /// frame time follows real elapsed time and varies from frame to frame.
        /// </summary>
        const float FrameTime = 0.02f;
        #endregion

        public static event Action<float, float> TweenUpdate;
        public static event Action Resetting;
        public static bool QuitRequested;
        public static string CurrentSceneName { get; private set; }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Behaviour> held = new List<Behaviour>();
        static int building;
        static string pendingScene;
        internal static AsyncOperation pendingAsync;
        static float fixedAccumulator;
        static readonly List<Action> nextFrameInput = new List<Action>();

        static string FindResources()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources"))) return Path.Combine(dir.FullName, "src", "Resources");
            return Path.Combine("src", "Resources");
        }

        public static void Print(string line) => Output?.Invoke(line);

        public static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Print("[Exception] " + e);
        }

        /// <summary>Destroys every object, forgets scenes, time, input and tweens, and reloads PlayerPrefs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList())
                foreach (Transform t in go.transform.Walk(false)) { t.gameObject.destroyed = true; t.gameObject.components.ForEach(c => c.destroyed = true); }
            roots.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear(); held.Clear(); nextFrameInput.Clear();
            building = 0; pendingScene = null; pendingAsync = null; fixedAccumulator = 0; QuitRequested = false; CurrentSceneName = null;
            Time.Reset();
            Input.Reset();
            Resetting?.Invoke();
        }

        #region Scenes
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        internal static bool HasScene(string name) => scenes.ContainsKey(name);

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            else pendingScene = name;
        }

        public static void LoadSceneNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' is not registered."); return; }
            foreach (GameObject go in roots.Where(r => !r.keep).ToList()) DestroyNow(go);
            coroutines.RemoveAll(c => c.owner.destroyed);
            CurrentSceneName = name;
            Build(build);
        }

        /// <summary>Runs a builder with the life cycle held, then wakes what it made in creation order.</summary>
        static void Build(Action build)
        {
            building++;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { building--; }
            if (building > 0) return;
            var woken = held.ToList();
            held.Clear();
            foreach (GameObject go in AllLive()) go.wasActive = go.activeInHierarchy;
            foreach (Behaviour b in woken)
                if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
        }

        public static void MakePrefab(GameObject root)
        {
            RemoveRoot(root);
            foreach (Transform t in root.transform.Walk(false)) t.gameObject.isAsset = true;
        }

        public static IEnumerable<GameObject> Roots => roots.Where(r => !r.destroyed).ToList();
        internal static IEnumerable<GameObject> AllLive() => roots.ToList().Where(r => !r.destroyed).SelectMany(r => r.transform.Walk(false)).Select(t => t.gameObject).Where(g => !g.destroyed);
        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        #endregion

        #region Life cycle
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Method(Type type, string name, int args = 0)
        {
            if (methodCache.TryGetValue((type, name + args), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methodCache[(type, name + args)] = m;
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                if (m.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (Exception e) { Report(e); }
        }

        /// <summary>Calls a method by name on every script of the object, private ones too (SendMessage, animation events).</summary>
        public static bool Invoke(GameObject go, string method, object arg = null)
        {
            bool found = false;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Method(mb.GetType(), method, 1) ?? Method(mb.GetType(), method, 0);
                if (m == null) continue;
                found = true;
                Call(mb, method, m.GetParameters().Length == 1 ? new[] { arg } : new object[0]);
            }
            return found;
        }

        internal static void ComponentAdded(Component c)
        {
            components.Add(c);
            if (!(c is Behaviour b)) return;
            if (building > 0) held.Add(b);
            else if (c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.enabledCalled && !b.destroyed && b.gameObject.activeInHierarchy) SetEnabledState(b, true);
        }

        internal static void SetEnabledState(Behaviour b, bool on)
        {
            if (b.enabledCalled == on) return;
            b.enabledCalled = on;
            Call(b, on ? "OnEnable" : "OnDisable");
        }

        internal static void RefreshActive(GameObject changed)
        {
            if (building > 0) return;
            foreach (Transform t in changed.transform.Walk(false))
            {
                GameObject go = t.gameObject;
                bool now = go.activeInHierarchy;
                if (now == go.wasActive) continue;
                go.wasActive = now;
                foreach (Behaviour b in go.GetComponents<Behaviour>())
                {
                    if (now) Wake(b);
                    else
                    {
                        if (b.enabledCalled) SetEnabledState(b, false);
                        if (b is MonoBehaviour mb) StopCoroutines(mb);
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.Walk(false).Reverse())
                {
                    foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                RemoveRoot(go);
            }
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b)
            {
                if (b.enabledCalled) SetEnabledState(b, false);
                if (b.awoken) Call(b, "OnDestroy");
            }
            c.destroyed = true;
            components.Remove(c);
            if (c is MonoBehaviour mb) StopCoroutines(mb);
        }
        #endregion

        #region Instantiate
        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            var made = new List<Component>();
            GameObject copy = null;
            building++;
            try
            {
                copy = CloneTree(source, null, map, made);
                foreach (Component c in made) Remap(c, map);
            }
            finally { building--; }
            if (building == 0)
            {
                foreach (Behaviour b in made.OfType<Behaviour>()) held.Remove(b);
                foreach (Transform t in copy.transform.Walk(false)) t.gameObject.wasActive = t.gameObject.activeInHierarchy;
                foreach (Behaviour b in made.OfType<Behaviour>().ToList())
                    if (!b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
            }
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            var go = new GameObject(parent == null ? src.name + "(Clone)" : src.name) { tag = src.tag, activeSelfField = src.activeSelfField };
            map[src] = go;
            if (src.transform is RectTransform) go.transform.BecomeRect();
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPositionField = src.transform.localPositionField;
            go.transform.localRotationField = src.transform.localRotationField;
            go.transform.localScaleField = src.transform.localScaleField;
            if (src.transform is RectTransform sr && go.transform is RectTransform gr) { gr.offsetMin = sr.offsetMin; gr.offsetMax = sr.offsetMax; }
            map[src.transform] = go.transform;
            foreach (Component c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                CopyFields(c, copy);
                copy.gameObject = go;
                go.components.Add(copy);
                ComponentAdded(copy);
                map[c] = copy;
                made.Add(copy);
            }
            foreach (Transform child in src.transform.children.ToList()) CloneTree(child.gameObject, go.transform, map, made);
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
        }

        static void CopyFields(Component from, Component to)
        {
            // Every instance field is copied shallowly, including private and non-serialized ones,
            // and only the fields declared below Component, Behaviour and MonoBehaviour are
            // copied. A list or other reference object is therefore shared between the original
            // and the clone. Unity's Instantiate copies only serialized fields, gives the rest
            // their defaults, and gives the clone its own copies of serialized lists.
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, f.GetValue(from));
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object v = f.GetValue(c);
                // Only single Object fields and Object arrays are pointed at their clones. A List
                // of Objects keeps referring to the source objects, whereas Unity also remaps
                // references held in serialized lists.
                if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                {
                    var copy = (Array)a.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object ne)) copy.SetValue(ne, i);
                    f.SetValue(c, copy);
                }
            }
        }
        #endregion

        #region Coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner)) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    IEnumerator top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    object y = top.Current;
                    if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
                    else if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                    else if (y is Coroutine other) co.waitFor = other;
                    // Any other yielded value, such as null, WaitForEndOfFrame or
                    // WaitForFixedUpdate, simply resumes at the next frame's coroutine pass. Unity
                    // resumes WaitForFixedUpdate after the physics step and WaitForEndOfFrame at
                    // the end of the same frame.
                    return;
                }
            }
            catch (Exception e) { Report(e); }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) { co.done = true; continue; }
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.waitUntil >= 0 && Time.time < co.waitUntil - 1e-5f) continue;
                co.waitFor = null;
                co.waitUntil = -1;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Schedule(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.time + time));

        static void RunInvokes()
        {
            foreach (var i in invokes.Where(i => Time.time >= i.at - 1e-5f).ToList())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Call(i.owner, i.method);
            }
        }
        #endregion

        #region Frame loop
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        static void ForEachLive(string method)
        {
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour mb && mb.Live && mb.started) Call(mb, method);
        }

        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().Where(m => !m.started && m.awoken && m.Live).ToList())
                {
                    mb.started = again = true;
                    Call(mb, "Start");
                }
            }
        }

        public static void Step()
        {
            Input.NextFrame();
            foreach (Action a in nextFrameInput.ToList()) a();
            nextFrameInput.Clear();
            Time.Advance(FrameTime);
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixed = true;
                ForEachLive("FixedUpdate");
                Time.inFixed = false;
                PhysicsWorld.Step();
            }
            RunStarts();
            ForEachLive("Update");
            RunInvokes();
            RunCoroutines();
            ForEachLive("LateUpdate");
            foreach (Component c in components.ToList())
                if (c.Live)
                {
                    try { c.EngineTick(Time.deltaTime, Time.unscaledDeltaTime); }
                    catch (Exception e) { Report(e); }
                }
            TweenUpdate?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            foreach (var d in destroys.Where(d => Time.time >= d.at - 1e-5f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingAsync != null && pendingAsync.allowSceneActivation && pendingAsync.progress >= 0.9f)
            {
                pendingScene = pendingAsync.sceneName;
                pendingAsync.Finish();
                pendingAsync = null;
            }
            else pendingAsync?.Progress();
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }
        #endregion

        #region Input and messages
        public static void PressMouse(Vector2 pos) => nextFrameInput.Add(() => Input.Mouse(pos, true));
        public static void ReleaseMouse(Vector2 pos) => nextFrameInput.Add(() => Input.Mouse(pos, false));
        public static void PressKey(KeyCode key) => nextFrameInput.Add(() => Input.Key(key));
        public static void AddTouch(int fingerId, TouchPhase phase, Vector2 pos) => nextFrameInput.Add(() => Input.AddTouch(new Touch { fingerId = fingerId, phase = phase, position = pos }));

        /// <summary>What a tap on the object does: its click handlers run (a Toggle switches).</summary>
        public static void Click(GameObject go)
        {
            // Handlers on this object itself run at once, skipping only disabled behaviours, with
            // no raycast, no check that the object is active and no search of its parents. Unity's
            // event system sends a click to the nearest object up the hierarchy that handles it.
            foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
            {
                if (h is Behaviour b && !b.enabled) continue;
                try { h.OnPointerClick(new PointerEventData()); }
                catch (Exception e) { Report(e); }
            }
        }

        /// <summary>What Android's UnitySendMessage does.</summary>
        public static bool SendMessage(string objectName, string method, string arg)
        {
            // The method runs immediately, and the call reports whether any script had a matching
            // method. Android's UnitySendMessage returns nothing and delivers the message later on
            // Unity's own thread.
            GameObject go = GameObject.Find(objectName);
            return go != null && Invoke(go, method, arg);
        }
        #endregion
    }
}
