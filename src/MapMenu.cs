using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Michsky.UI.Dark;
using System.Linq;

/// <summary>
/// Serves as the controller for the map menu
/// </summary>
public class MapMenu : MonoBehaviour
{
    [Tooltip("The title of this level's map")]
    public string mapTitle;
    [Tooltip("List of all map layers for this level")]
    public List<GameObject> mapLayers;
    [Tooltip("The default floor to open the map to")]
    public GameObject defaultFloor;
    [Tooltip("The sound to play when opening the menu")]
    public AudioClip openSound;

    // Gameobjects required for access
    private List<GameObject> toDeactivate;
    private GameObject mapMenu;
    private GameObject pauseMenu;
    private GameObject readableUI;
    private TextMeshProUGUI mapTitleArea, floorTitleArea;
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        // These objects are inactive so we use 'FindInactiveObject.cs' to retrieve the components
        List<GameObject> UILayers = FindInactiveObject.MultiByTag("UILayer");
        // The menu's own layer and the always-kept layers are left out so opening the map never
        // hides them.
        toDeactivate = UILayers.Where(o => o.name != "MapMenu" && o.name != "PauseMenu" && o.name != "Readable" && o.name != "InteractText").ToList();
        mapMenu = FindInactiveObject.ByName("MapMenu");
        pauseMenu = FindInactiveObject.ByName("PauseMenu");
        readableUI = FindInactiveObject.ByName("Readable");
        mapTitleArea = FindInactiveObject.TMPROByName("MapHeaderText");
        floorTitleArea = FindInactiveObject.TMPROByName("FloorText");

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        audioSource = player.GetComponent<AudioSource>();

        mapTitleArea.text = mapTitle;
        // The floor label is set from the default floor's object name, so that object must be
        // assigned and named for display.
        floorTitleArea.text = defaultFloor.name;

        // Open specified floor by default
        foreach (GameObject layer in mapLayers)
        {
            // Exactly one layer, the default floor, starts visible; if it is not in mapLayers all
            // layers are hidden.
            if (layer == defaultFloor)
            {
                layer.SetActive(true);
            }
            else
            {
                layer.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!pauseMenu.activeSelf && !readableUI.activeSelf)
        {
            // Main activation key
            if (Input.GetKeyDown(KeyCode.M))
            {
                // A time scale of 1 means no menu is open; otherwise the map only closes if no
                // other layer is active.
                if (Time.timeScale == 1) showMap();                 // No menu open, show the map menu
                else if (!CheckForOtherMenu()) hideMap();           // No other menu open, hide this menu

            }
            else if (Input.GetKeyDown(KeyCode.Escape) && mapMenu.activeSelf)
            {
                hideMap();
            }
        }
    }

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

    // Open the map menu UI
    // NOTE: Needs to deactivate all other UIs
    void showMap()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // Deactivate any other open UI
        foreach (GameObject menu in toDeactivate)
            menu.SetActive(false);

        mapMenu.SetActive(true);
        Time.timeScale = 0;
        Sounds.PlaySound(openSound, audioSource);
    }

    // Close the map menu UI
    void hideMap()
    {
        // Closing locks the cursor again for first-person control.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // Reactivate the crosshair
        foreach (GameObject menu in toDeactivate)
            if (menu.name == "CrossHair") menu.SetActive(true);

        mapMenu.SetActive(false);
        Time.timeScale = 1;
        Sounds.PlaySound(openSound, audioSource);
    }

}
