using Michsky.UI.Dark;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serves as the controller for the inventory menu
/// </summary>
public class InventoryMenu : MonoBehaviour
{
    [Tooltip("The sound to play when opening the menu")]
    public AudioClip sound;
    [Tooltip("The currently active inventory item")]
    public InventoryItem activeInventoryItem;
    [Tooltip("The currently active note")]
    public Note activeNote;
    [Tooltip("The prefab for the list buttons")]
    public GameObject buttonPrefab;

    // Gameobjects required for access
    private List<GameObject> toDeactivate;
    private GameObject inventoryMenu;
    private GameObject pauseMenu;
    private GameObject readableUI;
    private GameObject player;
    private GameObject viewPort;
    private TextMeshProUGUI textArea, itemNameArea, itemDescArea;
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        // These objects are inactive so we use 'FindInactiveObject.cs' to retrieve the components
        List<GameObject> UILayers = FindInactiveObject.MultiByTag("UILayer");
        // The menu's own layer, the pause menu, the reader and the interact prompt are left out so
        // that opening this menu never hides them and they never count as another open menu.
        toDeactivate = UILayers.Where(o => o.name != "InventoryMenu" && o.name != "PauseMenu" && o.name != "Readable" && o.name != "InteractText").ToList();
        inventoryMenu = FindInactiveObject.ByName("InventoryMenu");
        pauseMenu = FindInactiveObject.ByName("PauseMenu");
        readableUI = FindInactiveObject.ByName("Readable");
        viewPort = FindInactiveObject.ByName("InvContent");
        textArea = FindInactiveObject.TMPROByName("InvMenuHeader");
        itemNameArea = FindInactiveObject.TMPROByName("ItemNameArea");
        itemDescArea = FindInactiveObject.TMPROByName("ItemDescArea");

        player = GameObject.FindGameObjectWithTag("Player");
        audioSource = player.GetComponent<AudioSource>();

