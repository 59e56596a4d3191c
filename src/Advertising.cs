/*
 * Shows a promotional panel in one of two states, picked by comparing the clock with a fixed
 * deadline. Before the deadline it shows a countdown label that the _TimeDown coroutine refreshes
 * every second. After the deadline it shows the other texture and a button that opens the chat
 * window aimed at the system account. Clicking the mask stops the countdown and hides the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Advertising : MonoBehaviour
{
	private UILabel lblLeftTime;
	private GameObject textureObj1;
	private GameObject textureObj2;
	private GameObject btnGoto;
	private int leftTime = 0;

	public Advertising()
	{
	}

	private void Awake()
	{
		GameObject mask = GameUtility.FindDeepChild(this.gameObject, "mask").gameObject;
		this.lblLeftTime = GameUtility.FindDeepChild<UILabel>(this.gameObject, "lblLeftTime");
		UIEventListener.Get(mask).onClick = delegate (GameObject go) {
			SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
			// Stopping by name only works because InitView starts the coroutine with the same
			// string name.
			this.StopCoroutine("_TimeDown");
			this.gameObject.SetActive(false);
		};
		this.textureObj1 = GameUtility.FindDeepChild(this.gameObject, "Texture1").gameObject;
		this.textureObj2 = GameUtility.FindDeepChild(this.gameObject, "Texture2").gameObject;

		this.btnGoto = GameUtility.FindDeepChild(this.gameObject, "btnGoto").gameObject;
		UIEventListener.Get(this.btnGoto).onClick = delegate (GameObject go) {
			// While user data is loading, the click is ignored and no sound plays.
			if (!GameData.isGettingUserData) {
				SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
				// The chat target fields are set before the chat window is shown.
				GameData.chatData.curFriendAccout = GameData.chatData.systemAcc;
				GameData.chatData.acc_type = (int)AccType.REDACK_PLAYER;
				GameData.chatData.curFriendName = OTManager.Get("text_system_name");
				UIManager.GetInstance().ShowWindow(WindowID.WindowID_Chat);
				this.gameObject.SetActive(false);
			}
		};
	}

	public void InitView()
	{
		DateTime deadline = new DateTime (2017, 5, 30, 10, 30, 0);
		// The difference is treated as a count of seconds, since it is formatted by
		// ConvertSecondsToDaysString and counted down once per second.
		this.leftTime = Util.ConvertDateTimeInt(deadline) - Util.ConvertDateTimeInt(DateTime.Now);
		if (this.leftTime > 0) {
			this.textureObj1.SetActive(false);
			this.textureObj2.SetActive(true);
			this.btnGoto.SetActive(false);
			this.lblLeftTime.gameObject.SetActive(true);
			this.lblLeftTime.text = Util.ConvertSecondsToDaysString(this.leftTime);
			StartCoroutine("_TimeDown");
		} else {
			this.textureObj1.SetActive(true);
			this.textureObj2.SetActive(false);
			this.btnGoto.SetActive(true);
			this.lblLeftTime.gameObject.SetActive(false);
		}
	}

	private IEnumerator _TimeDown()
	{
		// Ticks once per second and updates the label until leftTime reaches zero, then shows the
		// view after the deadline.
		while (this.leftTime > 0) {
			yield return new WaitForSeconds(1);
			this.leftTime--;
			this.lblLeftTime.text = Util.ConvertSecondsToDaysString(this.leftTime);
		}
		// InitView works out leftTime again from the clock instead of trusting the counter, so if
		// the clock still reads before the deadline, the countdown starts again.
		InitView();
		yield return 0;
	}
}
