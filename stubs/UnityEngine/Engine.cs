// Stand-in for the Unity engine (UnityEngine): not Unity itself. Engine is what a host calls to
// register and build scenes and to run frames; it sends the scripts' messages by name (Awake,
// OnEnable, Start, Update, LateUpdate), runs coroutines and Invoke, copies prefabs and loads scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private class Routine { public MonoBehaviour owner; public IEnumerator body; public float wakeAt; public int frame; }
        private class Call { public MonoBehaviour owner; public string method; public float at; }

        private static readonly List<GameObject> live = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Call> calls = new List<Call>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;
        private static AsyncOperation pendingOperation;
        internal static bool building;
        internal static string sceneName = "";
        private static int frame;

        /// <summary>Registers the code that builds a scene, under its build index and name.</summary>
        public static void RegisterScene(int index, string name, Action build)
        {
            sceneNames[index] = name;
            scenes[name] = build;
        }

        /// <summary>A template outside the scene: it gets no messages until copied.</summary>
        public static GameObject Prefab(string name) { return new GameObject(name, false); }

        /// <summary>Loads a scene now: what DontDestroyOnLoad did not keep goes, then the scene is built
        /// and its active objects get Awake and OnEnable.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in live.Where(g => g.transform.parentT is null && !g.kept).ToList()) Destroy(go);
            sceneName = name;
            int first = live.Count;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject go in live.Skip(first).Where(g => g.transform.parentT is null).ToList())
                if (go.active && !go.destroyed) Awaken(go);
        }

        internal static AsyncOperation LoadLater(string name)
        {
            pendingScene = name;
            return pendingOperation = new AsyncOperation();
        }

        internal static AsyncOperation LoadLater(int index) { return LoadLater(sceneNames[index]); }

        /// <summary>Runs one frame of the given length in seconds. The host's contacts step, if given,
        /// runs after the frame's Start calls and before its Update, where Unity sends triggers.</summary>
        public static void Step(float seconds, Action contacts = null)
        {
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
                pendingOperation.isDone = true;
            }
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started).ToList())
            {
                if (!Running(b)) continue;
                b.started = true;
                if (Send(b, "Start") is IEnumerator routine) StartCoroutine(b, routine);
            }
            contacts?.Invoke();
            foreach (MonoBehaviour b in behaviours) if (b.started && Running(b)) Send(b, "Update");
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r) || r.frame == frame || r.wakeAt > Time.time) continue;
                if (!Advance(r)) routines.Remove(r);
            }
            foreach (Call c in calls.Where(c => c.at <= Time.time).ToList())
            {
                calls.Remove(c);
                if (!c.owner.destroyed) Send(c.owner, c.method);
            }
            foreach (MonoBehaviour b in behaviours) if (b.started && Running(b)) Send(b, "LateUpdate");
            Input.Clear();
        }

        /// <summary>Destroys every object, kept ones too, and resets the clock: a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in live.ToList()) Destroy(go);
            routines.Clear();
            calls.Clear();
            pendingScene = null;
            sceneName = "";
            Time.time = 0;
            Time.timeScale = 1;
            Input.Clear();
        }

        public static IEnumerable<GameObject> Live() { return live.Where(g => !g.destroyed); }

        internal static void Register(GameObject go) { live.Add(go); }

        private static bool Running(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.go.live && b.go.activeInHierarchy;
        }

        /// <summary>Calls a method by name, with one argument when it takes one; null when it has none.</summary>
        internal static object Send(MonoBehaviour target, string name, object value = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[(type, name)] = method;
            }
            if (method == null) return null;
            object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed) Send(b, "OnEnable");
        }

        /// <summary>Awake (the first time) and OnEnable for the active scripts of a hierarchy.</summary>
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy || building) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Wake(b);
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        /// <summary>Coroutines stop when their object is no longer active.</summary>
        internal static void Sleep()
        {
            // No OnDisable is sent when an object goes inactive here, unlike Unity, which sends it
            // to the object's enabled scripts.
            routines.RemoveAll(r => r.owner.destroyed || !r.owner.go.activeInHierarchy);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            if (Advance(r)) routines.Add(r);
        }

        /// <summary>
        /// Only a WaitForSeconds delays a coroutine here; every other yielded value, null or not,
        /// resumes it on the next frame, while Unity gives other yield instructions their own
        /// timing.
        /// </summary>
        private static bool Advance(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.frame = frame;
            r.wakeAt = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            calls.Add(new Call { owner = owner, method = method, at = Time.time + time });
        }

        /// <summary>
        /// Destruction takes effect at once, children first, and later searches skip the object,
        /// unlike Unity, which defers Destroy to the end of the frame. OnDisable and OnDestroy are
        /// never sent here, though Unity sends both.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject);
                if (!(go.transform.parentT is null)) go.transform.parentT.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                live.Remove(go);
            }
            else ((Component)obj).go.components.Remove((Component)obj);
            obj.destroyed = true;
            routines.RemoveAll(r => r.owner.destroyed);
            calls.RemoveAll(c => c.owner.destroyed);
        }

        /// <summary>Copies a GameObject with its children and its components' serialized fields
        /// (public fields of plain values, engine objects, arrays, lists and [Serializable] classes);
        /// references into the copied hierarchy point at the copy.</summary>
        internal static GameObject Clone(GameObject original, Vector3? position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields(pair.Key, pair.Value, map);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position ?? original.transform.position;
            Awaken(copy);
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, true) { tag = original.tag, active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.children)
            {
                Transform t = CopyTree(child.gameObject, map).transform;
                t.parentT = copy.transform;
                copy.transform.children.Add(t);
            }
            return copy;
        }

        /// <summary>
        /// Copies every public field that is not readonly and whose type is serializable,
        /// [NonSerialized] ones included, and no private field. A private [SerializeField] field
        /// therefore keeps its initial value in the copy, unlike Unity's Instantiate, which skips
        /// [NonSerialized] fields and copies [SerializeField] ones.
        /// </summary>
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && Serialized(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static bool Serialized(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 && Serialized(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(type.GetGenericArguments()[0]);
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list:
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            if (value.GetType().IsValueType) return value;
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
