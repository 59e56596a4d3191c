// Stand-in for Unity's Instantiate: clones a GameObject tree with its components and their
// serialized fields. References into the cloned tree point at the clones; other references stay.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            bool was = PlayerLoop.loadingAsset;
            PlayerLoop.loadingAsset = true;
            GameObject clone;
            try { clone = Copy(original, map); }
            finally { PlayerLoop.loadingAsset = was; }
            foreach (KeyValuePair<object, object> kv in map.ToArray())
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
            clone.name = original.name + "(Clone)";
            SetInScene(clone);
            if (parent != null) clone.transform.SetParent(parent, false);
            else PlayerLoop.AddRoot(clone);
            PlayerLoop.Activate(clone);
            return clone;
        }

        static void SetInScene(GameObject go)
        {
            go.m_InScene = true;
            foreach (Transform t in go.transform.m_Children) SetInScene(t.m_GameObject);
        }

        static GameObject Copy(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localRotation = src.transform.localRotation;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = go;
                go.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform t in src.transform.m_Children)
            {
                GameObject child = Copy(t.m_GameObject, map);
                child.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(child.transform);
            }
            return go;
        }

        /// <summary>As Unity's serializer does, a component's serialized class and list fields are never null.</summary>
        internal static void InitSerialized(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                Type t = f.FieldType;
                if (!Serialized(f) || f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t) || t == typeof(string) || t.IsValueType || t.IsAbstract) continue;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsSerializable || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) f.SetValue(c, Activator.CreateInstance(t, true));
            }
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (f.DeclaringType.Assembly == engine) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
            if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            // Structs are copied as they are, so object references inside them keep pointing into
            // the original tree; Unity remaps such references to the clones.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList && t.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)v) n.Add(CopyValue(o, map));
                return n;
            }
            if (t.IsSerializable && !(v is Delegate))
            {
                object n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map);
                return n;
            }
            // A value of a non-serializable class is shared with the original here. Unity does not
            // serialize such a field, so in Unity the clone keeps whatever value the new component
            // was built with.
            return v;
        }
    }
}
