/*
 * Window whose Show and Hide only call the empty base hooks, adding no behaviour.
 */
using UnityEngine;

using UnityEngine.UI;

public class UIWindow_SelectRole : UIWindow
{

    public UIWindow_SelectRole(WindowID id) : base(id)
    { 
    }

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }
}
