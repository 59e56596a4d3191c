/*
 * Coach-side match-type window with two views in one object, tracked by curView. The MatchType
 * view sends Normal to SelectModel and Large to MonthMatchHall, and Small switches to the second
 * view. In the SmallHunli view, a preset button or a typed amount is stored in
 * GameData.model10v10Data.selectHunli before SmallConnect opens. Close steps back from the second
 * view to the first. While shown, the window also reacts to plate_disconnect.
 */
using UnityEngine;
using System.Collections.Generic;
public class UIMatchTypeSelect : UIBaseWindow
{
    GameObject btnClose;

    GameObject MatchTypeObj;
    GameObject SmallHunliSelectObj;
    GameObject titleSp;

    GameObject btnNormal;
    GameObject btnSmall;
    GameObject btnLarge;

    GameObject logo_zh;
    GameObject logo_en;

    /// <summary>
    /// Five preset buttons, btnValue1 to btnValue5; a button's list index decides the amount in
    /// OnClickValue.
    /// </summary>
    List<GameObject> btnValues = new List<GameObject>();
    UIInput input;
    GameObject btnOK;

    /// <summary>
    /// Reset to 1 on every ShowWindow, so the window always opens on the MatchType view.
    /// </summary>
    int curView = 1;//1,MatchType,2SmallHunli

    List<string> MessageList;

    public UIMatchTypeSelect() : base()
    {
        MessageList = new List<string>
        {
            "plate_disconnect",
        };
    }
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_MatchTypeSelect;

        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "btnClose").gameObject;
        MatchTypeObj = GameUtility.FindDeepChild(gameObject, "MatchType").gameObject;
        SmallHunliSelectObj = GameUtility.FindDeepChild(gameObject, "SmallHunliSelect").gameObject;
        titleSp = GameUtility.FindDeepChild(gameObject, "titleSp").gameObject;

        btnNormal = GameUtility.FindDeepChild(gameObject, "MatchType/btnNormal").gameObject;
        btnSmall = GameUtility.FindDeepChild(gameObject, "MatchType/btnSmall").gameObject;
        btnLarge = GameUtility.FindDeepChild(gameObject, "MatchType/btnLarge").gameObject;
        logo_zh = GameUtility.FindDeepChild(gameObject, "BG/logo_zh").gameObject;
        logo_en = GameUtility.FindDeepChild(gameObject, "BG/logo_en").gameObject;

        btnValues.Clear();
        for (int i = 1; i <= 5; i++)
        {
            btnValues.Add(GameUtility.FindDeepChild(gameObject, "SmallHunliSelect/HunliBg/btnValue" + i).gameObject);
        }         
        input = GameUtility.FindDeepChild<UIInput>(gameObject, "SmallHunliSelect/Input");
        btnOK = GameUtility.FindDeepChild(gameObject, "SmallHunliSelect/btnOK").gameObject;


        UIEventListener.Get(btnClose).onClick = OnClickClose;
        UIEventListener.Get(btnNormal).onClick = OnClickNormal;
        UIEventListener.Get(btnSmall).onClick = OnClickSmall;
        UIEventListener.Get(btnLarge).onClick = OnClickLarge;
        UIEventListener.Get(btnOK).onClick = OnClickOK;

        for (int i = 0; i < btnValues.Count; i++)
        {
            UIEventListener.Get(btnValues[i]).onClick = OnClickValue;
        }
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

        // UISelectModel's ShowWindow turns the scene effect back on.
        UIManager.GetInstance().HideSceneEffect();

        // Only these two languages switch logos; any other language leaves both logos as they
        // were.
        if (ConfigData.LANGUAGE == Language.ZH_CN)
        {
            logo_zh.SetActive(true);
            logo_en.SetActive(false);
        }
        else if (ConfigData.LANGUAGE == Language.EN_US)
        {
            logo_zh.SetActive(false);
            logo_en.SetActive(true);
        }

        MatchTypeObj.SetActive(true);
        SmallHunliSelectObj.SetActive(false);
        // The title bar appears only while a plate is in use.
        titleSp.SetActive(GameData.isUsePlate);
        curView = 1;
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

                    // Only a coach is moved to MainCoach before the box appears; for other logins
                    // the box opens over this window.
                    if (GameData.isCoachLogin == true)
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach);
                    }

                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_plate_disconnect"),
                    (GameObject btn)=> 
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena);
                        UIManager.GetInstance().CloseMessageBox();
                    },
                    (GameObject btn) =>
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    });

                }break;
        }
    }

    void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // In the first view only a coach is taken anywhere, and other logins just hear the click.
        // In the second view close returns to the first view instead of leaving.
        if (curView == 1)
        {
            if (GameData.isCoachLogin == true)
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach);
            }
        }
        else 
        {
            MatchTypeObj.SetActive(true);
            SmallHunliSelectObj.SetActive(false);
            curView = 1;
        }
    }

    void OnClickNormal(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        UIManager.GetInstance().ShowWindow(WindowID.WindowID_SelectModel);
    }

    void OnClickSmall(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        curView = 2;

        MatchTypeObj.SetActive(false);
        SmallHunliSelectObj.SetActive(true);
    }
    void OnClickLarge(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        UIManager.GetInstance().ShowWindow(WindowID.WindowID_MonthMatchHall);
    }

    void OnClickValue(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // Reset comes first so the stored amount is the only value carried from this window into
        // the 10v10 data.
        GameData.model10v10Data.ResetData();

        for (int i = 0; i < btnValues.Count; i++)
        {
            if (btnValues[i] == go)
            {
                // Index to amount: 0→100, 1→200, 2→500, 3→1000, 4→2000. For example, btnValue3
                // (index 2) stores 500. If go matches no button, the reset value stays and
                // SmallConnect still opens.
                switch (i)
                {
                    case 0: GameData.model10v10Data.selectHunli = 100; break;
                    case 1: GameData.model10v10Data.selectHunli = 200; break;
                    case 2: GameData.model10v10Data.selectHunli = 500; break;
                    case 3: GameData.model10v10Data.selectHunli = 1000; break;
                    default: GameData.model10v10Data.selectHunli = 2000; break;
                }
            }
        }

        UIManager.GetInstance().ShowWindow(WindowID.WindowID_SmallConnect);
    }
    void OnClickOK(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // An empty string is refused here; text that is not a whole number or does not fit in an
        // int reads as 0 and is refused below.
        if (input.value == string.Empty)
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_input_can_not_null"));
            return;
        }
        else 
        {
            int value;
            int.TryParse(input.value, out value);
            // Entries must be positive multiples of 100, for example 300 is accepted and 250, 0
            // or -100 are refused.
            if (value > 0 && value % 100 == 0)
            {
                GameData.model10v10Data.ResetData();
                GameData.model10v10Data.selectHunli = value;
                // Same path as a preset button: reset, store the amount, open SmallConnect.
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_SmallConnect);
            }
            else 
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_hunli_need_x100"));
            }

            // Cleared on both paths, so a refused entry must be typed again.
            input.value = string.Empty;
        }      
    }
}
