/*
 * Objective asset, created from the asset menu, carrying a completion flag, display names, a goal
 * summary and a list of hints.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "New Objective", menuName = "Objective", order = 52)]
public class Objective : ScriptableObject
{
    [Tooltip("The id of the objective for inventory sorting")]
    public int id;
    /// <summary>
    /// Any code holding a reference to this asset sees the same flag.
    /// </summary>
    [Tooltip("Is the objective completed or not")]
    public bool completed;
    [Tooltip("Camel cased version of the objective name")]
    public string longName;
    [Tooltip("The name the objective uses in menus")]
    public string displayName;
    [Tooltip("Text summary of the player's goal for this objective")]
    public string summary;
    [Tooltip("Any hints associated with the objective")]
    public List<string> hints;
}
