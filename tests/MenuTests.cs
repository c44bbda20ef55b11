using System.IO;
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

        Assert.True(File.Exists(SavePath));
        Save save = ReadSave();
        Assert.False(save.ChapterTwoUnlocked || save.ChapterThreeUnlocked || save.CreditsViewed);
        AssertButton(scene.chapterTwoButton.gameObject, false);
        AssertButton(scene.chapterThreeButton.gameObject, false);

        UnityHost.Reset();
        WriteSave(new Save { ChapterTwoUnlocked = true });
        scene = MenuScene.Build();
        UnityHost.Frame();

        AssertButton(scene.chapterTwoButton.gameObject, true);
        AssertButton(scene.chapterThreeButton.gameObject, false);
    }

    private static void AssertButton(GameObject button, bool on)
    {
        UIElementSound sound = button.GetComponent<UIElementSound>();
        Assert.Equal(on, button.GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Equal(on, sound.enableHoverSound);
        Assert.Equal(on, sound.enableClickSound);
    }
}
