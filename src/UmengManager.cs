using Umeng;
using UnityEngine;

public class UmengManager : MonoBehaviour
{
	/// <summary>
	/// Starts true because Start already resumed. Each callback flips it, so pause and resume must
	/// alternate.
	/// </summary>
	bool isPause = true;
	void Start ()
	{
		DontDestroyOnLoad (transform.gameObject);
		Umeng.Analytics.onResume (Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
	}

	void OnApplicationPause ()
	{
		if (isPause) {
			Umeng.Analytics.onPause ();
		} else {
			Umeng.Analytics.onResume (Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
		}
		isPause = !isPause;
	}

	void OnApplicationQuit ()
	{
		Umeng.Analytics.onKillProcess ();
	}
}
