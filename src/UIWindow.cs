/*
 * Base window holding an ID, a GameObject and a visibility flag; Show and Hide are empty hooks
 * that never update IsVisible.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindow
{

    public GameObject gameObject { get; set; }

    public bool IsVisible { get; set; }


    private WindowID _id;
    public WindowID ID { get { return _id; } }


    public UIWindow(WindowID id)
    {
        _id = id;
    }


    public virtual void Show() { }

    public virtual void Hide() { }
}
