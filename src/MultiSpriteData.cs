/*
 * Per-language sprite settings; MultiSprite picks the entry whose language matches and copies
 * these values onto its UISprite.
 */
using UnityEngine;
[System.Serializable]
public class MultiSpriteData
{
    public string spriteName;                           // 资源名称

    public Vector3 localPosition;                       // 图标适配的位置信息

    public Vector2 spriteSize;                          // 图标大小

    public Language language = Language.ZH_CN;          // 语言类型

    public Vector3 localScale = Vector3.one;            // 图标缩放比例
}
