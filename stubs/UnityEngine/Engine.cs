// Stand-in for the Unity engine's runtime: scenes, the frame loop, script messages, coroutines, prefab copies
// and destruction. The public members of Engine are this stand-in's own host-facing API (not Unity's): the
// host registers scenes and resources, makes prefabs, steps frames and gives input through them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time of one frame; FixedUpdate runs every Time.fixedDeltaTime.</summary>
        const float FrameTime = 0.02f;

        internal static readonly List<GameObject> Live = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<string, Object> _resources = new Dictionary<string, Object>();
        private static readonly List<KeyValuePair<Object, float>> _destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly List<GameObject> _waking = new List<GameObject>();
        private static readonly Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();
        private static readonly List<(Animator animator, float at, string method)> _clipEvents = new List<(Animator, float, string)>();
        private static int _deferring;
        private static int _pendingLevel = -1;
        private static float _fixedTime;
        private static string _guiLabel;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        public static int LoadedLevel { get; private set; } = -1;
        public static IEnumerable<GameObject> Objects { get { return Live.ToList(); } }

        public static void AddScene(string name, Action build) { _scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void AddResource(string name, Object obj) { _resources[name] = obj; }
        internal static Object Resource(string name) { Object o; return _resources.TryGetValue(name, out o) ? o : null; }

        /// <summary>Builds an object that is only ever copied: it never wakes and belongs to no scene.</summary>
        public static T Prefab<T>(Func<T> make) where T : Object
        {
            _deferring++;
            T made;
            try { made = make(); }
            finally { _deferring--; }
            GameObject go = made as GameObject ?? (made as Component)?.gameObject;
            MarkPrefab(go);
            WakeDeferred();
            return made;
        }

        static void MarkPrefab(GameObject go)
        {
            go.prefab = true;
            Live.Remove(go);
            foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject);
        }

        internal static void Register(GameObject go)
        {
            Live.Add(go);
            if (_deferring > 0) _waking.Add(go);
        }

        internal static GameObject Root(GameObject go)
        {
            while (!(go.transform.parent is null)) go = go.transform.parent.gameObject;
            return go;
        }

        static void WakeDeferred()
        {
            if (_deferring > 0) return;
            List<GameObject> waking = _waking.ToList();
            _waking.Clear();
            foreach (GameObject go in waking)
                if (!go.prefab && !go.destroyed)
                    foreach (Component c in go.components.ToList()) Refresh(c);
        }

        // ---------------------------------------------------------------- scenes

        public static int SceneIndex(string name) { return _scenes.FindIndex(s => s.Key == name); }
        public static string SceneName(int index) { return index >= 0 && index < _scenes.Count ? _scenes[index].Key : null; }

        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= _scenes.Count) { Debug.LogError("Scene " + index + " is not in the build"); return; }
            _pendingLevel = index;
        }

        /// <summary>Loads a scene at once: the objects of the last scene go, kept ones stay.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in Live.ToList())
                if (go.transform.parent is null && !go.persistent && !go.destroyed) DestroyNow(go);
            _destroyQueue.RemoveAll(d => d.Key.destroyed);
            LoadedLevel = index;
            _deferring++;
            try { _scenes[index].Value(); }
            finally { _deferring--; }
            WakeDeferred();
            Each("OnLevelWasLoaded", index);
        }

        // ---------------------------------------------------------------- messages

        static MethodInfo Message(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (_messages.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethod);
            _messages[key] = found;
            return found;
        }

        /// <summary>Calls a message on a script, as Unity does; an exception is printed and play goes on.</summary>
        internal static object Call(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour)) return null;
            MethodInfo m = Message(c.GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        internal static void Report(Exception e)
        {
            string[] trace = (e.StackTrace ?? "").Split('\n');
            // Only the first two stack lines are printed, whereas Unity's console keeps the whole
            // trace.
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + string.Join(" ", trace.Take(2).Select(s => s.Trim())));
        }

        static List<MonoBehaviour> LiveScripts()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in Live)
                foreach (Component c in go.components)
                    if (c.live && c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        /// <summary>Sends a message to every active and enabled script.</summary>
        static void Each(string name, params object[] args)
        {
            foreach (MonoBehaviour mb in LiveScripts())
                if (mb.live) Call(mb, name, args);
        }

        /// <summary>Wakes, enables or disables a component to match its object's state.</summary>
        internal static void Refresh(Component c)
        {
            GameObject go = c.go;
            if (c.destroyed || go.prefab || (_deferring > 0 && !c.awoken)) return;
            bool active = go.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
                if (c.destroyed) return;
                active = go.activeInHierarchy;
            }
            bool want = active && c.awoken && (!(c is Behaviour b) || b.enabled);
            if (want && !c.live)
            {
                c.live = true;
                Call(c, "OnEnable");
                // Each clip event is scheduled once per enabling, at the enable time plus its
                // seconds, whatever triggers are set; Unity fires events as the playing clip
                // passes them, again on every loop.
                if (c is Animator animator) _clipEvents.AddRange(animator.events.Select(e => (animator, Time.time + e.time, e.method)));
            }
            else if (!want && c.live)
            {
                c.live = false;
                Call(c, "OnDisable");
                _clipEvents.RemoveAll(e => e.animator == c);
            }
            if (!active && c is MonoBehaviour mb) StopCoroutines(co => co.owner == mb);
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Refresh(c);
            foreach (Transform child in go.transform.children.ToList()) RefreshTree(child.gameObject);
        }

        static void StartPending()
        {
            foreach (MonoBehaviour mb in LiveScripts())
            {
                if (mb.started || !mb.live) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
            }
        }

        // ---------------------------------------------------------------- copies

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            _deferring++;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList()) CopyFields(pair.Key, pair.Value, map);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { _deferring--; }
            WakeDeferred();
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parent = copy.transform;
            }
            return copy;
        }

        static bool Serialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        /// <summary>Copies a serialized value: references into the copied tree point at the copy.</summary>
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // Values of other kinds, such as delegates and instances of classes not marked
            // Serializable, are shared by reference between original and copy, whereas Unity does
            // not copy such fields into the clone.
            return value;
        }

        // ---------------------------------------------------------------- destruction

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj) _destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList()) Kill(c);
                go.destroyed = true;
                go.transform.Detach();
                Live.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Kill(c);
                c.go.components.Remove(c);
            }
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c.live)
            {
                c.live = false;
                Call(c, "OnDisable");
                _clipEvents.RemoveAll(e => e.animator == c);
            }
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour mb) StopCoroutines(co => co.owner == mb);
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine on " + owner.name + ", which is inactive: nothing runs");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in Coroutines.Where(c => which(c)).ToList())
            {
                co.done = true;
                Coroutines.Remove(co);
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e) { Report(e); more = false; }
                if (!more || co.done)
                {
                    Finish(co);
                    return;
                }
                object y = co.routine.Current;
                if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested);
                if (y is Coroutine child && child.done) continue;
                co.wait = y;
                co.frame = Time.frameCount;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            Coroutines.Remove(co);
            foreach (Coroutine waiter in Coroutines.Where(c => c.wait == co).ToList()) Advance(waiter);
        }

        static bool Ready(Coroutine co, bool fixedStep)
        {
            if (fixedStep) return co.wait is WaitForFixedUpdate;
            if (co.wait is WaitForSeconds) return Time.time >= co.until - 1E-05f;
            if (co.wait is WaitForFixedUpdate || co.wait is Coroutine) return false;
            // Any other yielded value, null included, resumes after Update in a later frame, so an
            // end-of-frame wait resumes one frame later here than in Unity, which resumes it at
            // the end of the same frame.
            return co.frame < Time.frameCount;
        }

        static void ResumeCoroutines(bool fixedStep)
        {
            foreach (Coroutine co in Coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; Coroutines.Remove(co); continue; }
                if (Ready(co, fixedStep)) Advance(co);
            }
        }

        /// <summary>An animator's clip events that are due call their method on the scripts of its object.</summary>
        static void FireClipEvents()
        {
            foreach (var e in _clipEvents.Where(e => e.at <= Time.time + 1E-05f).ToList())
            {
                _clipEvents.Remove(e);
                foreach (Component c in e.animator.go.components.ToList()) Call(c, e.method);
            }
        }

        // ---------------------------------------------------------------- frames and input

        /// <summary>Runs one frame: Start, FixedUpdate and physics, Update, coroutines, OnGUI, then destroys and loads.</summary>
        public static void Step()
        {
            Time.frameCount++;
            // Every frame advances exactly 0.02 s before time scale, whereas Unity frames last as
            // long as the frame takes to run.
            float dt = FrameTime * Time.timeScale;
            Time.time += dt;
            StartPending();
            while (_fixedTime + Time.fixedDeltaTime <= Time.time + 1E-05f)
            {
                _fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Rigidbody2D.Simulate(Time.fixedDeltaTime);
                ResumeCoroutines(true);
            }
            Time.deltaTime = dt;
            StartPending();
            // No LateUpdate message is ever sent here, whereas Unity sends it to every enabled
            // script after Update each frame.
            Each("Update");
            ResumeCoroutines(false);
            FireClipEvents();
            // OnGUI runs once per frame here, whereas Unity calls it at least twice a frame, for
            // layout and repaint, and again for each input event.
            Each("OnGUI");
            _guiLabel = null;
            foreach (var d in _destroyQueue.Where(d => d.Value <= Time.time + 1E-05f).ToList())
            {
                _destroyQueue.Remove(d);
                DestroyNow(d.Key);
            }
            if (_pendingLevel >= 0)
            {
                int level = _pendingLevel;
                _pendingLevel = -1;
                LoadScene(level);
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int frames = Mathf.RoundToInt(seconds / FrameTime); frames > 0 && !QuitRequested; frames--) Step();
        }

        public static void Press(Vector2 screen) { Input.Press(screen); Step(); }
        /// <summary>Lifts the button; if it moved while held, it is dragged there over a few frames first.</summary>
        public static void Release(Vector2 screen)
        {
            Vector2 from = Input.mousePosition;
            if (Input.GetMouseButton(0) && (screen - from).magnitude > 0.5f)
                for (int i = 1; i <= 5; i++)
                {
                    Input.Move(Vector2.Lerp(from, screen, i / 5f));
                    Step();
                }
            Input.Release(screen);
            Step();
        }
        public static void Key(KeyCode key) { Input.KeyDown(key); Step(); }

        /// <summary>Presses the OnGUI button whose label starts with the given text; false if none has it.</summary>
        public static bool Gui(string label)
        {
            _guiLabel = label;
            _guiUsed = false;
            Step();
            return _guiUsed;
        }

        static bool _guiUsed;

        internal static bool GuiButton(string text)
        {
            if (_guiLabel == null || text == null || !text.StartsWith(_guiLabel, StringComparison.OrdinalIgnoreCase)) return false;
            _guiLabel = null;
            _guiUsed = true;
            return true;
        }

        public static void ApplicationPause(bool paused) { Each("OnApplicationPause", paused); }
    }
}
