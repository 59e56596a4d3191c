/*
 * Runs the mini-game window: it shows score, gold and a time bar, sends left and right moves to
 * the game manager, and handles pause, restart, exit, the rank window and game over. ShowWindow
 * resets the data, ends any game still in progress and starts a new one. The countdown coroutine
 * starts only on the first move, and pause, the rank button and game over stop it. While shown,
 * the window handles three messages: game over sends the result to the server, an update redraws
 * the labels, and continue resumes the countdown. The result callback raises the stored best
 * score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMiniGame : UIBaseWindow
{
	private GameObject pauseObj;
	private GameObject overObj;
	
	private UILabel lblScore;
	private UILabel lblGold;
	
	private GameObject btnPause;
	private GameObject btnLeft;
	private GameObject btnRight;
	private UIProgressBar timeProBar;
	private GameObject bright;
	
	private GameObject btnRank;

	private GameObject btnExit;
	private GameObject btnContinue;
	private GameObject btnAgain;

	// Total
	private UILabel lblFinalScore;
	private UILabel lblBestScore;
	private UILabel lblFinalGold;
	private GameObject btnOverAgain;
	private GameObject btnOverExit;

	/// <summary>
	/// True from the first accepted move until game over, a restart or a new ShowWindow. Continue
	/// restarts the countdown only while it is set.
	/// </summary>
	private bool isGameStart = false;

	/// <summary>
	/// The same list is registered in ShowWindow and removed in HideWindowDirectly, so these
	/// messages arrive only while the window is shown.
	/// </summary>
	private List<string> MessageList;

	public UIMiniGame()
	{
		// 初始化消息：自行添加消息后必须在此处添加消息名
		MessageList = new List<string>() 
		{
			"mini_game_over",
			"update_mini_game_view",
			"mini_game_continue"
		};
	}

	/// <summary>
	/// Inits the window on awake.
	/// </summary>
	public override void InitWindowOnAwake()
	{
		// 必须指定窗体名
		windowID = WindowID.WindowID_MiniGame;
		// 初始化窗體屬性
		InitWindowData();
		base.InitWindowOnAwake();


		// 获取控件
		pauseObj = GameUtility.FindDeepChild(gameObject, "Pause").gameObject;
		overObj = GameUtility.FindDeepChild(gameObject, "Over").gameObject;

		lblScore = GameUtility.FindDeepChild<UILabel>(gameObject, "Normal/topcontent/bg/lblScore");
		lblGold = GameUtility.FindDeepChild<UILabel>(gameObject, "Normal/topcontent/bg/lblGold");

		btnPause = GameUtility.FindDeepChild(gameObject, "Normal/topcontent/btnPause").gameObject;
		btnLeft = GameUtility.FindDeepChild(gameObject, "Normal/btnLeft").gameObject;
		btnRight = GameUtility.FindDeepChild(gameObject, "Normal/btnRight").gameObject;
		timeProBar = GameUtility.FindDeepChild<UIProgressBar>(gameObject, "Normal/buttomcontent/probar");
		bright = GameUtility.FindDeepChild(gameObject, "Normal/buttomcontent/bright").gameObject;
		btnRank = GameUtility.FindDeepChild(gameObject, "Normal/btnRank").gameObject;

		btnExit = GameUtility.FindDeepChild(gameObject, "Pause/btnExit").gameObject;
		btnContinue = GameUtility.FindDeepChild(gameObject, "Pause/btnContinue").gameObject;
		btnAgain = GameUtility.FindDeepChild(gameObject, "Pause/btnAgain").gameObject;

		lblFinalScore = GameUtility.FindDeepChild<UILabel>(gameObject, "Over/lblScore");
		lblBestScore = GameUtility.FindDeepChild<UILabel>(gameObject, "Over/lblBestScore");
		lblFinalGold = GameUtility.FindDeepChild<UILabel>(gameObject, "Over/lblGold");
		btnOverAgain = GameUtility.FindDeepChild(gameObject, "Over/btnAgain").gameObject;
		btnOverExit = GameUtility.FindDeepChild(gameObject, "Over/btnExit").gameObject;

		// 响应事件
		UIEventListener.Get(btnPause).onClick = OnClickPause;
		UIEventListener.Get(btnLeft).onClick = OnClickLeft;
		UIEventListener.Get(btnRight).onClick = OnClickRight;
		UIEventListener.Get(btnExit).onClick = OnClickExit;
		UIEventListener.Get(btnContinue).onClick = OnClickContinue;
		UIEventListener.Get(btnAgain).onClick = OnClickAgain;
		UIEventListener.Get(btnOverAgain).onClick = OnClickAgain;
		UIEventListener.Get(btnOverExit).onClick = OnClickExit;
		UIEventListener.Get(btnRank).onClick = OnClickRank;
	}
	
	//初始化/重置 窗口属性
	public override void InitWindowData()
	{
		base.InitWindowData();
		// 设置为最上层的窗体
		windowData.showMode = UIWindowShowMode.HideOther;
		windowData.windowType = UIWindowType.Normal;
	}


	/// <summary>
	/// Shows the window.
	/// </summary>
	public override void ShowWindow()
	{
		// 基类
		base.ShowWindow();
		// 添加消息
		RegisterMessage(this, MessageList);
		// 显示迷你游戏背景
		UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Mini_Game_BG);
		// 显示界面后UI的处理
		pauseObj.SetActive(false);
		overObj.SetActive(false);
		bright.SetActive(false);
		// 初始化游戏数据
		GameData.miniGameData.ResetData();
		// A game left without Exit (the window hidden by a profile opened from the rank) gives
		// its boards back first, so the pools are full again and the piece is the chosen top's.
		MiniGameMangager.GetInstance().OverMiniGame();
		// 开始迷你游戏
		MiniGameMangager.GetInstance().StartMiniGame();
		// 更新迷你游戏界面
		UpdateMiniGameView();
		// 迷你游戏是否开始
		isGameStart = false;
	}

	/// <summary>
	/// Hides the window directly.
	/// </summary>
	public override void HideWindowDirectly()
	{
		// 基类
		base.HideWindowDirectly();
		// 移除消息监听
		RemoveMessage(this, MessageList);
		// 显示主界面背景
		UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Main_BG);
	}


	/// <summary>
	/// 更新迷你游戏界面
	/// </summary>
	private void UpdateMiniGameView()
	{
		// 当前分数和金币
		lblScore.text = GameData.miniGameData.curScore.ToString();
		lblGold.text = GameData.miniGameData.curGold.ToString();
		// 结束分数和金币
		lblFinalScore.text = GameData.miniGameData.curScore.ToString();
		lblFinalGold.text = GameData.miniGameData.curGold.ToString();
		// The best label shows the larger of this round's score and the stored max_score.
		// max_score itself changes only in the result callback.
		lblBestScore.text = (GameData.miniGameData.curScore > GameData.playerData.max_score ?
		                     GameData.miniGameData.curScore : GameData.playerData.max_score).ToString();
		// 更新进度条
		timeProBar.value = GameData.miniGameData.leftTime / GameData.miniGameData.maxLeftTime;
	}

	/// <summary>
	/// 倒计时
	/// </summary>
	/// <returns>The down.</returns>
	IEnumerator CountDown()
	{
		while(GameData.miniGameData.leftTime > 0)
		{
			// Each frame, the bar shows leftTime as a fraction of maxLeftTime. For example, 15
			// left out of 60 gives 0.25.
			timeProBar.value = GameData.miniGameData.leftTime / GameData.miniGameData.maxLeftTime;
			// bright is shown only while fewer than ten seconds remain.
			if(GameData.miniGameData.leftTime < 10)
			{
				bright.SetActive(true);
			} else {
				bright.SetActive(false);
			}
			yield return new WaitForEndOfFrame();
			// Time is taken off after the yield, so the loop can end with leftTime slightly below
			// zero. The check below treats zero or less as the end.
			GameData.miniGameData.leftTime -= Time.deltaTime;
		}

		// A stopped coroutine never reaches this point, so from here game over is sent only when
		// time has run out.
		if(GameData.miniGameData.leftTime <= 0)
		{
			Facade.Instance.SendMessageCommand("mini_game_over");
		}
	}

	private void OnClickPause(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		pauseObj.SetActive(true);
		// The coroutine is stopped by the same string it was started with. Unity's StopCoroutine
		// by name affects only coroutines started by name.
		StopCoroutine("CountDown");
	}

	private void OnClickLeft(GameObject go)
	{
		if(GameData.miniGameData.isCanMove)
		{
			// isCanMove is cleared before the move, so further taps are ignored until it is set
			// true again outside this window.
			GameData.miniGameData.isCanMove = false;
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
			MiniGameMangager.GetInstance().MoveTopDan(true);
			// The first accepted move starts the countdown, so no time is lost before the player
			// acts.
			if(!isGameStart)
			{
				StartCoroutine("CountDown");
				isGameStart = true;
			}
		}
	}

	private void OnClickRight(GameObject go)
	{
		if(GameData.miniGameData.isCanMove)
		{
			GameData.miniGameData.isCanMove = false;
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
			// Same as the left button, except that false is passed for the right side.
			MiniGameMangager.GetInstance().MoveTopDan(false);
			if(!isGameStart)
			{
				StartCoroutine("CountDown");
				isGameStart = true;
			}
		}
	}

	private void OnClickExit(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// The game is ended through the manager before the main window is shown.
		MiniGameMangager.GetInstance().OverMiniGame();
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
	}

	private void OnClickContinue(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		pauseObj.SetActive(false);
		// Restarts the countdown from the current leftTime, so time spent paused is not counted;
		// before the first move the countdown has not started, and the first move starts it.
		if(isGameStart)
			StartCoroutine("CountDown");
	}

	private void OnClickAgain(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		pauseObj.SetActive(false);
		overObj.SetActive(false);
		// A restart resets the data and calls StartPlayAgain, not StartMiniGame. As after
		// ShowWindow, the countdown then waits for the next first move.
		GameData.miniGameData.ResetData();
		MiniGameMangager.GetInstance().StartPlayAgain();
		UpdateMiniGameView();
		isGameStart = false;
	}

	private void OnClickRank(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		StopCoroutine("CountDown");
		// Tells the rank window it was opened from the mini-game. The countdown is stopped here,
		// and "mini_game_continue" restarts it once the first move has started it.
		GameData.miniGameData.isMiniToRank = true;
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_Rank);
	}


	/// <summary>
	/// 消息处理
	/// </summary>
	/// <param name="message">Message.</param>
	public override void OnMessage(IMessage message)
	{
		string name = message.Name;
		switch(name)
		{
		case "mini_game_over":
		{
			// Game over shows the over panel and stops the countdown. It clears isGameStart so a
			// later continue does not restart the countdown, then sends the account, score and
			// gold to the server.
			overObj.SetActive(true);
			StopCoroutine("CountDown");
			isGameStart = false;
			bright.SetActive(false);
			SpObject request = new SpObject(SpObject.ArgType.Table,
			                                "account", GameData.playerData.account,
			                                "score", GameData.miniGameData.curScore,
			                                "gold", GameData.miniGameData.curGold);
			// The request object comes back to the callback, which reads the sent score from it.
			Message.Send(MsgType.CG_SET_MINI_GAME_RESULT, request, Set_Mini_Game_Result_Callback, true);
		}
			break;
		case "update_mini_game_view":
			UpdateMiniGameView();
			break;
		case "mini_game_continue":
			// Only a game that has already started resumes, the same rule OnClickContinue follows.
			if(isGameStart)
				StartCoroutine("CountDown");
			break;
		}
	}

	public void Set_Mini_Game_Result_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		// max_score rises only when the call returns OK, the response's ok flag is true and the
		// sent score beats it. For example, 150 over 120 stores 150, while a failure or a sent
		// score of 120 leaves it unchanged.
		if(timeCode == TimeCode.OK)
		{
			if(SOReader.ReadBool(response, "ok", false))
			{
				if(SOReader.ReadInt(request, "score", 0) > GameData.playerData.max_score)
				{
					GameData.playerData.max_score = SOReader.ReadInt(request, "score", 0);
				}				
			}
		}
	}
}
