/*
 * One fuse box. Using it places a fuse from the inventory if the box is empty, or gives the held
 * fuse back if it is full, then asks FuseMaster to recheck the puzzle. The red light is on for
 * boxes that should hold a fuse, and the prompt text follows whether a fuse is in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FuseboxController : MonoBehaviour
{
    public bool shouldContainFuse;
    public bool containsFuse;
    /// <summary>
    /// The exact item taken from the inventory, kept so that removing the fuse returns that same
    /// item.
    /// </summary>
    private InventoryItem containedFuse;

    private UsableBase usableBase;
    private Notifications notifs;
    private GameObject fuse;
    private GameObject redLight;
    private GameObject player;
    private InventoryHandler invHandler;

    private GameObject masterObject;
    private FuseMaster master;

    private AudioSource audioSource;

    private void Start()
    {
        containsFuse = false;
        usableBase = GetComponent<UsableBase>();
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
        fuse = gameObject.transform.GetChild(0).GetChild(2).GetChild(0).gameObject;
        redLight = gameObject.transform.GetChild(0).GetChild(1).GetChild(0).gameObject;
        player = GameObject.FindGameObjectWithTag("Player");
        invHandler = player.GetComponent<InventoryHandler>();
        masterObject = GameObject.Find("FuseMaster");
        master = masterObject.GetComponent<FuseMaster>();
        audioSource = GetComponent<AudioSource>();
        ChangeUseText();
        redLight.SetActive(shouldContainFuse);
    }

    public void UseFuseBox()
    {
        switch (containsFuse)
        {
            case (true):
                TryRemoveFuse();
                break;
            case (false):
                TryPlaceFuse();
                break;
        }

        // Runs after every use, including a failed placement, so the master's check doesn't depend
        // on whether anything changed.
        master.StateHasChanged();
    }

    public void TryPlaceFuse()
    {
        InventoryItem fuseItem;
        if (PlayerHasAFuse())
        {
            containsFuse = true;
            fuse.SetActive(true);
            audioSource.Play();
            // Found before removal, because PlaceFuse reads the inventory and the item must still
            // be there.
            fuseItem = PlaceFuse();
            invHandler.RemoveInventoryItem(fuseItem);
            containedFuse = fuseItem;
            ChangeUseText();
        }
        else
        StartCoroutine(notifs.NotifTutorial("You don't have any fuses."));
    }

    public void TryRemoveFuse()
    {
        containsFuse = false;
        fuse.SetActive(false);
        audioSource.Play();
        // Needs no fuse from the player; it hands back whatever TryPlaceFuse stored.
        invHandler.AddInventoryItem(containedFuse);
        containedFuse = null;
        ChangeUseText();
    }

    public bool PlayerHasAFuse()
    {
        // Any inventory item whose id is 1, 2, 3 or 4 counts as a fuse.
        var validFuses = new List<int>() { 1, 2, 3, 4 };
        var matchingFuses = invHandler.inventory.Select(i => i.id).Intersect(validFuses);
        return matchingFuses.Any();
    }

    public InventoryItem PlaceFuse()
    {
        var validFuses = new List<int>() { 1, 2, 3, 4 };
        // Intersect keeps the inventory's order, so the fuse id that comes first in the inventory
        // is used; for example, ids [5, 3, 1] give 3.
        var matchingFuses = invHandler.inventory.Select(i => i.id).Intersect(validFuses).ToList();

        return invHandler.ReturnInventoryItem(matchingFuses.First());
    }

    public void ChangeUseText()
    {
        switch (containsFuse)
        {
            case (true):
                usableBase.interactText = "REMOVE FUSE";
                break;
            case (false):
                usableBase.interactText = "PLACE FUSE";
                break;
        }
    }

    public void SetPuzzleCompleted()
    {
        usableBase.canInteract = false;
        usableBase.HideInteractText();
    }
}
