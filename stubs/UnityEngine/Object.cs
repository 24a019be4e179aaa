// Engine stand-in: Unity's Object, with its null test for destroyed objects, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int s_NextId = 1;
        readonly int m_InstanceId = s_NextId++;
        internal bool m_Destroyed;
        string m_Name = string.Empty;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_InstanceId; }

        public override int GetHashCode() { return m_InstanceId; }
        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return this == o;
        }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Clone(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Instantiate(original);
            GameObject go = GameObjectOf(clone);
            if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
            return clone;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        // ---- Destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub and anything is destroyed, whereas Unity
        /// refuses to destroy an asset unless the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            EngineHost.DestroyNow(obj);
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = GameObjectOf(target);
            if (go != null) go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        /// <summary>The object itself when a GameObject, a component's object, or else null.</summary>
        internal static GameObject GameObjectOf(Object o)
        {
            return o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
        }

        // ---- Find ----

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                // For Object or another base type of GameObject, this stub lists only the
                // GameObjects and skips their components, whereas Unity also returns the
                // components.
                if (type.IsAssignableFrom(typeof(GameObject))) { found.Add(go); continue; }
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Cast<T>(FindObjectsOfType(typeof(T))); }

        internal static T[] Cast<T>(Object[] items) where T : Object
        {
            T[] result = new T[items.Length];
            for (int i = 0; i < items.Length; i++) result[i] = (T)items[i];
            return result;
        }
    }

    /// <summary>Copies a tree of objects as Unity's Instantiate does: serialized fields are copied, and references into the tree point at the copies.</summary>
    static class Cloner
    {
        public static Object Clone(Object original)
        {
            GameObject sourceGo = Object.GameObjectOf(original);
            if (sourceGo == null)
            {
                // MemberwiseClone also copies the readonly m_InstanceId, so here the copy shares
                // GetInstanceID and GetHashCode with the original, whereas Unity gives every clone
                // a new instance ID.
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.m_Destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject root = CopyTree(sourceGo, null, map);
            root.name = sourceGo.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component src = pair.Key as Component;
                if (src != null && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            if (root.activeInHierarchy) root.ActivateTree();
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            Transform t = go.transform;
            t.m_LocalPosition = src.transform.m_LocalPosition;
            t.m_LocalRotation = src.transform.m_LocalRotation;
            t.m_LocalScale = src.transform.m_LocalScale;
            if (parent != null) t.SetParentRaw(parent);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour) ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_Children.ToArray())
                CopyTree(child.gameObject, t, map);
            return go;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal static IEnumerable<FieldInfo> Fields(Type type, Type stopAt)
        {
            for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType(), typeof(Component)))
            {
                // The copy gets its own Start, OnEnable, coroutines and invokes, as in Unity.
                if (f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)) continue;
                if (f.DeclaringType.Assembly == typeof(Object).Assembly) { f.SetValue(dst, CopyValue(f.GetValue(src), map, 0)); continue; }
                if (!IsSerialized(f)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || depth > 8) return value;
            if (value is Array)
            {
                Array a = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsValueType) return value;
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                // Every instance field of a nested [Serializable] object is copied here, private
                // non-serialized ones included, whereas Unity copies only the fields it
                // serializes.
                object copy = Activator.CreateInstance(type);
                foreach (FieldInfo f in Fields(type, null))
                    if (!f.IsStatic && !f.IsInitOnly) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            // A reference of a type Unity does not serialize, such as a Dictionary or a class
            // without [Serializable], is shared with the original in this stub, whereas Unity does
            // not copy such a field into a clone.
            return value;
        }
    }

    sealed class ReferenceComparer : IEqualityComparer<object>
    {
        public static readonly ReferenceComparer Instance = new ReferenceComparer();
        public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
        public int GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
    }
}
