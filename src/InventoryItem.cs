/*
 * Inventory item asset holding a sort id, names and a description shown in menus.
 */
using UnityEngine;

/// <summary>
/// Order 51 places it before Objective (52) and Note (53) in the Create menu.
/// </summary>
[CreateAssetMenu(fileName = "New Inventory Item", menuName = "Inventory Item", order = 51)]
public class InventoryItem : ScriptableObject
{
    [Tooltip("The id of the inventory item for menu sorting")]
    public int id;
    [Tooltip("Camel cased version of the inventory item name")]
    public string longName;
    [Tooltip("The name the inventory item uses for menus")]
    public string displayName;
    [Tooltip("A longer description of the item")]
    public string description;
}
