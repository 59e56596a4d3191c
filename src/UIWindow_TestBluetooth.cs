/*
 * Window type that only passes its ID to the UIWindow base.
 */
using UnityEngine;

using UnityEngine.UI;

public class UIWindow_TestBluetooth : UIWindow
{

    public UIWindow_TestBluetooth(WindowID id) : base(id)
    { 
    }
}
