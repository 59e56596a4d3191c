/*
 * Places and dresses one top model for the main, friend-info, shop and VS views, and for
 * render-texture capture. Each Show method gives back any halo it holds, fetches a new one from
 * ModelManager, and then chooses danObj or shouObj by comparing topData.hunli with
 * ModelManager.Instance.showHunShouValue. It then plays that model's animation, applies skin
 * textures through renderData, and places the halo. The matching Hide method gives back the halo
 * and appear effect with ModelManager's Push calls and clears the fields, so each Show should be
 * paired with its own Hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopEntity : MonoBehaviour 
{
	public int topType;
	public GameObject shouObj;
	public GameObject danObj;
	public GameObject topObj;
	public TopModelRenderData renderData;
	public Animator shouAnimator;
	public Animator danAnimator;

	private Vector3 _mainUIPos = new Vector3(0, -7.5f, 15);
	private Vector3 _shopUIPos = new Vector3(-1.5f, -10, 20);

	/// <summary>
	/// Held from a Show call until a Hide call gives it back; while held, it is not returned to
	/// ModelManager.
	/// </summary>
	private GameObject _haloEffect;
	/// <summary>
	/// Fetched only while this field is null, so a later Show with a different topData.type keeps
	/// the earlier effect until a Hide clears it.
	/// </summary>
	private GameObject _appearEffect;

	public void ShowMainUI(TopData topData)
	{
		gameObject.transform.localPosition = _mainUIPos;

		// The previous halo goes back before a new one is fetched; the field is overwritten on the
		// next line rather than nulled.
		if (_haloEffect != null)
		{
			ModelManager.Instance.PushHolaEntity(_haloEffect);
		}
		// The result may be null, so every later use of it is null-checked.
		_haloEffect = ModelManager.Instance.PopHaloEntityByType(topData.GetHaloType());

		// showType 0 shows only the plain top model, with no appear effect.
		if (topData.showType == 0)
		{
			shouObj.SetActive(false);
			danObj.SetActive(false);
			topObj.SetActive(true);
			if (_haloEffect != null)
			{
				_haloEffect.GetComponent<HaloEntity>().ShowHolaEntity(gameObject.transform.localPosition, 1);
			}
		}
		else
		{
			// With a threshold of 5000, hunli 4999 shows the dan model and 5000 shows the shou
			// model.
			if (topData.hunli < ModelManager.Instance.showHunShouValue)
			{
				shouObj.SetActive(false);
				danObj.SetActive(true);
				topObj.SetActive(false);
				danAnimator.Play("appear");
				renderData.ShowDanByType(topData.GetSkinType());
				if (_haloEffect != null)
				{
					_haloEffect.GetComponent<HaloEntity>().ShowHolaEntity(gameObject.transform.localPosition, 1);
				}
			}
			else
			{
				shouObj.SetActive(true);
				danObj.SetActive(false);
				topObj.SetActive(false);
				shouAnimator.Play("appear");
				renderData.ShowShouByType(topData.GetSkinType());
				if (_haloEffect != null)
				{
					// The halo's second argument is 1 for the plain and dan models and 2 for shou
					// here, and 3 for the dan model in the shop view.
					_haloEffect.GetComponent<HaloEntity>().ShowHolaEntity(gameObject.transform.localPosition, 2);
				}
			}

			if (_appearEffect == null)
			{
				_appearEffect = ModelManager.Instance.PopAppearEffectByType(topData.type);
			}
			if (_appearEffect != null)
			{
				_appearEffect.GetComponent<AppearEffect>().ShowAppearEffect(gameObject.transform.localPosition);
			}
		}

		ModelManager.Instance.ShowPetByType(topData.GetPetType());
		// The main view sets pet state 2; the friend view sets 1.
		ModelManager.Instance.SetPetState(2);
	}

	public void HideMainUI()
	{
		if (_haloEffect != null)
		{
			ModelManager.Instance.PushHolaEntity(_haloEffect);
			_haloEffect = null;
		}

		if (_appearEffect != null)
		{
			ModelManager.Instance.PushAppearEffect(_appearEffect);
			_appearEffect = null;
		}

		ModelManager.Instance.HideAllPets();
	}

	/// <summary>
	/// Works like ShowMainUI without the showType branch, so it always shows the dan or shou model
	/// and the appear effect.
	/// </summary>
	public void ShowFriendInfoUI(TopData topData)
	{
		gameObject.transform.localPosition = _mainUIPos;

		if (_haloEffect != null)
		{
			ModelManager.Instance.PushHolaEntity(_haloEffect);
		}
		_haloEffect = ModelManager.Instance.PopHaloEntityByType(topData.GetHaloType());
		
		if (topData.hunli < ModelManager.Instance.showHunShouValue)
		{
			shouObj.SetActive(false);
			danObj.SetActive(true);
			topObj.SetActive(false);
			danAnimator.Play("appear");
			renderData.ShowDanByType(topData.GetSkinType());
			if (_haloEffect != null)
			{
				_haloEffect.GetComponent<HaloEntity>().ShowHolaEntity(gameObject.transform.localPosition, 1);
			}
		}
		else
		{
			shouObj.SetActive(true);
			danObj.SetActive(false);
			topObj.SetActive(false);
			shouAnimator.Play("appear");
			renderData.ShowShouByType(topData.GetSkinType());
			if (_haloEffect != null)
			{
				_haloEffect.GetComponent<HaloEntity>().ShowHolaEntity(gameObject.transform.localPosition, 2);
			}
		}

		if (_appearEffect == null)
		{
			_appearEffect = ModelManager.Instance.PopAppearEffectByType(topData.type);
		}
		if (_appearEffect != null)
		{
			_appearEffect.GetComponent<AppearEffect>().ShowAppearEffect(gameObject.transform.localPosition);
		}

		ModelManager.Instance.ShowPetByType(topData.GetPetType());
		ModelManager.Instance.SetPetState(1);
	}
	
	public void HideFriendInfoUI()
	{
		if (_haloEffect != null)
		{
			ModelManager.Instance.PushHolaEntity(_haloEffect);
			_haloEffect = null;
		}
		
		if (_appearEffect != null)
		{
			ModelManager.Instance.PushAppearEffect(_appearEffect);
			_appearEffect = null;
		}

		ModelManager.Instance.HideAllPets();
	}

	/// <summary>
	/// Uses the caller's skin, halo and pet types instead of topData's own, plays "show" rather
	/// than "appear", and leaves the appear effect alone, which is why HideShopUI gives back only
	/// the halo.
	/// </summary>
	public void ShowShopUI(TopData topData, int skinType, int haloType, int petType)
	{
		gameObject.transform.localPosition = _shopUIPos;
		
		if (_haloEffect != null)
		{
			ModelManager.Instance.PushHolaEntity(_haloEffect);
		}
		_haloEffect = ModelManager.Instance.PopHaloEntityByType(haloType);

		if (topData.hunli < ModelManager.Instance.showHunShouValue)
		{
			shouObj.SetActive(false);
			danObj.SetActive(true);
			topObj.SetActive(false);
			danAnimator.Play("show");
			renderData.ShowDanByType(skinType);
			if (_haloEffect != null)
			{
				_haloEffect.GetComponent<HaloEntity>().ShowHolaEntity(gameObject.transform.localPosition, 3);
			}
		}
		else
		{
			shouObj.SetActive(true);
			danObj.SetActive(false);
			topObj.SetActive(false);
			shouAnimator.Play("show");
			renderData.ShowShouByType(skinType);
			if (_haloEffect != null)
			{
				_haloEffect.GetComponent<HaloEntity>().ShowHolaEntity(gameObject.transform.localPosition, 2);
			}
		}

		ModelManager.Instance.ShowPetByType(petType);
		ModelManager.Instance.SetPetState(2);
	}

	public void HideShopUI()
	{
		if (_haloEffect != null)
		{
			ModelManager.Instance.PushHolaEntity(_haloEffect);
			_haloEffect = null;
		}
		ModelManager.Instance.HideAllPets();
	}

	/// <summary>
	/// showType 1 selects the dan model and any other value selects shou, always with skin 0. Halo,
	/// pets and position are left to the caller.
	/// </summary>
	public void ShowForTexture(int showType)
	{
		if (showType == 1)
		{
			shouObj.SetActive(false);
			danObj.SetActive(true);
			renderData.ShowDanByType(0);
		}
		else
		{
			shouObj.SetActive(true);
			danObj.SetActive(false);
			renderData.ShowShouByType(0);
		}
		topObj.SetActive(false);
	}

	/// <summary>
	/// Replays "appear" on whichever model is active; when only the plain top model is shown,
	/// nothing plays.
	/// </summary>
	public void RunAppearAnimator()
	{
		if (shouObj.activeSelf)
		{
			shouAnimator.Play("appear");
		}
		else if (danObj.activeSelf)
		{
			danAnimator.Play("appear");
		}
	}

	/// <summary>
	/// Unlike the other views, the position and rotation are set by ShowVSModelPos, and no pets are
	/// shown.
	/// </summary>
	public void ShowVSUI(TopData topData, TopVSPosition posType)
	{
		if (_haloEffect != null)
		{
			ModelManager.Instance.PushHolaEntity(_haloEffect);
		}
		_haloEffect = ModelManager.Instance.PopHaloEntityByType(topData.GetHaloType());

		if (_appearEffect == null)
		{
			_appearEffect = ModelManager.Instance.PopAppearEffectByType(topData.type);
		}
		if (_appearEffect != null)
		{
			// vs_pos_list is indexed by the enum value, so it needs an entry for every
			// TopVSPosition.
			_appearEffect.transform.localPosition = ModelManager.Instance.vs_pos_list[(int)posType];
		}

		if (topData.hunli < ModelManager.Instance.showHunShouValue)
		{
			shouObj.SetActive(false);
			danObj.SetActive(true);
			topObj.SetActive(false);
			danAnimator.Play("appear");
			renderData.ShowDanByType(topData.GetSkinType());
			if (_haloEffect != null)
			{
				_haloEffect.GetComponent<HaloEntity>().ShowVSHola(posType, false);
			}
			ShowVSModelPos(posType, false, topData.type);
		}
		else
		{
			shouObj.SetActive(true);
			danObj.SetActive(false);
			topObj.SetActive(false);
			shouAnimator.Play("appear");
			renderData.ShowShouByType(topData.GetSkinType());
			if (_haloEffect != null)
			{
				_haloEffect.GetComponent<HaloEntity>().ShowVSHola(posType, true);
			}
			ShowVSModelPos(posType, true, topData.type);
		}
	}

	/// <summary>
	/// The six listed positions form one side, and every other position gets the mirrored values.
	/// For shou, topType 2 is shifted 3 units along x, and topTypes 2–4 turn 45° instead of 90°.
	/// For example, shou with topType 2 at VS_1V1_POS_1 is placed at the slot plus (3,0,0) with yaw
	/// -45. The dan model ignores topType.
	/// </summary>
	private void ShowVSModelPos(TopVSPosition posType, bool isShou, int topType)
	{
		if (isShou)
		{
			if (posType == TopVSPosition.VS_1V1_POS_1 ||
			    posType == TopVSPosition.VS_2V2_POS_1 ||
			    posType == TopVSPosition.VS_2V2_POS_2 ||
			    posType == TopVSPosition.VS_3V3_POS_1 ||
			    posType == TopVSPosition.VS_3V3_POS_2 ||
			    posType == TopVSPosition.VS_3V3_POS_3 )
			{
				if (topType == 2)
				{
					gameObject.transform.localPosition = ModelManager.Instance.vs_pos_list[(int)posType] + new Vector3(3, 0, 0);
				}
				else
				{
					gameObject.transform.localPosition = ModelManager.Instance.vs_pos_list[(int)posType];
				}

				if (topType == 2 || topType == 3 || topType == 4)
				{
					gameObject.transform.localEulerAngles = new Vector3(0, -45, 0);
				}
				else
				{
					gameObject.transform.localEulerAngles = new Vector3(0, -90, 0);
				}
			}
			else
			{
				if (topType == 2)
				{
					gameObject.transform.localPosition = ModelManager.Instance.vs_pos_list[(int)posType] + new Vector3(-3, 0, 0);
				}
				else
				{
					gameObject.transform.localPosition = ModelManager.Instance.vs_pos_list[(int)posType];
				}

				if (topType == 2 || topType == 3 || topType == 4)
				{
					gameObject.transform.localEulerAngles = new Vector3(0, 45, 0);
				}
				else
				{
					gameObject.transform.localEulerAngles = new Vector3(0, 90, 0);
				}
			}
		}
		else
		{
			gameObject.transform.localPosition = ModelManager.Instance.vs_pos_list[(int)posType];

			if (posType == TopVSPosition.VS_1V1_POS_1 ||
			    posType == TopVSPosition.VS_2V2_POS_1 ||
			    posType == TopVSPosition.VS_2V2_POS_2 ||
			    posType == TopVSPosition.VS_3V3_POS_1 ||
			    posType == TopVSPosition.VS_3V3_POS_2 ||
			    posType == TopVSPosition.VS_3V3_POS_3 )
			{
				gameObject.transform.localEulerAngles = new Vector3(0, -90, 0);
			}
			else
			{
				gameObject.transform.localEulerAngles = new Vector3(0, 90, 0);
			}
		}
	}

	/// <summary>
	/// Does not hide pets, matching ShowVSUI, which shows none.
	/// </summary>
	public void HideVSUI()
	{
		if (_haloEffect != null)
		{
			ModelManager.Instance.PushHolaEntity(_haloEffect);
			_haloEffect = null;
		}
		
		if (_appearEffect != null)
		{
			ModelManager.Instance.PushAppearEffect(_appearEffect);
			_appearEffect = null;
		}
	}
}

/// <summary>
/// Serializable so that the renderers and texture lists can be filled in the inspector; each list
/// is indexed by skin type.
/// </summary>
[System.Serializable]
public class TopModelRenderData
{
	public Renderer shou_renderer;
	public Renderer dan_renderer;
	public Renderer wuqi_renderer;
	
	public List<Texture> shouTextures = new List<Texture>();
	public List<Texture> danTextures = new List<Texture>();
	public List<Texture> wuqiTextures = new List<Texture>();
	
	public void ShowShouByType(int type)
	{
		// An index past the end of the list or a null entry leaves the current texture unchanged.
		if (shou_renderer != null && type < shouTextures.Count && shouTextures[type] != null)
		{
			// Reading .material gives this renderer its own material instance, so other renderers
			// that share the original are not changed.
			shou_renderer.material.mainTexture = shouTextures[type];
		}
		// The wuqi renderer takes its texture from the same skin index as shou.
		if (wuqi_renderer != null && type < wuqiTextures.Count && wuqiTextures[type] != null)
		{
			wuqi_renderer.material.mainTexture = wuqiTextures[type];
		}
	}
	
	public void ShowDanByType(int type)
	{
		if (dan_renderer != null && type < danTextures.Count && danTextures[type] != null)
		{
			dan_renderer.material.mainTexture = danTextures[type];
		}
	}
}
