/*
 * Popup that converts gold into hunli for the top_id set in the static field before the window
 * opens. ShowWindow clears the input and the preview each time. Typing updates a preview at five
 * hunli per gold. OK checks for a positive amount no larger than the player's gold and sends
 * CG_GOLD_EXCHANGE_HUNLI. On success the callback deducts the gold, adds the hunli, notifies
 * listeners, closes the window, shows a tip and logs an analytics event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIExchangeHunli : UIBaseWindow
{
	private GameObject mask;
	private GameObject btnOK;
	private UIInput input;
	private UILabel lblHunli;
	/// <summary>
	/// Static, so the caller sets it before showing the window. The callback uses the current value
	/// of this field rather than the top_id stored in the request.
	/// </summary>
	public static int top_id;
	public override void InitWindowOnAwake()
	{
		this.windowID = WindowID.WindowID_ExchangeHunli;
		base.InitWindowOnAwake();
		this.InitWindowData();
		this.mask = GameUtility.FindDeepChild(this.gameObject, "mask").gameObject;
		this.btnOK = GameUtility.FindDeepChild(this.gameObject, "Content/btnOK").gameObject;
		this.lblHunli = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Content/lblHunli");
		
		UIEventListener.Get(this.mask).onClick = this.OnClickClose;
		UIEventListener.Get(this.btnOK).onClick = this.OnClickOK;
		
		this.input = GameUtility.FindDeepChild<UIInput>(this.gameObject, "Content/input");
		// The handler is found by the string "InputChange", so renaming that method means changing
		// this string too. The same delegate serves both typing and submit.
		EventDelegate ed_change = new EventDelegate(this, "InputChange");
		this.input.onChange.Add(ed_change);
		this.input.onSubmit.Add(ed_change);
	}
	
	public override void InitWindowData()
	{
		base.InitWindowData();
		this.windowData.windowType = UIWindowType.PopUp;
		this.windowData.showMode = UIWindowShowMode.NeedBack;
	}
	
	public override void ShowWindow ()
	{
		base.ShowWindow ();
		this.input.value = string.Empty;
		this.lblHunli.text = string.Empty;
	}

	public override void HideWindow (Action action = null)
	{
		base.HideWindow (action);
		Message.RemoveProtocolCallback(MsgType.CG_GOLD_EXCHANGE_HUNLI, Gold_Exchange_Hunli_Callback);
	}
	
	#region UI功能函数
	private void OnClickClose(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		UIManager.GetInstance().ReturnWindow();
	}
	
	private void OnClickOK(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// An empty input, a lone "-", a value of zero or less or one too long to read shows the
		// "more than zero" tip; read as a long, an amount beyond int is more gold than the player has.
		long gold;
		if (long.TryParse(this.input.value, out gold) && gold > 0)
		{
			if (gold <= GameData.playerData.gold)
			{
				// For example, input "100" with 250 gold sends exchange_gold 100.
				SpObject request = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "exchange_gold", (int)gold, "top_id", top_id);
				Message.Send(MsgType.CG_GOLD_EXCHANGE_HUNLI, request, Gold_Exchange_Hunli_Callback);
			}
			else
			{
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_gold_not_enough"));
			}
		}
		else
		{
			UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_gold_need_more_than_zero"));
		}
	}
	
	private void InputChange()
	{
		// An empty input or a lone "-" clears the preview.
		long gold;
		if (long.TryParse(this.input.value, out gold))
		{
			// For example, "20" previews 100. A negative entry such as "-3" previews "-15".
			this.lblHunli.text = (gold * 5).ToString();
		}
		else
		{
			this.lblHunli.text = string.Empty;
		}
	}
	#endregion
	
	#region
	public void Gold_Exchange_Hunli_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
	{
		if (timeCode == TimeCode.OK)
		{
			// The delay indicator is hidden on any OK reply, even when "ok" is false. A TimeDelay
			// shows it and a TimeOut hides it.
			UIManager.GetInstance().HideNetDelay();
			if (SOReader.ReadBool(response, "ok", false))
			{
				// The amount comes from the request and hunli is added at the same 5x rate as the
				// preview; for example, 100 gold adds 500 hunli to top_id.
				GameData.playerData.gold -= SOReader.ReadInt(request, "exchange_gold", 0);
				GameData.playerData.AddHunliByTopId(top_id, SOReader.ReadInt(request, "exchange_gold", 0)*5);
				Facade.Instance.SendMessageCommand("exchange_hunli_success");
				UIManager.GetInstance().ReturnWindow();
				UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_exchange_success"));
				Dictionary<string, string> data = new Dictionary<string, string>();
				data["exchange_cnt"] = "gold";
				// The exchanged gold amount is sent as the event's value under the "hunli_output"
				// event.
				Umeng.Analytics.Event("hunli_output", data, SOReader.ReadInt(request, "exchange_gold", 0));
			}
		}
		else if (timeCode == TimeCode.TimeDelay)
		{
			UIManager.GetInstance().ShowNetDelay();
		}
		else if (timeCode == TimeCode.TimeOut)
		{
			UIManager.GetInstance().HideNetDelay();
		}
	}
	#endregion
}
