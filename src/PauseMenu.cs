/*
 * Pauses and resumes play on Escape by setting Time.timeScale to 0 or 1, hiding the other UILayer
 * objects, showing the pause panel and unlocking the cursor while paused. Start must run before
 * the other methods, since it finds the UI objects by name and tag that they use. Inside the pause
 * panel, coroutines swap the controls and options panels by fading one CanvasGroup out before
 * fading the other in. Quitting passes the menu scene to the SceneLoader and restores the time
 * scale.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class to enable in engine pause menu functionalities
/// </summary>
public class PauseMenu : MonoBehaviour
{
    [Tooltip("The sound to play when the menu opens")]
    public AudioClip openSound;
    public GameObject controlsMenuGroup;
    public CanvasGroup controlsGroup;
    public GameObject optionsMenuGroup;
    public CanvasGroup optionsGroup;
    private List<GameObject> toDeactivate;
    private GameObject pauseMenu;
    private GameObject readableUI;
    private GameObject letterUI;
    private AudioSource audioSource;
    private SceneLoader loader;

    void Start()
    {
        List<GameObject> uiLayer = FindInactiveObject.MultiByTag("UILayer");
        // Create a list of ui elements to deactivate
        toDeactivate = uiLayer.Where(o => o.name != "PauseMenu" && o.name != "Readable").ToList();
        pauseMenu = FindInactiveObject.ByName("PauseMenu");
        readableUI = FindInactiveObject.ByName("Readable");
        letterUI = FindInactiveObject.ByName("WordMenu");
        GameObject go = GameObject.FindGameObjectWithTag("Player");
        audioSource = go.GetComponent<AudioSource>();
        GameObject scene_loader = GameObject.Find("LoadingScreenCanvas");

        if (scene_loader != null)
        {
            loader = scene_loader.GetComponent<SceneLoader>();
        }
        else
        {
            Debug.Log("Scene loader was not found. Likely the scene is being run in Unity Editor without going through the menu scene first.");
        }
    }

    /// <summary>
    /// Activates the menu
    /// </summary>
    void Update()
    {
        // Escape is ignored while the note or word menu is shown, so that closing those screens
        // with Escape doesn't also toggle pausing.
        if (Input.GetKeyDown(KeyCode.Escape) && !readableUI.activeSelf && !letterUI.activeSelf)
        {
            // Only a time scale of exactly 1 counts as running; any other value, such as the 0 set
            // by showPause, makes Escape unpause instead.
            if (Time.timeScale == 1f)
            {
                showPause();
            }
            else
            {

                hidePause();
            }
        }
    }

    /// <summary>
    /// Shows the pause menu
    /// </summary>
    public void showPause()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // open settings on the controls panel
        optionsMenuGroup.SetActive(false);
        optionsGroup.alpha = 0;
        controlsMenuGroup.SetActive(true);
        controlsGroup.alpha = 1;
        // hidePause and Resume turn back on only the object named CrossHair, so the other hidden
        // UILayer objects stay off after unpausing.
        foreach (var o in toDeactivate)
        {
            o.SetActive(false);
        }
        pauseMenu.SetActive(true);
        // Freezing scaled time is why fadeCanvas advances with unscaledDeltaTime; otherwise the
        // panel fades would never progress while paused.
        Time.timeScale = 0f;
        Sounds.PlaySound(openSound, audioSource);
    }

    /// <summary>
    /// Hides the pause menu
    /// </summary>
    public void hidePause()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        toDeactivate.Where(o => o.name == "CrossHair").FirstOrDefault().SetActive(true);
        pauseMenu.SetActive(false);
        Time.timeScale = 1f;
        Sounds.PlaySound(openSound, audioSource);
    }

    /// <summary>
    /// Exits pause menu via button press
    /// </summary>
    public void Resume()
    {
        // This does the same as hidePause, but plays no sound.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        toDeactivate.Where(o => o.name == "CrossHair").FirstOrDefault().SetActive(true);
        pauseMenu.SetActive(false);
        Time.timeScale = 1f;
    }
    public void QuitApplication()
    {
        loader.chapterTitle = "RETURNING TO MENU";
        loader.levelName = "";
        loader.sceneToLoad = "MenuScene";
        loader.Load(false);
        // The time scale is global and carries across scene loads, so it is reset here to avoid
        // starting the menu frozen.
        Time.timeScale = 1f;
    }

    /// <summary>
    /// starts showing options
    /// </summary>
    public void RunShowOptions()
    {
        StartCoroutine(ShowOptions());
    }

    /// <summary>
    /// starts showing controls
    /// </summary>
    public void RunShowControls()
    {
        StartCoroutine(ShowControls());
    }

    /// <summary>
    /// Changes Settings Panel from Controls panel to Options panel
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowOptions()
    {
        // fade controls out and options in
        if (controlsMenuGroup.activeSelf)
        {
            // When the panel is already fully transparent, the 0.5 second fade is skipped and the
            // panel is switched off at once.
            if (controlsGroup.alpha != 0f)
            {
                yield return fadeCanvas(0f, 0.5f, controlsGroup);
            }
            controlsMenuGroup.SetActive(false);
        }
        if (!optionsMenuGroup.activeSelf)
        {
            // The panel is activated before the fade-in starts so that the alpha change can be
            // seen.
            optionsMenuGroup.SetActive(true);
            if (optionsGroup.alpha != 1f)
            {
                yield return fadeCanvas(1f, 0.5f, optionsGroup);
            }
        }
    }

    /// <summary>
    /// changes settings panel options panel to controls panel
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowControls()
    {
        // fade options out and controls in
        if (optionsMenuGroup.activeSelf)
        {
            if (optionsGroup.alpha != 0f)
            {
                yield return fadeCanvas(0f, 0.5f, optionsGroup);
            }
            optionsMenuGroup.SetActive(false);
        }
        if (!controlsMenuGroup.activeSelf)
        {
            controlsMenuGroup.SetActive(true);
            if (controlsGroup.alpha != 1f)
            {
                yield return fadeCanvas(1f, 0.5f, controlsGroup);
            }
        }
    }

    /// <summary>
    /// The alpha is interpolated from its current value to the target over the given duration in
    /// real time. For example, fading from 1 to 0 over 0.5 seconds gives an alpha of 0.5 at 0.25
    /// seconds. The loop stops before the fraction reaches 1, so the final line sets the exact
    /// target.
    /// </summary>
    private IEnumerator fadeCanvas(float targetValue, float duration, CanvasGroup group)
    {
        float startValue = group.alpha;
        float time = 0;

        while (time < duration)
        {
            group.alpha = Mathf.Lerp(startValue, targetValue, time / duration);
            time += Time.unscaledDeltaTime;
            yield return null;
        }
        group.alpha = targetValue;
    }
}
