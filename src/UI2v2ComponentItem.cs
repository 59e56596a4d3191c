/*
 * Two NGUI list entries for versus mode. PlayerInfoItem is a lobby slot that shows one joined
 * player and their top, displays that top through ModelManager, and on cancel removes the entry
 * from the 2v2 or 3v3 data. ResultItem is a post-match row. InitPlayerInfo fills it once and
 * computes the soul-power change, then DelayShow is called frame by frame to animate experience
 * and soul power toward their final values. Both read fields from an SpObject record by key and
 * look up grade names and levels through ConfigData's grade config.
 */
using UnityEngine;

public class PlayerInfoItem : MonoBehaviour {
	private UISprite headIcon;
	private UILabel lblPlayerName;
	private UILabel lblLevelName;
	private UISprite levelIcon;
	private GameObject topMsg;
	private UILabel lblTopName;
	private UILabel lblHunli;
	private GameObject btnCancel;
	private GameObject btnQrCode;

	/// <summary>
	/// Recorded by ShowPlayerInfo and used by OnClickCancel to choose which entry to delete.
	/// </summary>
	private int top_id;
	private PlayerInfoItemType vsModel;
	/// <summary>
	/// Used by HidePlayerInfo to hide the same model that ShowPlayerInfo displayed; until a first
	/// show it holds the enum's default value.
	/// </summary>
	private TopVSPosition posType;
	
	private void Awake ()
	{
		headIcon = GameUtility.FindDeepChild<UISprite> (gameObject, "PlayerMsg/HeadIcon");
		lblPlayerName = GameUtility.FindDeepChild<UILabel> (gameObject, "PlayerMsg/playerName");
		lblLevelName = GameUtility.FindDeepChild<UILabel> (gameObject, "PlayerMsg/levelName");
		levelIcon = GameUtility.FindDeepChild<UISprite> (gameObject, "PlayerMsg/levelIcon");
		topMsg = GameUtility.FindDeepChild (gameObject, "TopMsg").gameObject;
		lblTopName = GameUtility.FindDeepChild<UILabel> (gameObject, "TopMsg/name");
		lblHunli = GameUtility.FindDeepChild<UILabel> (gameObject, "TopMsg/hunli");
		btnCancel = GameUtility.FindDeepChild (gameObject, "btnCancel").gameObject;
		btnQrCode = GameUtility.FindDeepChild (gameObject, "btnQrCode").gameObject;

		UIEventListener.Get(btnCancel).onClick = OnClickCancel;
		UIEventListener.Get(btnQrCode).onClick = OnClickQrCode;
	}
	
	/// <summary>
	/// Returns the slot to its empty state: the player fields are blanked, the top panel is hidden
	/// and the QR-scan button replaces the cancel button.
	/// </summary>
	public void HidePlayerInfo ()
	{
		headIcon.spriteName = string.Empty;
		lblPlayerName.text = string.Empty;
		lblLevelName.text = string.Empty;
		levelIcon.spriteName = string.Empty;
		topMsg.SetActive(false);
		btnCancel.SetActive (false);
		btnQrCode.SetActive (true);
		ModelManager.Instance.HideVSUI (posType);
	}
	
	/// <summary>
	/// Player fields are filled only when the record has "char_name". Top name, soul power and
	/// top_id are read whatever the case. The three values are stored at the end, after ShowVSUI,
	/// so a later hide or cancel acts on this call's top and mode.
	/// </summary>
	public void ShowPlayerInfo (SpObject info, PlayerInfoItemType _vsModel, TopVSPosition _posType)
	{
		topMsg.SetActive (true);
		btnCancel.SetActive(true);
		btnQrCode.SetActive (false);
		if (info ["char_name"] != null) {
			headIcon.gameObject.SetActive (true);
			lblPlayerName.gameObject.SetActive (true);
			lblLevelName.gameObject.SetActive (true);
			// The head sprite name is built from the icon number, so char_icon 3 gives
			// "X_touxiang3". The badge sprite is built the same way from the grade level derived
			// from char_exp.
			headIcon.spriteName = "X_touxiang" + info ["char_icon"].AsInt ().ToString ();
			lblPlayerName.text = info ["char_name"].AsString ();
			lblLevelName.text = ConfigData.instance.gradeConfig.GetGradeNameByExp (info ["char_exp"].AsInt ());
			levelIcon.spriteName = "huizhang_" + ConfigData.instance.gradeConfig.GetGradeLevelByExp (info ["char_exp"].AsInt ());
		} else {
			headIcon.spriteName = string.Empty;
			lblPlayerName.text = string.Empty;
			lblLevelName.text = string.Empty;
			levelIcon.spriteName = string.Empty;
		}
		lblTopName.text =  info ["top_name"].AsString ();
		lblHunli.text = info ["top_hunli"].AsInt ().ToString ();
		ModelManager.Instance.ShowVSUI (TopData.GetTopDataByTopInfo (info), _posType);
		top_id = info ["top_id"].AsInt ();
		vsModel = _vsModel;
		posType = _posType;
	}

