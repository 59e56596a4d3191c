/*
 * A pop-up task window lists a sign-in task, two match tasks, two weekly tasks, an optional union
 * task and an optional union notice, all taken from GameData. While the window is shown it
 * receives "get_task_reward" messages and forwards each one to the server as a reward request. The
 * reply callback marks the task as status 2, redraws the list, applies the reward multiplied by
 * the server's rate to the player data and saves it. Hiding the window unregisters both the
 * message and the protocol callback and re-enables model rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITask : UIBaseWindow
{
	private GameObject btnClose;
	private UIScrollView scrollView;
	private TaskItem signTaskItem;
	private List<TaskItem> mathTaskItems = new List<TaskItem> ();
	private GameObject unionTaskObj;
	private GameObject unionNoticeObj;
	private TaskItem unionTaskItem;
	private UILabel noticeDesc;
	private GameObject noticeBg;
	private List<TaskItem> weeklyTaskItems = new List<TaskItem> ();
	private List<string> MessageList = new List<string> {"get_task_reward" };
	
	public override void InitWindowOnAwake ()
	{
		// windowID and the pop-up, need-back settings are set before the base initialisation runs.
		windowID = WindowID.WindowID_Task;
		InitWindowData ();
		base.InitWindowOnAwake ();
		btnClose = GameUtility.FindDeepChild (gameObject, "Content/btnClose").gameObject;
		scrollView = GameUtility.FindDeepChild<UIScrollView> (gameObject, "Content/ScrollView");
		signTaskItem = GameUtility.FindDeepChild<TaskItem> (gameObject, "Content/ScrollView/SignTaskItem");
		mathTaskItems.Add (GameUtility.FindDeepChild<TaskItem> (gameObject, "Content/ScrollView/MatchTaskItem1"));
		mathTaskItems.Add (GameUtility.FindDeepChild<TaskItem> (gameObject, "Content/ScrollView/MatchTaskItem2"));
		unionTaskObj = GameUtility.FindDeepChild (gameObject, "Content/ScrollView/unionTaskTitle").gameObject;
		unionNoticeObj = GameUtility.FindDeepChild (gameObject, "Content/ScrollView/unionNoticeTitle").gameObject;
		unionTaskItem = GameUtility.FindDeepChild<TaskItem> (gameObject, "Content/ScrollView/unionTaskTitle/UnionTaskItem");
		noticeDesc = GameUtility.FindDeepChild<UILabel> (gameObject, "Content/ScrollView/unionNoticeTitle/UnionNoticeItem/desc");
		noticeBg = GameUtility.FindDeepChild (gameObject, "Content/ScrollView/unionNoticeTitle/UnionNoticeItem/bg").gameObject;
		weeklyTaskItems.Add (GameUtility.FindDeepChild<TaskItem> (gameObject, "Content/ScrollView/WeekTaskItem1"));
		weeklyTaskItems.Add (GameUtility.FindDeepChild<TaskItem> (gameObject, "Content/ScrollView/WeekTaskItem2"));
		
		UIEventListener.Get (btnClose).onClick = OnClickClose;
	}
	
	public override void InitWindowData ()
	{
		base.InitWindowData ();
		windowData.showMode = UIWindowShowMode.NeedBack;
		windowData.windowType = UIWindowType.PopUp;
	}
	
	public override void ShowWindow ()
	{
		base.ShowWindow ();
		ModelManager.Instance.SetIsCanRotation (false);
		// Registration lasts only while the window is visible, and HideWindow removes it again.
		RegisterMessage (this, MessageList);
		UpdateTaskView ();
    scrollView.ResetPosition();
	}
	
	public override void HideWindow (System.Action action = null)
	{
		base.HideWindow (action);
		ModelManager.Instance.SetIsCanRotation (true);
		RemoveMessage (this, MessageList);
		Message.RemoveProtocolCallback (MsgType.CG_GET_TASK_REWARD, Get_Task_Reward_Callback);
	}
	
	public void OnClickClose (GameObject go)
	{
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		UIManager.GetInstance ().ReturnWindow ();
	}
	
	private void UpdateTaskView ()
	{
		if (GameData.signTaskData != null) {
			signTaskItem.InitItem (GameData.signTaskData);
		}
		// Each group of items is filled only when GameData has at least as many entries as there
		// are items (two). If there are fewer, the items keep their previous contents.
		if (GameData.matchTaskData.Count >= mathTaskItems.Count) {
			for (int i = 0; i < mathTaskItems.Count; i++) {
				mathTaskItems [i].InitItem (GameData.matchTaskData [i]);
			}
		}
		if (GameData.weeklyTaskDatas.Count >= weeklyTaskItems.Count) {
			for (int i = 0; i < weeklyTaskItems.Count; i++) {
				weeklyTaskItems [i].InitItem (GameData.weeklyTaskDatas [i]);
			}
		}
		if (GameData.unionTaskData != null) {
			unionTaskObj.SetActive (true);
			unionTaskItem.InitItem (GameData.unionTaskData);
		} else {
			unionTaskObj.SetActive (false);
		}
		if (GameData.unionNoticDesc != string.Empty) {
			unionNoticeObj.SetActive (true);
			noticeDesc.text = GameData.unionNoticDesc;
			// The label's height sets the background width. Heights of 64 or less give 100, and
			// larger ones add 36, so 80 gives 116. The collider is centred at -endWidth/2, so it
			// spans from -endWidth to 0.
			float endWidth = noticeDesc.localSize.y;
			if (endWidth <= 64) {
				endWidth = 100;
			} else {
				endWidth = endWidth + 36;
			}
			noticeBg.GetComponent<UISprite> ().width = (int)endWidth;
			noticeBg.GetComponent<BoxCollider> ().size = new Vector3 (endWidth, 610, 1);
			noticeBg.GetComponent<BoxCollider> ().center = new Vector3 (-endWidth / 2, 0, 0);
			
			// The notice sits lower when the union task block is visible above it.
			if (unionTaskObj.activeSelf) {
				unionNoticeObj.transform.localPosition = new Vector3 (0, -335, 0);
			} else {
				unionNoticeObj.transform.localPosition = new Vector3 (0, -180, 0);
			}
		} else {
			unionNoticeObj.SetActive (false);
		}
    
	}
	
	public override void OnMessage (IMessage message)
	{
		string name = message.Name;
		switch (name) {
		case "get_task_reward":
			// The message body becomes the request, and the callback reads task_type and task_id
			// back from that same request.
			Message.Send(MsgType.CG_GET_TASK_REWARD, (SpObject)message.Body, Get_Task_Reward_Callback, true);
			break;
		}
	}
	
	/// <summary>
	/// Called with TimeDelay to show the waiting indicator, with TimeOut to show a network tip, and
	/// with Message for the actual reply.
	/// </summary>
	public void Get_Task_Reward_Callback (TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.Message) {
			UIManager.GetInstance ().HideNetDelay ();
			bool bResult = response ["ok"].AsBoolean ();
			if (bResult) {
				int nTaskType = SOReader.ReadInt(request, "task_type", 0);
				int nTaskId = SOReader.ReadInt(request, "task_id", 0);
				// Status 2 is set on success and also on refusal (see below), so the task appears
				// collected either way.
				GameData.SetTaskStatus (nTaskType, nTaskId, 2);
				UpdateTaskView ();

				int nRate = SOReader.ReadInt(response, "rate", 0);
				TaskConfig.TaskStruct curTaskStruct = ConfigData.instance.taskConfig.GetTaskConfig (request ["task_type"].AsInt (), request ["task_id"].AsInt ());
				// Task type 4, id 1 rewards soul power to the top named by the response instead of
				// gold. Experience is added in both branches, but gold only in the second.
				if (nTaskType == 4 && nTaskId == 1) {
					int nTopId = SOReader.ReadInt(response, "top_id", 0);
					string tsTopName = GameData.playerData.AddHunliByTopId (nTopId, curTaskStruct.rewardHunli * nRate);
					UIManager.GetInstance ().ShowTipsView (OTManager.Get ("tips_get_share_rewards_2", (curTaskStruct.rewardExp * nRate).ToString (), tsTopName, (curTaskStruct.rewardHunli * nRate).ToString ()));
				} else {
					List<RewardData> rewardDataList = new List<RewardData> ();
					rewardDataList.Add (new RewardData (1, curTaskStruct.rewardGold * nRate));
					rewardDataList.Add (new RewardData (2, curTaskStruct.rewardExp * nRate));
					UIManager.GetInstance ().ShowRewards (rewardDataList, OTManager.Get ("tips_rank_reward_get_success"));
					GameData.playerData.gold += curTaskStruct.rewardGold * nRate;
				}
				GameData.playerData.exp += curTaskStruct.rewardExp * nRate;
				Facade.Instance.SendMessageCommand ("user_data_update", null);
				GameData.playerData.SavePlayerData ();

				Dictionary<string, string> trackVal = new Dictionary<string, string> ();
				trackVal ["output_source"] = OTManager.Get ("text_output_5");
				// The analytics value is rewardGold × rate in both branches; with 50 gold and a
				// rate of 2 it reports 100.
				Umeng.Analytics.Event ("coin_output", trackVal, curTaskStruct.rewardGold * nRate);
			} else {
				GameData.SetTaskStatus (request ["task_type"].AsInt (), request ["task_id"].AsInt (), 2);
				UpdateTaskView ();
				Facade.Instance.SendMessageCommand ("user_data_update", null);
				UIManager.GetInstance ().ShowTipsView (OTManager.Get ("tips_task_reward_has_got"));
			}

		} else if (timeCode == TimeCode.TimeDelay) {
			UIManager.GetInstance ().ShowNetDelay ();
		} else if (timeCode == TimeCode.TimeOut) {
			UIManager.GetInstance ().HideNetDelay ();
			UIManager.GetInstance ().ShowTipsView (OTManager.Get ("tips_network_not_good"));
		}
	}
}
