/*
 * Runs the coach sign-in window. Showing the window clears both inputs and picks a logo by
 * language. The login button checks that both fields are filled and sends CG_COACH_LOGIN with the
 * account and password. Coach_Login_Callback then either shows an error tip and clears fields, or
 * resets the game data, stores the coach's identity in GameData.playerData, opens the coach main
 * window and saves. Hiding the window removes the callback.
 */
using UnityEngine;

public class UICoachLogin : UIBaseWindow
{
	private GameObject btnClose;
	private GameObject btnLogin;
	private UIInput account;
	private UIInput password;
	private GameObject logo_zh;
	private GameObject logo_en;
	public override void InitWindowOnAwake()
	{
		this.windowID = WindowID.WindowID_CoachLogin;
		// InitWindowData runs before base.InitWindowOnAwake, so the show mode and window type are
		// already set when the base setup runs.
		this.InitWindowData();
		base.InitWindowOnAwake();
		this.btnClose = GameUtility.FindDeepChild(base.gameObject, "btnClose").gameObject;
		this.btnLogin = GameUtility.FindDeepChild(base.gameObject, "btnLogin").gameObject;
		this.account = GameUtility.FindDeepChild<UIInput>(base.gameObject, "account/input");
		this.password = GameUtility.FindDeepChild<UIInput>(base.gameObject, "password/input");
		this.logo_zh = GameUtility.FindDeepChild(base.gameObject, "BG/logo_zh").gameObject;
		this.logo_en = GameUtility.FindDeepChild(base.gameObject, "BG/logo_en").gameObject;
		UIEventListener.Get(this.btnClose).onClick = this.OnClickClose;
		UIEventListener.Get(this.btnLogin).onClick = this.OnClickLogin;
	}
	public override void InitWindowData()
	{
		base.InitWindowData();
		this.windowData.showMode = UIWindowShowMode.HideOther;
		this.windowData.windowType = UIWindowType.Normal;
	}
	public override void ShowWindow()
	{
		base.ShowWindow();
		// Both fields are emptied on every show, so credentials typed earlier are gone when the
		// window opens again.
		this.account.value = string.Empty;
		this.password.value = string.Empty;
		UIManager.GetInstance().HideSceneEffect();
		// Only ZH_CN and EN_US switch the logos; any other language leaves both logos as they
		// already were.
		if (ConfigData.LANGUAGE == Language.ZH_CN)
		{
			this.logo_zh.SetActive(true);
			this.logo_en.SetActive(false);
		}
		else
		{
			if (ConfigData.LANGUAGE == Language.EN_US)
			{
				this.logo_zh.SetActive(false);
				this.logo_en.SetActive(true);
			}
		}
	}
	public override void HideWindowDirectly()
	{
		base.HideWindowDirectly();
		// Unregisters Coach_Login_Callback for CG_COACH_LOGIN when the window is hidden directly.
		Message.RemoveProtocolCallback(MsgType.CG_COACH_LOGIN, this.Coach_Login_Callback);
	}
	public void OnClickClose(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// Close goes back to the main window and then opens the settings window, in that order.
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main, null);
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_Setting, null);
	}
	public void OnClickLogin(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// If either field is empty, a tip is shown and only the password is cleared, so the typed
		// account stays.
		if (this.account.value == string.Empty || this.password.value == string.Empty)
		{
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_account_or_password_empty"));
			this.password.value = string.Empty;
		}
		else
		{
			// The table is built from alternating key/value entries; the callback later reads
			// "account" and "pwd" back from this same request.
			SpObject request = new SpObject(SpObject.ArgType.Table, new object[]
			{
				"account",
				this.account.value,
				"pwd",
				this.password.value
			});
			Message.Send(MsgType.CG_COACH_LOGIN, request, this.Coach_Login_Callback, true);
		}
	}
	public void Coach_Login_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		// A delay shows the network-delay indicator, while success and timeout hide it; any other
		// time code does nothing.
		if (timeCode == TimeCode.TimeSucceed)
		{
			UIManager.GetInstance().HideNetDelay();
			int errCode = response["err_code"].AsInt();
			// err_code 0 is success; 1 clears both fields; 2 clears only the password; any other
			// nonzero code changes nothing on screen.
			if (errCode != 0)
			{
				if (errCode != 1)
				{
					if (errCode == 2)
					{
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_password_error"));
						this.password.value = string.Empty;
					}
				}
				else
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_account_not_exist"));
					this.account.value = string.Empty;
					this.password.value = string.Empty;
				}
			}
			else
			{
				// LoginOut runs first, so the coach fields written below are set after whatever it
				// resets.
				GameData.LoginOut();
				// The account and password are taken from the echoed request, while uid, level and
				// name come from the response.
				GameData.playerData.account = request["account"].AsString();
				GameData.playerData.coach_pwd = request["pwd"].AsString();
				GameData.playerData.coach_uid = response["uid"].AsInt();
				GameData.playerData.coach_level = response["level"].AsInt();
				GameData.playerData.name = response["name"].AsString();
				// If union_ids is missing, union_list is left as it is; if present, the list is
				// replaced in index order.
				SpObject unionIds = response["union_ids"];
				if (unionIds != null)
				{
					GameData.playerData.union_list.Clear();
					for (int i = 0; i < unionIds.GetCount(); i++)
					{
						GameData.playerData.union_list.Add(unionIds[i].AsInt());
					}
				}
				GameData.playerData.is_coach = 1;
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach, null);
				GameData.playerData.SavePlayerData();
			}
		}
		else
		{
			if (timeCode == TimeCode.TimeDelay)
			{
				UIManager.GetInstance().ShowNetDelay();
			}
			else
			{
				if (timeCode == TimeCode.TimeOut)
				{
					UIManager.GetInstance().HideNetDelay();
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
				}
			}
		}
	}
}
