/*
 * Solves the fuse puzzle when every fuse box's containsFuse equals its shouldContainFuse, so boxes
 * meant to stay empty must be empty too. On solving, it lights the indicator, plays both sounds,
 * locks every box and shows a notification.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FuseMaster : PuzzleBase
{
    public List<FuseboxController> fuseBoxes;

    private AudioSource audioSource;

    private Notifications notifs;
    private AudioSource doorUnlockSound;

    public void Start()
    {
        audioSource = transform.GetChild(0).gameObject.GetComponent<AudioSource>();
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
        doorUnlockSound = transform.Find("UnlockSource").GetComponent<AudioSource>();
        // Checks once at start, so a layout that already matches is solved straight away.
        StateHasChanged();
    }

    public void StateHasChanged()
    {
        if (fuseBoxes.All(b => b.shouldContainFuse == b.containsFuse))
        {
            SetSolvedState(true);
            audioSource.Play();
            foreach (FuseboxController fb in fuseBoxes)
            {
                fb.SetPuzzleCompleted();
            }
            StartCoroutine(notifs.NotifTutorial("Somewhere, a door has unlocked..."));
            doorUnlockSound.Play();
        }
    }
}
