/*
 * Shows the videos of the playlist whose id is stored under "toyMovieIPID" in PlayerPrefs. The
 * adapter is attached to the IrregularScroller only after a non-empty reply has filled it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AssemblyCSharp;
using MisaFen.UI;

public class ENTToyMovieIPCtrl : MonoBehaviour
{
	public IrregularScroller mIPScroller;
	/// <summary>
	/// Any value assigned here is replaced in Start.
	/// </summary>
	public ENTToyMovieIPAdapter mAdapter;
	public Image mPlaceholderImage;

	void Start ()
	{
		mAdapter = new ENTToyMovieIPAdapter (mIPScroller);
		LoadData ();
	}

	void Update ()
	{
	}

	private void LoadData ()
	{
		int playlistId = PlayerPrefs.GetInt ("toyMovieIPID");
		ENTToyMovieModel.GetVideoByPlaylistId (playlistId, (List<ENTToyMovieDtoBean> listBean, ErrorBean errorBean) => {
			// On an empty or failed reply the placeholder stays and the scroller gets no adapter.
			if (listBean != null && listBean.Count > 0) {
				mPlaceholderImage.gameObject.SetActive(false);
				mAdapter.setData (listBean);
				if (mIPScroller != null) {
					mIPScroller.SetAdapter (mAdapter);
				}
			}
		});
	}
}
