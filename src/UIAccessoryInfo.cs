/*
 * Popup that shows one accessory at a time from a list and lets the player switch it into or out
 * of use. InitAccessoryInfoView stores the list and the top_id and starts at index 0. UpdateView
 * redraws every widget from _dataList[_index], and the left and right handlers move the index and
 * redraw. The use/hide button sends CG_CHANGE_USED_ACCESSORY. On success the callback updates
 * player data, rewrites the is_use flags in the list and redraws. HideWindow removes that protocol
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIAccessoryInfo : UIBaseWindow
{
	private UILabel lblName;
	private UILabel lblLeftTime;
	private UILabel lblLeftCnt;
	private GameObject textObj;
	private UILabel lblEffect;
	private GameObject btnLeft;
	private GameObject btnRight;
	private GameObject btnUseOrHide;
	private UILabel lblBtnText;	
	private GameObject mask;

	private int _top_id;
	/// <summary>
	/// Replaced by reference in InitAccessoryInfoView, so the is_use changes made in the callback
	/// land on the caller's AccessoryData items.
	/// </summary>
	private List<AccessoryData> _dataList = new List<AccessoryData>();
	private int _index;

	public override void InitWindowOnAwake()
	{
		this.windowID = WindowID.WindowID_AccessoryInfo;
		base.InitWindowOnAwake();
		this.InitWindowData();
		this.lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/lblName");
		this.lblLeftTime = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/lblLeftTime");
		this.lblLeftCnt = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/lblLeftCnt");
		this.textObj = GameUtility.FindDeepChild(gameObject, "Content/text2").gameObject;
		this.lblEffect = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/lblEffect");
		this.btnLeft = GameUtility.FindDeepChild(gameObject, "Content/btnLeft").gameObject;
		this.btnRight = GameUtility.FindDeepChild(gameObject, "Content/btnRight").gameObject;
		this.btnUseOrHide = GameUtility.FindDeepChild(gameObject, "Content/btnUseOrHide").gameObject;
		this.lblBtnText = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/btnUseOrHide/Label");
		this.mask = GameUtility.FindDeepChild(gameObject, "mask").gameObject;

		UIEventListener.Get(mask).onClick = this.OnClickClose;
		UIEventListener.Get(btnLeft).onClick = this.OnClickLeft;
		UIEventListener.Get(btnRight).onClick = this.OnClickRight;
		UIEventListener.Get(btnUseOrHide).onClick = this.OnClickUseOrHide;
	}

	public override void InitWindowData()
	{
		base.InitWindowData();
		this.windowData.windowType = UIWindowType.PopUp;
		this.windowData.showMode = UIWindowShowMode.NeedBack;
	}

	public override void HideWindow (Action action = null)
	{
		base.HideWindow (action);
		Message.RemoveProtocolCallback(MsgType.CG_CHANGE_USED_ACCESSORY, Change_Used_Accessory_Callback);
	}

	public void InitAccessoryInfoView(int top_id, List<AccessoryData> dataList)
	{
		_top_id = top_id;
		_dataList = dataList;
		_index = 0;

		UpdateView();
	}

	void UpdateView()
	{
		// An empty list, an out-of-range index or a type with no description config leaves the
		// widgets as they were.
		if (_index >= 0 && _index < _dataList.Count) {
			AccessoryConfig.AccessoryDescStruct dStruct = ConfigData.instance.accessoryConfig.GetDescConfigByAccessoryType (_dataList [_index].type);
			if (dStruct != null) {
				// The hundreds digit of the type picks the name prefix: 1xx uses text_pet, 2xx
				// uses text_halo, and anything else uses text_skin. For example, 203 / 100 = 2
				// selects halo.
				if(dStruct.accessory_type/100 == 1)
				{
					lblName.text = OTManager.Get("text_pet") + dStruct.name;
				}
				else if(dStruct.accessory_type/100 == 2)
				{
					lblName.text = OTManager.Get("text_halo") + dStruct.name;
				}
				else
				{
					lblName.text = OTManager.Get("text_skin") + dStruct.name;
				}
				this.lblEffect.text = dStruct.desc;
				// Only types 202 and 203 show the remaining-count label and the text2 object.
				if (dStruct.accessory_type == 202 || dStruct.accessory_type == 203)
				{
					this.textObj.SetActive(true);
					this.lblLeftCnt.gameObject.SetActive(true);
					this.lblLeftCnt.text = this._dataList [_index].left_cnt.ToString() + OTManager.Get("text_cnt");
				}
				else
				{
					this.textObj.SetActive(false);
					this.lblLeftCnt.gameObject.SetActive(false);
				}
				if (this._dataList [_index].left_time == -1)
				{
					this.lblLeftTime.text = OTManager.Get("text_for_ever");
				}
				else
				{
					// This rounds seconds up to whole days. For example, 86400 gives 86399/3600 =
					// 23, /24 = 0, +1 = 1 day, and 86401 gives 24/24 = 1, +1 = 2 days. A value of
					// 0 also shows 1 day.
					int day = (this._dataList [_index].left_time-1) / 3600 / 24 + 1;
					this.lblLeftTime.text = day.ToString() + OTManager.Get("text_day");
				}

				// The left arrow hides on the first item and the right arrow hides on the last, so
				// a one-item list shows neither.
				if (this._dataList.Count > 1 && this._index > 0)
				{
					this.btnLeft.SetActive(true);
				}
				else
				{
					this.btnLeft.SetActive(false);
				}
				if (this._dataList.Count > 1 && this._index < this._dataList.Count-1)
				{
					this.btnRight.SetActive(true);
				}
				else
				{
					this.btnRight.SetActive(false);
				}

				if (this._dataList [_index].is_use)
				{
					this.lblBtnText.text = OTManager.Get("btn_text_hide");
				}
				else
				{
					this.lblBtnText.text = OTManager.Get("btn_text_use");
				}
			}
		}
	}

	#region UI功能函数

	private void OnClickClose(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		UIManager.GetInstance().ReturnWindow();
	}

	private void OnClickLeft(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		if (this._index > 0)
		{
			this._index--;
			this.UpdateView();
		}
	}

	private void OnClickRight(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		if (this._index < this._dataList.Count-1)
		{
			this._index++;
			this.UpdateView();
		}
	}

	private void OnClickUseOrHide(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// A value of 1 asks to use the current accessory and 0 asks to hide it, chosen from its
		// current flag.
		int statu = 0;
		if (!this._dataList [_index].is_use)
		{
			statu = 1;
		}

		// The callback reads top_id, the type and the status back from this request, not from
		// _index. A page change while waiting therefore still updates the clicked item.
		SpObject request = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "top_id", this._top_id, "accessory_type", this._dataList[_index].type, "use_status", statu);
		Message.Send(MsgType.CG_CHANGE_USED_ACCESSORY, request, Change_Used_Accessory_Callback);
	}
	#endregion

	#region
	public void Change_Used_Accessory_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK)
		{
			if (SOReader.ReadBool(response, "ok", false))
			{
				int accessory_type = SOReader.ReadInt(request, "accessory_type", 0);
				int status = SOReader.ReadInt(request, "use_status", 0);
				GameData.playerData.ChangeTopAccessoryUsed(SOReader.ReadInt(request, "top_id", 0), accessory_type, status);
				Facade.Instance.SendMessageCommand("user_data_update");

				// A status of 1 makes the chosen type the only used item in the list, clearing all
				// the others. A status of 0 clears just the first matching item and stops.
				for (int i = 0; i < this._dataList.Count; i++)
				{
					if (status == 1) //使用
					{
						if (this._dataList[i].type == accessory_type)
						{
							this._dataList[i].is_use = true;
						}
						else
						{
							this._dataList[i].is_use = false;
						}
					}
					else
					{
						if (this._dataList[i].type == accessory_type)
						{
							this._dataList[i].is_use = false;
							break;
						}
					}
				}
				this.UpdateView();
			}
		}
	}

	#endregion
}
