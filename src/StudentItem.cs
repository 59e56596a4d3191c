/*
 * Fills one class-member row from an SpObject and handles its clicks. Awake finds the child
 * widgets and wires the click handlers. InitItem stores the member and fills the labels, and every
 * handler then reads that stored member. Clicking the background opens the friend info window for
 * the member's account. Either chat button opens the chat window for that account.
 */
using UnityEngine;

/// <summary>
/// 用于班级学生管理
/// </summary>
public class StudentItem : MonoBehaviour
{
	private UISprite headIcon;
	private UILabel lblName;
	private UILabel lblLevelName;
	private UILabel lblTopCnt;
	private GameObject btnChat1;
	private GameObject btnChat2;

	/// <summary>
	/// Null until InitItem runs. OnClickView, OnClickChat and GetStudentName all read their fields
	/// from it.
	/// </summary>
	private SpObject memberInfo;
	private GameObject btnInfoView;

	private void Awake()
	{
		this.headIcon = GameUtility.FindDeepChild<UISprite>(this.gameObject, "headIcon");
		this.lblName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "name");
		this.lblLevelName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "levelName");
		this.lblTopCnt = GameUtility.FindDeepChild<UILabel>(this.gameObject, "topCnt");
		this.btnChat1 = GameUtility.FindDeepChild(this.gameObject, "btnChat1").gameObject;
		this.btnChat2 = GameUtility.FindDeepChild(this.gameObject, "btnChat2").gameObject;
		// The "bg1" child serves as the button that opens the member's info view.
		this.btnInfoView = GameUtility.FindDeepChild(this.gameObject, "bg1").gameObject;
		
		UIEventListener.Get(this.btnInfoView).onClick = this.OnClickView;
		UIEventListener.Get(this.btnChat1).onClick = this.OnClickChat;
		UIEventListener.Get(this.btnChat2).onClick = this.OnClickChat;
	}

	public void InitItem(SpObject info, bool isHasMsg = false)
	{
		this.memberInfo = info;
		// The sprite name is the fixed prefix followed by the icon number; for example, icon 3
		// gives the prefix plus "3", and a missing icon gives the prefix plus "0".
		this.headIcon.spriteName = "X_touxiang" + SOReader.ReadInt(this.memberInfo, "icon", 0);
		this.lblName.text = SOReader.ReadString(this.memberInfo, "name", string.Empty);
		this.lblLevelName.text =
			ConfigData.instance.gradeConfig.GetGradeNameByExp(SOReader.ReadInt(this.memberInfo, "exp", 0));
		this.lblTopCnt.text = SOReader.ReadInt(this.memberInfo, "top_cnt", 0).ToString();
		
		// Exactly one of the two chat buttons is visible: btnChat1 when isHasMsg is true, btnChat2
		// otherwise. Both run the same OnClickChat handler.
		this.btnChat1.SetActive(isHasMsg);
		this.btnChat2.SetActive(!isHasMsg);
	}

	private void OnClickView(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// These static fields must be set before ShowWindow so the friend info window can read
		// them when it opens; the delete button is switched off for class members.
		UIFriendInfo.friendAccount = SOReader.ReadString(this.memberInfo, "account", string.Empty);
		UIFriendInfo.isShowDeleteBtn = false;
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_FriendInfo);
	}

	private void OnClickChat(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		GameData.chatData.curFriendAccout = SOReader.ReadString(this.memberInfo, "account", string.Empty);
		// The account, the type value 2 and the name are written to the shared chat data before
		// the chat window opens.
		GameData.chatData.acc_type = 2;
		GameData.chatData.curFriendName = SOReader.ReadString(this.memberInfo, "name", string.Empty);
		UIManager.GetInstance().ShowWindow(WindowID.WindowID_Chat);
	}

	public string GetStudentName()
	{
		return SOReader.ReadString(this.memberInfo, "name", string.Empty);
	}
}
