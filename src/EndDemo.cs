/*
 * Caches the loading-screen loader on start; End sends the player to the menu scene with fixed
 * loading-screen titles.
 */
using UnityEngine;

public class EndDemo : MonoBehaviour
{
    private SceneLoader loader;

    public void Start()
    {
        loader = GameObject.Find("LoadingScreenCanvas").GetComponent<SceneLoader>();
    }

    public void End() {
        loader.chapterTitle = "MAIN MENU";
        loader.levelName = "INITIUM";
        loader.sceneToLoad = "MenuScene";
        loader.Load(false);
    }
}
