using UnityEngine;

/// <summary>
/// Toggles a light object with a key and plays a click from the player's AudioSource.
/// </summary>
public class FlashlightController : MonoBehaviour
{
    [Tooltip("The physical flashlight GameObject")]
    public GameObject flashlight;
    [Tooltip("The key to use to turn the flashlight on/off")]
    public KeyCode toggleKey;
    [Tooltip("The click sound to play when turning the flashlight on/off")]
    public AudioClip clickSound;

    private AudioSource source;
    
    void Start() {
        // gets the audio source on the player object
        source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
        // if the game is running
        if (Time.timeScale != 0) {
            // if the key is pressed
            if (Input.GetKeyDown(toggleKey)) {
                // flip the flashlight on/off
                bool status = flashlight.activeSelf;
                // Uses activeSelf, so the toggle follows the object's own flag even when a parent
                // is inactive.
                flashlight.SetActive(!status);
                
                // play the click sound
                source.clip = clickSound;
                // Overwrites the clip on the shared AudioSource, so any sound playing on it is cut
                // off.
                source.Play();
            }
        }
    }
}