	/// <summary>
	/// Any mode other than VS_2v2 or VS_3v3 deletes nothing, but the "vs_player_info_delete"
	/// command is still sent and the slot is still hidden.
	/// </summary>
	private void OnClickCancel (GameObject go)
	{
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		if (vsModel == PlayerInfoItemType.VS_2v2) {
			GameData.model2v2Data.DeletePlayerInfoByTopId (top_id);
		} else if (vsModel == PlayerInfoItemType.VS_3v3) {
			GameData.model3v3Data.DeletePlayerInfoByTopId (top_id);
		}
		Facade.Instance.SendMessageCommand ("vs_player_info_delete", null);
		HidePlayerInfo ();
	}

	public void SetCancelBtnActive(bool isActive){
		btnCancel.SetActive (isActive);
	}
	
	private void OnClickQrCode (GameObject go)
	{
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		PlatformTools.StartQRCodeScan ();
	}
}

public class ResultItem : MonoBehaviour {
	private GameObject playerInfo;
	private UILabel lblPlayerName;
	private UIProgressBar proBar1;
	private UIProgressBar proBar2;
	private UILabel lblExp;
	private GameObject reward1;
	private GameObject reward2;
	private UILabel lblChangeExp1;
	private UILabel lblChangeExp2;
	private UILabel lblChangeCoin;
	private UILabel lblLevelName;

	private UILabel lblTopName;
	private UILabel lblHunli;
	private UILabel lblChangeHunli;
	private GameObject tipsObj;
	private GameObject btnTips;
	private GameObject goldObj;
	private UILabel lblHaloGold;
	private UILabel lblEffect;

	/// <summary>
	/// info is the player and top record. result is the match result shared by all rows, and its
	/// per-player arrays are indexed by itemIndex.
	/// </summary>
	private SpObject info, result;
	private bool isWin;
	/// <summary>
	/// changeHunli is set in InitPlayerInfo and holds only a magnitude; its sign comes from isWin
	/// in DelayShow.
	/// </summary>
	private int itemIndex,changeHunli;

	private void Awake ()
	{
		playerInfo = GameUtility.FindDeepChild (gameObject, "playerInfo").gameObject;
		lblPlayerName = GameUtility.FindDeepChild <UILabel> (gameObject, "playerInfo/playerName");
		proBar1 = GameUtility.FindDeepChild <UIProgressBar> (gameObject, "playerInfo/expBack/expFore1");
		proBar2 = GameUtility.FindDeepChild <UIProgressBar> (gameObject, "playerInfo/expBack/expFore2");
		lblExp = GameUtility.FindDeepChild<UILabel> (gameObject, "playerInfo/expBack/Label");
		reward1 = GameUtility.FindDeepChild (gameObject, "playerInfo/reward1").gameObject;
		reward2 = GameUtility.FindDeepChild (gameObject, "playerInfo/reward2").gameObject;
		lblChangeExp1 = GameUtility.FindDeepChild<UILabel> (gameObject, "playerInfo/reward1/lblExp");
		lblChangeExp2 = GameUtility.FindDeepChild<UILabel> (gameObject, "playerInfo/reward2/lblExp");
		lblChangeCoin = GameUtility.FindDeepChild<UILabel> (gameObject, "playerInfo/reward2/lblCoin");
		lblLevelName = GameUtility.FindDeepChild <UILabel> (gameObject, "playerInfo/levelName");

		lblTopName = GameUtility.FindDeepChild<UILabel> (gameObject, "topInfo/topName");
		lblHunli = GameUtility.FindDeepChild <UILabel>(gameObject, "topInfo/lblHunli");
		lblChangeHunli = GameUtility.FindDeepChild<UILabel> (gameObject, "topInfo/lblChangeHunli");
		tipsObj = GameUtility.FindDeepChild (gameObject, "tips").gameObject;
		btnTips = GameUtility.FindDeepChild (gameObject, "playerInfo/reward1/btnTips").gameObject;
		goldObj = GameUtility.FindDeepChild (gameObject, "playerInfo/reward1/gold").gameObject;
		lblHaloGold = GameUtility.FindDeepChild<UILabel> (gameObject, "playerInfo/reward1/gold/lblcoin");
		lblEffect = GameUtility.FindDeepChild<UILabel> (gameObject, "playerInfo/effect");

		UIEventListener.Get (btnTips).onClick = OnClickTips;
		
	}
	
