using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for controling the switching between map layers
/// </summary>
public class SwitchMapLayer : MonoBehaviour
{
    [Tooltip("The map layer this script relates to")]
    public GameObject thisLayer;
    [Tooltip("All other layers")]
    public List<GameObject> otherLayers;
    private TextMeshProUGUI floorTitleArea;
    /// <summary>
    /// The listener is added in code, so this script needs a Button on the same object.
    /// </summary>
    void Start()
    {
        // add listener on click
        Button button = GetComponent<Button>();
        button.onClick.AddListener(SwitchFloor);
        // The floor label text is found by name, even if it starts inactive.
        floorTitleArea = FindInactiveObject.TMPROByName("FloorText");
    }

    /// <summary>
    /// switches the active map layer
    /// </summary>
    void SwitchFloor()
    {
        // set all layers to non-active
        foreach (var layer in otherLayers)
        {
            // otherLayers should not include thisLayer; if it does, the layer is hidden here and
            // then shown again just below.
            layer.SetActive(false);
        }

        // set this layer to active
        thisLayer.SetActive(true);

        // replace the text ui to display current floor being displayed
        string floor = thisLayer.name;
        // The floor label shows the layer object's name, so layer objects must be named as they
        // should appear to the player.
        floorTitleArea.text = floor;
    }
}
