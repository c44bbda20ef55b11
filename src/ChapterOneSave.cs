/*
 * Unlocks chapter two by reading the Save from the existing save file and setting its flag, then
 * truncating the file and writing the object back from the start.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class ChapterOneSave
{
    public static void CompleteChapterOne()
    {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SaveBinder();
        string filePath = Application.persistentDataPath + "/gamesave.save";
        using FileStream file = File.Open(filePath, FileMode.Open);
        Save data = (Save)bf.Deserialize(file);
        data.ChapterTwoUnlocked = true;
        file.SetLength(0);
        bf.Serialize(file, data);
        file.Close();
    }
}
