/*
 * Boots the start scene and checks that it begins with a white camera background and the desktop
 * save system, and that one second later level_1 is loaded, the player is signed in, the snail
 * logo is gone and the background has changed.
 */
using UnityEngine;
using Xunit;

public class BootTests : World
{
    [Fact]
    public void BootSignsInMakesTheSaveSystemAndLoadsTheLastLevel()
    {
        boot();
        // Kept across loads, so only Startup's own removal can take it away.
        SetSnailLogo.script.gameObject.AddComponent<DontDestroyOnLoad>();
        Camera bg = GameObject.Find("CameraMain").GetComponent<Camera>();
        Assert.Equal(Color.white, bg.backgroundColor);
        Assert.IsType<SaveDataSystemDekstop>(SaveDataManager.getInstance().system);

        seconds(1);
        Assert.Equal("level_1", Application.loadedLevelName);
        Assert.True(ProgressionManager.getInstance().authenticated());
        Assert.False(SetSnailLogo.script);
        Assert.NotEqual(Color.white, bg.backgroundColor);
    }
}
