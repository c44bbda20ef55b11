using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    [Tooltip("The text that appears in the tutorial popup")]
    public string textToSet;

    // The notification area that runs the tutorial popup coroutine
    private Notifications notifs;
    private bool canTrigger = true;

    public void Start()
    {
        // Needs an object named NotifArea with a Notifications component at Start.
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Only triggers once for the tutorial triggers in prologue
        if (collider.tag == "Player" && canTrigger && PlayerPrefs.GetInt("hideTutorials") == 0)
        {
            StartCoroutine(notifs.NotifTutorial(textToSet));
            // Each trigger fires only once per instance, even if the player re-enters.
            canTrigger = false;
        }
    }

}
