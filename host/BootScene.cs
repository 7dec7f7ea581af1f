// The boot scene as its scene file would hold it (scenes are not written): the objects in their Start
// order, with the values the scene sets, private [SerializeField] fields too. The host builds it
// inside Frames.Load, so every field is set before Awake, as the engine's loader does.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class BootScene
{
    public static void build()
    {
        GameObject cameraMain = keep(new GameObject("CameraMain"));
        Camera bgCam = cameraMain.AddComponent<Camera>();
        bgCam.backgroundColor = new Color(0.29f, 0.69f, 0.91f);

        GameObject cameraUI = keep(new GameObject("CameraUI"));
        cameraUI.layer = LayerMask.NameToLayer("UI");
        Camera uiCam = cameraUI.AddComponent<Camera>();
        uiCam.orthographicSize = 5f;

        keep(new GameObject("Statics")).AddComponent<Statics>().cameraUI = uiCam;

        SoundEffects sounds = keep(new GameObject("SoundEffects")).AddComponent<SoundEffects>();
        sounds.click = clip("click");
        sounds.clickNo = clip("click-no");
        sounds.transition = clip("transition");
        sounds.transitionReversed = clip("transition-reversed");
        sounds.explosion = clip("explosion");

        keep(new GameObject("FrontConfetti")).AddComponent<FrontConfetti>();

        SettingsDaddy settings = keep(new GameObject("SettingsDaddy")).AddComponent<SettingsDaddy>();
        settings.currentPlatform = SettingsDaddy.Platform.Android;
        settings.OnValidate();

        GameObject transition = new GameObject("ManagerTransition");
        transition.AddComponent<ManagerTransition>();
        child(transition, "square", Vector3.zero).AddComponent<Renderer>();

        new GameObject("logo").AddComponent<SetSnailLogo>();

        Startup startup = new GameObject("Startup").AddComponent<Startup>();
        setField(startup, "_bgCam", bgCam);

        buildMainUI();

        new GameObject("GameStates").AddComponent<GameStates>();

        GameObject provider = Frames.Prefab(new GameObject("interstitial-banners"));
        provider.AddComponent<InterstitialBanners>();
        provider.AddComponent<InterstitialSpawner>();
        ContinuousAds ads = new GameObject("ContinuousAds").AddComponent<ContinuousAds>();
        setField(ads, "systems", new List<GameObject> { provider });

        GameObject popup = Frames.Prefab(new GameObject("rate-popup"));
        popup.AddComponent<RateMessageBox>();
        child(popup, "now", new Vector3(0f, 1.5f, 0f)).AddComponent<BoxCollider2D>().size = new Vector2(3f, 1f);
        child(popup, "later", Vector3.zero).AddComponent<BoxCollider2D>().size = new Vector2(3f, 1f);
        child(popup, "never", new Vector3(0f, -1.5f, 0f)).AddComponent<BoxCollider2D>().size = new Vector2(3f, 1f);
        RateOurApp rate = new GameObject("RateOurApp").AddComponent<RateOurApp>();
        rate.prefabPopup = popup;
        rate.googlePlay = "com.example.game";
        rate.amazon = "com.example.game";

        new GameObject("apploving-manager").AddComponent<AppLovinManager>();
    }

    static void buildMainUI()
    {
        GameObject ui = new GameObject("MainUI");
        ui.AddComponent<MainUI>();

        // Turned 180° about z: the buttons that setMode slides to negative local y stack up the right
        // edge, and the score menu (positive local x) opens to the left, onto the screen.
        GameObject right = child(ui, "container-right", Vector3.zero);
        right.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
        button(right, "icon-restart", Vector3.zero).AddComponent<RotateButton>();
        button(right, "icon-walk-in", Vector3.zero);
        GameObject score = button(right, "icon-score", Vector3.zero);
        CollapseMenu menu = score.AddComponent<CollapseMenu>();
        GameObject menuContainer = child(score, "container", Vector3.zero);
        menu.container = menuContainer.transform;
        button(menuContainer, "icon-highscore", new Vector3(1.1f, 0f, 0f));
        button(menuContainer, "icon-achievements", new Vector3(2.2f, 0f, 0f));
        button(right, "icon-plus", Vector3.zero);
        button(right, "icon-close", Vector3.zero);

        GameObject left = child(ui, "container-left", Vector3.zero);
        button(left, "icon-gift", Vector3.zero);
    }

    static GameObject keep(GameObject g)
    {
        g.AddComponent<DontDestroyOnLoad>();
        return g;
    }

    static GameObject child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject g = new GameObject(name);
        g.layer = parent.layer;
        g.transform.parent = parent.transform;
        g.transform.localPosition = localPosition;
        return g;
    }

    // A UI button: its effect and the collider the taps are tested against.
    static GameObject button(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject g = child(parent, name, localPosition);
        g.layer = LayerMask.NameToLayer("UI");
        g.AddComponent<UIButtonEffect>();
        g.AddComponent<BoxCollider2D>();
        return g;
    }

    // Blank placeholder sounds of half a second.
    static AudioClip clip(string name)
    {
        return AudioClip.Create(name, 22050, 1, 44100, false);
    }

    // The scene file sets private [SerializeField] fields too.
    static void setField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
