// Stand-in for the engine's runtime: the object registry, messages, coroutines, Invoke, Destroy,
// Instantiate, scene loading and the frame loop. The host (example/) registers the scenes and
// drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class EngineHost
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
        static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        static readonly List<Tuple<string, Action>> scenes = new List<Tuple<string, Action>>();
        static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> methodCache = new Dictionary<Tuple<Type, string>, MethodInfo[]>();
        static bool loading;
        static AsyncOperation pendingLoad;

        internal static int prefabDepth;
        internal static int frame;

        /// <summary>Seconds of unscaled time that one frame stands for.</summary>
        public const float FrameTime = 0.02f;

        /// <summary>True once Application.Quit has run; the host's loop ends.</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>Forgets every object, scene and timer, for a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in live)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            live.Clear(); destroys.Clear(); invokes.Clear(); scenes.Clear();
            loading = false; pendingLoad = null; prefabDepth = 0; frame = 0; HasQuit = false;
            Time.Reset();
            Input.Clear();
            PlayerPrefs.Reload();
            Application.loadedLevelName = "";
        }

        /// <summary>Registers a scene in build order: its name and the builder that makes its objects.</summary>
        public static void RegisterScene(string name, Action builder) { scenes.Add(Tuple.Create(name, builder)); }

        /// <summary>Builds objects with the builder as prefabs: outside the scene, never found or updated.</summary>
        public static T Prefab<T>(Func<T> builder)
        {
            prefabDepth++;
            try { return builder(); } finally { prefabDepth--; }
        }

        internal static void Register(GameObject go) { live.Add(go); }
        internal static IEnumerable<GameObject> Live() { return live.Where(go => !go.destroyed).ToArray(); }

        internal static bool IsRunning(GameObject go) { return !go.isPrefab && !loading && !go.destroyed; }

        internal static void ComponentAdded(Component c)
        {
            if (IsRunning(c.gameObject) && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (!c.enabledCalled && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy && !c.destroyed)
            {
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Call(c, "OnDisable");
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                foreach (GameObject inner in Tree(child.gameObject)) yield return inner;
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (!IsRunning(go) || wasActive == go.activeInHierarchy) return;
            if (go.activeInHierarchy) Activate(go);
            else
                foreach (GameObject inner in Tree(go))
                    foreach (Component c in inner.components.ToArray())
                    {
                        Sleep(c);
                        if (c is MonoBehaviour m) m.coroutines.Clear();
                    }
        }

        static void Activate(GameObject go)
        {
            foreach (GameObject inner in Tree(go))
                if (inner.activeInHierarchy)
                    foreach (Component c in inner.components.ToArray()) Wake(c);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!IsRunning(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else Sleep(b);
        }

        // ---- messages

        static MethodInfo[] Methods(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            if (!methodCache.TryGetValue(key, out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
                methodCache[key] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Calls the named method on the component; a method with no parameter takes a call with a value too.</summary>
        internal static bool Call(Component c, string name, object value = null, bool withValue = false)
        {
            MethodInfo[] methods = Methods(c.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo method = withValue ? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && Fits(m, value)) : null;
            method = method ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0) ?? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].IsOptional);
            if (method == null) method = methods[0];
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? new object[0]
                : new[] { withValue ? Convert(value, parameters[0].ParameterType) : parameters[0].HasDefaultValue ? parameters[0].DefaultValue
                    : parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null };
            object result;
            // As in the engine, an exception in a script is logged and the frame goes on.
            try { result = method.Invoke(c, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return true;
            }
            if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            return true;
        }

        static bool Fits(MethodInfo m, object value)
        {
            Type p = m.GetParameters()[0].ParameterType;
            return value == null ? !p.IsValueType : p.IsInstanceOfType(value) || value is string || value is IConvertible;
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal static bool Deliver(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed)
                    received |= Call(c, name, value, value != null);
            return received;
        }

        /// <summary>What a UI button or an animation event does: sends the method (with its argument) to the active object at the path.</summary>
        public static bool Send(string path, string method, string argument)
        {
            GameObject go = GameObject.Find(path);
            if (!go)
            {
                Debug.LogError("No active object at " + path);
                return false;
            }
            go.SendMessage(method, argument, SendMessageOptions.RequireReceiver);
            return true;
        }

        /// <summary>The physics reports a collision: each object gets OnCollisionEnter with the other.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            Deliver(a, "OnCollisionEnter", new Collision(b));
            Deliver(b, "OnCollisionEnter", new Collision(a));
        }

        static void SendToAll(string name, object value)
        {
            foreach (GameObject go in Live()) if (go.activeInHierarchy) Deliver(go, name, value);
        }

        public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }

        internal static void Quit()
        {
            SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
            HasQuit = true;
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitingOn is Coroutine inner) return inner.done;
            if (co.waitingOn is WWW www) return www.isDone;
            if (co.waitingOn is AsyncOperation op) return op.isDone;
            if (co.waitingOn is WaitForSeconds) return Time.time >= co.resumeAt;
            return frame > co.resumeFrame;
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    co.stack.Clear();
                    break;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                co.waitingOn = current;
                co.resumeFrame = frame;
                if (current is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                return;
            }
            co.done = true;
            co.owner.coroutines.Remove(co);
        }

        internal static void ScheduleInvoke(MonoBehaviour owner, string name, float time)
        {
            invokes.Add(Tuple.Create(owner, name, Time.time + time));
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!obj) return;
            destroys.Add(Tuple.Create(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.isPrefab) return;
                foreach (GameObject inner in Tree(go).ToArray())
                {
                    foreach (Component c in inner.components.ToArray())
                    {
                        Sleep(c);
                        if (c.awoken) Call(c, "OnDestroy");
                        c.destroyed = true;
                        if (c is MonoBehaviour m) m.coroutines.Clear();
                    }
                    inner.destroyed = true;
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                live.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c)
            {
                Sleep(c);
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void RunDestroys()
        {
            foreach (var due in destroys.Where(d => d.Item2 <= Time.time).ToArray())
            {
                destroys.Remove(due);
                DestroyNow(due.Item1);
            }
        }

        // ---- Instantiate

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (IsRunning(copy) && copy.activeInHierarchy) Activate(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, self = source.self };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform r)
            {
                ((RectTransform)go.transform).offsetMin = r.offsetMin;
                ((RectTransform)go.transform).offsetMax = r.offsetMax;
            }
            if (parent != null)
            {
                go.transform.parentTransform = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    // Public fields are copied even when marked NonSerialized, whereas Unity's
                    // Instantiate copies only serialized fields and leaves the clone's others at
                    // their initial values.
                    if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && t.Assembly != typeof(Object).Assembly)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object) return map.TryGetValue(value, out object mapped) ? mapped : value;
            if (value is Array array && !(value is string))
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            Type type = value.GetType();
            // Only a Serializable class declared outside any namespace is copied in depth; a
            // List<T> or any other namespaced object is shared by original and clone, whereas
            // Unity gives the clone its own copy of a serialized list or class.
            if (type.IsClass && type.IsSerializable && !(value is string) && !(value is Delegate) && type.Namespace == null)
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        // ---- scenes and frames

        static int SceneIndex(string name) { return scenes.FindIndex(s => s.Item1 == name); }

        internal static void LoadLevel(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingLoad = new AsyncOperation { sceneIndex = index, progress = 0.9f };
        }

        internal static void LoadLevel(string name)
        {
            if (SceneIndex(name) < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            else LoadLevel(SceneIndex(name));
        }

        internal static AsyncOperation LoadLevelAsync(string name)
        {
            int index = SceneIndex(name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            return pendingLoad = new AsyncOperation { sceneIndex = index };
        }

        /// <summary>Loads a scene now: every object not kept is destroyed, the scene is built and woken.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in Live().Where(g => g.transform.parent == null && !g.kept)) DestroyNow(go);
            destroys.RemoveAll(d => !d.Item1);
            int before = live.Count;
            loading = true;
            try { scenes[index].Item2(); } finally { loading = false; }
            Application.loadedLevelName = scenes[index].Item1;
            Time.LevelLoaded();
            foreach (GameObject go in live.Skip(before).Where(g => g.transform.parent == null).ToArray())
                if (go.activeInHierarchy && !go.destroyed) Activate(go);
            foreach (var due in destroys.Where(d => d.Item2 <= Time.time).ToArray())
            {
                destroys.Remove(due);
                DestroyNow(due.Item1);
            }
        }

        static IEnumerable<Component> Running()
        {
            foreach (GameObject go in Live())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (!c.destroyed && (!(c is Behaviour b) || b.enabled)) yield return c;
        }

        /// <summary>One frame: Start, the fixed step, Update, coroutines and Invokes, destroys, then a pending scene load.</summary>
        public static void Frame()
        {
            frame++;
            Time.Advance(FrameTime);
            foreach (Component c in Running().ToArray())
                if (!c.started && !c.destroyed)
                {
                    c.started = true;
                    Call(c, "Start");
                }
            // One fixed step runs each frame, while Unity runs as many as the elapsed time needs,
            // which can be none or several in a frame; both skip it while timeScale is 0.
            if (Time.timeScale > 0)
                foreach (Component c in Running().ToArray())
                    if (c.started && !c.destroyed) Call(c, "FixedUpdate");
            foreach (Component c in Running().ToArray())
                if (c.started && !c.destroyed) Call(c, "Update");
            foreach (GameObject go in Live().Where(g => g.activeInHierarchy))
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour m)
                        foreach (Coroutine co in m.coroutines.ToArray())
                            if (m.coroutines.Contains(co) && !m.destroyed && Ready(co)) Step(co);
            foreach (var due in invokes.Where(i => i.Item3 <= Time.time).ToArray())
            {
                invokes.Remove(due);
                if (due.Item1) Call(due.Item1, due.Item2);
            }
            Input.Clear();
            RunDestroys();
            if (pendingLoad != null)
            {
                // Progress climbs 0.3 a frame and the scene loads on reaching 0.9. LoadLevelAsync
                // starts at 0 and loads at the end of its third frame (0.3, 0.6, 0.9). LoadLevel
                // starts at 0.9 and loads at the end of the first Frame to reach this step.
                // Unity's asynchronous progress instead follows the real loading work.
                pendingLoad.progress = Math.Min(0.9f, pendingLoad.progress + 0.3f);
                if (pendingLoad.progress >= 0.9f)
                {
                    AsyncOperation op = pendingLoad;
                    pendingLoad = null;
                    LoadScene(op.sceneIndex);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        /// <summary>Lets the given unscaled seconds pass, a frame at a time.</summary>
        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Ceiling(seconds / FrameTime) && !HasQuit; i++) Frame();
        }
    }
}
