/*
 * Places the appear-effect object at a model position plus a zero offset and switches it on.
 */
using UnityEngine;

public class AppearEffect : MonoBehaviour
{
	public int appearEffectType;

	private Vector3 _modelOffsetPos = Vector3.zero;

	public void ShowAppearEffect (Vector3 modelPos)
	{
		this.gameObject.transform.localPosition = modelPos + _modelOffsetPos;
		this.gameObject.SetActive (true);
	}
}
