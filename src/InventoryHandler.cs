/*
 * Holds the player's item list and looks up, adds or removes items in it, announcing each
 * successful add or removal through the NotifArea notifications. Adding an item already present,
 * or removing one that is absent, only logs a message and returns false, so the list never holds
 * duplicates.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Common;

public class InventoryHandler : MonoBehaviour
{
    [Tooltip("All items belonging to the player")]
    public List<InventoryItem> inventory;

    Notifications notifs;

    // same start method for each item handler
    void Start()
    {
        // AddInventoryItem and RemoveInventoryItem start their notification coroutines from this
        // reference, so they depend on Start having run first.
        notifs = GameObject.Find("NotifArea").GetComponent<Notifications>();
    }

    // same methods for each item handler
    public InventoryItem ReturnInventoryItem(int id)
    {
        // Returns the first item whose id matches, or null when none does.
        return inventory.Find(i => i.id == id);
    }

    public bool CheckForItem(InventoryItem item)
    {
        if (inventory.Contains(item))
        {
            Debug.Log($"Inventory item {item} exists in list");
            return true;
        }
        else
        {
            Debug.Log($"Inventory item {item} does not exist in list");
            return false;
        }
    }

    /// <summary>
    /// PortController.RemoveCog gives a placed cog back through this method, and the Contains check
    /// keeps that cog from being listed twice.
    /// </summary>
    public bool AddInventoryItem(InventoryItem item)
    {
        if (!inventory.Contains(item))
        {
            inventory.Add(item);
            StartCoroutine(notifs.NotifItem("New Item", item));
            return true;
        }
        else
        {
            Debug.Log($"Inventory item {item} already exists in list");
            return false;
        }
    }

    public bool RemoveInventoryItem(InventoryItem item)
    {
        if (inventory.Contains(item))
        {
            inventory.Remove(item);
            StartCoroutine(notifs.NotifItem("Used Item", item));
            return true;
        }
        else
        {
            Debug.Log($"Inventory item {item} does not exist in list");
            return false;
        }
    }
}
