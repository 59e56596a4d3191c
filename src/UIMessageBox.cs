/*
 * A pop-up message box with left, right and centre buttons, all found under "BG" when the window
 * wakes. ShowWindow resets the button labels to localized OK and Cancel text, hides all three
 * buttons and plays the scale tween forward. Callers then use SetContent and the Set...BtnCallBack
 * methods, each of which shows its button and replaces its click handler. The default handlers
 * only play the click sound and close the box, and they are set just once, in InitWindowOnAwake.
 */
using System;
using UnityEngine;

/// <summary>
/// 这是个充满依赖性的界面
/// </summary>
public class UIMessageBox : UIBaseWindow
{
    private UILabel lbMsg;
    private UILabel lbRight;
    private UILabel lbLeft;
    private UILabel lblCenter;

    private GameObject btnLeft;
    private GameObject btnRight;
    private GameObject btnCenter;
    private GameObject bgObj;

    private TweenScale twScale;

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_MessageBox;

        // windowData is filled in before the base wake-up code runs.
        this.InitWindowData();

        base.InitWindowOnAwake();

        // init param
        btnLeft = GameUtility.FindDeepChild(gameObject, "BG/btnOK").gameObject;
        btnRight = GameUtility.FindDeepChild(gameObject, "BG/btnCancel").gameObject;
        btnCenter = GameUtility.FindDeepChild(gameObject, "BG/btnOK2").gameObject;

        lbMsg = GameUtility.FindDeepChild<UILabel>(gameObject, "BG/content");
        lbLeft = GameUtility.FindDeepChild<UILabel>(gameObject, "BG/btnOK/Label");
        lbRight = GameUtility.FindDeepChild<UILabel>(gameObject, "BG/btnCancel/Label");
        lblCenter = GameUtility.FindDeepChild<UILabel>(gameObject, "BG/btnOK2/Label");

        bgObj = GameUtility.FindDeepChild(gameObject, "BG").gameObject;
        twScale = GameUtility.FindDeepChild<TweenScale>(gameObject, "BG");

        UIEventListener.Get(btnLeft).onClick = delegate(GameObject a)
        {
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
				
            UIManager.GetInstance().CloseMessageBox();
        };

        UIEventListener.Get(btnRight).onClick = delegate(GameObject a)
        {
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

            UIManager.GetInstance().CloseMessageBox();
        };

        UIEventListener.Get(btnCenter).onClick = delegate(GameObject a)
        {
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

            UIManager.GetInstance().CloseMessageBox();
        };

    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.windowType = UIWindowType.PopUp;
        windowData.showMode = UIWindowShowMode.DoNothing;
    }

    public override void ShowWindow()
    {
        base.ShowWindow();
        // The labels are reset on every show, so a custom btnName from an earlier message does not
        // carry over.
        lbLeft.text = OTManager.Get("btn_ok");
        lbRight.text = OTManager.Get("btn_cancel");
        lblCenter.text = OTManager.Get("btn_ok");

        // All buttons start hidden; only the ones given a callback after ShowWindow appear, so
        // callbacks must be set after showing.
        btnLeft.SetActive(false);
        btnRight.SetActive(false);
        btnCenter.SetActive(false);

        // The tween is enabled before it plays, both here and in HideWindow.
        twScale.enabled = true;
        twScale.PlayForward();
        
    }

    public override void HideWindow(Action action = null)
    {
        base.HideWindow(action);
        twScale.enabled = true;
        twScale.PlayReverse();
    }

    public void SetLeftBtnCallBack(UIEventListener.VoidDelegate callBack, string btnName = "")
    {
        btnLeft.SetActive(true);
        // Assignment replaces the handler instead of adding one, so the default close handler is
        // gone for good; the callback has to close the box itself if that is wanted.
        UIEventListener.Get(btnLeft).onClick = callBack;
        // An empty btnName keeps the text ShowWindow set.
        if (btnName != string.Empty)
            lbLeft.text = btnName;
    }

    public void SetRightBtnCallBack(UIEventListener.VoidDelegate callBack, string btnName = "")
    {
        btnRight.SetActive(true);
        UIEventListener.Get(btnRight).onClick = callBack;
        if (btnName != string.Empty)
            lbRight.text = btnName;
    }

    public void SetCenterBtnCallBack(UIEventListener.VoidDelegate callBack, string btnName = "")
    {
        btnCenter.SetActive(true);
        UIEventListener.Get(btnCenter).onClick = callBack;
        if (btnName != string.Empty)
            lblCenter.text = btnName;
    }

    /// <summary>
    /// 显示的内容
    /// </summary>
    /// <param name="content"></param>
    public void SetContent(string content)
    {
        lbMsg.text = content;
    }

}
