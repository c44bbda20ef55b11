using System.Collections;
using UnityEngine;

public class StartChapterOne : MonoBehaviour
{
    // Opening cutscene of fading text
    public OpeningCutscene cutscene;
    public CanvasGroup cutsceneCanvas;


    // Chapter is automatically triggered on chapter load
    private void Start()
    {
        StartCoroutine(Begin());
    }

    // Coroutine that plays the opening cutscene and then hands control to the player
    public IEnumerator Begin()
    {
        // Disables player movement at the beginning
        SetPlayerEnabled(false);

        // Freezing time leaves only unscaled waits and fades to drive this coroutine.
        Time.timeScale = 0;

        // Checks if the loading screen exists, and if it does, blocks until it closes
        GameObject loadCanvas = FindInactiveObject.ByName("LoadingScreenCanvas");
        // ByName also finds the canvas while it is inactive. Child 0 is the loading screen that
        // SceneLoader toggles.
        if (loadCanvas != null)
        {
            loadCanvas = loadCanvas.transform.GetChild(0).gameObject;
            // Polls in real time every 0.1 seconds, since scaled waits would never finish with
            // timeScale at 0.
            while (loadCanvas.activeSelf)
                yield return new WaitForSecondsRealtime(0.1f);
        }

        // Plays the opening cutscene on load
        yield return cutscene.PlayOpeningCutscene();


        // Fades cutscene text and loads UI
        yield return FadeCutsceneCanvas(0.0f, 1.0f);
        // Controls come back only after the canvas has fully faded out.
        SetPlayerEnabled(true);
        Time.timeScale = 1;

    }


    // Local function that fades the cutscene canvas
    private IEnumerator FadeCutsceneCanvas(float targetValue, float duration)
    {
        float startValue = cutsceneCanvas.alpha;
        float time = 0;

        while (time < duration)
        {
            cutsceneCanvas.alpha = Mathf.Lerp(startValue, targetValue, time / duration);
            // Unscaled time is required because timeScale is still 0 during this fade.
            time += Time.unscaledDeltaTime;
            yield return null;
        }
        cutsceneCanvas.alpha = targetValue;
    }


    // Local function that toggles whether the player can move
    public void SetPlayerEnabled(bool toSet)
    {
        // Requires Player- and CanvasUI-tagged objects with all six components; a missing one
        // throws.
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
