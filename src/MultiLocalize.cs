/*
 * Fills an NGUI label with the text for its key from a static lookup set by Init, and applies the
 * per-language position, scale, width cap and alignment chosen from special or normal. When the
 * label belongs to a parent UIInput, the text goes to that input's default text instead. Refresh
 * raises a static event every instance subscribes to from Start until OnDestroy, so a language
 * switch re-localizes all live labels.
 */
using UnityEngine;
using System;

/// <summary>
/// 多语言
/// </summary>
public class MultiLocalize : MonoBehaviour
{
    public delegate void RefreshHandler();

    public static event RefreshHandler refresh;

    /// <summary>
    /// Overwritten from the chosen LocalizeData on every update, so values set here in the
    /// inspector do not last.
    /// </summary>
    public int maxWidth = 1000;

    public MultiAlignment alignment = MultiAlignment.center;

    public string key;

    public LocalizeData normal;                   // 表示默认的适配配置 适配列表里没有的类型都采用此配置

    public LocalizeData[] special;                  // 各国语言的适配配置

    private UILabel _lbl = null;                    // 文本

    private UIInput _input = null;                  // 输入组件

    private bool _isInited = false;                      // 初始化完成

    private static IOTManager _OTManager; //多语言api回调

    /// <summary>
    /// Until Init runs, localizing does nothing and labels stay empty in play mode.
    /// </summary>
    public static void Init(IOTManager manager)
    {
        _OTManager = manager;
    }

    public static void Refresh()
    {
        if (refresh != null)
            refresh();
    }

    void OnEnable()
    {
        _lbl = GetComponent<UILabel>();
        if (Application.isPlaying && _lbl != null)
            _lbl.text = string.Empty;   //防止组建在产品阶段被挂载到界面会保存界面的状态

        // Also runs on each re-enable; on the first enable Start localizes a second time.
        _OnLocalize();
       
    }

    void Start()
    {
        refresh += MultiLocalize_refresh;
        _OnLocalize();
    }

    void OnDestroy()
    {
        refresh -= MultiLocalize_refresh;
    }

    private void MultiLocalize_refresh()
    {
        _OnLocalize();
    }

    private void _OnLocalize()
    {
        if (_OTManager != null && !string.IsNullOrEmpty(key))
        {
            string value = _OTManager.GetOT(key);
            _UpdateContent(value);
        }
    }

    /// <summary>
    /// Update content according to the configuration. Normally you shouldn't need to call this on your own.
    /// </summary>
    public void UpdateContent()
    {
        // Passing null keeps the current text and only reapplies layout, width and alignment.
        _UpdateContent(null);
    }


    /// <summary>
    /// Update localization.
    /// </summary>
    private void _UpdateContent(string value)
    {
        _InitComponents();
        if (_lbl != null)
        {
            // UpdateContent passes no text: the one shown stays.
            if (_input != null && _input.label == _lbl)
                _input.defaultText = value ?? _input.defaultText;
            else _lbl.text = value ?? _lbl.text;

            // Only wider labels change: width 1200 with maxWidth 1000 switches to shrinking and
            // sets width 1000; a narrower label is left alone.
            if (_lbl.width > maxWidth)
            {
                _lbl.overflowMethod = UILabel.Overflow.ShrinkContent;
                _lbl.width = maxWidth;
            }
        }
        _AlignmentFont();
    }

    /// <summary>
    /// 初始化组件并设置好相应的多语言适配
    /// </summary>
    private void _InitComponents()
    {
        if (!_isInited)
        {
            _lbl = GetComponent<UILabel>();
            // Components are looked up once, but the language data below is reapplied on every
            // update.
            _input = NGUITools.FindInParents<UIInput>(gameObject);
            _isInited = true;
        }
        _InitLocalizeData();
    }
    /// <summary>
    /// 字体位置调整
    /// </summary>
    private void _AlignmentFont()
    {
        // Any other alignment value leaves the label's alignment unchanged.
        switch (alignment)
        {
            case MultiAlignment.Left:
                if (_lbl != null)
                    _lbl.alignment = NGUIText.Alignment.Left;
                break;
            case MultiAlignment.center:
                if (_lbl != null)
                    _lbl.alignment = NGUIText.Alignment.Center;
                break;
            case MultiAlignment.right:
                if (_lbl != null)
                    _lbl.alignment = NGUIText.Alignment.Right;
                break;
        }
    }

    /// <summary>
    /// 将当前语言适配信息赋值给标签
    /// </summary>
    private void _InitLocalizeData()
    {
        LocalizeData data = null;
        if (special != null)
        {
            // The first entry for the current language wins; with no match or no special array,
            // normal is used and must be set.
            data = Array.Find(special, it => it.language == ConfigData.LANGUAGE);
        }
        if (data == null)
            data = normal;

        alignment = data.alignment;
        maxWidth = data.maxWidth;
        transform.localPosition = data.localPosition;

        if (_lbl != null)
        {
            _lbl.transform.localScale = data.localScale;
        }
    }
}
