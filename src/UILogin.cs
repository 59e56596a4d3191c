/*
 * Runs the player login window, offering QQ, QR-code and NFC sign-in plus a return button. QQ and
 * QR sign-in start outside this class. OnMessage turns the "get_qq_account" and "qrcode_get"
 * messages into CG_LOGIN requests of type 1 or 3 carrying the id. Login_Callback branches on
 * err_code: it logs the player in, shows a tip, or asks whether to create a platform account or
 * activate, each with its own callback. Timeouts offer to resend the same request. Messages are
 * registered when the window is shown and removed when it is hidden, together with two protocol
 * callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILogin : UIBaseWindow
{
	private GameObject btnQQ;
	private GameObject btnQrCode;
	private GameObject btnNFC;
	private GameObject btnReturn;
	private GameObject logo_zh;
	private GameObject logo_en;
	private List<string> MessageList;
	public UILogin()
	{
		// These two message names are the ones OnMessage handles; they are registered in
		// ShowWindow and removed in HideWindowDirectly.
		this.MessageList = new List<string> { "qrcode_get", "get_qq_account" };
	}
	public override void InitWindowOnAwake()
	{
		this.windowID = WindowID.WindowID_Login;
		this.InitWindowData();
		base.InitWindowOnAwake();
		this.btnQQ = GameUtility.FindDeepChild(base.gameObject, "btnQQ").gameObject;
		this.btnQrCode = GameUtility.FindDeepChild(base.gameObject, "btnQrCode").gameObject;
		this.btnNFC = GameUtility.FindDeepChild(base.gameObject, "btnNFC").gameObject;
		this.btnReturn = GameUtility.FindDeepChild(base.gameObject, "btnReturn").gameObject;
		this.logo_zh = GameUtility.FindDeepChild(base.gameObject, "logo_zh").gameObject;
		this.logo_en = GameUtility.FindDeepChild(base.gameObject, "logo_en").gameObject;
		UIEventListener.Get(this.btnQQ).onClick = this.OnClickQQ;
		UIEventListener.Get(this.btnQrCode).onClick = this.OnClickQrCode;
		UIEventListener.Get(this.btnNFC).onClick = this.OnClickNFC;
		UIEventListener.Get(this.btnReturn).onClick = this.OnClickReturn;
		// NFC support sets the layout: with NFC, QQ sits at x -330 and QR at x 0 with the NFC
		// button shown; without it, QQ and QR sit at x -300 and 300 and NFC is hidden. Both are
		// placed at y -250.
		if (GameData.isSupportNfc)
		{
			this.btnQQ.transform.localPosition = new Vector3(-330f, -250f, 0f);
			this.btnQrCode.transform.localPosition = new Vector3(0f, -250f, 0f);
			this.btnNFC.SetActive(true);
		}
		else
		{
			this.btnQQ.transform.localPosition = new Vector3(-300f, -250f, 0f);
			this.btnQrCode.transform.localPosition = new Vector3(300f, -250f, 0f);
			this.btnNFC.SetActive(false);
		}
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
		// Registration happens on every show and is paired with RemoveMessage in
		// HideWindowDirectly.
		base.RegisterMessage(this, this.MessageList);
		UIManager.GetInstance().HideSceneEffect();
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
		base.RemoveMessage(this, this.MessageList);
		Message.RemoveProtocolCallback(MsgType.CG_LOGIN, this.Login_Callback);
		Message.RemoveProtocolCallback(MsgType.CG_ACTIVE_TOP, this.Active_Top_Callback);
	}
	private void OnClickQQ(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// No request is sent here; CG_LOGIN type 1 is only sent once OnMessage receives
		// "get_qq_account".
		ShareSDKManager.Instance.StartQQLogin();
	}
	private void OnClickQrCode(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// Logging in by QR code starts only when OnMessage receives "qrcode_get" with the code as
		// its body.
		PlatformTools.StartQRCodeScan();
	}
	private void OnClickNFC(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// The static scan mode is set before the scan window is shown.
		UIScan.scanViewType = ScanViewType.Login;
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_Scan, null);
	}
	private void OnClickReturn(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main, null);
	}
	public override void OnMessage(IMessage message)
	{
		string name;
		// A message body is cast to string in both branches; a message with a null name or another
		// name is ignored.
		if ((name = message.Name) != null)
		{
			if (name != "qrcode_get")
			{
				if (name == "get_qq_account")
				{
					SpObject request = new SpObject(SpObject.ArgType.Table, new object[]
					{
						"type",
						1,
						"id",
						(string)message.Body
					});
					Message.Send(MsgType.CG_LOGIN, request, this.Login_Callback, true);
				}
			}
			else
			{
				string qrCode = (string)message.Body;
				SpObject request = new SpObject(SpObject.ArgType.Table, new object[]
				{
					"type",
					3,
					"id",
					qrCode
				});
				Message.Send(MsgType.CG_LOGIN, request, this.Login_Callback, true);
			}
		}
	}
	public void Login_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.TimeSucceed)
		{
			UIManager.GetInstance().HideNetDelay();
			if (response != null)
			{
				// err_code 0 shows the nonexistence tip; 1 stores the account and opens main; 2
				// offers activation; 3 offers to create an account; 4 shows the seized tip. Other
				// codes, or a null response, only hide the delay indicator.
				int errCode = response["err_code"].AsInt();
				if (errCode != 0)
				{
					if (errCode != 1)
					{
						if (errCode != 2)
						{
							if (errCode != 3)
							{
								if (errCode == 4)
								{
									UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_account_seized_2"));
								}
							}
							else
							{
								UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_qq_not_binding"), delegate(GameObject a)
								{
									// The confirm handler reads the captured original request.
									// Only a type 1 login creates an account, using the id and the
									// SDK's nickname; other types just close the box.
									int loginType = request["type"].AsInt();
									if (loginType == 1)
									{
										SpObject createRequest = new SpObject(SpObject.ArgType.Table, new object[]
										{
											"type",
											1,
											"id",
											request["id"].AsString(),
											"nick_name",
											ShareSDKManager.Instance.nickname
										});
										Message.Send(MsgType.CG_CREATE_ACCOUNT_BY_PLATFORM, createRequest, this.Create_Account_By_Platform_Callback, true);
									}
									UIManager.GetInstance().CloseMessageBox();
								}, delegate(GameObject a)
								{
									UIManager.GetInstance().CloseMessageBox();
								});
							}
						}
						else
						{
							UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_top_not_activate"), delegate(GameObject a)
							{
								// Login type 2 is sent as activation type 1 and login type 3 as
								// activation type 2, both with the current playerData.account. Any
								// other type closes the box without sending anything.
								int loginType = request["type"].AsInt();
								if (loginType == 2)
								{
									SpObject activeRequest = new SpObject(SpObject.ArgType.Table, new object[]
									{
										"type",
										1,
										"id",
										request["id"].AsString(),
										"account",
										GameData.playerData.account
									});
									Message.Send(MsgType.CG_ACTIVE_TOP, activeRequest, this.Active_Top_Callback, true);
								}
								else
								{
									if (loginType == 3)
									{
										SpObject activeRequest = new SpObject(SpObject.ArgType.Table, new object[]
										{
											"type",
											2,
											"id",
											request["id"].AsString(),
											"account",
											GameData.playerData.account
										});
										Message.Send(MsgType.CG_ACTIVE_TOP, activeRequest, this.Active_Top_Callback, true);
									}
								}
								UIManager.GetInstance().CloseMessageBox();
							}, delegate(GameObject a)
							{
								UIManager.GetInstance().CloseMessageBox();
							});
						}
					}
					else
					{
						GameData.playerData.account = response["account"].AsString();
						UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main, null);
					}
				}
				else
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_nonexistence"));
				}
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
					UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_login_again"), delegate(GameObject a)
					{
						// Retrying resends the same request object with the same callback, so the
						// reply goes through this same dispatch.
						Message.Send(MsgType.CG_LOGIN, request, this.Login_Callback, true);
						UIManager.GetInstance().CloseMessageBox();
					}, delegate(GameObject a)
					{
						UIManager.GetInstance().CloseMessageBox();
					});
				}
			}
		}
	}
	public void Create_Account_By_Platform_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.TimeSucceed)
		{
			UIManager.GetInstance().HideNetDelay();
			if (response != null)
			{
				// err_code 0 reads the account, with an empty string as the default, and opens
				// main; 1 shows the already-bound tip; other codes do nothing.
				int errCode = response["err_code"].AsInt();
				if (errCode != 0)
				{
					if (errCode == 1)
					{
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_qq_has_binding"));
					}
				}
				else
				{
					// SOReader with an empty default is used here, while the other handlers call
					// AsString on the field directly.
					GameData.playerData.account = SOReader.ReadString(response, "account", string.Empty);
					UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main, null);
				}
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
					UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_login_again"), delegate(GameObject a)
					{
						Message.Send(MsgType.CG_CREATE_ACCOUNT_BY_PLATFORM, request, this.Create_Account_By_Platform_Callback, true);
						UIManager.GetInstance().CloseMessageBox();
					}, delegate(GameObject a)
					{
						UIManager.GetInstance().CloseMessageBox();
					});
				}
			}
		}
	}
	public void Active_Top_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.TimeSucceed)
		{
			UIManager.GetInstance().HideNetDelay();
			if (response != null)
			{
				int errCode = response["err_code"].AsInt();
				if (errCode != 0)
				{
					// For activation, 2 is the success code: the account is stored, main is opened
					// and an analytics event is logged. 1 and 0 show tips, and other codes do
					// nothing.
					if (errCode != 1)
					{
						if (errCode == 2)
						{
							GameData.playerData.account = response["account"].AsString();
							UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main, null);
							Umeng.Analytics.Event("top_activited");
						}
					}
					else
					{
						UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_account_error"));
					}
				}
				else
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_nonexistence"));
				}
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
					UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_activate_again"), delegate(GameObject a)
					{
						// The retry resends the original activation request unchanged, using the
						// same type, id and account.
						Message.Send(MsgType.CG_ACTIVE_TOP, request, this.Active_Top_Callback, true);
						UIManager.GetInstance().CloseMessageBox();
					}, delegate(GameObject a)
					{
						UIManager.GetInstance().CloseMessageBox();
					});
				}
			}
		}
	}
}
