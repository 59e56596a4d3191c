using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every window. UIManager shows a window through ShowWindow and hides it through
/// HideWindow, which ends in HideWindowDirectly, so the clean-up a window puts in either runs.
/// </summary>
public class UIBaseWindow : MonoBehaviour
{
    public WindowID windowID;
    public WindowData windowData = new WindowData();

    void Awake()
    {
        InitWindowOnAwake();
    }

    public virtual void InitWindowOnAwake()
    {
    }

    public virtual void InitWindowData()
    {
        if (windowData == null)
            windowData = new WindowData();
    }

    public virtual void ShowWindow()
    {
        gameObject.SetActive(true);
    }

    public virtual void HideWindow(Action action = null)
    {
        HideWindowDirectly();
        if (action != null)
            action();
    }

    public virtual void HideWindowDirectly()
    {
        gameObject.SetActive(false);
    }

    public virtual void OnMessage(IMessage message)
    {
    }

    protected void RegisterMessage(UIBaseWindow view, List<string> names)
    {
        Facade.Instance.RegisterMessage(view, names);
    }

    protected void RemoveMessage(UIBaseWindow view, List<string> names)
    {
        Facade.Instance.RemoveMessage(view, names);
    }
}
