/*
 * Assembles the main-menu object tree in code. It makes a tagged loading-screen canvas holding a
 * SceneLoader and a hidden loading screen, a Menu object with MainMenuScripts and three
 * CanvasGroup children, and a PlayerSettings component on the options group. Build creates the
 * groups, hides the chapter and options groups, and only then hands all three groups to the menu's
 * fields. Control fills PlayerSettings' private control fields through reflection the first time
 * each one is asked for, so later reads get the same controls.
 */
using System;
using System.Reflection;
using Assets.Scripts.Common;
using Michsky.UI.Dark;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that MenuScene holds and that its scripts look up, as the scene file would.
/// </summary>
public class MenuScene
{
    public SceneLoader loader;
    public MainMenuScripts menu;
    public GameObject mainGroup;
    public GameObject chapterGroup;
    public GameObject optionsGroup;
    public Button chapterTwoButton;
    public Button chapterThreeButton;
    public PlayerSettings settings;

    public static MenuScene Build()
    {
        MenuScene scene = new MenuScene();
        scene.loader = BuildLoader();
        scene.menu = Child("Menu", null, typeof(MainMenuScripts)).GetComponent<MainMenuScripts>();
        scene.mainGroup = Child("MainButtonGroup", scene.menu.gameObject, typeof(CanvasGroup));
        scene.chapterGroup = Child("ChapterButtonGroup", scene.menu.gameObject, typeof(CanvasGroup));
        // The chapter buttons are children of the chapter group, so they are inactive in the
        // hierarchy while it is hidden; each one also carries a UIElementSound.
        scene.chapterTwoButton = Child("ChapterTwoButton", scene.chapterGroup, typeof(Button), typeof(UIElementSound)).GetComponent<Button>();
        scene.chapterThreeButton = Child("ChapterThreeButton", scene.chapterGroup, typeof(Button), typeof(UIElementSound)).GetComponent<Button>();
        scene.optionsGroup = Child("OptionsMenuGroup", scene.menu.gameObject, typeof(CanvasGroup));
        scene.settings = BuildSettings(scene.optionsGroup);
        // Only the main group starts visible: the chapter and options groups get alpha 0 and are
        // deactivated, while the main group keeps CanvasGroup's default alpha of 1.
        scene.chapterGroup.GetComponent<CanvasGroup>().alpha = 0;
        scene.chapterGroup.SetActive(false);
        scene.optionsGroup.GetComponent<CanvasGroup>().alpha = 0;
        scene.optionsGroup.SetActive(false);
        scene.menu.mainButtonGroup = scene.mainGroup;
        scene.menu.chapterButtonGroup = scene.chapterGroup;
        scene.menu.optionsMenuGroup = scene.optionsGroup;
        return scene;
    }

    /// <summary>
    /// The LoadingScreenCanvas: child 0 the loading screen, whose child 1 holds the chapter title (0), the level
    /// name (2) and the progress bar (7).
    /// </summary>
    public static SceneLoader BuildLoader()
    {
        GameObject canvas = Child("LoadingScreenCanvas", null, typeof(SceneLoader));
        canvas.tag = "LoadingScreen";
        GameObject screen = Child("LoadingScreen", canvas, typeof(CanvasGroup));
        Child("Background", screen);
        GameObject display = Child("LoadingDisplay", screen);
        // Background is added before LoadingDisplay, which makes LoadingDisplay child 1. The order
        // of this array gives ChapterTitle 0, LevelName 2 and ProgressBar 7, which Program reads
        // with GetChild, so inserting or reordering a name moves them.
        string[] names = { "ChapterTitle", "Divider", "LevelName", "Tip", "Spinner", "Logo", "ProgressLabel", "ProgressBar" };
        foreach (string name in names)
        {
            Child(name, display, name == "ProgressBar" ? typeof(Slider) : typeof(TextMeshProUGUI));
        }
        // Only the loading screen is hidden; the canvas holding the SceneLoader stays active.
        screen.GetComponent<CanvasGroup>().alpha = 0;
        screen.SetActive(false);
        return canvas.GetComponent<SceneLoader>();
    }

    /// <summary>
    /// PlayerSettings with its toggles, sliders and resolution dropdown, each control wired to its handler.
    /// </summary>
    public static PlayerSettings BuildSettings(GameObject parent)
    {
        PlayerSettings settings = parent.AddComponent<PlayerSettings>();
        Toggle tutorials = Control<Toggle>(settings, "TutorialToggle");
        Toggle invertY = Control<Toggle>(settings, "InvertYToggle");
        // The toggle listeners discard the new bool and call parameterless handlers; the
        // dropdown's listener discards the chosen index the same way.
        tutorials.onValueChanged.AddListener(_ => settings.ToggleShowTutorials());
        invertY.onValueChanged.AddListener(_ => settings.ToggleInvertYAxis());
        Control<Slider>(settings, "SoundEffectSlider").onValueChanged.AddListener(settings.SetSoundEffectVolume);
        Control<Slider>(settings, "VoiceSlider").onValueChanged.AddListener(settings.SetVoiceVolume);
        Control<Slider>(settings, "SensitivitySlider").onValueChanged.AddListener(settings.SetLookSensitivity);
        Control<TMP_Dropdown>(settings, "ResolutionDropdown").onValueChanged.AddListener(_ => settings.SetResolution());
        return settings;
    }

    /// <summary>
    /// Reads one of the settings' serialized controls.
    /// </summary>
    public static T Control<T>(PlayerSettings settings, string field) where T : Component
    {
        // Only non-public instance fields declared on PlayerSettings match; a name that matches
        // none leaves info null, and the next line then throws NullReferenceException.
        FieldInfo info = typeof(PlayerSettings).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
        // A control is created only while its field is empty, so repeated calls return the same
        // component rather than adding another child named after the field.
        if (info.GetValue(settings) == null)
        {
            info.SetValue(settings, Child(field, settings.gameObject, typeof(T)).GetComponent<T>());
        }
        return (T)info.GetValue(settings);
    }

    public static GameObject Child(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // A null parent passes null, which leaves the object at the root.
        go.transform.SetParent(parent?.transform);
        return go;
    }
}
