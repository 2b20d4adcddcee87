using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty PlayerPrefs in a file of its own and the scripts' statics at their
/// start values, plays through the example host, and fails on any exception that a script threw.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected HostTest()
    {
        PlayerPrefs.Open(Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt"));
        PlayerPrefs.DeleteAll();
        SoundManager.musicOn = SoundManager.soundOn = 1;
        SDKManager.Instance.videoWatched = true;
        JewelryMakerManager.chosenJewelryType = JewelryType.Earrings;
        foreach (MainStoneStruct stone in new[] { GlobalVariables.DecoratedMainStoneData, GlobalVariables.earringMainStoneData, GlobalVariables.braceletMainStoneData, GlobalVariables.necklaceMainStoneData, GlobalVariables.tiaraMainStoneData })
        {
            stone.Clear();
            stone.mainStonePrefab = null;
        }
        Engine.Reset();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.errors);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Host.Execute(command);
    }

    protected static GameObject Get(string path)
    {
        GameObject go = Host.Find(path);
        Assert.True(go != null, "no object at " + path);
        return go;
    }

    protected static T Get<T>(string path)
    {
        return Get(path).GetComponent<T>();
    }

    /// <summary>The name of the sprite that the object's Image shows, or null.</summary>
    protected static string Sprite(string path)
    {
        Sprite sprite = Get<UnityEngine.UI.Image>(path).sprite;
        return sprite ? sprite.name : null;
    }

    protected static readonly string[] Tools = { "ItemWelder", "ItemCloth", "ItemHammer" };

    /// <summary>Drags a repair tool over the targets at these x (the row of its kind) and lets them fade.</summary>
    protected static void Tool(int tool, params int[] xs)
    {
        foreach (int x in xs)
            Do("drag Canvas/JewelryMakerMenu/Items/" + Tools[tool] + " " + x + " " + (1 - tool));
        Do("wait 0.3");
    }

    /// <summary>What the commands print (Debug.Log included).</summary>
    protected static string Output(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { Do(commands); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
