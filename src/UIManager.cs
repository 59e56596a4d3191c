/*
 * Keeps one view per window ID and decides, each time a window is shown, which other windows to
 * hide and what ReturnWindow will bring back. GetWindow loads a view on first use and caches it in
 * allWindows. ShowWindow then updates backSequence according to the window's showMode, and
 * ReturnWindow undoes the last entry. The UIRoot property creates the shared root, its background,
 * its scene effect and its waiting indicator on first access. Every method that touches those
 * children reads UIRoot first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes every window. A window's view is loaded once from
/// UIResourceDefine.UIPrefabPath + windowPrefabPath[id] and kept under the UI root. Its
/// windowData decides what showing it does to the others:
/// HideOther hides the other windows and remembers them for ReturnWindow;
/// NeedBack keeps what is under it and goes back to it on ReturnWindow;
/// DoNothing (tips, message box) leaves the others alone.
/// The start window (UIMain) clears the way back.
/// </summary>
public class UIManager
{
    /// <summary>
    /// Created by the first GetInstance call and reused after that.
    /// </summary>
    private static UIManager instance;

    /// <summary>
    /// Caches views by ID. An entry whose Unity object has been destroyed compares equal to null,
    /// so GetWindow loads that view again.
    /// </summary>
    private Dictionary<WindowID, UIBaseWindow> allWindows = new Dictionary<WindowID, UIBaseWindow>();
    /// <summary>
    /// Used as a stack, with the newest entry last. Each entry pairs the window to hide with the
    /// IDs to show again once it is hidden.
    /// </summary>
    private List<BackWindowSequenceData> backSequence = new List<BackWindowSequenceData>();
    private GameObject uiRoot;
    private GameObject netDelay;
    private GameObject sceneEffect;
    private UISprite background;
    private Advertising advertising;

    public static UIManager GetInstance()
    {
        if (instance == null)
            instance = new UIManager();
        return instance;
    }

    private GameObject UIRoot
    {
        get
        {
            // The check uses Unity's null, so a destroyed root is also rebuilt, together with the
            // three children made below.
            if (uiRoot == null)
            {
                uiRoot = GameObject.Find("UI Root") ?? new GameObject("UI Root");
                background = new GameObject("Background").AddComponent<UISprite>();
                background.transform.parent = uiRoot.transform;
                // The background starts on the Main_BG sprite until ShowBackgroundByType changes
                // it.
                background.spriteName = BackgroundImgType.Main_BG.ToString();
                sceneEffect = new GameObject("SceneEffect");
                sceneEffect.transform.parent = uiRoot.transform;
                netDelay = new GameObject("NetDelay");
                netDelay.AddComponent<UISprite>().spriteName = "loading";
                netDelay.transform.parent = uiRoot.transform;
                // The waiting indicator starts hidden and appears only through ShowNetDelay.
                netDelay.SetActive(false);
            }
            return uiRoot;
        }
    }

    private bool IsShown(UIBaseWindow window)
    {
        // This is only the view's own active flag; an inactive parent does not make it count as
        // hidden here.
        return window != null && window.gameObject.activeSelf;
    }

    private UIBaseWindow GetWindow(WindowID id)
    {
        UIBaseWindow window;
        // A missing entry and a destroyed view both fall through to a fresh load.
        if (allWindows.TryGetValue(id, out window) && window != null)
            return window;
        string path;
        // An ID with no prefab path gives null, and ShowWindow then does nothing.
        if (!UIResourceDefine.windowPrefabPath.TryGetValue(id, out path))
            return null;
        GameObject prefab = Resources.Load(UIResourceDefine.UIPrefabPath + path) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("UIManager: no view " + UIResourceDefine.UIPrefabPath + path);
            return null;
        }
        // Reading UIRoot here makes sure the root exists before the first window is placed under
        // it.
        GameObject go = Object.Instantiate(prefab, UIRoot.transform);
        // Instantiate adds "(Clone)" to the name, so the name is set back to the prefab's.
        go.name = prefab.name;
        window = go.GetComponent<UIBaseWindow>();
        allWindows[id] = window;
        return window;
    }

    public void ShowWindow(WindowID id, ShowWindowData data = null)
    {
        UIBaseWindow window = GetWindow(id);
        if (window == null)
            return;

        // The way back is cleared before the mode handling, so a start window never leaves an
        // entry behind.
        if (window.windowData.isStartWindow || (data != null && data.forceClearBackSeqData))
            backSequence.Clear();

        // Example: Main and a Normal window A are shown, plus a PopUp P that is not DoNothing.
        // Showing a HideOther window W hides all three. Main and A are recorded, so a later
        // ReturnWindow hides W and shows Main and A again. P stays hidden.
        if (window.windowData.showMode == UIWindowShowMode.HideOther)
        {
            List<WindowID> hidden = new List<WindowID>();
            foreach (UIBaseWindow other in allWindows.Values)
            {
                // Windows that are already hidden, DoNothing windows and W itself are not touched.
                if (other == window || !IsShown(other) || other.windowData.showMode == UIWindowShowMode.DoNothing)
                    continue;
                // Only Normal windows are recorded; other types are hidden without a way back.
                if (other.windowData.windowType == UIWindowType.Normal)
                    hidden.Add(other.windowID);
                other.HideWindow(null);
            }
            // A HideOther window starts a new way back, so older entries, including NeedBack ones,
            // are dropped.
            backSequence.Clear();
            // With no entry, ReturnWindow has nothing to undo for this window.
            if (!window.windowData.isStartWindow && hidden.Count > 0)
                backSequence.Add(new BackWindowSequenceData { hideTargetWindow = window, backShowTargets = hidden });
        }
        else if (window.windowData.showMode == UIWindowShowMode.NeedBack)
        {
            // Showing the same window again replaces its entry instead of stacking a second one.
            backSequence.RemoveAll(b => b.hideTargetWindow == window);
            // The list of IDs is empty because nothing was hidden; ReturnWindow only hides this
            // window and leaves its opener as it is.
            backSequence.Add(new BackWindowSequenceData { hideTargetWindow = window, backShowTargets = new List<WindowID>() });
        }

        window.transform.SetAsLastSibling();
        window.ShowWindow();
    }

    /// <summary>
    /// Closes the window last shown with a way back, and shows again what it hid.
    /// </summary>
    public void ReturnWindow()
    {
        // An entry whose window was already hidden some other way is discarded, and the loop moves
        // on to the next older entry.
        while (backSequence.Count > 0)
        {
            BackWindowSequenceData back = backSequence[backSequence.Count - 1];
            backSequence.RemoveAt(backSequence.Count - 1);
            if (!IsShown(back.hideTargetWindow))
                continue;
            back.hideTargetWindow.HideWindow(null);
            foreach (WindowID id in back.backShowTargets)
            {
                UIBaseWindow window = GetWindow(id);
                window.transform.SetAsLastSibling();
                window.ShowWindow();
            }
            // Each call undoes only one entry.
            return;
        }
    }

    public void HideWindow(WindowID id, System.Action onComplete)
    {
        UIBaseWindow window;
        // The callback still runs immediately when the window is unknown or already hidden.
        if (allWindows.TryGetValue(id, out window) && IsShown(window))
            window.HideWindow(onComplete);
        else if (onComplete != null)
            onComplete();
    }

    public T GetGameWindowScript<T>(WindowID id) where T : UIBaseWindow
    {
        UIBaseWindow window;
        // Returns null when the view was never loaded or is not of type T.
        return allWindows.TryGetValue(id, out window) ? window as T : null;
    }

    public void ShowTipsView(string text)
    {
        // ShowWindow runs first because it loads the view; GetGameWindowScript only reads the
        // cache.
        ShowWindow(WindowID.WindowID_Tips);
        GetGameWindowScript<UITips>(WindowID.WindowID_Tips).InitTipsText(text);
    }

    public void ShowMessageBox(string text, UIEventListener.VoidDelegate left, UIEventListener.VoidDelegate right)
    {
        ShowWindow(WindowID.WindowID_MessageBox);
        UIMessageBox box = GetGameWindowScript<UIMessageBox>(WindowID.WindowID_MessageBox);
        box.SetContent(text);
        box.SetLeftBtnCallBack(left);
        box.SetRightBtnCallBack(right);
    }

    public void ShowMessageBox(string text, UIEventListener.VoidDelegate center, string centerBtnName)
    {
        ShowWindow(WindowID.WindowID_MessageBox);
        UIMessageBox box = GetGameWindowScript<UIMessageBox>(WindowID.WindowID_MessageBox);
        box.SetContent(text);
        box.SetCenterBtnCallBack(center, centerBtnName);
    }

    public void CloseMessageBox()
    {
        HideWindow(WindowID.WindowID_MessageBox, null);
    }

    public void ShowRewards(List<RewardData> rewards, string tips)
    {
        ShowWindow(WindowID.WindowID_ShowRewards);
        GetGameWindowScript<UIShowRewards>(WindowID.WindowID_ShowRewards).ShowRewards(rewards, tips);
    }

    /// <summary>
    /// The waiting indicator over every window, while a reply is late.
    /// </summary>
    public void ShowNetDelay()
    {
        // Reading UIRoot ensures the root and its children exist. The other methods below that
        // read UIRoot into an unused variable do so for the same reason.
        GameObject go = UIRoot;
        // Moving it to the last child places it after every window under the root.
        netDelay.transform.SetAsLastSibling();
        netDelay.SetActive(true);
    }

    public void HideNetDelay()
    {
        GameObject go = UIRoot;
        netDelay.SetActive(false);
    }

    public void ShowBackgroundByType(BackgroundImgType type)
    {
        GameObject go = UIRoot;
        background.spriteName = type.ToString();
    }

    public void ShowSceneEffect()
    {
        GameObject go = UIRoot;
        sceneEffect.SetActive(true);
    }

    public void HideSceneEffect()
    {
        GameObject go = UIRoot;
        sceneEffect.SetActive(false);
    }

    public void ShowAdvertising()
    {
        // The advertising view is loaded once and then reused; each call shows it and runs
        // InitView again.
        if (advertising == null)
        {
            GameObject prefab = Resources.Load(UIResourceDefine.UIPrefabPath + "Advertising") as GameObject;
            advertising = Object.Instantiate(prefab, UIRoot.transform).GetComponent<Advertising>();
        }
        advertising.gameObject.SetActive(true);
        advertising.InitView();
    }
}
