// Stand-in for the Unity host: the scene, the frame loop with coroutines and delayed destroys, copies of
// object trees, message calls, pointer input and contacts that the host part (example, tests) sends.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public const float DeltaTime = 0.02f;
        internal static double now;
        internal static int frameCount;
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> _pendingDestroys = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        /// <summary>Runs one frame: the destroys that host input asked for since the last frame (they end that
        /// input's own frame in Unity), Start, Update, FixedUpdate, coroutines, then the due destroys.</summary>
        public static void Frame()
        {
            destroyDue();
            now += DeltaTime;
            frameCount++;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (Transform t in All())
                foreach (Component c in t.gameObject.components)
                    if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
            foreach (MonoBehaviour b in behaviours)
                if (isRunning(b) && !b.started) { b.started = true; Send(b, "Start", null); }
            foreach (MonoBehaviour b in behaviours)
                if (isRunning(b) && b.started) Send(b, "Update", null);
            // FixedUpdate runs exactly once per frame, after Update. Unity instead runs it zero or
            // more times per frame on its own fixed timestep, before Update.
            foreach (MonoBehaviour b in behaviours)
                if (isRunning(b) && b.started) Send(b, "FixedUpdate", null);
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (now >= co.wakeTime - 1e-6) Step(co);
            }
            coroutines.RemoveAll(co => co.done);
            destroyDue();
        }

        private static void destroyDue()
        {
            foreach (KeyValuePair<Object, double> d in _pendingDestroys.ToArray())
                if (now >= d.Value - 1e-6) { _pendingDestroys.Remove(d); destroyNow(d.Key); }
        }

        /// <summary>Runs the frame loop for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / DeltaTime); i++) Frame();
        }

        /// <summary>Forgets the whole scene, as a new start of the game.</summary>
        public static void Reset()
        {
            roots.Clear();
            coroutines.Clear();
            _pendingDestroys.Clear();
            PlayerPrefs.values.Clear();
            now = 0;
        }

        public static void Click(GameObject target)
        {
            PointerEventData data = new PointerEventData();
            foreach (Component c in target.components.ToArray())
                if (c is IPointerClickHandler && ((Behaviour)c).enabled) ((IPointerClickHandler)c).OnPointerClick(data);
        }

        public static void Drag(GameObject target, Vector2 delta)
        {
            PointerEventData data = new PointerEventData();
            foreach (Component c in target.components.ToArray())
                if (c is IBeginDragHandler) ((IBeginDragHandler)c).OnBeginDrag(data);
            data.delta = delta;
            foreach (Component c in target.components.ToArray())
                if (c is IDragHandler) ((IDragHandler)c).OnDrag(data);
            foreach (Component c in target.components.ToArray())
                if (c is IEndDragHandler) ((IEndDragHandler)c).OnEndDrag(data);
        }

        /// <summary>A contact of two trigger colliders: OnTriggerEnter to both objects.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            b.SendMessage("OnTriggerEnter", a.GetComponent<Collider>());
            a.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
        }

        private static bool isRunning(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static List<Transform> All()
        {
            List<Transform> result = new List<Transform>();
            foreach (Transform root in roots.ToArray()) addTree(root, result);
            return result;
        }

        private static void addTree(Transform t, List<Transform> result)
        {
            result.Add(t);
            foreach (Transform child in t.children.ToArray()) addTree(child, result);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (found != null) break;
            }
            _methods[key] = found;
            return found;
        }

        internal static void Send(Component c, string name, object value)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Step(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                co.done = true;
                return;
            }
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            // Any yielded value other than WaitForSeconds resumes the routine one frame later, and
            // that includes a nested Coroutine. Unity instead waits for a yielded Coroutine to
            // finish.
            co.wakeTime = now + (wait != null ? wait.seconds : DeltaTime);
        }

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj != null) _pendingDestroys.Add(new KeyValuePair<Object, double>(obj, now + t));
        }

        private static void destroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            Transform parent = go.transform.parent;
            if (parent != null) parent.children.Remove(go.transform);
            else roots.Remove(go.transform);
            markDestroyed(go.transform);
        }

        private static void markDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Component c in t.gameObject.components) c.destroyed = true;
            foreach (Transform child in t.children) markDestroyed(child);
        }

        internal static Object Copy(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = copyTree(source, map);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component) copyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            else roots.Add(copy.transform);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Value is MonoBehaviour) Send((Component)pair.Value, "Awake", null);
            return (Object)map[original];
        }

        private static GameObject copyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component added = (Component)Activator.CreateInstance(c.GetType());
                added.gameObject = copy;
                copy.components.Add(added);
                map[c] = added;
            }
            foreach (Transform child in source.transform.children)
                copyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static void copyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform)
            {
                to.transform.localPosition = from.transform.localPosition;
                to.transform.localRotation = from.transform.localRotation;
                to.transform.localScale = from.transform.localScale;
                return;
            }
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Non-public fields of game script types are skipped, so they keep their
                    // defaults in the copy. Unity also copies private fields that are marked
                    // SerializeField.
                    if (!f.IsPublic && t.Assembly != typeof(Engine).Assembly || f.IsInitOnly) continue;
                    object value = f.GetValue(from);
                    object mapped;
                    if (value != null && map.TryGetValue(value, out mapped)) value = mapped;
                    else if (value is Material) value = new Material((Material)value);
                    f.SetValue(to, value);
                }
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is always the fixed step of 0.02. In Unity it is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return Engine.DeltaTime; } }
    }
}
