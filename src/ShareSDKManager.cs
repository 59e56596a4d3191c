/*
 * Handles QQ login and QZone sharing through the ShareSDK component on the same GameObject. Awake
 * registers three callbacks, and StartQQLogin starts authorization. When authorization succeeds,
 * the handler reads the account ID and then requests the user profile. The profile handler stores
 * a cleaned nickname and sends the account on as the "get_qq_account" message, so _account must
 * already be set when that handler runs. ShareToQZone builds the share content, captures a
 * screenshot, and opens the share editor one frame later.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;
using System.Text.RegularExpressions;

public class ShareSDKManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static ShareSDKManager Instance;

	private ShareSDK shareSDK;
	
	private string _nickname;
	/// <summary>
	/// Written by the authorization handler and read later by the profile handler, which sends it
	/// on.
	/// </summary>
	private string _account = string.Empty;
	private string _figureurl = string.Empty;
	
	public string nickname
	{
		get { return _nickname; }
	}

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		// The ShareSDK component must be on this same GameObject, because the next lines assign
		// its handlers right away.
		shareSDK = gameObject.GetComponent<ShareSDK>();
		shareSDK.authHandler = OnAuthResultHandler;
		shareSDK.showUserHandler = OnGetUserInfoResultHandler;
		shareSDK.shareHandler = OnShareResultHandler;
	}

	void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			// Successful authorizations for platforms other than QQ are ignored.
			if (type == PlatformType.QQ)
			{
				Hashtable userResult = shareSDK.GetAuthInfo(type);
				string msg1 = "authorize success !Platform :" + type;
				Debug.Log (msg1);
				// A missing "userID" key casts to null, which the next check turns into the
				// login-failure tip.
				_account = (string)userResult["userID"];
				// A null or empty account shows the failure tip and skips the profile request, so
				// the account message is never sent.
				if (_account != null && _account != string.Empty)
				{
					shareSDK.GetUserInfo(PlatformType.QQ);
				}
				else
				{
					UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_qq_login_fail"));
				}
			}
		}
		else if (state == ResponseState.Fail)
		{
			if (type == PlatformType.QQ)
			{
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_qq_login_fail"));
			}
		}
	}
	
	void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success)
		{
			if (type == PlatformType.QQ)
			{
				string msg = "GetUserInfo success !Platform :" + type + "---------Result:" + MiniJSON.jsonEncode(result);
				Debug.Log (msg);
				// \p{Cs} matches surrogate code units, so characters outside the Basic
				// Multilingual Plane, such as emoji, are removed before trimming; "Ann😀 " becomes
				// "Ann".
				_nickname = Regex.Replace((string)result["nickname"], @"\p{Cs}", "").Trim();
				Facade.Instance.SendMessageCommand("get_qq_account", _account);
			}
		}
		else if (state == ResponseState.Fail)
		{
			// Unlike the authorization handler, this shows the failure tip without checking the
			// platform.
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_qq_login_fail"));
		}
	}
	
	public void StartQQLogin()
	{
		shareSDK.Authorize(PlatformType.QQ);
	}
	
	public void ShareToQZone(ShareToQZoneData shareData)
	{
		ShareContent content = new ShareContent();

		// shareType 1 shares a rank, 2 an activity and 3 a match; any other value leaves the title
		// and text unset.
		if (shareData.shareType == 1)
		{
			content.SetTitle(OTManager.Get("text_share_rank_title"));
			if (shareData.ranNum > 0)
			{
				// A rank number of 0 or below uses the second text key on the next branch instead.
				content.SetText(OTManager.Get("text_share_ran_text", shareData.rankName, shareData.ranNum.ToString()));
			}
			else
			{
				content.SetText(OTManager.Get("text_share_ran_text_2", shareData.rankName, shareData.ranNum.ToString()));
			}
		}
		else if (shareData.shareType == 2)
		{
			content.SetTitle(OTManager.Get("text_share_activity_title"));
			content.SetText(OTManager.Get("text_share_activity_text", shareData.topName));
		}
		else if (shareData.shareType == 3)
		{
			content.SetTitle(OTManager.Get("text_share_match_title"));
			content.SetText(OTManager.Get("text_share_match_text", GameData.playerData.userid.ToString()));
		}

		content.SetUrl("http://www.vallalor.example/app-install/magic-top.php");
		content.SetShareType(ContentType.Image);
		
		// The image path set on the next line must match where this capture is written.
		Application.CaptureScreenshot("Shot4Share.png");
		content.SetImagePath(Application.persistentDataPath + "/Shot4Share.png");
		StartCoroutine(ShowShareContentEditor(content));
	}

	// The screenshot is written at the end of the frame, so the editor opens on the next one.
	IEnumerator ShowShareContentEditor(ShareContent content)
	{
		yield return null;
		shareSDK.ShowShareContentEditor(PlatformType.QZone, content);
	}
	
	void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
	}
}
