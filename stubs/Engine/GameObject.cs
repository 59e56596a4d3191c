// Stand-in for Unity's GameObject and Transform: a real object tree with components,
// find by name and path, SetActive and activeInHierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;
        Transform m_Transform;

        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_InScene = !PlayerLoop.loadingAsset;
            if (m_InScene) PlayerLoop.AddRoot(this);
        }

        public Transform transform { get { return m_Transform; } }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (m_InScene && was != activeInHierarchy) PlayerLoop.OnActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            Cloner.InitSerialized(c);
            m_Components.Add(c);
            if (m_InScene && c is MonoBehaviour && activeInHierarchy) PlayerLoop.Wake((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components) if (c.GetType().Name == type) return c;
            return null;
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        /// <summary>
        /// options is ignored here; Unity logs an error under RequireReceiver when no component has
        /// the method.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (Component c in m_Components.ToArray())
                if (c is MonoBehaviour) PlayerLoop.Call(c, methodName, value);
        }

        /// <summary>An active object by name, or by a path from a root ("A/B/C").</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in PlayerLoop.Roots())
            {
                if (!root.activeInHierarchy) continue;
                if (parts.Length > 1)
                {
                    if (root.name != parts[0]) continue;
                    Transform t = root.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                else
                {
                    GameObject found = FindActive(root, name);
                    if (found != null) return found;
                }
            }
            return null;
        }
        static GameObject FindActive(GameObject go, string name)
        {
            if (!go.m_ActiveSelf) return null;
            if (go.name == name) return go;
            foreach (Transform t in go.m_Transform.m_Children)
            {
                GameObject found = FindActive(t.m_GameObject, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 position
        {
            // Rotation is ignored here; in Unity the world position also turns with each parent's
            // rotation.
            get { return m_Parent == null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, localPosition); }
            set { localPosition = m_Parent == null ? value : Vector3.Scale(value - m_Parent.position, Inverse(m_Parent.lossyScale)); }
        }
        public Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }
        static Vector3 Inverse(Vector3 v) { return new Vector3(v.x == 0 ? 0 : 1 / v.x, v.y == 0 ? 0 : 1 / v.y, v.z == 0 ? 0 : 1 / v.z); }

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public int childCount { get { return m_Children.Count; } }

        public void SetParent(Transform p) { SetParent(p, true); }
        /// <summary>
        /// worldPositionStays is never applied here, so localPosition always stays; Unity
        /// recomputes it to keep the world position when true.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            GameObject go = m_GameObject;
            bool was = go.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            else PlayerLoop.RemoveRoot(go);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            else if (go.m_InScene) PlayerLoop.AddRoot(go);
            if (go.m_InScene && was != go.activeInHierarchy) PlayerLoop.OnActiveChanged(go, !was);
        }

        public Transform GetChild(int index) { return m_Children[index]; }
        /// <summary>
        /// A root object keeps its place here; Unity reorders roots in the scene too.
        /// </summary>
        public void SetSiblingIndex(int i) { if (m_Parent != null) { m_Parent.m_Children.Remove(this); m_Parent.m_Children.Insert(Math.Min(i, m_Parent.m_Children.Count), this); } }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>A direct child by name, or a descendant by a relative path ("A/B").</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children) if (c.name == part && !c.m_Destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void Rotate(Vector3 euler) { localEulerAngles = localEulerAngles + euler; }

        public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }
    }
}
