/*
 * A pop-up that shows up to three reward types with their counts and closes itself 2.1 seconds
 * after ShowRewards unless the mask is clicked first. ShowWindow hides all rows; ShowRewards then
 * turns on the row for each reward type from 1 to 3, writes its count, lays out the grid, replays
 * the alpha and position tweens and schedules CloseWindow. Both ways of closing go through
 * UIManager.ReturnWindow.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShowRewards : UIBaseWindow
{
    private GameObject btnClose;
    private UIGrid grid;
    private GameObject reward1;
    private GameObject reward2;
    private GameObject reward3;
    private UILabel cnt1;
    private UILabel cnt2;
    private UILabel cnt3;
    private UILabel lblTips;
    private TweenAlpha tweenAlpha;
    private TweenPosition tweenPos;

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_ShowRewards;
        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "mask").gameObject;

        grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "BG/Grid");
        reward1 = GameUtility.FindDeepChild(gameObject, "BG/Grid/reward1").gameObject;
        reward2 = GameUtility.FindDeepChild(gameObject, "BG/Grid/reward2").gameObject;
        reward3 = GameUtility.FindDeepChild(gameObject, "BG/Grid/reward3").gameObject;
        cnt1 = GameUtility.FindDeepChild<UILabel>(gameObject, "BG/Grid/reward1/cnt");
        cnt2 = GameUtility.FindDeepChild<UILabel>(gameObject, "BG/Grid/reward2/cnt");
        cnt3 = GameUtility.FindDeepChild<UILabel>(gameObject, "BG/Grid/reward3/cnt");

        lblTips = GameUtility.FindDeepChild<UILabel>(gameObject, "BG/tips");
        tweenAlpha = GameUtility.FindDeepChild<TweenAlpha>(gameObject, "BG");
        tweenPos = GameUtility.FindDeepChild<TweenPosition>(gameObject, "BG");

        UIEventListener.Get(btnClose).onClick = delegate(GameObject a)
        {
            SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
            // Cancelling the timer stops ReturnWindow from being called a second time after a
            // manual close.
            CancelInvoke("CloseWindow");
            UIManager.GetInstance().ReturnWindow();
        };
    }

    public override void InitWindowData()
    {
        base.InitWindowData();

		windowData.showMode = UIWindowShowMode.NeedBack;
        windowData.windowType = UIWindowType.PopUp;
    }

    public override void ShowWindow()
    {
        base.ShowWindow();

        // Rows are hidden on every show, so ShowRewards must come after ShowWindow.
        reward1.SetActive(false);
        reward2.SetActive(false);
        reward3.SetActive(false);
    }

    public void ShowRewards(List<RewardData> rewards, string tips)
    {
        // Types other than 1, 2 and 3 are ignored. A repeated type overwrites the count, so
        // rewards (1,5) then (1,3) show "X3".
        for(int i = 0; i < rewards.Count; i++)
        {
            if(rewards[i].type == 1)
            {
                reward1.SetActive(true);
                cnt1.text = "X" + rewards[i].cnt.ToString();
            }
            else if(rewards[i].type == 2)
            {
                reward2.SetActive(true);
                cnt2.text = "X" + rewards[i].cnt.ToString();
            }
            else if(rewards[i].type == 3)
            {
                reward3.SetActive(true);
                cnt3.text = "X" + rewards[i].cnt.ToString();
            }
        }

        // The grid is laid out again after the rows are switched on or off.
        grid.Reposition();
        lblTips.text = tips;

        // Resetting first makes a second call replay the tweens from the start.
        tweenAlpha.ResetToBeginning();
        tweenPos.ResetToBeginning();

        tweenAlpha.PlayForward();
        tweenPos.PlayForward();

        // Only one auto-close is pending at a time, and each call restarts the 2.1-second
        // countdown.
        CancelInvoke("CloseWindow");
        Invoke("CloseWindow", 2.1f);
    }

    private void CloseWindow()
    {
        UIManager.GetInstance().ReturnWindow();
    }
}

/// <summary>
/// Carries one reward for ShowRewards: type picks the row (1 to 3) and cnt is the shown count.
/// </summary>
public class RewardData
{
    public int type;
    public int cnt;

	public RewardData(int _type, int _cnt)
    {
        type = _type;
        cnt = _cnt;
    }
}
