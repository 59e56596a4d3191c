using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 排行榜: the rankings of players, tops, hunli gained and the mini game, each with its reward
/// table from RankConfig. It opens over the home screen, the mini game, a friend's profile and
/// the national competition; a row opens that player's profile.
/// </summary>
public class UIRank : UIBaseWindow
{
	//排行项模版 (FriendItem)
	public GameObject rankItemTemplate;
	//奖励项模版
	public GameObject rewardItemTemplate;

	private GameObject btnClose;
	//页签：玩家、陀螺、魂力增长、迷你游戏
	private List<GameObject> btnList = new List<GameObject>();
	private UIScrollView scrollView;
	private UIGrid grid;
	private UIGrid rewardGrid;
	private UILabel lblMyRank;

	public override void InitWindowOnAwake()
	{
		windowID = WindowID.WindowID_Rank;
		InitWindowData();
		base.InitWindowOnAwake();

		btnClose = GameUtility.FindDeepChild(gameObject, "BG/btnClose").gameObject;
		Transform btns = GameUtility.FindDeepChild(gameObject, "BtnList");
		for (int i = 0; i < 4; i++)
		{
			btnList.Add(btns.GetChild(i).gameObject);
			UIEventListener.Get(btnList[i]).onClick = OnClickBtn;
		}
		scrollView = GameUtility.FindDeepChild<UIScrollView>(gameObject, "ScrollView");
		grid = GameUtility.FindDeepChild<UIGrid>(gameObject, "ScrollView/Grid");
		rewardGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Reward/Grid");
		lblMyRank = GameUtility.FindDeepChild<UILabel>(gameObject, "lblMyRank");

		UIEventListener.Get(btnClose).onClick = OnClickClose;
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		// Over its opener, which stays as it was: the mini game goes on when this closes.
		windowData.showMode = UIWindowShowMode.NeedBack;
		windowData.windowType = UIWindowType.PopUp;
	}

	public override void ShowWindow()
	{
		base.ShowWindow();
		// From the mini game its own ranking, otherwise the players'.
		GetRankList(GameData.miniGameData.isMiniToRank ? 4 : 1);
	}

	public override void HideWindow(System.Action action = null)
	{
		base.HideWindow(action);
		Message.RemoveProtocolCallback(MsgType.CG_GET_RANK_LIST, Get_Rank_List_Callback);
	}

	private void OnClickClose(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		if (GameData.miniGameData.isMiniToRank)
		{
			GameData.miniGameData.isMiniToRank = false;
			Facade.Instance.SendMessageCommand("mini_game_continue");
		}
		GameData.isCyccToRank = false;
		UIManager.GetInstance().ReturnWindow();
	}

	private void OnClickBtn(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		GetRankList(btnList.IndexOf(go) + 1);
	}

	/// <summary>
	/// 1 players, 2 tops, 3 hunli gained, 4 mini game. The tab, the rows and the rewards change
	/// together when the list arrives.
	/// </summary>
	private void GetRankList(int rankType)
	{
		SpObject request = new SpObject(SpObject.ArgType.Table,
		                                "account", GameData.playerData.account,
		                                "rank_type", rankType);
		Message.Send(MsgType.CG_GET_RANK_LIST, request, Get_Rank_List_Callback, true);
	}

	/// <summary>
	/// A row opens the player's profile; closing it comes back here.
	/// </summary>
	private void OnClickItem(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		UIFriendInfo.friendAccount = go.GetComponent<FriendItem>().friendAccount;
		UIFriendInfo.isShowDeleteBtn = false;
		GameData.lastView = LastView.Rank;
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_FriendInfo);
	}

	public void Get_Rank_List_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.Success)
		{
			UIManager.GetInstance().HideNetDelay();
			int rankType = SOReader.ReadInt(request, "rank_type", 1);
			for (int i = 0; i < btnList.Count; i++)
			{
				// Child 0 is the normal look of a tab and child 1 its selected look.
				btnList[i].transform.GetChild(0).gameObject.SetActive(i != rankType - 1);
				btnList[i].transform.GetChild(1).gameObject.SetActive(i == rankType - 1);
			}

			SpObject datas = response["rank_datas"];
			int cnt = datas == null ? 0 : datas.GetCount();
			List<GameObject> items = FillGrid(grid, rankItemTemplate, cnt);
			for (int i = 0; i < cnt; i++)
			{
				// Not a friend's row (type 1), and a click here opens the profile for the rank.
				items[i].GetComponent<FriendItem>().InitItem(datas[i], 2, i + 1);
				UIEventListener.Get(items[i]).onClick = OnClickItem;
			}
			scrollView.ResetPosition();

			int myRank = SOReader.ReadInt(response, "my_rank", 0);
			lblMyRank.text = myRank > 0 ? OTManager.Get("text_rank_th", myRank.ToString()) : OTManager.Get("tips_not_rank");

			List<RankConfig.RankStruct> configs = GetRewardConfigs(rankType);
			items = FillGrid(rewardGrid, rewardItemTemplate, configs.Count);
			for (int i = 0; i < configs.Count; i++)
			{
				RankConfig.RankStruct config = configs[i];
				string ranks = config.startRank == config.endRank ? config.startRank.ToString() : config.startRank + "-" + config.endRank;
				GameUtility.FindDeepChild<UILabel>(items[i], "lblRank").text = OTManager.Get("text_rank_th", ranks);
				GameUtility.FindDeepChild<UILabel>(items[i], "lblGold").text = config.rewardGold.ToString();
				GameUtility.FindDeepChild<UILabel>(items[i], "lblExp").text = config.rewardExp.ToString();
			}
		}
		else if (timeCode == TimeCode.TimeDelay)
		{
			UIManager.GetInstance().ShowNetDelay();
		}
		else if (timeCode == TimeCode.TimeOut)
		{
			UIManager.GetInstance().HideNetDelay();
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
		}
	}

	private List<RankConfig.RankStruct> GetRewardConfigs(int rankType)
	{
		RankConfig rankConfig = ConfigData.instance.rankConfig;
		switch (rankType)
		{
		case 2: return rankConfig.GetTopConfigs();
		case 3: return rankConfig.GetAddHunliConfigs();
		case 4: return rankConfig.GetMiniGameConfigs();
		default: return rankConfig.GetPlayerConfigs();
		}
	}

	/// <summary>
	/// The first cnt children of the grid, shown, cloned from the template as needed; the rest hidden.
	/// </summary>
	private List<GameObject> FillGrid(UIGrid parent, GameObject template, int cnt)
	{
		for (int i = parent.transform.childCount; i < cnt; i++)
		{
			NGUITools.AddChild(parent.gameObject, template);
		}
		List<GameObject> items = new List<GameObject>();
		for (int i = 0; i < parent.transform.childCount; i++)
		{
			GameObject item = parent.transform.GetChild(i).gameObject;
			item.SetActive(i < cnt);
			items.Add(item);
		}
		parent.Reposition();
		return items;
	}
}
