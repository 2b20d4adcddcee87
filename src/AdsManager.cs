/*
 * Turns a finished rewarded video into a saved unlock. The caller stores a key in
 * watchVideoForItem, such as "DressUp#Shoes#3", and VideoRewarded reads it later. The section name
 * picks the manager object, the segment after the first '#' picks the category list, and the first
 * run of digits picks the index. That entry is flagged unlocked, its lock child in the on-screen
 * list is hidden, and the manager's data is saved to prefs. The object survives scene loads, while
 * the managers and the UI are found by name in whichever scene is loaded.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class AdsManager : MonoBehaviour
{
    public static bool unlockingInProgress = false;

    private static bool rewardPlayer = false;

    /// <summary>
    /// Key for the pending unlock, and it must be set before VideoRewarded runs. Only the first run
    /// of digits is read as the index, so the section and category parts must contain no digits, or
    /// one of those digits would be taken instead.
    /// </summary>
    public static string watchVideoForItem { get; set; }
    public static GameObject itemForUnlocking = null;
    public static GameObject itemToUnlock = null;

    public static object itemsList = null;
    public static int indexOfItemToUnlock = 0;

    public static bool isBridehair = false;
    public static bool isBrideShoes = false;
    public static bool isGroomShoes = false;

    private static AdsManager instance;
    /// <summary>
    /// Finds the scene's AdsManager on first use and caches it. It stays null if none exists yet,
    /// and the search runs again on the next access.
    /// </summary>
    public static AdsManager Instance {
        get {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(AdsManager)) as AdsManager;
            }
            return instance;
        }

    }
    /// <summary>
    /// Renaming gives the object the fixed name "AdsManager", and DontDestroyOnLoad keeps it alive
    /// when scenes change.
    /// </summary>
    private void Awake()
    {
        gameObject.name = GetType().Name;
        DontDestroyOnLoad(gameObject);
    }
    public void VideoRewarded()
    {
        unlockingInProgress = false;

        // Looked up on every reward because the Canvas belongs to the current scene while this
        // object outlives scenes. Every list path below is relative to it.
        GameObject canvas = GameObject.Find("Canvas");

        Match m = new Regex(@"\d+").Match(watchVideoForItem);

        // For "DressUp#Shoes#3" this gives "Shoes". A key with no '#' makes this index throw
        // before anything is unlocked.
        string itemChange = watchVideoForItem.Split('#')[1];
        

        // Sections are matched by substring in this order, so a key containing "DressUp" is
        // handled as dress-up even if another section name also appears in it.
        if (watchVideoForItem.Contains("DressUp"))
        {
            GameObject manager = GameObject.Find("DressUpGameManager");

            // The same index addresses both the data array and this list's children, so their
            // orders must match.
            GameObject rootItemScrollList = canvas.transform.Find("MenuHolder/AnimationHolder/DressUpInterface/ItemSelectScroll/Viewport/Content").gameObject;

            // An unrecognised category changes no data, but the lock child is still hidden and the
            // data is still saved.
            if(itemChange == "Dresses")
                manager.GetComponent<DressUpGameManager>().data.dresses[int.Parse(m.Value)].unlocked = true;

            if (itemChange == "Socks")
                manager.GetComponent<DressUpGameManager>().data.socks[int.Parse(m.Value)].unlocked = true;

            if (itemChange == "Shoes")
                manager.GetComponent<DressUpGameManager>().data.shoes[int.Parse(m.Value)].unlocked = true;

            if (itemChange == "Bags")
                manager.GetComponent<DressUpGameManager>().data.bags[int.Parse(m.Value)].unlocked = true;

            // Deactivates the second child of the item at that index, so the list shows the item
            // without its lock.
            rootItemScrollList.transform.GetChild(int.Parse(m.Value)).GetChild(1).gameObject.SetActive(false);

            manager.GetComponent<DressUpGameManager>().data.SaveUnlockedDataToPrefs();
        }
        else if (watchVideoForItem.Contains("JewelryMaker"))
        {
            GameObject manager = GameObject.Find("JewelryMakerManager");

            // Piece categories hide child 0 of an entry in the piece pop-up. The decoration
            // categories below hide child 1 of an entry in a decoration list.
            if(itemChange == "Earrings")
            {
                canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(int.Parse(m.Value)).GetChild(0).gameObject.SetActive(false);
                manager.GetComponent<JewelryMakerManager>().jewelryData.earringsPrefabs[int.Parse(m.Value)].unlocked = true;
            }
            if (itemChange == "Tiaras")
            {
                canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(int.Parse(m.Value)).GetChild(0).gameObject.SetActive(false);
                manager.GetComponent<JewelryMakerManager>().jewelryData.tiarasPrefabs[int.Parse(m.Value)].unlocked = true;
            }
            if (itemChange == "Bracelets")
            {
                canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(int.Parse(m.Value)).GetChild(0).gameObject.SetActive(false);
                manager.GetComponent<JewelryMakerManager>().jewelryData.braceletPrefabs[int.Parse(m.Value)].unlocked = true;
            }
            if (itemChange == "Necklaces")
            {
                canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(int.Parse(m.Value)).GetChild(0).gameObject.SetActive(false);
                manager.GetComponent<JewelryMakerManager>().jewelryData.necklacePrefabs[int.Parse(m.Value)].unlocked = true;
            }
            // Main-stone categories use the list under MainStoneDecorationMenu, while SideStones
            // and BaseColors use the list under JewelryMakerMenu.
            if (itemChange == "MainStones")
            {
                canvas.transform.Find("MainStoneDecorationMenu/DecorationItems/DecorationChoices/DecorationChoicesScroll/ChoicesHolder").GetChild(int.Parse(m.Value)).GetChild(1).gameObject.SetActive(false);
                manager.GetComponent<JewelryMakerManager>().jewelryData.mainStonesPrefabs[int.Parse(m.Value)].unlocked = true;
            }
            if (itemChange == "SideStones")
            {
                canvas.transform.Find("JewelryMakerMenu/DecorationItems/DecorationChoices/DecorationChoicesScroll/ChoicesHolder").GetChild(int.Parse(m.Value)).GetChild(1).gameObject.SetActive(false);
                manager.GetComponent<JewelryMakerManager>().jewelryData.sideStones[int.Parse(m.Value)].unlocked = true;
            }
            if (itemChange == "MainStonePatterns")
            {
                canvas.transform.Find("MainStoneDecorationMenu/DecorationItems/DecorationChoices/DecorationChoicesScroll/ChoicesHolder").GetChild(int.Parse(m.Value)).GetChild(1).gameObject.SetActive(false);
                manager.GetComponent<JewelryMakerManager>().jewelryData.mainStonePatters[int.Parse(m.Value)].unlocked = true;
            }
            if(itemChange == "BaseColors")
            {
                canvas.transform.Find("JewelryMakerMenu/DecorationItems/DecorationChoices/DecorationChoicesScroll/ChoicesHolder").GetChild(int.Parse(m.Value)).GetChild(1).gameObject.SetActive(false);
                manager.GetComponent<JewelryMakerManager>().jewelryData.baseColors[int.Parse(m.Value)].unlocked = true;
            }
            if (itemChange == "MainStoneStickers")
            {
                canvas.transform.Find("MainStoneDecorationMenu/DecorationItems/DecorationChoices/DecorationChoicesScroll/ChoicesHolder").GetChild(int.Parse(m.Value)).GetChild(1).gameObject.SetActive(false);
                manager.GetComponent<JewelryMakerManager>().jewelryData.mainStoneStickers[int.Parse(m.Value)].unlocked = true;
            }
            if (itemChange == "MainStoneColors")
            {
                canvas.transform.Find("MainStoneDecorationMenu/DecorationItems/DecorationChoices/DecorationChoicesScroll/ChoicesHolder").GetChild(int.Parse(m.Value)).GetChild(1).gameObject.SetActive(false);
                manager.GetComponent<JewelryMakerManager>().jewelryData.mainStoneColors[int.Parse(m.Value)].unlocked = true;
            }

            // One save covers every jewellery category, so it runs once after whichever branch
            // matched.
            manager.GetComponent<JewelryMakerManager>().jewelryData.SaveDataToPrefs();
        }
        else if (watchVideoForItem.Contains("MakeUpSalon"))
        {
            GameObject manager = GameObject.Find("MakeUpManager");

            // Category names map to arrays with different names: EyeShadows to eyeShadowColors,
            // Mascaras to eyeLashes, Lipsticks to lips.
            if(itemChange == "Hairs")
                manager.GetComponent<MakeUpManager>().data.hairs[int.Parse(m.Value)].unlocked = true;
            if(itemChange == "Blushes")
                manager.GetComponent<MakeUpManager>().data.blushes[int.Parse(m.Value)].unlocked = true;
            if (itemChange == "EyeShadows")
                manager.GetComponent<MakeUpManager>().data.eyeShadowColors[int.Parse(m.Value)].unlocked = true;
            if (itemChange == "Mascaras")
                manager.GetComponent<MakeUpManager>().data.eyeLashes[int.Parse(m.Value)].unlocked = true;
            if (itemChange == "Lipsticks")
                manager.GetComponent<MakeUpManager>().data.lips[int.Parse(m.Value)].unlocked = true;

            // Every make-up category shares this one scroll list, so the index refers to whichever
            // category the list is showing.
            canvas.transform.Find("InterfaceHolder/ItemSelectScroll/Viewport/Content").GetChild(int.Parse(m.Value)).GetChild(1).gameObject.SetActive(false);
            manager.GetComponent<MakeUpManager>().data.SaveDataToPrefs();
        }
        rewardPlayer = false;
    }

}
