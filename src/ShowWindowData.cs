using UnityEngine;
using System;

/// <summary>
/// 窗口显示数据
/// </summary>
public class ShowWindowData
{
    public bool forceResetWindow = false;           // 强制重新初始化窗口
    public bool forceClearBackSeqData = false;      // 强制清除后退队列数据
    /// <summary>
    /// Untyped and null by default, so a window must handle having no data.
    /// </summary>
    public System.Object data = null;               // 窗口显示的数据
}
