// Stand-in for iTween: MoveTo moves the object along its path over the time given, then calls
// oncomplete by name on oncompletetarget; iTweenPath components name their paths.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    Vector3[] path;
    float time = 1, elapsed;
    Hashtable args;

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.args = args;
        t.path = args.ContainsKey("path") ? (Vector3[])args["path"] : null;
        if (args.ContainsKey("time")) t.time = (float)args["time"];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        // Snaps between nodes in local space; iTween glides along the path, in world space by
        // default.
        if (path != null && path.Length > 0)
            transform.localPosition = path[Mathf.Min(path.Length - 1, (int)(elapsed / time * path.Length))];
        if (elapsed < time) return;
        Destroy(this);
        if (args.ContainsKey("oncomplete"))
        {
            GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            target.SendMessage((string)args["oncomplete"], args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null);
        }
    }
}

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();
    static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    void Awake() { paths[pathName] = this; }

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath p;
        return paths.TryGetValue(requestedName, out p) ? p.nodes.ToArray() : new Vector3[0];
    }
}
