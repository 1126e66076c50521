// Stand-in for Unity's engine API: the object registry and the MonoBehaviour lifecycle, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Keeps static lists of registered game objects, ordered root objects per scene, and
    /// behaviours, and runs the behaviour lifecycle through reflection. Activity and enabled
    /// changes flow through RefreshActive and RefreshEnabled into ActivateComponent, which calls
    /// Awake once and then OnEnable, and DeactivateComponent, which calls OnDisable and can stop
    /// coroutines. Destroying an object first deactivates its whole subtree, then calls OnDestroy
    /// on awoken behaviours, or on those marked with the always-notified interface, before marking
    /// them destroyed and dropping them from the lists. Lookups by type, name or slash path skip
    /// destroyed objects and asset hierarchies. Method and type lookups are cached by name, and
    /// Clear resets the shared state after marking each registered object and its components
    /// destroyed.
    /// </summary>
    internal static class World
    {
        internal const string DontDestroySceneName = "DontDestroyOnLoad";
        internal static string ActiveSceneName = "";
        internal static readonly List<string> LoadedScenes = new List<string>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static void Clear()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); roots.Clear(); Behaviours.Clear();
            ActiveSceneName = ""; LoadedScenes.Clear();
        }

        internal static void Register(GameObject go) { objects.Add(go); roots.Add(go); }
        internal static void RegisterBehaviour(MonoBehaviour mb) => Behaviours.Add(mb);
        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed && !g.transform.root.gameObject.isAsset).ToArray();
        internal static IEnumerable<GameObject> Roots() => roots.Where(g => !g.destroyed && !g.isAsset).ToArray();
        internal static void RootChanged(GameObject go, bool isRoot)
        {
            if (isRoot) { if (!roots.Contains(go)) roots.Add(go); }
            else roots.Remove(go);
        }
        internal static int RootIndex(GameObject go) => roots.Where(r => r.sceneName == go.sceneName).ToList().IndexOf(go);
        internal static void SetRootIndex(GameObject go, int index)
        {
            var same = roots.Where(r => r.sceneName == go.sceneName && r != go).ToList();
            roots.Remove(go);
            index = Math.Max(0, Math.Min(index, same.Count));
            int at = index < same.Count ? roots.IndexOf(same[index]) : (same.Count > 0 ? roots.IndexOf(same[same.Count - 1]) + 1 : roots.Count);
            roots.Insert(at, go);
        }
        internal static void SetSceneRecursive(GameObject go, string scene)
        {
            go.sceneName = scene;
            foreach (var c in go.transform.children) SetSceneRecursive(c.gameObject, scene);
        }
        internal static void MoveToScene(GameObject root, string scene) => SetSceneRecursive(root, scene);

        // ---- lifecycle ----
        internal static void RefreshActive(GameObject go)
        {
            if (go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now != go.activeInHierarchyCache)
            {
                go.activeInHierarchyCache = now;
                foreach (var c in go.components.ToArray())
                {
                    if (c.destroyed || !(c is MonoBehaviour mb)) continue;
                    if (now) ActivateComponent(mb);
                    else DeactivateComponent(mb, true);
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (!child.gameObject.destroyed) RefreshActive(child.gameObject);
        }

        internal static void ActivateComponent(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.destroyed) return;
            var go = mb.gameObject;
            if (!go.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed || !go.activeInHierarchy) return;
            }
            if (mb.enabledFlag && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void DeactivateComponent(MonoBehaviour mb, bool stopCoroutines)
        {
            if (stopCoroutines) Coroutines.StopAll(mb);
            if (mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void RefreshEnabled(Behaviour b)
        {
            if (!(b is MonoBehaviour mb)) return;
            if (b.enabledFlag) ActivateComponent(mb);
            else DeactivateComponent(mb, false);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform t) DestroyGameObject(t.gameObject);
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) DeactivateComponent(mb, true);
            go.transform.parentRef?.children.Remove(go.transform);
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && (mb.awoken || mb is UniRx.Triggers.IAlwaysDestroyNotified) && !mb.destroyed) Call(mb, "OnDestroy");
                    c.destroyed = true;
                    if (c is MonoBehaviour m2) Behaviours.Remove(m2);
                }
                objects.Remove(g);
                roots.Remove(g);
            }
        }
        static void Collect(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (var c in g.transform.children.ToArray()) Collect(c.gameObject, into);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                DeactivateComponent(mb, true);
                if (mb.awoken || mb is UniRx.Triggers.IAlwaysDestroyNotified) Call(mb, "OnDestroy");
                Behaviours.Remove(mb);
            }
            c.destroyed = true;
            c.gameObject?.components.Remove(c);
        }

        // ---- finding ----
        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
            {
                foreach (var g in LiveObjects()) if (includeInactive || g.activeInHierarchy) yield return g;
                yield break;
            }
            if (!typeof(Component).IsAssignableFrom(type) && !type.IsInterface) yield break;
            foreach (var g in LiveObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null) return null;
            if (name.Contains('/'))
            {
                var path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? "" : path.Substring(slash + 1);
                var starts = name.StartsWith("/") ? Roots() : LiveObjects();
                foreach (var r in starts)
                {
                    if (r.name != first) continue;
                    var t = rest.Length == 0 ? r.transform : r.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var r in Roots())
            {
                var f = FindInTree(r, name);
                if (f != null) return f;
            }
            return null;
        }
        static GameObject FindInTree(GameObject g, string name)
        {
            if (!g.activeInHierarchy) return null;
            if (g.name == name) return g;
            foreach (var c in g.transform.children.ToArray())
            {
                var f = FindInTree(c.gameObject, name);
                if (f != null) return f;
            }
            return null;
        }

        // ---- reflection helpers ----
        internal static object CreateComponentInstance(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(type); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return RuntimeHelpers.GetUninitializedObject(type); }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methodCache)
            {
                if (methodCache.TryGetValue((type, name), out var m)) return m;
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
                    if (m != null) break;
                }
                methodCache[(type, name)] = m;
                return m;
            }
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                var r = m.Invoke(mb, null);
                if (r is IEnumerator e && mb.gameObject != null && mb.gameObject.activeInHierarchy && !mb.destroyed) Coroutines.Start(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
        }

        internal static object InvokeByName(object target, string name, object arg, bool silent = false)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            try
            {
                var r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.isActiveAndEnabled) Coroutines.Start(mb, e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); return null; }
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (typeCache)
            {
                if (typeCache.TryGetValue(name, out var t) && t != null) return t;
                var asms = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var a in asms) { t = a.GetType(name, false); if (t != null) break; }
                if (t == null)
                    foreach (var a in asms)
                    {
                        Type[] types;
                        try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                        t = types.FirstOrDefault(x => x.Name == name || x.FullName == name);
                        if (t != null) break;
                    }
                typeCache[name] = t;
                return t;
            }
        }
    }
}
