/*
 * Drives a main menu that switches between a main button panel, a chapter-select panel and an
 * options panel, and unlocks chapter buttons from a save file. Start looks up the loading-screen
 * SceneLoader and the panels' CanvasGroups, then reads the binary save in the persistent data
 * folder and applies the stored resolution. If there is no save, it first writes a new one with
 * everything locked. The unlock flags from the save decide both whether the chapter two and three
 * buttons can be pressed and whether they play hover and click sounds. Panel changes run as
 * coroutines that fade CanvasGroup alpha over one second, and the chapter buttons hand a title,
 * level name and scene to the shared loader.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;
using System.IO;
using Michsky.UI.Dark;
using System.Runtime.Serialization.Formatters.Binary;

namespace Assets.Scripts.Common
{
    public class MainMenuScripts : MonoBehaviour
    {
        public GameObject mainButtonGroup;
        public GameObject chapterButtonGroup;
        public GameObject optionsMenuGroup;

        /// <summary>
        /// Found by object name in Start, and every chapter start method writes to it, so those
        /// methods must not run before Start.
        /// </summary>
        private SceneLoader loader;

        private CanvasGroup mainGroup;
        private CanvasGroup chapterGroup;
        private CanvasGroup optionsGroup;

        private Button chapterTwoButton;
        private Button chapterThreeButton;

        private bool ChapterTwoEnabled;
        private bool ChapterThreeEnabled;

        public void Start()
        {
            loader = GameObject.Find("LoadingScreenCanvas").GetComponent<SceneLoader>();
            mainGroup = mainButtonGroup.GetComponent<CanvasGroup>();
            chapterGroup = chapterButtonGroup.GetComponent<CanvasGroup>();
            optionsGroup = optionsMenuGroup.GetComponent<CanvasGroup>();

            // The chapter buttons are found as named children of the chapter panel and must be
            // assigned before TryLoadGame, which sets their interactable state and sounds.
            chapterTwoButton = chapterGroup.transform.Find("ChapterTwoButton").GetComponent<Button>();
            chapterThreeButton = chapterGroup.transform.Find("ChapterThreeButton").GetComponent<Button>();
            TryLoadGame();
            SetResolution(); // set resolution
        }

        public void SetResolution()
        {
            //set resolution to stored preferences
            int resolutionSetting;
            //if there is no preference
            if (!PlayerPrefs.HasKey("resolution"))
            {
                //set to 1280 x 720 by default
                PlayerPrefs.SetInt(Settings.resolution.ToString(), 2);
                resolutionSetting = 2;
                PlayerPrefs.Save();
            }
            else
            {
                resolutionSetting = PlayerPrefs.GetInt("resolution");
            }
            //set the actual resolution
            //1920x1080
            if (resolutionSetting == 0)
            {
                Screen.SetResolution(1920, 1080, true);
            }
            //1366x768
            else if (resolutionSetting == 1)
            {
                Screen.SetResolution(1366, 768, true);
            }
            //1280x720
            else if (resolutionSetting == 2)
            {
                Screen.SetResolution(1280, 720, true);
            }
        }

        public void TryLoadGame()
        {
            if (!File.Exists(Application.persistentDataPath + "/gamesave.save")) //Checks if there's a save file; if not, creates it.
            {
                CreateSaveGame();
            }

            LoadGame();
        }

        public void LoadGame()
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new SaveBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/gamesave.save", FileMode.Open);
            Save save = (Save)binaryFormatter.Deserialize(file);
            file.Close();

            // The flags are kept in fields because SetUISounds reads them after the buttons are
            // updated.
            ChapterTwoEnabled = save.ChapterTwoUnlocked;
            ChapterThreeEnabled = save.ChapterThreeUnlocked;

            chapterTwoButton.interactable = ChapterTwoEnabled;
            chapterThreeButton.interactable = ChapterThreeEnabled;
            SetUISounds();
        }

        public void CreateSaveGame()
        {
            Save save = new Save();
            // A new save starts with the later chapters locked and the credits not viewed, so on a
            // first run the chapter two and three buttons are disabled.
            save.ChapterTwoUnlocked = false;
            save.ChapterThreeUnlocked = false;
            save.CreditsViewed = false;

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + "/gamesave.save");
            binaryFormatter.Serialize(file, save);
            file.Close();
        }


        public void SetUISounds() //disables button sounds of inactive buttons
        {
            // Both buttons must carry a UIElementSound component. Hover and click sounds follow
            // the same flag as the button's interactable state.
            UIElementSound buttonTwoSound = chapterTwoButton.gameObject.GetComponent<UIElementSound>();
            UIElementSound ButtonThreeSound = chapterThreeButton.gameObject.GetComponent<UIElementSound>();

            buttonTwoSound.enableHoverSound = ChapterTwoEnabled;
            buttonTwoSound.enableClickSound = ChapterTwoEnabled;

            ButtonThreeSound.enableHoverSound = ChapterThreeEnabled;
            ButtonThreeSound.enableClickSound = ChapterThreeEnabled;
        }



        public void RunShowChapters()
        {
            // These void wrappers start the coroutines. Calling ShowChapters directly would only
            // create the iterator and would not run it.
            StartCoroutine(ShowChapters());
        }

        public void RunHideChapters()
        {
            StartCoroutine(HideChapters());
        }

        public void RunShowOptions()
        {
            StartCoroutine(ShowOptions());
        }

        public void RunHideOptions()
        {
            StartCoroutine(HideOptions());
        }

        public IEnumerator ShowChapters()
        {
            // The main panel fades to 0 before it is deactivated. The chapter panel then fades in
            // from whatever alpha it was left at, which is 0 after HideChapters.
            yield return fadeCanvas(0, 1, mainGroup);
            mainButtonGroup.SetActive(false);
            chapterButtonGroup.SetActive(true);
            yield return fadeCanvas(1, 1, chapterGroup);
        }

        public IEnumerator HideChapters()
        {
            yield return fadeCanvas(0, 1, chapterGroup);
            chapterButtonGroup.SetActive(false);
            mainButtonGroup.SetActive(true);
            yield return fadeCanvas(1, 1, mainGroup);
        }

        public IEnumerator ShowOptions()
        {
            // Skipped when the panel is already fully visible, so a repeated press does not
            // restart the fade.
            if (optionsGroup.alpha != 1f)
            {
                optionsMenuGroup.SetActive(true);
                yield return fadeCanvas(1, 1, optionsGroup);
            }
        }

        public IEnumerator HideOptions()
        {
            yield return fadeCanvas(0, 1, optionsGroup);
            // The panel is deactivated only after its alpha reaches 0, so the fade-out stays
            // visible.
            optionsMenuGroup.SetActive(false);
        }

        public void StartChapterOne() //start chapter one
        {
            loader.chapterTitle = "CHAPTER ONE";
            loader.levelName = "INTRA";
            loader.sceneToLoad = "Chapter_1";
            // Sets the title, level name and scene on the shared loader, then calls Load. Chapter
            // one passes false here, while the other chapters pass true.
            loader.Load(false); //start process to transition scenes
        }

        public void StartChapterTwo() //start chapter two
        {
            loader.chapterTitle = "CHAPTER TWO";
            loader.levelName = "INFRA";
            loader.sceneToLoad = "Chapter_2";
            loader.Load(true);
        }

        public void StartChapterThree() //start chapter three
        {
            loader.chapterTitle = "CHAPTER THREE";
            loader.levelName = "SUPRA";
            loader.sceneToLoad = "Chapter_3";
            loader.Load(true);
        }

        public void Quit()
        {
            // Application.Quit has no effect inside the Unity Editor.
            Application.Quit();
        }

        /// <summary>
        /// Lerps alpha from its current value toward the target once per frame using unscaled time,
        /// so it still runs when Time.timeScale is 0. For example, fading from 1 to 0 over 1 s
        /// gives an alpha of 0.75 after 0.25 s. On the last frame the fraction is below 1, so the
        /// final line sets the exact target. A duration of 0 skips the loop and sets the target at
        /// once.
        /// </summary>
        private IEnumerator fadeCanvas(float targetValue, float duration, CanvasGroup group)
        //fade canvas over a certain duration.
        {
            var startValue = group.alpha;
            var time = 0f;
            while (time < duration)
            {
                group.alpha = Mathf.Lerp(startValue, targetValue, time / duration);
                time += Time.unscaledDeltaTime;
                yield return null;
            }
            group.alpha = targetValue;
        }
    }
}
