/*
 * Checks scene flow and the main UI after boot: ManagerTransition covers, loads and reveals levels
 * and remembers the last level and character, MainUI modes show their buttons, and taps on those
 * buttons reach their scenes, menus and events. tap first checks that a button's whole collider
 * projects inside the screen through the UI camera, so an off-screen layout fails. The last test
 * checks which objects survive a load.
 */
using UnityEngine;
using Xunit;

public class SceneTests : World
{
    GameObject button(string name)
    {
        return GameObject.Find(name);
    }

    // Taps a button at its screen pixel, once all of it is seen to lie on the screen.
    void tap(string name)
    {
        Bounds b = button(name).GetComponent<BoxCollider2D>().bounds;
        Camera cam = Statics.script.cameraUI;
        // The collider's lower-left and upper-right corners, center minus and plus half the size,
        // projected to screen pixels.
        Vector3 low = cam.WorldToScreenPoint(b.center - b.size * 0.5f), high = cam.WorldToScreenPoint(b.center + b.size * 0.5f);
        Assert.True(low.x >= 0 && low.y >= 0 && high.x <= Screen.width && high.y <= Screen.height, name + " lies off the screen");
        clickOn(button(name));
    }

    [Fact]
    public void LoadNewLevelCoversLoadsRevealsAndDropsARequestMadeMeanwhile()
    {
        boot();
        seconds(1);
        ManagerTransition t = ManagerTransition.script;
        int started = 0, closed = 0;
        t.onLevelStarted += () => started++;
        t.onLevelClosed += () => closed++;
        GameObject square = GameObject.Find("ManagerTransition").transform.Find("square").gameObject;

        t.loadNewLevel("settings");
        // The level_2 request comes while settings is still loading and is dropped; settings loads
        // behind the square cover.
        t.loadNewLevel("level_2");
        Assert.True(square.activeSelf);
        Assert.True(t.isLoading());
        seconds(1);
        Assert.Equal("settings", Application.loadedLevelName);
        Assert.True(t.isLoadedLevel("settings"));
        Assert.False(square.activeSelf);
        Assert.False(t.isLoading());
        Assert.Equal(1, closed);

        t.loadNewLevel("level_2");
        seconds(1);
        t.loadNewLevel("level_3");
        seconds(1);
        Assert.Equal("level_3", Application.loadedLevelName);
        // settings, level_2 and level_3 have each loaded, yet started counts 2 and closed stays at
        // the 1 from the first load.
        Assert.Equal(2, started);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void TheLastCharacterAndLevelAreRemembered()
    {
        boot();
        seconds(1);
        ManagerTransition t = ManagerTransition.script;
        // Setting the last character to level_2 is enough for gotoLastLoadedLevel to land there;
        // once the last level is set to level_3, each goto follows its own value.
        t.setLastUsedChar("level_2");
        t.gotoLastLoadedLevel();
        seconds(1);
        Assert.Equal("level_2", Application.loadedLevelName);

        t.setLastLoadedLevel("level_3");
        t.gotoLastLoadedChar();
        seconds(1);
        Assert.Equal("level_2", Application.loadedLevelName);
        t.gotoLastLoadedLevel();
        seconds(1);
        Assert.Equal("level_3", Application.loadedLevelName);
    }

    [Fact]
    public void SetModeShowsTheListedButtonsOnceAndTapsReachTheirScenes()
    {
        boot();
        seconds(1);
        MainUI ui = MainUI.script;
        int modes = 0;
        ui.onModeChange += () => modes++;
        ui.setMode(ui.modeFull);
        // The second call with the same mode raises no second onModeChange.
        ui.setMode(ui.modeFull);
        seconds(1);
        Assert.Equal(1, modes);
        Assert.True(ui.isWalkinVisible());
        Assert.False(ui.effectBtnClose.isVisible());
        Assert.Equal(-3.1f, button("icon-walk-in").transform.localPosition.y, 3);

        tap("icon-walk-in");
        seconds(1);
        Assert.Equal("walk_in_closet", Application.loadedLevelName);
        // Tapping walk-in inside walk_in_closet plays click-no and starts no load.
        tap("icon-walk-in");
        Assert.Contains("Sound: click-no", printed);
        Assert.False(ManagerTransition.script.isLoading());

        tap("icon-gift");
        seconds(1);
        Assert.Equal("gift_unwrapping", Application.loadedLevelName);
        tap("icon-plus");
        seconds(1);
        Assert.Equal("settings", Application.loadedLevelName);
        Assert.Contains("GameAnalytics: gift-unwrapping:plus-menu", printed);
    }

    [Fact]
    public void TheScoreMenuOpensTheScoreboardAndTheAchievements()
    {
        boot();
        seconds(1);
        MainUI.script.setMode(MainUI.script.modeFull);
        seconds(1);
        // The highscore button stays hidden until the score menu opens, and hides again once it is
        // used.
        Assert.False(button("icon-highscore").GetComponent<UIButtonEffect>().isVisible());

        tap("icon-score");
        seconds(0.5f);
        tap("icon-highscore");
        Assert.Contains("showing the leaderboards", printed);
        Assert.False(button("icon-highscore").GetComponent<UIButtonEffect>().isVisible());

        tap("icon-score");
        seconds(0.5f);
        tap("icon-achievements");
        Assert.Contains("showing the achievements", printed);
    }

    [Fact]
    public void RestartIsRefusedWithinHalfASecondAndOtherTapsReachTheGame()
    {
        boot();
        MainUI ui = MainUI.script;
        int restarts = 0, taps = 0;
        ui.onRequestRestart += () => restarts++;
        ui.onGameTap += () => taps++;
        ui.setMode(ui.modeInGame);
        Frames.Run(0.01f);
        // 0.01 s after entering in-game mode the restart is refused; after 1 s one tap restarts
        // and a second right after is refused, and neither counts as a game tap.
        tap("icon-restart");
        Assert.Equal(0, restarts);

        seconds(1);
        tap("icon-restart");
        tap("icon-restart");
        Assert.Equal(1, restarts);
        Assert.Equal(0, taps);

        // A click away from the buttons is a game tap, and Escape requests quitting.
        click(new Vector3(320, 900, 0));
        Assert.Equal(1, taps);
        Frames.Run(1f / 30f, null, KeyCode.Escape);
        Assert.True(Frames.QuitRequested);
    }

    [Fact]
    public void ObjectsMarkedToStayOutliveALoad()
    {
        boot();
        GameObject plain = new GameObject("plain");
        GameObject kept = new GameObject("kept");
        kept.AddComponent<DontDestroyOnLoad>();
        // By now boot has loaded level_1: the plain object and Startup are gone, while the marked
        // object and the managers survive.
        seconds(1);
        Assert.Equal("level_1", Application.loadedLevelName);
        Assert.False(plain);
        Assert.False(GameObject.Find("Startup"));
        Assert.True(kept);
        Assert.True(GameObject.Find("CameraUI") && Statics.script && SoundEffects.script && FrontConfetti.script);
        Assert.True(ManagerTransition.script && MainUI.script && ContinuousAds.script && AppLovinManager.script);
    }
}
