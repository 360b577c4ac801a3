// Stand-in for Unity's serialization of script fields (not the real engine): which fields Instantiate copies (and JsonUtility writes), and the copy itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serial
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // The engine's own component types (this folder) keep their whole state in fields: all of them are copied.
        static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly && (t.Namespace ?? "").StartsWith("UnityEngine");
        static bool IsBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEvent).IsAssignableFrom(t)) return true;
            if (t.IsArray || IsList(t))
            {
                Type e = t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null) : t.GetGenericArguments()[0];
                return e != null && !e.IsArray && !IsList(e) && IsSerializable(e);
            }
            if (IsEngine(t)) return t.IsValueType;
            if (t.Assembly == typeof(object).Assembly || (t.Namespace ?? "").StartsWith("System") || t.IsAbstract || t.IsInterface
                || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // Scripts: public or [SerializeField] fields of a serializable type, not static, readonly or [NonSerialized]; base class first.
        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var cached)) return cached;
            var all = new List<FieldInfo>();
            for (var t = type; t != null && !IsBase(t); t = t.BaseType)
            {
                var mine = new List<FieldInfo>();
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (IsEngine(t) || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))) mine.Add(f);
                }
                all.InsertRange(0, mine);
            }
            return fieldCache[type] = all.ToArray();
        }

        static object New(Type t) => t.IsValueType || t.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // A copy of a field value: references to objects of the copied hierarchy go to their copies (map), other objects stay;
        // lists, arrays and [Serializable] classes are copied deeply; anything else is shared.
        static object Copy(object v, IDictionary<Object, Object> map, int depth)
        {
            // A null field value is copied as null here, unlike Unity, whose serializer gives a
            // null string, array, list or [Serializable] class field an empty or
            // default-constructed value in the copy.
            if (v == null || v is string) return v;
            if (v is Object o) return map != null && map.TryGetValue(o, out var mapped) ? mapped : o;
            if (v is UnityEvent e) return e.Copy();
            // The copy takes the value's runtime type, unlike Unity, whose field serialization
            // uses the field's declared type, so a derived [Serializable] instance held in a
            // base-typed field would come back as the base type there.
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
                return n;
            }
            if (IsList(t))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(Copy(x, map, depth));
                return n;
            }
            if (IsEngine(t) || depth > 10 || !IsSerializable(t)) return v;
            var copy = New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        static void CopyFields(object from, object to, IDictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        // A new object of the same type with the serialized fields copied (ScriptPlayable's template copy).
        internal static T Clone<T>(T original) where T : class
        {
            var copy = New(original.GetType());
            CopyFields(original, copy, null, 0);
            return (T)copy;
        }

        internal static Object Instantiate(Object original, Transform parent, bool pose, Vector3 position, Quaternion rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root is null)
            {
                var o = original.ShallowCopy();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CloneTree(root, null, map, pairs);
            copy.name = root.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                if (from is Behaviour b) ((Behaviour)to).on = b.on;
                CopyFields(from, to, map, 0);
            }
            if (parent) copy.transform.SetParent(parent, false);
            else { copy.transform.position = root.transform.position; copy.transform.rotation = root.transform.rotation; }
            if (pose) { copy.transform.position = position; copy.transform.rotation = rotation; }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name) { tag = src.tag };
            dst.active = src.active;
            if (src.transform is RectTransform) dst.ReplaceTransform(new RectTransform());
            dst.transform.CopyPose(src.transform);
            if (!(parent is null)) { dst.tr.parentTr = parent; parent.children.Add(dst.tr); }
            map[src] = dst;
            map[src.transform] = dst.transform;
            pairs.Add((src.transform, dst.transform));
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var child in src.transform.children.ToArray()) CloneTree(child.go, dst.transform, map, pairs);
            return dst;
        }
    }
}
