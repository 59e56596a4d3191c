/*
 * Runs a prize wheel with eight reward slots for activity type 1 (sign rewards) or 3 (hero
 * rewards). ShowLuckyPlateView must come first: it stores the activity and fills the slot labels
 * from config. OnClickStart sends the reward request, and PlateStartRun then takes the returned
 * reward, spins the pointer to that reward's slot, and applies it to player data. isStart stays
 * true from the click until the spin finishes, and while it is true the mask ignores clicks, so
 * the view cannot close mid-spin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LuckyPlateView : MonoBehaviour
{
	GameObject btnStart;
	GameObject pointer;
	GameObject mask;

	/// <summary>
	/// Index i holds slot reward(i+1), which the spin reaches at 45 * i degrees; a config list
	/// longer than eight would index past these lists.
	/// </summary>
	List<UILabel> lblNames = new List<UILabel>();
	List<UILabel> lblCnts = new List<UILabel>();

	public bool isStart = false;
	int activity_type;
	int activity_id;
	/// <summary>
	/// Set only when a spin finishes and not reset by ShowLuckyPlateView, so it stays 0 until the
	/// first spin.
	/// </summary>
	int reward_type;

	void Awake()
	{
		btnStart = GameUtility.FindDeepChild(this.gameObject, "btnStart").gameObject;
		pointer = GameUtility.FindDeepChild(this.gameObject, "Pointer").gameObject;
		mask = GameUtility.FindDeepChild(this.gameObject, "mask").gameObject;

		lblNames.Clear();
		lblCnts.Clear();
		for(int i = 1; i<=8; i++)
		{
			lblNames.Add (GameUtility.FindDeepChild<UILabel>(this.gameObject, "content/reward"+i+"/lblName"));
			lblCnts.Add (GameUtility.FindDeepChild<UILabel>(this.gameObject, "content/reward"+i+"/lblCnt"));
		}
				
		UIEventListener.Get(btnStart).onClick = OnClickStart;
		UIEventListener.Get(mask).onClick = OnClickClose;
	}

	public void ShowLuckyPlateView(int _activity_type, int _activity_id)
	{
		activity_type = _activity_type;
		activity_id = _activity_id;
		btnStart.SetActive (true);
		// Resets the pointer left turned by an earlier spin.
		pointer.transform.localEulerAngles = new Vector3 (0, 0, -0);
		if (activity_type == 1) {
			List<ActivityConfig.SignStruct> list = ConfigData.instance.activityConfig.GetSignConfigs ();
			for (int i = 0; i < list.Count; i++) {
				lblNames [i].text = list [i].desc;
				int reward_value = 0;
				// Must match the doubling in _PlateStartRun so the label shows what is actually
				// granted, e.g. reward_value 5 on a slot other than reward_id 1 shows "10".
				if(activity_id == 4 || activity_id == 7)
				{
					if(list[i].reward_id != 1)
					{
						reward_value = list[i].reward_value * 2;
					}
					else
					{
						reward_value = list[i].reward_value;
					}
				}
				else
				{
					reward_value = list [i].reward_value;
				}
				// Small counts get an "x" prefix: 3 shows "x3", while 12 shows "12".
				if (reward_value < 10) {
					lblCnts [i].text = "x" + reward_value;
				} else {
					lblCnts [i].text = reward_value.ToString ();
				}
			}
		} else if (activity_type == 3) {
			List<ActivityConfig.HeroStruct> list = ConfigData.instance.activityConfig.GetHeroConfigs ();
			for (int i = 0; i < list.Count; i++) {
				lblNames [i].text = list [i].desc;
				if (list [i].reward_value < 10) {
					lblCnts [i].text = "x" + list [i].reward_value;
				} else {
					lblCnts [i].text = list [i].reward_value.ToString ();
				}
			}
		}
	}

	void OnClickStart(GameObject go)
	{
		isStart = true;
		// Hiding the button allows one request per showing; ShowLuckyPlateView shows it again.
		btnStart.SetActive (false);
		if (activity_type == 1) {
			Facade.Instance.SendMessageCommand ("get_activity_sign_reward", null);
		}
		else if(activity_type == 3)
		{
			Facade.Instance.SendMessageCommand ("get_activity_hero_reward", null);
		}

		Umeng.Analytics.Event ("sign_lottery");

		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
	}
	
	void OnClickClose(GameObject go)
	{
		if(!isStart)
		{
			this.gameObject.SetActive (false);
			// Packs both values into one number, e.g. activity_type 1 with reward_type 2 sends 12.
			Facade.Instance.SendMessageCommand("update_activity_view", activity_type*10+reward_type);
			SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		}
	}

	public void PlateStartRun(SpObject reward)
	{
		StartCoroutine (_PlateStartRun (reward));
	}
	IEnumerator _PlateStartRun(SpObject reward)
	{
		// Whole turns plus 45 degrees per slot before reward_id, plus 2 to 43 degrees so the
		// pointer stops inside the slot. E.g. 3 turns, reward_id 3 and offset 20 give 1080 + 90 +
		// 20 = 1190.
		float runAngle = 360 * MyRandom.Range (3, 5) + 45 * (reward["reward_id"].AsInt() - 1) + MyRandom.Range (2, 44);
		float maxSpeed = 20.0f;
		float minSpeed = 0.5f;
		float curAngle = 0f;
		while (curAngle < runAngle) {
			// The step shrinks linearly from 20 degrees at the start toward 0.5 at the end, so the
			// wheel slows down; the 0.5 floor makes the loop end, with a final overshoot under one
			// step.
			curAngle += (runAngle - curAngle) / runAngle * (maxSpeed - minSpeed) + minSpeed;
			pointer.transform.localEulerAngles = new Vector3 (0, 0, -curAngle);
			// One step per frame, so spin speed depends on frame rate.
			yield return new WaitForEndOfFrame ();
		}

		yield return new WaitForSeconds (0.5f);

		if (activity_type == 1) {
			ActivityConfig.SignStruct signStruct = ConfigData.instance.activityConfig.GetSignConfig(reward["reward_id"].AsInt());
			int addValue = 0;
			// Doubled as the slot shows it: all but the top (reward_id 1) on activity_id 4 and 7.
			if((activity_id == 4 || activity_id == 7) && signStruct.reward_id != 1)
			{
				addValue = signStruct.reward_value * 2;
			}
			else
			{
				addValue = signStruct.reward_value;
			}
			// Adds hunli to the activated top whose top_id matches the reward; if none matches,
			// nothing is added and the tip shows an empty name.
			if(signStruct.reward_type == 4)
			{
				string topName = string.Empty;
				for(int i = 0; i < GameData.playerData.activatedTops.Count; i++)
				{
					if(GameData.playerData.activatedTops[i].top_id == reward["top_id"].AsInt())
					{
						topName = GameData.playerData.activatedTops[i].topName;
						GameData.playerData.activatedTops[i].hunli += addValue;
						break;
					}
				}
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_get_hunli", topName, addValue.ToString()));
				
				Dictionary<string,string> dict = new Dictionary<string, string>();
				dict["output_source"] = OTManager.Get("text_output_6");
				Umeng.Analytics.Event("hunli_output", dict, addValue);
			}
			else
			{
				string desc = string.Empty;
				// Type 1 only raises a flag, type 2 adds gold and type 3 adds exp; any other type
				// just shows the tip.
				if(signStruct.reward_type == 1)
				{
					desc = signStruct.desc + "x" + addValue.ToString();
					GameData.activityData.is_win_top = true;
				}
				else
				{
					desc = signStruct.desc + addValue.ToString();
					if(signStruct.reward_type == 2)
					{
						GameData.playerData.gold += addValue;
						
						Dictionary<string,string> dict = new Dictionary<string, string>();
						dict["output_source"] = OTManager.Get("text_output_6");
						Umeng.Analytics.Event("coin_output", dict, addValue);
					}
					else if(signStruct.reward_type == 3)
					{
						GameData.playerData.exp += addValue;
					}
				}
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_sign_activity_reward", desc));
			}
			// Kept for the message sent when the view closes.
			reward_type = signStruct.reward_type;
		}
		else if(activity_type == 3)
		{
			ActivityConfig.HeroStruct heroStruct = ConfigData.instance.activityConfig.GetHeroConfig(reward["reward_id"].AsInt());
			// Hero rewards are never doubled, matching the hero labels.
			int addValue = heroStruct.reward_value;
			if(heroStruct.reward_type == 4)
			{
				string topName = string.Empty;
				for(int i = 0; i < GameData.playerData.activatedTops.Count; i++)
				{
					if(GameData.playerData.activatedTops[i].top_id == reward["top_id"].AsInt())
					{
						topName = GameData.playerData.activatedTops[i].topName;
						GameData.playerData.activatedTops[i].hunli += addValue;
						break;
					}
				}
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_get_hunli", topName, addValue.ToString()));
				
				Dictionary<string,string> dict = new Dictionary<string, string>();
				dict["output_source"] = OTManager.Get("text_output_6");
				Umeng.Analytics.Event("hunli_output", dict, addValue);
			}
			else
			{
				string desc = string.Empty;
				if(heroStruct.reward_type == 5)
				{
					desc = heroStruct.desc + " x" + addValue.ToString();
					// Type 5 only raises a flag and adds no player value.
					GameData.activityData.is_win_ipad = true;
				}
				else
				{
					desc = heroStruct.desc + addValue.ToString();
					if(heroStruct.reward_type == 2)
					{
						GameData.playerData.gold += addValue;
						
						Dictionary<string,string> dict = new Dictionary<string, string>();
						dict["output_source"] = OTManager.Get("text_output_6");
						Umeng.Analytics.Event("coin_output", dict, addValue);
					}
					else if(heroStruct.reward_type == 3)
					{
						GameData.playerData.exp += addValue;
					}
				}
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_sign_activity_reward", desc));
			}
			reward_type = heroStruct.reward_type;
		}
		Facade.Instance.SendMessageCommand ("user_data_update", null);
		// Cleared last, so the view can close only after the reward has been applied.
		isStart = false;
	}
}
