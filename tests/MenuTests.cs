/*
 * Checks the main menu as the host runs it: a fresh MenuScene is built, advanced with
 * UnityHost.Frame or Run, and then its save file, chapter buttons, screen resolution, panel fades
 * and quit request are read back. Within one test, UnityHost.Reset comes before each rebuild. A
 * save file or PlayerPrefs value written between the reset and the rebuild is what the next build
 * starts from.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Michsky.UI.Dark;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void MenuStartWritesSaveAndFollowsItForChapterButtons()
    {
        MenuScene scene = MenuScene.Build();
        UnityHost.Frame();

        // Starting with no save on disk writes one with every flag false, and both chapter buttons
        // stay locked.
        Assert.True(File.Exists(SavePath));
        Save save = ReadSave();
        Assert.False(save.ChapterTwoUnlocked || save.ChapterThreeUnlocked || save.CreditsViewed);
        AssertButton(scene.chapterTwoButton.gameObject, false);
        AssertButton(scene.chapterThreeButton.gameObject, false);

        UnityHost.Reset();
        // A save with only chapter two unlocked enables that button alone, and chapter three stays
        // locked.
        WriteSave(new Save { ChapterTwoUnlocked = true });
        scene = MenuScene.Build();
        UnityHost.Frame();

        AssertButton(scene.chapterTwoButton.gameObject, true);
        AssertButton(scene.chapterThreeButton.gameObject, false);

        // a save that holds any other type is refused before that type is built
        UnityHost.Reset();
        using (FileStream file = File.Create(SavePath))
        {
            new BinaryFormatter().Serialize(file, new List<string> { "ChapterTwoUnlocked" });
        }
        MenuScene.Build();
        UnityHost.Frame();
        // The refusal shows up as exactly one logged error naming SerializationException, and
        // Build and Frame return without throwing into the test.
        Assert.StartsWith("System.Runtime.Serialization.SerializationException", Assert.Single(UnityHost.Errors));
        UnityHost.Errors.Clear();
    }

    [Fact]
    public void MenuStartSetsStoredResolution()
    {
        MenuScene.Build();
        UnityHost.Frame();
        // With no stored setting the menu stores index 2 and applies 1280x720 fullscreen, while
        // indices 0 and 1 map to 1920x1080 and 1366x768.
        Assert.Equal(2, PlayerPrefs.GetInt("resolution"));
        Assert.Equal((1280, 720, true), (Screen.width, Screen.height, Screen.fullScreen));

        foreach ((int setting, int width, int height) in new[] { (0, 1920, 1080), (1, 1366, 768) })
        {
            UnityHost.Reset();
            PlayerPrefs.SetInt("resolution", setting);
            MenuScene.Build();
            UnityHost.Frame();
            Assert.Equal((width, height), (Screen.width, Screen.height));
        }
    }

    [Fact]
    public void PanelsFadeOnUnscaledTimeAndSwap()
    {
        MenuScene scene = MenuScene.Build();
        UnityHost.Frame();
        // With timeScale at 0, the fades can only finish if they run on unscaled time; the 2.2 s
        // and 1.2 s runs cover the chapter and options transitions.
        Time.timeScale = 0;

        scene.menu.RunShowChapters();
        UnityHost.Run(2.2f);
        Assert.False(scene.mainGroup.activeSelf);
        Assert.True(scene.chapterGroup.activeSelf);
        Assert.Equal(1f, scene.chapterGroup.GetComponent<CanvasGroup>().alpha);

        scene.menu.RunHideChapters();
        UnityHost.Run(2.2f);
        Assert.True(scene.mainGroup.activeSelf);
        Assert.False(scene.chapterGroup.activeSelf);

        scene.menu.RunShowOptions();
        UnityHost.Run(1.2f);
        Assert.True(scene.optionsGroup.activeSelf);
        Assert.Equal(1f, scene.optionsGroup.GetComponent<CanvasGroup>().alpha);
        scene.menu.RunHideOptions();
        UnityHost.Run(1.2f);
        Assert.False(scene.optionsGroup.activeSelf);
    }

    [Fact]
    public void QuitAsksTheApplicationToQuit()
    {
        MenuScene scene = MenuScene.Build();
        UnityHost.Frame();
        scene.menu.Quit();
        Assert.True(UnityHost.QuitRequested);

        UnityHost.Reset();
        // A MenuScripts component on a bare GameObject, with no menu scene built around it,
        // requests quit the same way.
        new GameObject("Demo", typeof(Assets.Scripts.Common.MenuScripts)).GetComponent<Assets.Scripts.Common.MenuScripts>().Quit();
        Assert.True(UnityHost.QuitRequested);
    }

    [Fact]
    public void TruncateCutsLongTextOnly()
    {
        // Text longer than the limit keeps its first five characters plus an ellipsis, while "Key"
        // has only three characters and comes back unchanged.
        Assert.Equal("Rusty...", "Rusty key".Truncate(5));
        Assert.Equal("Key", "Key".Truncate(5));
    }

    /// <summary>
    /// A chapter button counts as on only when it is interactable and both its hover and click
    /// sounds are enabled, and as off only when all three are off.
    /// </summary>
    private static void AssertButton(GameObject button, bool on)
    {
        UIElementSound sound = button.GetComponent<UIElementSound>();
        Assert.Equal(on, button.GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Equal(on, sound.enableHoverSound);
        Assert.Equal(on, sound.enableClickSound);
    }
}
