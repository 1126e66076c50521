// Stand-in for Unity's engine API (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects are tracked by World and EngineLoop rather than by a native engine. Destroy is
    /// deferred through EngineLoop.ScheduleDestroy and DestroyImmediate goes straight to
    /// World.DestroyNow, while a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal bool destroyed;
        readonly int instanceId = ++nextId;
        string objName = "";

        public string name { get => NameCore; set => NameCore = value; }
        internal virtual string NameCore { get => objName; set => objName = value ?? ""; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        protected internal virtual Object CloneObject() { var c = (Object)MemberwiseClone(); return c; }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
        public static Object Instantiate(Object original) => Instantiate(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.CloneGameObject(go, parent, instantiateInWorldSpace);
            if (original is Component comp)
            {
                var map = new Dictionary<Object, Object>();
                Cloner.CloneGameObject(comp.gameObject, parent, instantiateInWorldSpace, map);
                return map[comp];
            }
            // MemberwiseClone makes a shallow copy, so reference-typed fields stay shared with the
            // original, unlike Unity, which copies serialized fields into the new object.
            var c = original.CloneObject();
            c.destroyed = false;
            c.name = original.name + "(Clone)";
            return c;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var o = Instantiate(original, parent, false);
            Transform t = o is GameObject g ? g.transform : (o as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyObject(Object obj) => Destroy(obj);
        public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!Alive(obj)) return;
            // allowDestroyingAssets is ignored and assets are destroyed like any object, unlike
            // Unity, which refuses to destroy an asset unless it is true.
            World.DestroyNow(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Alive(go)) return;
            var root = go.transform.root.gameObject;
            World.MoveToScene(root, World.DontDestroySceneName);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)World.FindObjects(typeof(T), includeInactive).FirstOrDefault();
        public static Object FindObjectOfType(Type type) => World.FindObjects(type, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => World.FindObjects(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => World.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => World.FindObjects(type, false).ToArray();
    }

    [Flags] public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool activeInHierarchyCache;
        internal string sceneName;
        internal int placeholderDepth;
        internal bool isAsset;
        // A blank placeholder (a prefab, a scene object, or a clone of one) carries whatever component is asked of it.
        internal bool blank;
        // What Instantiate copied this object from (null for an object that is not a copy).
        internal GameObject original;
        // The serialized field ("Namespace.Type.field") that a blank placeholder was made for, if any.
        internal string placeholderField;
        // The object whose field made this blank prefab.
        internal Transform placeholderOrigin;
        Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every GameObject starts with a RectTransform as its transform, where Unity adds a
            // plain Transform.
            tr = new RectTransform();
            tr.gameObjectRef = this;
            this.components.Add(tr);
            sceneName = World.ActiveSceneName;
            World.Register(this);
            activeInHierarchyCache = true;
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => !destroyed && activeSelfFlag && (tr.parentRef == null ? !isAsset : tr.parentRef.gameObject.activeInHierarchy);
        public bool isStatic { get; set; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public SceneManagement.Scene scene => new SceneManagement.Scene(sceneName);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfFlag == value) return;
            activeSelfFlag = value;
            World.RefreshActive(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => AddComponentInternal(type, true);
        internal Component AddComponentInternal(Type type, bool fill)
        {
            if (destroyed) return null;
            if (type == typeof(Transform) || type == typeof(RectTransform)) return tr;
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("Cannot add component of type " + type);
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && !rt.IsAbstract && GetComponent(rt) == null) AddComponentInternal(rt, fill);
            var c = (Component)World.CreateComponentInstance(type);
            c.gameObjectRef = this;
            c.name = name;
            components.Add(c);
            if (fill) Placeholders.Fill(c, placeholderDepth);
            if (c is MonoBehaviour mb) World.RegisterBehaviour(mb);
            if (activeInHierarchy && c is Behaviour b) World.ActivateComponent(b);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            if (blank && !destroyed && typeof(Component).IsAssignableFrom(type))
            {
                var concrete = type.IsAbstract || type.IsInterface ? Placeholders.ConcreteFor(type) : type;
                if (concrete != null && !concrete.ContainsGenericParameters) return AddComponent(concrete);
            }
            return null;
        }
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type));
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null && !(component is Object o && !Alive(o)); }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            // What the object or a child holds; a blank object carries what is asked of it only when none holds it. As in
            // Unity, the object itself is searched even when inactive, its children only when active (or includeInactive).
            return HeldInChildren(type, includeInactive, true) ?? GetComponent(type);
        }
        Component HeldInChildren(Type type, bool includeInactive, bool self = false)
        {
            if (!self && !includeInactive && !activeInHierarchy) return null;
            var c = components.FirstOrDefault(a => !a.destroyed && type.IsInstanceOfType(a));
            if (c != null) return c;
            foreach (var child in tr.children.ToArray())
            {
                var r = child.gameObject.HeldInChildren(type, includeInactive);
                if (r != null) return r;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren<T>(typeof(T), includeInactive, list.Add);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            CollectInChildren<Component>(type, includeInactive, list.Add);
            return list.ToArray();
        }
        internal void CollectInChildren<T>(Type type, bool includeInactive, Action<T> add)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) add((T)(object)c);
            foreach (var child in tr.children.ToArray()) child.gameObject.CollectInChildren(type, includeInactive, add);
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        /// <summary>
        /// includeInactive is ignored, and GetComponentInParent also looks on inactive parents,
        /// unlike Unity, whose overload without the flag returns components only from active
        /// objects.
        /// </summary>
        public T GetComponentInParent<T>(bool includeInactive) => GetComponentInParent<T>();
        public Component GetComponentInParent(Type type)
        {
            for (var t = tr; t != null; t = t.parentRef)
            {
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        /// <summary>
        /// includeInactive is ignored, so components on inactive parents are always included.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = tr; t != null; t = t.parentRef) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        /// <summary>
        /// options is not passed on, so RequireReceiver adds no check here, while Unity logs an
        /// error when no component has the method.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
                World.InvokeByName(c, methodName, value);
        }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(methodName, parameter, options);
            foreach (var child in tr.children.ToArray()) child.gameObject.BroadcastMessage(methodName, parameter, options);
        }

        public static GameObject Find(string name) => World.FindGameObject(name);
        /// <summary>
        /// A tag that is not defined simply finds nothing here, while Unity throws for it.
        /// </summary>
        public static GameObject FindWithTag(string tag) => World.LiveObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => World.LiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        /// <summary>
        /// Only MeshFilter and MeshRenderer are added, with no mesh assigned and no collider,
        /// whereas Unity also sets the primitive's mesh and adds a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) { var g = new GameObject(type.ToString()); g.AddComponent<MeshFilter>(); g.AddComponent<MeshRenderer>(); return g; }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef?.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        internal override string NameCore { get => !ReferenceEquals(gameObjectRef, null) ? gameObjectRef.name : base.NameCore; set { if (!ReferenceEquals(gameObjectRef, null)) gameObjectRef.name = value; else base.NameCore = value; } }
        public Renderer renderer => GetComponent<Renderer>();
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
        public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);
        public Component GetComponentInChildren(Type type, bool includeInactive) => gameObject.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => gameObject.GetComponentsInChildren(includeInactive, results);
        public void GetComponentsInChildren<T>(List<T> results) => gameObject.GetComponentsInChildren(results);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => gameObject.GetComponentInParent(type);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, parameter, options);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObjectRef != null && !destroyed) World.RefreshEnabled(this);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && gameObjectRef != null && gameObjectRef.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableCalled;
        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (gameObjectRef == null || !gameObjectRef.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = World.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator;
            if (r == null) return null;
            var co = StartCoroutine(r);
            if (co != null) co.methodName = methodName;
            return co;
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine);
        public void StopCoroutine(string methodName) => Coroutines.StopByName(this, methodName);
        public void StopAllCoroutines() => Coroutines.StopAll(this);

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            var self = this;
            float due = Time.time + time;
            EngineLoop.AddTicker(() =>
            {
                if (!Alive(self)) return false;
                if (Time.time < due) return true;
                if (self.isActiveAndEnabled || repeatRate < 0) World.InvokeByName(self, methodName, null);
                if (repeatRate < 0) return false;
                due += Math.Max(repeatRate, 0.0001f);
                return true;
            }, this, methodName);
        }
        public void CancelInvoke() => EngineLoop.CancelTickers(this, null);
        public void CancelInvoke(string methodName) => EngineLoop.CancelTickers(this, methodName);
        public bool IsInvoking(string methodName) => EngineLoop.HasTicker(this, methodName);
        public bool IsInvoking() => EngineLoop.HasTicker(this, null);
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)World.CreateComponentInstance(type);
            o.name = "";
            World.InvokeByName(o, "Awake", null, true);
            World.InvokeByName(o, "OnEnable", null, true);
            return o;
        }
        public static ScriptableObject CreateInstance(string className) => CreateInstance(World.FindType(className));
        public void SetDirty() { }
    }
}
