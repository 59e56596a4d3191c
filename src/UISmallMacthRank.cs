/*
 * Shows the ranking list after a small match, a group match or a final match, chosen by the static
 * match_type of 1, 2 or 3. For a coach, ShowWindow reads results already held in GameData using
 * the match_type set beforehand. For anyone else, it asks the server with CG_GET_MACTH_RESULT, and
 * the reply sets match_type and the title. Either way the rows come from _FillSmallMatchRankItem,
 * which sizes the grid to the result count and fills each row. Closing returns to a window picked
 * by login type and match_type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISmallMacthRank : UIBaseWindow
{
	/// <summary>
	/// Static, so it keeps its value between window instances and shows; the server reply
	/// overwrites it for non-coach players.
	/// </summary>
	public static int match_type = 0;

	public GameObject itemTemplate;

	private GameObject btnClose;
	private UIScrollView scrollView;
	private UIGrid grid;
	private UILabel lblTitle;
	private GameObject btnGoldTips;

	public override void InitWindowOnAwake()
	{
		this.windowID = WindowID.WindowID_SmallMatchRank;

		InitWindowData();
		base.InitWindowOnAwake ();

		btnClose = GameUtility.FindDeepChild (gameObject, "btnClose").gameObject;
		scrollView = GameUtility.FindDeepChild<UIScrollView> (gameObject, "Content/ScrollView");
		grid = GameUtility.FindDeepChild<UIGrid> (gameObject, "Content/ScrollView/Grid");
		lblTitle = GameUtility.FindDeepChild<UILabel> (gameObject, "Content/Title");
		btnGoldTips = GameUtility.FindDeepChild (gameObject, "Content/ArgsBg/btnGoldTips").gameObject;

		UIEventListener.Get (btnClose).onClick = OnClickClose;
		UIEventListener.Get (btnGoldTips).onClick = OnClickGoldTips;
	}

	public override void InitWindowData(){
		base.InitWindowData ();
		windowData.showMode = UIWindowShowMode.HideOther;
		windowData.windowType = UIWindowType.Normal;
	}

	public override void ShowWindow(){
		base.ShowWindow();

		UIManager.GetInstance().HideSceneEffect();

		// Coach data is already held locally, so only the non-coach branch needs a server request,
		// keyed by the player's account.
		if (GameData.isCoachLogin) {
			if (match_type == 1) {
				lblTitle.text = OTManager.Get("text_small_game");
				btnGoldTips.SetActive (true);
				StartCoroutine (_FillSmallMatchRankItem (GameData.model10v10Data.GetMatchResult ()));
			} else if (match_type == 2) {
				btnGoldTips.SetActive (false);
				lblTitle.text = GameData.modelMonthMatchData.room_name + OTManager.Get("text_group_match");
				StartCoroutine (_FillSmallMatchRankItem (GameData.modelMonthMatchData.groupModelData.GetMatchResult ()));
			} else if (match_type == 3) {
				btnGoldTips.SetActive (false);
				lblTitle.text = GameData.modelMonthMatchData.room_name + OTManager.Get("text_final_match");
				StartCoroutine (_FillSmallMatchRankItem (GameData.modelMonthMatchData.finalModelData.GetMatchResult ()));
			}
		} else {
			lblTitle.text = string.Empty;
			btnGoldTips.SetActive (true);
			SpObject rUseParam = new SpObject (SpObject.ArgType.Table, new object[]{
				"account", GameData.playerData.account
			});
			Message.Send (MsgType.CG_GET_MACTH_RESULT, rUseParam, new Message.PtAction (Get_Match_Result_Callback), true);
		}
	}

	/// <summary>
	/// 重载HideWindowDirectly (只限于该界面不需要退出动画 的情况下 才可以调用)
	/// </summary>
	public override void HideWindowDirectly()
	{
		base.HideWindowDirectly ();

		Message.RemoveProtocolCallback (MsgType.CG_GET_MACTH_RESULT,Get_Match_Result_Callback);
	}

	private void OnClickClose(GameObject go){
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		// A coach returns to the window the match came from (type select, month room or month
		// hall); other players always go to the main window.
		if (GameData.isCoachLogin) {
			if (match_type == 1) {
				UIManager.GetInstance ().ShowWindow (WindowID.WindowID_MatchTypeSelect);
			} else if (match_type == 2) {
				UIManager.GetInstance ().ShowWindow (WindowID.WindowID_MonthMatchRoom);
			} else if (match_type == 3) {
				UIManager.GetInstance ().ShowWindow (WindowID.WindowID_MonthMatchHall);
			}
		} else {
			UIManager.GetInstance ().ShowWindow (WindowID.WindowID_Main);
		}
	}

	private void OnClickGoldTips(GameObject go){
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		UIManager.GetInstance ().ShowTipsView (OTManager.Get("tips_get_10v10_reward_only_3_times"));
	}

	public void Get_Match_Result_Callback(TimeCode timeCode, SpObject response = null, SpObject request=null )
	{
		if(timeCode == TimeCode.OK)
		{
			UIManager.GetInstance().HideNetDelay();

			// A match_type of 0 leaves the title as the empty string set in ShowWindow and fills
			// no rows.
			match_type = response ["match_type"].AsInt();
			if (match_type == 1) {
				lblTitle.text = OTManager.Get("text_small_game");
			} else if (match_type == 2) {
				lblTitle.text = response ["room_name"].AsString() + OTManager.Get("text_group_match");
			} else if (match_type == 3) {
				lblTitle.text = response ["room_name"].AsString() + OTManager.Get("text_final_match");
			}

			if (match_type != 0 ) {
				if (response ["match_results"] != null ) {
					StartCoroutine (_FillSmallMatchRankItem (response ["match_results"]));
				} 
			}
		}
		else if(timeCode == TimeCode.TimeDelay)
		{
			UIManager.GetInstance().ShowNetDelay();
		}
		else if(timeCode == TimeCode.TimeOut)
		{
			UIManager.GetInstance().HideNetDelay();
			UIManager.GetInstance().ShowTipsView (OTManager.Get("tips_network_not_good"));
		}
	}

	/// <summary>
	/// Resizes the grid to exactly one row per result, then fills each row. Example: 5 rows and 3
	/// results destroys rows 4 and 3; 2 rows and 4 results adds 2.
	/// </summary>
	IEnumerator _FillSmallMatchRankItem(SpObject match_results)
	{
		int memsCnt = match_results.GetCount ();

		int cnt = 0;
		if (memsCnt < grid.transform.childCount) {
			cnt = grid.transform.childCount - 1;

			while (cnt > memsCnt - 1) {
				GameObject.Destroy (grid.transform.GetChild (cnt).gameObject);
				cnt--;
			}

			// Destroy takes effect only at the end of the frame, so this wait lets childCount drop
			// to the result count before the fill loop reads it.
			yield return new WaitForEndOfFrame ();
		} else {
			cnt = grid.transform.childCount;
			while (cnt < memsCnt) {
				NGUITools.AddChild (grid.gameObject, itemTemplate);
				cnt++;
			}
		}

		for (int i = 0; i < grid.transform.childCount; i++) {
			GameObject itemObj = grid.transform.GetChild (i).gameObject;
			itemObj.SetActive (true);

			SmallMatchRankItem itemScript = itemObj.GetComponent<SmallMatchRankItem> ();
			// Rank is the index plus one. The reward config depends on rank, total entrants and
			// match type, so the same rank can pay differently in larger matches.
			itemScript.InitItem (ConfigData.instance.pkConfig.GetRewardConfig (i + 1, memsCnt, match_type), match_results [i]);


		}
		grid.Reposition ();
		// Reposition and ResetPosition run after all rows are filled, so the list lays out from
		// its top with the final row count.
		scrollView.ResetPosition ();
		yield return 0;
	}
}
