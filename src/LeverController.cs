/*
 * Runs the cog puzzle's lever. PullLever checks whether every listed port holds its expected cog,
 * then plays a success or failure sequence. Each sequence locks interaction while the handle
 * animates and shows the indicator light green or red for two seconds. Only the success path calls
 * CogMaster.StateHasChanged, which runs the master's own check and, when solved, calls
 * SetPuzzleCompleted here to lock the lever for good.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeverController : MonoBehaviour
{
    public List<PortController> ports;

    private Light indicatorLight;
    private UsableBase usableBase;
    private Notifications notifs;
    private GameObject handle;
    private GameObject player;
    private GameObject masterObject;
    private CogMaster master;
    private Animator animator;
    private PlayerController playerController;
    private CameraController cameraController;
    // Start is called before the first frame update
    void Start()
    {
        // The light is taken as the parent's second child and the handle as this object's second
        // child, so the order of children matters.
        indicatorLight = transform.parent.GetChild(1).GetComponent<Light>();

        // assign object references
        usableBase = gameObject.transform.parent.GetComponent<UsableBase>();
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
        player = GameObject.FindGameObjectWithTag("Player");
        masterObject = GameObject.Find("CogMaster");
        master = masterObject.GetComponent<CogMaster>();
        handle = gameObject.transform.GetChild(1).gameObject;
        animator = handle.GetComponent<Animator>();
        playerController = player.GetComponent<PlayerController>();
        cameraController = player.GetComponent<CameraController>();

        // The light starts hidden, and each sequence switches it on only between its two waits.
        indicatorLight.gameObject.SetActive(false);
    }

    public void PullLever() {

        
        if (CheckAllCorrect())
        {
            StartCoroutine(Success());
        }
        else
        {
            StartCoroutine(Fail());
        }

    }
    public IEnumerator Success()
    {

        // Interaction stays off for the whole four-second sequence, so the lever cannot be pulled
        // again mid-animation.
        usableBase.canInteract = false;

        animator.SetBool("pulled", true);
        yield return new WaitForSeconds(2);
        indicatorLight.color = Color.green;
        indicatorLight.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        indicatorLight.gameObject.SetActive(false);
        animator.SetBool("pulled", false);
        usableBase.canInteract = true;
        // canInteract is set back to true before this call; if the master finds the puzzle solved,
        // it calls SetPuzzleCompleted, which turns it off again.
        master.StateHasChanged();
        
    }

    public IEnumerator Fail()
    {
        usableBase.canInteract = false;

        animator.SetBool("pulled", true);
        yield return new WaitForSeconds(2);
        indicatorLight.color = Color.red;
        indicatorLight.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        indicatorLight.gameObject.SetActive(false);
        animator.SetBool("pulled", false);
        usableBase.canInteract = true;

    }

    public bool CheckAllCorrect()
    {
        // Both checks must pass: every port must be filled, and each filled cog's id must equal
        // the id of its expected item. An empty ports list passes both checks and returns true.
        if(ports.All(p => p.contains != null))
        {
            if(ports.All(p => p.shouldContain.id == p.contains.id))
            {
               return true;
            }
        }
        
        return false;
        
    }

    public void SetPuzzleCompleted()
    {
        usableBase.canInteract = false;
        usableBase.HideInteractText();
    }
}
