/*
 * Keeps one manager, kept across scene loads, for the 3D models shown behind the UI: the main
 * camera's two poses, pooled top entities, halo and appear effects, pedestals, pets and render
 * textures. Each pool pairs a Pop method with a Push method. Pop reuses a pooled instance of the
 * wanted type or instantiates its template; Push deactivates the object and returns it to the
 * pool. Top entities shown in the main, friend, shop and formation screens are held in fields or
 * in vs_top_dict, so the Hide methods can return them. Update turns the main and friend entities
 * when a touch drags inside a centred square.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModelManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake only; other code reaches the manager through Instance, which stays
	/// null until then.
	/// </summary>
	private static ModelManager _instance = null;
	public static ModelManager Instance {
		get {
			return _instance;
		}
	}

	//摄像机(主)
	public Camera mainCamera;

	//底座
	public GameObject pedestal;

	//队形摄像机目录
	public GameObject cameraList;

	/// <summary>
	/// Threshold for topHunli: at or above it, GetTopRenderTexture picks showType 2.
	/// </summary>
	private int _showHunShouValue = 5000;
	public int showHunShouValue {
		get {
			return _showHunShouValue;
		}
	}

	private void Awake ()
	{
		// A later instance leaves Instance pointing at the first one and skips the setup below.
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (gameObject);

			for (int i = 0; i < petList.Count; i ++) {
				// Each pet's Animator is taken from its first child, so petAnimList stays
				// index-aligned with petList, which SetPetState and AnimationEnd rely on.
				petAnimList.Add (petList [i].transform.GetChild (0).gameObject.GetComponent<Animator> ());
			}

			for (int i = 0; i < cameraList.transform.childCount; i ++) {
				// Every child of cameraList contributes one TopRendertexture, searched in order by
				// GetTopRenderTexture.
				textureList.Add (cameraList.transform.GetChild (i).gameObject.GetComponent<TopRendertexture> ());
			}
		}
	}

	//显示区域
	Rect inputBounds;

	//小人托管
	public List<GameObject> topEntityTemplateList = new List<GameObject> ();
	/// <summary>
	/// Inactive top entities waiting for reuse; entries leave it in PopTopEntityByType and return
	/// through PushTopEntity.
	/// </summary>
	List<GameObject> _topEntityPool = new List<GameObject> ();

	//光效托管
	public List<GameObject> haloEffectTemplateList = new List<GameObject> ();
	List<GameObject> _haloEffectPool = new List<GameObject> ();

	//出现光效
	public List<GameObject> appearEffectTemplateList = new List<GameObject> ();
	List<GameObject> _appearEffectPool = new List<GameObject> ();

	//底座
	List<GameObject> _pedestalPool = new List<GameObject> ();

	//宠物
	public List<GameObject> petList = new List<GameObject> ();
	List<Animator> petAnimList = new List<Animator> ();

	//纹理
	List<TopRendertexture> textureList = new List<TopRendertexture> ();

	//队形摄像机点
	public List<Vector3> vs_pos_list = new List<Vector3> ();

	private void Start ()
	{
		// A square with sides of 0.7 screen heights, centred horizontally and starting 0.15
		// heights up: at 1920 by 1080 it spans x 582 to 1338 and y 162 to 918.
		inputBounds.x = (int)(Camera.main.pixelWidth * 0.5f - Camera.main.pixelHeight * 0.35f);
		inputBounds.y = Camera.main.pixelHeight * 0.15f;
		inputBounds.width = Camera.main.pixelHeight * 0.7f;
		inputBounds.height = Camera.main.pixelHeight * 0.7f;
	}

	//设置摄像机主场景角度
	public void SetMainCamera ()
	{
		mainCamera.transform.localPosition = new Vector3 (0f, 0f, -10f);
		mainCamera.transform.localEulerAngles = Vector3.zero;
		mainCamera.fieldOfView = 60f;
	}

	//设置摄像机队形变换角度
	public void SetVSCamera ()
	{
		mainCamera.transform.localPosition = new Vector3 (0f, 22f, -22f);
		mainCamera.transform.localEulerAngles = new Vector3 (20f, 0f, 0f);
		mainCamera.fieldOfView = 45f;
	}

	//头顶显示相关的操作**************

	//主UI
	GameObject _mainUITopEntity;
	public void ShowTopInMainUI (TopData topData)
	{
		// An entity already shown here is returned to the pool first, so only one stays on screen.
		if (_mainUITopEntity != null) {
			HideTopInMainUI ();
		}
		_mainUITopEntity = PopTopEntityByType (topData.type);
		_mainUITopEntity.GetComponent<TopEntity> ().ShowMainUI (topData);
	}
	
	public void HideTopInMainUI ()
	{
		if (_mainUITopEntity != null) {
			_mainUITopEntity.GetComponent<TopEntity> ().HideMainUI ();
			PushTopEntity (_mainUITopEntity);
		}
		_mainUITopEntity = null;
	}

	//好友信息UI
	GameObject _friendInfoUIEntity;
	public void ShowTopInFriendInfoUI (TopData topData)
	{
		if (_friendInfoUIEntity != null) {
			HideTopInFriendInfoUI ();
		}
		_friendInfoUIEntity = PopTopEntityByType (topData.type);
		_friendInfoUIEntity.GetComponent<TopEntity> ().ShowFriendInfoUI (topData);
	}
	
	public void HideTopInFriendInfoUI ()
	{
		if (_friendInfoUIEntity != null) {
			// Friend info reuses the main UI hide call on its entity.
			_friendInfoUIEntity.GetComponent<TopEntity> ().HideMainUI ();
			PushTopEntity (_friendInfoUIEntity);
		}
		_friendInfoUIEntity = null;
	}

	//商店
	GameObject _shopUITopEntity;
	public void ShowTopInShopUI (TopData topData, int skinType, int haloType, int petType)
	{
		if (_shopUITopEntity != null) {
			HideTopInShopUI ();
		}
		_shopUITopEntity = PopTopEntityByType (topData.type);
		_shopUITopEntity.GetComponent<TopEntity> ().ShowShopUI (topData, skinType, haloType, petType);
	}
	
	public void HideTopInShopUI ()
	{
		if (_shopUITopEntity != null) {
			_shopUITopEntity.GetComponent<TopEntity> ().HideShopUI ();
			PushTopEntity (_shopUITopEntity);
		}
		_shopUITopEntity = null;
	}

	//底座
	public void ShowPedestal (int type)
	{
		//显示底座
		int needCount = 0;
		// Grows the pool to 2, 4 or 6 pedestals for formation type 1, 2 or 3. It never shrinks, so
		// surplus pedestals are only deactivated below.
		if (type == 1 && _pedestalPool.Count < 2) {
			needCount = 2 - _pedestalPool.Count;
		} else if (type == 2 && _pedestalPool.Count < 4) {
			needCount = 4 - _pedestalPool.Count;
		} else if (type == 3 && _pedestalPool.Count < 6) {
			needCount = 6 - _pedestalPool.Count;
		}
		for (int i = 0; i < needCount; i ++) {
			GameObject ped = (GameObject)Instantiate (pedestal);
			ped.transform.parent = this.gameObject.transform;
			_pedestalPool.Add (ped);
		}
		// Type 1 uses vs_pos_list slots 0 and 1, type 2 slots 2 to 5 and type 3 slots 6 to 11, so
		// the list needs at least 12 entries for 3v3. The first half of each formation tilts -5
		// degrees on z and the second half +5.
		if (type == 1) {
			for (int i = 0; i < _pedestalPool.Count; i ++) {
				if (i < 2) {
					_pedestalPool [i].SetActive (true);
					_pedestalPool [i].transform.localPosition = vs_pos_list [i];
					if (i == 0) {
						_pedestalPool [i].transform.localEulerAngles = new Vector3 (0f, 0f, -5f);
					} else {
						_pedestalPool [i].transform.localEulerAngles = new Vector3 (0f, 0f, 5f);
					}
				} else {
					_pedestalPool [i].SetActive (false);
				}
			}
		} else if (type == 2) {
			for (int i = 0; i < _pedestalPool.Count; i ++) {
				if (i < 4) {
					_pedestalPool [i].SetActive (true);
					_pedestalPool [i].transform.localPosition = vs_pos_list [i + 2];
					if (i < 2) {
						_pedestalPool [i].transform.localEulerAngles = new Vector3 (0f, 0f, -5f);
					} else {
						_pedestalPool [i].transform.localEulerAngles = new Vector3 (0f, 0f, 5f);
					}
				} else {
					_pedestalPool [i].SetActive (false);
				}
			}
		} else if (type == 3) {
			for (int i = 0; i < _pedestalPool.Count; i ++) {
				if (i < 6) {
					_pedestalPool [i].SetActive (true);
					_pedestalPool [i].transform.localPosition = vs_pos_list [i + 6];
					if (i < 3) {
						// In 3v3 the middle pedestal on each side tilts only 2 degrees.
						if (i == 1) {
							_pedestalPool [i].transform.localEulerAngles = new Vector3 (0f, 0f, -2f);
						} else {
							_pedestalPool [i].transform.localEulerAngles = new Vector3 (0f, 0f, -5f);
						}
					} else {
						if (i == 4) {
							_pedestalPool [i].transform.localEulerAngles = new Vector3 (0f, 0f, 2f);
						} else {
							_pedestalPool [i].transform.localEulerAngles = new Vector3 (0f, 0f, 5f);
						}
					}
				} else {
					_pedestalPool [i].SetActive (false);
				}
			}
		}
	}

	//隐藏底座
	public void HidePedestal ()
	{
		for (int i = 0; i < _pedestalPool.Count; i ++) {
			_pedestalPool [i].SetActive (false);
		}
	}

	//队形相关************

	Dictionary<TopVSPosition, GameObject> vs_top_dict = new Dictionary<TopVSPosition, GameObject> ();

	public void ShowVSUI (TopData topData, TopVSPosition posType)
	{
		// The slot's occupant is hidden and pooled before Add, since Dictionary.Add throws on an
		// existing key.
		if (vs_top_dict.ContainsKey (posType) && vs_top_dict [posType] != null) {
			vs_top_dict [posType].GetComponent<TopEntity> ().HideVSUI ();
			PushTopEntity (vs_top_dict [posType]);
			vs_top_dict.Remove (posType);
		}
		GameObject top = PopTopEntityByType (topData.type);
		if (top != null) {
			vs_top_dict.Add (posType, top);
			vs_top_dict [posType].GetComponent<TopEntity> ().ShowVSUI (topData, posType);
		}
	}

	public void HideVSUI (TopVSPosition posType)
	{
		if (vs_top_dict.ContainsKey (posType) && vs_top_dict [posType] != null) {
			vs_top_dict [posType].GetComponent<TopEntity> ().HideVSUI ();
			PushTopEntity (vs_top_dict [posType]);
			vs_top_dict.Remove (posType);
		}
	}

	public void HideVSUI ()
	{
		// Walks TopVSPosition values 0 to 11, matching the twelve vs_pos_list slots the formations
		// use.
		for (int i = 0; i < 12; i ++) {
			TopVSPosition posType = (TopVSPosition)i;
			if (vs_top_dict.ContainsKey (posType) && vs_top_dict [posType] != null) {
				vs_top_dict [posType].GetComponent<TopEntity> ().HideVSUI ();
				PushTopEntity (vs_top_dict [posType]);
				vs_top_dict.Remove (posType);
			}
		}
	}

	public void AllVSTopStartAppear ()
	{
		// Only occupied slots start their appear animation.
		for (int i = 0; i < 12; i ++) {
			TopVSPosition posType = (TopVSPosition)i;
			if (vs_top_dict.ContainsKey (posType) && vs_top_dict [posType] != null) {
				vs_top_dict [posType].GetComponent<TopEntity> ().RunAppearAnimator ();
			}
		}
	}

	//小人托管操作******************

	//获取类型头顶UI
	public GameObject PopTopEntityByType (int type)
	{
		GameObject top = null;
		// Takes the first pooled entity whose topType matches; the removal is followed at once by
		// break, so no index is skipped.
		for (int i = 0; i < _topEntityPool.Count; i ++) {
			if (_topEntityPool [i].GetComponent<TopEntity> ().topType == type) {
				top = _topEntityPool [i];
				_topEntityPool.RemoveAt (i);
				break;
			}
		}
		if (top == null) {
			// The template index is type minus 1, so type must lie from 1 to the template count;
			// type 1 uses topEntityTemplateList[0].
			top = (GameObject)Instantiate (topEntityTemplateList [type - 1]);
			top.transform.parent = this.gameObject.transform;
		}
		top.SetActive (true);
		// Rotation is reset because Update may have turned the entity before it was pooled.
		top.transform.localEulerAngles = Vector3.zero;
		return top;
	}

	//还原
	public void PushTopEntity (GameObject topEntity)
	{
		if (topEntity != null) {
			_topEntityPool.Add (topEntity);
			topEntity.SetActive (false);
		}
	}

	//hola管理操作*************

	//hola托管
	public GameObject PopHaloEntityByType (int type)
	{
		GameObject hola = null;
		// A type of 0 or below means no halo: the method returns null, which PushHolaEntity also
		// ignores.
		if (type > 0) {
			for (int i = 0; i < _haloEffectPool.Count; i ++) {
				if (_haloEffectPool [i].GetComponent<HaloEntity> ().haloType == type) {
					hola = _haloEffectPool [i];
					_haloEffectPool.RemoveAt (i);
					break;
				}
			}
			if (hola == null) {
				hola = (GameObject)Instantiate (haloEffectTemplateList [type - 1]);
				hola.transform.parent = this.gameObject.transform;
			}
			hola.SetActive (true);
		}
		return hola;
	}

	public void PushHolaEntity (GameObject holaEntity)
	{
		if (holaEntity != null) {
			_haloEffectPool.Add (holaEntity);
			holaEntity.SetActive (false);
		}
	}

	//出现光效管理***************

	public GameObject PopAppearEffectByType (int type)
	{
		int modelType = 0;
		// Maps effect type to template index: 1, 4 and 6 give 0; 2, 3 and 5 give 1; 7 and 8 give
		// 2; any other type falls back to 0.
		if (type == 1 || type == 4 || type == 6) {
			modelType = 0;
		} else if (type == 2 || type == 3 || type == 5) {
			modelType = 1;
		} else if (type == 7 || type == 8) {
			modelType = 2;
		}
		GameObject appear = null;
		for (int i = 0; i < _appearEffectPool.Count; i ++) {
			// A pooled instance's appearEffectType comes from its template: template n has type n + 1.
			if (_appearEffectPool [i].GetComponent<AppearEffect> ().appearEffectType == modelType + 1) {
				appear = _appearEffectPool [i];
				_appearEffectPool.RemoveAt (i);
				break;
			}
		}

		if (appear == null) {
			appear = (GameObject)Instantiate (appearEffectTemplateList [modelType]);
			appear.transform.parent = this.gameObject.transform;
		}
		appear.SetActive (true);

		return appear;
	}

	public void PushAppearEffect (GameObject appearEffect)
	{
		if (appearEffect != null) {
			_appearEffectPool.Add (appearEffect);
			appearEffect.SetActive (false);
		}
	}

	//宠物相关操作***************

	public void ShowPetByType (int petType)
	{
		int trueType = petType - 1;
		for (int i = 0; i < petList.Count; i ++) {
			// Shows only the requested pet, and only if it was hidden. Asking for a pet that is
			// already visible hides it, and petType 0 gives index -1, which hides all pets.
			if (i == trueType && petList[i].activeSelf == false) {
				petList [i].SetActive (true);
				petList [i].transform.localEulerAngles = new Vector3 (0f, 165f, 0f);
			} else {
				petList [i].SetActive (false);
			}
		}
	}

	//隐藏所有的宠物
	public void HideAllPets ()
	{
		for (int i = 0; i < petList.Count; i ++) {
			petList [i].SetActive (false);
		}
	}

	public void SetPetState (int stateType)
	{
		for (int i = 0; i < petList.Count; i ++) {
			// Acts on the first active pet only, then breaks.
			if (petList [i].activeSelf) {
				//1.pet_idle, 2.pet_run_0, 3.pet_run_1, 4.pet_run_2
				if (stateType == 1) {
					petAnimList [i].Play ("wait");
				} else {
					// Pet index 2, and pets that already have an iTween, play the run animation
					// without a new move. Other pets follow the path named pet_run_ plus their
					// index over 3 seconds.
					if (i != 2 && petList [i].GetComponent<iTween>() == null) {
						Vector3[] path = iTweenPath.GetPath ("pet_run_" + i.ToString ());
						Hashtable hash = new Hashtable ();
						hash.Add ("easeType", iTween.EaseType.linear);
						hash.Add ("time", 3f);
						hash.Add ("loopType", "none");
						hash.Add ("path", path);
						hash.Add ("orienttopath", true);
						hash.Add ("oncomplete", "AnimationEnd");
						hash.Add ("oncompleteparams", i);// 设置播放动画的宠物index
						// iTween calls AnimationEnd on this object with the pet index when the
						// path ends.
						hash.Add ("oncompletetarget", this.gameObject);
						iTween.MoveTo (petList [i], hash);
					}
					petAnimList [i].Play ("run");
				}
				break;
			}
		}
	}

	private void AnimationEnd (int petIndex)
	{
		// The index check covers the value passed back by iTween. The pet returns to the wait
		// animation and to the 165-degree facing that ShowPetByType sets.
		if (petIndex >= 0 && petIndex < petList.Count) {
			petAnimList [petIndex].Play ("wait");		
			petList [petIndex].transform.localEulerAngles = new Vector3 (0f, 165f, 0f);
		}
	}

	//界面通知模型旋转
	bool isRotation = false;
	public void SetIsCanRotation (bool _isRotation)
	{
		isRotation = _isRotation;
	}

	//render texture 相关***********

	//获取top相应的texture
	public RenderTexture GetTopRenderTexture (int topType, int topHunli)
	{
		int showType = 1;
		// For example, topHunli 4999 selects showType 1 and 5000 selects 2; null is returned when
		// no texture matches both the top type and the show type.
		if (topHunli >= _showHunShouValue) {
			showType = 2;
		}
		for (int i = 0; i < textureList.Count; i ++) {
			if (textureList [i].topType == topType && textureList [i].showType == showType) {
				return textureList [i].GetTopRenderTexture ();
			}
		}
		return null;
	}

	//隐藏所有的渲染照相机
	public void HideAllRenderTexture ()
	{
		for (int i = 0; i < textureList.Count; i ++) {
			textureList[i].HideRenderTexture();
		}
	}

	//update******************

	void Update ()
	{
		// Rotation needs a main UI entity, SetIsCanRotation(true) and a touch, and then only a
		// drag whose current position lies in inputBounds.
		if (_mainUITopEntity != null && isRotation == true && Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				if (inputBounds.Contains (Input.GetTouch (0).position)) {
					// The Mouse X axis delta is scaled by thetaSpeed and applied negated about y:
					// a delta of 0.4 gives theta 3 and a -3 degree turn.
					float theta = Input.GetAxis ("Mouse X");
					theta *= thetaSpeed;
					// The main entity turns only while its topObj is inactive. The friend entity
					// turns whenever it exists, still gated by the main entity check above.
					if (_mainUITopEntity != null && _mainUITopEntity.GetComponent<TopEntity>().topObj.activeSelf == false) {
						_mainUITopEntity.transform.Rotate (new Vector3 (0, -theta, 0));
					}
					if (_friendInfoUIEntity != null) {
						_friendInfoUIEntity.transform.Rotate (new Vector3 (0, -theta, 0));
					}
				}
			}
		}
	}

	private float thetaSpeed = 7.5f;
}
