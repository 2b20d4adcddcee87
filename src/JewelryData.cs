/*
 * Holds the jewelry catalogue as a Unity asset and persists which entries are unlocked through
 * PlayerPrefs. SaveDataToPrefs writes, for each of the ten catalogue lists, the positions of its
 * unlocked entries as a comma-separated string under its own key. LoadDataFromPrefs reads those
 * strings back and sets the matching entries to unlocked. So the saved data is only meaningful
 * while each list keeps the same order it had when it was saved.
 * DeleteSelectedJewelryItemsFromPrefs is separate: it clears the current per-piece choices and
 * leaves the unlock keys alone.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// CreateAssetMenu adds this asset type to the editor's Create menu, so catalogue contents and
/// their default unlocked flags are edited in the inspector.
/// </summary>
[CreateAssetMenu(menuName = "JewelryData", fileName = "JewelryData")]
public class JewelryData : ScriptableObject
{
    /// <summary>
    /// Entries are saved by position, not by identity. Inserting or reordering items in any of
    /// these lists makes previously saved indices point at different items.
    /// </summary>
    public List<JewelryPieceData> earringsPrefabs;
    public List<JewelryPieceData> tiarasPrefabs;
    public List<JewelryPieceData> braceletPrefabs;
    public List<JewelryPieceData> necklacePrefabs;

    /// <summary>
    /// These lists are persisted the same way as the piece lists, each under its own
    /// "Jewelry…Unlocked" key.
    /// </summary>
    public List<JewelryMainStoneData> mainStonesPrefabs;
    public List<JewelryStoneData> sideStones;
    public List<JewelryMainStonePatternData> mainStonePatters;
    public List<JewelryBaseColorData> baseColors;
    public List<JewelryMainStoneStickerData> mainStoneStickers;
    public List<JewelryMainStoneColorData> mainStoneColors;

    /// <summary>
    /// Static, so it needs no asset instance. It removes the chosen piece keys and, for each piece
    /// type, the side-stone and base-color keys built as a prefix plus the type name. No unlock
    /// data is touched. Deleting a key that was never set is harmless.
    /// </summary>
    public static void DeleteSelectedJewelryItemsFromPrefs(){
        PlayerPrefs.DeleteKey("Necklace");
        PlayerPrefs.DeleteKey("Bracelet");
        PlayerPrefs.DeleteKey("Tiara");
        PlayerPrefs.DeleteKey("Earrings");

        PlayerPrefs.DeleteKey("SideStones1Necklace");
        PlayerPrefs.DeleteKey("SideStones2Necklace");
        PlayerPrefs.DeleteKey("BaseColorNecklace");

        PlayerPrefs.DeleteKey("SideStones1Bracelet");
        PlayerPrefs.DeleteKey("SideStones2Bracelet");
        PlayerPrefs.DeleteKey("BaseColorBracelet");

         PlayerPrefs.DeleteKey("SideStones1Tiara");
        PlayerPrefs.DeleteKey("SideStones2Tiara");
        PlayerPrefs.DeleteKey("BaseColorTiara");

        PlayerPrefs.DeleteKey("SideStones1Earrings");
        PlayerPrefs.DeleteKey("SideStones2Earrings");
        PlayerPrefs.DeleteKey("BaseColorEarrings");
    }

    /// <summary>
    /// Each block rebuilds the string from empty and appends the list index plus a comma for every
    /// unlocked entry. For example, earrings with only entries 0 and 2 unlocked store "0,2,", and
    /// an empty or fully locked list stores "". PlayerPrefs.Save follows every key, so each key is
    /// flushed to storage as soon as it is written.
    /// </summary>
    public void SaveDataToPrefs(){
        string jewelryPieceUnlocked = "";
        foreach (JewelryPieceData item in earringsPrefabs){
            if (item.unlocked){
                jewelryPieceUnlocked += earringsPrefabs.IndexOf(item).ToString()+",";
            }
        }
        PlayerPrefs.SetString("EarringsUnlocked", jewelryPieceUnlocked);
        PlayerPrefs.Save();

        jewelryPieceUnlocked = "";
        foreach (JewelryPieceData item in tiarasPrefabs){
            if (item.unlocked){
                jewelryPieceUnlocked += tiarasPrefabs.IndexOf(item).ToString()+",";
            }
        }
        PlayerPrefs.SetString("TiarasUnlocked", jewelryPieceUnlocked);
        PlayerPrefs.Save();

        jewelryPieceUnlocked = "";
        foreach (JewelryPieceData item in braceletPrefabs){
            if (item.unlocked){
                jewelryPieceUnlocked += braceletPrefabs.IndexOf(item).ToString()+",";
            }
        }
        PlayerPrefs.SetString("BraceletsUnlocked", jewelryPieceUnlocked);
        PlayerPrefs.Save();

        jewelryPieceUnlocked = "";
        foreach (JewelryPieceData item in necklacePrefabs){
            if (item.unlocked){
                jewelryPieceUnlocked += necklacePrefabs.IndexOf(item).ToString()+",";
            }
        }
        PlayerPrefs.SetString("NecklacesUnlocked", jewelryPieceUnlocked);
        PlayerPrefs.Save();


        jewelryPieceUnlocked = "";
        foreach (JewelryStoneData item in sideStones){
            if (item.unlocked){
                jewelryPieceUnlocked += sideStones.IndexOf(item).ToString()+",";
            }
        }

        PlayerPrefs.SetString("JewelrySideStonesUnlocked", jewelryPieceUnlocked);
        PlayerPrefs.Save();

        jewelryPieceUnlocked = "";
        foreach (JewelryMainStoneData item in mainStonesPrefabs){
            if (item.unlocked){
                jewelryPieceUnlocked += mainStonesPrefabs.IndexOf(item).ToString()+",";
            }
        }
        PlayerPrefs.SetString("JewelryMainStonesUnlocked", jewelryPieceUnlocked);
        PlayerPrefs.Save();

        jewelryPieceUnlocked = "";
        foreach (JewelryMainStonePatternData item in mainStonePatters){
            if (item.unlocked){
                jewelryPieceUnlocked += mainStonePatters.IndexOf(item).ToString()+",";
            }
        }
        PlayerPrefs.SetString("JewelryMainStonePatternsUnlocked", jewelryPieceUnlocked);
        PlayerPrefs.Save();

        jewelryPieceUnlocked = "";
        foreach (JewelryBaseColorData item in baseColors){
            if (item.unlocked){
                jewelryPieceUnlocked += baseColors.IndexOf(item).ToString()+",";
            }
        }
        PlayerPrefs.SetString("JewelryBaseColorsUnlocked", jewelryPieceUnlocked);
        PlayerPrefs.Save();

        jewelryPieceUnlocked = "";
        foreach (JewelryMainStoneStickerData item in mainStoneStickers){
            if (item.unlocked){
                jewelryPieceUnlocked += mainStoneStickers.IndexOf(item).ToString()+",";
            }
        }
        PlayerPrefs.SetString("JewelryMainStoneStickersUnlocked", jewelryPieceUnlocked);
        PlayerPrefs.Save();

        jewelryPieceUnlocked = "";
        foreach (JewelryMainStoneColorData item in mainStoneColors){
            if (item.unlocked){
                jewelryPieceUnlocked += mainStoneColors.IndexOf(item).ToString()+",";
            }
        }
        PlayerPrefs.SetString("JewelryMainStoneColorsUnlocked", jewelryPieceUnlocked);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Only sets flags to true. Entries already unlocked in the asset stay unlocked, whatever the
    /// saved string says. A missing key leaves that list unchanged.
    /// </summary>
    public void LoadDataFromPrefs(){
        // Each run of word characters is one index. For "0,2," the matches are "0" and "2"; the
        // trailing comma yields no empty match, and an empty string yields none at all.
        Regex reg = new Regex(@"[\w]+");

        if (PlayerPrefs.HasKey("EarringsUnlocked")){
            string jewelryPieceUnlocked = PlayerPrefs.GetString("EarringsUnlocked");

            foreach (Match m in reg.Matches(jewelryPieceUnlocked)){
                // The parsed number is used directly as a list index. A saved index at or beyond
                // the list's current count throws, and so does any non-numeric run, so stored data
                // must match the asset's current layout.
                earringsPrefabs[Int32.Parse(m.Value)].unlocked = true;
            }
        }
        if (PlayerPrefs.HasKey("TiarasUnlocked")){
            string jewelryPieceUnlocked = PlayerPrefs.GetString("TiarasUnlocked");

            foreach (Match m in reg.Matches(jewelryPieceUnlocked)){
                tiarasPrefabs[Int32.Parse(m.Value)].unlocked = true;
            }
        }
        if (PlayerPrefs.HasKey("BraceletsUnlocked")){
            string jewelryPieceUnlocked = PlayerPrefs.GetString("BraceletsUnlocked");

            foreach (Match m in reg.Matches(jewelryPieceUnlocked)){
                braceletPrefabs[Int32.Parse(m.Value)].unlocked = true;
            }
        }
        if (PlayerPrefs.HasKey("NecklacesUnlocked")){
            string jewelryPieceUnlocked = PlayerPrefs.GetString("NecklacesUnlocked");

            foreach(Match m in reg.Matches(jewelryPieceUnlocked)){
                necklacePrefabs[Int32.Parse(m.Value)].unlocked = true;
            }
        }
        if (PlayerPrefs.HasKey("JewelrySideStonesUnlocked")){
            string jewelrySideStonesUnlocked = PlayerPrefs.GetString("JewelrySideStonesUnlocked");
            foreach(Match m in reg.Matches(jewelrySideStonesUnlocked)){
                sideStones[Int32.Parse(m.Value)].unlocked = true;
            }
        }
        if (PlayerPrefs.HasKey("JewelryMainStonesUnlocked")){
            string jewelryMainStonesUnlocked = PlayerPrefs.GetString("JewelryMainStonesUnlocked");

            foreach(Match m in reg.Matches(jewelryMainStonesUnlocked)){
                mainStonesPrefabs[Int32.Parse(m.Value)].unlocked = true;
            }
        }
        if (PlayerPrefs.HasKey("JewelryMainStonePatternsUnlocked")){
            string jewelryMainStonePatternsUnlocked = PlayerPrefs.GetString("JewelryMainStonePatternsUnlocked");

            foreach(Match m in reg.Matches(jewelryMainStonePatternsUnlocked)){
                mainStonePatters[Int32.Parse(m.Value)].unlocked = true;
            }
        }
        if (PlayerPrefs.HasKey("JewelryBaseColorsUnlocked")){
            string jewelryBaseColorsUnlocked = PlayerPrefs.GetString("JewelryBaseColorsUnlocked");

            foreach(Match m in reg.Matches(jewelryBaseColorsUnlocked)){
                baseColors[Int32.Parse(m.Value)].unlocked = true;
            }
        }
        if (PlayerPrefs.HasKey("JewelryMainStoneStickersUnlocked")){
            string jewelryMainStoneStickersUnlocked = PlayerPrefs.GetString("JewelryMainStoneStickersUnlocked");

            foreach(Match m in reg.Matches(jewelryMainStoneStickersUnlocked)){
                mainStoneStickers[Int32.Parse(m.Value)].unlocked = true;
            }
        }
        if (PlayerPrefs.HasKey("JewelryMainStoneColorsUnlocked")){
            string jewelryMainStoneColorsUnlocked = PlayerPrefs.GetString("JewelryMainStoneColorsUnlocked");

            foreach(Match m in reg.Matches(jewelryMainStoneColorsUnlocked)){
                mainStoneColors[Int32.Parse(m.Value)].unlocked = true;
            }
        }
    }
    
}

/// <summary>
/// Serializable lets Unity show and store these entries inside the asset's lists. The unlocked flag
/// in each is the value the save and load methods persist.
/// </summary>
[Serializable]
public class JewelryPieceData
{
    public Sprite shape;
    public GameObject piece;
    public bool unlocked;
}

[Serializable]
public class JewelryStoneData
{
    public Sprite sideStone;
    public bool unlocked;
}

[Serializable]
public class JewelryMainStonePatternData
{
    public Sprite stonePattern;
    public bool unlocked;
}

[Serializable]
public class JewelryBaseColorData
{
    public Color baseColor;
    public bool unlocked;
}

[Serializable]
public class JewelryMainStoneColorData
{
    public Color mainStoneColor;
    public bool unlocked;
}

[Serializable]
public class JewelryMainStoneStickerData
{
    public Sprite mainStoneSticker;
    public bool unlocked;
}

/// <summary>
/// Main stone entries carry a prefab instead of a piece object, and they are persisted under
/// "JewelryMainStonesUnlocked".
/// </summary>
[Serializable]
public class JewelryMainStoneData
{
    public Sprite shape;
    public GameObject prefab;
    public bool unlocked;
}
