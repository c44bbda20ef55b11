/*
 * Builds a player, a main camera, a notification area and a menu canvas out of plain GameObjects,
 * so the tests can drive them with UnityHost frames and key presses. The constructor first makes
 * the player with its handlers and audio, then wires the camera and flashlight. It then registers
 * the popup, list-button and divider prefabs and fills CanvasUI with tagged layers, whose child
 * names the tests read back. Static helpers make usables, doors, clips and ScriptableObject
 * assets. Approach and Use move the player and press E, and Prompt and Popups read back what the
 * HUD shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.UIScripts;
using Michsky.UI.Dark;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what a chapter scene holds for the player and the menus: the Player with its handlers, the
/// main camera, NotifArea, and CanvasUI with its UILayer layers, text areas and list prefabs.
/// </summary>
internal class Game
{
    /// <summary>
    /// Root of the player; Approach and the trigger tests move this transform directly.
    /// </summary>
    public GameObject player;
    public PlayerController controller;
    public CameraController look;
    public InventoryHandler inventory;
    public ObjectiveHandler objectives;
    public NoteHandler notes;
    public Camera cam;
    public GameObject notifContent;
    public GameObject canvas;
    public GameObject interactText;
    public GameObject crossHair;
    public GameObject inventoryLayer;
    public GameObject objectiveLayer;
    public GameObject mapLayer;
    public GameObject pauseLayer;
    public GameObject readableLayer;
    public GameObject wordMenu;
    /// <summary>
    /// Two map floors: index 0 is "Ground Floor", index 1 is "First Floor", and index 1 becomes the
    /// map's default.
    /// </summary>
    public GameObject[] floors;
    public PauseMenu pause;
    public MapMenu map;
    public ObjectiveMenu objectiveMenu;
    public InventoryMenu inventoryMenu;

    public Game()
    {
        // All player components are added in this one call; their list and reference fields are
        // only assigned further down, so nothing here may rely on them before that.
        player = Child("Player", null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(PlayerController),
            typeof(CameraController), typeof(FlashlightController), typeof(InventoryHandler), typeof(ObjectiveHandler), typeof(NoteHandler));
        player.tag = "Player";
        // Height 1 matches Approach, which also places the player at y = 1.
        player.transform.position = new Vector3(0, 1, 0);
        Child("Voice", player, typeof(AudioSource));
        // Clip(600) gives 600 × 1000 = 600000 samples at 1000 Hz, a ten-minute ambience clip.
        Child("Ambience", player, typeof(AudioSource)).GetComponent<AudioSource>().clip = Clip(600);
        GameObject flashlight = Child("Flashlight", player, typeof(Light));
        // The light starts inactive and is handed to FlashlightController below, together with the
        // F key.
        flashlight.SetActive(false);
        controller = player.GetComponent<PlayerController>();
        controller.walkSpeed = 10;
        controller.walkSoundsLeft = new List<AudioClip> { Clip(0.2f) };
        controller.walkSoundsRight = new List<AudioClip> { Clip(0.2f) };
        // The camera is its own root object, not a child of the player; CameraController links the
        // two through the capsule collider and a 0.5 upward offset.
        cam = Child("MainCamera", null, typeof(Camera)).GetComponent<Camera>();
        cam.tag = "MainCamera";
        look = player.GetComponent<CameraController>();
        look.cam = cam;
        look.player = player.GetComponent<CapsuleCollider>();
        look.cameraOffset = new Vector3(0, 0.5f, 0);
        FlashlightController light = player.GetComponent<FlashlightController>();
        light.flashlight = flashlight;
        light.toggleKey = KeyCode.F;
        light.clickSound = Clip(0.1f);
        inventory = player.GetComponent<InventoryHandler>();
        // Each handler list starts empty; tests either call the Add methods or append to these
        // lists directly, which skips the popups.
        inventory.inventory = new List<InventoryItem>();
        objectives = player.GetComponent<ObjectiveHandler>();
        objectives.objectives = new List<Objective>();
        notes = player.GetComponent<NoteHandler>();
        notes.notes = new List<Note>();

        // Popups are spawned under NotifContent, which Popups() reads back.
        GameObject notifArea = Child("NotifArea", null, typeof(Notifications), typeof(AudioSource));
        notifArea.GetComponent<AudioSource>().clip = Clip(0.5f);
        notifContent = Child("NotifContent", notifArea);
        // Popup template, built as a root with alpha 0 and then registered as a prefab; HudTests
        // expects spawned copies to fade up from that alpha.
        GameObject popup = Child("Popup", null, typeof(CanvasGroup));
        Child("Text", popup, typeof(TextMeshProUGUI));
        popup.GetComponent<CanvasGroup>().alpha = 0;
        UnityHost.Prefab(popup);
        notifArea.GetComponent<Notifications>().popupPrefab = popup;

        canvas = Child("CanvasUI", null, typeof(PauseMenu), typeof(MapMenu), typeof(ObjectiveMenu), typeof(InventoryMenu));
        canvas.tag = "CanvasUI";
        // CrossHair is the only layer created active; every other layer stays hidden until
        // something opens it.
        crossHair = Layer("CrossHair", true);
        interactText = Layer("InteractText", false);
        // Child order matters: EIcon is child 0, Text child 1 and LockedIcon child 2, and the door
        // test checks children 0 and 2 by index.
        Child("EIcon", interactText);
        Child("Text", interactText, typeof(TextMeshProUGUI));
        Child("LockedIcon", interactText);
        inventoryLayer = Layer("InventoryMenu", false, "InvMenuHeader", "ItemNameArea", "ItemDescArea");
        Child("InvContent", inventoryLayer);
        objectiveLayer = Layer("ObjectiveMenu", false, "ObjNameArea", "ObjDescArea", "ObjHintsArea");
        Child("ObjContent", objectiveLayer);
        mapLayer = Layer("MapMenu", false, "MapHeaderText", "FloorText");
        // Both floors are plain children of the map layer, so SwitchMapLayer and MapTrigger can
        // toggle them by reference.
        floors = new[] { Child("Ground Floor", mapLayer), Child("First Floor", mapLayer) };
        pauseLayer = Layer("PauseMenu", false);
        readableLayer = Layer("Readable", false, "TitleTextArea", "NoteTextArea");
        wordMenu = Layer("WordMenu", false);
        GameObject letters = Child("Letters", wordMenu);
        // Each of the five selectors gets Up, Display and Down children in that order; Up calls
        // NextLetter and Down calls PreviousLetter on the same selector.
        foreach (string name in new[] { "FirstLetter", "SecondLetter", "ThirdLetter", "FourthLetter", "FifthLetter" })
        {
            GameObject letter = Child(name, letters, typeof(LetterSelector));
            Child("Up", letter, typeof(Button)).GetComponent<Button>().onClick.AddListener(letter.GetComponent<LetterSelector>().NextLetter);
            letter.GetComponent<LetterSelector>().display = Child("Display", letter, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            Child("Down", letter, typeof(Button)).GetComponent<Button>().onClick.AddListener(letter.GetComponent<LetterSelector>().PreviousLetter);
        }

        // One list-button prefab is shared by the objective and inventory menus; the divider
        // prefab goes only to the objective menu.
        GameObject button = Child("ListButton", null, typeof(Button), typeof(UIElementSound));
        Child("Text", button, typeof(TextMeshProUGUI));
        UnityHost.Prefab(button);
        GameObject divider = Child("CompletedDivider", null);
        UnityHost.Prefab(divider);

        pause = canvas.GetComponent<PauseMenu>();
        pause.openSound = Clip(0.2f);
        // Controls and Options are both children of the pause layer; the pause test checks that
        // the two swap through these groups.
        pause.controlsMenuGroup = Child("Controls", pauseLayer, typeof(CanvasGroup));
        pause.controlsGroup = pause.controlsMenuGroup.GetComponent<CanvasGroup>();
        pause.optionsMenuGroup = Child("Options", pauseLayer, typeof(CanvasGroup));
        pause.optionsGroup = pause.optionsMenuGroup.GetComponent<CanvasGroup>();
        map = canvas.GetComponent<MapMenu>();
        // This title is what MapHeaderText shows once the setup frame has run.
        map.mapTitle = "HOUSE";
        map.mapLayers = new List<GameObject>(floors);
        map.defaultFloor = floors[1];
        map.openSound = Clip(0.2f);
        objectiveMenu = canvas.GetComponent<ObjectiveMenu>();
        objectiveMenu.buttonPrefab = button;
        objectiveMenu.completedDivider = divider;
        objectiveMenu.sound = Clip(0.2f);
        inventoryMenu = canvas.GetComponent<InventoryMenu>();
        inventoryMenu.buttonPrefab = button;
        inventoryMenu.sound = Clip(0.2f);
    }

    /// <summary>
    /// A usable at the given place: a trigger box around it and a first child whose box the camera looks at.
    /// </summary>
    public static GameObject Usable(string name, Vector3 at, params Type[] components)
    {
        // The 4×4×4 trigger extends 2 units on every side of `at`, so a usable at z = 3 covers z 1
        // to 5, which takes in Approach's z = 1.5.
        GameObject usable = Child(name, null, typeof(BoxCollider));
        usable.transform.position = at;
        usable.GetComponent<BoxCollider>().isTrigger = true;
        usable.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        // The model sits 0.5 above `at`; with the player at y = 1 and the camera offset 0.5, the
        // camera at y 1.5 looks straight along z at it, 1.5 units away and well inside castRange
        // 5.
        Child("Model", usable, typeof(BoxCollider)).transform.position = at + new Vector3(0, 0.5f, 0);
        usable.AddComponent<UsableBase>().castRange = 5;
        usable.GetComponent<UsableBase>().interactEvent = new UnityEngine.Events.UnityEvent();
        foreach (Type type in components)
        {
            // Extra components are added after UsableBase and its event exist.
            usable.AddComponent(type);
        }
        return usable;
    }

    /// <summary>
    /// A door at the given place, used through its usable, with voices and a locked rattle.
    /// </summary>
    public static Door MakeDoor(Vector3 at)
    {
        GameObject doorObject = Usable("Door", at, typeof(Door), typeof(AudioSource));
        // The Animator goes on the Model child (index 0, made by Usable), so the door tests find
        // it with GetComponentInChildren.
        doorObject.transform.GetChild(0).gameObject.AddComponent<Animator>();
        doorObject.GetComponent<AudioSource>().clip = Clip(1);
        Door door = doorObject.GetComponent<Door>();
        door.lockedVoices = new List<AudioClip> { Clip(1) };
        door.unlockVoices = new List<AudioClip> { Clip(1) };
        doorObject.GetComponent<UsableBase>().interactText = "OPEN";
        // Pressing E reaches TryOpenDoor only through this listener on the usable's event.
        doorObject.GetComponent<UsableBase>().interactEvent.AddListener(door.TryOpenDoor);
        return door;
    }

    /// <summary>
    /// The prompt the player sees, or null while it is hidden.
    /// </summary>
    public string Prompt => interactText.activeSelf ? interactText.GetComponentInChildren<TextMeshProUGUI>().text : null;

    /// <summary>
    /// Moves the player into the trigger of a usable built at (x, 1, 3), looking at its model.
    /// </summary>
    public void Approach(float x = 0)
    {
        // z = 1.5 puts the player 1.5 units short of a usable at z = 3, inside its trigger; one
        // frame lets triggers and the look check update.
        player.transform.position = new Vector3(x, 1, 1.5f);
        UnityHost.Frame();
    }

    /// <summary>
    /// Presses E, then lets the prompt catch up.
    /// </summary>
    public void Use(float? x = null)
    {
        // With no x the player stays where it is and only the key is pressed.
        if (x != null)
        {
            Approach(x.Value);
        }
        UnityHost.Press(KeyCode.E);
        // Two frames pass after the press, so that what the event changes shows up in Prompt.
        UnityHost.Frame();
        UnityHost.Frame();
    }

    /// <summary>
    /// Returns every popup text, in hierarchy order, including popups that are still fading in or
    /// out.
    /// </summary>
    public string[] Popups() => notifContent.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text).ToArray();

    /// <summary>
    /// Mono clip at 1000 Hz, seconds × 1000 samples, truncated: 0.2 gives 200 samples.
    /// </summary>
    public static AudioClip Clip(float seconds) => AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false);

    public static GameObject Child(string name, GameObject parent, params Type[] components) => MenuScene.Child(name, parent, components);

    public static InventoryItem Item(int id, string name = "Item") => Asset<InventoryItem>(id, name, i => i.description = name + " description");

    public static Objective Goal(int id, string name = "Goal") => Asset<Objective>(id, name, o => { o.summary = name + " summary"; o.hints = new List<string>(); });

    public static Note Paper(int id, string name = "Note") => Asset<Note>(id, name, n => n.bodyText = new TextAsset(name + " body"));

    /// <summary>
    /// Gives each unset text and canvas group field of a cutscene its own transparent child.
    /// </summary>
    public static void Fill(MonoBehaviour cutscene)
    {
        // GetFields() yields only public fields; fields of other types are skipped, and a matched
        // field gets a new child object whatever it held before.
        foreach (FieldInfo field in cutscene.GetType().GetFields())
        {
            if (field.FieldType == typeof(TextMeshProUGUI))
            {
                TextMeshProUGUI text = Child(field.Name, cutscene.gameObject, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                // Text and groups start fully transparent, so the cutscene's own fades start from
                // zero alpha.
                text.color = new Color(1, 1, 1, 0);
                field.SetValue(cutscene, text);
            }
            else if (field.FieldType == typeof(CanvasGroup))
            {
                CanvasGroup group = Child(field.Name, cutscene.gameObject, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
                group.alpha = 0;
                field.SetValue(cutscene, group);
            }
        }
    }

    /// <summary>
    /// Sets the public fields "id" and "displayName" by reflection, so T must declare both; the
    /// fill callback runs last and can overwrite anything set before it.
    /// </summary>
    private static T Asset<T>(int id, string name, Action<T> fill) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        typeof(T).GetField("id").SetValue(asset, id);
        typeof(T).GetField("displayName").SetValue(asset, name);
        fill(asset);
        return asset;
    }

    /// <summary>
    /// Text children are created before SetActive, so a hidden layer still holds its named text
    /// areas for menus to find.
    /// </summary>
    private GameObject Layer(string name, bool active, params string[] texts)
    {
        GameObject layer = Child(name, canvas);
        layer.tag = "UILayer";
        foreach (string text in texts)
        {
            Child(text, layer, typeof(TextMeshProUGUI));
        }
        layer.SetActive(active);
        return layer;
    }
}
