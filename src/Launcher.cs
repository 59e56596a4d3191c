/*
 * Builds the opening scene from code in a fixed order. Config comes first, with its server and
 * language set right after it is created. Then come text lookup, the UI root and camera, and the
 * sound manager with its clips. The two prefab managers follow, and last the message, share,
 * analytics and framework objects.
 */
using UnityEngine;

/// <summary>
/// The first scene, in code: creates the scene's objects and sets them going. The player's frame
/// loop then runs GameManager.Start, which loads the configs and the profile and opens the home
/// window.
/// </summary>
public static class Launcher
{
    public static void Start(ServerType serverType)
    {
        Config config = new GameObject("Config").AddComponent<Config>();
        config.serverType = serverType;
        config.language = Language.ZH_CN;

        // MultiLocalize is given the shared OTManager instance, so it reads the same table that
        // OTManager.Get uses.
        MultiLocalize.Init(OTManager.instance);
        new GameObject("UI Root");
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        GameObject sound = new GameObject("SoundManager");
        // The object stays inactive while its components and lists are filled, so SoundManager's
        // Awake runs only once it is reactivated below.
        sound.SetActive(false);
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.music = sound.AddComponent<AudioSource>();
        soundManager.sound = sound.AddComponent<AudioSource>();
        // Clips load from Resources/Sound by enum member name in value order, so each list index
        // equals the enum value; a missing clip adds null.
        foreach (string clip in System.Enum.GetNames(typeof(MusicType)))
            soundManager.musicList.Add(Resources.Load<AudioClip>("Sound/" + clip));
        foreach (string clip in System.Enum.GetNames(typeof(SoundType)))
            soundManager.soundList.Add(Resources.Load<AudioClip>("Sound/" + clip));
        sound.SetActive(true);

        // The instances are renamed so they carry the plain name instead of the "(Clone)" suffix.
        Object.Instantiate(Resources.Load("Scene/ModelManager") as GameObject).name = "ModelManager";
        Object.Instantiate(Resources.Load("Scene/MiniGameMangager") as GameObject).name = "MiniGameMangager";

        new GameObject("InternalMsgManager").AddComponent<InternalMsgManager>();

        GameObject share = new GameObject("ShareSDKManager");
        share.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
        share.AddComponent<ShareSDKManager>();

        new GameObject("UmengManager").AddComponent<UmengManager>();

        new GameObject("GlobalGenerator").AddComponent<SimpleFramework.GlobalGenerator>();
    }
}
