// A stand-in of the Unity engine: Object, the base of every engine object, with Destroy, Instantiate
// and Unity's null rule (a destroyed object compares equal to null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] private string m_Name = "";
        [NonSerialized] internal bool destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// The type is written by its short name, so a GameObject named Bow gives "Bow
        /// (GameObject)"; Unity writes the full name, "Bow (UnityEngine.GameObject)", in this
        /// stub's place.
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static void Destroy(Object obj, float t = 0f) { Host.Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = ObjectOf(target);
            // Here a child object marks its whole root as kept. Unity applies DontDestroyOnLoad
            // only to root objects and logs a warning for any other.
            if (go != null) Host.kept.Add(go.transform.root.gameObject);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.Hierarchy())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                // Only components are searched here, so FindObjectsOfType<GameObject> gives an
                // empty array. Unity returns the scene's game objects for that call.
                foreach (Component c in go.components) if (c is T) found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            return Clone(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            GameObject source = ObjectOf(original);
            if (source == null || !instantiateInWorldSpace) return Clone(original, parent, false, Vector3.zero, Quaternion.identity);
            return Clone(original, parent, true, source.transform.position, source.transform.rotation);
        }

        private static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = ObjectOf(original);
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serialization.CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject root;
            Host.suspend++;
            try
            {
                root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
                foreach (KeyValuePair<object, object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform))
                        Serialization.CopyFields(pair.Key, pair.Value, map);
                if (placed)
                {
                    root.transform.position = position;
                    root.transform.rotation = rotation;
                }
            }
            finally { Host.suspend--; }
            if (root.activeInHierarchy) Host.Activate(root);
            return (T)map[original];
        }

        private static GameObject ObjectOf(Object o)
        {
            Component c = o as Component;
            return c != null ? c.gameObject : o as GameObject;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfField = source.activeSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true), false);
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // No Awake or OnEnable runs here. Unity's ScriptableObject.CreateInstance calls both
            // before it returns.
            T t = (T)Activator.CreateInstance(typeof(T), true);
            Serialization.FillDefaults(t, 0);
            return t;
        }
    }

    /// <summary>What Unity's serializer would keep of an object: the fields it copies on Instantiate and
    /// creates empty on a new component.</summary>
    internal static class Serialization
    {
        static readonly Assembly Engine = typeof(Object).Assembly;

        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (t.Assembly == Engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
                }
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract
                && !typeof(Delegate).IsAssignableFrom(t) && (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        public static void FillDefaults(object target, int depth)
        {
            // Nested classes are filled at most seven levels deep here: targets at depth 0 to 6
            // are filled and depth 7 returns. Unity's serializer stops at a depth of ten.
            if (depth > 6) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == Engine || f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsSerializableClass(t))
                {
                    object value = Activator.CreateInstance(t, true);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        public static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                object value = f.GetValue(from);
                Type t = f.FieldType;
                if (value == null || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                    || t.IsArray || IsList(t) || IsSerializableClass(t) || t == typeof(object))
                    f.SetValue(to, CloneValue(value, map));
            }
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(CloneValue(source.GetValue(i), map), i);
                return copy;
            }
            if (IsList(t))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CloneValue(item, map));
                return copy;
            }
            if (IsSerializableClass(t))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return null;
        }
    }
}
