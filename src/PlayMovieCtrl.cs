/*
 * Drives a video playback screen that plays episodes in an embedded web view beside a horizontal
 * episode strip and a vertical list of related albums. Start sizes the web view around those lists
 * and reads the scene payload into either an animation album or a toy-movie album, with mFromType
 * recording which. It then either opens a recommendation dialog or fetches the episodes and
 * related content. The Switch methods report watch time for the old album before replacing it,
 * because GetId and GetPlayIndex read whichever bean is current. Update runs the watch timers and
 * the auto-hide of the related list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using MisaFen.UI;
using System;
using AssemblyCSharp;

public class PlayMovieCtrl : MonoBehaviour
{
	/******************************View***********************************/
	public Text mTitleText;
	public Text mRecommandText;
	public Text mLoadingText;
	public Scroller vScroller;
	public Scroller hScroller;

	public Button mMoreButton;
	public Button mShowListButton;
	public Image mShowListImage;
	public GameObject panel;
	public Transform leftContentPanel;
	public Transform rightContentPanel;
	public RectTransform mMainCanvas;
	private PlayMovieSetsListAdapter setsAdapter;
    /******************************View***********************************/

    /******************************data***********************************/
    private PlayMovieListAdapter playMovieRelatedAdapter = new PlayMovieListAdapter();
    private AnimationListAdapter movieRelatedAdapter = new AnimationListAdapter();
	/// <summary>
	/// Set during SetupData or TransformMainData; chooses which bean GetId reads and which adapter
	/// the vertical list uses.
	/// </summary>
	private movieFromType mFromType;
    private List<ENTMovieBean> mRelatedAnimationList = new List<ENTMovieBean>();
    private List<ENTToyMovieAlbumBean> mRelatedToyMovieList = new List<ENTToyMovieAlbumBean>();
    private List<PlayMovieSetsBean> mSetsList = new List<PlayMovieSetsBean>();
    private string mTitleName;
	/// <summary>
	/// GetId reads only the bean that matches mFromType, so the other one may stay null.
	/// </summary>
	private ENTVideoAlbumDtoBean mMovieBean;
    private ENTToyMovieDtoBean mToyMovieBean;
	/// <summary>
	/// Seconds since the last scroll or list-button press; once it reaches mAnimationTime (5 s) the
	/// related list slides out.
	/// </summary>
	private float mCountDownTime;
	/// <summary>
	/// Seconds for the current episode, reset when ReportData completes; mWatchAllTime counts the
	/// whole album and is reset by ReportAlbumData.
	/// </summary>
	private float mWatchTime;
	private float mWatchAllTime;
	private float mAnimationTime = 5f;
	/// <summary>
	/// Id returned by the last view record; ReportAlbumData sends album totals under it.
	/// </summary>
	private long mWatchSeqId;
	private bool mIsShowList;
	/// <summary>
	/// True once hiding has begun; the scroll callbacks restart the countdown only while it is
	/// false.
	/// </summary>
	private bool mIsAnimationing;
	private bool mStopPanelAnim;
	private bool mStopWebViewAnim;
	/// <summary>
	/// While true, HideListView returns at once, so the hide countdown is paused.
	/// </summary>
	private bool mIsShowDialog;
	/******************************data***********************************/

	/******************************WebView***********************************/
	private int webViewTop;
	private int webViewLeft;
	private int webViewBottom;
	private int webViewRight;
	/// <summary>
	/// Right list width in canvas units, used unscaled as the panel's hidden offset and scaled to
	/// pixels for the web view inset.
	/// </summary>
	private int rightPanelWidth;
	private float scale;
	/******************************WebView***********************************/
    private RecommandDialogAlert mRecommandDialog;
    private UniWebView mWebView;

    //跳转专用参数
    private int mTempSetsId;
	// Use this for initialization
	private void Start () {
		// InitWebView runs before LoadData because loaded episodes play in mWebView, and SetupData
		// runs before SetupScroller because the adapter choice depends on mFromType.
		TitleBarCtr.initTitleTab (mMainCanvas.transform, string.Empty);
        InitWebView();
        SetupData();
        LoadData();
        SetupScroller();
	}

    #region Updata
    void Update()
    {
        HideListView();

		mWatchTime += Time.deltaTime;
		mWatchAllTime += Time.deltaTime;
    }
    #endregion
    void OnDestroy()
    {
      ReportAllData();
      mWebView.Stop();
      mWebView.CleanCache();
      mWebView.CleanCookie();
      PlayMovieTool.ClearRelatedIndexData();
    }
    private void HideListView()
    {
        if (mIsShowDialog)
        {
            return;
        }
        mCountDownTime += Time.deltaTime;
        // Past the threshold, each frame moves the panel's right offset a quarter of the way
        // toward rightPanelWidth, e.g. 0, 75, 131.25 for a width of 300, so it eases out instead
        // of jumping.
        if (mCountDownTime >= mAnimationTime)
        {
            if (!mStopPanelAnim)
            {
                float x = panel.GetComponent<RectTransform>().offsetMax.x;
                float y = panel.GetComponent<RectTransform>().offsetMax.y;
                panel.GetComponent<RectTransform>().offsetMax = new Vector2(Mathf.Lerp(x, rightPanelWidth, 0.25f), y);
            }
            // Lerp only approaches its target, so the slide is treated as finished within 1 unit.
            if (panel.GetComponent<RectTransform>().offsetMax.x >= rightPanelWidth - 1)
            {
                mStopPanelAnim = true;
            }
            if (!mStopWebViewAnim)
            {
                // With t = 1 Lerp returns its second argument, so the right inset becomes 25 at
                // once and the web view widens over the list area.
                int right = (int)Mathf.Lerp(webViewRight, 25, 1);
                mWebView.insets = new UniWebViewEdgeInsets(webViewTop, webViewLeft, webViewBottom, right);
                mShowListButton.gameObject.SetActive(true);
                mShowListImage.gameObject.SetActive(true);
            }
            if (mWebView.insets.right <= 24)
            {
                mStopWebViewAnim = true;
            }
            // This block runs every frame after the threshold until ShowListButtonClick resets the
            // countdown; clearing mIsShowList keeps the show branch below from pulling the panel
            // back.
            mIsShowList = false;
            mIsAnimationing = true;
        }
        // Restores the full right inset (Lerp with t = 1 yields webViewRight) and eases the panel
        // back toward offset 0 by a quarter per frame, until the countdown reaches 5 seconds
        // again.
        if (mIsShowList)
        {
            mIsAnimationing = false;
            int right = (int)Mathf.Lerp(25, webViewRight, 1);
            mWebView.insets = new UniWebViewEdgeInsets(webViewTop, webViewLeft, webViewBottom, right);
            float x = panel.GetComponent<RectTransform>().offsetMax.x;
            float y = panel.GetComponent<RectTransform>().offsetMax.y;
            panel.GetComponent<RectTransform>().offsetMax = new Vector2(Mathf.Lerp(x, 0, 0.25f), y);
            mShowListButton.gameObject.SetActive(false);
            mShowListImage.gameObject.SetActive(false);
        }
    }

	private void InitWebView()
    {
		// Canvas scale converts canvas units to pixels in the inset sums below.
		scale = mMainCanvas.localScale.x;
		RectTransform rightRect = rightContentPanel.GetComponent<RectTransform> ();
		RectTransform hScrollerPanel = hScroller.gameObject.GetComponent<RectTransform> ();

		//偏移位置参照list左上角
		float x = leftContentPanel.position.x;
		float y = leftContentPanel.position.y;
		rightPanelWidth = Mathf.CeilToInt (rightRect.rect.width); 
		// The position's y counts up from the bottom, so Screen.height minus it gives the distance
		// from the top, plus a 10-pixel margin; PlayMovieTool converts each inset to points.
		webViewTop = PlayMovieTool.ConvertPixelToPoint (Screen.height - Mathf.CeilToInt(y) + 10);
		webViewLeft = PlayMovieTool.ConvertPixelToPoint (Mathf.CeilToInt(x) + 10);
		// Bottom inset leaves room for the episode strip's scaled height plus 6 scaled units and 9
		// pixels.
		webViewBottom = PlayMovieTool.ConvertPixelToPoint((Mathf.CeilToInt(hScrollerPanel.rect.height * scale + 6f * scale)) + 9);
		// Right inset covers the right panel plus 14 and 11 scaled units; with scale 2 and width
		// 300 that is 600 + 28 + 22 = 650 pixels before conversion.
		webViewRight = PlayMovieTool.ConvertPixelToPoint ((Mathf.CeilToInt (rightPanelWidth * scale)) + (Mathf.CeilToInt (14f * scale)) + (Mathf.CeilToInt (11f * scale)));
       
        mWebView = WebView.InitWebView(webViewTop, webViewLeft, webViewBottom, webViewRight);
		mWebView.OnLoadComplete += OnLoadComplete;
	}

    //webview 回调函数
    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        // On success the page is shown, the loading text is hidden and mIsShowDialog is cleared so
        // the hide countdown resumes; on failure the error is only logged and the loading text
        // stays.
        if (success)
        {
            webView.Show();
            mLoadingText.gameObject.SetActive(false);
            mIsShowDialog = false;
            Debug.Log("PlayMovie webview setup success");
        }
        else
        {
            Debug.Log("Something wrong in webview loading: " + errorMessage);
        }
    }

    private void SetupData()
    {
		// The payload is tested against four bean types in turn; as yields null on a mismatch, so
		// the first match wins and anything else is read as a dictionary.
		ENTVideoAlbumDtoBean movieBean = SceneStateCtrl.instance.getCurrentSceneData () as ENTVideoAlbumDtoBean;
		ENTToyMovieDtoBean toyMovieBean = SceneStateCtrl.instance.getCurrentSceneData () as ENTToyMovieDtoBean;
		MovieHistoryBean movieHistoryBean = SceneStateCtrl.instance.getCurrentSceneData () as MovieHistoryBean;
		PlayingMovieHistoryBean playingMovieHistoryBean = SceneStateCtrl.instance.getCurrentSceneData () as PlayingMovieHistoryBean;

		if (movieBean != null) {
			mFromType = movieFromType.movieFromAnimationType;

			mMovieBean = movieBean;
			mMoreButton.gameObject.SetActive (false);

		} else if (toyMovieBean != null) {

			mFromType = movieFromType.movieFromToyMovieType;
            mToyMovieBean = toyMovieBean;
            // The episode id is kept so that LoadSetsData can select this episode once the list
            // arrives.
            mTempSetsId = toyMovieBean.videoId;
			mRecommandText.text = "新奇玩法";
            mMoreButton.gameObject.SetActive(false);
		} else if (movieHistoryBean != null) {
			mFromType = movieFromType.movieFromAnimationType;

			mMovieBean = PlayMovieTool.TransformMovieHisBean (movieHistoryBean);
		} else if (playingMovieHistoryBean != null) {
			mFromType = movieFromType.movieFromToyMovieType;
			mToyMovieBean = PlayMovieTool.TransformPlayMovieHisBean (playingMovieHistoryBean);
            mTempSetsId = mToyMovieBean.videoId;
        } else {
			TransformMainData ();
		}
    }

	private void TransformMainData()
	{
		Dictionary<string,object> movieDic = SceneStateCtrl.instance.getCurrentSceneData () as Dictionary<string,object>;
		if (movieDic == null) {
			return;
		}
		// "type" must hold a boxed int and "exist" a boxed bool, or the unboxing throws; type 0 is
		// animation and 1 toy movie, and any other value leaves both beans null, so LoadData shows
		// the dialog.
		int type = (int)movieDic ["type"];
		bool isExist = (bool)movieDic ["exist"];

		if (type == 0) {
			mFromType = movieFromType.movieFromAnimationType;
			// LoadData reads this zone index back when it opens the recommendation dialog.
			PlayerPrefs.SetInt ("ENTZoneIndex", 0);
			if (isExist) {
				Dictionary<string,object> data = movieDic ["data"] as Dictionary<string,object>;
				// The bean is assigned before SetPlayIndex because SetPlayIndex keys the index by
				// GetId, which reads this bean.
				mMovieBean = PlayMovieTool.TransformMainMovie (data);
				mTitleName = (string)data ["albumname"];

				if (data.ContainsKey ("playindex")) {
					int playIndex = 0;
					// TryParse leaves 0 when the text is not a number; the value must be a string
					// or the cast throws.
					int.TryParse ((string)data ["playindex"], out playIndex);
					SetPlayIndex (playIndex);
				}
			} else {
				// Without data only the title is set and both beans stay null, which leads
				// LoadData to the dialog.
				mTitleName = (string)movieDic ["ipName"];
			}

		} else if (type == 1) {
			mFromType = movieFromType.movieFromToyMovieType;
			PlayerPrefs.SetInt ("ENTZoneIndex", 1);
			mRecommandText.text = "新奇玩法";
			if (isExist) {
				Dictionary<string,object> data = movieDic ["data"] as Dictionary<string,object>;
				mToyMovieBean = PlayMovieTool.TransformMainToyMovie (data);
				int videoId = 0;
				int.TryParse ((string)data ["videoid"], out videoId);
				// Only positive ids are kept, so a failed parse (0) leaves any earlier mTempSetsId
				// unchanged.
				if (videoId > 0) {
					mTempSetsId = videoId;
                }
				mTitleName = (string)data ["albumname"];

				if (data.ContainsKey ("playindex")) {
					int playIndex = 0;
					int.TryParse ((string)data ["playindex"], out playIndex);
					SetPlayIndex (playIndex);
				}
			} else {
				mTitleName = (string)movieDic ["ipName"];
			}

		}
	}

    private void SetupScroller()
    {
		setsAdapter = new PlayMovieSetsListAdapter (hScroller);
		if (hScroller != null) {
			hScroller.SetAdapter (setsAdapter);
		}

		if (vScroller != null) {
			if (mFromType == movieFromType.movieFromAnimationType) {
				vScroller.SetAdapter (movieRelatedAdapter);
			} else {
				vScroller.SetAdapter (playMovieRelatedAdapter);
			}
		}


		// Scrolling either list restarts the hide countdown only while the list is shown; once
		// hiding has begun, only the list button brings it back.
		vScroller.OnScrolling = () => {
			if (!mIsAnimationing) {
				mCountDownTime = 0;
			}
		};
		hScroller.OnScrolling = () => {
			if (!mIsAnimationing) {
				mCountDownTime = 0;
			}
		};


    }

    private void LoadData()
    {
		// With no bean, loading waits for a dialog message, which calls LoadData again;
		// mIsShowDialog pauses the hide countdown until then.
		if (mMovieBean == null && mToyMovieBean == null) {
			int zoneIndex = PlayerPrefs.GetInt ("ENTZoneIndex");
			mRecommandDialog = new RecommandDialogAlert ();
			mRecommandDialog.InitDialogAlert (Resources.Load ("Prefabs/RecommandDialogView"), mTitleName, zoneIndex.ToString());
			mIsShowDialog = true;
		} else {
			int albumId = GetId ();
			int playIndex = GetPlayIndex ();
			RecordVideoDataWithPlayIndex (playIndex, albumId);
			LoadSetsData (albumId);
			LoadAnimationListData ();
		}


    }

	private void LoadSetsData(int id)
	{
		
		// The stored index is read before the request and is kept unless mTempSetsId matches an
		// episode.
		int playIndex = GetPlayIndex ();
        // Requests page 1 with up to 500 episodes; an error or an empty list leaves the player and
        // strip unchanged.
        PlayMovieModel.GetVideosByAlbum(id, 1, 500, (listBean,errorBean)=> {
            if (listBean != null && listBean.list.Count > 0)
            {
                
                mSetsList = listBean.list;
				// mTempSetsId is not reset here, so later loads search for it too; the position
				// found is stored for the album.
				if (mTempSetsId > 0) {
					foreach (PlayMovieSetsBean bean in mSetsList) {
						if (bean.id == mTempSetsId) {
							playIndex = mSetsList.IndexOf (bean);
							SetPlayIndex (playIndex);
							break;
						}
					}
				}

                // A saved playIndex outside this list falls back to the first episode.
                if (playIndex < 0 || playIndex >= mSetsList.Count) {
                    playIndex = 0;
                    SetPlayIndex (playIndex);
                }
                UpdateWebView(mSetsList[playIndex].playUrl);
                SetTitleName(mSetsList[playIndex].name);
                setsAdapter.setData(mSetsList);
				hScroller.Refresh ();
				hScroller.MoveTo (playIndex);
				hScroller.SetSelected(playIndex);
            }
        });
	}

	private void LoadAnimationListData()
	{
        if (mFromType == movieFromType.movieFromAnimationType)
        {
            // The list starts with the current album, built from mMovieBean, followed by the
            // related albums, so index 0 is the album now playing; nothing is shown when no
            // related albums come back.
            RelatedContentModel.ListRelContent(RelatedContentModel.contentType.contentAnimationType, mMovieBean.id, (listBean, errorBean) => {
                if (listBean != null && listBean.videoAlbums != null && listBean.videoAlbums.Count > 0)
                {
                    ENTMovieBean bean = PlayMovieTool.SetupFirstMovieBean(mMovieBean);
                    // Entries are appended to whatever the list already holds.
                    mRelatedAnimationList.Add(bean);
                    mRelatedAnimationList.AddRange(listBean.videoAlbums);
                    if (mRelatedAnimationList != null)
                    {
                        movieRelatedAdapter.setData(mRelatedAnimationList);
						vScroller.Refresh ();
						vScroller.SetSelected(0);
                    }
                    else
                    {
                        Debug.Log("相关动画内容数据为null, 检查对应ID是否有数据返回");
                    }
                }
				else
				{
					Debug.Log("相关动画内容数据为null, 检查对应ID是否有数据返回---else");
				}
            });
        }
        else
        {
            
            // The related request is nested in the album callback so the current album is added
            // first; the list is shown even if the related request fails.
            PlayMovieModel.GetToyMovieDataWithAlbumById(mToyMovieBean.albumId, (albumBean,eBean) => {
                ENTToyMovieAlbumBean bean = new ENTToyMovieAlbumBean();
                if (albumBean != null)
                {
                    bean = PlayMovieTool.SetupFirstToyMovieBean(albumBean);
                    mRelatedToyMovieList.Add(bean);
                }
                RelatedContentModel.ListRelContent(RelatedContentModel.contentType.contentPlayingType, mToyMovieBean.albumId, (listBean, errorBean) => {
                    if (listBean != null && listBean.playVideos != null && listBean.playVideos.Count >0)
                    {
                        mRelatedToyMovieList.AddRange(listBean.playVideos);
                    }
                    else if (errorBean != null)
                    {
                        Debug.Log("ListRelContent---"+errorBean.errMsg);
                    }
                    else
                    {
                        Debug.Log("相关玩法视频内容数据为null, 检查对应ID是否有数据返回");
                    }
                    if (mRelatedToyMovieList != null)
                    {
                        playMovieRelatedAdapter.setData(mRelatedToyMovieList);
						vScroller.Refresh ();
						vScroller.SetSelected(0);
                    }
                });
            });
        }
    }

    private void RecordVideoDataWithPlayIndex(int playIndex, int albumId)
    {
        // GetInt returns 0 when no userId is stored.
        int userId = PlayerPrefs.GetInt("userId");
        ENTMovieModel.RecordVideoWithUserId(userId, albumId,playIndex, (watchSeqId,errorBean) => {
            // Each record overwrites mWatchSeqId, which ReportAlbumData sends.
            mWatchSeqId = watchSeqId;

            Debug.Log("albumId---"+albumId + "watchSeqId----"+watchSeqId);
        });
    }

	private void ReportData(int playIndex)
	{
		// Watch time is truncated to whole seconds, and mWatchTime is reset only when the report
		// completes.
		PlayMovieTool.ReportSetsData (playIndex, (int)mWatchTime, () => { mWatchTime = 0;});
	}

	private void ReportAlbumData()
	{
		PlayMovieTool.ReportAlbumData (mWatchSeqId, (int)mWatchAllTime, () => { mWatchTime = 0; mWatchAllTime = 0; });
	}

	private int GetPlayIndex()
	{
		// Play indices are stored per album, keyed by the id from GetId.
		int albumId = GetId ();
		return PlayMovieTool.GetPlayIndex (albumId);
	}

	private void SetPlayIndex(int index)
	{
		int albumId = GetId ();
		PlayMovieTool.SetPlayIndex (index, albumId);
	}

	private int GetId()
	{
		// The bean for the current mFromType must be non-null here.
		if (mFromType == movieFromType.movieFromAnimationType) {
			return mMovieBean.id;
		} else {
			return mToyMovieBean.albumId;
		}
	}

	//显示选集列表
	public void ShowListButtonClick()
	{
		// Makes HideListView slide the list back, restarts the countdown and clears both stop
		// flags so a later hide animates again.
		mIsShowList = true;
        mCountDownTime = 0f;
        mStopPanelAnim = false;
		mStopWebViewAnim = false;
    }
	public void MoreButtonClick()
	{
		Dictionary<string,object> dicClose =new Dictionary<string,object>();
		// The analytics event name depends on the album type; the property is the same for both.
		if (mFromType == movieFromType.movieFromAnimationType) {
			dicClose.Add ("入口来源", "查看更多");
			UmengConn.UmengMutilStaticstic ("Dplus_EnterVideoColumnId", dicClose);
		} else {
			dicClose.Add ("入口来源", "查看更多");
			UmengConn.UmengMutilStaticstic ("Dplus_EnterPlayVideoColumnId", dicClose);
		}
		MusicPlayer.Play (Resources.Load<AudioClip>("Sounds/button001"), false);
		ReportAllData ();
		SceneStateCtrl.instance.ShowENTZone ();
	}

	private void ReportAllData()
	{
		// Skipped while no album is loaded, e.g. while the recommendation dialog is open.
		if (mMovieBean != null || mToyMovieBean != null) {
			ReportData (GetPlayIndex ());
            RecordVideoDataWithPlayIndex(GetPlayIndex(), GetId());
            ReportAlbumData ();
        }
	}

	/**
	*切换动画
	*/

	public void SwitchMovie(ENTMovieBean movieBean)
	{
		MusicPlayer.Play (Resources.Load<AudioClip>("Sounds/button001"), false);
		// Reports against the old album before mMovieBean is replaced; ReportAlbumData runs before
		// the new record, so it sends the old mWatchSeqId.
		ReportData (GetPlayIndex());
		ReportAlbumData ();

        mMovieBean = PlayMovieTool.TransformMovieBean (movieBean);
        RecordVideoDataWithPlayIndex (GetPlayIndex(), GetId ());

		LoadSetsData (movieBean.id);
		// IndexOf returns -1 when movieBean is not in the related list.
		int selectIndex = mRelatedAnimationList.IndexOf(movieBean);
        vScroller.SetSelected(selectIndex);
	}

    /**
    *切换玩法
    */

    public void SwitchToyMovie(ENTToyMovieAlbumBean toyMovieBean)
    {
		MusicPlayer.Play (Resources.Load<AudioClip>("Sounds/button001"), false);
		ReportData (GetPlayIndex());

		ReportAlbumData ();

        // Replaced only after reporting, for the same reason as in SwitchMovie.
        mToyMovieBean = PlayMovieTool.TransformToyMovieBean (toyMovieBean);
		RecordVideoDataWithPlayIndex (GetPlayIndex(), GetId ());

		LoadSetsData (mToyMovieBean.albumId);
		int selectIndex = mRelatedToyMovieList.IndexOf(toyMovieBean);
        vScroller.SetSelected(selectIndex);
    }

	/**
	*切换分集
	*/
	public void SwitchSets(PlayMovieSetsBean movieSetsBean)
	{
		MusicPlayer.Play (Resources.Load<AudioClip>("Sounds/button002"), false);
		UpdateWebView (movieSetsBean.playUrl);
		SetTitleName (movieSetsBean.name);
		// IndexOf returns -1 for an episode not in mSetsList.
		int index = mSetsList.IndexOf (movieSetsBean);

        int albumId = GetId();
        RecordVideoDataWithPlayIndex(index, albumId);

		// Reports the time watched under the previous index before storing the new one.
		ReportData (GetPlayIndex ());
		SetPlayIndex (index);
	}

	/**
	*推荐页面的按钮跳转
	*/
	public void MoreButtonClickMessage()
	{
		mRecommandDialog.Dismiss ();
		SceneStateCtrl.instance.ShowENTZone ();
	}

	public void DismissVideoMessage(ENTVideoAlbumDtoBean mVideoAlbumBean)
	{
		// These messages leave mFromType unchanged, so LoadData reads the bean for the type fixed
		// in SetupData.
		mMovieBean = mVideoAlbumBean;
		DismissAndLoadData ();
	}

	public void DismissToyMovieMessage(ENTToyMovieDtoBean bean)
	{
		mToyMovieBean = bean;
		DismissAndLoadData ();
	}

	public void RecommandVideoMessage(ENTVideoAlbumDtoBean bean)
	{
		mMovieBean = bean;
		DismissAndLoadData ();

	}

	public void RecommandToyMovieMessage(ENTToyMovieDtoBean bean)
	{
		mToyMovieBean = bean;
		DismissAndLoadData ();

	}

	private void DismissAndLoadData()
	{
		// mRecommandDialog exists only after LoadData took its dialog branch; now that a bean is
		// set, LoadData loads the album, and mIsShowDialog is cleared afterwards so the countdown
		// resumes.
		mRecommandDialog.Dismiss ();
		LoadData ();
		mIsShowDialog = false;
	}

	private void UpdateWebView(string playUrl)
	{
        //重置webview
        mWebView.CleanCache();
        mWebView.CleanCookie();
        // The parameters are appended with '&', so playUrl is expected to already carry a query
        // string; cache and cookies are cleared before every load.
        string url = playUrl + "&autoplay=1&fullscreen=1";
        mWebView.url = url;
        mWebView.Load();
        mWebView.Show();
    }

	private void SetTitleName(string setsName)
	{
		string titleName;
		// Animation titles combine the album and episode names through PlayMovieTool, while toy
		// movies show only the episode name.
		if (mFromType == movieFromType.movieFromAnimationType) {
			titleName = mMovieBean.name;
			mTitleText.text = PlayMovieTool.SetTitleName (titleName, setsName);
		} else {
			titleName = mToyMovieBean.name;
			mTitleText.text = setsName;
		}
	}
}
