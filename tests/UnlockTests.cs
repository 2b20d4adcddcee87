/*
 * Tests that a watched ad unlocks items in each scene and that unlock flags survive a save and
 * reload through PlayerPrefs. The theory opens a category, taps a locked item with and without a
 * watched video, and then restarts the scene to check the saved list. The fact marks items
 * unlocked on fresh asset data, saves it, and loads it into new data for comparison.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class UnlockTests : HostTest
{
    /// <summary>
    /// Shared path from a menu down to its list of decoration choices.
    /// </summary>
    const string Choices = "/DecorationItems/DecorationChoices/DecorationChoicesScroll/ChoicesHolder/";

    [Theory]
    [InlineData("DressUp", "call DressUpGameManager OpenShoesCategory", "Canvas/MenuHolder/AnimationHolder/DressUpInterface/ItemSelectScroll/Viewport/Content/#2/Lock", "GirlShoesUnlocked")]
    [InlineData("JewelryMaker", "", "Canvas/JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces/#2/LockImage", "TiarasUnlocked")]
    [InlineData("JewelryMaker", "call JewelryMakerManager OpenBaseColorsMenu", "Canvas/JewelryMakerMenu" + Choices + "#3/Lock", "JewelryBaseColorsUnlocked")]
    [InlineData("JewelryMaker", "call JewelryMakerManager OpenMainStoneDecorationMenu;call JewelryMakerManager OpenMainStonePatternsSelectMenu", "Canvas/MainStoneDecorationMenu" + Choices + "#2/Lock", "JewelryMainStonePatternsUnlocked")]
    [InlineData("MakeUp", "call MakeUpManager OpenEyeLashesCategory", "Canvas/InterfaceHolder/ItemSelectScroll/Viewport/Content/#3/Lock", "EyeLashesUnlocked")]
    public void AWatchedAdUnlocksTheItemHidesItsLockAndSavesIt(string scene, string open, string lockPath, string key)
    {
        // Set before Start so the jewelry scenes open on tiara pieces.
        JewelryMakerManager.chosenJewelryType = JewelryType.Tiara;
        Host.Start(scene);
        // The item is the lock's parent and the index follows '#'. For example, ".../#2/Lock"
        // gives the item ".../#2" and the index "2".
        string item = lockPath.Substring(0, lockPath.LastIndexOf('/'));
        string index = item.Substring(item.LastIndexOf('#') + 1);
        // A row may need several commands, so they are joined with ';'.
        Do(open.Split(';'));
        SDKManager.Instance.videoWatched = false;
        Do("click " + item);
        Assert.True(Get(lockPath).activeSelf);
        // The saved key is a list of indices, each followed by a comma. For index 2 the entry is
        // "2,".
        Assert.DoesNotContain(index + ",", PlayerPrefs.GetString(key));

        SDKManager.Instance.videoWatched = true;
        Assert.Contains("SDK: Reward", Output("click " + item));
        Assert.False(Get(lockPath).activeSelf);
        Assert.Contains(index + ",", PlayerPrefs.GetString(key));
        // A fresh start must read the saved list and keep the lock hidden.
        Host.Start(scene);
        Do(open.Split(';'));
        Assert.False(Get(lockPath).activeSelf);
    }

    /// <summary>
    /// For each generic list field, collects the unlocked flags of entries that have one. Entries
    /// without the field give null, which OfType&lt;bool&gt; drops.
    /// </summary>
    static bool[][] Flags(ScriptableObject data)
    {
        return data.GetType().GetFields().Where(f => f.FieldType.IsGenericType)
            .Select(f => ((IList)f.GetValue(data)).Cast<object>().Select(e => e.GetType().GetField("unlocked")?.GetValue(e)).OfType<bool>().ToArray())
            .ToArray();
    }

    [Fact]
    public void EveryUnlockedItemOfEveryListComesBackAfterARestart()
    {
        // Marks only the third entry of each list, except mainStonePatters. Lists with fewer than
        // three entries are left as they are.
        Assets before = new Assets();
        ScriptableObject[] assets = { before.girls, before.makeUp, before.jewelry };
        foreach (ScriptableObject data in assets)
            foreach (FieldInfo list in data.GetType().GetFields().Where(f => f.FieldType.IsGenericType && f.Name != "mainStonePatters"))
                foreach (object entry in ((IList)list.GetValue(data)).Cast<object>().Skip(2).Take(1))
                    entry.GetType().GetField("unlocked")?.SetValue(entry, true);
        before.girls.SaveUnlockedDataToPrefs();
        before.makeUp.SaveDataToPrefs();
        before.jewelry.SaveDataToPrefs();

        // New asset data, so every flag checked next comes only from PlayerPrefs.
        Assets after = new Assets();
        after.girls.LoadDataFromPrefs();
        after.makeUp.LoadDataFromPrefs();
        after.jewelry.LoadDataFromPrefs();
        Assert.Equal(new[] { true, true, true }, after.jewelry.mainStonesPrefabs.Select(s => s.unlocked));
        // The untouched third pattern stays locked, and the fourth sock stays locked because only
        // the third was marked.
        Assert.Equal(new[] { true, true, false }, after.jewelry.mainStonePatters.Select(s => s.unlocked));
        Assert.Equal(new[] { true, true, true, false }, after.girls.socks.Select(s => s.unlocked));
        // Every list of all three assets must read back exactly as it was saved.
        Assert.Equal(assets.Select(Flags), new ScriptableObject[] { after.girls, after.makeUp, after.jewelry }.Select(Flags));
    }
}
