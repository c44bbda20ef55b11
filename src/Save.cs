using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[System.Serializable]
public class Save
{
    public bool ChapterTwoUnlocked;
    public bool ChapterThreeUnlocked;
    public bool CreditsViewed;
}
