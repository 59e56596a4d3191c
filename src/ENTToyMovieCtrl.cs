/*
 * Lists toy videos together with the user's history in a Scroller. Start attaches the adapter
 * before loading, and the reply only fills it and refreshes the view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using AssemblyCSharp;
using MisaFen.UI;

public class ENTToyMovieCtrl : MonoBehaviour
{
	public Scroller mScroller;
	public Image mPlaceholderImage;

	private ENTToyMovieScrollAdapter mAdapter;

	void Start ()
	{
		mAdapter = new ENTToyMovieScrollAdapter (mScroller);
		if (mScroller != null) {
			mScroller.SetAdapter (mAdapter);
		}
		LoadData ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	private void LoadData ()
	{ 
		// PlayerPrefs.GetInt returns 0 when "userId" was never saved, and that 0 is then sent as
		// the id.
		int userId = PlayerPrefs.GetInt ("userId");
		ENTToyMovieModel.GetToyMovieAndHistoryList (userId,1,500,(List<ENTToyMovieDtoBean> listBean, ErrorBean errorBean) => {
			// An empty or failed reply leaves the placeholder visible.
			if (listBean != null && listBean.Count > 0) {
				mPlaceholderImage.gameObject.SetActive(false);
				mAdapter.setData (listBean);
				mScroller.Refresh ();
			}
		});
	}
}
