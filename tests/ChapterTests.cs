using System;
using System.IO;
using Assets.Scripts.Common;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ChapterTests : HostTest
{
    private Game game;

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ChapterLoadsThroughTheLoadingScreen(bool chapterTwo)
    {
        MenuScene scene = MenuScene.Build();
        UnityHost.Frame();
        SceneManager.sceneLoaded += (loaded, mode) => game = new Game();
        // The loader's first child is the screen whose active state is checked; that screen's
        // second child holds the title at child 0, the subtitle at child 2 and the progress Slider
        // at child 7.
        Transform display = scene.loader.transform.GetChild(0).GetChild(1);
        if (chapterTwo)
        {
            scene.menu.StartChapterTwo();
        }
        else
        {
            scene.menu.StartChapterOne();
        }
        Assert.True(scene.loader.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(chapterTwo ? "CHAPTER TWO" : "CHAPTER ONE", display.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(chapterTwo ? "INFRA" : "INTRA", display.GetChild(2).GetComponent<TextMeshProUGUI>().text);

        while (game == null)
        {
            UnityHost.Frame();
        }
        UnityHost.Frame();
        Assert.Equal(chapterTwo ? "Chapter_2" : "Chapter_1", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, display.GetChild(7).GetComponent<Slider>().value);
        Assert.False(game.controller.enabled || game.look.enabled || game.pause.enabled || game.map.enabled || game.inventoryMenu.enabled || game.objectiveMenu.enabled);

        UnityHost.Run(1f);
        Assert.False(scene.loader.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(scene.loader);
        // Only chapter two expects all six controls to be on by now; for chapter one, the Equal
        // requires that they are not all enabled.
        Assert.Equal(chapterTwo, game.controller.enabled && game.look.enabled && game.pause.enabled && game.map.enabled && game.inventoryMenu.enabled && game.objectiveMenu.enabled);
    }

    [Fact]
    public void SecondLoaderDestroysItselfAndDemoLoads()
    {
        SceneLoader loader = MenuScene.BuildLoader();
        MenuScripts demo = new GameObject("Demo", typeof(MenuScripts)).GetComponent<MenuScripts>();
        UnityHost.Frame();
        demo.StartGame();
        UnityHost.Run(2f);
        Assert.Equal("DemoHouse", SceneManager.GetActiveScene().name);

        MenuScene.BuildLoader();
        UnityHost.Run(0.2f);
        // After two frames only the first loader still carries the LoadingScreen tag, so the newly
        // built one has removed itself.
        Assert.Same(loader.gameObject, Assert.Single(GameObject.FindGameObjectsWithTag("LoadingScreen")));
    }

    [Fact]
    public void FinishingChaptersUnlocksTheNext()
    {
        MenuScene.Build();
        EndChapterOne endOne = new GameObject("End", typeof(EndChapterOne)).GetComponent<EndChapterOne>();
        UnityHost.Frame();
        MenuScene menu = null;
        // Each scene load builds a fresh menu, so menu always points at the newest build; the
        // later NotSame check relies on this.
        SceneManager.sceneLoaded += (loaded, mode) => menu = MenuScene.Build();
        endOne.End();
        UnityHost.Run(2f);
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        Assert.True(menu.chapterTwoButton.interactable);
        Assert.False(menu.chapterThreeButton.interactable);

        EndChapterTwo endTwo = new GameObject("End", typeof(EndChapterTwo)).GetComponent<EndChapterTwo>();
        UnityHost.Frame();
        endTwo.End();
        Assert.True(ReadSave().ChapterThreeUnlocked);
        UnityHost.Run(2f);
        Assert.True(menu.chapterThreeButton.interactable);

        EndDemo demo = new GameObject("End", typeof(EndDemo)).GetComponent<EndDemo>();
        UnityHost.Frame();
        demo.End();
        Assert.Equal("MAIN MENU", GameObject.Find("LoadingScreenCanvas").GetComponent<SceneLoader>().chapterTitle);
        MenuScene before = menu;
        UnityHost.Run(2f);
        Assert.NotSame(before, menu);
        Assert.True(menu.chapterTwoButton.interactable && menu.chapterThreeButton.interactable);
    }

    [Fact]
    public void ChapterThreeEndPlaysCreditsOnlyTheFirstTime()
    {
        WriteSave(new Save { ChapterThreeUnlocked = true });
        EndChapterThree end = BuildEnd();
        float credits = PlayEnd(end);
        Assert.True(ReadSave().CreditsViewed);
        Assert.Equal(1f, credits);

        // The save file's write time is pinned to a fixed value, so the final check can tell
        // whether the second play rewrote the file.
        DateTime written = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        File.SetLastWriteTimeUtc(SavePath, written);
        // Reset clears objects and static state but keeps persistentDataPath, so the save written
        // by the first play stays in place.
        UnityHost.Reset();
        end = BuildEnd();
        Assert.Equal(0f, PlayEnd(end));
        Assert.Equal(written, File.GetLastWriteTimeUtc(SavePath));
    }

    [Fact]
    public void OpeningWaitsForLoadingScreenThenHandsOver()
    {
        SceneLoader loader = MenuScene.BuildLoader();
        GameObject screen = loader.transform.GetChild(0).gameObject;
        screen.SetActive(true);
        game = new Game();
        StartChapterOne start = Game.Child("Opening", null, typeof(StartChapterOne), typeof(OpeningCutscene), typeof(FadeText), typeof(CanvasGroup)).GetComponent<StartChapterOne>();
        OpeningCutscene cutscene = start.GetComponent<OpeningCutscene>();
        cutscene.fader = start.GetComponent<FadeText>();
        Game.Fill(cutscene);
        start.cutscene = cutscene;
        start.cutsceneCanvas = start.GetComponent<CanvasGroup>();

        // While the loading screen is up, the cutscene holds time at zero, keeps the controller
        // off and leaves the first line invisible.
        UnityHost.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(game.controller.enabled);
        Assert.Equal(0f, cutscene.firstLine.color.a);

        screen.SetActive(false);
        UnityHost.Run(0.5f);
        Assert.InRange(cutscene.firstLine.color.a, 0.01f, 0.99f);
        UnityHost.Click();
        UnityHost.Frame();
        Assert.Equal(1f, cutscene.firstLine.color.a);

        // A hundred seconds are a thousand frames of 0.1, after which the cutscene canvas must be
        // hidden and control handed back with time running again.
        UnityHost.Run(100f);
        Assert.Equal(0f, start.cutsceneCanvas.alpha);
        Assert.True(game.controller.enabled && game.pause.enabled);
        Assert.Equal(1f, Time.timeScale);
    }

    private EndChapterThree BuildEnd()
    {
        MenuScene.BuildLoader();
        game = new Game();
        GameObject.Find("Ambience").GetComponent<AudioSource>().Play();
        EndChapterThree end = Game.Child("End", null, typeof(EndChapterThree), typeof(AudioSource), typeof(ClosingCutscene), typeof(FadeText), typeof(CanvasGroup)).GetComponent<EndChapterThree>();
        end.GetComponent<AudioSource>().clip = Game.Clip(600);
        end.cutscene = end.GetComponent<ClosingCutscene>();
        end.cutscene.fader = end.GetComponent<FadeText>();
        Game.Fill(end.cutscene);
        end.cutsceneCanvas = end.GetComponent<CanvasGroup>();
        end.cutsceneCanvas.alpha = 0;
        UnityHost.Frame();
        return end;
    }

    // plays the end to the menu and gives the highest alpha the credits title reached
    private float PlayEnd(EndChapterThree end)
    {
        end.End();
        UnityHost.Run(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(game.controller.enabled || game.inventoryMenu.enabled);
        Assert.Equal(1f, end.cutsceneCanvas.alpha);
        Assert.False(GameObject.Find("Ambience").GetComponent<AudioSource>().isPlaying);
        Assert.True(end.GetComponent<AudioSource>().isPlaying);
        float credits = 0;
        float lastLine = 0;
        // Frames run while time stays stopped, capped at a thousand; the maxima are kept because
        // the alphas may fall again before time resumes.
        for (int frame = 0; frame < 1000 && Time.timeScale == 0; frame++)
        {
            UnityHost.Frame();
            credits = Math.Max(credits, end.cutscene.creditsTitle.alpha);
            lastLine = Math.Max(lastLine, end.cutscene.eighthLine.color.a);
        }
        Assert.Equal(1f, lastLine);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(end.GetComponent<AudioSource>().isPlaying);
        UnityHost.Run(2f);
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        return credits;
    }
}
