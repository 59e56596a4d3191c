using UnityEngine;

/// <summary>
/// Short-lived tip window that hides itself 2.5 seconds after showing or when the mask is tapped.
/// </summary>
public class UITips : UIBaseWindow
{
    /// <summary>
    /// 遮罩关闭UI界面
    /// </summary>
    private GameObject btnClose;

    /// <summary>
    /// 提示信息
    /// </summary>
    private UILabel lblTips;

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Tips;
        // Here the base Awake runs before InitWindowData, the reverse of the other windows.
        base.InitWindowOnAwake();
        InitWindowData();

        btnClose = GameUtility.FindDeepChild(gameObject, "Mask").gameObject;
        UIEventListener.Get(btnClose).onClick = OnClickClose;
        lblTips = GameUtility.FindDeepChild<UILabel>(gameObject, "viewBG/Tips");
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public override void InitWindowData()
    {
        base.InitWindowData();

        windowData.windowType = UIWindowType.PopUp;
        windowData.showMode = UIWindowShowMode.DoNothing;
    }

    /// <summary>
    /// 外部调用，初始化提示信息
    /// </summary>
    /// <param name="tips"></param>
    public void InitTipsText(string tips)
    {
        lblTips.text = tips;
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void ShowWindow()
    {
        base.ShowWindow();
        // auto close, 2.5 s after this tip: an earlier tip's pending close is cancelled
        CancelInvoke("CloseView");
        Invoke("CloseView", 2.5f);        
    }

    /// <summary>
    /// 遮罩关闭界面
    /// </summary>
    /// <param name="go"></param>
    public void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().HideWindow(WindowID.WindowID_Tips, null);
    }

    /// <summary>
    /// 关闭提示界面
    /// </summary>
    public void CloseView()
    {
        UIManager.GetInstance().HideWindow(WindowID.WindowID_Tips, null);
    }
}
