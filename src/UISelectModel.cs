/*
 * Mode-selection window offering 1v1, 2v2, 3v3 and the per-variant 2v2 and 3v3. Each mode button
 * follows the same steps: set GameData.playState to Connect, reset only that mode's GameData
 * model, and open its connect window. ShowWindow sets the main background, the title, theme music
 * and the scene effect. While shown, plate_disconnect sends the user to the main window for their
 * login type and offers a way back to the arena.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISelectModel : UIBaseWindow
{
    GameObject btnClose;
    
    GameObject btn1v1;
    GameObject btn2v2;
    GameObject btn3v3;

    GameObject titleSp;
    UILabel titleText;


    GameObject btn2v2_per;
    GameObject btn3v3_per;

    /// <summary>
    /// Registered in ShowWindow and removed in HideWindowDirectly, so plate_disconnect is handled
    /// only while this window is subscribed.
    /// </summary>
    List<string> MessageList;

    public UISelectModel() : base()
    {
        MessageList = new List<string>
        {
            "plate_disconnect",
        };
    }
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_SelectModel;

        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "btnClose").gameObject;

        btn1v1 = GameUtility.FindDeepChild(gameObject, "ScrollView/model_1v1/btn1v1").gameObject;
        btn2v2 = GameUtility.FindDeepChild(gameObject, "ScrollView/model_2v2/btn2v2").gameObject;
        btn3v3 = GameUtility.FindDeepChild(gameObject, "ScrollView/model_3v3/btn3v3").gameObject;

        titleSp = GameUtility.FindDeepChild(gameObject, "titleSp").gameObject;
        titleText = GameUtility.FindDeepChild<UILabel>(gameObject, "titleSp/text");

        btn2v2_per = GameUtility.FindDeepChild(gameObject, "ScrollView/model_2v2/btn2v2_per").gameObject;
        btn3v3_per = GameUtility.FindDeepChild(gameObject, "ScrollView/model_3v3/btn3v3_per").gameObject;

        UIEventListener.Get(btnClose).onClick = OnClickClose;

        UIEventListener.Get(btn1v1).onClick = OnClick1v1;
        UIEventListener.Get(btn2v2).onClick = OnClick2v2;
        UIEventListener.Get(btn3v3).onClick = OnClick3v3;

        UIEventListener.Get(btn2v2_per).onClick = OnClick2v2Per;
        UIEventListener.Get(btn3v3_per).onClick = OnClick3v3Per;
    }
    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.windowType = UIWindowType.Normal;
    }
    public override void ShowWindow()
    {
        base.ShowWindow();

        RegisterMessage(this, MessageList);

        UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Main_BG);

        // Plate use is checked first, so a coach with a plate connected sees title_mohuan_match.
        // The title bar hides only when neither flag is set.
        if (GameData.isUsePlate == true)
        {
            titleSp.SetActive(true);
            titleText.text = OTManager.Get("title_mohuan_match");
        }
        else if (GameData.isCoachLogin == true)
        {
            titleSp.SetActive(true);
            titleText.text = OTManager.Get("title_coach_match");
        }
        else
        {
            titleSp.SetActive(false);
        }

        SoundManager.instance.PlayingBackMusic(MusicType.THEME_SONG);
        // Undoes UIMatchTypeSelect's HideSceneEffect when returning through this window.
        UIManager.GetInstance().ShowSceneEffect();
    }
    public override void HideWindowDirectly()
    {
        base.HideWindowDirectly();
        RemoveMessage(this, MessageList);
    }
    public override void OnMessage(IMessage message)
    {
        string name = message.Name;

        switch (name)
        {
            case "plate_disconnect":
                {
                    GameData.isUsePlate = false;
                    if (GameData.isCoachLogin == true)
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach);
                    }
                    else 
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
                    }

                    // Shown on every disconnect, with no user-started check as in UIArena. The
                    // first button reopens the arena, the second only closes the box.
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_plate_disconnect"),
                    (GameObject btn) =>
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena);
                        UIManager.GetInstance().CloseMessageBox();
                    },
                    (GameObject btn) =>
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    });

                }
                break;
        }
    }

    void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // A coach goes back to MatchTypeSelect, the window whose Normal button leads here; other
        // logins return to Main.
        if (GameData.isCoachLogin == false)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
        }
        else
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchTypeSelect);
        }
    }

    void OnClick1v1(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Connect state is set and the mode data reset before the connect window opens, so that
        // window starts with fresh data.
        GameData.playState = PlayState.Connect;
        GameData.model1v1Data.ResetData();
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ConnectVS);
    }

    void OnClick2v2(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        GameData.playState = PlayState.Connect;
        GameData.model2v2Data.ResetData();
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ConnectVS2V2);
    }

    void OnClick3v3(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        GameData.playState = PlayState.Connect;
        GameData.model3v3Data.ResetData();
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ConnectVS3V3);

    }

    void OnClick2v2Per(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        GameData.playState = PlayState.Connect;
        // The per-variant modes use their own data objects, separate from model2v2Data and
        // model3v3Data, so resetting one leaves the other untouched.
        GameData.modelPer2v2Data.ResetData();
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ConnectPer2V2);

    }

    void OnClick3v3Per(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        GameData.playState = PlayState.Connect;
        GameData.modelPer3v3Data.ResetData();
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ConnectPer3V3);

    }
}
