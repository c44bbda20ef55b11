/*
 * Solves the statue puzzle once every statue's isFacing equals its shouldBeFacing. It then lights
 * the indicator, locks all statues, shows a notification and plays the unlock sound.
 * StatueController calls this check after each finished turn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StatueMaster : PuzzleBase
{
    public List<StatueController> statues;

    private Notifications notifs;
    private AudioSource doorUnlockSound;

    public void Start()
    {
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
        doorUnlockSound = transform.Find("UnlockSource").GetComponent<AudioSource>();
    }

    public void StateHasChanged()
    {
        if (statues.All(s => s.isFacing == s.shouldBeFacing))
        {
            SetSolvedState(true);
            foreach (StatueController sc in statues)
            {
                sc.SetPuzzleCompleted();
            }
            StartCoroutine(notifs.NotifTutorial("Somewhere, a door has unlocked..."));
            doorUnlockSound.Play();
        }
    }
}
