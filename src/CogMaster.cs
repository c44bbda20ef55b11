using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Checks the gear sockets and, once all hold the right gear, locks the puzzle and unlocks the
/// door.
/// </summary>
public class CogMaster : PuzzleBase
{
    public List<PortController> cogPorts;
    public LeverController lever;

    private Notifications notifs;
    private AudioSource audioSource;
    private AudioSource doorUnlockSound;


    // Start is called before the first frame update
    public void Start()
    {
        // assign references
        audioSource = transform.Find("Lever").gameObject.GetComponent<AudioSource>();
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
        doorUnlockSound = transform.Find("UnlockSource").GetComponent<AudioSource>();

        // check the puzzle state in case it is already solved
        StateHasChanged();
    }

    public void StateHasChanged()
    {
        // if all of the ports are occupied
        if (cogPorts.All(p => p.contains != null))
        {
            // and all the ports contain the correct cog
            if (cogPorts.All(p => p.shouldContain.id == p.contains.id))
            {
                
                // Set as solved
                SetSolvedState(true);

                // Only runs on a correct layout; nothing stops a second call from playing it
                // again.
                audioSource.Play();

                // disable cog ports
                foreach (PortController p in cogPorts)
                {
                    p.SetPuzzleCompleted();                    
                }

                // disable the lever
                lever.SetPuzzleCompleted();

                // turn on all the spinning animations
                SetAnimatorsActive();

                // Reveal bonus
                StartCoroutine(notifs.NotifTutorial("Somewhere, a door has unlocked..."));

                // play cog puzzle unlock sound
                doorUnlockSound.Play();
            }
        }
    }

    public void SetAnimatorsActive()
    {
        // gets all the animators that are children of the cog master
        Animator[] animators = gameObject.transform.GetComponentsInChildren<Animator>();
        // Inactive gears are skipped so hidden sockets do not spin.
        foreach (Animator a in animators)
        {
            // if its gameobject is active
            if (a.gameObject.activeSelf)
            {
                // set its animator state to spinning
                a.SetBool("spin", true);
            }
        }
    }
}
