/*
 * Drives the HUD and menus of a freshly built Game, checking popups, handler bookkeeping, the
 * inventory, objective, map and pause menus, and the settings panel. Every test starts from
 * MenuScene.BuildLoader, a new Game and one frame. Menus are opened with Key, which presses a key
 * and runs one frame so the press is read. Results are read back by child name through Text and
 * List, alongside Time.timeScale and the cursor lock.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HudTests : HostTest
{
    private readonly Game game;

    /// <summary>
    /// The loader scene is built first; the pause test later expects quitting to make "MenuScene"
    /// the active scene.
    /// </summary>
    public HudTests()
    {
        MenuScene.BuildLoader();
        game = new Game();
        // One frame lets the new components run their first update before any test step; the map
        // header is already filled by then.
        UnityHost.Frame();
    }

    /// <summary>
    /// Finds a direct child by name and throws if it is absent, so a renamed layer child fails
    /// loudly.
    /// </summary>
    private static string Text(GameObject layer, string name) => layer.transform.Find(name).GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// Texts come in hierarchy order, which is the order the menu created its buttons.
    /// </summary>
    private static string[] List(GameObject layer, string content) =>
        layer.transform.Find(content).GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text).ToArray();

    private static void Key(KeyCode key)
    {
        UnityHost.Press(key);
        UnityHost.Frame();
    }

    /// <summary>
    /// A new item spawns one popup; one frame in its alpha is partway up, by 3.2 s it is fully
    /// shown, and 0.5 s later it is destroyed.
    /// </summary>
    [Fact]
    public void ItemAndNotePopupsFadeStayAndGo()
    {
        InventoryItem key = Game.Item(3, "Key");
        Assert.True(game.inventory.AddInventoryItem(key));
        GameObject popup = game.notifContent.transform.GetChild(0).gameObject;
        Assert.Equal("New Item: Key", popup.GetComponentInChildren<TextMeshProUGUI>().text);
        UnityHost.Frame();
        Assert.InRange(popup.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
        UnityHost.Run(3.2f);
        Assert.Equal(1f, popup.GetComponent<CanvasGroup>().alpha);
        UnityHost.Run(0.5f);
        // Unity's bool conversion makes a destroyed object false, which is how removal of the
        // popup is checked.
        Assert.False(popup);
        Assert.Equal(0, game.notifContent.transform.childCount);

        // Adding a duplicate, removing an unknown item and adding the same note twice all return
        // false and spawn no popup, so only the note popup is left.
        Assert.False(game.inventory.AddInventoryItem(key));
        Assert.False(game.inventory.RemoveInventoryItem(Game.Item(4)));
        Assert.Same(key, game.inventory.ReturnInventoryItem(3));
        Note note = Game.Paper(1, "Letter");
        Assert.True(game.notes.AddNote(note));
        Assert.False(game.notes.AddNote(note));
        Assert.False(game.notes.RemoveNote(Game.Paper(2)));
        Assert.Same(note, game.notes.ReturnNote(1));
        Assert.Equal(new[] { "New Note: Letter" }, game.Popups());
    }

    [Fact]
    public void ObjectivesAddRemoveSelectAndHint()
    {
        // The goal starts completed with an old hint; AddObjective must reset both, and hint
        // updates fail before any objective is added and selected.
        Objective goal = Game.Goal(1, "Escape");
        (goal.completed, goal.hints) = (true, new System.Collections.Generic.List<string> { "old" });
        Assert.False(game.objectives.UpdateObjectiveHints("Look around"));
        Assert.True(game.objectives.AddObjective(goal));
        Assert.False(goal.completed || goal.hints.Any());
        Assert.False(game.objectives.AddObjective(goal));
        Assert.True(game.objectives.SelectObjective(goal));
        // Selecting the already selected goal, or one that was never added, returns false.
        Assert.False(game.objectives.SelectObjective(goal));
        Assert.False(game.objectives.SelectObjective(Game.Goal(2)));
        Assert.True(game.objectives.UpdateObjectiveHints("Look around"));
        // The same hint twice is refused the second time.
        Assert.False(game.objectives.UpdateObjectiveHints("Look around"));
        // Removing marks the goal completed and clears its hints but keeps it in the list, giving
        // the third popup "Completed: Escape".
        Assert.True(game.objectives.RemoveObjective(goal));
        Assert.True(goal.completed);
        Assert.Empty(goal.hints);
        Assert.Contains(goal, game.objectives.objectives);
        Assert.False(game.objectives.RemoveObjective(Game.Goal(2)));
        Assert.False(game.objectives.CompleteObjective(Game.Goal(2)));
        Assert.Same(goal, game.objectives.ReturnObjective(1));
        Assert.Equal(new[] { "New Objective: Escape", "Updated: Escape", "Completed: Escape" }, game.Popups());
    }

    [Fact]
    public void InventoryMenuListsItemsAndNotesAndShowsTheChosenOne()
    {
        // Lamp (id 5) is added before Key (id 2), yet the menu lists Key first, since both its id
        // and its name come first.
        game.inventory.inventory.AddRange(new[] { Game.Item(5, "Lamp"), Game.Item(2, "Key") });
        game.notes.notes.Add(Game.Paper(1, "Letter"));
        Key(KeyCode.I);
        Assert.True(game.inventoryLayer.activeSelf);
        Assert.False(game.crossHair.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("INVENTORY", Text(game.inventoryLayer, "InvMenuHeader"));
        Assert.Equal(new[] { "Key", "Lamp" }, List(game.inventoryLayer, "InvContent"));
        // Child 1 is the Lamp button, so its name and description fill the detail areas.
        game.inventoryLayer.transform.Find("InvContent").GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(("Lamp", "Lamp description"), (Text(game.inventoryLayer, "ItemNameArea"), Text(game.inventoryLayer, "ItemDescArea")));

        game.inventoryMenu.SwitchToNotes();
        // The list is rebuilt only after a frame passes following SwitchToNotes.
        UnityHost.Frame();
        Assert.Equal(new[] { "Letter" }, List(game.inventoryLayer, "InvContent"));
        game.inventoryLayer.transform.Find("InvContent").GetChild(0).GetComponent<Button>().onClick.Invoke();
        // A note's body text is shown in the item description area.
        Assert.Equal("Letter body", Text(game.inventoryLayer, "ItemDescArea"));
        // Closing must restore the crosshair, time scale 1 and a locked cursor.
        Key(KeyCode.I);
        Assert.False(game.inventoryLayer.activeSelf);
        Assert.True(game.crossHair.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void ObjectiveMenuListsOpenThenCompletedWithHints()
    {
        Objective open = Game.Goal(4, "Find a way out");
        open.hints.AddRange(new[] { "Try the cellar", "Look for a key" });
        Objective done = Game.Goal(1, "Wake up");
        done.completed = true;
        // Done is added first, but the menu lists open objectives, then one divider, then
        // completed ones.
        game.objectives.objectives.AddRange(new[] { done, open });
        Key(KeyCode.O);
        Assert.True(game.objectiveLayer.activeSelf);
        Transform content = game.objectiveLayer.transform.Find("ObjContent");
        Assert.Equal(new[] { "ListButton(Clone)", "CompletedDivider(Clone)", "ListButton(Clone)" }, content.Cast<Transform>().Select(t => t.name));
        Assert.Equal(new[] { "Find a way out", "Wake up" }, List(game.objectiveLayer, "ObjContent"));
        content.GetChild(0).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("Find a way out", Text(game.objectiveLayer, "ObjNameArea"));
        Assert.Equal("Find a way out summary", Text(game.objectiveLayer, "ObjDescArea"));
        // Each hint is followed by "\n", so two hints end with a trailing newline.
        Assert.Equal("Try the cellar\nLook for a key\n", Text(game.objectiveLayer, "ObjHintsArea"));
        // Escape while the objective menu is open closes it without opening the pause layer.
        Key(KeyCode.Escape);
        Assert.False(game.objectiveLayer.activeSelf || game.pauseLayer.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
    }

    [Fact]
    public void MapMenuOpensOnDefaultFloorAndSwitchesFloors()
    {
        Assert.Equal("HOUSE", Text(game.mapLayer, "MapHeaderText"));
        Assert.Equal("First Floor", Text(game.mapLayer, "FloorText"));
        Assert.False(game.floors[0].activeSelf);
        // A floor button made at runtime: thisLayer is switched on and otherLayers off when it is
        // clicked.
        Button ground = Game.Child("GroundButton", game.mapLayer, typeof(Button), typeof(SwitchMapLayer)).GetComponent<Button>();
        (ground.GetComponent<SwitchMapLayer>().thisLayer, ground.GetComponent<SwitchMapLayer>().otherLayers) = (game.floors[0], new System.Collections.Generic.List<GameObject> { game.floors[1] });

        Key(KeyCode.M);
        Assert.True(game.mapLayer.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // One extra frame passes before the click.
        UnityHost.Frame();
        ground.onClick.Invoke();
        Assert.True(game.floors[0].activeSelf);
        Assert.False(game.floors[1].activeSelf);
        Assert.Equal("Ground Floor", Text(game.mapLayer, "FloorText"));
        Key(KeyCode.M);
        Assert.False(game.mapLayer.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PauseMenuPausesSwapsPanelsAndQuitsToMenu()
    {
        // The first Escape shows pause with Controls active and Options hidden, and stops time;
        // the second undoes all of it.
        Key(KeyCode.Escape);
        Assert.True(game.pauseLayer.activeSelf && game.pause.controlsMenuGroup.activeSelf);
        Assert.False(game.pause.optionsMenuGroup.activeSelf || game.crossHair.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Key(KeyCode.Escape);
        Assert.False(game.pauseLayer.activeSelf);
        Assert.True(game.crossHair.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        Key(KeyCode.Escape);
        // By 0.4 s the controls are still up; by 1.2 s they are gone and options are fully
        // visible.
        game.pause.RunShowOptions();
        UnityHost.Run(0.4f);
        Assert.True(game.pause.controlsMenuGroup.activeSelf);
        UnityHost.Run(0.8f);
        Assert.False(game.pause.controlsMenuGroup.activeSelf);
        Assert.Equal(1f, game.pause.optionsGroup.alpha);
        game.pause.Resume();
        Assert.Equal(1f, Time.timeScale);

        Key(KeyCode.Escape);
        // Quitting restores time scale 1 at once; the menu scene is active within 2 s.
        game.pause.QuitApplication();
        Assert.Equal(1f, Time.timeScale);
        UnityHost.Run(2f);
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsFillFromPrefsAndSaveChanges()
    {
        // volumes set before the settings write any pref are at the default 0.5
        AudioMixer mixer = new AudioMixer();
        Game.Child("Volumes", null, typeof(SetVolumes)).GetComponent<SetVolumes>().mixer = mixer;
        PlayerSettings settings = MenuScene.BuildSettings(Game.Child("Options", null));
        UnityHost.Frame();
        Assert.True(mixer.GetFloat("VoiceVol", out float voice));
        Assert.True(mixer.GetFloat("EffectsVol", out float effects));
        // These match 20·log10 of the slider value: 0.5 gives −6.02, and later 0.25 gives −12.04
        // and 0.1 gives −20.
        Assert.Equal((-6.02f, -6.02f), ((float)System.Math.Round(voice, 2), (float)System.Math.Round(effects, 2)));
        Assert.False(MenuScene.Control<Toggle>(settings, "TutorialToggle").isOn);
        Assert.Equal(0.5f, MenuScene.Control<Slider>(settings, "VoiceSlider").value);
        // The first build writes default prefs: resolution index 2 and look sensitivity 0.5.
        Assert.Equal((2, 0.5f), (PlayerPrefs.GetInt("resolution"), PlayerPrefs.GetFloat("lookSensitivity")));

        MenuScene.Control<Toggle>(settings, "TutorialToggle").isOn = true;
        MenuScene.Control<Toggle>(settings, "InvertYToggle").isOn = true;
        MenuScene.Control<Slider>(settings, "VoiceSlider").value = 0.25f;
        MenuScene.Control<Slider>(settings, "SensitivitySlider").value = 0.8f;
        MenuScene.Control<Slider>(settings, "SoundEffectSlider").value = 0.1f;
        // Changing the dropdown to index 1 resizes the screen at once, to 1366×768.
        MenuScene.Control<TMP_Dropdown>(settings, "ResolutionDropdown").value = 1;
        Assert.Equal((1366, 768), (Screen.width, Screen.height));

        // PlayerPrefs survive Reset, since the second build reads back every value set above.
        UnityHost.Reset();
        // Here the settings are built before the volumes object, and with the prefs already
        // written the mixer gets the saved 0.25 and 0.1.
        settings = MenuScene.BuildSettings(Game.Child("Options", null));
        mixer = new AudioMixer();
        Game.Child("Volumes", null, typeof(SetVolumes)).GetComponent<SetVolumes>().mixer = mixer;
        UnityHost.Frame();
        Assert.True(MenuScene.Control<Toggle>(settings, "InvertYToggle").isOn && MenuScene.Control<Toggle>(settings, "TutorialToggle").isOn);
        Assert.Equal(0.8f, MenuScene.Control<Slider>(settings, "SensitivitySlider").value);
        Assert.Equal(1, MenuScene.Control<TMP_Dropdown>(settings, "ResolutionDropdown").value);
        Assert.True(mixer.GetFloat("VoiceVol", out voice));
        Assert.True(mixer.GetFloat("EffectsVol", out effects));
        Assert.Equal((-12.04f, -20f), ((float)System.Math.Round(voice, 2), (float)System.Math.Round(effects, 2)));
    }
}
