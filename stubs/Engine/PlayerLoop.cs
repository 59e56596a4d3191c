// Stand-in for the Unity player's frame loop: MonoBehaviour messages called by reflection
// (Awake, OnEnable/OnDisable, Start before the first Update, Update/LateUpdate, OnDestroy),
// coroutines, Invoke, and Destroy at the end of the frame. The host calls Tick once a frame.
using System;
using Stubs;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static bool loadingAsset;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static int frame;
        static float fixedTime;

        class InvokeEntry { public MonoBehaviour owner; public string name; public float at; }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        public static IEnumerable<GameObject> Roots() { return roots.ToArray(); }
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject r in roots.ToArray())
                foreach (GameObject go in Tree(r)) yield return go;
        }
        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.m_Children.ToArray())
                foreach (GameObject c in Tree(t.m_GameObject)) yield return c;
        }

        // ---- messages ----

        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= argc)
                     .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[key] = m;
            return m;
        }

        /// <summary>Calls a method by name, private ones too; a missing method is ignored.</summary>
        public static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            int n = m.GetParameters().Length;
            try { return m.Invoke(target, args.Take(n).ToArray()); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void OnBehaviourEnabled(MonoBehaviour mb, bool on)
        {
            if (!mb.m_Awoken) { Wake(mb); return; }
            Call(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static void OnActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (active) Wake(mb);
                else
                {
                    if (mb.m_Awoken && mb.enabled) Call(mb, "OnDisable");
                    StopCoroutines(mb, x => true);
                }
            }
            foreach (Transform t in go.transform.m_Children.ToArray())
                if (t.m_GameObject.m_ActiveSelf) OnActiveChanged(t.m_GameObject, active);
        }

        /// <summary>Wakes a newly created object tree, parents first.</summary>
        internal static void Activate(GameObject go)
        {
            if (go.activeInHierarchy) OnActiveChanged(go, true);
        }

        public static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.m_Destroyed) Call(mb, message, args);
        }

        // ---- the frame ----

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Tick(float dt)
        {
            frame++;
            Time.deltaTime = dt;
            Time.time += dt * Time.timeScale;
            Time.unscaledTime += dt;
            Device.Deliver();

            foreach (MonoBehaviour mb in Live())
                if (!mb.m_Started) { mb.m_Started = true; Call(mb, "Start"); }

            fixedTime += dt * Time.timeScale;
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Live()) if (mb.m_Started) Call(mb, "FixedUpdate");
            }

            foreach (MonoBehaviour mb in Live()) if (mb.m_Started) Call(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour mb in Live()) if (mb.m_Started) Call(mb, "LateUpdate");
            // Destroyed objects are gone before rendering, so before WaitForEndOfFrame resumes.
            EndOfFrame();
            RunCoroutines(true);
            Input.EndFrame();
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            behaviours.RemoveAll(b => b.m_Destroyed);
            return behaviours.Where(b => !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy).ToArray();
        }

        // ---- invoke ----

        internal static void Invoke(MonoBehaviour mb, string name, float time)
        {
            invokes.Add(new InvokeEntry { owner = mb, name = name, at = Time.time + time });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(i => i.owner == (object)mb && (name == null || i.name == name));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry i in invokes.Where(x => x.at <= Time.time).ToArray())
            {
                if (!invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (!i.owner.m_Destroyed) Call(i.owner, i.name);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, methodName = methodName };
            if (routine != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                routine = null;
            }
            if (routine == null) { c.done = true; return c; }
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.Where(x => x.owner == (object)owner && match(x)).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { Finish(c); return; }
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(c); return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { c.stack.Push((IEnumerator)y); continue; }
                c.waitFor = y;
                c.resumeAt = y is WaitForSeconds ? Time.time + ((WaitForSeconds)y).seconds : 0;
                c.yieldFrame = frame;
                return;
            }
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return frame > c.yieldFrame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.owner != null && !c.owner.m_Destroyed && Ready(c, endOfFrame)) Step(c);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null)) return;
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time));
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> d in destroys.Where(x => x.Value <= Time.time).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform t in go.transform.m_Children.ToArray()) DestroyNow(t.m_GameObject);
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                roots.Remove(go);
                go.m_Destroyed = true;
                return;
            }
            Component comp = obj as Component;
            if (comp != null) { DestroyComponent(comp); comp.gameObject.m_Components.Remove(comp); return; }
            obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.m_Awoken)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
                StopCoroutines(mb, x => true);
                CancelInvoke(mb, null);
            }
            c.m_Destroyed = true;
        }
    }
}
