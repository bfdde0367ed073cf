// Stand-in for the Unity player's core loop: scenes, object lifetime, messages found by name,
// invokes and the frame. Also the host side that the start program and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke { public MonoBehaviour target; public string method; public float time, repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly HashSet<Component> awoken = new HashSet<Component>(), enabledOnes = new HashSet<Component>(), started = new HashSet<Component>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static bool building;
        static Collider2D pressed;
        internal static string pendingScene;

        public static string CurrentScene { get; private set; }

        public static List<GameObject> SceneRoots
        {
            get { return objects.Where(g => !g.destroyed && g.transform.parent == null && !g.isPrefab).ToList(); }
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void LoadScene(string name)
        {
            foreach (var root in SceneRoots.Where(g => !g.keepOnLoad)) DestroyNow(root);
            foreach (var prefab in objects.Where(g => g.isPrefab).ToList()) DestroyNow(prefab);
            CurrentScene = name;
            int first = objects.Count;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var go in objects.Skip(first).ToList())
                if (go.Live) foreach (var c in go.components.ToList()) Wake(c);
        }

        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name) { isPrefab = true };
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void Frame()
        {
            Input.NextFrame();
            // Every frame advances by exactly Time.fixedDeltaTime of unscaled time, unlike Unity,
            // which measures the real time between frames.
            Time.unscaledDeltaTime = Time.fixedDeltaTime;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            MouseEvents();
            // This runs exactly one FixedUpdate and one physics step per frame, and none while
            // timeScale is 0. Unity runs as many fixed steps as the scaled time since the last one
            // calls for.
            if (Time.timeScale > 0)
            {
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                SendToAll("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
            }
            RunStarts();
            SendToAll("Update");
            RunInvokes();
            foreach (var obj in toDestroy.ToList()) DestroyNow(obj);
            toDestroy.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        public static void Broadcast(string method, object arg = null)
        {
            foreach (var go in objects.Where(g => g.Live).ToList())
                foreach (var c in go.components.ToList()) Call(c, method, arg);
        }

        public static void Click(GameObject go)
        {
            var button = go.GetComponent<Button>();
            if (button != null)
            {
                if (button.interactable) button.onClick.Invoke();
                return;
            }
            go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
        }

        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); invokes.Clear(); toDestroy.Clear(); scenes.Clear();
            awoken.Clear(); enabledOnes.Clear(); started.Clear();
            pendingScene = null; CurrentScene = null;
            Time.time = 0; Time.timeScale = 1;
            Input.Clear();
            Physics2D.Clear();
            PlayerPrefs.Reload();
            AudioController.Reset(); Social.Reset(); Advertisements.Advertisement.Reset();
            ChartboostSDK.Chartboost.Reset(); AdColony.Reset(); Vungle.Reset();
            LocalNotifications.Scheduled.Clear(); IAPManager.TestPurchasesSucceed = false;
        }

        /// <summary>OnMouseDown on the collider under a new touch; OnMouseUpAsButton when it is released over the same one.</summary>
        static void MouseEvents()
        {
            if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0) || Camera.main == null) return;
            Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Picks the last enabled box, by its place in the object list, whose bounds hold the
            // point. No raycast or depth order is used, as Unity does for mouse messages.
            var under = Object.FindObjectsOfType<Collider2D>().LastOrDefault(c => c.enabled && c.Min.x <= point.x && point.x <= c.Max.x && c.Min.y <= point.y && point.y <= c.Max.y);
            if (Input.GetMouseButtonDown(0))
            {
                pressed = under;
                if (under) under.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                if (under && under == pressed) under.gameObject.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
                pressed = null;
            }
        }

        static IEnumerable<Behaviour> Running()
        {
            return objects.Where(g => g.Live).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabled).ToList();
        }

        static void RunStarts()
        {
            foreach (var b in Running())
                if (started.Add(b)) Call(b, "Start");
        }

        static void SendToAll(string method)
        {
            foreach (var b in Running())
                if (b.owner.Live && b.enabled && started.Contains(b)) Call(b, method);
        }

        static void RunInvokes()
        {
            PendingInvoke due;
            while ((due = invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).FirstOrDefault()) != null)
            {
                if (due.repeat > 0) due.time += due.repeat; else invokes.Remove(due);
                if (due.target) Call(due.target, due.method);
                else invokes.Remove(due);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new PendingInvoke { target = target, method = method, time = Time.time + delay, repeat = repeat });
        }

        /// <summary>Awake once, then OnEnable when enabled: a component becoming live.</summary>
        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.owner.Live) return;
            if (awoken.Add(c)) Call(c, "Awake");
            if ((c as Behaviour)?.enabled == true && c.owner.Live && enabledOnes.Add(c)) Call(c, "OnEnable");
        }

        internal static void Sleep(Component c)
        {
            if (enabledOnes.Remove(c)) Call(c, "OnDisable");
        }

        /// <summary>Runs a change to activity or parenting, then wakes or puts to sleep what it turned on or off.</summary>
        internal static void ChangeLive(GameObject go, Action change)
        {
            var before = Subtree(go).Where(g => g.Live).ToList();
            change();
            if (building) return;
            foreach (var g in before.Where(g => !g.Live)) foreach (var c in g.components.ToList()) Sleep(c);
            foreach (var g in Subtree(go).Where(g => g.Live && !before.Contains(g)).ToList()) foreach (var c in g.components.ToList()) Wake(c);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        /// <summary>Calls a method by name on one component, private ones too, as Unity's messages do.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            if (!methods.TryGetValue((c.GetType(), name), out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = c.GetType(); t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
                methods[(c.GetType(), name)] = found = list.ToArray();
            }
            var method = found.FirstOrDefault(m => m.GetParameters().Length == 1 && arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method == null) return false;
            try
            {
                // A message method that returns IEnumerator is only called here, so none of its
                // body runs. Unity instead runs such a Start as a coroutine.
                method.Invoke(c, method.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
            return true;
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component c)
            {
                Sleep(c);
                if (awoken.Remove(c)) Call(c, "OnDestroy");
                c.destroyed = true;
                c.owner.components.Remove(c);
                return;
            }
            var go = (GameObject)obj;
            var all = Subtree(go).ToList();
            foreach (var g in all) foreach (var comp in g.components) Sleep(comp);
            foreach (var g in all)
            {
                foreach (var comp in g.components)
                {
                    if (awoken.Remove(comp)) Call(comp, "OnDestroy");
                    comp.destroyed = true;
                    started.Remove(comp);
                }
                g.destroyed = true;
                objects.Remove(g);
            }
            go.transform.parent?.children.Remove(go.transform);
            go.transform.parentRef = null;
            invokes.RemoveAll(i => !i.target);
        }

        /// <summary>Instantiate: clones the whole hierarchy with its components, remapping references that point inside it.</summary>
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation = default)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            bool wasBuilding = building;
            building = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
            }
            finally { building = wasBuilding; }
            copy.name = source.name + "(Clone)";
            var t = copy.transform;
            if (parent != null) { t.parentRef = parent; parent.children.Add(t); }
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation; }
            if (!building && copy.Live)
                foreach (var g in Subtree(copy).Where(g => g.Live).ToList()) foreach (var c in g.components.ToList()) Wake(c);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.layer = source.layer; copy.tag = source.tag; copy.activeSelfValue = source.activeSelfValue;
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentRef = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            if (value is Object) return map.TryGetValue(value, out var mapped) ? mapped : value;
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }
    }
}
