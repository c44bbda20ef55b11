using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// methods added to useable game object to enable pickups for user
/// </summary>
public class PickupObject : MonoBehaviour
{
    [Tooltip("The item to add to player's inventory on interact")]
    public InventoryItem item;
    [Tooltip("The speed at which to fade out the object on pickup")]
    public float fadeSpeed;
    [Tooltip("Optional - objectives to add on interact")]
    public List<Objective> objectivesToAdd;
    [Tooltip("Optional - objectives to remove on interact")]
    public List<Objective> objectivesToRemove;
    [Tooltip("Optional - objective to add a hint to on interact")]
    public Objective objectiveToHint;
    [Tooltip("Optional - hint to add to an objective on interact")]
    public string hintToAdd;
    [Tooltip("Optional - a sound to play on pickup")]
    public AudioClip soundToPlay;
    private GameObject self;
    private InventoryHandler invHandler;
    private ObjectiveHandler objHandler;
    private GameObject player;

    void Start()
    {
        // initialise object components
        player = GameObject.FindGameObjectWithTag("Player");
        invHandler = player.GetComponent<InventoryHandler>();
        objHandler = player.GetComponent<ObjectiveHandler>();
        self = gameObject;
    }

    /// <summary>
    /// method to trigger pickup
    /// </summary>
    public void Pickup()
    {

        // get pickup actions to run in a coroutine
        StartCoroutine(DoPickupActions());
    }

    /// <summary>
    /// All async pickup actions wrapped in a coroutine
    /// </summary>
    /// <returns></returns>
    public IEnumerator DoPickupActions()
    {
        // prevent multiple interact actions
        UsableBase usable = GetComponent<UsableBase>();
        // Interaction is turned off first, so another E press during the fade cannot pick the item
        // up twice.
        usable.canInteract = false;
        usable.HideInteractText();

        // add the item to the player's inventory
        AddInventoryItem();

        // update objectives if necessary
        if (objectivesToAdd.Count != 0)
        {
            // objectivesToAdd and objectivesToRemove must be non-null lists; an empty list skips
            // the step.
            AddObjectives();
        }
        if (objectivesToRemove.Count != 0)
        {
            RemoveObjectives();
        }
        if (objectiveToHint)
        {
            AddObjectiveHint();
        }

        // run optional sound
        if (soundToPlay != null)
        {
            // Needs an AudioSource on this object; the object is disabled only once the sound
            // has finished.
            Sounds.PlaySound(soundToPlay, GetComponent<AudioSource>());
        }

        // fade out object
        Renderer renderer;
        // Only the first child's renderer is faded; without one, the object is not faded.
        if (transform.GetChild(0).gameObject.TryGetComponent<Renderer>(out renderer))
        {
            yield return fadeOutObject(renderer);
        }

        // let the pickup sound finish, as disabling the object stops it
        while (soundToPlay != null && GetComponent<AudioSource>().isPlaying)
        {
            yield return null;
        }

        // disable the gameobject
        self.SetActive(false);

    }

    public void AddInventoryItem()
    {
        // add to player inventory
        invHandler.AddInventoryItem(item);
        Debug.Log("Picked up " + item);
    }

    /// <summary>
    /// method to remove objectives when the usable is interacted with
    /// </summary>
    public void RemoveObjectives()
    {
        foreach (Objective o in objectivesToRemove)
        {
            objHandler.RemoveObjective(o);
        }
    }

    /// <summary>
    /// Method to add optional objectives when the usable is interacted with 
    /// </summary>
    public void AddObjectives()
    {
        foreach (Objective o in objectivesToAdd)
        {
            objHandler.AddObjective(o);
        }
    }

    /// <summary>
    /// Complete simple method to select an objective and add a hint
    /// </summary>
    public void AddObjectiveHint()
    {
        objHandler.SelectObjective(objectiveToHint);
        objHandler.UpdateObjectiveHints(hintToAdd);
    }

    /// <summary>
    /// method to lerp fade out an object
    /// </summary>
    /// <param name="renderer"></param>
    /// <returns></returns>
    private IEnumerator fadeOutObject(Renderer renderer)
    {
        // Materials whose name contains Kit_ are not faded.
        if (!renderer.material.name.Contains("Kit_"))
        {
            // Alpha drops by fadeSpeed per second; e.g. fadeSpeed 2 empties full alpha in about
            // 0.5 s. A fadeSpeed of zero or less never ends the loop. renderer.material gives the
            // renderer its own copy, so other objects sharing the material are not faded.
            while (renderer.material.color.a > 0)
            {
                Color color = renderer.material.color;
                float fadeAmount = color.a - (fadeSpeed * Time.deltaTime);

                color = new Color(color.r, color.g, color.b, fadeAmount);
                renderer.material.color = color;
                yield return null;
            }
        }
    }

    /// <summary>
    /// method to lerp fade in on object
    /// </summary>
    /// <param name="renderer"></param>
    /// <returns></returns>
    private IEnumerator fadeInObject(Renderer renderer)
    {
        // Counterpart of fadeOutObject that raises alpha until it reaches 1.
        while (renderer.material.color.a < 1)
        {
            Color color = renderer.material.color;
            float fadeAmount = color.a + (fadeSpeed * Time.deltaTime);

            color = new Color(color.r, color.g, color.b, fadeAmount);
            renderer.material.color = color;
            yield return null;
        }
    }
}
