using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

// the engine state is static, so tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Clears the stand-in before and after each test and points persistentDataPath at a fresh folder.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected HostTest()
    {
        UnityHost.Reset();
        UnityHost.PersistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
    }

    // no message or coroutine may have thrown or logged an error unless the test cleared it
    public void Dispose()
    {
        string[] errors = UnityHost.Errors.ToArray();
        UnityHost.Reset();
        Assert.True(errors.Length == 0, string.Join("\n", errors));
    }

    protected static string SavePath => Path.Combine(Application.persistentDataPath, "gamesave.save");

    protected static Save ReadSave()
    {
        using FileStream file = File.OpenRead(SavePath);
        return (Save)new BinaryFormatter().Deserialize(file);
    }

    protected static void WriteSave(Save save)
    {
        using FileStream file = File.Create(SavePath);
        new BinaryFormatter().Serialize(file, save);
    }

    protected static GameObject Child(string name, GameObject parent, params Type[] components) => MenuScene.Child(name, parent, components);
}
