using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using UnityImageLoader;
using LitJson;


public class MainPageCtrl : MonoBehaviour
{
	public Image headImage;
	public Image mGuideModelClick;
	public Text mNickName;
	public Text mGoldCount;
	public MainPKRankCtrl mPKRankCtrl;
	public IPListZoomCtrl mIPListZoomCtrl;
	public IPListCtrl mIPListCtrl;
	public MainActionCtrl mActionCtrl;
	ToyIPBean mToyIPBean;
	public SKUListCtrl mSKUListCtrl;
	Goods mSkuInfo;
	Product mIPInfo;
	public GameObject mUserPanel;
	public GameObject mRightPanel;
	public GameObject mButtonPanel;
	public GameObject m_camera;
	bool mIsARMode;
	public ABLoadProgressCtrl mABLoadingProgress;
	GameObject mSkuModel;
	AssetBundleDownloader mAbDownloader;
	Dictionary<string,string> mPrefabData = new Dictionary<string,string> ();
	bool mIsVariant = false;
	public ParticleSystem mParticle;
	AudioDownloader mAudioDownloader;
	AudioSource mAudioSource;
	bool mFirstEntry;
    public AudioSource mABLoadingAudioSource;
    public GameObject mLoadingPanel;
	public AssetBundleLoaderMgr mABLoadManager;

    void InitPrefabData()
	{
		mPrefabData.Add ("TL2-01", "ythlw");
	}

	bool UserPrefabData()
	{
		if (mSkuInfo != null && mPrefabData.ContainsKey (mSkuInfo.code)) {
			return true;
		}
		return false;
	}

	void HidendLoading(){

		mLoadingPanel.SetActive (false);

	}

