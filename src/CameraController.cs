using UnityEngine;

/// <summary>
/// Drives mouse-look: yaw turns this object, pitch and yaw together turn the camera, and LateUpdate
/// keeps the camera on the player capsule.
/// </summary>
public class CameraController : MonoBehaviour
{
    [Tooltip("The physical camera gameobject")]
    public Camera cam;
    [Tooltip("The offset between the player object and the camera")]
    public Vector3 cameraOffset;
    [Tooltip("The collider object for the player")]
    public CapsuleCollider player;
    [Tooltip("The minimum vertical angle")]
    public float minimumX = -60F;
    [Tooltip("The maximum vertical angle")]
    public float maximumX = 60F;
    [Tooltip("The minimum horizontal angle")]
    public float minimumY = -360F;
    [Tooltip("The maximum horizontal angle")]
    public float maximumY = 360F;
    [Tooltip("The sensitivity for vertical movements")]
    public float sensitivityX = 30F;
    [Tooltip("The sensitivity for horizontal movements")]
    public float sensitivityY = 30F;

    private float rotationY;
    private float rotationX;
    private float actualSensitivityX;
    private float actualSensitivityY;
 
    void Start() {
        // locks the cursor to the game window
        Cursor.lockState = CursorLockMode.Locked;
        // sets camera rotation to same as player
        cam.transform.rotation = player.transform.rotation;
        // reculate sensitivity based on prefs
        float pref = PlayerPrefs.GetFloat("lookSensitivity");
        // The stored sensitivity scales both axes; a missing key reads as 0, which stops all
        // mouse-look until the setting exists.
        actualSensitivityX = sensitivityX * pref;
        actualSensitivityY = sensitivityY * pref;
    }

    void Update() {
        // if the game is running
        if (Time.timeScale != 0) {
            // rotates visible camera and invisible player's camera based on mouse movements
            rotationY += Input.GetAxis("Mouse X") * actualSensitivityY;
            // The "X" fields hold pitch from the Mouse Y axis, so minimumX and maximumX limit
            // looking up and down.
            rotationX += Input.GetAxis("Mouse Y") * actualSensitivityX;
            // Yaw is never clamped, so minimumY and maximumY have no effect here.
            rotationX = Mathf.Clamp(rotationX, minimumX, maximumX);
            transform.localEulerAngles = new Vector3(0, rotationY, 0);

            // checks player prefs to see if Y axis is inverted, then rotates camera
            if (PlayerPrefs.GetInt("invertYAxis") == 0) {
                // Default setting: Unity pitch is positive downward, so the angle is negated to
                // make mouse-up look up.
                cam.transform.localEulerAngles = new Vector3(-rotationX, rotationY, 0);
            } else {
                cam.transform.localEulerAngles = new Vector3(rotationX, rotationY, 0);
            }
        }
    }

    private void LateUpdate() {
        // sets camera positions to follow player
        // final camera position is player position, plus axis and center offset, plus custom offset
        cam.transform.position = new Vector3(
            player.transform.position.x + cameraOffset.x,
            (player.transform.position.y + player.center.y) + cameraOffset.y,
            player.transform.position.z + cameraOffset.z);
        // Runs after Update so the player body takes the camera's final yaw each frame.
        transform.localEulerAngles = new Vector3(0, cam.transform.localEulerAngles.y, 0);
    }
}
