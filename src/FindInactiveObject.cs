using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class FindInactiveObject
{
    // Function that returns an inactive GameObject if it finds one, or returns null if it finds none.
    public static GameObject ByName(string name)
    {
        // FindObjectsOfTypeAll also returns inactive objects. The hideFlags check skips any object
        // that has hide flags set.
        Transform[] allObject = Resources.FindObjectsOfTypeAll<Transform>();
        foreach (Transform trans in allObject)
        {
            // Active objects match as well. The first match in array order wins, so names should
            // be unique.
            if (trans.hideFlags == HideFlags.None && trans.name == name)
            {
                return trans.gameObject;
            }
        }
        return null;
    }

    // Gets an inactive TMP component. This is useful for retrieving slot number displays in the objective menu.
    public static TextMeshProUGUI TMPROByName(string name)
    {
        TextMeshProUGUI[] allObject = Resources.FindObjectsOfTypeAll<TextMeshProUGUI>();
        foreach (TextMeshProUGUI trans in allObject)
        {
            if (trans.hideFlags == HideFlags.None && trans.name == name)
            {
                return trans;
            }
        }
        return null;
    }

    // Function that returns the first inactive GameObject of a certain tag, or returns null if it finds none.
    public static GameObject ByTag(string tag)
    {
        // Same scan as ByName, matching on tag instead of name. Only the first match is returned.
        Transform[] allObject = Resources.FindObjectsOfTypeAll<Transform>();
        foreach (Transform trans in allObject)
        {
            if (trans.hideFlags == HideFlags.None && trans.tag == tag)
            {
                return trans.gameObject;
            }
        }
        return null;
    }

    // Function that returns a List of inactive GameObjects of a certain tag, which is empty if it finds none.
    public static List<GameObject> MultiByTag(string tag)
    {
        // Never returns null. When nothing matches, the list is empty.
        List<GameObject> allTransList = new List<GameObject>();
        Transform[] allObject = Resources.FindObjectsOfTypeAll<Transform>();
        foreach (Transform trans in allObject)
        {
            if (trans.hideFlags == HideFlags.None && trans.tag == tag)
            {
                allTransList.Add(trans.gameObject);
            }
        }
        return allTransList;
    }
}
