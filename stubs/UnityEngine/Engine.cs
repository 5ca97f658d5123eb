// Stand-in for Unity (UnityEngine): the player's frame loop (not a Unity API) and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The player: runs frames of fixed real length; scaled time moves by Time.timeScale.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static int frameCount { get; private set; }
        /// <summary>Exceptions thrown by the game's messages, coroutines and invokes (Unity logs them and goes on).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        class Invocation { public MonoBehaviour target; public string method; public double at; public float rate; }

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Action> posted = new List<Action>();

        /// <summary>Forgets every object and timer, and reloads PlayerPrefs from its file (a new start of the player).</summary>
        public static void Reset()
        {
            behaviours.Clear(); coroutines.Clear(); invocations.Clear(); destroyQueue.Clear(); posted.Clear(); exceptions.Clear();
            Time.Reset();
            PlayerPrefs.Load();
        }

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>A message from outside the engine (a native plugin), delivered at the start of the next frame.</summary>
        public static void Post(Action message) { posted.Add(message); }

        public static void Frame()
        {
            frameCount++;
            Time.Advance(FrameTime);
            List<Action> messages = posted.ToList();
            posted.Clear();
            foreach (Action m in messages)
            {
                try { m(); } catch (Exception e) { ReportException(e); }
            }
            runStarts();
            // Only Update is sent each frame; Unity also sends FixedUpdate and LateUpdate, which
            // this stub never calls.
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) b.SendMessage("Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.stopped && !c.done && c.Ready()) c.Step();
            coroutines.RemoveAll(c => c.stopped || c.done);
            foreach (Invocation i in invocations.ToList())
            {
                if (!invocations.Contains(i) || Time.timeAsDouble < i.at - Time.Epsilon) continue;
                if (i.rate > 0) i.at += i.rate; else invocations.Remove(i);
                i.target.SendMessage(i.method);
            }
            processDestroyQueue();
            // Changed PlayerPrefs go to the file at the end of every frame and input; Unity writes
            // them only on PlayerPrefs.Save or when the application quits.
            PlayerPrefs.Save();
        }

        /// <summary>A user's input (a click, a drag) within a frame: after the pending Starts, before the end of the frame; time does not move.</summary>
        public static void Input(Action input)
        {
            runStarts();
            try { input(); }
            finally
            {
                processDestroyQueue();
                PlayerPrefs.Save();
            }
        }

        static void runStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.awoken && !b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.SendMessage("Start");
                }
            }
        }

        internal static void ReportException(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (c.gameObject.activeInHierarchy) awake(b);
            }
        }

        static void awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            b.SendMessage("Awake");
        }

        internal static void ActiveChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (now == wasActive) return;
            foreach (GameObject o in g.Hierarchy().ToList())
            {
                if (now && !o.activeInHierarchy) continue;
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
                {
                    // Activation sends only Awake and deactivation only stops coroutines; Unity
                    // also sends OnEnable and OnDisable, which this stub never calls.
                    if (now) awake(b); else StopCoroutines(b);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            c.Step();
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner) c.stopped = true;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
        {
            invocations.Add(new Invocation { target = target, method = method, at = Time.timeAsDouble + time, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invocations.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static void DestroyAtEndOfFrame(Object obj)
        {
            if (obj) destroyQueue.Add(obj);
        }

        static void processDestroyQueue()
        {
            foreach (Object o in destroyQueue.ToList())
            {
                if (o.destroyed) continue;
                if (o is GameObject g)
                {
                    List<GameObject> all = g.Hierarchy().ToList();
                    g.transform.SetParent(null, false);
                    foreach (GameObject x in all)
                    {
                        x.destroyed = true;
                        foreach (Component c in x.components) kill(c);
                    }
                }
                else if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                    kill(c);
                }
            }
            destroyQueue.Clear();
        }

        static void kill(Component c)
        {
            // No OnDestroy is sent here; Unity calls it on each destroyed MonoBehaviour that had
            // been awoken.
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                StopCoroutines(b);
                CancelInvoke(b, null);
                behaviours.Remove(b);
            }
        }
    }

    /// <summary>Instantiate: copies the serialized fields, as Unity does, and points references inside the copied hierarchy at the copies.</summary>
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        public static T Clone<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null) return original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = cloneTree(source, null, map, true);
            foreach (KeyValuePair<object, object> pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) copyFields(c, pair.Value, map);
            root.name = source.name + "(Clone)";
            root.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject cloneTree(GameObject source, Transform parent, Dictionary<object, object> map, bool isRoot)
        {
            var g = new GameObject(source.name, !isRoot && source.activeSelf, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g.tag = source.tag;
            map[source] = g;
            map[source.transform] = g.transform;
            if (parent != null) g.transform.SetParent(parent, false);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform r) ((RectTransform)g.transform).sizeDelta = r.sizeDelta;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                cloneTree(child.gameObject, g.transform, map, false);
            return g;
        }

        static void copyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.Attributes & FieldAttributes.NotSerialized) == 0);
                    if (serialized && !f.IsInitOnly) f.SetValue(target, copyValue(f.GetValue(source), map));
                }
            }
        }

        static object copyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object clone) ? clone : o;
                case string _: return value;
                case Delegate _: return null;
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType(), true);
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(copyValue(a.GetValue(i), map), i);
                    return array;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(copyValue(item, map));
                return copy;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = Activator.CreateInstance(type, true);
                copyFields(value, copy, map);
                return copy;
            }
            // Some values are neither a generic list nor a [Serializable] class from outside the
            // core library, such as a Dictionary or an unmarked class; they are shared by
            // reference between the original and the clone. Unity does not serialize such fields,
            // so its clone keeps what its own field initializer gave.
            return value;
        }
    }
}
