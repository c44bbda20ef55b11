using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for switching on and off lights associated with switch
/// </summary>
public class LightSwitch : MonoBehaviour
{
    [Tooltip("The on/off state at which linked lights initialise to")]
    public bool state;
    [Tooltip("All lights linked to the switch")]
    public List<GameObject> lights;
    private AudioSource switchAudio;
    private List<LightMaterial> lightMaterials = new List<LightMaterial>();

    // initialise the gameobjects for the on/off models of the switch
    private GameObject switchOn;
    private GameObject switchOff;

    void Start()
    {
        // set the audio source
        switchAudio = gameObject.GetComponent<AudioSource>();

        // get the switch on/off model states
        switchOn = transform.GetChild(2).gameObject;
        // Child 1 is the off model and child 2 is the on model; child 0 is not used here.
        switchOff = transform.GetChild(1).gameObject;

        // set each light to the  on/off state at start
        foreach (GameObject light in lights)
        {
            // The LightMaterial is looked up on each light's parents, so a fixture is added once
            // per light it holds and some entries may be null. The light has just been switched
            // off when state is false, so inactive objects are searched too.
            light.SetActive(state);
            lightMaterials.Add(light.GetComponentInParent<LightMaterial>(true));

        }
    }

    /// <summary>
    /// method activated by click in inspector to manupulate switch state and play sound
    /// </summary>
    public void DoSwitchAction()
    {
        // play interact sound associated with switch
        switchAudio.Play();

        // switch on off state
        state = !state;
        // switch all lights on or off based on state
        foreach (GameObject light in lights)
        {
            // Switching a light off deactivates its whole GameObject, not just the Light
            // component.
            light.SetActive(state);
        }

        // switch 3d model on/off state
        if (state)
        {
            switchOn.SetActive(true);
            switchOff.SetActive(false);
        }
        else
        {
            switchOff.SetActive(true);
            switchOn.SetActive(false);
        }

        // update renderers for light materials if relevant
        foreach (LightMaterial lightMaterial in lightMaterials)
        {
            Debug.Log("updating light materials");
            // A fixture with several lights is updated once for each of them; a null entry for a
            // light without a fixture is skipped.
            lightMaterial?.UpdateMaterials(state);
        }

    }

}
