/*
 * A settings popup with music and sound switches, login, coach login, rename, logout and close.
 * The button objects are looked up and their click handlers bound once on awake. Each ShowWindow
 * then shows or hides the account buttons, based on whether GameData holds an account and whether
 * the session is a coach login, and redraws the two switch icons from SoundManager's flags.
 */
using UnityEngine;

/// <summary>
/// Settings, opened from the home screen's head icon and when coach login closes: the music and
/// sound switches, the way to login and to coach login, renaming the player, and logout.
/// </summary>
public class UISetting : UIBaseWindow
{
    private UISprite btnMusic;
    private UISprite btnSound;
    private GameObject btnLogin;
    private GameObject btnCoachLogin;
    private GameObject btnChangeName;
    private GameObject btnLogout;

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Setting;
        InitWindowData();
        base.InitWindowOnAwake();

        // The two switches are fetched as UISprite because their sprite name is swapped to show on
        // or off; the other buttons only need their GameObject.
        btnMusic = GameUtility.FindDeepChild<UISprite>(gameObject, "BG/btnMusic");
        btnSound = GameUtility.FindDeepChild<UISprite>(gameObject, "BG/btnSound");
        btnLogin = GameUtility.FindDeepChild(gameObject, "BG/btnLogin").gameObject;
        btnCoachLogin = GameUtility.FindDeepChild(gameObject, "BG/btnCoachLogin").gameObject;
        btnChangeName = GameUtility.FindDeepChild(gameObject, "BG/btnChangeName").gameObject;
        btnLogout = GameUtility.FindDeepChild(gameObject, "BG/btnLogout").gameObject;

        UIEventListener.Get(btnMusic.gameObject).onClick = OnClickMusic;
        UIEventListener.Get(btnSound.gameObject).onClick = OnClickSound;
        UIEventListener.Get(btnLogin).onClick = OnClickLogin;
        UIEventListener.Get(btnCoachLogin).onClick = OnClickCoachLogin;
        UIEventListener.Get(btnChangeName).onClick = OnClickChangeName;
        UIEventListener.Get(btnLogout).onClick = OnClickLogout;
        // A tap on the mask outside the panel closes the popup through OnClickClose.
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "mask").gameObject).onClick = OnClickClose;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.showMode = UIWindowShowMode.NeedBack;
        windowData.windowType = UIWindowType.PopUp;
    }

    public override void ShowWindow()
    {
        base.ShowWindow();
        // Logged in means a non-empty account. Logged out shows login and coach login. A logged-in
        // player sees rename and logout. A coach login sees logout only.
        bool isLogin = GameData.playerData.account != string.Empty;
        btnLogin.SetActive(!isLogin);
        btnCoachLogin.SetActive(!isLogin);
        btnChangeName.SetActive(isLogin && !GameData.isCoachLogin);
        btnLogout.SetActive(isLogin);
        // Redrawn on each show so the icons match SoundManager's flags as they are now.
        UpdateSwitches();
    }

    private void UpdateSwitches()
    {
        // Only 1 counts as on; any other value shows the off sprite.
        btnMusic.spriteName = SoundManager.instance.isBgMusicOn == 1 ? "music_on" : "music_off";
        btnSound.spriteName = SoundManager.instance.isSoundOn == 1 ? "sound_on" : "sound_off";
    }

    private void OnClickMusic(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        SoundManager.instance.isBgMusicOn = SoundManager.instance.isBgMusicOn == 1 ? 0 : 1;
        UpdateSwitches();
    }

    private void OnClickSound(GameObject go)
    {
        // The flag flips before the click sound plays, the reverse of OnClickMusic, so
        // PlayingSound runs with the new setting.
        SoundManager.instance.isSoundOn = SoundManager.instance.isSoundOn == 1 ? 0 : 1;
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UpdateSwitches();
    }

    private void OnClickLogin(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Login);
    }

    private void OnClickCoachLogin(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_CoachLogin);
    }

    private void OnClickChangeName(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIChangeName.changeType = 3;
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ChangeName);
    }

    private void OnClickLogout(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        GameData.LoginOut();
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ReturnWindow();
    }
}
