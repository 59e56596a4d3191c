/*
 * Shows a protocol name and its send time, converted to local time, on two labels found under the
 * child "text1" at Awake; only the first instance becomes Instance.
 */
using UnityEngine;

public class DebugView : MonoBehaviour {

    public static DebugView Instance = null;


    private UILabel lblName;
    private UILabel lblTime;

	// Use this for initialization
    void Awake()
    {
        if (Instance == null)
            Instance = this;

        lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "text1/name");
        lblTime = GameUtility.FindDeepChild<UILabel>(gameObject, "text1/time");
    }


    public void ShowProto(string name, System.DateTime sendTime)
    {

        lblName.text = name;
        lblTime.text = sendTime.ToLocalTime().ToString();
    }
}