	/// <summary>
	/// Must run before DelayShow, which reads the stored records and changeHunli. An entry without
	/// "char_name" hides the player panel and shows the tips object instead, but the top name and
	/// soul-power change are still filled.
	/// </summary>
	public void InitPlayerInfo (SpObject _info, SpObject _result, bool _isWin, int _index)
	{
		info = _info;
		result = _result;
		isWin = _isWin;
		itemIndex = _index;
		
		if (info ["char_name"] != null) {
			playerInfo.SetActive(true);
			tipsObj.SetActive(false);
			lblPlayerName.text = info ["char_name"].AsString ();
			lblLevelName.text = ConfigData.instance.gradeConfig.GetGradeNameByExp (info ["char_exp"].AsInt ());
			lblChangeExp1.text = "+" + result ["exps"] [itemIndex].AsInt ();
			// A zero experience gain shows the tips button, which explains that experience cannot
			// be added.
			if (result["exps"][itemIndex].AsInt() == 0){
				btnTips.SetActive(true);
			} else {
				btnTips.SetActive(false);
			}
			if (result["extra_add_datas"][itemIndex]["gold"].AsInt() > 0){
				goldObj.SetActive(true);
				lblHaloGold.text = result["extra_add_datas"][itemIndex]["gold"].AsInt().ToString();
			} else {
				goldObj.SetActive(false);
			}

			// The effect note lists whichever of halo and skin was used. With both it reads "(" +
			// halo text + "、" + skin text + accessory text + ")"; with neither it is empty.
			if (!result["extra_add_datas"][itemIndex]["isUseHalo"].AsBoolean() && !result["extra_add_datas"][itemIndex]["isUseSkin"].AsBoolean() ){
				lblEffect.text = string.Empty;
			} else {
				string tempStr = "(";
				if (result["extra_add_datas"][itemIndex]["isUseHalo"].AsBoolean()){
					tempStr = tempStr + OTManager.Get("text_tips_halo");
				}
				if (result["extra_add_datas"][itemIndex]["isUseSkin"].AsBoolean()){
					if (tempStr != "("){
						tempStr = tempStr + "、" + OTManager.Get("text_tips_skin");
					} else {
						tempStr = tempStr + OTManager.Get("text_tips_skin");
					}
				}
				tempStr = tempStr + OTManager.Get("text_tips_accessory_add") + ")";
				lblEffect.text = tempStr;
			}
			// Coach rewards appear only for a coach login when this player's flag is set. Entry 0
			// of coach_rewards is the win reward and entry 1 the loss reward, and reward1 moves up
			// from y 10 to y 23 to make room for reward2.
			if (GameData.isCoachLogin && result ["is_add_coach_rewards"] [itemIndex].AsBoolean ()) {
				reward1.transform.localPosition = new Vector3 (0, 23, 0);
				reward2.SetActive (true);
				SpObject coachRewards = result ["coach_rewards"];
				if (isWin) {
					lblChangeExp2.text = "+" + coachRewards [0] ["exp"].AsInt ().ToString ();
					lblChangeCoin.text = "+" + coachRewards [0] ["gold"].AsInt ().ToString ();
				} else {
					lblChangeExp2.text = "+" + coachRewards [1] ["exp"].AsInt ().ToString ();
					lblChangeCoin.text = "+" + coachRewards [1] ["gold"].AsInt ().ToString ();
				}
			} else {
				reward1.transform.localPosition = new Vector3 (0, 10, 0);
				reward2.SetActive (false);
			}
		} else {
			playerInfo.SetActive (false);
			tipsObj.SetActive(true);
		}
		lblTopName.text = info ["top_name"].AsString ();
		changeHunli = 0;
		// A win adds the base, coach and extra soul power. A loss subtracts the coach and extra
		// amounts from the base. Example: with a base of 20, coach 5 and extra 3, a win gives 28
		// and a loss gives 12, which is shown with a leading "-".
		if (isWin) {
			if (GameData.isCoachLogin && result ["is_add_coach_rewards"] [itemIndex].AsBoolean ()) {
				changeHunli = result ["hunli"].AsInt () + result ["coach_rewards"] [0] ["hunli"].AsInt () + result ["extra_add_datas"] [itemIndex] ["hunli"].AsInt ();
			} else {
				changeHunli = result ["hunli"].AsInt () + result ["extra_add_datas"] [itemIndex] ["hunli"].AsInt ();
			}
			lblChangeHunli.text = "+" + changeHunli.ToString ();
		} else {
			if (GameData.isCoachLogin && result ["is_add_coach_rewards"] [itemIndex].AsBoolean ()) {
				changeHunli = result ["hunli"].AsInt () - result ["coach_rewards"] [1] ["hunli"].AsInt () - result ["extra_add_datas"] [itemIndex] ["hunli"].AsInt ();
			} else {
				changeHunli = result ["hunli"].AsInt () - result ["extra_add_datas"] [itemIndex] ["hunli"].AsInt ();
			}
			lblChangeHunli.text = "-" + changeHunli.ToString ();
		}
	}
	
