/*
 * Switches a UISprite's name, position, scale and size to the entry matching the current language,
 * on Start and whenever the static Refresh is raised.
 */
using UnityEngine;
using System;

/// <summary>
/// 多语言里面的多图素材管理类
/// </summary>
public class MultiSprite : MonoBehaviour
{
    public delegate void RefreshHandler();

    public static event RefreshHandler refresh;

    public MultiSpriteData[] spriteDatas;                      // 不同语言 图片数据适配资源

    private UISprite _sprite;

    void OnEnable()
    {
        // Cached here so it is ready before Start's first update; UpdateSprite needs it set.
        _sprite = this.gameObject.GetComponent<UISprite>();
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

    /// <summary>
    /// 刷新各个组件的多语言素材
    /// </summary>
    public static void Refresh()
    {
        if (refresh != null)
            refresh();
    }

    private void MultiLocalize_refresh()
    {
        _OnLocalize();
    }

    private void _OnLocalize()
    {
        MultiSpriteData data = null;
        if (spriteDatas != null)
        {
            data = Array.Find(spriteDatas, it => it.language == ConfigData.LANGUAGE);
        }
        // Without a matching entry the sprite keeps its current look; there is no default entry.
        if (data != null)
            UpdateSprite(data);
    }

    /// <summary>
    /// 匹配多语言图片资源
    /// </summary>
    /// <param name="data"></param>
    public void UpdateSprite(MultiSpriteData data)
    {
        _sprite.spriteName = data.spriteName;
        _sprite.transform.localPosition = data.localPosition;
        _sprite.transform.localScale = data.localScale;
        // Size is truncated to whole pixels, e.g. 120.7 becomes 120.
        _sprite.width = (int)data.spriteSize.x;
        _sprite.height = (int)data.spriteSize.y;
    }
}
