/*
 * Keeps the player's collected notes in a list without duplicates. It looks notes up by id and
 * announces each add or removal through the NotifArea notifications. Adding a note that is already
 * present, or removing one that is absent, only logs a message and returns false.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Assets.Scripts.Common;

public class NoteHandler : MonoBehaviour
{
    [Tooltip("All notes belonging to the player")]
    public List<Note> notes;

    Notifications notifs;

    // same start method for each item handler
    void Start()
    {
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
    }

    // same methods for each item handler, but with notes
    public Note ReturnNote(int id)
    {
        // Gives the first note with a matching id, or the type's default when none matches.
        return notes.Find(i => i.id == id);
    }

    public bool AddNote(Note note)
    {
        if (!notes.Contains(note))
        {
            notes.Add(note);
            StartCoroutine(notifs.NotifNote("New Note", note));
            return true;
        }
        else
        {
            Debug.Log($"Note {note} already exists in list");
            return false;
        }
    }

    public bool RemoveNote(Note note)
    {
        if (notes.Contains(note))
        {
            notes.Remove(note);
            StartCoroutine(notifs.NotifNote("Removed Note", note));
            return true;
        }
        else
        {
            Debug.Log($"Note {note} does not exist in list");
            return false;
        }
    }
}
