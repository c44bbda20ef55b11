/*
 * Finds the loading-screen loader at start; End marks chapter two complete, then shows the menu
 * through the loading screen.
 */
using UnityEngine;

public class EndChapterTwo : MonoBehaviour
{
    private SceneLoader loader;

    public void Start()
    {
        GameObject loadingScreen = GameObject.Find("LoadingScreenCanvas");
        if (loadingScreen != null)
        {
            loader = loadingScreen.GetComponent<SceneLoader>();
        }
    }

    public void End()
    {
        // Completion is recorded before Load starts the fade and the scene switch.
        ChapterTwoSave.CompleteChapterTwo();
        loader.chapterTitle = "CHAPTER TWO COMPLETE";
        loader.levelName = "CHAPTER THREE UNLOCKED";
        loader.sceneToLoad = "MenuScene";
        loader.Load(false);
    }
}
