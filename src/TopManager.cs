/*
 * Keeps one scene-persistent instance. In Awake it caches, for each prefab in toplist, its first
 * three children and the animators found at fixed depths under them, plus the animator of each
 * pet's first child. Start computes inputBounds: a square whose side is 70% of the camera height,
 * centred horizontally and starting 15% up.
 */
using UnityEngine;
using System.Collections.Generic;

public class TopManager : MonoBehaviour
{
	public List<GameObject> toplist = new List<GameObject>();
	public List<GameObject> effectlist = new List<GameObject>();
	public List<RenderTexture> top_s_list = new List<RenderTexture>();
	public List<RenderTexture> top_d_list = new List<RenderTexture>();
	public List<TopModelRenderData> renderData = new List<TopModelRenderData>();
	public List<GameObject> petList = new List<GameObject>();
	public List<GameObject> haloList = new List<GameObject>();

	private Rect inputBounds;

	private List<GameObject> model1List = new List<GameObject>();
	private List<GameObject> model2List = new List<GameObject>();
	private List<GameObject> topModList = new List<GameObject>();
	private List<Animator> animatorList = new List<Animator>();
	private List<Animator> danAnimList = new List<Animator>();
	private List<Animator> petAnimList = new List<Animator>();

	private GameObject curShowObj;
	private float thetaSpeed = 7.5f;
	/// <summary>
	/// Hunli at or above this value counts as the shou form; the value is read through
	/// showHunShouValue.
	/// </summary>
	private int _showHunShouValue = 5000;
	private bool isRotation = false;

	public int showHunShouValue
	{
		get { return _showHunShouValue; }
	}
	
	private static TopManager _instance = null;
	public static TopManager Instance
	{
		get { return _instance; }
	}

	void Awake()
	{
		// A second instance leaves _instance unchanged and skips caching, but it is not destroyed.
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			// Every toplist entry needs at least three children, or GetChild throws.
			for (int p = 0; p < toplist.Count; p++)
			{
				model1List.Add(toplist[p].transform.GetChild(0).gameObject);
				model2List.Add(toplist[p].transform.GetChild(1).gameObject);

				topModList.Add(toplist[p].transform.GetChild(2).gameObject);
				// The entry at index 5 has its animator one level shallower than the others.
				if (p == 5)
				{
					animatorList.Add(toplist[p].transform.GetChild(1).GetChild(0).gameObject.GetComponent<Animator>());
				}
				else
				{
					animatorList.Add(toplist[p].transform.GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<Animator>());
				}
				danAnimList.Add(toplist[p].transform.GetChild(0).GetChild(0).gameObject.GetComponent<Animator>());
			}
			for (int k = 0; k < petList.Count; k++)
			{
				petAnimList.Add(petList[k].transform.GetChild(0).gameObject.GetComponent<Animator>());
			}
		}
	}
	
	void Start()
	{
		// On a 1920×1080 camera: x = (int)(960 − 378) = 582, y = 162, width = height = 756. Only x
		// is truncated to a whole pixel.
		inputBounds.x = (int)(Camera.main.pixelWidth * 0.5f - Camera.main.pixelHeight * 0.35f);
		inputBounds.y = Camera.main.pixelHeight * 0.15f;
		inputBounds.width = Camera.main.pixelHeight * 0.7f;
		inputBounds.height = Camera.main.pixelHeight * 0.7f;
	}
}
