/*
 * Starts the game from a simple menu. Start finds the SceneLoader on LoadingScreenCanvas, and
 * StartGame sets the chapter-zero title, level and scene before calling Load.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Common
{ 
    public class MenuScripts : MonoBehaviour
    {
        private SceneLoader loader;

        public void Start()
        {
            loader = GameObject.Find("LoadingScreenCanvas").GetComponent<SceneLoader>();
        }
        public void StartGame()
        {
            loader.chapterTitle = "CHAPTER ZERO";
            loader.levelName = "ANTEA";
            loader.sceneToLoad = "DemoHouse";
            loader.Load(true);
        }

        public void Quit()
        {
            Application.Quit();
        }

    }
}