	void Start ()
	{
        Debug.logger.logEnabled = false;
        Invoke("HidendLoading",0.6f);
		mFirstEntry = true;
		InitPrefabData ();
		AppGlobal.Instance.SetUpNetworkService ();
		mAudioSource = gameObject.GetComponent<AudioSource> ();
        mABLoadingAudioSource.clip = Resources.Load<AudioClip>("Sounds/button006");

        mAudioDownloader = AudioDownloader.instance ();

		int value = PlayerPrefs.GetInt ("KeyMainStartARMode");

		if (value == 1) {

			Debug.Log ("开启AR模式");
			StartARMode ();
			mIsARMode = true;
		}
        mParticle.Stop ();
		mAbDownloader = AssetBundleDownloader.instance ();
		mABLoadManager.usePrefabData = UserPrefabData;
		mSKUListCtrl.showSkuList = delegate(bool show) {
            if(mIPInfo.hasSports)
            {
                mPKRankCtrl.SetShow(!show);
            }
            else
            {
                mPKRankCtrl.SetShow(false);
            }
            
			mActionCtrl.SetShow (!show);
			mSKUListCtrl.SetShow (show);
		};

		mSKUListCtrl.SelectedSku = delegate(Goods sku) {

			if(mSkuInfo == null || sku.id != mSkuInfo.id)
			{
				mIsVariant = false;
				mSkuInfo = sku;
				PlayerPrefs.SetInt ("KeySkuId", mSkuInfo.id);
				bool isVariant = Convert.ToBoolean( PlayerPrefs.GetInt ("KeyIsVariant"));
				if (!mFirstEntry) {
					PlayerPrefs.SetInt ("KeyIsVariant", 0);
				}



				mABLoadManager.Cancel (null);
				Destroy (mSkuModel);
				if (UserPrefabData ()) {
					mABLoadingProgress.gameObject.SetActive (false);
                    mParticle.Play ();
					string bundleName = mPrefabData [mSkuInfo.code];
                    string abName = bundleName;

					if (mFirstEntry && isVariant && !mIPInfo.hasSports) {
						abName = bundleName + "_b";
						mIsVariant = true;
					}
                    mABLoadingAudioSource.Play();
					mABLoadManager.LoadAssetBundle (bundleName, abName, (UnityEngine.Object ob) => {
						InitModel (ob);
						mParticle.Stop ();
                        mABLoadingAudioSource.Stop();
                    });

				} else {
					
					SkuVersion version = ABVersionManager.instance.getVersionWithSkuId (sku.id);

					if (ABVersionManager.instance.existBundelWithSkuId (sku.id) ){
						string abName = version.skuName;
						if (mFirstEntry && isVariant && !mIPInfo.hasSports) {
							abName = version.skuName + "_b";
							mIsVariant = true;
						}

						mABLoadingProgress.gameObject.SetActive (false);
						mParticle.Play();
						Destroy (mSkuModel);
						if (mAbDownloader.ExistMainifest ()) {
                            mABLoadingAudioSource.Play();
							mABLoadManager.LoadAssetBundle (version.skuName, abName, (UnityEngine.Object ob) => {
								InitModel (ob);
								mParticle.Stop ();
                                mABLoadingAudioSource.Stop();
                            });

						} else {
							mAbDownloader.LoadMainifestFile (ABVersionManager.instance.mVersionList.confDownloadUrl, (bool succed) => {

								if (succed) {
                                    mABLoadingAudioSource.Play();
                                        mABLoadManager.LoadAssetBundle (version.skuName, abName, (UnityEngine.Object ob) => {
										InitModel (ob);
										mParticle.Stop ();
                                        mABLoadingAudioSource.Stop();
                                    });
								} else {
									mParticle.Stop ();
								}
							});
						}
					} else {
						mABLoadingProgress.gameObject.SetActive (true);
						if (version != null) {
							PlayerPrefs.SetInt (GuideCtrl.GUIDE_MODELISLOADING, -1);
							string abName = version.skuName;
							if (mFirstEntry && isVariant && !mIPInfo.hasSports) {
								abName = version.skuName + "_b";
								mIsVariant = true;
							}

							//开始下载
							mAbDownloader.Get (version.downloadUrl, 
								version.skuName, 
								(byte[] data, bool isSucced, string filePath) => {
									mABLoadingProgress.gameObject.SetActive (false);
									if (isSucced) {
										MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button004"),false);
										mParticle.Play();
                                        mABLoadingAudioSource.Play();
                                            mABLoadManager.LoadAssetBundle (version.skuName, abName, (UnityEngine.Object ob) => {
											InitModel (ob);
											mParticle.Stop ();
                                            mABLoadingAudioSource.Stop();
                                        });
									} else {
                                         mParticle.Stop ();
									}
								}, 
								(float progress) => {
									mABLoadingProgress.SetProgress (progress); 
								}
							);
						}else
						{
							PlayerPrefs.SetInt (GuideCtrl.GUIDE_MODELISLOADING, -1);
							ABVersionManager.instance.GetAssetBundlVersion ((SkuVersionList list, List<SkuVersion> oldList, List<SkuVersion> newList, ErrorBean err) => {

								SkuVersion newVersion = ABVersionManager.instance.getVersionWithSkuId (sku.id);
								if (newVersion != null) {
									mAbDownloader.Get (newVersion.downloadUrl, 
										newVersion.skuName, 
										(byte[] data, bool isSucced, string filePath) => {
											if (!isSucced) {
												mABLoadingProgress.gameObject.SetActive (false);
												mParticle.Stop ();
												return;
											}
											MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button004"),false);
											mABLoadingProgress.gameObject.SetActive (false);
											mParticle.Play();
											string abName = newVersion.skuName;
											if (mFirstEntry && isVariant && !mIPInfo.hasSports) {
												abName = newVersion.skuName + "_b";
												mIsVariant = true;
											}
                                            mABLoadingAudioSource.Play();
                                                mABLoadManager.LoadAssetBundle (newVersion.skuName, abName, (UnityEngine.Object ob) => {
												InitModel (ob);
												mParticle.Stop ();
                                                mABLoadingAudioSource.Stop();
                                            });
										}, 
										(float progress) => {
											mABLoadingProgress.SetProgress (progress); 
										}
									);
								} else {
									mABLoadingProgress.gameObject.SetActive (false);
								}
							});
						}
					}
				}
				mFirstEntry = false;
			}
		};

		mIPListZoomCtrl.ZoomPanelHide = delegate() {
			mIPListCtrl.gameObject.SetActive (true);
			mPKRankCtrl.SetShow (mIPInfo.hasSports);
			mActionCtrl.SetShow (true);
			if(mSkuModel != null)
			{
				mSkuModel.SetActive (true);
			}
			GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_IPShOWLIST);
			PlayerPrefs.SetInt (GuideCtrl.GUIDE_IPLIST_ISSHOW, -1);
		};

