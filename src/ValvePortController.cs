/*
 * One valve port, used in two steps. The first use takes a handle item (id 6 or 7) from the
 * inventory and shows the handle; the next use plays the turning animation. After the turn, the
 * port marks itself turned, tells ValveMaster to recheck, and locks itself, so each port can be
 * turned once. Its interaction settings live on the parent object's UsableBase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ValvePortController : MonoBehaviour
{
    public bool handleAttached = false;
    public bool turned = false;
    private InventoryItem containedValve;

    private UsableBase usableBase;
    private Notifications notifs;
    private GameObject handle;
    private GameObject player;
    private InventoryHandler invHandler;

    private GameObject masterObject;
    private ValveMaster master;

    private AudioSource audioSource;

    private Animator animator;

    private PlayerController playerController;
    private CameraController cameraController;

    // Start is called before the first frame update
    void Start()
    {
        handleAttached = false;
        usableBase = gameObject.transform.parent.GetComponent<UsableBase>();
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
        player = GameObject.FindGameObjectWithTag("Player");
        invHandler = player.GetComponent<InventoryHandler>();
        masterObject = GameObject.Find("ValveMaster");
        master = masterObject.GetComponent<ValveMaster>();
        audioSource = GetComponent<AudioSource>();
        handle = gameObject.transform.GetChild(0).gameObject;
        animator = handle.GetComponent<Animator>();
        playerController = player.GetComponent<PlayerController>();
        cameraController = player.GetComponent<CameraController>();

        ChangeUseText();
    }

    public void UseValve()
    {
        // Does nothing while a turn is in progress or after the port is locked, since both clear
        // canInteract.
        if (usableBase.canInteract)
        {
            if (!handleAttached)
            {
                if (PlayerHasAHandle())
                {
                    handleAttached = true;
                    handle.SetActive(true);
                    // The item is chosen before removal because PlaceHandle reads the current
                    // inventory.
                    InventoryItem valveItem = PlaceHandle();
                    invHandler.RemoveInventoryItem(valveItem);
                    containedValve = valveItem;
                    ChangeUseText();
                    // Attaching alone can't solve the puzzle, since every port must also be
                    // turned, but the master still runs its check.
                    master.StateHasChanged();
                }
                else
                StartCoroutine(notifs.NotifTutorial("You don't have any handles."));
            }
            else
            StartCoroutine(TurnHandle());
        }
    }

    public bool PlayerHasAHandle()
    {
        var validHandles = new List<int>() { 6, 7 };
        var invIDs = invHandler.inventory.Select(i => i.id).ToList();
        var matchingHandles = invIDs.Intersect(validHandles);
        return matchingHandles.Any();
    }

    public InventoryItem PlaceHandle()
    {
        var validHandles = new List<int>() { 6, 7 };
        var invIDs = invHandler.inventory.Select(i => i.id).ToList();
        // Intersect yields distinct ids, so each id held has an equal chance whatever the count;
        // for example, ids [6, 6, 7] give [6, 7] and a 50% pick of each.
        var matchingHandles = invIDs.Intersect(validHandles).ToList();
        System.Random rnd = new System.Random();

        return invHandler.ReturnInventoryItem(matchingHandles[rnd.Next(matchingHandles.Count)]);
    }

    public IEnumerator TurnHandle()
    {
        playerController.enabled = false;
        cameraController.enabled = false;
        usableBase.canInteract = false;
        animator.SetBool("turned", true);
        audioSource.PlayDelayed(0.2f);
        // A scaled-time wait of 4.7 seconds for the animation, during which the player, the camera
        // and this port are locked.
        yield return new WaitForSeconds(4.7f);
        turned = true;
        playerController.enabled = true;
        cameraController.enabled = true;
        usableBase.canInteract = true;
        // The master is told before this port locks itself; canInteract is set to true just above
        // and then back to false by SetPuzzleCompleted.
        master.StateHasChanged();
        SetPuzzleCompleted();
    }

    public void ChangeUseText()
    {
        if (!handleAttached)
            usableBase.interactText = "PLACE HANDLE";
        else
            usableBase.interactText = "TURN";
    }

    public void SetPuzzleCompleted()
    {
        usableBase.canInteract = false;
        usableBase.HideInteractText();
    }
}
