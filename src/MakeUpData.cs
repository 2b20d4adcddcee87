/*
 * Holds a ScriptableObject catalog of makeup and hair items and keeps which of them are unlocked
 * in PlayerPrefs. SaveDataToPrefs writes each list's unlocked positions as a comma-terminated
 * string under its own key, and LoadDataFromPrefs reads those strings back and flags the items at
 * those positions. Because unlock state is stored by list index, the order of items in the asset
 * must stay the same between a save and a later load. DeleteChosenMakeUpFromPrefs removes a
 * separate set of keys and leaves the unlock strings in place.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

[System.Serializable]
public class MainStoneStruct
{
    public Sprite pattern;
    public Color color;
    public GameObject mainStonePrefab;
    /// <summary>
    /// The four sticker lists are parallel: entry k of each list describes the same sticker, so
    /// they must be added to and cleared together.
    /// </summary>
    public List<Sprite> stickers;
    public List<Vector3> stickerPositions;
    public List<Vector2> stickerDeltaSizes;
    public List<Quaternion> stickerRotations;

    /// <summary>
    /// Resets pattern and color and empties every sticker list, but keeps mainStonePrefab.
    /// </summary>
    public void Clear()
    {
        pattern = null;
        color = Color.white;

        stickerPositions.Clear();
        stickerDeltaSizes.Clear();
        stickers.Clear();
        stickerRotations.Clear();
    }
    /// <summary>
    /// Creating the lists here lets Clear run on a newly constructed instance without a null list.
    /// </summary>
    public MainStoneStruct()
    {
        stickers = new List<Sprite>();
        stickerPositions = new List<Vector3>();
        stickerDeltaSizes = new List<Vector2>();
        stickerRotations = new List<Quaternion>();
    }
}

[System.Serializable]
public class MakeUpItem
{
    public Sprite itemScrollSprite;
    public Sprite sprite;
    public Color color;
    public bool unlocked;
}

public enum EyeLashType
{
    NORMAL, DOUBLE
}

[System.Serializable]
public class EyeLash
{
    public EyeLashType type;
    public Sprite sprite;
    public bool unlocked;
}

[CreateAssetMenu(fileName = "MakeUpData", menuName = "MakeUpData")]
public class MakeUpData : ScriptableObject
{
    public int selectedGirlIndex;
    public List<Girl> characters;

    public List<MakeUpItem> lips;
    public List<EyeLash> eyeLashes;
    public List<MakeUpItem> eyeShadowColors;
    public List<DressUpItem> hairs;
    public List<MakeUpItem> blushes;

    /// <summary>
    /// Removes only these five keys; the unlock keys and "SelectedGirl" are kept.
    /// </summary>
    public static void DeleteChosenMakeUpFromPrefs()
    {
        PlayerPrefs.DeleteKey("Hair");
        PlayerPrefs.DeleteKey("Blush");
        PlayerPrefs.DeleteKey("EyeShadow");
        PlayerPrefs.DeleteKey("EyeLash");
        PlayerPrefs.DeleteKey("Lipstick");
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Only ever sets unlocked to true, so items already unlocked in the asset stay unlocked
    /// whatever the stored strings say.
    /// </summary>
    public void LoadDataFromPrefs()
    {
        // Matches each run of word characters, so "0,3," yields "0" and "3"; each match must parse
        // as an int within the target list's range.
        Regex regex = new Regex("[\\w]+");
        if (PlayerPrefs.HasKey("SelectedGirl"))
        {
            // If the key is absent, the value already in the asset is kept.
            selectedGirlIndex = PlayerPrefs.GetInt("SelectedGirl");
        }

        string itemsData;

        if(PlayerPrefs.HasKey("HairsUnlocked"))
        {
            itemsData = PlayerPrefs.GetString("HairsUnlocked");
            foreach (Match match in regex.Matches(itemsData))
                hairs[int.Parse(match.Value)].unlocked = true;
        }

        if (PlayerPrefs.HasKey("LipsUnlocked"))
        {
            itemsData = PlayerPrefs.GetString("LipsUnlocked");
            foreach (Match match in regex.Matches(itemsData))
                lips[int.Parse(match.Value)].unlocked = true;
        }
        if (PlayerPrefs.HasKey("EyeShadowsUnlocked"))
        {
            itemsData = PlayerPrefs.GetString("EyeShadowsUnlocked");
            foreach (Match match in regex.Matches(itemsData))
                eyeShadowColors[int.Parse(match.Value)].unlocked = true;
        }
        if (PlayerPrefs.HasKey("BlushesUnlocked"))
        {
            itemsData = PlayerPrefs.GetString("BlushesUnlocked");
            foreach (Match match in regex.Matches(itemsData))
                blushes[int.Parse(match.Value)].unlocked = true;
        }
        if (PlayerPrefs.HasKey("EyeLashesUnlocked"))
        {
            itemsData = PlayerPrefs.GetString("EyeLashesUnlocked");
            foreach (Match match in regex.Matches(itemsData))
                eyeLashes[int.Parse(match.Value)].unlocked = true;
        }
    }

    /// <summary>
    /// For each list, records the index of every unlocked item followed by a comma. For example,
    /// unlocked items at 0 and 2 give "0,2,", and a list with nothing unlocked stores "".
    /// LoadDataFromPrefs finds no matches in "", so no items change.
    /// </summary>
    public void SaveDataToPrefs()
    {
        string saveData = "";

        int i = 0;
        foreach(DressUpItem content in hairs)
        {
            if(content.unlocked)
            {
                saveData += i.ToString() + ",";
            }
            // The index advances for every item, locked or not, so stored numbers are list
            // positions.
            ++i;
        }
        PlayerPrefs.SetString("HairsUnlocked", saveData);

        i = 0;
        saveData = "";
        foreach (MakeUpItem content in lips)
        {
            if (content.unlocked)
            {
                saveData += i.ToString() + ",";
            }
            ++i;
        }

        PlayerPrefs.SetString("LipsUnlocked", saveData);

        i = 0;
        saveData = "";
        foreach (MakeUpItem content in eyeShadowColors)
        {
            if (content.unlocked)
            {
                saveData += i.ToString() + ",";
            }
            ++i;
        }
        PlayerPrefs.SetString("EyeShadowsUnlocked", saveData);

        saveData = "";

        i = 0;
        foreach (MakeUpItem content in blushes)
        {
            if (content.unlocked)
            {
                saveData += i.ToString() + ",";
            }
            ++i;
        }
        PlayerPrefs.SetString("BlushesUnlocked", saveData);

        saveData = "";
        i = 0;
        foreach (EyeLash content in eyeLashes)
        {
            if (content.unlocked)
            {
                saveData += i.ToString() + ",";
            }
            ++i;
        }
        PlayerPrefs.SetString("EyeLashesUnlocked", saveData);

        // Writes all five keys to storage in one call after they have been set.
        PlayerPrefs.Save();
    }
}
