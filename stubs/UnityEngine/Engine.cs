// Stand-in for the Unity engine: the frame loop, lifecycle calls, coroutines, Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // What host/ and tests/ drive: frames, reset, assets (prefabs) and the live roots.
    public static class Engine
    {
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> _pendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static int _assetDepth, _deferDepth, FrameCount;
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        // True while a scene or asset is being built: listeners added then are the persistent ones.
        internal static bool Building { get { return _assetDepth > 0 || _deferDepth > 0; } }

        public static IEnumerable<GameObject> RootObjects
        {
            get { return _objects.FindAll(g => !g._destroyed && g._transform._parent == null); }
        }

        public static void RunFrame(float deltaTime)
        {
            FrameCount++;
            Time.Advance(deltaTime);
            Input.BeginFrame();
            SceneManager.LoadPending();
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (!b._destroyed && b._onEnabled && !b._started) { b._started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (!b._destroyed && b._onEnabled && b._started) Call(b, "Update");
            for (int i = 0; i < _coroutines.Count; i++)
                if (!_coroutines[i]._done && _coroutines[i].Ready) _coroutines[i].Step();
            _coroutines.RemoveAll(c => c._done);
            var due = _pendingDestroy.FindAll(p => p.Value <= Time.time);
            _pendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due) DestroyNow(p.Key);
            Cleanup();
        }

        public static void Reset()
        {
            foreach (GameObject g in RootObjects) DestroyNow(g);
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _pendingDestroy.Clear();
            _assetDepth = _deferDepth = FrameCount = 0;
            SceneManager.Clear();
            Resources._assets.Clear();
            Time.Reset();
            Input.Reset();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static void AsAsset(Action build)
        {
            _assetDepth++;
            try { build(); } finally { _assetDepth--; }
        }

        // Runs a scene builder with Awake/OnEnable held back until it returns.
        internal static void BuildScene(Action build)
        {
            _deferDepth++;
            try { build(); } finally { _deferDepth--; }
            foreach (GameObject g in RootObjects) Refresh(g);
        }

        static void Cleanup()
        {
            _objects.RemoveAll(g => g._destroyed);
            _behaviours.RemoveAll(b => b._destroyed);
        }

        // Brings the lifecycle of every behaviour under go in line with its active/enabled state.
        internal static void Refresh(GameObject go)
        {
            if (_deferDepth > 0 || go._asset || go._destroyed) return;
            foreach (Component c in go._components.ToArray()) if (c is MonoBehaviour b) RefreshOne(b);
            foreach (Transform t in go._transform._children.ToArray()) Refresh(t._go);
        }

        internal static void RefreshOne(MonoBehaviour b)
        {
            if (_deferDepth > 0 || b._go._asset || b._destroyed) return;
            if (!b._awoken && b._go.activeInHierarchy) { b._awoken = true; Call(b, "Awake"); }
            bool on = !b._destroyed && b._awoken && b._enabled && b._go.activeInHierarchy;
            if (on && !b._onEnabled) { b._onEnabled = true; Call(b, "OnEnable"); }
            else if (!on && b._onEnabled) { b._onEnabled = false; Call(b, "OnDisable"); }
            if (!b._go.activeInHierarchy) b.StopAllCoroutines();
        }

        internal static void Call(MonoBehaviour b, string name)
        {
            Type type = b.GetType();
            MethodInfo m;
            if (!_methods.TryGetValue((type, name), out m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _methods[(type, name)] = m;
            }
            if (m != null && Invoke(b, m, null) is IEnumerator e) b.StartCoroutine(e);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); return null; }
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            var go = o as GameObject;
            if (go == null)
            {
                if (o is Transform) return;
                if (o is Component c)
                {
                    if (c is MonoBehaviour b) Teardown(new List<MonoBehaviour> { b });
                    c._go._components.Remove(c);
                }
                o._destroyed = true;
                return;
            }
            var all = new List<GameObject>();
            Collect(go, all);
            var bs = new List<MonoBehaviour>();
            foreach (GameObject g in all) foreach (Component c in g._components) if (c is MonoBehaviour b) bs.Add(b);
            Teardown(bs);
            if (go._transform._parent != null) go._transform._parent._children.Remove(go._transform);
            foreach (GameObject g in all)
            {
                g._destroyed = true;
                foreach (Component c in g._components) c._destroyed = true;
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform t in go._transform._children) Collect(t._go, all);
        }

        static void Teardown(List<MonoBehaviour> bs)
        {
            foreach (MonoBehaviour b in bs)
            {
                if (b._onEnabled) { b._onEnabled = false; Call(b, "OnDisable"); }
                b.StopAllCoroutines();
            }
            foreach (MonoBehaviour b in bs)
                if (b._awoken) { b._awoken = false; Call(b, "OnDestroy"); }
        }

        // Instantiate: copies the tree (no lifecycle yet); map holds original -> copy.
        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(src._name) { tag = src.tag, _activeSelf = src._activeSelf };
            RectTransform t = go._transform, st = src._transform;
            t._localPosition = st._localPosition;
            t._localRotation = st._localRotation;
            t._localScale = st._localScale;
            t.sizeDelta = st.sizeDelta;
            map[src] = go;
            map[st] = t;
            if (parent != null) { t._parent = parent; parent._children.Add(t); }
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component n = go.AddRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                map[c] = n;
            }
            foreach (Transform ch in st._children) CloneTree(ch._go, map, t);
            return go;
        }

        internal static void CopyAllFields(Dictionary<Object, Object> map)
        {
            foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
        }

        // Serialized fields: public or [SerializeField], not static/readonly.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v;
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    if (CopyValue(f.GetValue(src), f.FieldType, map, out v)) f.SetValue(dst, v);
                }
        }

        static Type ElementType(Type ft)
        {
            if (ft.IsArray) return ft.GetElementType();
            return ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) ? ft.GetGenericArguments()[0] : null;
        }

        static bool Serializable(Type ft)
        {
            if (ft.IsValueType || ft == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(ft) || typeof(UnityEvent).IsAssignableFrom(ft)) return true;
            Type e = ElementType(ft);
            return e != null && ElementType(e) == null && Serializable(e);
        }

        static bool CopyValue(object v, Type ft, Dictionary<Object, Object> map, out object r)
        {
            r = v;
            if (!Serializable(ft)) return false;
            if (v == null || ft.IsValueType || ft == typeof(string)) return true;
            if (v is Object o) { Object m; if (map.TryGetValue(o, out m)) r = m; return true; }
            if (v is UnityEvent ev) { r = ev.CloneFor(map); return true; }
            Type e = ElementType(ft);
            if (ft.IsArray)
            {
                var a = (Array)v;
                var n = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++) { object x; CopyValue(a.GetValue(i), e, map, out x); n.SetValue(x, i); }
                r = n;
            }
            else
            {
                var n = (IList)Activator.CreateInstance(ft);
                foreach (object i in (IList)v) { object x; CopyValue(i, e, map, out x); n.Add(x); }
                r = n;
            }
            return true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class Coroutine
    {
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        readonly MonoBehaviour _owner;
        object _wait;
        float _until;
        int _frame;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; _stack.Push(routine); }

        // Any yielded value waits at least until the next frame.
        internal bool Ready
        {
            get
            {
                if (_frame >= Engine.FrameCount) return false;
                if (_wait is Coroutine c) return c._done;
                return !(_wait is WaitForSeconds) || Time.time >= _until;
            }
        }

        internal void Step()
        {
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e.ToString()); Finish(); return; }
                if (_done) return;
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) Finish();
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { _stack.Push(nested); continue; }
                _wait = cur;
                _frame = Engine.FrameCount;
                if (cur is WaitForSeconds w) _until = Time.time + w._seconds;
                return;
            }
        }

        // One that waits on this resumes at once, as in Unity.
        void Finish()
        {
            _done = true;
            _owner._coroutines.Remove(this);
            foreach (Coroutine c in Engine._coroutines.ToArray())
                if (c._wait == this && !c._done && c.Ready) c.Step();
        }
    }

    public static class Time
    {
        static readonly Stopwatch _clock = Stopwatch.StartNew();
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get { return (float)_clock.Elapsed.TotalSeconds; } }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset() { deltaTime = time = 0f; timeScale = 1f; }
    }

    public static class Debug
    {
        // Where log lines go; host/ and tests/ may replace it to capture them.
        public static Action<string> LogHandler = line => Console.Out.WriteLine(line);

        public static void Log(object message) { LogHandler(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { LogHandler("ERROR: " + (message == null ? "Null" : message.ToString())); }
    }
}
