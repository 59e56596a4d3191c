/*
 * Two plain data holders with public fields and no logic: per-window settings, and a back-step
 * record pairing a window to hide with the IDs to show.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  窗口类型：作用不同不同
/// </summary>
public class WindowData
{
    public bool isStartWindow;                                  // 是否是起始窗口
    public UIWindowType windowType;
    public UIWindowShowMode showMode;
    public UIWindowColliderMode colliderMode;
}

/// <summary>
/// 后退时对应的窗口数据
/// </summary>
public class BackWindowSequenceData
{
    public UIBaseWindow hideTargetWindow;
    public List<WindowID> backShowTargets;
}
