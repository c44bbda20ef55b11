/*
 * Solves the valve puzzle only when every port has its handle attached and has been turned. It
 * then lights the indicator, locks every port, shows a notification and plays the unlock sound.
 * Ports call this check after attaching a handle and after turning.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ValveMaster : PuzzleBase
{
	public List<ValvePortController> valves;

	private Notifications notifs;
	private AudioSource doorUnlockSound;

	public void Start()
	{
		notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
		doorUnlockSound = transform.Find("UnlockSource").GetComponent<AudioSource>();
	}

    public void StateHasChanged()
    {
		var allHandlesAttached = valves.All(v => v.handleAttached);
		var allValvesTurned = valves.All(v => v.turned);
		if (allHandlesAttached && allValvesTurned)
		{
            SetSolvedState(true);
			foreach (ValvePortController v in valves)
			{
				v.SetPuzzleCompleted();
			}
			StartCoroutine(notifs.NotifTutorial("Somewhere, a door has unlocked..."));
			doorUnlockSound.Play();
		}
	}
}
