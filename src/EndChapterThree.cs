using UnityEngine;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class EndChapterThree : MonoBehaviour
{
    // Scene loader for return to start
    private SceneLoader loader;

    // Closing cutscene
    public ClosingCutscene cutscene;
    public CanvasGroup cutsceneCanvas;

    // AUDIO
    private AudioSource endMusic;
    private AudioSource playerAmbience;

    public void Start()
    {
        GameObject loadingScreen = GameObject.Find("LoadingScreenCanvas");
        if (loadingScreen != null)
        {
            loader = loadingScreen.GetComponent<SceneLoader>();
        }

        endMusic = gameObject.GetComponent<AudioSource>();

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        playerAmbience = player.transform.Find("Ambience").GetComponent<AudioSource>();
    }

    public void End()
    {
        StartCoroutine(ProcessEnd());
    }

    public IEnumerator ProcessEnd()
    {
        SetPlayerEnabled(false);
        // With timeScale at 0, deltaTime is 0. Every timed step below must use unscaled time.
        Time.timeScale = 0;

        // Fades the cutscene canvas in over 0.5 seconds before the save file is touched.
        yield return FadeCutsceneCanvas(1.0f, 0.5f);

        // Retrieves the save file to register that the player has seen the credits
        BinaryFormatter bf = new BinaryFormatter();
        // The save file must already exist; FileMode.Open throws if it does not.
        bf.Binder = new SaveBinder();
        using FileStream file = File.Open(Application.persistentDataPath + "/gamesave.save", FileMode.Open);
        Save save = (Save)bf.Deserialize(file);

        // For writing to file
        bool writeToFile = false;
        // writeToFile is true only the first time this runs for a save. It later decides whether
        // the credits play.
        if (!save.CreditsViewed)
        {
            save.CreditsViewed = true;
            writeToFile = true;
        }

        if (writeToFile)
        {
            // Truncating before writing stops bytes of the old content from trailing the new data.
            // Because the position is past the new length, it also moves back to zero.
            file.SetLength(0);
            bf.Serialize(file, save);
        }
        file.Close();

        // Stops the player's ambience
        playerAmbience.Stop();

        // Plays the music and waits until after the cutscene is done
        endMusic.Play();
        // Time stays frozen and the music plays until the whole cutscene, credits included, has
        // finished.
        yield return cutscene.PlayClosingCutscene(writeToFile);
        // Restores normal time before the menu load.
        Time.timeScale = 1;
        endMusic.Stop();

        LoadMenu();
    }

    public void LoadMenu() {
        loader.chapterTitle = "CHAPTER THREE COMPLETE";
        loader.levelName = "";
        loader.sceneToLoad = "MenuScene";
        loader.Load(false);
    }

    // Local functions that fade the cutscene text
    private IEnumerator FadeCutsceneCanvas(float targetValue, float duration)
    {
        // Example: with duration 0.5 and 0.25 seconds elapsed, alpha is halfway between start and
        // target. The final assignment sets the exact target.
        float startValue = cutsceneCanvas.alpha;
        float time = 0;

        while (time < duration)
        {
            cutsceneCanvas.alpha = Mathf.Lerp(startValue, targetValue, time / duration);
            // Unscaled time is needed because timeScale is 0 here; with scaled time the loop would
            // never end.
            time += Time.unscaledDeltaTime;
            yield return null;
        }
        cutsceneCanvas.alpha = targetValue;
    }

    // Local function that toggles whether the player can move (just because loader isn't active)
    public void SetPlayerEnabled(bool toSet)
    {
        // Requires exactly these components on the Player- and CanvasUI-tagged objects; a missing
        // one throws.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        GameObject canvasUI = GameObject.FindGameObjectWithTag("CanvasUI");

        player.GetComponent<PlayerController>().enabled = toSet;
        player.GetComponent<CameraController>().enabled = toSet;
        canvasUI.GetComponent<PauseMenu>().enabled = toSet;
        canvasUI.GetComponent<MapMenu>().enabled = toSet;
        canvasUI.GetComponent<ObjectiveMenu>().enabled = toSet;
        canvasUI.GetComponent<InventoryMenu>().enabled = toSet;
    }
}
