// Stand-in for the Unity engine's object model (UnityEngine.Object, Component, Behaviour):
// the members the game calls, run for real on .NET by PlayerLoop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a)) return IsNull(b);
            return !IsNull(b) && ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && m_Destroyed) || ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { PlayerLoop.Destroy(obj); }
        public static void DontDestroyOnLoad(Object obj) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            Object clone = Instantiate((Object)original);
            GameObject go = clone as GameObject ?? (clone as Component).gameObject;
            go.transform.SetParent(parent, false);
            return (T)clone;
        }
        public static Object Instantiate(Object original)
        {
            if (original is GameObject) return Cloner.Clone((GameObject)original, null);
            if (original is Component)
            {
                Component c = (Component)original;
                GameObject go = Cloner.Clone(c.gameObject, null);
                return go.m_Components[c.gameObject.m_Components.IndexOf(c)];
            }
            Object o = (Object)Activator.CreateInstance(original.GetType(), true);
            o.name = original.name;
            return o;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour && m_GameObject != null && m_GameObject.m_InScene && m_GameObject.activeInHierarchy)
                    PlayerLoop.OnBehaviourEnabled((MonoBehaviour)this, value);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
