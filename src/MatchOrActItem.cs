/*
 * Drives one tile of a match or activity list. InitItem stores the entry table and the list type,
 * then shows either the entry's name or a localized tip. A click sends the stored entry as an
 * open_cycc_match_or_act_info command. A tile with no entry instead opens a web page chosen by the
 * list type.
 */
using UnityEngine;

public class MatchOrActItem : MonoBehaviour 
{
	GameObject content1;
	UILabel lblMatchName;
	UILabel lblTips;

	SpObject _data;
	int _get_type;

	void Awake()
	{
		content1 = GameUtility.FindDeepChild(this.gameObject, "Content1").gameObject;
		lblMatchName = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Content1/lblMatchName");
		lblTips = GameUtility.FindDeepChild<UILabel>(this.gameObject, "Content2");

		UIEventListener.Get(this.gameObject).onClick = OnClickItem;
	}
	
	public void InitItem(SpObject data, int get_type)
	{
		_data = data;
		_get_type = get_type;

		if(data != null)
		{
			content1.SetActive(true);
			lblTips.gameObject.SetActive(false);
			lblMatchName.text = data.ReadString("name", string.Empty);
		}
		else
		{
			content1.SetActive(false);
			lblTips.gameObject.SetActive(true);
			// Only types 1 and 2 set the tip. Any other type leaves the label's old text, and a
			// click on that tile does nothing.
			if(get_type == 1)
			{
				lblTips.text = OTManager.Get("btn_more_match");
			}
			else if(get_type == 2)
			{
				lblTips.text = OTManager.Get("btn_more_activity");
			}
		}
	}

	void OnClickItem(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

		if(_data != null)
		{
			Facade.Instance.SendMessageCommand("open_cycc_match_or_act_info", _data);
		}
		else
		{
			if(_get_type == 1)
			{
				Application.OpenURL("http://www.topgame.example/activity.html");
			}
			else if(_get_type == 2)
			{
				Application.OpenURL("http://www.topgame.example/news_42.html");
			}
		}
		
	}
}
