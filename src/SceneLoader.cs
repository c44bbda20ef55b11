using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class SceneLoader : MonoBehaviour
{
    [Tooltip("The scene to load")]
    public string sceneToLoad;
    [Tooltip("The chapter title to use on the loading screen")]
    public string chapterTitle;
    [Tooltip("The level name to use on the loading screen")]
    public string levelName;

    // The loading screen and its canvas group
    private GameObject loadingScreen;
    private CanvasGroup canvasGroup;

    // UI elements in the loading screen
    private Slider progressBar;
    private TextMeshProUGUI chapterTitleArea;
    private TextMeshProUGUI levelNameArea;

    // On start, sets up references components and clears duplicate loaders
    public void Start()
    {
        // Retrieves game components
        loadingScreen = gameObject.transform.GetChild(0).gameObject;
        canvasGroup = loadingScreen.GetComponent<CanvasGroup>();

        // Relies on fixed child order: screen at child 0, display at child 1, title at 0, level
        // name at 2, progress bar at 7.
        Transform loadingDisplay = loadingScreen.transform.GetChild(1);
        progressBar = loadingDisplay.GetChild(7).gameObject.GetComponent<Slider>();
        chapterTitleArea = loadingDisplay.GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();
        levelNameArea = loadingDisplay.GetChild(2).gameObject.GetComponent<TextMeshProUGUI>();

        // When a loader already survives from an earlier scene, this copy destroys itself. Only
        // one persists across loads.
        if (GameObject.FindGameObjectsWithTag("LoadingScreen").Length > 1)
            Destroy(gameObject);
        else
            DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Title and level name must be set before calling this, since they are copied here.
    /// </summary>
    public void Load(bool enablePlayer)
    {
        // Frees the mouse
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        // Sets chapter title and level name
        chapterTitleArea.text = chapterTitle;
        levelNameArea.text = levelName;

        StartCoroutine(StartLoad(enablePlayer));
    }

    // Opens the loading screen, loads the next scene in the background, and closes the loading screen
    // Also toggles whether the player can move
    private IEnumerator StartLoad(bool enablePlayer)
    {
        loadingScreen.SetActive(true);
        // Waiting for the fade-in stops the scene swap from happening while the old scene is still
        // visible.
        yield return StartCoroutine(FadeLoadingScreen(1.0f, 0.5f, enablePlayer)); // Opens the loading screen

        // The progress bar and closing fade depend on this coroutine's object surviving the load,
        // which DontDestroyOnLoad provides.
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneToLoad);
        while (!operation.isDone)
        {
            // Scene loading reports progress only up to 0.9 until activation. Dividing maps that
            // to a full bar, e.g. 0.45 becomes 0.5.
            progressBar.value = Mathf.Clamp01(operation.progress / 0.9f);
            yield return null;
        }

        // This second fade runs after the load, so its player checks apply to the new scene.
        yield return StartCoroutine(FadeLoadingScreen(0.0f, 0.5f, enablePlayer)); // Closes the loading screen

        loadingScreen.SetActive(false);
    }

    // Fades the loading screen over some time
    // If enablePlayer is true, then the player can move afterwards. If false, the player stays disabled
    // If there is NOT exactly one player present in the scene, then this also cannot enable the player
    private IEnumerator FadeLoadingScreen(float targetValue, float duration, bool enablePlayer)
    {
        float startValue = canvasGroup.alpha;
        float time = 0;

        // Controls are disabled at the start of every fade, but only when exactly one Player and
        // one CanvasUI exist.
        if(GameObject.FindGameObjectsWithTag("Player").Length == 1 && GameObject.FindGameObjectsWithTag("CanvasUI").Length == 1)
            SetPlayerEnabled(false);

        while (time < duration)
        {
            canvasGroup.alpha = Mathf.Lerp(startValue, targetValue, time / duration);
            // Unscaled time keeps the fade running while a cutscene has timeScale at 0.
            time += Time.unscaledDeltaTime;
            yield return null;
        }

        canvasGroup.alpha = targetValue;

        // Re-enabling happens only after the fade completes, and only when the caller asked for
        // it.
        if (enablePlayer && GameObject.FindGameObjectsWithTag("Player").Length == 1 && GameObject.FindGameObjectsWithTag("CanvasUI").Length == 1)
            SetPlayerEnabled(true);

    }

    // Functions that toggle whether the player can move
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
