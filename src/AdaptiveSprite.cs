/*
 * Resizes the attached UISprite to its pixel-perfect size once, when Awake runs.
 */
using UnityEngine;

/// <summary>
/// 自适应图片大小
/// </summary>
public class AdaptiveSprite : MonoBehaviour {
	
	void Awake ()
	{
		UISprite sprite = this.gameObject.GetComponent<UISprite>();
		sprite.MakePixelPerfect ();
	}
}
