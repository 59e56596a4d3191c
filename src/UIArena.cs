/*
 * Arena entry window that requires a connected plate before play continues. ShowWindow subscribes
 * to the plate messages, picks the title by login type, and reads GameData.isUsePlate. If the
 * plate is connected it shows the Play/Exit buttons. Otherwise it starts a BLE scan and runs
 * WaitForConnectPlate, which watches the same flag that OnMessage sets and then opens the next
 * window itself. Exit disconnects BLE and flags the disconnect as user-started, so the disconnect
 * handler skips its message box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIArena : UIBaseWindow
{
    GameObject btnClose;

    UILabel lblTips1;
    UILabel lblTips2;
    GameObject btnGroup;
    GameObject btnPlay;
    GameObject btnExit;

    UILabel titleText;

    /// <summary>
    /// Set true only by OnClickExit and cleared on every ShowWindow; when true, plate_disconnect
    /// returns to the main window without showing the disconnect box.
    /// </summary>
    bool isActiveDisconnect = false;

    /// <summary>
    /// Message names handled by OnMessage; registered in ShowWindow and removed in
    /// HideWindowDirectly.
    /// </summary>
    List<string> MessageList;

    public UIArena() : base()
    {
        MessageList = new List<string>
        {
            "plate_connect",
            "plate_disconnect",
        };
    }
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Arena;

        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "btnClose").gameObject;
        lblTips1 = GameUtility.FindDeepChild<UILabel>(gameObject, "Tips1");
        lblTips2 = GameUtility.FindDeepChild<UILabel>(gameObject, "Tips2");
        btnGroup = GameUtility.FindDeepChild(gameObject, "btnGroup").gameObject;
        // Play and Exit are children of btnGroup, so toggling btnGroup shows or hides both
        // together.
        btnPlay = GameUtility.FindDeepChild(gameObject, "btnGroup/btnPlay").gameObject;
        btnExit = GameUtility.FindDeepChild(gameObject, "btnGroup/btnExit").gameObject;

        titleText = GameUtility.FindDeepChild<UILabel>(gameObject, "Title/text");

        UIEventListener.Get(btnPlay).onClick = OnClickPlay;
        UIEventListener.Get(btnExit).onClick = OnClickExit;

        UIEventListener.Get(btnClose).onClick = OnClickClose;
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

        // Cleared on each show so that an Exit click from an earlier visit does not suppress the
        // disconnect box now.
        isActiveDisconnect = false;

        if (GameData.isCoachLogin == false)
        {
            titleText.text = OTManager.Get("title_mohuan_match");
        }
        else
        {
            titleText.text = OTManager.Get("title_coach_match");
        }

        lblTips2.gameObject.SetActive(false);

        // Already connected: wait for the user's choice. Not connected: hide the buttons, scan,
        // and let the coroutine advance automatically once connected.
        if (GameData.isUsePlate == true)
        {
            lblTips1.text = OTManager.Get("tips_plate_connected");
            btnGroup.SetActive(true);
        }
        else
        {
            lblTips1.text = OTManager.Get("tips_plate_connecting");
            btnGroup.SetActive(false);

            PlatformTools.StartBleScan();

            // Started by name; the coroutine ends by opening SelectModel or MatchTypeSelect
            // without any click.
            StartCoroutine("WaitForConnectPlate");
        }
    }

    void TestFun()
    {
        Facade.Instance.SendMessageCommand("plate_connect", null);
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
            case "plate_connect":
                {
                    // Only the flag changes here; WaitForConnectPlate notices it by polling.
                    GameData.isUsePlate = true;
                }
                break;

            case "plate_disconnect":
                {
                    // Every disconnect leaves the arena for the main window matching the login
                    // type, whether the user or the device caused it.
                    GameData.isUsePlate = false;
                    if (GameData.isCoachLogin == false)
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
                    }
                    else
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach);
                    }

                    // The box's first button reopens this arena window to reconnect; the second
                    // only closes the box and stays on the main window.
                    if (isActiveDisconnect == false)
                    {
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
                }
                break;
        }
    }

    public void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // Stops the scan that ShowWindow may have started, so it does not keep running after
        // leaving.
        PlatformTools.StopBleScan();
        if (GameData.isCoachLogin == false)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
        }
        else
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach);
        }
    }

    public void OnClickPlay(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        if (GameData.isCoachLogin == false)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_SelectModel);
        }
        else
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchTypeSelect);
        }
    }

    public void OnClickExit(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // Set before DisconnectBle so that a plate_disconnect message caused by this call is
        // treated as user-started.
        isActiveDisconnect = true;

        PlatformTools.DisconnectBle();
    }

    /// <summary>
    /// Waits 2 seconds, then either confirms success or shows a hint and checks isUsePlate once per
    /// frame with no time limit. After connecting it waits 1 more second and opens the same window
    /// OnClickPlay would. For example, a connection 5 s after show opens the next window at about 6
    /// s.
    /// </summary>
    IEnumerator WaitForConnectPlate()
    {
        yield return new WaitForSeconds(2);

        if (GameData.isUsePlate == true)
        {
            lblTips1.text = OTManager.Get("tips_connect_success");
            lblTips2.gameObject.SetActive(false);
        }
        else
        {
            lblTips2.gameObject.SetActive(true);
            lblTips2.text = OTManager.Get("tips_open_plate_and_close_to");

            while (true)
            {
                if (GameData.isUsePlate == true)
                {
                    lblTips1.text = OTManager.Get("tips_connect_success");
                    lblTips2.gameObject.SetActive(false);
                    break;
                }

                // Polls once per frame until OnMessage sets isUsePlate from plate_connect.
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(1);

        if (GameData.isCoachLogin == false)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_SelectModel);
        }
        else
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchTypeSelect);
        }
    }
}
