/*
 * One rotating statue. Each use advances its facing by one step, animates the turn with control
 * locked for 1.5 seconds, then asks StatueMaster to recheck. At start, the object's yaw is set
 * from isFacing at 90 degrees per step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatueController : MonoBehaviour
{
    public FacingDirection isFacing;
    public FacingDirection shouldBeFacing;

    private UsableBase usableBase;
    private Notifications notifs;
    private GameObject player;

    private GameObject masterObject;
    private StatueMaster master;

    private AudioSource audioSource;

    private GameObject statueObject;
    private Animator animator;

    private PlayerController playerController;
    private CameraController cameraController;

    // Start is called before the first frame update
    void Start()
    {
        usableBase = GetComponent<UsableBase>();
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
        player = GameObject.FindGameObjectWithTag("Player");
        masterObject = GameObject.Find("StatueMaster");
        master = masterObject.GetComponent<StatueMaster>();
        audioSource = GetComponent<AudioSource>();
        statueObject = gameObject.transform.GetChild(0).gameObject;
        animator = statueObject.GetComponent<Animator>();
        playerController = player.GetComponent<PlayerController>();
        cameraController = player.GetComponent<CameraController>();

        InitPosition();
    }

    public void InitPosition()
    {
        // The yaw is 90 times one more than the enum's integer value; for example, a value of 0
        // gives 90 degrees and 3 gives 360.
        var eulerAngle = (90 * ((int)isFacing + 1));
        gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, eulerAngle, gameObject.transform.eulerAngles.z);
    }

    public void TurnStatue()
    {
        var currentDir = (int)isFacing;
        // East wraps to South, and any other direction moves to the next enum value. isFacing
        // changes before the animation, so the master sees the new facing when it runs.
        isFacing = isFacing == FacingDirection.East ? FacingDirection.South : (FacingDirection)(currentDir + 1);
        StartCoroutine(AnimateTurn());
    }

    public IEnumerator AnimateTurn()
    {
        playerController.enabled = false;
        cameraController.enabled = false;
        usableBase.canInteract = false;

        var currentAnimDir = animator.GetInteger("facing");
        // The animator parameter cycles through 1 to 4, with 4 wrapping to 1; for example, 2
        // becomes 3.
        var newAnimDir = currentAnimDir == 4 ? 1 : currentAnimDir + 1;
        animator.SetInteger("facing", newAnimDir);

        audioSource.PlayDelayed(0.3f);
        // Scaled time; control and interaction return only after this wait, which blocks new turns
        // during the animation.
        yield return new WaitForSeconds(1.5f);

        playerController.enabled = true;
        cameraController.enabled = true;
        usableBase.canInteract = true;

        master.StateHasChanged();
    }

    public void SetPuzzleCompleted()
    {
        usableBase.canInteract = false;
        usableBase.HideInteractText();
    }
}
