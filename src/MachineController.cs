/*
 * A machine that swaps one inventory item for another. If the player holds machineAccepts, it is
 * taken and machineGivesOnAccept is given. Otherwise, the first held item from machineRejects is
 * taken and machineGivesOnReject is given. While the machine sound plays, player movement, camera
 * control and the machine's own interaction are switched off, and they return once the clip's
 * length has passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MachineController : MonoBehaviour
{
    public InventoryItem machineAccepts;
    public List<InventoryItem> machineRejects;
    public InventoryItem machineGivesOnAccept;
    public InventoryItem machineGivesOnReject;
    public AudioClip machineSound;

    UsableBase usableBase;
    GameObject player;
    Notifications notifs;
    InventoryHandler invHandler;
    AudioSource audioSource;
    PlayerController playerController;
    CameraController cameraController;

    // Start is called before the first frame update
    void Start()
    {
        usableBase = GetComponent<UsableBase>();
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
        player = GameObject.FindGameObjectWithTag("Player");
        invHandler = player.GetComponent<InventoryHandler>();
        audioSource = GetComponent<AudioSource>();
        playerController = player.GetComponent<PlayerController>();
        cameraController = player.GetComponent<CameraController>();
    }

    public void TryUseMachine()
    {
        StartCoroutine(UseMachine());
    }

    public IEnumerator UseMachine()
    {
        // The accepted item is checked first, so a player holding both an accepted and a rejected
        // item always gets the accept outcome.
        if (PlayerHasValidItem())
        {
            playerController.enabled = false;
            cameraController.enabled = false;
            usableBase.canInteract = false;
            invHandler.RemoveInventoryItem(machineAccepts);
            // Waits the full clip length in scaled time before giving the new item and restoring
            // control.
            yield return PlayMachineSound();
            StartCoroutine(notifs.NotifTutorial("Machine used successfully"));
            invHandler.AddInventoryItem(machineGivesOnAccept);
            playerController.enabled = true;
            cameraController.enabled = true;
            usableBase.canInteract = true;
        }
        else if (PlayerHasInvalidItem())
        {
            playerController.enabled = false;
            cameraController.enabled = false;
            usableBase.canInteract = false;
            // Takes the first rejected item in inventory order, so which one is consumed depends
            // on how the inventory is ordered.
            var itemToUse = invHandler.inventory.Where(i => machineRejects.Contains(i)).First();
            invHandler.RemoveInventoryItem(itemToUse);
            yield return PlayMachineSound();
            StartCoroutine(notifs.NotifTutorial("Machine used unsuccessfully"));
            invHandler.AddInventoryItem(machineGivesOnReject);
            playerController.enabled = true;
            cameraController.enabled = true;
            usableBase.canInteract = true;
        }
        else
            StartCoroutine(notifs.NotifTutorial("You don't have anything for the machine."));
    }

    public IEnumerator PlayMachineSound()
    {
        Sounds.PlaySound(machineSound, audioSource);
        yield return new WaitForSeconds(machineSound.length);
    }

    public bool PlayerHasValidItem()
    {
        return invHandler.inventory.Contains(machineAccepts);
    }

    public bool PlayerHasInvalidItem()
    {
        // An empty reject list gives false straight away, which sends the player to the "nothing
        // for the machine" message.
        return machineRejects.Any() && invHandler.inventory.Any(i => machineRejects.Contains(i));
    }
}
