using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// class for allowing usables to display a note on interaction
/// </summary>
class Readable : MonoBehaviour
{
    [Tooltip("The note to be read on interact")]
    public Note toRead;
    [Tooltip("The sound to play on interact")]
    public AudioClip openSound;
    [Tooltip("The sound to play on close")]
    public AudioClip closeSound;
    [Tooltip("Optional - objectives to add on interact")]
    public List<Objective> objectivesToAdd;
    [Tooltip("Optional - objectives to remove on interact")]
    public List<Objective> objectivesToRemove;
    [Tooltip("Optional - objective to add a hint to on interact")]
    public Objective objectiveToHint;
    [Tooltip("Optional - a hint to add to an objective on interact")]
    public string hintToAdd;
    private GameObject player;
    private GameObject crossHair;
    private NoteHandler noteHandler;
    private ObjectiveHandler objHandler;
    private TextMeshProUGUI noteTitleText;
    private TextMeshProUGUI noteTextText;
    private GameObject noteTitleArea;
    private GameObject noteTextArea;
    private GameObject noteUI;
    private GameObject interactTextObject;
    private AudioSource audioSource;
    private UsableBase usableBase;

    void Start()
    {
        // initialise components
        player = GameObject.FindGameObjectWithTag("Player");
        crossHair = GameObject.Find("CrossHair");
        noteTitleArea = FindInactiveObject.ByName("TitleTextArea");
        noteTextArea = FindInactiveObject.ByName("NoteTextArea");
        noteUI = FindInactiveObject.ByName("Readable");
        interactTextObject = FindInactiveObject.ByName("InteractText");
        audioSource = player.GetComponent<AudioSource>();
        noteHandler = player.GetComponent<NoteHandler>();
        objHandler = player.GetComponent<ObjectiveHandler>();
        noteTitleText = noteTitleArea.GetComponent<TextMeshProUGUI>();
        noteTextText = noteTextArea.GetComponent<TextMeshProUGUI>();
        usableBase = gameObject.GetComponent<UsableBase>();
    }

    /// <summary>
    /// late update method for note handling to ensure it comes after usable base canInteract switch back to true
    /// </summary>
    private void LateUpdate()
    {
        // check if note ui should be closed
        if (noteUI.activeSelf)
        {
            // Only the Readable whose note is showing reacts, since every Readable in the scene
            // shares the same note UI.
            if (noteTitleText.text == toRead.displayName)
            {
                if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.Escape))
                {
                    CloseNoteUI();
                }
            }
        }
    }

    /// <summary>
    /// method to display the note ui on interact
    /// </summary>
    public void OpenNoteUI()
    {
        // Opening a note pauses the game; CloseNoteUI sets time scale back to 1.
        Time.timeScale = 0f;
        usableBase.canInteract = false;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        noteTitleText.text = toRead.displayName;
        noteTextText.text = toRead.bodyText.ToString();
        crossHair.SetActive(false);
        noteUI.SetActive(true);
        // check if scroll exists
        if (GameObject.FindGameObjectsWithTag("ReadableScroll").Length != 0)
        {
            // set scroll bar to be at the top of the note
            GameObject.FindGameObjectWithTag("ReadableScroll").GetComponent<Scrollbar>().value = 1.0f;
        }
        Sounds.PlaySound(openSound, audioSource);
    }

    /// <summary>
    /// method to close the note ui
    /// </summary>
    public void CloseNoteUI()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        noteTitleText.text = string.Empty;
        noteTextText.text = string.Empty;
        noteUI.SetActive(false);
        interactTextObject.SetActive(false);
        // The readable object itself is hidden once read, so the note can be opened only once.
        gameObject.SetActive(false);
        crossHair.SetActive(true);
        // Objectives and hints are applied on close, not on open.
        AddNote();

        // update objectives if necessary
        if (objectivesToAdd.Count != 0)
        {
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
        Sounds.PlaySound(closeSound, audioSource);
        usableBase.canInteract = true;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// method to add the note to the player's inventory
    /// </summary>
    public void AddNote()
    {
        noteHandler.AddNote(toRead);
        Debug.Log("Picked up " + toRead);
    }

    /// <summary>
    /// method to remove objective when the usable is interacted with 
    /// </summary>
    public void RemoveObjectives()
    {
        foreach (Objective o in objectivesToRemove)
        {
            objHandler.RemoveObjective(o);
        }
    }

    /// <summary>
    /// method to add optional objectives when the usable is interacted with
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
};
