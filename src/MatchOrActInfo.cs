/*
 * Shows a detail popup for one match or activity. Awake finds the mask and six labels under BG.
 * OpenView activates the panel and copies string fields from the given table into the labels. A
 * click on the mask hides the panel again.
 */
using UnityEngine;

public class MatchOrActInfo : MonoBehaviour 
{
	GameObject mask;
	UILabel lblTitle;
	UILabel lblName;
	UILabel lblTime;
	UILabel lblAddr;
	UILabel lblReward;
	UILabel lblOther;
	
	void Awake()
	{
		mask = GameUtility.FindDeepChild(this.gameObject, "mask").gameObject;

		lblTitle = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG/lblTitle");
		lblName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG/lblMatchName");
		lblTime = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG/lblTime");
		lblAddr = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG/lblAddr");
		lblReward = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG/lblReward");
		lblOther = GameUtility.FindDeepChild<UILabel>(this.gameObject, "BG/lblOther");

		UIEventListener.Get(mask).onClick = OnClickMask;
	}

	/// <summary>
	/// Every label is reassigned on each open, so none keeps text from the entry shown before.
	/// </summary>
	public void OpenView(SpObject data)
	{
		this.gameObject.SetActive(true);

		lblTitle.text = data.ReadString("name", string.Empty);
		lblName.text = data.ReadString("name", string.Empty);
		lblTime.text = data.ReadString("time", string.Empty);
		lblAddr.text = data.ReadString("addr", string.Empty);
		lblReward.text = data.ReadString("reward", string.Empty);
		lblOther.text = data.ReadString("other", string.Empty);
	}
	
	void OnClickMask(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		
		this.gameObject.SetActive(false);
	}
}
