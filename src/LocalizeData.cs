using UnityEngine;

/// <summary>
/// 简单数据类 用于封装一些数据信息
/// 替换标签的相关多语言适配信息
/// 如大小 ，字体的对齐方式 ， 位置
/// </summary>
[System.Serializable]
public class LocalizeData
{
    public Vector3 localPosition;                                           // 原物体的位置

    /// <summary>
    /// Matched against ConfigData.LANGUAGE; the first matching entry in special is used.
    /// </summary>
    public Language language = Language.ZH_CN;                              // 语言

    /// <summary>
    /// A label wider than this is clamped to this width and its text shrunk.
    /// </summary>
    public int maxWidth = 1000;                                             // 最大宽度

    public MultiAlignment alignment = MultiAlignment.center;                // 内容适配方式

    public Vector3 localScale = Vector3.one;                                // 原大小
}
