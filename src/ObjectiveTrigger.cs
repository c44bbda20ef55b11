using System.Collections.Generic;
using UnityEngine;

public class ObjectiveTrigger : MonoBehaviour
{
    [Tooltip("Optional - objectives to add on interact")]
    public List<Objective> objectivesToAdd;
    [Tooltip("Optional - objectives to remove on interact")]
    public List<Objective> objectivesToRemove;
    [Tooltip("Optional - objective to add a hint to on interact")]
    public Objective objectiveToHint;
    [Tooltip("Optional - hint to add to an objective on interact")]
    public string hintToAdd;

    private GameObject self;
    private bool canTrigger = true; // objective trigger fires only once per instance
    private ObjectiveHandler objHandler;
    private GameObject player;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        objHandler = player.GetComponent<ObjectiveHandler>();
        self = gameObject;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player" && canTrigger)
        {
            // Adding runs before removing, so an objective listed in both is added and then
            // removed.
            if (objectivesToAdd.Count != 0) // check for objectives to add
            {
                AddObjectives();
            }

            if (objectivesToRemove.Count != 0) // check for objectives to remove
            {
                RemoveObjectives();
            }

            // if an objective and a hint are provided, add a hint (NOTE: NEW OBJECTIVES/HINTS SHOULD HAPPEN
            // BEFORE THIS WHILE PLACING TRIGGER ITEMS IN THE ENVIRONMENT - AGENCY!)
            if (objectiveToHint)
            {
                // The Unity object check treats an unassigned or destroyed objective as false, so
                // no hint is added then.
                AddObjectiveHint();
            }

            // Set even when nothing was listed, so the trigger is spent on the first player
            // contact.
            canTrigger = false;
        }
    }

    // Function that removes the listed objectives
    public void RemoveObjectives()
    {
        foreach (Objective obj in objectivesToRemove)
        {
            objHandler.RemoveObjective(obj);
        }
    }

    // Function that adds the listed objectives
    public void AddObjectives()
    {
        foreach (Objective obj in objectivesToAdd)
        {
            objHandler.AddObjective(obj);
        }
    }

    // Function that selects the given objective and adds the hint to it
    public void AddObjectiveHint()
    {
        // UpdateObjectiveHints takes only the hint text, so it relies on this selection being made
        // first.
        objHandler.SelectObjective(objectiveToHint);
        objHandler.UpdateObjectiveHints(hintToAdd);
    }
}
