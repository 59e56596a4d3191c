using Umeng;
using UnityEngine;

public class UmengManager : MonoBehaviour
{
	/// <summary>
	/// Whether the engine last said the app is paused; Start already resumed.
	/// </summary>
	bool isPause = false;
	void Start ()
	{
		DontDestroyOnLoad (transform.gameObject);
		Umeng.Analytics.onResume (Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
	}

	void OnApplicationPause (bool pauseStatus)
	{
		isPause = pauseStatus;
		if (isPause) {
			Umeng.Analytics.onPause ();
		} else {
			Umeng.Analytics.onResume (Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
		}
	}

	void OnApplicationQuit ()
	{
		Umeng.Analytics.onKillProcess ();
	}
}
