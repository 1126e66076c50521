// Stand-in for Unity's engine API: blank placeholders for engine data (prefabs, scene objects, assets) and Instantiate's cloning, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialized
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        static readonly Dictionary<Type, FieldInfo[]> cloneCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Type[] bases = { typeof(object), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform) };
        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;

        // Unity's serialized fields of the game's types: public or [SerializeField], not static, not readonly, not [NonSerialized].
        internal static FieldInfo[] Fields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                foreach (var t in Chain(type))
                {
                    if (IsEngine(t) && typeof(Object).IsAssignableFrom(t)) continue;
                    foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsSerialized(fi)) list.Add(fi);
                }
                f = list.ToArray();
                cache[type] = f;
                return f;
            }
        }

        // What Instantiate copies: the serialized fields, and the state of the stand-in's own component types.
        internal static FieldInfo[] CloneFields(Type type)
        {
            lock (cloneCache)
            {
                if (cloneCache.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                foreach (var t in Chain(type))
                    foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsEngine(t) && typeof(Object).IsAssignableFrom(t))
                        {
                            if (!fi.IsStatic && !fi.IsInitOnly && !fi.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(fi.FieldType)) list.Add(fi);
                        }
                        else if (IsSerialized(fi)) list.Add(fi);
                    }
                f = list.ToArray();
                cloneCache[type] = f;
                return f;
            }
        }

        static IEnumerable<Type> Chain(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && Array.IndexOf(bases, t) < 0; t = t.BaseType) chain.Insert(0, t);
            return chain;
        }

        internal static bool IsSerialized(FieldInfo fi)
        {
            if (fi.IsStatic || fi.IsInitOnly || fi.IsLiteral || fi.IsNotSerialized) return false;
            if (fi.Name.Contains("<")) return false;
            if (!fi.IsPublic && !fi.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(fi.FieldType);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsGenericTypeDefinition) return false;
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."))) return false;
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.IsValueType || t.IsClass);
        }
        static bool IsElementType(Type e) => !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(e);

        internal static bool IsPlainClass(Type t) =>
            t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && !t.IsAbstract
            && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        // A [Serializable] struct of the game's own, which Unity serializes field by field like a plain class.
        internal static bool IsPlainStruct(Type t) =>
            t.IsValueType && !t.IsPrimitive && !t.IsEnum && !IsEngine(t) && t.IsDefined(typeof(SerializableAttribute), false);
    }

    public static class Placeholders
    {
        internal const int MaxDepth = 6;
        internal const int BlankArtCount = 16;
        // Serialized fields that the scenes and prefabs leave empty ("Namespace.Type.field"), from the player's data.
        public static readonly HashSet<string> LeftEmpty = new HashSet<string>();
        // The keys of serialized tables that are not keyed by an enum ("Namespace.Type" -> keys), from the player's data.
        public static readonly Dictionary<string, string[]> TableKeys = new Dictionary<string, string[]>();
        // Values that the prefabs give plain serialized fields ("Namespace.Type.field" -> value), from the player's data.
        public static readonly Dictionary<string, string> FieldValues = new Dictionary<string, string>();

        // Gives every null serialized field of a component what a prefab or scene would have given it.
        internal static void Fill(Component c, int depth)
        {
            try { FillObject(c, c.GetType(), c.transform, depth, 0); }
            catch (Exception e) { Debug.LogWarning("placeholder fill failed for " + c.GetType().Name + ": " + e.Message); }
        }

        static void FillObject(object target, Type type, Transform owner, int depth, int nest)
        {
            foreach (var f in Serialized.Fields(type))
            {
                var ft = f.FieldType;
                var key = f.DeclaringType.FullName + "." + f.Name;
                if (LeftEmpty.Contains(key)) continue;
                if (Given(key, owner, out var given))
                {
                    if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(target, Relative(owner, given, ft));
                    else f.SetValue(target, ft.IsEnum ? Enum.Parse(ft, given) : Convert.ChangeType(given, ft));
                    continue;
                }
                object value = f.GetValue(target);
                if (ft == typeof(string)) { if (value == null) f.SetValue(target, ""); continue; }
                if (ft.IsArray)
                {
                    var et = ft.GetElementType();
                    // Art that the code picks by index (sprite tables and the like): a few blank assets.
                    if (value == null || ((Array)value).Length == 0)
                    {
                        var isArt = typeof(Object).IsAssignableFrom(et) && et != typeof(GameObject) && !typeof(Component).IsAssignableFrom(et) && !et.IsAbstract;
                        var array = Array.CreateInstance(et, isArt ? BlankArtCount : 0);
                        for (int i = 0; i < array.Length; i++) array.SetValue(MakeAsset(et, f.Name + "_" + i), i);
                        f.SetValue(target, array);
                    }
                    continue;
                }
                if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    if (value == null) f.SetValue(target, value = Activator.CreateInstance(ft));
                    var list = (IList)value;
                    if (list.Count == 0) foreach (var entry in KeyedEntries(type, ft.GetGenericArguments()[0], owner, depth, nest)) list.Add(entry);
                    continue;
                }
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (value is Object o && !o.destroyed) continue;
                    // A field named as a prefab (xxxPref, xxxPrefab) refers to an asset, not to a live object of the scene.
                    var made = IsPrefabField(f.Name) && (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                        ? MakeAsset(ft, f.Name, depth + 1) : Make(ft, f.Name, owner, depth);
                    if (made != null) f.SetValue(target, made);
                    continue;
                }
                if ((Serialized.IsPlainClass(ft) || Serialized.IsPlainStruct(ft)) && nest < 4)
                {
                    if (value == null)
                    {
                        if (ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) continue;
                        try { value = Activator.CreateInstance(ft, true); } catch { continue; }
                        f.SetValue(target, value);
                    }
                    FillObject(value, ft, owner, depth, nest + 1);
                    // A struct is filled in its boxed copy, which goes back into the field.
                    if (ft.IsValueType) f.SetValue(target, value);
                }
            }
        }

        // The value given for a field: the one for the objects at a place ("Type.field@parent/name", the end of their
        // path, a copy counting as its original) before the one for every object.
        static bool Given(string key, Transform owner, out string value)
        {
            string path = null;
            foreach (var pair in FieldValues)
            {
                if (owner == null || !pair.Key.StartsWith(key + "@")) continue;
                path = path ?? "/" + PlaceOf(owner);
                if (path.EndsWith("/" + pair.Key.Substring(key.Length + 1))) { value = pair.Value; return true; }
            }
            return FieldValues.TryGetValue(key, out value);
        }

        static string PlaceOf(Transform t)
        {
            if (t == null) return "";
            var g = t.gameObject;
            return g.original != null ? PlaceOf(g.original.transform) : PlaceOf(t.parent) + "/" + g.name;
        }

        // A field that refers to another object of the scene: its path from the field's own object ("..": the parent).
        static Object Relative(Transform owner, string path, Type type)
        {
            var t = owner;
            foreach (var part in path.Split('/')) t = t == null ? null : part == ".." ? t.parent : t.Find(part);
            if (t == null) return null;
            return type == typeof(GameObject) ? t.gameObject : typeof(Transform).IsAssignableFrom(type) ? t : t.GetComponent(type);
        }

        // A serialized table of pairs keyed by an enum (the first field) gets one pair for each enum value,
        // its other fields blank objects named after the key; other tables get the keys that the player's data lists.
        static IEnumerable<object> KeyedEntries(Type table, Type e, Transform owner, int depth, int nest)
        {
            if (!(Serialized.IsPlainClass(e) || Serialized.IsPlainStruct(e)) || !e.IsDefined(typeof(SerializableAttribute), false) || nest >= 4) yield break;
            var fields = Serialized.Fields(e);
            if (fields.Length < 2) yield break;
            var keyType = fields[0].FieldType;
            // Entries whose first field is an object (a list of tabs and the like) have no key: the listed words name them.
            var named = typeof(Object).IsAssignableFrom(keyType);
            IEnumerable keys = keyType.IsEnum ? Enum.GetValues(keyType)
                : TableKeys.TryGetValue(table.FullName, out var listed) ? (named ? listed : listed.Select(k => Convert.ChangeType(k, keyType))) : null;
            if (keys == null) yield break;
            foreach (var key in keys)
            {
                var entry = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(e);
                if (!named) fields[0].SetValue(entry, key);
                foreach (var f in named ? fields : fields.Skip(1))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType)) f.SetValue(entry, Make(f.FieldType, key.ToString(), owner, depth));
                    // A plain serializable value is never null in Unity: made and filled, its objects under one named after the key.
                    else if (Serialized.IsPlainClass(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null && Make(typeof(GameObject), key.ToString(), owner, depth) is GameObject holder)
                    {
                        var value = Activator.CreateInstance(f.FieldType);
                        f.SetValue(entry, value);
                        FillObject(value, f.FieldType, holder.transform, depth + 1, nest + 1);
                    }
                }
                yield return entry;
            }
        }

        static bool IsPrefabField(string name) => System.Text.RegularExpressions.Regex.IsMatch(name, "Pr[ae]f(ab)?s?$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        // A blank object for a field or a load: a child GameObject for components, a blank asset otherwise.
        internal static Object Make(Type type, string name, Transform owner, int depth)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (depth >= MaxDepth || owner == null) return null;
                if (type != typeof(GameObject) && (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters))
                {
                    var concrete = ConcreteFor(type);
                    if (concrete == null) return null;
                    type = concrete;
                }
                // A prefab's reference to a component of its own object or of a parent (a view's controller) is that component.
                for (var t = type.Assembly == typeof(Object).Assembly ? null : owner; t != null; t = t.parentRef)
                {
                    var found = t.gameObject.components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
                    if (found != null) return found;
                }
                var go = new GameObject(name);
                go.placeholderDepth = depth + 1;
                go.blank = true;
                go.transform.SetParent(owner, false);
                if (type == typeof(GameObject)) return go;
                var comp = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                return comp;
            }
            return MakeAsset(type, name);
        }

        internal static Type ConcreteFor(Type t)
        {
            if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            if (t == typeof(Renderer)) return typeof(SpriteRenderer);
            if (t == typeof(Collider)) return typeof(BoxCollider);
            if (t == typeof(UI.Graphic) || t == typeof(UI.MaskableGraphic)) return typeof(UI.Image);
            if (t == typeof(UI.Selectable)) return typeof(UI.Button);
            return null;
        }

        internal static Object MakeAsset(Type type, string name, int depth = 0)
        {
            if (depth >= MaxDepth && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))) return null;
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                if (type == typeof(Object)) type = typeof(GameObject);
                else if (type == typeof(Texture)) type = typeof(Texture2D);
                else return null;
            }
            if (type == typeof(GameObject)) return PrefabRoot(name, depth);
            if (typeof(Component).IsAssignableFrom(type)) { var g = PrefabRoot(name, depth); return typeof(Transform).IsAssignableFrom(type) ? g.transform : g.AddComponent(type); }
            Object o;
            if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
            else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            else o = (Object)World.CreateComponentInstance(type);
            o.name = name ?? "";
            return o;
        }

        // Prefabs kept by Resources.Load and the like: blank, inactive roots that are never part of a scene's life.
        internal static GameObject PrefabRoot(string name, int depth = 0)
        {
            var g = new GameObject(name) { placeholderDepth = depth };
            g.isAsset = true;
            g.blank = true;
            g.activeInHierarchyCache = false;
            World.RootChanged(g, false);
            return g;
        }
    }

    internal static class Cloner
    {
        internal static GameObject CloneGameObject(GameObject original, Transform parent, bool worldStays, Dictionary<Object, Object> map = null)
        {
            map = map ?? new Dictionary<Object, Object>();
            var copy = Shell(original, map);
            copy.name = original.name + "(Clone)";
            copy.original = original;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
                if (worldStays)
                {
                    copy.transform.position = original.transform.position;
                    copy.transform.rotation = original.transform.rotation;
                }
            }
            // A copy is a prefab instance of its own: its blank parts are filled counting from the copy, not from where its original sits.
            foreach (var pair in map.ToArray())
                if (pair.Value is GameObject made) made.placeholderDepth -= original.placeholderDepth;
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            foreach (var pair in map.ToArray())
                if (pair.Value is Component dst && !(dst is Transform)) Placeholders.Fill(dst, ((Component)pair.Value).gameObject.placeholderDepth);
            copy.activeSelfFlag = original.activeSelfFlag;
            MarkInactive(copy);
            World.RefreshActive(copy);
            return copy;
        }

        static void MarkInactive(GameObject g)
        {
            g.activeInHierarchyCache = false;
            foreach (var c in g.transform.children) MarkInactive(c.gameObject);
        }

        // Builds the hierarchy and components without any callback; fields are copied afterwards.
        static GameObject Shell(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name);
            g.activeInHierarchyCache = false;
            g.activeSelfFlag = false;
            g.layer = src.layer; g.tag = src.tag; g.placeholderDepth = src.placeholderDepth; g.blank = src.blank;
            map[src] = g;
            var st = (RectTransform)src.transform; var dt = (RectTransform)g.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.sizeDelta = st.sizeDelta; dt.pivot = st.pivot;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)World.CreateComponentInstance(c.GetType());
                nc.gameObjectRef = g;
                if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                g.components.Add(nc);
                if (nc is MonoBehaviour mb) World.RegisterBehaviour(mb);
                map[c] = nc;
            }
            foreach (var child in src.transform.children.ToArray())
            {
                if (child.gameObject.destroyed) continue;
                var cc = Shell(child.gameObject, map);
                cc.activeSelfFlag = child.gameObject.activeSelfFlag;
                cc.transform.SetParent(g.transform, false);
            }
            return g;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialized.CloneFields(src.GetType()))
            {
                var v = CopyValue(f.GetValue(src), f.FieldType, map, 0);
                if (!ReferenceEquals(v, Keep)) f.SetValue(dst, v);
            }
            if (src is IClonedByEngine ce) ce.CopyEngineState(dst);
        }

        static readonly object Keep = new object();
        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int nest)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
            if (v is Array arr)
            {
                var et = t.GetElementType();
                var na = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), et, map, nest + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = t.GetGenericArguments()[0];
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) { var x = CopyValue(item, et, map, nest + 1); nl.Add(ReferenceEquals(x, Keep) ? null : x); }
                return nl;
            }
            if (t.IsValueType && !Serialized.IsPlainStruct(t)) return v;
            if (nest > 6 || !Serialized.IsSerializableType(t)) return Keep;
            object copy;
            try { copy = World.CreateComponentInstance(t); } catch { return v; }
            foreach (var f in Serialized.CloneFields(t)) { var x = CopyValue(f.GetValue(v), f.FieldType, map, nest + 1); if (!ReferenceEquals(x, Keep)) f.SetValue(copy, x); }
            return copy;
        }
    }

    // Engine types whose state lives outside serialized fields copy it here when instantiated.
    internal interface IClonedByEngine { void CopyEngineState(Component target); }
}
