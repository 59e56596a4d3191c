/*
 * One notice row: InitItem sets its text, and the delete button removes the row and then sends
 * "delete_notice" with no body.
 */
using UnityEngine;

public class NoticeItem : MonoBehaviour
{
	private UILabel content;

	private GameObject btnDelete;

	public NoticeItem()
	{
	}

	private void Awake()
	{
		this.content = GameUtility.FindDeepChild<UILabel>(this.gameObject, "content");
		this.btnDelete = GameUtility.FindDeepChild(this.gameObject, "btnDelete").gameObject;
		UIEventListener.Get(this.btnDelete).onClick = this.OnClickDelete;
	}

	public void InitItem(string msg)
	{
		this.content.text = msg;
	}

	private void OnClickDelete(GameObject go)
	{
		SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
		// Unity defers Destroy to the end of the frame, so the notify call below still runs.
		Destroy(this.gameObject);
		Facade.Instance.SendMessageCommand("delete_notice", null);
	}
}
