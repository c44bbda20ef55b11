using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class Notifications : MonoBehaviour
{
    [Tooltip("The prefab of the notification popup")]
    public GameObject popupPrefab;

    // Audio source for notification sound
    private AudioSource notificationAudio;

    private GameObject viewPort;

    // Start is called before the first frame update
    void Start()
    {
        // Find the viewport for the notification scrollbar to assign prefabs
        viewPort = GameObject.Find("NotifContent");

        // Assign audio source
        notificationAudio = GetComponent<AudioSource>();
    }

    // Create notification popup for inventory item
    public IEnumerator NotifItem(string prefix, InventoryItem item)
    {
        // Merge name and value
        string popup = prefix + ": " + item.displayName;

        // The popup is parented with worldPositionStays false so it takes the viewport's layout
        // instead of keeping its spawn transform.
        GameObject newButton = Instantiate(popupPrefab);
        newButton.transform.SetParent(viewPort.transform, false);
        newButton.GetComponentInChildren<TextMeshProUGUI>().text = popup;

        // Play item notification sound
        if (!notificationAudio.isPlaying)
        {
            notificationAudio.Play();
        }

        // Fade on, wait, fade off, destroy
        yield return fadeNotif(1f, 0.3f, newButton.GetComponent<CanvasGroup>());
        yield return new WaitForSeconds(3f);
        yield return fadeNotif(0f, 0.3f, newButton.GetComponent<CanvasGroup>());
        Destroy(newButton);
    }

    // Create notification popup for new objective
    public IEnumerator NotifObjective(string prefix, Objective obj)
    {
        // Merge name and value
        string popup = prefix + ": " + obj.displayName;

        GameObject newButton = Instantiate(popupPrefab);
        newButton.transform.SetParent(viewPort.transform, false);
        newButton.GetComponentInChildren<TextMeshProUGUI>().text = popup;

        // Play item notification sound
        if (!notificationAudio.isPlaying)
        {
            notificationAudio.Play();
        }

        // Fade on, wait, fade off, destroy
        yield return fadeNotif(1f, 0.3f, newButton.GetComponent<CanvasGroup>());
        yield return new WaitForSeconds(3f);
        yield return fadeNotif(0f, 0.3f, newButton.GetComponent<CanvasGroup>());
        Destroy(newButton);
    }

    // Create notification popup for new note
    public IEnumerator NotifNote(string prefix, Note note)
    {
        // Merge name and value
        string popup = prefix + ": " + note.displayName;

        GameObject newButton = Instantiate(popupPrefab);
        newButton.transform.SetParent(viewPort.transform, false);
        newButton.GetComponentInChildren<TextMeshProUGUI>().text = popup;

        // Play item notification sound
        if (!notificationAudio.isPlaying)
        {
            notificationAudio.Play();
        }

        // Fade on, wait, fade off, destroy
        yield return fadeNotif(1f, 0.3f, newButton.GetComponent<CanvasGroup>());
        yield return new WaitForSeconds(3f);
        yield return fadeNotif(0f, 0.3f, newButton.GetComponent<CanvasGroup>());
        Destroy(newButton);
    }

    // Create notification popup for tutorials
    public IEnumerator NotifTutorial(string TutorialMessage)
    {
        // The tutorial popup shows the message as given, with no prefix.
        GameObject newButton = Instantiate(popupPrefab);
        newButton.transform.SetParent(viewPort.transform, false);

        newButton.GetComponentInChildren<TextMeshProUGUI>().text = TutorialMessage;

        // Play item notification sound
        if (!notificationAudio.isPlaying)
        {
            notificationAudio.Play();
        }

        // Fade on, wait, fade off, destroy
        yield return fadeNotif(1f, 0.3f, newButton.GetComponent<CanvasGroup>());
        yield return new WaitForSeconds(3f);
        yield return fadeNotif(0f, 0.3f, newButton.GetComponent<CanvasGroup>());
        Destroy(newButton);
    }

    /// <summary>
    /// Fades the group's alpha from its current value to targetValue over duration seconds, one
    /// step per frame.
    /// </summary>
    private IEnumerator fadeNotif(float targetValue, float duration, CanvasGroup canvas)
    {
        float startValue = canvas.alpha;
        float time = 0;

        while (time < duration)
        {
            // With a 0.3 s fade at 0.1 s frames the steps are 0, 1/3 and 2/3 of the way, and the
            // final set below makes the end value exact.
            canvas.alpha = Mathf.Lerp(startValue, targetValue, time / duration);
            // Scaled delta time is used, so with a time scale of 0 a fade would never finish.
            time += Time.deltaTime;
            yield return null;
        }

        canvas.alpha = targetValue;
    }

}
