/*
 * Drives one port of the cog puzzle. Using the port takes back a placed cog; otherwise, if the
 * player holds any cog (ids 6, 7 or 8, shown as the large, medium and small models), it pauses the
 * game and opens the shared CogUI menu. That menu calls SubmitPlacement, which moves the chosen
 * cog from the inventory into the port, shows its model and resumes play. CogMaster and
 * LeverController compare contains with shouldContain; the solved check runs from the lever's
 * success path.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PortController : MonoBehaviour
{
    public InventoryItem shouldContain;
    /// <summary>
    /// Set true as soon as the menu opens, before any cog is chosen, and cleared again on cancel;
    /// contains is set only once a cog is submitted.
    /// </summary>
    public bool containsCog = false;
    public InventoryItem contains;

    private UsableBase usableBase;
    private Notifications notifs;
    private GameObject largeCog;
    private GameObject mediumCog;
    private GameObject smallCogs;
    private GameObject player;
    private InventoryHandler invHandler;
    private GameObject masterObject;
    private CogMaster master;
    private PlayerController playerController;
    private CameraController cameraController;
    private CogUI cogUI;
    private GameObject placementMenu;
    // Start is called before the first frame update
    void Start()
    {        
        // assign object references
        usableBase = gameObject.transform.parent.GetComponent<UsableBase>();
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
        player = GameObject.FindGameObjectWithTag("Player");
        invHandler = player.GetComponent<InventoryHandler>();
        masterObject = GameObject.Find("CogMaster");
        master = masterObject.GetComponent<CogMaster>();
        playerController = player.GetComponent<PlayerController>();
        cameraController = player.GetComponent<CameraController>();

        // The parent's children at indexes 1, 2 and 3 are taken as the large, medium and small cog
        // models, so hierarchy order matters.
        largeCog = transform.parent.GetChild(1).gameObject;
        mediumCog = transform.parent.GetChild(2).gameObject;
        smallCogs = transform.parent.GetChild(3).gameObject;
        cogUI = GameObject.Find("Canvas").GetComponent<CogUI>();

        placementMenu = FindInactiveObject.ByName("CogPlacer");
        // Sets the initial prompt from containsCog, which gives PLACE GEAR unless the flag starts
        // true.
        ChangeUseText();
    }

    public void TryUseCogPort()
    {
        if(containsCog)
        {
            RemoveCog();
        }
        else
        {
            if (PlayerHasACog())
            {
                PlaceCog();
                
            }
            else
            {
                StartCoroutine(notifs.NotifTutorial("You don't have any gears."));
                
            }
        }
    }

    public void PlaceCog()
    {
        // Each button is enabled only for a cog the player holds; for example, an inventory with
        // ids 6 and 8 enables the large and small buttons but not the medium one.
        List<int> invItemIDs = invHandler.inventory.Select(i => i.id).ToList();
        
        containsCog = true;
        cogUI.SetCurrentPort(this);
        cogUI.InitUI(invItemIDs.Contains(6), invItemIDs.Contains(7), invItemIDs.Contains(8));
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        placementMenu.SetActive(true);        
        // A timeScale of 0 pauses play, and CameraController and FlashlightController skip their
        // input while it is zero; SubmitPlacement puts it back to 1.
        Time.timeScale = 0;
    }

    public void SubmitPlacement(InventoryItem toPlace = null)
    {
        if(toPlace != null)
        {
            // contains cog
            invHandler.RemoveInventoryItem(toPlace);
            // The cog leaves the inventory and is recorded here, and then its model is shown by
            // id.
            contains = toPlace;
            ShowHideCog(toPlace.id, true);
            // change text
            ChangeUseText();
        }
        else
        {
            // placement was cancelled, the port stays empty
            containsCog = false;
        }
        // Both the placement and cancel paths end here, relocking the cursor, hiding the menu and
        // resuming time to undo what PlaceCog set up.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        placementMenu.SetActive(false);
        
        Time.timeScale = 1;
        
    }

    public void RemoveCog()
    {
        containsCog = false;
        // Hides the model for the stored id, then returns the item to the inventory and clears
        // contains; this needs contains to be set whenever containsCog is true.
        ShowHideCog(contains.id, false);
        invHandler.AddInventoryItem(contains);
        contains = null;
        // change text
        ChangeUseText();
    }

    public void ShowHideCog(int cogId, bool showOrHide)
    {
        // An id other than 6, 7 or 8 matches no case and changes nothing.
        switch(cogId)
        {
            case 6:
                largeCog.SetActive(showOrHide);
                break;
            case 7:
                mediumCog.SetActive(showOrHide);
                break;
            case 8:
                smallCogs.SetActive(showOrHide);
                break;
        }
    }

    public bool PlayerHasACog()
    {
        List<int> toCheck = new List<int>();
        toCheck.Add(6);
        toCheck.Add(7);
        toCheck.Add(8);

        List<int> invItemIDs = invHandler.inventory.Select(i => i.id).ToList();

        // True when the inventory shares at least one id with 6, 7 and 8; for example, an
        // inventory of ids 3 and 7 gives true.
        return invItemIDs.Intersect(toCheck).Any();
    }

    public void ChangeUseText()
    {
        if(containsCog)
        {
            usableBase.interactText = "REMOVE GEAR";
        }
        else
        {
            usableBase.interactText = "PLACE GEAR";
        }
    }

    /// <summary>
    /// CogMaster calls this once the puzzle is solved; it locks the port and hides its prompt but
    /// leaves the placed cog in place.
    /// </summary>
    public void SetPuzzleCompleted()
    {
        usableBase.canInteract = false;
        usableBase.HideInteractText();
    }
}
