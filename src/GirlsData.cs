/*
 * Holds the data types for characters and dress-up items, and a ScriptableObject asset with all
 * characters plus lists of dresses, hairs, shoes, socks and bags. The unlock state of each list is
 * kept in PlayerPrefs as indexes, each followed by a comma, one key per list.
 * SaveUnlockedDataToPrefs writes these strings and LoadDataFromPrefs parses them back into
 * unlocked flags. LoadDataFromPrefs also restores selectedGirlIndex from the "SelectedGirl" key
 * written by GirlChooseOnClick. The static helper deletes the current dress-up choice keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Default look of one character. GirlChooseOnClick reads defaultHair, defaultEyeLash,
/// defaultEyeShadow and defaultBlush from here.
/// </summary>
[System.Serializable]
public class Girl 
{
    public Sprite eye;
    public Sprite mouth;
    public Sprite defaultHair;
    public Sprite defaultEyeBrow;
    public EyeLash defaultEyeLash;
    public Color defaultBlush;
    public Color defaultEyeShadow;
    public Sprite defaultDress;
    public Shoes defaultShoes;
    public Sprite defaultSocks;
    public Sprite defaultBag;
}

[System.Serializable]
public class Shoes
{
    public Sprite leftShoe;
    public Sprite rightShoe;
    /// <summary>
    /// Saved and restored under "GirlShoesUnlocked" by list position.
    /// </summary>
    public bool unlocked;
}

[System.Serializable]
public class DressUpItem
{
    /// <summary>
    /// Unlock state is stored by list position, so reordering a list in the asset moves saved
    /// unlocks onto other items.
    /// </summary>
    public bool unlocked;
    public Sprite sprite;
}


[CreateAssetMenu(fileName = "GirlsData", menuName = "GirlsData")]
public class GirlsData : ScriptableObject
{
    [Header("Defaults:")]
    public int selectedGirlIndex;

    [Header("All Girls DATA:")]
    public List<Girl> characters;
    public List<DressUpItem> dresses;
    public List<DressUpItem> hairs;
    public List<Shoes> shoes;
    public List<DressUpItem> socks;
    public List<DressUpItem> bags;

    /// <summary>
    /// Copies the references of characters, dresses, shoes and bags, so both objects share the same
    /// List instances. Changes made through one are seen through the other.
    /// </summary>
    public GirlsData(GirlsData copy)
    {
        characters = copy.characters;
        dresses = copy.dresses;
        shoes = copy.shoes;
        bags = copy.bags;
    }

    /// <summary>
    /// Removes only the current choice keys; the unlocked lists written by SaveUnlockedDataToPrefs
    /// are kept. GirlChooseOnClick calls this when a girl is clicked.
    /// </summary>
    public static void DeleteChosenDressUpItemsDataFromPrefs()
    {
        PlayerPrefs.DeleteKey("Hair");
        PlayerPrefs.DeleteKey("Socks");
        PlayerPrefs.DeleteKey("Shoes");
        PlayerPrefs.DeleteKey("Bag");
        PlayerPrefs.DeleteKey("Dress");
    }

    public void LoadDataFromPrefs()
    {
        if (PlayerPrefs.HasKey("SelectedGirl"))
            selectedGirlIndex = PlayerPrefs.GetInt("SelectedGirl");
        // Characters build up until a comma, which closes one number. For example, "0,3,5," gives
        // [0,3,5]. Digits after the last comma are dropped, so the format depends on the trailing
        // comma that Save writes. An empty string gives no indexes, while an empty piece such as
        // ",," makes int.Parse throw.
        if (PlayerPrefs.HasKey("GirlDressesUnlocked"))
        {
            var str = PlayerPrefs.GetString("GirlDressesUnlocked");
            var myList = new List<int>();
            string numAsString = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == ',')
                {
                    myList.Add(int.Parse(numAsString));
                    numAsString = "";
                    continue;
                }
                numAsString += str[i].ToString();
            }
            // Only ever sets unlocked to true, so items unlocked in the asset stay unlocked. Saved
            // indexes at or beyond the list's Count are ignored.
            for (int i = 0; i < dresses.Count; i++)
            {
                if (myList.Contains(i))
                    dresses[i].unlocked = true;
            }
        }
        // Same parsing as for dresses, applied to bags.
        if (PlayerPrefs.HasKey("GirlBagsUnlocked"))
        {
            var str = PlayerPrefs.GetString("GirlBagsUnlocked");
            var myList = new List<int>();
            string numAsString = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == ',')
                {
                    myList.Add(int.Parse(numAsString));
                    numAsString = "";
                    continue;
                }
                numAsString += str[i].ToString();
            }
            for (int i = 0; i < bags.Count; i++)
            {
                if (myList.Contains(i))
                    bags[i].unlocked = true;
            }
        }
        // Same parsing as for dresses, applied to shoes.
        if (PlayerPrefs.HasKey("GirlShoesUnlocked"))
        {
            var str = PlayerPrefs.GetString("GirlShoesUnlocked");
            var myList = new List<int>();
            string numAsString = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == ',')
                {
                    myList.Add(int.Parse(numAsString));
                    numAsString = "";
                    continue;
                }
                numAsString += str[i].ToString();
            }
            for (int i = 0; i < shoes.Count; i++)
            {
                if (myList.Contains(i))
                    shoes[i].unlocked = true;
            }
        }

        // Same parsing as for dresses, applied to socks.
        if (PlayerPrefs.HasKey("GirlSocksUnlocked"))
        {
            var str = PlayerPrefs.GetString("GirlSocksUnlocked");
            var myList = new List<int>();
            string numAsString = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == ',')
                {
                    myList.Add(int.Parse(numAsString));
                    numAsString = "";
                    continue;
                }
                numAsString += str[i].ToString();
            }
            for (int i = 0; i < socks.Count; i++)
            {
                if (myList.Contains(i))
                    socks[i].unlocked = true;
            }
        }
        // Same parsing as for dresses, applied to hairs.
        if (PlayerPrefs.HasKey("GirlHairsUnlocked"))
        {
            var str = PlayerPrefs.GetString("GirlHairsUnlocked");
            var myList = new List<int>();
            string numAsString = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == ',')
                {
                    myList.Add(int.Parse(numAsString));
                    numAsString = "";
                    continue;
                }
                numAsString += str[i].ToString();
            }
            for (int i = 0; i < hairs.Count; i++)
            {
                if (myList.Contains(i))
                    hairs[i].unlocked = true;
            }
        }
    }

    public void SaveUnlockedDataToPrefs()
    {
        // Appends "index," for each unlocked item. For example, with items 0 and 2 of three
        // unlocked the result is "0,2,", and with none the result is "", which Load reads as no
        // indexes. IndexOf returns the first position of an item, so an object listed twice is
        // saved under its first index both times.
        string unlockedDressesIndexes = "";
        foreach (var dress in dresses)
        {
            if (dress.unlocked)
            {
                var index = dresses.IndexOf(dress);
                unlockedDressesIndexes += index.ToString() + ",";
            }
        }
        PlayerPrefs.SetString("GirlDressesUnlocked", unlockedDressesIndexes);

        // The same string variable is reset and reused for each list.
        unlockedDressesIndexes = "";
        foreach (var shoe in shoes)
        {
            if (shoe.unlocked)
            {
                var index = shoes.IndexOf(shoe);
                unlockedDressesIndexes += index.ToString() + ",";
            }
        }
        PlayerPrefs.SetString("GirlShoesUnlocked", unlockedDressesIndexes);


        unlockedDressesIndexes = "";
        foreach (var bag in bags)
        {
            if (bag.unlocked)
            {
                var index = bags.IndexOf(bag);
                unlockedDressesIndexes += index.ToString() + ",";
            }
        }
        PlayerPrefs.SetString("GirlBagsUnlocked", unlockedDressesIndexes);

        unlockedDressesIndexes = "";
        foreach (var sock in socks)
        {
            if (sock.unlocked)
            {
                var index = socks.IndexOf(sock);
                unlockedDressesIndexes += index.ToString() + ",";
            }
        }
        PlayerPrefs.SetString("GirlSocksUnlocked", unlockedDressesIndexes);

        unlockedDressesIndexes = "";
        foreach (var hair in hairs)
        {
            if (hair.unlocked)
            {
                var index = hairs.IndexOf(hair);
                unlockedDressesIndexes += index.ToString() + ",";
            }
        }
        PlayerPrefs.SetString("GirlHairsUnlocked", unlockedDressesIndexes);

        // All five keys are written to storage together here.
        PlayerPrefs.Save();
    }
}
