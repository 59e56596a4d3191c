/*
 * Each request runs as a coroutine on a single hidden host object, which is made on the first
 * call. POST sends the form's values as strings. Every other method becomes a plain GET of the
 * URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HTTP requests through the engine's WWW. The callback gets the body, or "error".
/// </summary>
public class HttpHelper : MonoBehaviour
{
    private static HttpHelper instance;

    public static void Request(string url, MethodTypeInfo method, Dictionary<string, object> form, Action<object> callback, ResponseTypeInfo type)
    {
        // The host is created lazily and marked DontDestroyOnLoad, so coroutines already running
        // go on across scene loads.
        if (instance == null)
        {
            instance = new GameObject("HttpHelper").AddComponent<HttpHelper>();
            DontDestroyOnLoad(instance.gameObject);
        }
        instance.StartCoroutine(instance.Send(url, method, form, callback));
    }

    private IEnumerator Send(string url, MethodTypeInfo method, Dictionary<string, object> form, Action<object> callback)
    {
        WWW www;
        // Only POST builds a form; GET and any other MethodTypeInfo value take the else branch.
        if (method == MethodTypeInfo.POST)
        {
            WWWForm data = new WWWForm();
            if (form != null)
            {
                foreach (KeyValuePair<string, object> field in form)
                    data.AddField(field.Key, field.Value.ToString());
            }
            www = new WWW(url, data);
        }
        else
        {
            www = new WWW(url);
        }
        // The coroutine waits here until the download has finished or failed.
        yield return www;
        if (callback != null)
            callback(string.IsNullOrEmpty(www.error) ? www.text : "error");
    }
}
