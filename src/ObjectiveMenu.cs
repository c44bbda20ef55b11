using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using Michsky.UI.Dark;
using System.Linq;

/// <summary>
/// Serves as the controller for the objective menu
/// </summary>
class ObjectiveMenu : MonoBehaviour
{
    [Tooltip("The prefab of the list buttons")]
    public GameObject buttonPrefab;
    [Tooltip("The prefab of the completed divider")]
    public GameObject completedDivider;
    [Tooltip("The currently active objective")]
    public Objective activeObjective;
    [Tooltip("The sound to play when the menu opens")]
    public AudioClip sound;

    // Gameobjects required for access
    private List<GameObject> toDeactivate;
    private GameObject objectiveMenu;
    private GameObject pauseMenu;
    private GameObject readableUI;
    private GameObject player;
    private GameObject viewPort;
    private TextMeshProUGUI objNameArea, objDescArea, objHintArea;
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        // These objects are inactive so we use 'FindInactiveObject.cs' to retrieve the components
        List<GameObject> UILayers = FindInactiveObject.MultiByTag("UILayer");
        // The objective menu's own layer and the always-kept layers are left out so they are never
        // hidden or counted as another open menu.
        toDeactivate = UILayers.Where(o => o.name != "ObjectiveMenu" && o.name != "PauseMenu" && o.name != "Readable" && o.name != "InteractText").ToList();
        objectiveMenu = FindInactiveObject.ByName("ObjectiveMenu");
        pauseMenu = FindInactiveObject.ByName("PauseMenu");
        readableUI = FindInactiveObject.ByName("Readable");
        player = GameObject.FindGameObjectWithTag("Player");
        viewPort = FindInactiveObject.ByName("ObjContent");
        objNameArea = FindInactiveObject.TMPROByName("ObjNameArea");
        objDescArea = FindInactiveObject.TMPROByName("ObjDescArea");
        objHintArea = FindInactiveObject.TMPROByName("ObjHintsArea");
        audioSource = player.GetComponent<AudioSource>();

        ClearActiveObj();
    }

    // Update is called once per frame
    void Update()
    {
        if (!pauseMenu.activeSelf && !readableUI.activeSelf)
        {
            // Main activation key
            if (Input.GetKeyDown(KeyCode.O))
            {
                // A time scale of 1 means no menu is open; otherwise this menu only closes when no
                // other layer is active.
                if (Time.timeScale == 1) showObj();                 // No menu open, show the objective menu
                else if (!CheckForOtherMenu()) hideObj();           // No other menu open, hide this menu

            }
            else if (Input.GetKeyDown(KeyCode.Escape) && objectiveMenu.activeSelf)
            {
                hideObj();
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

    // Open the objective menu UI
    // NOTE: Needs to deactivate all other UIs
    void showObj()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // Deactivate any other open UI
        foreach (GameObject menu in toDeactivate)
            menu.SetActive(false);

        objectiveMenu.SetActive(true);
        // The detail area is cleared on every open, so no objective from an earlier visit stays
        // selected.
        ClearActiveObj();
        ClearViewPort();
        PopulateObjecitves();

        // Reset the list scrollbar to the top
        if (GameObject.FindGameObjectsWithTag("ObjListScroll").Length != 0)
        {
            GameObject.FindGameObjectWithTag("ObjListScroll").GetComponent<Scrollbar>().value = 1;
        }

        Time.timeScale = 0;
        Sounds.PlaySound(sound, audioSource);
    }

    // Close the objective menu UI
    void hideObj()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        // Reactivate the crosshair
        foreach (GameObject menu in toDeactivate)
            if (menu.name == "CrossHair") menu.SetActive(true);

        objectiveMenu.SetActive(false);
        Time.timeScale = 1;
        Sounds.PlaySound(sound, audioSource);
    }

    /// <summary>
    /// Clear the current objective and clear area
    /// </summary>
    public void ClearActiveObj()
    {
        activeObjective = null;
        objNameArea.text = "";
        objDescArea.text = "";
        objHintArea.text = "";
    }

    /// <summary>
    /// Set the active objective to display
    /// </summary>
    /// <param name="ObjId">The id of the objective</param>
    public void SetActiveObj(int ObjId)
    {
        // The hint area is appended to below, so it must be cleared first or hints from the last
        // objective would pile up.
        ClearActiveObj();
        List<Objective> ObjList = player.GetComponent<ObjectiveHandler>().objectives;
        activeObjective = ObjList.Find(i => i.id == ObjId);

        objNameArea.text = activeObjective.displayName;
        objDescArea.text = activeObjective.summary;

        // Every hint ends with a newline, so the text ends with a trailing blank line; with no
        // hints the area stays empty.
        foreach (string hint in activeObjective.hints)
        {
            objHintArea.text += hint;
            objHintArea.text += "\n";
        }
    }

    /// <summary>
    /// Clear the objectives viewport
    /// </summary>
    public void ClearViewPort()
    {
        // The count is read once; Destroy is deferred to frame end, so GetChild(i) stays valid for
        // each index.
        int childs = viewPort.transform.childCount;
        for (int i = 0; i < childs; i++)
        {
            Destroy(viewPort.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Populate the objective viewport with buttons and set event-listeners
    /// </summary>
    public void PopulateObjecitves()
    {
        GameObject currentButton;
        List<Objective> objList = player.GetComponent<ObjectiveHandler>().objectives;
        // Sorting by id first keeps both the open and the completed groups in id order.
        List<Objective> orderedList = objList.OrderBy(o => o.id).ToList();
        List<Objective> incompleteList = orderedList.Where(o => !o.completed).ToList();
        List<Objective> completeList = orderedList.Where(o => o.completed).ToList();

        foreach (Objective objective in incompleteList)
        {
            // Setup prefab with listeners
            currentButton = Instantiate(buttonPrefab, viewPort.transform);
            UIElementSound sound = currentButton.GetComponent<UIElementSound>();
            Button button = currentButton.GetComponent<Button>();
            TextMeshProUGUI text = currentButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

            sound.audioSource = audioSource;
            button.onClick.AddListener(() => SetActiveObj(objective.id));
            text.text = objective.displayName;
        }

        // The divider is only added when at least one objective is done, so a list with none
        // finished shows no divider.
        if (completeList.Any())
        {
            Instantiate(completedDivider, viewPort.transform);
            foreach (Objective objective in completeList)
            {
                // Setup prefab with listeners
                currentButton = Instantiate(buttonPrefab, viewPort.transform);
                UIElementSound sound = currentButton.GetComponent<UIElementSound>();
                Button button = currentButton.GetComponent<Button>();
                TextMeshProUGUI text = currentButton.transform.GetChild(0).GetComponent<TextMeshProUGUI>();

                sound.audioSource = audioSource;
                button.onClick.AddListener(() => SetActiveObj(objective.id));
                text.text = objective.displayName;
            }

        }
    }
}
