using System.Collections.Generic;
using UnityEngine;

public static class GameUtility
{
    /// <summary>
    /// The first descendant, nearest first, that has the name, or from which the rest of a
    /// slash path ("BG/btnOK") leads on. Null when there is none.
    /// </summary>
    public static Transform FindDeepChild(GameObject root, string nameOrPath)
    {
        string[] parts = nameOrPath.Split(new char[] { '/' }, 2);
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(root.transform);
        while (queue.Count > 0)
        {
            foreach (Transform child in queue.Dequeue())
            {
                if (child.name == parts[0])
                {
                    Transform found = parts.Length == 1 ? child : child.Find(parts[1]);
                    if (found != null)
                        return found;
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }

    public static T FindDeepChild<T>(GameObject root, string nameOrPath) where T : Component
    {
        Transform t = FindDeepChild(root, nameOrPath);
        return t == null ? null : t.GetComponent<T>();
    }
}
