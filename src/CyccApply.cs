/*
 * Runs an application form panel. Awake looks up three read-only labels, four text inputs and
 * three buttons under fixed child paths, and hooks up the button clicks. OpenView shows the panel,
 * fills the labels from the stored player data and blanks the inputs. Apply packs the account and
 * the four inputs into one table and sends it through the facade as an apply_for_cycc command. The
 * mask hides the panel, and modify opens the binding info window.
 */
using UnityEngine;

public class CyccApply : MonoBehaviour
{
	UILabel lblName;
	UILabel lblTel;
	UILabel lblAddr;
	
	UIInput ageInput;
	UIInput gradeInput;
	UIInput qqInput;
	UIInput schoolInput;

	GameObject btnMask;
	GameObject btnModify;
	GameObject btnApply;
	
	
	void Awake()
	{
		lblName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "nameObj/bg/text");
		lblTel = GameUtility.FindDeepChild<UILabel>(this.gameObject, "telObj/bg/text");
		lblAddr = GameUtility.FindDeepChild<UILabel>(this.gameObject, "addrObj/bg/text");

		ageInput = GameUtility.FindDeepChild<UIInput>(this.gameObject, "ageObj/input");
		gradeInput = GameUtility.FindDeepChild<UIInput>(this.gameObject, "gradeObj/input");
		qqInput = GameUtility.FindDeepChild<UIInput>(this.gameObject, "qqObj/input");
		schoolInput = GameUtility.FindDeepChild<UIInput>(this.gameObject, "schoolObj/input");

		btnMask = GameUtility.FindDeepChild(this.gameObject, "mask").gameObject;
		btnModify = GameUtility.FindDeepChild(this.gameObject, "btnModify").gameObject;
		btnApply = GameUtility.FindDeepChild(this.gameObject, "btnApply").gameObject;

		UIEventListener.Get(btnMask).onClick = OnClickMask;
		UIEventListener.Get(btnModify).onClick = OnClickModify;
		UIEventListener.Get(btnApply).onClick = OnClickApply;
	}
	
	/// <summary>
	/// The inputs are cleared on every open, so text typed in an earlier session is never resent.
	/// </summary>
	public void OpenView()
	{
		this.gameObject.SetActive(true);

		UpdatePlayerInfo();
		ageInput.value = string.Empty;
		gradeInput.value = string.Empty;
		qqInput.value = string.Empty;
		schoolInput.value = string.Empty;
	}

	/// <summary>
	/// This touches only the labels, so it can refresh them while the panel is open without wiping
	/// what the user has typed.
	/// </summary>
	public void UpdatePlayerInfo()
	{
		lblName.text = GameData.playerData.real_name;
		lblTel.text = GameData.playerData.tel;
		lblAddr.text = GameData.playerData.addr;
	}
	
	void OnClickMask(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		
		this.gameObject.SetActive(false);
	}

	void OnClickModify(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

		UIManager.GetInstance().ShowWindow(WindowID.WindowID_BindingInfo);
	}

	void OnClickApply(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

		int age = 0;
		// An empty age is sent as 0, and so is one that is no int (a lone "-" or too many digits).
		if(ageInput.value != string.Empty)
		{
			int.TryParse(ageInput.value, out age);
		}
		// The key class is filled from the grade input. Grade, qq and school are sent as raw text,
		// which is empty if left blank.
		SpObject request = new SpObject(SpObject.ArgType.Table, new object[]{"account", GameData.playerData.account,
																			"age", age,
																			"class", gradeInput.value,
		                                                                    "qq", qqInput.value,
		                                                                    "school", schoolInput.value});
		Facade.Instance.SendMessageCommand("apply_for_cycc", request);
	}
}