        textArea.text = "---";
        ClearActiveItems();
    }

    // Update is called once per frame
    void Update()
    {
        if (!pauseMenu.activeSelf && !readableUI.activeSelf)
        {
            // Main activation key
            if (Input.GetKeyDown(KeyCode.I))
            {
                // A time scale of 1 is taken to mean no menu is open; any other value means some
                // menu has paused play, and this one only closes if every other layer is inactive.
                if (Time.timeScale == 1) showInv();                 // No menu open, show the inventory menu
                else if (!CheckForOtherMenu()) hideInv();           // No other menu open, hide this menu

            }
            else if (Input.GetKeyDown(KeyCode.Escape) && inventoryMenu.activeSelf)
            {
                hideInv();
            }
        }
    }

    /// <summary>
    /// Returns true if the pause menu or any layer in toDeactivate is active; this menu's own layer
    /// is not in that list, so it never counts itself.
    /// </summary>
    bool CheckForOtherMenu()
    {
        // If another menu is open but this isn't, return
        if (pauseMenu.activeSelf) return true;

        foreach (GameObject menu in toDeactivate)
        {
            if (menu.activeSelf)
                return true;
        }
        return false;
    }

    // Open the inventory menu UI
    // NOTE: Needs to deactivate all other UIs
    void showInv()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // Deactivate any other open UI
        foreach (GameObject menu in toDeactivate)
            menu.SetActive(false);

        inventoryMenu.SetActive(true);
        // The list is cleared and filled here and again in SwitchToInv only when the header was
        // not already "INVENTORY", so a reopen on the inventory tab rebuilds once.
        ClearViewport();
        PopulateItems();
        SwitchToInv();

        // Reset the list scrollbar to the top
        if(GameObject.FindGameObjectsWithTag("InvListScroll").Length != 0)
        {
            // A scrollbar value of 1 is the top; the tag lookup runs after the menu is activated
            // because inactive objects are not found by tag.
            GameObject.FindGameObjectWithTag("InvListScroll").GetComponent<Scrollbar>().value = 1;
        }

        // Time is paused last, so the opening steps above run at normal time scale.
        Time.timeScale = 0;
        Sounds.PlaySound(sound, audioSource);
    }

    // Close the inventory menu UI
    void hideInv()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // Reactivate the crosshair
        foreach (GameObject menu in toDeactivate)
            if (menu.name == "CrossHair") menu.SetActive(true);

        inventoryMenu.SetActive(false);
        Time.timeScale = 1;
        Sounds.PlaySound(sound, audioSource);
    }

    /// <summary>
    /// Switches the display to the inventory items
    /// </summary>
    public void SwitchToInv()
    {
        // The header text doubles as the current-tab marker; Start sets it to "---" so the first
        // open always builds the list.
        if (textArea.text != "INVENTORY")
        {
            textArea.text = "INVENTORY";
            ClearViewport();
            PopulateItems();
            ClearActiveItems();
        }
    }

    /// <summary>
    /// Switches the display to the notes
    /// </summary>
    public void SwitchToNotes()
    {
        if (textArea.text != "NOTES")
        {
            textArea.text = "NOTES";
            ClearViewport();
            PopulateNotes();
            ClearActiveItems();
        }
    }

    /// <summary>
    /// Clear the active inventory item and note and clear the detail text
    /// </summary>
    public void ClearActiveItems()
    {
        activeInventoryItem = null;
        activeNote = null;
        itemNameArea.text = "";
        itemDescArea.text = "";
    }

    /// <summary>
    /// Set the active inventory item to display
    /// </summary>
    /// <param name="itemId">The id of the item</param>
    public void SetActiveItem(int itemId)
    {
        List<InventoryItem> itemList = player.GetComponent<InventoryHandler>().inventory;
        // Find returns null when no item has this id, and the next line would then throw.
        activeInventoryItem = itemList.Find(i => i.id == itemId);
        itemNameArea.text = activeInventoryItem.displayName;
        itemDescArea.text = activeInventoryItem.description;

        // Reset the text scrollbar to the top
        if (GameObject.FindGameObjectsWithTag("InvTextScroll").Length != 0)
        {
            GameObject.FindGameObjectWithTag("InvTextScroll").GetComponent<Scrollbar>().value = 1;
        }
    }

    /// <summary>
    /// Set the active note to display
    /// </summary>
    /// <param name="noteId">The id of the note</param>
    public void SetActiveNote(int noteId)
    {
        List<Note> noteList = player.GetComponent<NoteHandler>().notes;
        activeNote = noteList.Find(n => n.id == noteId);
        itemNameArea.text = activeNote.displayName;
        itemDescArea.text = activeNote.bodyText.ToString();

        // Reset the text scrollbar to the top
        if (GameObject.FindGameObjectsWithTag("InvTextScroll").Length != 0)
        {
            GameObject.FindGameObjectWithTag("InvTextScroll").GetComponent<Scrollbar>().value = 1;
        }
    }

    /// <summary>
    /// Clear the current inventory or notes viewport
    /// </summary>
    public void ClearViewport()
    {
        // The count is read once up front; Destroy takes effect at frame end, so the indices stay
        // valid through the loop.
        int childs = viewPort.transform.childCount;
        for (int i = 0; i < childs; i++)
        {
            Destroy(viewPort.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Populate the inventory viewport with buttons and set event-listeners
    /// </summary>
    public void PopulateItems()
    {
        GameObject currentButton;
        List<InventoryItem> itemList = player.GetComponent<InventoryHandler>().inventory;
        // Buttons are listed in ascending id order, not pickup order.
        List<InventoryItem> orderedList = itemList.OrderBy(i => i.id).ToList();

        foreach (InventoryItem item in orderedList)
        {
            // Setup prefab with listeners
            currentButton = Instantiate(buttonPrefab, viewPort.transform);
            UIElementSound sound = currentButton.GetComponent<UIElementSound>();
            Button button = currentButton.GetComponent<Button>();
            TextMeshProUGUI text = currentButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

            sound.audioSource = audioSource;
            // Each button captures its own item's id, and the item is looked up again on click, so
            // a removed item gives a null result there.
            button.onClick.AddListener(() => SetActiveItem(item.id));
            text.text = item.displayName;
        }
    }

    /// <summary>
    /// Populate the notes viewport with buttons and set event-listeners
    /// </summary>
    public void PopulateNotes()
    {
        GameObject currentButton;
        List<Note> noteList = player.GetComponent<NoteHandler>().notes;
        List<Note> orderedList = noteList.OrderBy(n => n.id).ToList();

        foreach (Note note in orderedList)
        {
            // Setup prefab with listeners
            currentButton = Instantiate(buttonPrefab, viewPort.transform);
            UIElementSound sound = currentButton.GetComponent<UIElementSound>();
            Button button = currentButton.GetComponent<Button>();
            TextMeshProUGUI text = currentButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

            sound.audioSource = audioSource;
            button.onClick.AddListener(() => SetActiveNote(note.id));
            text.text = note.displayName;
        }
    }
}
