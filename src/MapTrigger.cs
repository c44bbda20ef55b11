using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MapTrigger : MonoBehaviour
{
    [Tooltip("The associated map menu UI objects to activate")]
    public GameObject UIToActivate;
    [Tooltip("The floor of the map the element is located on")]
    public GameObject ContainingFloor;
    [Tooltip("All other map floors")]
    public List<GameObject> otherFloors;
    [Tooltip("The text representation of the current floor")]
    public TextMeshProUGUI floorText;


    // person marker to activate and deactivate
    private GameObject playerMarker;

    // method to find the person marker on start
    private void Start()
    {
       // UIToActivate needs a child named "Person Marker", or this line throws.
       playerMarker = UIToActivate.transform.Find("Person Marker").gameObject;
    }

    // method to trigger the map item when the player enters the trigger collider
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            if (!UIToActivate.activeSelf)
            {
                UIToActivate.SetActive(true);
            }

            // Other floors are hidden before the containing floor is shown. The containing floor
            // still ends up active even if it is also listed in otherFloors.
            foreach(GameObject floor in otherFloors)
            {
                floor.SetActive(false);
            }

            ContainingFloor.SetActive(true);
            // The floor label shows the floor object's name, so renaming that object changes the
            // displayed text.
            floorText.text = ContainingFloor.name;

            playerMarker.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.tag == "Player")
        {
            // Leaving hides only the marker. The revealed map UI and floor stay as they are.
            playerMarker.SetActive(false);
        }
    }
}
