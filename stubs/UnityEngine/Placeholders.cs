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

        // A serializable struct of the game's own, whose fields Unity serializes as a class's.
        internal static bool IsPlainStruct(Type t) =>
            t.IsValueType && !t.IsPrimitive && !t.IsEnum && !IsEngine(t) && !(t.Namespace ?? "").StartsWith("System") && t.IsDefined(typeof(SerializableAttribute), false);

        internal static bool IsPlainClass(Type t) =>
            t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray && !t.IsAbstract
            && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
    }

    public static class Placeholders
    {
        internal const int MaxDepth = 6;
        internal const int BlankArtCount = 16;
        // Serialized fields that the scenes and prefabs leave empty ("Namespace.Type.field"), from the player's data.
        public static readonly HashSet<string> LeftEmpty = new HashSet<string>();
        // The keys of serialized tables that are not keyed by an enum ("Namespace.Type" -> keys), and the names of the
        // objects of a field's array or list of scene objects ("Namespace.Type.field" -> names), from the player's data
        // (see Scoped for the keys of one place).
        public static readonly Dictionary<string, string[]> TableKeys = new Dictionary<string, string[]>();
        // Values that the prefabs give plain serialized fields ("Namespace.Type.field" -> value), from the player's data;
        // for a field holding an object, "prefab" (it refers to a prefab) or its place from the holder ("../name", "panel/name").
        public static readonly Dictionary<string, string> FieldValues = new Dictionary<string, string>();
        // The component types that scenes and prefabs hold as prefabs of their own (nested prefabs), from the player's data:
        // a blank one's depth counts from it, as a prefab root's does.
        public static readonly HashSet<string> NestedPrefabs = new HashSet<string>();

        // Gives every null serialized field of a component what a prefab or scene would have given it.
        internal static void Fill(Component c, int depth)
        {
            // A nested prefab's blank tree counts its depth from its own root, unless it would hold itself again.
            if (NestedPrefabs.Contains(c.GetType().FullName) && !Holds(c.transform.parentRef ?? c.gameObject.placeholderOrigin, c.GetType()))
                c.gameObject.placeholderDepth = depth = 0;
            try { FillObject(c, c.GetType(), c.transform, depth, 0, c.gameObject.placeholderField); }
            catch (Exception e) { Debug.LogWarning("placeholder fill failed for " + c.GetType().Name + ": " + e.Message); }
        }

        static void FillObject(object target, Type type, Transform owner, int depth, int nest, string holder = null)
        {
            foreach (var f in Serialized.Fields(type))
            {
                var ft = f.FieldType;
                var key = f.DeclaringType.FullName + "." + f.Name;
                // Left empty by the type that declares the field, or by the component's own type (a list without sorting).
                if (LeftEmpty.Contains(key) || LeftEmpty.Contains(type.FullName + "." + f.Name)) continue;
                // What the player's data gives this object's field: for the object made for a field (holder), under
                // "holder.field" first, as each prefab gives its own (a tab controller its tabs), else under the field.
                // For a field of an object, the object's place from its owner ("panel/name", "../name").
                string given = null;
                if (holder == null || !FieldValues.TryGetValue(holder + "." + f.Name, out given)) Scoped(FieldValues, key, owner, out given);
                var isList = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>);
                if (given != null && !ft.IsArray && !isList && !typeof(Object).IsAssignableFrom(ft))
                {
                    f.SetValue(target, ft.IsEnum ? Enum.Parse(ft, given) : Convert.ChangeType(given, ft));
                    continue;
                }
                object value = f.GetValue(target);
                if (ft == typeof(string)) { if (value == null) f.SetValue(target, ""); continue; }
                if (ft.IsArray)
                {
                    var et = ft.GetElementType();
                    // Art that the code picks by index (sprite tables and the like): a few blank assets; scene objects: one
                    // blank object for each name that the player's data lists ("Namespace.Type.field"), or as many as it gives.
                    if (value == null || ((Array)value).Length == 0)
                    {
                        var isArt = typeof(Object).IsAssignableFrom(et) && et != typeof(GameObject) && !typeof(Component).IsAssignableFrom(et) && !et.IsAbstract;
                        var names = isArt || !Scoped(TableKeys, key, owner, out var listed) ? null : listed;
                        var array = Array.CreateInstance(et, names != null ? names.Length : given != null ? int.Parse(given) : isArt ? BlankArtCount : 0);
                        for (int i = 0; i < array.Length && typeof(Object).IsAssignableFrom(et); i++)
                            array.SetValue(isArt ? MakeAsset(et, f.Name + "_" + i) : Make(et, names != null ? names[i] : f.Name + "_" + i, owner, depth), i);
                        f.SetValue(target, array);
                    }
                    continue;
                }
                if (isList)
                {
                    if (value == null) f.SetValue(target, value = Activator.CreateInstance(ft));
                    var list = (IList)value;
                    var et = ft.GetGenericArguments()[0];
                    // The player's data gives a list of numbers or words its values, a list of entries or of art its length.
                    var isArt = typeof(Object).IsAssignableFrom(et) && et != typeof(GameObject) && !typeof(Component).IsAssignableFrom(et) && !et.IsAbstract;
                    var entries = given == null ? KeyedEntries(type, et, owner, depth, nest)
                        : et.IsPrimitive || et == typeof(string) ? given.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(a => Convert.ChangeType(a, et))
                        : isArt ? Enumerable.Range(0, int.Parse(given)).Select(i => (object)MakeAsset(et, f.Name + "_" + i))
                        : CountedEntries(et, int.Parse(given), owner, depth, nest);
                    if (list.Count == 0) foreach (var entry in entries) list.Add(entry);
                    if (list.Count == 0) foreach (var name in ListedObjects(key, et, owner)) list.Add(Make(et, name, owner, depth));
                    continue;
                }
                if (typeof(Object).IsAssignableFrom(ft))
                {
                    if (value is Object o && !o.destroyed) continue;
                    // A field named as a prefab (xxxPref, xxxPrefab), or that the player's data calls one, refers to an asset,
                    // not to a live object of the scene.
                    var made = (IsPrefabField(f.Name) || given == "prefab") && (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                        ? SharedPrefab(key, ft, f.Name, owner)
                        : given == null || owner == null ? Make(ft, f.Name, owner, depth, key) : At(owner, given, ft, depth);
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
                    FillObject(value, ft, owner, depth, nest + 1, holder == null ? null : holder + "." + f.Name);
                    // A struct was filled as a copy.
                    if (ft.IsValueType) f.SetValue(target, value);
                }
            }
        }

        // A line of the player's data for the objects at a place ("key@parent/name", the end of their path, a copy counting
        // as its original) before the line for every object; the longest place that fits wins.
        static bool Scoped<T>(Dictionary<string, T> table, string key, Transform owner, out T value) =>
            Scoped(table, key, owner == null ? null : "/" + PlaceOf(owner), out value);

        static bool Scoped<T>(Dictionary<string, T> table, string key, string path, out T value)
        {
            value = default;
            if (path != null && ScopedKeys(table).Contains(key))
            {
                var best = -1;
                foreach (var pair in table)
                {
                    if (!pair.Key.StartsWith(key + "@")) continue;
                    var place = pair.Key.Substring(key.Length + 1);
                    if (place.Length > best && path.EndsWith("/" + place)) { value = pair.Value; best = place.Length; }
                }
                if (best >= 0) return true;
            }
            return table.TryGetValue(key, out value);
        }

        static readonly Dictionary<object, (int count, HashSet<string> keys)> scopedKeys = new Dictionary<object, (int, HashSet<string>)>();
        static HashSet<string> ScopedKeys<T>(Dictionary<string, T> table)
        {
            if (!scopedKeys.TryGetValue(table, out var known) || known.count != table.Count)
                scopedKeys[table] = known = (table.Count, new HashSet<string>(table.Keys.Where(k => k.Contains('@')).Select(k => k.Substring(0, k.IndexOf('@')))));
            return known.keys;
        }

        // Whether the owner or the objects above it (through the objects whose fields made blank prefabs) carry a component of this type.
        static bool Holds(Transform owner, Type type)
        {
            for (var t = owner; t != null; t = t.parentRef ?? t.gameObject.placeholderOrigin)
                if (t.gameObject.components.Any(c => !c.destroyed && c.GetType() == type)) return true;
            return false;
        }

        static string PlaceOf(Transform t)
        {
            if (t == null) return "";
            var g = t.gameObject;
            return g.original != null ? PlaceOf(g.original.transform) : PlaceOf(t.parent) + "/" + g.name;
        }

        // The object of the scene at a path from the holder ("../name" beside it, "child/name" inside it), made blank where missing.
        static Object At(Transform owner, string path, Type type, int depth)
        {
            var t = owner;
            foreach (var part in path.Split('/'))
            {
                if (part == "..") { t = t.parentRef ?? t; continue; }
                var child = t.children.FirstOrDefault(c => !c.gameObject.destroyed && c.gameObject.name == part);
                if (child == null)
                {
                    // As deep as a child of the holder or of its new parent, whichever is less (a nested prefab counts anew).
                    var go = new GameObject(part) { blank = true, placeholderDepth = Math.Min(depth, t.gameObject.placeholderDepth) + 1 };
                    go.transform.SetParent(t, false);
                    child = go.transform;
                }
                t = child;
            }
            if (type == typeof(GameObject)) return t.gameObject;
            return typeof(Transform).IsAssignableFrom(type) ? t : t.gameObject.GetComponent(type) ?? t.gameObject.AddComponent(type);
        }

        // A serialized table of pairs (classes or structs) keyed by an enum (the first field) gets one pair for each
        // enum value, its other fields blank objects named after the key. Other keys are the player's data, by the
        // table's type, for one place or for all (see Scoped). A table of objects alone (a tab
        // list) has its listed keys as the names of each entry's objects: its components (the tab) on the table's object,
        // its other objects (the contents that the tab shows) beside it.
        static IEnumerable<object> KeyedEntries(Type table, Type e, Transform owner, int depth, int nest)
        {
            if (!(Serialized.IsPlainClass(e) || Serialized.IsPlainStruct(e)) || !e.IsDefined(typeof(SerializableAttribute), false) || nest >= 4) yield break;
            var fields = Serialized.Fields(e);
            if (fields.Length < 2) yield break;
            var keyType = fields[0].FieldType;
            var objectsOnly = typeof(Object).IsAssignableFrom(keyType);
            string[] listed = null;
            var isListed = Scoped(TableKeys, table.FullName, owner, out listed);
            IEnumerable keys = keyType.IsEnum ? Enum.GetValues(keyType)
                : !isListed ? null : objectsOnly ? listed : listed.Select(k => Convert.ChangeType(k, keyType));
            if (keys == null) yield break;
            foreach (var key in keys)
            {
                var entry = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(e);
                if (!objectsOnly) fields[0].SetValue(entry, key);
                foreach (var f in fields.Skip(objectsOnly ? 0 : 1))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        // Its place from the table's holder, as the player's data gives it for the entry's type at the key's place.
                        if (owner != null && Scoped(FieldValues, e.FullName + "." + f.Name, "/" + PlaceOf(owner) + "/" + key, out var place))
                        {
                            f.SetValue(entry, At(owner, place, f.FieldType, depth));
                            continue;
                        }
                        var beside = objectsOnly && f.FieldType == typeof(GameObject) && owner?.parentRef != null;
                        f.SetValue(entry, Make(f.FieldType, key.ToString(), beside ? owner.parentRef : owner, beside ? depth - 1 : depth));
                    }
                    // A plain serializable value is never null in Unity: made and filled, its objects under one named after the key.
                    else if (Serialized.IsPlainClass(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null && Make(typeof(GameObject), key.ToString(), owner, depth) is GameObject holder)
                    {
                        var value = Activator.CreateInstance(f.FieldType);
                        f.SetValue(entry, value);
                        FillObject(value, f.FieldType, holder.transform, depth + 1, nest + 1);
                    }
                }
                // Its other fields as Unity deserializes them (a nested class is never null).
                FillObject(entry, e, owner, depth, nest + 1);
                yield return entry;
            }
        }

        // The prefab assets that prefab fields refer to, one for each field (as in Unity, every object holding the
        // field refers to the same asset). An asset is a hierarchy of its own: its depth starts anew, and a prefab
        // that refers (through its parts) to itself gets the asset being made.
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static bool prefabsHooked;

        static Object SharedPrefab(string key, Type type, string name, Transform origin)
        {
            if (!prefabsHooked) { prefabsHooked = true; EngineLoop.OnReset(() => prefabs.Clear()); }
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
            if (!prefabs.TryGetValue(key, out var root) || root.destroyed)
            {
                prefabs[key] = root = PrefabRoot(name, 0, origin);
                root.placeholderField = key;
                if (type != typeof(GameObject) && !typeof(Transform).IsAssignableFrom(type)) root.AddComponent(type);
            }
            if (type == typeof(GameObject)) return root;
            return typeof(Transform).IsAssignableFrom(type) ? root.transform : root.GetComponent(type);
        }

        // A serialized list of plain entries (pairs of objects) that the player's data gives a length: that many
        // entries, the objects of the i-th named after their field and i (tab_0, tab_1, ...).
        static IEnumerable<object> CountedEntries(Type e, int count, Transform owner, int depth, int nest)
        {
            if (!e.IsDefined(typeof(SerializableAttribute), false) || typeof(Object).IsAssignableFrom(e)) yield break;
            for (int i = 0; i < count; i++)
            {
                var entry = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(e);
                foreach (var f in Serialized.Fields(e).Where(a => typeof(Object).IsAssignableFrom(a.FieldType)))
                    f.SetValue(entry, Make(f.FieldType, f.Name + "_" + i, owner, depth));
                // Its other fields as Unity deserializes them (a nested list or class is never null).
                if (nest < 4) FillObject(entry, e, owner, depth, nest + 1);
                yield return entry;
            }
        }

        // The objects of a scene's or prefab's array or list of objects ("Namespace.Type.field" -> their names), from the player's data.
        static string[] ListedObjects(string key, Type element, Transform owner) =>
            (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element)) && Scoped(TableKeys, key, owner, out var names) ? names : new string[0];

        static bool IsPrefabField(string name) => System.Text.RegularExpressions.Regex.IsMatch(name, "Pr[ae]f(ab)?s?$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        // A blank object for a field or a load: a child GameObject for components, a blank asset otherwise.
        internal static Object Make(Type type, string name, Transform owner, int depth, string field = null)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (depth >= MaxDepth && !NestedPrefabs.Contains(type.FullName) || owner == null) return null;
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
                // The scene has one object of a name under a parent: a second field naming it refers to the same object.
                var named = type == typeof(GameObject) ? owner.children.FirstOrDefault(c => c.gameObject.blank && !c.gameObject.destroyed && c.gameObject.name == name) : null;
                if (named != null) return named.gameObject;
                var go = new GameObject(name);
                go.placeholderDepth = depth + 1;
                go.blank = true;
                go.placeholderField = field;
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
            if (depth >= MaxDepth && !NestedPrefabs.Contains(type.FullName) && (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))) return null;
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                if (type == typeof(Object)) type = typeof(GameObject);
                else if (type == typeof(Texture)) type = typeof(Texture2D);
                else return null;
            }
            if (type == typeof(GameObject)) return PrefabRoot(name, depth);
            if (typeof(Component).IsAssignableFrom(type)) { var g = PrefabRoot(name, depth); return typeof(Transform).IsAssignableFrom(type) ? g.transform : g.AddComponent(type); }
            Object o;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                // An asset of data (a table of prefabs and sprites): its fields as the asset gives them, before it wakes.
                var asset = (ScriptableObject)World.CreateComponentInstance(type);
                try { FillObject(asset, type, null, depth, 0); }
                catch (Exception e) { Debug.LogWarning("placeholder fill failed for " + type.Name + ": " + e.Message); }
                World.InvokeByName(asset, "Awake", null, true);
                World.InvokeByName(asset, "OnEnable", null, true);
                o = asset;
            }
            else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            else o = (Object)World.CreateComponentInstance(type);
            o.name = name ?? "";
            return o;
        }

        // Prefabs kept by Resources.Load and the like: blank, inactive roots that are never part of a scene's life.
        internal static GameObject PrefabRoot(string name, int depth = 0, Transform origin = null)
        {
            var g = new GameObject(name) { placeholderDepth = depth, placeholderOrigin = origin };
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
            // An instance of a prefab is a whole prefab, however deep the field that held the asset: its depth starts anew.
            if (original.isAsset) foreach (var g in map.Values.OfType<GameObject>()) g.placeholderDepth -= original.placeholderDepth;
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
            g.layer = src.layer; g.tag = src.tag; g.placeholderDepth = src.placeholderDepth; g.blank = src.blank; g.placeholderField = src.placeholderField;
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
            // A serializable struct's object references are remapped to the copy's objects, as a class's are.
            if (t.IsValueType && (nest > 6 || !Serialized.IsSerializableType(t))) return v;
            if (nest > 6 || !Serialized.IsSerializableType(t)) return Keep;
            object copy;
            try { copy = t.IsValueType ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t) : World.CreateComponentInstance(t); } catch { return v; }
            foreach (var f in Serialized.CloneFields(t)) { var x = CopyValue(f.GetValue(v), f.FieldType, map, nest + 1); if (!ReferenceEquals(x, Keep)) f.SetValue(copy, x); }
            return copy;
        }
    }

    // Engine types whose state lives outside serialized fields copy it here when instantiated.
    internal interface IClonedByEngine { void CopyEngineState(Component target); }
}
