using UnityEngine;

public class EndChapterOne : MonoBehaviour
{
    private SceneLoader loader; // Scene loader component for loading next scene

    public void Start()
    {
        GameObject loadingScreen = GameObject.Find("LoadingScreenCanvas");
        if(loadingScreen != null)
        {
            loader = loadingScreen.GetComponent<SceneLoader>();
        }
    }

    // Save class, complete chapter 1, load menu with an updated loading screen
    public void End()
    {
        // Completion is saved before the loader starts, so the menu scene loads after it.
        ChapterOneSave.CompleteChapterOne();
        loader.chapterTitle = "CHAPTER ONE COMPLETE";
        loader.levelName = "CHAPTER TWO UNLOCKED";
        loader.sceneToLoad = "MenuScene";
        // End requires Start to have found the loader. false leaves player controls disabled after
        // the screen closes.
        loader.Load(false);
    }
}
