using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to allow for completion of doorway gameplay
/// </summary>
public class Door : MonoBehaviour
{
    [Tooltip("Is the door locked by default or not")]
    public bool isLocked;
    [Tooltip("The inventory item that unlocks the door")]
    public InventoryItem key;
    [Tooltip("The puzzle that unlocks the door when solved")]
    public PuzzleBase puzzle;
    [Tooltip("The objective to give when the player interacts with the locked door")]
    public Objective lockedObjective;
    [Tooltip("The objective to complete when the door is unlocked")]
    public Objective unlockObjective;
    [Tooltip("The lock icon on the map for the door")]
    public GameObject lockIcon;
    [Tooltip("Voice lines to play on interact if the door is locked")]
    public List<AudioClip> lockedVoices;
    [Tooltip("Voice line to play when the door is unlocked")]
    public List<AudioClip> unlockVoices;
    [Tooltip("Is this door the chained basement door")]
    public bool isChainedDoor;
    [Tooltip("Gameobject of the chain")]
    public GameObject chainObject;
    private GameObject player;
    private InventoryHandler handler;
    private ObjectiveHandler objectiveHandler;
    private AudioSource lockedAudio;
    private AudioSource playerAudio;
    private Animator animator;
    private UsableBase baseComponent;
    public bool DoorIsOpen;
    private GameObject EIcon;
    private GameObject LockedIcon;
    private GameObject interactTextObject;

    public void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        handler = player.GetComponent<InventoryHandler>();
        objectiveHandler = player.GetComponent<ObjectiveHandler>();
        // Voice lines play from the first child of the player, while the locked rattle plays from
        // this door's own AudioSource.
        playerAudio = player.transform.GetChild(0).GetComponent<AudioSource>();
        lockedAudio = gameObject.GetComponent<AudioSource>();
        baseComponent = GetComponent<UsableBase>();
        interactTextObject = FindInactiveObject.ByName("InteractText");
        // Child 0 of InteractText is the E icon and child 2 is the locked icon; UsableBase relies
        // on the same order.
        EIcon = interactTextObject.transform.GetChild(0).gameObject;
        LockedIcon = interactTextObject.transform.GetChild(2).gameObject;
        // initialise the animator to the one in the children as it is imported from blender which adds complexity
        animator = GetComponentInChildren<Animator>();

        // set the lock icon on the map on or off based on locked status
        if (lockIcon)
        {
            // The map lock icon matches the isLocked value set in the inspector at start.
            lockIcon.SetActive(isLocked);
        }
    }

    /// <summary>
    /// The method used by the UsableBase when the user interacts with the door.
    /// This method will either open the door or play the locked door sounds and add objective
    /// </summary>
    public void TryOpenDoor()
    {
        if (isLocked)
        {
            // Both checks are needed to unlock; a door with no key and no puzzle unlocks on the
            // first use.
            if (PlayerHasKey() && PuzzleIsSolved())
            {
                // unlock door as the key is held
                isLocked = false;
                if (lockIcon)
                {
                    lockIcon.SetActive(false);
                }
                EIcon.SetActive(true);
                LockedIcon.SetActive(false);

                Sounds.PlaySoundFromList(unlockVoices, playerAudio);

                if (unlockObjective != null)
                {
                    RemoveUnlockedObjective();
                }

                // Only a chained door needs chainObject assigned; any other door leaves it unused.
                if (isChainedDoor)
                {
                    chainObject.SetActive(false);
                }

                // open the door
                OpenClose();
            }
            else
            {
                // A failed attempt swaps the prompt to the locked icon and the text LOCKED;
                // UsableBase.ResetFromDoor undoes this when the player looks away.
                SetLockIcon();

                if (lockedObjective != null)
                {
                    AddLockedObjective();
                }

                Sounds.PlaySoundFromList(lockedVoices, playerAudio);
                lockedAudio.Play();
            }
        }
        else
        {
            OpenClose();
        }
    }

    /// <summary>
    /// Checks if player has the correct key
    /// </summary>
    /// <returns> Returns if player has necessary key or if key is null</returns>
    public bool PlayerHasKey()
    {
        // A null key means no key is required.
        return key == null || handler.CheckForItem(key);
    }

    /// <summary>
    /// Gets the solved state of associated puzzle
    /// </summary>
    /// <returns> the state of the puzzle or true if no puzzle is associated with door</returns>
    public bool PuzzleIsSolved()
    {
        return puzzle == null || puzzle.solved;
    }

    /// <summary>
    /// simple method for toggling the open state of the door
    /// </summary>
    public void OpenClose()
    {
        if (DoorIsOpen) CloseDoor();
        else OpenDoor();
    }

    /// <summary>
    /// changes the e icon on the ray cast text to locked icon
    /// </summary>
    public void SetLockIcon()
    {
        EIcon.SetActive(false);
        LockedIcon.SetActive(true);
        baseComponent.interactText = "LOCKED";
    }

    /// <summary>
    /// Opens the animation attatched to the door animator component
    /// </summary>
    public void OpenDoor()
    {
        // The inFront bool is set in the same frame, so the animator can pick which way the door
        // swings when it opens.
        animator.SetBool("isOpen", true);
        // compare player position to door position
        Transform playerT = player.transform;
        // get the relative position of the player in relation to the door
        Vector3 relativePos = gameObject.transform.InverseTransformPoint(playerT.position);
        // A positive local z means the player is on the door's forward side, so inFront is set to
        // false.
        SetInFrontBool(gameObject.transform, relativePos);
        DoorIsOpen = true;
        // change text of useable base
        baseComponent.interactText = "CLOSE";
    }

    /// <summary>
    /// Simple method to determine if the opening direction of the door is toward or away the player
    /// </summary>
    /// <param name="doorPos"></param>
    /// <param name="relativePos"></param>
    public void SetInFrontBool(Transform doorPos, Vector3 relativePos)
    {
        if (relativePos.z > 0)
        {
            animator.SetBool("inFront", false);
        }
        else
        {
            animator.SetBool("inFront", true);
        }
    }

    /// <summary>
    /// Very simple method for animation of closing door
    /// </summary>
    public void CloseDoor()
    {
        animator.SetBool("isOpen", false);
        DoorIsOpen = false;
        baseComponent.interactText = "OPEN";
    }

    /// <summary>
    /// method to add the locked objective
    /// </summary>
    public void AddLockedObjective()
    {
        // Called on every failed attempt, so the handler may receive the same objective more than
        // once.
        objectiveHandler.AddObjective(lockedObjective);
    }

    /// <summary>
    /// method to remove the unlock objective
    /// </summary>
    public void RemoveUnlockedObjective()
    {
        objectiveHandler.RemoveObjective(unlockObjective);
    }
}
