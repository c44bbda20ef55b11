using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// BinaryFormatter stores fields by name, so renaming or removing one makes older save files fail
/// to load.
/// </summary>
[System.Serializable]
public class Save
{
    public bool ChapterTwoUnlocked;
    public bool ChapterThreeUnlocked;
    public bool CreditsViewed;
}

/// <summary>
/// Lets the save file's formatter build a Save and no other type.
/// </summary>
public class SaveBinder : SerializationBinder
{
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        // Only the full type name is compared; the assembly name stored in the file is ignored.
        if (typeName != typeof(Save).FullName)
        {
            throw new SerializationException("The save file holds an unexpected type: " + typeName);
        }
        return typeof(Save);
    }
}
