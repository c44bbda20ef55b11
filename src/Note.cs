/*
 * Note asset whose id sorts it in menus and whose names label it there.
 */
using UnityEngine;

// Stores Note information as a scriptable object
[CreateAssetMenuAttribute(fileName = "New Note", menuName = "Note", order = 53)]
public class Note : ScriptableObject
{
    [Tooltip("The id of the note for menu sorting")]
    public int id;
    [Tooltip("Camel cased version of the note name")]
    public string longName;
    [Tooltip("The name the note uses in menus")]
    public string displayName;
    /// <summary>
    /// The note's body is read from this asset rather than stored inline as a string.
    /// </summary>
    [Tooltip("Body text of the note stored as an external text asset")]
    public TextAsset bodyText;
}
