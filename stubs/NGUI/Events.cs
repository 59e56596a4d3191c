// Stand-in for NGUI's events and tweens: UIEventListener and UIButton take the OnClick message
// the host sends for a click; EventDelegate calls a method by name; tweens run for their
// duration in real time, then fire onFinished.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Clicks reach UIButton and UIEventListener as an OnClick message, EventDelegate runs either a
/// stored callback or a method named on a component, and each tween moves a factor between 0 and 1
/// every frame and passes it to its subclass, which sets position, scale, rotation or alpha.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    public bool oneShot;
    [NonSerialized] Callback mCallback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (target != null && !string.IsNullOrEmpty(methodName)) { PlayerLoop.Call(target, methodName); return true; }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            d.Execute();
            if (d.oneShot) list.Remove(d);
        }
    }

    public static void Set(List<EventDelegate> list, Callback callback) { list.Clear(); list.Add(new EventDelegate(callback)); }

    /// <summary>A view gives a delegate as "path-to-object:Component.Method" ("." is the root).</summary>
    public static EventDelegate FromView(string value, GameObject root)
    {
        int colon = value.IndexOf(':');
        string path = value.Substring(0, colon);
        string[] call = value.Substring(colon + 1).Split('.');
        GameObject go = path == "." ? root : root.transform.Find(path).gameObject;
        return new EventDelegate((MonoBehaviour)go.GetComponent(call[0]), call[1]);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

public class UIButtonColor : UIWidgetContainer { }

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>A disabled button turns its collider off, so it takes no clicks.</summary>
    public bool isEnabled
    {
        get
        {
            Collider c = GetComponent<Collider>();
            // A button with no Collider counts as enabled here, while NGUI's UIButton reports such
            // a button as disabled unless it has an enabled Collider2D.
            return enabled && (c == null || c.enabled);
        }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            else enabled = value;
        }
    }

    void OnClick()
    {
        if (!isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;
    public float duration = 1;
    public Style style = Style.Once;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [SerializeField] float mFactor;
    [SerializeField] float mDirection = 1;

    void Update()
    {
        float step = duration > 0 ? Time.deltaTime / duration : 1;
        mFactor += mDirection * step;
        if (style == Style.Loop && mFactor > 1) mFactor -= 1;
        else if (style == Style.PingPong && (mFactor > 1 || mFactor < 0)) { mFactor = Mathf.Clamp01(mFactor); mDirection = -mDirection; }
        if (style == Style.Once && (mFactor >= 1 || mFactor <= 0))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            current = this;
            EventDelegate.Execute(onFinished);
            current = null;
            return;
        }
        Sample(mFactor, false);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        enabled = true;
    }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void ResetToBeginning()
    {
        mFactor = mDirection < 0 ? 1 : 0;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    public void Sample(float factor, bool isFinished) { OnUpdate(factor, isFinished); }
    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool fin) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f, bool fin) { transform.localScale = from + (to - from) * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool fin) { transform.localEulerAngles = from + (to - from) * f; }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    public float value;
    protected override void OnUpdate(float f, bool fin)
    {
        value = from + (to - from) * f;
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = value;
    }
}
