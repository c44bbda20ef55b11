/*
 * Tracks the player's objectives, their completed flag, and hints for whichever objective is
 * selected, reporting changes through the NotifArea notifications. Objectives enter the list with
 * their state reset. RemoveObjective and CompleteObjective both mark an objective completed
 * without taking it out of the list. New hints go only to selectedObjective, which SelectObjective
 * sets from objectives already in the list.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ObjectiveHandler : MonoBehaviour
{
    [Tooltip("All objectives belonging to the player")]
    public List<Objective> objectives;
    [Tooltip("The active objective for assigning hints")]
    public Objective selectedObjective;

    Notifications notifs;
    
    // same start method for each item handler
    void Start()
    {
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
    }

    // same methods for each item handler, but with objectives
    public Objective ReturnObjective(int id)
    {
        return objectives.Find(o => o.id == id);
    }

    public bool AddObjective(Objective toAdd)
    {
        if (!objectives.Contains(toAdd))
        {
            // Any completed flag and hints the incoming objective carries are discarded, so it
            // always joins the list unfinished and without hints.
            if(toAdd.completed)
            {
                toAdd.completed = false;
            }
            if(toAdd.hints.Any())
            {
                toAdd.hints.Clear();
            }
            objectives.Add(toAdd);
            StartCoroutine(notifs.NotifObjective("New Objective", toAdd));
            return true;
        }
        else
        {
            Debug.Log($"Objective {toAdd} already exists in list");
            return false;
        }
    }

    public bool RemoveObjective(Objective toRemove)
    {
        if (objectives.Contains(toRemove))
        {
            // The objective is not taken out of objectives: it is marked completed and its hints
            // are cleared, so Contains still finds it, and a later AddObjective of it returns
            // false.
            toRemove.completed = true;

            if(toRemove.hints.Any())
            {
                toRemove.hints.Clear();
            }

            StartCoroutine(notifs.NotifObjective("Completed", toRemove));
            return true;
        }
        else
        {
            Debug.Log($"Objective {toRemove} does not exist in list");
            return false;
        }
    }

    public bool CompleteObjective(Objective objective)
    {
        if (objectives.Contains(objective))
        {
            // Unlike RemoveObjective, this leaves the objective's existing hints in place.
            objective.completed = true;
            StartCoroutine(notifs.NotifObjective("Complete", objective));
            return true;
        }
        else
        {
            Debug.Log($"Objective {objective} does not exist in list");
            return false;
        }
    }

    public bool SelectObjective(Objective objective)
    {
        if (objectives.Contains(objective))
        {
            // Reselecting the current objective changes nothing and returns false.
            if(selectedObjective != objective)
            {
                selectedObjective = objective;
                return true;
            }
            else
            {
                Debug.Log($"Selected objective is already {objective}");
                return false;
            }
        }
        else
        {
            Debug.Log($"Objective {objective} does not exist in list");
            return false;
        }
    }

    public bool UpdateObjectiveHints(string newHint)
    {
        // if selected objective is not set, return false
        if(selectedObjective != null)
        {
            // if selected objective does not contain the new hint, add it
            if (!selectedObjective.hints.Contains(newHint))
            {
                // Hints are compared by string value, so adding the same text twice to one
                // objective returns true, then false.
                selectedObjective.hints.Add(newHint);
                StartCoroutine(notifs.NotifObjective("Updated", selectedObjective));
                return true;
            }
            else
            {
                Debug.Log($"Hint {newHint} already exists on objective {selectedObjective}");                
                return false;
            }
        }
        else
        {            
            Debug.Log("There is no currently selected objective");
            return false;
        }
    }
}