		mIPListZoomCtrl.SelectedIP = delegate(Product ipInfo, int index) {
            mActionCtrl.SetBattleShow(ipInfo.hasSports);
			if(mIsARMode)
			{
				StopARMode();
			}

			mIPListZoomCtrl.SetShow(false,delegate() {
				mIPListCtrl.gameObject.SetActive (true);
                if (mIPInfo.id == ipInfo.id) {
                    mPKRankCtrl.SetShow(mIPInfo.hasSports);
                    mActionCtrl.SetShow(true);
					if (mSkuModel != null) {
						mSkuModel.SetActive (true);
					}
				} else {
					mIPInfo = ipInfo;
					mIPListCtrl.SelectedIP (mIPInfo);
					mSKUListCtrl.ValueChange (mIPInfo);
					mSKUListCtrl.SelectedSkuIndex (0);
					mSKUListCtrl.SetShow (false);
					mPKRankCtrl.SetShow (mIPInfo.hasSports);
					mActionCtrl.SetShow (true);
					PlayerPrefs.SetInt ("KeyIPId", mIPInfo.id);
				}
				mAudioSource.Stop ();
				mAudioDownloader.Get (mIPInfo.ipSloganSound, (AudioClip clip, bool isSucced,string url) => {
					mAudioSource.clip = clip;
					mAudioSource.Play (); 
				});
			});
			GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_IPShOWLIST);
			PlayerPrefs.SetInt (GuideCtrl.GUIDE_IPLIST_ISSHOW, -1);
			UmengStatistics ("点击IP栏");
		};

		mIPListCtrl.ShowIP = delegate(Product ipInfo, int index) {
			mIPInfo = ipInfo;
			MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button002"),false);
			PlayerPrefs.SetInt ("KeyIPId", mIPInfo.id);
            mActionCtrl.SetBattleShow(ipInfo.hasSports);
            mIPListZoomCtrl.SetShow (false,delegate() {
				mIPListCtrl.gameObject.SetActive (true);
				mSKUListCtrl.ValueChange (ipInfo);
				mSKUListCtrl.SelectedSkuIndex (0);
				mSKUListCtrl.SetShow (false);
				mPKRankCtrl.SetShow (mIPInfo.hasSports);
				mActionCtrl.SetShow (true);
			});
				mAudioSource.Stop ();
				mAudioDownloader.Get (mIPInfo.ipSloganSound, (AudioClip clip, bool isSucced,string url) => {
					mAudioSource.clip = clip;
					mAudioSource.Play (); 
				});
            UmengStatistics("选择IP");
        }; 

		mIPListCtrl.ClickIP = delegate(Product ipInfo, int index) {
            GuideCtrl.SaveGuideState(GuideCtrl.GUIDE_TYPE_IP);
			GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_IPLIST_ISSHOW);
			if (PlayerPrefs.GetInt (GuideCtrl.GUIDE_TYPE_IPShOWLIST, -1) == -1) {
				MusicPlayer.Play (Resources.Load<AudioClip> ("Sounds/NewerGuide/GuideClickIP3"), false);
			}
			mIPListZoomCtrl.SetShow (true, delegate() {
				mIPListZoomCtrl.LoadData (mToyIPBean, mIPInfo);
				mIPListCtrl.gameObject.SetActive (false);
				mSKUListCtrl.SetShow (false);
				mActionCtrl.SetShow (false);
				mPKRankCtrl.SetShow (false);
				if (mSkuModel != null) {
					mSkuModel.SetActive (false);
				}
			});
			UmengStatistics("点击IP栏");
		};
			SetSessionAndUserId ();

		InitSetUp (delegate(int userId) {

			GetUserInfo();
			mPKRankCtrl.LoadData (userId);
			// 获取IP列表
			ToyIPModel.GetProductIpList(userId,delegate(ToyIPBean data, ErrorBean err) {

				if(err != null && err.errorCode == 5002003){
					PlayerPrefs.SetInt("userId",-1);
				}

				if (data != null) {
					mToyIPBean = data;

					int ipId = PlayerPrefs.GetInt ("KeyIPId", 0);


					mIPListCtrl.LoadData (mToyIPBean);

					int index = Math.Min (2, mToyIPBean.list.Count - 1);
					int skuIndex = 0;
					for (int i = 0; i < mToyIPBean.list.Count; i++) {
						Product proList = mToyIPBean.list [i];
						if (proList.id == ipId) {
							int skuId = PlayerPrefs.GetInt ("KeySkuId", 0);
							for (int j = 0; j < proList.skuList.Count; ++j) {
								Goods sKu = proList.skuList [j];
								if (sKu.id == skuId) {
									skuIndex = j;
									break;
								}
							}
							index = i;
							break;
						} 
					}
					mIPInfo = mToyIPBean.list [index];
                    mActionCtrl.SetBattleShow(mIPInfo.hasSports);
					mIPListCtrl.ScrollerTo (index);
						mAudioSource.Stop ();
						mAudioDownloader.Get (mIPInfo.ipSloganSound, (AudioClip clip, bool isSucced,string url) => {
							mAudioSource.clip = clip;
							mAudioSource.Play (); 
						});
					mSKUListCtrl.ValueChange (mToyIPBean.list [index]);
					mSKUListCtrl.SelectedSkuIndex(skuIndex);
				} else {
					Debug.Log("获取IP失败");
				}
			});
		},delegate() {

		});
			NotificationCenter.DefaultCenter().AddObserver(this, "PicSliderMove");
			NotificationCenter.DefaultCenter().AddObserver(this, "PicSliderMoveStart");
			NotificationCenter.DefaultCenter().AddObserver(this, "PicSliderMoveEnd");
		
	
		AssetBundleDownLoadQueue.Init ();
	}

	void InitSDK(bool isUserDataNull)
	{
		if (!isUserDataNull) {
			return;
		}
		#if UNITY_ANDROID
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		String userInfo = jo.Call<String>("getOldSharePreference");
		JsonData userData = JsonMapper.ToObject(userInfo);
		String userId = userData["userId"].ToString();
		String sessionId = userData["sessionId"].ToString();
		if(!String.IsNullOrEmpty(userId) && !String.IsNullOrEmpty(sessionId)){
			PlayerPrefs.SetInt ("userId", Int32.Parse(userId));
			PlayerPrefs.SetString ("sessionId",sessionId);
			PlayerPrefs.Save ();
		}
		#endif
	}

	void StartARMode()
	{
		mUserPanel.SetActive (false);
		mRightPanel.SetActive (false);
		mButtonPanel.SetActive (true);

		m_camera = Instantiate(Resources.Load("Prefabs/CameraPrefab")) as GameObject;
		Transform cameraTransform = this.m_camera.GetComponent<Transform>();
		cameraTransform.localPosition = new Vector3(0f, 0f, -96f);
	}

	void StopARMode()
	{
		mUserPanel.SetActive (true);
		mRightPanel.SetActive (true);
		mButtonPanel.SetActive (false);

		PlayerPrefs.SetInt ("KeyMainStartARMode",0);
		mIsARMode = false;
		//关闭AR模式
		if (m_camera != null) {
			ARCodeManager mScript = this.m_camera.GetComponent<ARCodeManager>();
			if (mScript.m_qrController.e_DeviceController != null) {
				mScript.m_qrController.e_DeviceController.StopWork();
				DestroyObject (m_camera);
			}
		}
	}

	public void MainButtonClick()
	{
		StopARMode ();
	}

	public void BackButtonClick()
	{
		PlayerPrefs.SetInt ("KeyMainStartARMode",0);
		//关闭AR模式
		if (m_camera != null) {
			ARCodeManager mScript = this.m_camera.GetComponent<ARCodeManager>();
			if (mScript.m_qrController.e_DeviceController != null) {
				mScript.m_qrController.e_DeviceController.StopWork();
				DestroyObject (m_camera);
			}
		}
		LoadScanScene ();
	}

	void InitModel(UnityEngine.Object ob)
	{
		if (ob != null) {
			mSkuModel = Instantiate (ob) as GameObject;
			AddLister (mSkuModel);
			PlayerPrefs.SetInt (GuideCtrl.GUIDE_MODELISLOADING, 1);
			if (mGuideModelClick == null) {
				return;
			}
		}
	}

	void Update ()
	{
	}

	void OnDestroy ()
	{
		mAbDownloader.Cancel ();
	}


	void ClickModel (BaseEventData data)
	{
		if(mParticle.isPlaying){
			return;
		}

		if (!mIPInfo.hasSports) {
			string bundleName = null;
			string abName = null;
			if (mPrefabData.ContainsKey (mSkuInfo.code)) {
				bundleName = mPrefabData [mSkuInfo.code];
			} else {
				SkuVersion version = ABVersionManager.instance.getVersionWithSkuId (mSkuInfo.id);
				bundleName = version.skuName;
			}

			if (!mIsVariant) {
				abName = bundleName + "_b";
			} else {
				abName = bundleName;
			}
			mIsVariant = !mIsVariant;
			PlayerPrefs.SetInt ("KeyIsVariant", mIsVariant ? 1 : 0);

			mParticle.Play ();
			Destroy (mSkuModel);
            mABLoadingAudioSource.Play();
            mABLoadManager.LoadAssetBundle (bundleName, abName, (UnityEngine.Object ob) => {

				if (!mIPInfo.hasSports) {
					GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_MODELClICK);
				}
				InitModel (ob);
				mParticle.Stop ();
                mABLoadingAudioSource.Stop();
            });
		}
        UmengStatistics("点击玩具");
    }

	void PicSliderMove(Notification sender)
	{
		Debug.Log("Move");
	}

	void PicSliderMoveStart(Notification sender)
    {
		MusicPlayer.Play(Resources.Load<AudioClip>("Sounds/button002"),false);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_MODELROTATE);
        UmengStatistics("旋转玩具");
    }

	void PicSliderMoveEnd(Notification sender)
	{
		Debug.Log("MoveEnd");
	}

	void AddLister(GameObject go)
	{
		UnityEngine.Events.UnityAction<BaseEventData> _click = ClickModel;
		EventTrigger.Entry _entry = new EventTrigger.Entry();
		_entry.eventID = EventTriggerType.PointerClick;
		_entry.callback.AddListener(_click);

		EventTrigger eventTrigger = go.AddComponent<EventTrigger>();
		eventTrigger.triggers.Add(_entry);
	}

	public void LoadSignIn()
	{
		UmengConn.UmengSingleStatistic ("Dplus_ToCheckId");
		SceneStateCtrl.instance.ShowSignInPage (null);
	}

	public void LoadUserHomePage()
	{
		PlayerPrefs.SetInt ("UserHomeTab", 2);
		PlayerPrefs.Save ();
		SceneStateCtrl.instance.ShowUserHomePage (null);
	}

	public void LoadENTZone()
	{
		UmengConn.UmengSingleStatistic ("Dplus_OtherContentId");
		PlayerPrefs.SetInt ("ENTZoneIndex", 0);
		SceneStateCtrl.instance.ShowENTZone(null);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_ENT);
	}

	public void LoadMoive()
	{
		Dictionary<string, object> dataDic = new Dictionary<string, object>();


		bool exist = mIPInfo.hasVideo;
		if(exist){
			Dictionary<string, object> tempDic = ToolsUtils.ParseUrl(mIPInfo.videoUrl);
			dataDic.Add("data",tempDic);
		}
		dataDic.Add("type",0);
		dataDic.Add("exist",exist);

		if (!exist) {
			dataDic.Add ("ipName", mIPInfo.name);
		}
		PlayerPrefs.SetInt ("ENTZoneIndex", 0);
		SceneStateCtrl.instance.ShowMoviePage (dataDic);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_VIEDO);
        UmengStatistics("点击动画");
	}
	public void ClickPKRank()
	{
		SceneStateCtrl.instance.ShowBattleScene (null);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_PK);
        UmengStatistics("点击排行榜");
    }
	public void LoadBattle()
	{
		SceneStateCtrl.instance.ShowBattleScene (null);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_PK);
        UmengStatistics("点击对战");
    }

	public void LoadScanScene()
	{
		UmengConn.UmengSingleStatistic ("Dplus_ClickSweepId");
		SceneStateCtrl.instance.ShowScanScene (null);
	}

	public void LoadToyVideo()
	{
		Dictionary<string, object> dataDic = new Dictionary<string, object>();

		bool exist = mSkuInfo.hasPlayVideo;
		if(exist){
		Dictionary<string, object> tempDic = ToolsUtils.ParseUrl(mSkuInfo.playVideo);
			dataDic.Add("data",tempDic);
		}
		dataDic.Add("type",1);
		dataDic.Add("exist",exist);
		if(!exist){
			dataDic.Add("ipName",mSkuInfo.name);
		}
		PlayerPrefs.SetInt ("ENTZoneIndex", 1);
		SceneStateCtrl.instance.ShowPlayMovie (dataDic);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_PLAYVIDEO);
        UmengStatistics("点击玩法");
    }

	public void LoadGamePlay()
	{
		Dictionary<string,object> dataDic = new Dictionary<string,object>();

		bool exist = mIPInfo.hasGame;
		if (exist) {
			dataDic.Add("data",mIPInfo.info);
		}
		dataDic.Add("type",2);
		dataDic.Add("exist",exist);
		if(!exist){
			dataDic.Add("ipName",mIPInfo.name);
		}
		PlayerPrefs.SetInt ("ENTZoneIndex", 2);
		SceneStateCtrl.instance.ShowH5Game (dataDic);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_GAME);
        UmengStatistics("点击游戏");
    }

	public void LoadBuyToy()
	{
		Dictionary<string,object> dataDic = new Dictionary<string, object> ();
		Dictionary<string,object> dataDic2 = new Dictionary<string, object> ();
		dataDic2.Add ("ipId",mIPInfo.id);
		dataDic2.Add ("ipName",mIPInfo.name);
		dataDic2.Add ("skuId",mSkuInfo.id);
		dataDic2.Add ("skuName",mSkuInfo.name);
		dataDic.Add ("data", dataDic2);
		dataDic.Add ("type",3);
       
		SceneStateCtrl.instance.ShowBuyToy (dataDic);
		GuideCtrl.SaveGuideState (GuideCtrl.GUIDE_TYPE_SHOP);
        UmengStatistics("点击商店");
	}

	void SetSessionAndUserId ()
	{
		int tempUserid = PlayerPrefs.GetInt ("userId");
		String tempSessionId = PlayerPrefs.GetString("sessionId");
		Debug.Log ("tempUserid---"+tempUserid);
		Debug.Log ("tempSessionId---"+tempSessionId);
		bool isUserDataNull = tempUserid <= 0 && String.IsNullOrEmpty (tempSessionId);
		InitSDK (isUserDataNull);
	}

	//获取用户信息
	public void GetUserInfo ()
	{
		Debug.Log ("GetUserInfo---");
		AccountManager.Instance.GetUserInfo (PlayerPrefs.GetInt ("userId", -1), delegate(UserInfo userInfo) {
			if (userInfo != null) {
				mNickName.text = userInfo.nickName;
                string avatarUrl = userInfo.avatarUrl;
                ImageLoader.GetInstance().Display(headImage, avatarUrl);
                mGoldCount.text = AccountManager.Instance.userInfo.goldCoins.ToString();
			}
		});
	}

	public void InitSetUp (Action<int> succedCallBack, Action failCallBack)
	{
		int userId = PlayerPrefs.GetInt ("userId", -1);
		if (userId == -1) {
			int plat = SystemInfo.operatingSystem.StartsWith ("ios", StringComparison.OrdinalIgnoreCase) ? 2 : 1;
			String platVersion = SystemInfo.operatingSystem;
			String uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
			String deviceModel = SystemInfo.deviceModel;
			String[] temp = null;
			if (!String.IsNullOrEmpty (platVersion)) {
				temp = platVersion.Split ('/');
			}
			AccountManager.Instance.SetUp (plat, temp == null ? "111111" : temp [0], uniqueIdentifier, deviceModel, delegate(SetUpBean success) {

				if (success != null) {
					succedCallBack (success.userId);
				} else {
					failCallBack ();
				}
			});
		} else {
			succedCallBack (userId);
		}

	}



	public void NotToyClick ()
	{
		Debug.Log ("不是这个玩具");
	}


	void UmengStatistics(string actionName)
	{
		Dictionary<string,object> data = new Dictionary<string, object> ();
		data.Add ("动作", actionName);
		data.Add ("对应IP", mIPInfo.name);
		data.Add ("对应SKU", mSkuInfo.name);
		UmengConn.UmengMutilStaticstic ("Dplus_ToyRelatedId", data);
	}
}
