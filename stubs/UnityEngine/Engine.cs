// Stand-in for Unity's player loop: scenes built by registered builders, frames at a fixed frame
// time (Start, FixedUpdate, 2D contacts, Update, coroutines, invokes, OnGUI, then destruction and
// scene loads at the end of the frame), Awake/OnEnable/OnDisable on activation, Instantiate and
// Unity's filling of serialized fields. Not Unity: only what the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal long resumeFrame;
        internal float resumeTime;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Engine
    {
        class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

        static long lastId;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool loading, inFrame;
        static string pendingScene;

        public static float frameTime = 0.02f;
        public static long frameCount;
        public static string sceneName;
        public static readonly List<string> guiLabels = new List<string>();
        // Exceptions thrown by the scripts' callbacks: Unity logs them and goes on.
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static Action<Exception> onException = e => Console.Error.WriteLine("Exception: " + e);

        internal static long NextId() { return ++lastId; }

        internal static void AddRoot(GameObject go) { if (!go.isPrefab) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }
        internal static void RequestScene(string name) { pendingScene = name; }

        // Unloads the scene and builds the named one; Awake and OnEnable run once it is built.
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (var root in roots.ToArray()) Destroy(root);
            ProcessDestroyQueue();
            roots.Clear();
            behaviours.RemoveAll(b => b.destroyed || b.gameObject.isPrefab);
            coroutines.Clear();
            invocations.Clear();
            sceneName = name;
            loading = true;
            try { sceneBuilders[name](); }
            finally { loading = false; }
            foreach (var root in roots.ToArray()) RefreshActive(root);
        }

        // A prefab made by the host: kept out of the scene, its scripts never run.
        public static GameObject MakePrefab(GameObject go)
        {
            RemoveRoot(go);
            MarkPrefab(go);
            return go;
        }

        static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            foreach (Transform child in go.transform) MarkPrefab(child.gameObject);
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frameTime) Frame();
        }

        /// <summary>
        /// FixedUpdate and Physics2D.Step run exactly once per frame here, unlike Unity, which runs
        /// them zero or more times a frame at Time.fixedDeltaTime. LateUpdate is never called here,
        /// unlike Unity, which calls it each frame after Update and the coroutines.
        /// </summary>
        public static void Frame()
        {
            inFrame = true;
            frameCount++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            StartPending();
            foreach (var b in Live()) Call(b, "FixedUpdate");
            Physics2D.Step();
            foreach (var b in Live()) Call(b, "Update");
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (frameCount >= c.resumeFrame && Time.time >= c.resumeTime - 1e-5f) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var inv in invocations.ToArray())
            {
                if (inv.owner.destroyed) { invocations.Remove(inv); continue; }
                if (Time.time < inv.due - 1e-5f) continue;
                if (inv.repeat < 0) invocations.Remove(inv);
                else inv.due += Math.Max(inv.repeat, frameTime);
                Call(inv.owner, inv.method);
            }
            guiLabels.Clear();
            foreach (var b in Live()) Call(b, "OnGUI");
            ProcessDestroyQueue();
            if (pendingScene != null) LoadScene(pendingScene);
            inFrame = false;
        }

        public static void Quit()
        {
            foreach (var b in Live()) Call(b, "OnApplicationQuit");
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return behaviours.ToArray().Where(b => !b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy);
        }

        static void StartPending()
        {
            while (true)
            {
                var pending = behaviours.Where(b => !b.started && b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy).ToArray();
                if (pending.Length == 0) return;
                foreach (var b in pending)
                {
                    if (b.started || b.destroyed) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (!loading && b.gameObject.activeInHierarchy) Activate(b);
            }
        }

        static void Activate(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (!b.destroyed && b.enabled) Call(b, "OnEnable");
        }

        // Runs Awake/OnEnable or OnDisable where an object's activity in the hierarchy changed.
        internal static void RefreshActive(GameObject go)
        {
            if (loading || go.isPrefab) return;
            bool now = go.activeInHierarchy;
            if (now != go.wasActive)
            {
                go.wasActive = now;
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.destroyed) continue;
                    if (now) Activate(b);
                    else if (b.awoken && b.enabled) Call(b, "OnDisable");
                }
                if (!now) coroutines.ForEach(c => { if (c.owner.owner == go) c.done = true; });
            }
            foreach (Transform child in go.transform) RefreshActive(child.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    if (go.activeInHierarchy) { go.activeSelfFlag = false; RefreshActive(go); }
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    else RemoveRoot(go);
                    MarkDestroyed(go);
                }
                else if (obj is Component c)
                {
                    if (c is MonoBehaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                    c.destroyed = true;
                    c.owner.components.Remove(c);
                }
                else obj.destroyed = true;
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // The active objects of the scene, depth first.
        public static IEnumerable<GameObject> ActiveObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                if (!go.activeInHierarchy) continue;
                yield return go;
                for (int i = go.transform.childCount - 1; i >= 0; i--) stack.Push(go.transform.GetChild(i).gameObject);
            }
        }

        internal static GameObject Find(string name) { return ActiveObjects().FirstOrDefault(go => go.name == name); }

        // Copies the whole hierarchy; fields that point inside it point at the copies.
        internal static GameObject Instantiate(GameObject original, Vector3 position)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try
            {
                copy = Copy(original, map);
                copy.name = original.name + "(Clone)";
                copy.transform.localPosition = position;
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            finally { loading = wasLoading; }
            RefreshActive(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.activeSelfFlag = original.activeSelfFlag;
            var from = (RectTransform)original.transform;
            var to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            to.anchoredPosition = from.anchoredPosition;
            map[original] = copy;
            map[from] = to;
            foreach (var c in original.components)
                if (!(c is Transform) && !c.destroyed) map[c] = copy.AddComponent(c.GetType());
            foreach (var child in from.children)
                Copy(child.gameObject, map).transform.SetParent(to, false);
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            // Every field of a type from this engine's assembly counts as serialized, private ones
            // too, unlike Unity, which serializes a private field only if it carries
            // SerializeField. Instantiate and FillSerializedFields therefore handle such private
            // fields as well.
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == typeof(Engine).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        if (!f.IsInitOnly && !f.IsNotSerialized) yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value == null || depth > 4) return value;
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsClass && type.Assembly != typeof(object).Assembly && type.IsSerializable)
            {
                var copy = Activator.CreateInstance(type, true);
                foreach (var f in SerializedFields(type)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }

        // Unity's serializer never leaves a serialized string, list or [Serializable] object null.
        internal static void FillSerializedFields(object target, int depth)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                var type = f.FieldType;
                if (typeof(Object).IsAssignableFrom(type) || type.IsPrimitive || type.IsEnum) continue;
                object value = f.GetValue(target);
                if (type == typeof(string)) { if (value == null) f.SetValue(target, ""); }
                else if (type.IsArray) { if (value == null) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0)); }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) { if (value == null) f.SetValue(target, Activator.CreateInstance(type)); }
                else if (depth < 4 && type.IsDefined(typeof(SerializableAttribute), false) && (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null))
                {
                    value = value ?? Activator.CreateInstance(type);
                    FillSerializedFields(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        // Calls a method by name as Unity's messages do, private ones too; null if there is none.
        public static object Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = b.GetType(); method == null && t != null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return null;
            try { return method.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return null;
        }

        static void Report(Exception e)
        {
            exceptions.Add(e);
            onException?.Invoke(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            if (routine == null) return c;
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e) { c.done = true; Report(e); return; }
            // A press between frames is in the coming frame's Update, as Unity's buttons are.
            c.resumeFrame = frameCount + (inFrame ? 1 : 2);
            // Any yielded value other than WaitForSeconds, including a Coroutine from a nested
            // StartCoroutine, only waits for the next frame here. Unity instead holds the caller
            // until a yielded Coroutine has finished.
            c.resumeTime = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (var c in coroutines)
                if (c.owner == owner && c.methodName == methodName) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }
    }
}
