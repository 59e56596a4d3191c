/*
 * Fetches a top model from ModelManager once, sets it up with ShowForTexture, and places it at an
 * offset from this camera so the camera's targetTexture can be shown as an image.
 * HideRenderTexture gives the model back and disables the camera.
 */
using UnityEngine;

public class TopRendertexture : MonoBehaviour 
{
	public int topType;
	public int showType;

	private Vector3 _showOffsettPos = new Vector3(0, -7.5f, 35);
	private Vector3 _danOffsetPos = new Vector3(0, -5.5f, 25);
	private GameObject _topEntity;

	public RenderTexture GetTopRenderTexture()
	{
		if (_topEntity == null)
		{
			_topEntity = ModelManager.Instance.PopTopEntityByType(topType);
			_topEntity.GetComponent<TopEntity>().ShowForTexture(showType);
			// The dan model uses a nearer offset (z 25) than shou (z 35).
			if (showType == 1)
			{
				_topEntity.transform.localPosition = gameObject.transform.localPosition + _danOffsetPos;
			}
			else
			{
				_topEntity.transform.localPosition = gameObject.transform.localPosition + _showOffsettPos;
			}
		}
		// The camera must be active to render into its texture; the caller gets the same texture
		// on every call.
		gameObject.SetActive(true);
		return gameObject.GetComponent<Camera>().targetTexture;
	}

	public void HideRenderTexture()
	{
		if (_topEntity != null)
		{
			ModelManager.Instance.PushTopEntity(_topEntity);
			_topEntity = null;
		}
		gameObject.SetActive(false);
	}
}
