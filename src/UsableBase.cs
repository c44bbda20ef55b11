using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider))]
public class UsableBase : MonoBehaviour
{
    [Tooltip("The range from which the player can interact with the object")]
    public int castRange;
    [Tooltip("Can the object currently be interacted with")]
    public bool canInteract = true;
    [Tooltip("The text to appear when the player looks at the object")]
    public string interactText;
    [Tooltip("The event called on interact")]
    public UnityEvent interactEvent;
    [Tooltip("Optional- Objective required to interact with the usable")]
    public Objective ReqObjective;
    [Tooltip("Optional- Inventory item required to interact with the usable")]
    public InventoryItem ReqItem;
    private bool playerInTrigger;
    private GameObject interactTextObject;
    private ObjectiveHandler objHandler;
    private InventoryHandler invHandler;
    private GameObject player;
    private GameObject EIcon;
    private GameObject LockedIcon;

    private void Awake()
    {
        // ensure that the trigger collider is setup correctly
        if (!GetComponent<Collider>().isTrigger)
        {
            Debug.LogError("Please set the sphere collider to be a trigger.");
            // Disabling the component stops Update, so the object can never be used, but the
            // trigger callbacks still run.
            enabled = false;
            return;
        }
    }
    private void Start()
    {
        interactTextObject = FindInactiveObject.ByName("InteractText");
        player = GameObject.FindGameObjectWithTag("Player");
        objHandler = player.GetComponent<ObjectiveHandler>();
        invHandler = player.GetComponent<InventoryHandler>();
        EIcon = interactTextObject.transform.GetChild(0).gameObject;
        LockedIcon = interactTextObject.transform.GetChild(2).gameObject;
    }

    // determine if player is in the area of the object
    private void OnTriggerEnter(Collider collider)
    {
        if (!collider.CompareTag("Player"))
        {
            return;
        }

        // get eicon on enter
        playerInTrigger = true;
        EIcon.SetActive(true);
        LockedIcon.SetActive(false);

    }

    // determine if player is out of range of the object
    private void OnTriggerExit(Collider collider)
    {
        if (!collider.CompareTag("Player"))
        {
            return;
        }

        playerInTrigger = false;
        if (interactTextObject.activeSelf)
        {
            HideInteractText();
        }
    }

    // check if the player has looked at the object
    private void Update()
    {
        if (playerInTrigger && MeetsReqs())
        {
            CheckForRayCastHit();
        }
    }

    // when the player is in the area of the object, check to see
    // if they are actively looking at the object
    private void CheckForRayCastHit()
    {
        GameObject CamMain = GameObject.FindGameObjectWithTag("MainCamera");
        // The prompt uses the collider on the first child, not this object's trigger collider.
        Collider rayCollider = gameObject.transform.GetChild(0).gameObject.GetComponent<Collider>();

        // create a ray the shoots from the camera forwards
        Ray ray = new Ray(CamMain.transform.position, CamMain.transform.forward);

        // determine if the ray hit this object, and show ui if so
        if (rayCollider.Raycast(ray, out RaycastHit _, castRange) && canInteract)
        {
            ShowInteractText();
            // check to see if the player is trying to interact
            if (Input.GetKeyDown(KeyCode.E))
            {
                // call interact method
                DoInteract();
            }
        }
        // do not interact: looking away, or the object can't be used right now
        else if (interactTextObject.activeSelf)
        {
            HideInteractText();
            // This puts the E icon back and restores OPEN or CLOSE after a locked attempt changed
            // the prompt.
            ResetFromDoor();
        }
    }

    public void ShowInteractText()
    {
        interactTextObject.SetActive(true);
        // The first TextMeshPro text under InteractText is taken as the prompt label.
        TMPro.TextMeshProUGUI theText = interactTextObject.GetComponentsInChildren<TMPro.TextMeshProUGUI>()[0];
        theText.text = interactText;
    }

    public void HideInteractText()
    {
        interactTextObject.SetActive(false);
    }

    /// <summary>
    /// method to reset the crosshair from lock mode
    /// </summary>
    public void ResetFromDoor()
    {
        EIcon.SetActive(true);
        LockedIcon.SetActive(false);
        if (GetComponent<Door>())
        {
            Door door = GetComponent<Door>();
            interactText = (door.DoorIsOpen ? "CLOSE" : "OPEN");
        }
    }

    // invoke the interact event
    private void DoInteract()
    {
        interactEvent.Invoke();
    }

    /// <summary>
    /// test method for unity events
    /// </summary>
    public void InteractTest()
    {
        Debug.Log("object " + gameObject.name + " Interact Test Worked");
    }

    /// <summary>
    /// method to check if potential conditions are met for player to interact with object
    /// </summary>
    /// <returns></returns>
    public bool MeetsReqs()
    {
        bool canInt = false;
        // With both requirements set, either one is enough, since each check can only set the
        // result to true.
        if (ReqObjective == null && ReqItem == null)
        {
            // no conditions set
            canInt = true;
        }
        if (ReqObjective != null)
        {
            // objective condition check
            if (objHandler.objectives.Contains(ReqObjective))
            {
                canInt = true;
            }
        }
        if (ReqItem != null)
        {
            // inventory item condition check
            if (invHandler.inventory.Contains(ReqItem))
            {
                canInt = true;
            }
        }

        return canInt;
    }
}