	/// <summary>
	/// frameCnt must be nonzero. Progress is curFrame/frameCnt with integer division, so curFrame
	/// equal to frameCnt lands exactly on the final values.
	/// </summary>
	public void DelayShow (int curFrame, int frameCnt)
	{
		if (info ["char_exp"] != null) {
			int addExp = 0;
			int totalExp = 0;
			// Example: with char_exp 100, a gain of 30, frameCnt 10 and curFrame 4, this is 100 +
			// 120/10 = 112. totalExp is then 130.
			addExp = info ["char_exp"].AsInt () + curFrame * result ["exps"] [itemIndex].AsInt () / frameCnt;
			totalExp = info ["char_exp"].AsInt () + result ["exps"] [itemIndex].AsInt ();
			proBar1.value = ConfigData.instance.gradeConfig.GetValueToNextLevelName (addExp);
			int curLevelExp = ConfigData.instance.gradeConfig.GetCurExpByTotalExp (addExp);
			int nextLevelExp = ConfigData.instance.gradeConfig.GetNextLevleNeedExp (addExp);
			// proBar1 tracks the animated experience and proBar2 previews the final experience.
			// proBar2 is shown full when the remaining gain is at least the gap between the two
			// grade-config values for the current experience.
			if (totalExp - addExp >= nextLevelExp - curLevelExp) {
				proBar2.value = 1;
			} else {
				proBar2.value = ConfigData.instance.gradeConfig.GetValueToNextLevelName (totalExp);
			}
			lblExp.text = curLevelExp.ToString () + "/" + nextLevelExp.ToString();
			lblLevelName.text = ConfigData.instance.gradeConfig.GetGradeNameByExp (addExp);
		}
		if (isWin) {
			// The stored top_hunli moves by the same fraction of changeHunli, upward on a win and
			// downward on a loss.
			int addHunli = info ["top_hunli"].AsInt () + curFrame * changeHunli / frameCnt;
			lblHunli.text = addHunli.ToString ();
		} else {
			int addHunli = info ["top_hunli"].AsInt () - curFrame * changeHunli / frameCnt;
			lblHunli.text = addHunli.ToString ();
		}
	}

	private void OnClickTips(GameObject go){
		SoundManager.instance.PlayingSound (SoundType.BUTTON_CLICK);
		UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_exp_can_not_add"));
	}
}
