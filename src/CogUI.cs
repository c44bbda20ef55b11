/*
 * Connects the shared cog placement menu to whichever port opened it. PortController.PlaceCog
 * first registers itself with SetCurrentPort and sets which buttons are enabled through InitUI.
 * Each button handler then hands the matching item, or nothing, back to that port's
 * SubmitPlacement.
 */
using UnityEngine;
using UnityEngine.UI;

public class CogUI : MonoBehaviour
{
    public InventoryItem largeCog;
    public InventoryItem mediumCog;
    public InventoryItem smallCogs;

    private Button largeCogButton;
    private Button mediumCogButton;
    private Button smallCogsButton;
    private PortController currentPort;
    // Start is called before the first frame update
    void Start()
    {
        // The three buttons are found by name under the first child of CogPlacer, so renaming or
        // reordering that hierarchy breaks these lookups.
        Transform cogPlacer = gameObject.transform.Find("CogPlacer");
        Transform childMenu = cogPlacer.GetChild(0);
        largeCogButton = childMenu.Find("PlaceLarge").gameObject.GetComponent<Button>();
        mediumCogButton = childMenu.Find("PlaceMedium").gameObject.GetComponent<Button>();
        smallCogsButton = childMenu.Find("PlaceSmall").gameObject.GetComponent<Button>();
    }

    public void SetCurrentPort(PortController toSet)
    {
        currentPort = toSet;
    }

    public void InitUI(bool hasLarge, bool hasMedium, bool hasSmall)
    {
        largeCogButton.enabled = hasLarge;
        mediumCogButton.enabled = hasMedium;
        smallCogsButton.enabled = hasSmall;
    }

    public void PlaceLargeCog()
    {
        currentPort.SubmitPlacement(largeCog);
    }
    public void PlaceMediumCog()
    {
        currentPort.SubmitPlacement(mediumCog);
    }
    public void PlaceSmallCogs()
    {
        currentPort.SubmitPlacement(smallCogs);
    }
    public void CancelPlace()
    {
        // With no argument the port receives null, which it treats as a cancelled placement,
        // clearing its containsCog flag.
        currentPort.SubmitPlacement();
    }
}
