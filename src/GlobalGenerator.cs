using UnityEngine;

#if UNITY_IPHONE || UNITY_ANDROID
public class GlobalGenerator : MonoBehaviour
{
	
	void Awake()
	{
		InitGameMangager();
	}
	
	void InitGameMangager()
	{
		if(UICamera.GetFSomeGameManager() == null)
		{
			GameObject go = new GameObject("GameManager");
			DontDestroyOnLoad(go);
			go.AddComponent<DoSomeThingInCallBackMethod>();
		}
	}
}
#endif
