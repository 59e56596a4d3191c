/*
 * Unity component that connects a movie adapter to its scroller on Start. It then loads the album
 * playlist together with history for the stored userId, and hides the placeholder image once a
 * list arrives.
 */
using AssemblyCSharp;
using MisaFen.UI;
using UnityEngine;
using UnityEngine.UI;

public class NETMovieCtrl : MonoBehaviour
{

	public IrregularScroller mScroller;
	public Image mPlaceholderImage;
	private ENTMovieScrollAdapter mAdapter;
	void Start()
	{
		mAdapter = new ENTMovieScrollAdapter(mScroller);
		if (mScroller != null)
		{
			mScroller.SetAdapter(mAdapter);
		}

		LoadData();
	}

	void Update()
	{

	}

	public void LoadData()
	{
		// GetInt returns 0 when no userId has been stored, and that 0 is sent as the user.
		int userId = PlayerPrefs.GetInt("userId");
		ENTMovieModel.GetAlbumPlayAndHistoryList(userId, 1, 500, (listBean, errorBean) =>
		{
			if (listBean != null)
			{

				mPlaceholderImage.gameObject.SetActive(false);
				mAdapter.setData(listBean);
				mScroller.Refresh();
			}
			else if (errorBean != null)
			{
				Debug.Log(errorBean.errMsg);
			}
			else
			{
				Debug.Log("动画王国列表数据问题");
			}
		});
	}
}
