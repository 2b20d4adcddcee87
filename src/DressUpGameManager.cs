/*
 * Runs the dress-up screen. Start makes a runtime copy of the girls data asset and resolves each
 * body-part object under the Canvas by hierarchy path. It then applies the selected girl's
 * defaults, saved jewelry, saved clothes and saved makeup in that order, so each later layer
 * overwrites the one before. The category buttons rebuild one shared scroll list of dresses,
 * socks, shoes or bags. Each list item either applies and saves a choice as a list index under a
 * fixed PlayerPrefs key, or requests a rewarded ad when the item is locked. Navigation methods
 * start a coroutine that plays a transition animation and then loads another scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Dress-up screen logic.
/// </summary>
public class DressUpGameManager : MonoBehaviour
{
    /// <summary>
    /// Start replaces this with a runtime copy, so changes made on this screen go to the copy and
    /// not to the shared asset. The entry in characters at selectedGirlIndex supplies every default
    /// used below.
    /// </summary>
    [Header("SO Data")] public GirlsData data;
    /// <summary>
    /// Holds the lists that the saved Hair, Blush, EyeShadow, EyeLash and Lipstick indexes point
    /// into.
    /// </summary>
    public MakeUpData makeUpData;
    /// <summary>
    /// Holds the prefab, side stone and base color lists that the saved jewelry indexes point into.
    /// </summary>
    public JewelryData jewelryData;
    
    // Clothes and jewelry
    public GameObject HairGameObject;
    /// <summary>
    /// Public body-part references can be set in the Inspector. Start looks up by hierarchy path
    /// any that are left empty.
    /// </summary>
    public GameObject earringLeft;
    public GameObject earringRight;
    public GameObject bag;
    public GameObject bracelet;
    public GameObject tiara;
    /// <summary>
    /// Dress, shoes, bag and socks are shown or hidden with SetActive, and their Image sprite is
    /// swapped when the choice changes.
    /// </summary>
    public GameObject dress;
    public GameObject shoeLeft;
    public GameObject shoeRight;
    public GameObject necklace;
    public GameObject socks;

    // Makeup
    public GameObject lipstick;
    /// <summary>
    /// Private fields are not serialized, so these makeup references are always null when Start
    /// runs, and Start always resolves them by path.
    /// </summary>
    private GameObject eyeLeft;
    private GameObject eyeRight;
    private GameObject eyeShadowLeft;
    private GameObject eyeShadowRight;
    private GameObject blush;
    private GameObject eyeLashLeft;
    private GameObject eyeLashRight;
    /// <summary>
    /// This second lash pair is shown in place of the first pair for any lash whose type is not
    /// NORMAL.
    /// </summary>
    private GameObject eyeLashLeft2;
    private GameObject eyeLashRight2;
    private GameObject eyeBrowRight;
    private GameObject eyeBrowLeft;
    /// <summary>
    /// Stays hidden until the first unlocked item is picked in any category. The click handlers
    /// only ever turn it on.
    /// </summary>
    private GameObject checkButton;

    /// <summary>
    /// Item templates, cloned once per list entry when a category opens. Each needs a Button on its
    /// root, an icon Image under child 0 (one level deeper for dresses) and a lock overlay at child
    /// 1.
    /// </summary>
    [Header("Prefabs")] public GameObject dressItemScrollPrefab;
    public GameObject bagItemScrollPrefab;
    public GameObject shoesItemScrollPrefab;
    public GameObject socksItemScrollPrefab;

    /// <summary>
    /// Content transform of the shared item scroll. Its grandparent holds the Reset button and the
    /// Animator that opens and closes the menu.
    /// </summary>
    private Transform itemsScroll;
    /// <summary>
    /// Root Canvas, found by name in Start. The later lookups in Start and ControllSelectParticles
    /// start from it.
    /// </summary>
    private GameObject canvas;


    /// <summary>
    /// Initial setup
    /// </summary>
    public void Start()
    {
        // Instantiate on a ScriptableObject returns an independent copy, so LoadDataFromPrefs and
        // later writes do not touch the project asset.
        data = Instantiate(data);
        data.LoadDataFromPrefs();

        // GameObject.Find only returns active objects, so the Canvas must be active when Start
        // runs.
        canvas = GameObject.Find("Canvas");
        // Each lookup below runs only while its field is still empty. Transform.Find returns null
        // when a path does not match, and reading gameObject on that null throws. A renamed node
        // in the character hierarchy therefore stops Start at that lookup.
        if (HairGameObject == null)
        {
            HairGameObject = canvas.transform
                .Find("MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/HairFront")
                .gameObject;
        }

        if (earringLeft == null)
        {
            earringLeft = canvas.transform
                .Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EarringLeft")
                .gameObject;
        }

        if (earringRight == null)
        {
            earringRight =
                canvas.transform
                    .Find(
                        "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EarringRight")
                    .gameObject;
        }

        if (bag == null)
        {
            bag = canvas
                .transform.Find("MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Bag")
                .gameObject;
        }

        if (bracelet == null)
        {
            bracelet = canvas.transform
                .Find("MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Bracelet")
                .gameObject;
        }

        if (tiara == null)
        {
            tiara = canvas.transform
                .Find("MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/Tiara")
                .gameObject;
        }

        if (dress == null)
        {
            dress = canvas.transform
                .Find("MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Dress")
                .gameObject;
        }

        if (necklace == null)
        {
            necklace = canvas.transform
                .Find("MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/Necklace")
                .gameObject;
        }

        if (shoeLeft == null)
        {
            shoeLeft = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/ShoesHolder/ShoeLeft")
                .gameObject;
        }

        if (shoeRight == null)
        {
            shoeRight = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/ShoesHolder/ShoeRight")
                .gameObject;
        }

        if (socks == null)
        {
            socks = canvas.transform
                .Find("MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Socks")
                .gameObject;
        }

        if (lipstick == null)
        {
            // Hidden by DefaultLipstick and shown again only when a Lipstick choice has been
            // saved.
            lipstick = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/MouthHolder/MouthOpenHappyLipstick")
                .gameObject;
        }

        if (eyeLeft == null)
        {
            // The eye outlines take the girl's eye sprite in DefaultEye. Saved makeup never
            // changes them.
            eyeLeft = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeOutlineLeft")
                .gameObject;
        }

        if (eyeRight == null)
        {
            eyeRight = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeOutlineRight")
                .gameObject;
        }

        if (blush == null)
        {
            blush = canvas.transform
                .Find("MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/Blush")
                .gameObject;
        }

        if (eyeShadowLeft == null)
        {
            eyeShadowLeft = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeShadow")
                .gameObject;
        }

        if (eyeShadowRight == null)
        {
            eyeShadowRight = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeShadow")
                .gameObject;
        }

        if (eyeLashLeft == null)
        {
            eyeLashLeft = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash")
                .gameObject;
        }

        if (eyeLashLeft2 == null)
        {
            eyeLashLeft2 = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash2")
                .gameObject;
        }

        if (eyeLashRight == null)
        {
            eyeLashRight = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash")
                .gameObject;
        }

        if (eyeLashRight2 == null)
        {
            eyeLashRight2 = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash2")
                .gameObject;
        }

        if (eyeBrowRight == null)
        {
            eyeBrowRight = canvas.transform.Find(
                    "MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyeBrowRight")
                .gameObject;
        }

        if (eyeBrowLeft == null)
        {
            // Transform.Find is case-sensitive, so this segment must match the hierarchy name
            // exactly as written, lower-case l included.
            eyeBrowLeft = canvas.transform
                .Find("MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyeBrowleft")
                .gameObject;
        }

        if (checkButton == null)
        {
            // The check button sits under MenuHolder, not MainMenu, so it is in the interface
            // branch of the Canvas rather than the character branch.
            checkButton = canvas.transform.Find("MenuHolder/AnimationHolder/CheckButton").gameObject;
        }

        // There is no null check here, so the scroll content is always looked up. Every category
        // method and ClearItemsScroll depend on it being found.
        itemsScroll =
            canvas.transform.Find(
                "MenuHolder/AnimationHolder/DressUpInterface/ItemSelectScroll/Viewport/Content");

        // Order matters: defaults first, then jewelry, clothes and makeup, so saved choices
        // overwrite the defaults. LoadClothesFromPrefs and LoadMakeUpFromPrefs both read the Hair
        // key, from data.hairs and makeUpData.hairs. The makeup call runs last, so its sprite is
        // the one left on the hair.
        LoadDefaultGirl();
        LoadJewelry();
        LoadClothesFromPrefs();
        LoadMakeUpFromPrefs();
    }

    /// <summary>
    /// Clears shown dresses, shoes, bags and socks.
    /// </summary>
    public void ClearItemsScroll()
    {
        // Listeners added by the category opened before are dropped first, so Reset only ever
        // undoes the category about to be shown.
        itemsScroll.parent.parent.Find("Reset").GetComponent<Button>().onClick.RemoveAllListeners();
        // Destroy is deferred to the end of the frame, so childCount does not change during this
        // loop and every old item is removed by index.
        for (var i = 0; i < itemsScroll.childCount; i++)
        {
            Destroy(itemsScroll.GetChild(i).gameObject);
        }

        // Moves the content back to its origin so that a freshly built list starts scrolled to the
        // top.
        itemsScroll.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
    }

    /// <summary>
    /// Displays girl with default clothes and makeup.
    /// </summary>
    public void LoadDefaultGirl()
    {
        // Flushes pending PlayerPrefs writes before the display is reset. The reset itself adds,
        // changes or removes no keys.
        PlayerPrefs.Save();
        // Makeup defaults are applied directly. The clothing defaults below pass false, so the
        // change animation and particles do not play when the screen loads.
        DefaultLipstick();
        DefaultEye();
        DefaultBlush();
        DefaultEyeBrows();
        DefaultSocks(false);
        DefaultDress(false);
        DefaultHair();
        DefaultBag(false);
        DefaultShoes(false);
    }

    /// <summary>
    /// Loads default eye brows if girl has any.
    /// </summary>
    public void DefaultEyeBrows()
    {
        // If the selected girl has no default eyebrow sprite, both brows keep the sprite they
        // already show.
        if (data.characters[data.selectedGirlIndex].defaultEyeBrow != null)
        {
            eyeBrowLeft.GetComponent<Image>().sprite = data.characters[data.selectedGirlIndex].defaultEyeBrow;
            eyeBrowRight.GetComponent<Image>().sprite = data.characters[data.selectedGirlIndex].defaultEyeBrow;
        }
    }

    /// <summary>
    /// Loads selected jewelry for each body part base on GlobalVariables and player prefs.
    /// </summary>
    public void LoadJewelry()
    {
        // Each jewelry slot follows the same steps. The saved index picks a prefab, and the copy
        // is parented to the slot with worldPositionStays false so it takes the slot's local
        // layout. Main stones come from GlobalVariables when their prefab is set, and side stones
        // and base color come from their own saved indexes. A saved index outside a list throws
        // and ends loading at that point.
        if (PlayerPrefs.HasKey("Necklace"))
        {
            var necklaceGO =
                GameObject.Instantiate(jewelryData.necklacePrefabs[PlayerPrefs.GetInt("Necklace")].piece);
            necklaceGO.transform.SetParent(necklace.transform, false);
            // Main stones are read from GlobalVariables, not PlayerPrefs, and are skipped when no
            // main stone prefab is set for this slot.
            if (GlobalVariables.necklaceMainStoneData.mainStonePrefab != null)
            {
                necklaceGO.GetComponent<Jewelry>().SetMainStones(GlobalVariables.necklaceMainStoneData);
            }

            // Side stone rows 1 and 2 index the same sideStones list under separate keys. For
            // example, SideStones1Necklace = 0 and SideStones2Necklace = 3 give two different
            // stones on one necklace.
            if (PlayerPrefs.HasKey("SideStones1Necklace"))
            {
                necklaceGO.GetComponent<Jewelry>()
                    .SetSideStones1(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones1Necklace")].sideStone);
            }

            if (PlayerPrefs.HasKey("SideStones2Necklace"))
            {
                necklaceGO.GetComponent<Jewelry>()
                    .SetSideStones2(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones2Necklace")].sideStone);
            }

            if (PlayerPrefs.HasKey("BaseColorNecklace"))
            {
                necklaceGO.GetComponent<Jewelry>()
                    .ChangeBaseColor(jewelryData.baseColors[PlayerPrefs.GetInt("BaseColorNecklace")].baseColor);
            }
        }

        // Same steps as the necklace, using the Bracelet keys, the bracelet prefab list and the
        // bracelet slot.
        if (PlayerPrefs.HasKey("Bracelet"))
        {
            var braceletGO = GameObject.Instantiate(jewelryData.braceletPrefabs[PlayerPrefs.GetInt("Bracelet")].piece);
            braceletGO.transform.SetParent(bracelet.transform, false);
            if (GlobalVariables.braceletMainStoneData.mainStonePrefab != null)
            {
                braceletGO.GetComponent<Jewelry>().SetMainStones(GlobalVariables.braceletMainStoneData);
            }

            if (PlayerPrefs.HasKey("SideStones1Bracelet"))
            {
                braceletGO.GetComponent<Jewelry>()
                    .SetSideStones1(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones1Bracelet")].sideStone);
            }

            if (PlayerPrefs.HasKey("SideStones2Bracelet"))
            {
                braceletGO.GetComponent<Jewelry>()
                    .SetSideStones2(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones2Bracelet")].sideStone);
            }

            if (PlayerPrefs.HasKey("BaseColorBracelet"))
            {
                braceletGO.GetComponent<Jewelry>()
                    .ChangeBaseColor(jewelryData.baseColors[PlayerPrefs.GetInt("BaseColorBracelet")].baseColor);
            }
        }

        // Same steps again for the tiara, using the Tiara keys and the tiaras prefab list.
        if (PlayerPrefs.HasKey("Tiara"))
        {
            var tiaraGO = GameObject.Instantiate(jewelryData.tiarasPrefabs[PlayerPrefs.GetInt("Tiara")].piece);
            tiaraGO.transform.SetParent(tiara.transform, false);
            if (GlobalVariables.tiaraMainStoneData.mainStonePrefab != null)
            {
                tiaraGO.GetComponent<Jewelry>().SetMainStones(GlobalVariables.tiaraMainStoneData);
            }

            if (PlayerPrefs.HasKey("SideStones1Tiara"))
            {
                tiaraGO.GetComponent<Jewelry>()
                    .SetSideStones1(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones1Tiara")].sideStone);
            }

            if (PlayerPrefs.HasKey("SideStones2Tiara"))
            {
                tiaraGO.GetComponent<Jewelry>()
                    .SetSideStones2(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones2Tiara")].sideStone);
            }

            if (PlayerPrefs.HasKey("BaseColorTiara"))
            {
                tiaraGO.GetComponent<Jewelry>()
                    .ChangeBaseColor(jewelryData.baseColors[PlayerPrefs.GetInt("BaseColorTiara")].baseColor);
            }
        }

        // Earrings need two copies of the same prefab, one per ear anchor. On each copy, children
        // 1 and 2 are switched off right after parenting.
        if (PlayerPrefs.HasKey("Earrings"))
        {
            var firstEarring = GameObject.Instantiate(jewelryData.earringsPrefabs[PlayerPrefs.GetInt("Earrings")].piece);
            firstEarring.transform.SetParent(earringLeft.transform, false);
            firstEarring.transform.GetChild(2).gameObject.SetActive(false);
            firstEarring.transform.GetChild(1).gameObject.SetActive(false);

            var secondEarring =
                GameObject.Instantiate(jewelryData.earringsPrefabs[PlayerPrefs.GetInt("Earrings")].piece);
            secondEarring.transform.SetParent(earringRight.transform, false);
            secondEarring.transform.GetChild(2).gameObject.SetActive(false);
            secondEarring.transform.GetChild(1).gameObject.SetActive(false);

            // The link to the right-ear copy is set before stones and color are applied. Only the
            // left copy receives those calls directly.
            firstEarring.GetComponent<JewelryEarring>().secondEarring = secondEarring;
            if (GlobalVariables.earringMainStoneData.mainStonePrefab != null)
            {
                firstEarring.GetComponent<Jewelry>().SetMainStones(GlobalVariables.earringMainStoneData);
            }

            if (PlayerPrefs.HasKey("SideStones1Earring"))
            {
                firstEarring.GetComponent<Jewelry>()
                    .SetSideStones1(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones1Earring")].sideStone);
            }

            if (PlayerPrefs.HasKey("SideStones2Earring"))
            {
                firstEarring.GetComponent<Jewelry>()
                    .SetSideStones2(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones2Earring")].sideStone);
            }

            if (PlayerPrefs.HasKey("BaseColorEarring"))
            {
                firstEarring.GetComponent<Jewelry>()
                    .ChangeBaseColor(jewelryData.baseColors[PlayerPrefs.GetInt("BaseColorEarring")].baseColor);
            }
        }
    }

    /// <summary>
    /// Loads player's saved makeup choices.
    /// </summary>
    public void LoadMakeUpFromPrefs()
    {
        // Each block runs only when its key exists. A missing key leaves whatever LoadDefaultGirl
        // set for that part.
        if (PlayerPrefs.HasKey("Hair"))
        {
            HairGameObject.GetComponent<Image>().sprite = makeUpData.hairs[PlayerPrefs.GetInt("Hair")].sprite;
        }

        if (PlayerPrefs.HasKey("Blush"))
        {
            // Blush and eye shadow keep their images and change only color. The saved index picks
            // an entry from the matching makeup color list.
            blush.gameObject.SetActive(true);
            blush.GetComponent<Image>().color = makeUpData.blushes[PlayerPrefs.GetInt("Blush")].color;
        }

        if (PlayerPrefs.HasKey("EyeShadow"))
        {
            eyeShadowRight.gameObject.SetActive(true);
            eyeShadowLeft.gameObject.SetActive(true);
            eyeShadowRight.GetComponent<Image>().color =
                makeUpData.eyeShadowColors[PlayerPrefs.GetInt("EyeShadow")].color;
            eyeShadowLeft.GetComponent<Image>().color =
                makeUpData.eyeShadowColors[PlayerPrefs.GetInt("EyeShadow")].color;
        }

        // Only one lash pair is visible at a time. NORMAL lashes use the first pair, any other
        // type uses the second pair, and the chosen sprite goes only to the pair being shown.
        if (PlayerPrefs.HasKey("EyeLash"))
        {
            var selected = PlayerPrefs.GetInt("EyeLash");
            var newLash = makeUpData.eyeLashes[selected];
            if (newLash.type == EyeLashType.NORMAL)
            {
                eyeLashLeft2.gameObject.SetActive(false);
                eyeLashRight2.gameObject.SetActive(false);
                eyeLashLeft.gameObject.SetActive(true);
                eyeLashRight.gameObject.SetActive(true);
                eyeLashLeft.GetComponent<Image>().sprite = newLash.sprite;
                eyeLashRight.GetComponent<Image>().sprite = newLash.sprite;
            }
            else
            {
                eyeLashLeft2.gameObject.SetActive(true);
                eyeLashRight2.gameObject.SetActive(true);
                eyeLashLeft.gameObject.SetActive(false);
                eyeLashRight.gameObject.SetActive(false);
                eyeLashRight2.GetComponent<Image>().sprite = newLash.sprite;
                eyeLashLeft2.GetComponent<Image>().sprite = newLash.sprite;
            }
        }

        if (PlayerPrefs.HasKey("Lipstick"))
        {
            // Reactivated here because DefaultLipstick, which runs earlier in Start, always hides
            // it.
            lipstick.gameObject.SetActive(true);
            lipstick.GetComponent<Image>().sprite = makeUpData.lips[PlayerPrefs.GetInt("Lipstick")].sprite;
        }
    }

    /// <summary>
    /// Displays girl with saved clothes.
    /// </summary>
    public void LoadClothesFromPrefs()
    {
        // Reads back what the category click handlers save. Each key holds an index into the
        // matching data list, and the item is shown with that sprite without the change effect.
        if (PlayerPrefs.HasKey("Dress"))
        {
            var index = PlayerPrefs.GetInt("Dress");
            dress.SetActive(true);
            dress.GetComponent<Image>().sprite = data.dresses[index].sprite;
        }

        // LoadMakeUpFromPrefs sets hair again from makeUpData, and Start calls it after this
        // method, so that later sprite replaces this one.
        if (PlayerPrefs.HasKey("Hair"))
        {
            var index = PlayerPrefs.GetInt("Hair");
            var hair = data.hairs[index];

            HairGameObject.GetComponent<Image>().sprite = hair.sprite;
        }

        if (PlayerPrefs.HasKey("Shoes"))
        {
            // One saved index selects both the left and right shoe sprites of the same entry.
            var index = PlayerPrefs.GetInt("Shoes");
            shoeLeft.SetActive(true);
            shoeRight.SetActive(true);
            shoeLeft.GetComponent<Image>().sprite = data.shoes[index].leftShoe;
            shoeRight.GetComponent<Image>().sprite = data.shoes[index].rightShoe;
        }

        if (PlayerPrefs.HasKey("Bag"))
        {
            var index = PlayerPrefs.GetInt("Bag");
            bag.SetActive(true);
            bag.GetComponent<Image>().sprite = data.bags[index].sprite;
        }

        if (PlayerPrefs.HasKey("Socks"))
        {
            var index = PlayerPrefs.GetInt("Socks");
            socks.SetActive(true);
            socks.GetComponent<Image>().sprite = data.socks[index].sprite;
        }
    }

    /// <summary>
    /// Show currently selected girl's default hair
    /// </summary>
    public void DefaultHair()
    {
        // Unlike the other defaults, hair is assigned with no null check on the default sprite.
        HairGameObject.GetComponent<Image>().sprite = data.characters[data.selectedGirlIndex].defaultHair;
    }

    /// <summary>
    /// Removes player made selection for lipstick.
    /// </summary>
    public void DefaultLipstick()
    {
        // Hiding the object is the whole reset. Its sprite stays until a saved choice replaces it.
        lipstick.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the girl's default eyes and eye shadow.
    /// </summary>
    public void DefaultEye()
    {
        // The eye sprite changes only when the girl defines one. Eye shadow color is always reset
        // and both shadows are shown, so the default look always includes eye shadow.
        if (data.characters[data.selectedGirlIndex].eye != null)
        {
            eyeLeft.GetComponent<Image>().sprite = data.characters[data.selectedGirlIndex].eye;
            eyeRight.GetComponent<Image>().sprite = data.characters[data.selectedGirlIndex].eye;
        }

        var color = data.characters[data.selectedGirlIndex].defaultEyeShadow;
        eyeShadowLeft.GetComponent<Image>().color = data.characters[data.selectedGirlIndex].defaultEyeShadow;
        eyeShadowRight.GetComponent<Image>().color = data.characters[data.selectedGirlIndex].defaultEyeShadow;
        eyeShadowLeft.gameObject.SetActive(true);
        eyeShadowRight.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the girl's default blush.
    /// </summary>
    public void DefaultBlush()
    {
        // Blush is always shown in the girl's default color. A saved Blush choice later changes
        // only that color.
        var color = data.characters[data.selectedGirlIndex].defaultBlush;
        blush.gameObject.SetActive(true);
        blush.GetComponent<Image>().color = data.characters[data.selectedGirlIndex].defaultBlush;
    }

    /// <summary>
    /// Plays game items "change effect". Animation and particles.
    /// </summary>
    /// <param name="gObject"> game object clothes</param>
    public void PlayParticles(GameObject gObject)
    {
        // The target needs an Animator with a change trigger and a child named Particle holding a
        // ParticleSystem. Without them this call throws.
        gObject.GetComponent<Animator>().SetTrigger("change");
        gObject.transform.Find("Particle").gameObject.SetActive(true);
        // Stopping with StopEmittingAndClear first removes particles left over from an earlier
        // change. Quick repeated picks then restart the burst instead of stacking on the old one.
        gObject.transform.Find("Particle").GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        gObject.transform.Find("Particle").GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Handles opening of dresses selection.
    /// </summary>
    public void OpenDressCategory()
    {
        // Steps: highlight this category, empty the list and its Reset listeners, attach this
        // category's Reset action, add one item per dress, then replay the open animation.
        ControllSelectParticles("Dresses");
        ClearItemsScroll();

        itemsScroll.parent.parent.Find("Reset").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Reset shows the girl's default dress with the effect and deletes the saved key, so
            // the next Start also falls back to the default.
            DefaultDress(true);
            PlayerPrefs.DeleteKey("Dress");
            PlayerPrefs.Save();
        });

        // Each lambda below captures the x of its own iteration, so every button acts on its own
        // dress. The unlocked flag is read when the button is clicked, not when the list is built.
        foreach (var x in data.dresses)
        {
            var item = Instantiate(dressItemScrollPrefab);
            item.transform.SetParent(itemsScroll, false);
            // Dress items keep their icon one level deeper than the other categories, under child
            // 0 of child 0.
            item.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = x.sprite;
            item.transform.GetChild(0).GetChild(0).GetComponent<Image>().preserveAspect = true;

            // Child 1 is the lock overlay, visible only while the item is locked at build time.
            if (!x.unlocked)
            {
                item.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                item.transform.GetChild(1).gameObject.SetActive(false);
            }

            item.GetComponent<Button>().onClick.AddListener(delegate
            {
                if (x.unlocked)
                {
                    if (SoundManager.Instance != null)
                    {
                        SoundManager.Instance.PlaySound("DressUpShout");
                    }

                    // The first unlocked pick on this screen reveals the check button.
                    if (!checkButton.gameObject.activeSelf)
                    {
                        checkButton.gameObject.SetActive(true);
                    }

                    ChangeDress(x.sprite, true);
                    // The saved value is the list position returned by IndexOf, which finds the
                    // first matching entry. For example, picking the third dress saves 2.
                    PlayerPrefs.SetInt("Dress", data.dresses.IndexOf(x));
                    PlayerPrefs.Save();
                }
                else
                {
                    // For a locked pick, the item is tagged by category and index (the fourth
                    // dress gives DressUp#Dresses#3) and a rewarded ad is requested. UnLock runs
                    // only when the callback reports completion. This handler changes no item data
                    // itself.
                    AdsManager.watchVideoForItem = "DressUp#Dresses#" + data.dresses.IndexOf(x);
                     SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁裙子", (isCom) => {
            if (isCom)
            {
                UnLock();
            }
        });
                }
            });
        }

        // Rebind returns the Animator to its default state, so the open animation plays from the
        // start even when the menu is already open.
        itemsScroll.parent.parent.GetComponent<Animator>().Rebind();
        itemsScroll.parent.parent.GetComponent<Animator>().Play("OpenVerticalScrollMenu");
    }

    /// <summary>
    /// Shared completion step for every category's rewarded ad. It calls AdsManager's reward
    /// handler after watchVideoForItem has been set for the clicked item.
    /// </summary>
    private void UnLock()
    {
        AdsManager.Instance.VideoRewarded();
    }

    /// <summary>
    /// Handles opening of socks selection.
    /// </summary>
    public void OpenSocksCategory()
    {
        // Same flow as OpenDressCategory, using the Socks key and the socks item template.
        ControllSelectParticles("Socks");
        ClearItemsScroll();

        itemsScroll.parent.parent.Find("Reset").GetComponent<Button>().onClick.AddListener(() =>
        {
            DefaultSocks(true);
            PlayerPrefs.DeleteKey("Socks");
            PlayerPrefs.Save();
        });

        foreach (var x in data.socks)
        {
            var item = Instantiate(socksItemScrollPrefab);
            item.transform.SetParent(itemsScroll, false);
            // Sock, shoe and bag icons sit directly on child 0, unlike dress icons.
            item.transform.GetChild(0).GetComponent<Image>().sprite = x.sprite;
            item.transform.GetChild(0).GetComponent<Image>().preserveAspect = true;

            if (!x.unlocked)
            {
                item.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                item.transform.GetChild(1).gameObject.SetActive(false);
            }

            item.GetComponent<Button>().onClick.AddListener(delegate
            {
                if (x.unlocked)
                {
                    if (SoundManager.Instance != null)
                    {
                        SoundManager.Instance.PlaySound("DressUpShout");
                    }

                    if (!checkButton.gameObject.activeSelf)
                    {
                        checkButton.gameObject.SetActive(true);
                    }

                    ChangeSocks(x.sprite, true);
                    PlayerPrefs.SetInt("Socks", data.socks.IndexOf(x));
                    PlayerPrefs.Save();
                }
                else
                {
                    // Tag for a locked sock, for example DressUp#Socks#1 for the second entry.
                    AdsManager.watchVideoForItem = "DressUp#Socks#" + data.socks.IndexOf(x);
                    SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁Socks", (isCom) => {
            if (isCom)
            {
                UnLock();
            }
        });
                }
            });
        }

        itemsScroll.parent.parent.GetComponent<Animator>().Rebind();
        itemsScroll.parent.parent.GetComponent<Animator>().Play("OpenVerticalScrollMenu");
    }

    /// <summary>
    /// Handles opening of shoes selection.
    /// </summary>
    public void OpenShoesCategory()
    {
        // Same flow as OpenDressCategory, using the Shoes key and the shoes item template.
        ControllSelectParticles("Shoes");
        ClearItemsScroll();

        itemsScroll.parent.parent.Find("Reset").GetComponent<Button>().onClick.AddListener(() =>
        {
            DefaultShoes(true);
            PlayerPrefs.DeleteKey("Shoes");
            PlayerPrefs.Save();
        });

        foreach (var x in data.shoes)
        {
            var item = Instantiate(shoesItemScrollPrefab);
            item.transform.SetParent(itemsScroll, false);
            // The list icon shows only the left shoe sprite of each pair.
            item.transform.GetChild(0).GetComponent<Image>().sprite = x.leftShoe;
            item.transform.GetChild(0).GetComponent<Image>().preserveAspect = true;

            if (!x.unlocked)
            {
                item.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                item.transform.GetChild(1).gameObject.SetActive(false);
            }

            item.GetComponent<Button>().onClick.AddListener(delegate
            {
                if (x.unlocked)
                {
                    if (SoundManager.Instance != null)
                    {
                        SoundManager.Instance.PlaySound("DressUpShout");
                    }

                    if (!checkButton.gameObject.activeSelf)
                    {
                        checkButton.gameObject.SetActive(true);
                    }

                    // The whole Shoes entry is passed so that the left and right sprites change
                    // together.
                    ChangeShoes(x, true);
                    PlayerPrefs.SetInt("Shoes", data.shoes.IndexOf(x));
                    PlayerPrefs.Save();
                }
                else
                {
                    AdsManager.watchVideoForItem = "DressUp#Shoes#" + data.shoes.IndexOf(x);
                    SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁靴子", (isCom) => {
            if (isCom)
            {
                UnLock();
            }
        });
                }
            });
        }

        itemsScroll.parent.parent.GetComponent<Animator>().Rebind();
        itemsScroll.parent.parent.GetComponent<Animator>().Play("OpenVerticalScrollMenu");
    }

    /// <summary>
    /// Handles opening of bag selection.
    /// </summary>
    public void OpenBagsCategory()
    {
        // Same flow as OpenDressCategory, using the Bag key and the bag item template.
        ControllSelectParticles("Bags");
        ClearItemsScroll();

        itemsScroll.parent.parent.Find("Reset").GetComponent<Button>().onClick.AddListener(() =>
        {
            DefaultBag(true);
            PlayerPrefs.DeleteKey("Bag");
            PlayerPrefs.Save();
        });

        foreach (var x in data.bags)
        {
            var item = Instantiate(bagItemScrollPrefab);
            item.transform.SetParent(itemsScroll, false);
            item.transform.GetChild(0).GetComponent<Image>().sprite = x.sprite;
            item.transform.GetChild(0).GetComponent<Image>().preserveAspect = true;

            if (!x.unlocked)
            {
                item.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                item.transform.GetChild(1).gameObject.SetActive(false);
            }

            item.GetComponent<Button>().onClick.AddListener(delegate
            {
                if (x.unlocked)
                {
                    if (SoundManager.Instance != null)
                    {
                        SoundManager.Instance.PlaySound("DressUpShout");
                    }

                    if (!checkButton.gameObject.activeSelf)
                    {
                        checkButton.gameObject.SetActive(true);
                    }

                    ChangeBag(x.sprite, true);
                    PlayerPrefs.SetInt("Bag", data.bags.IndexOf(x));
                    PlayerPrefs.Save();
                }
                else
                {
                    // The tag names this category Bags, while its saved choice is stored under
                    // Bag.
                    AdsManager.watchVideoForItem = "DressUp#Bags#" + data.bags.IndexOf(x);
                    SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁包包", (isCom) => {
            if (isCom)
            {
                UnLock();
            }
        });
                }
            });
        }

        itemsScroll.parent.parent.GetComponent<Animator>().Rebind();
        itemsScroll.parent.parent.GetComponent<Animator>().Play("OpenVerticalScrollMenu");
    }

    /// <summary>
    /// Changes dress displayed on girl.
    /// </summary>
    public void ChangeDress(Sprite dress, bool effect)
    {
        // The dress is reactivated first because DefaultDress hides it when the girl has no
        // default dress.
        this.dress.SetActive(true);
        this.dress.GetComponent<Image>().sprite = dress;
        if (effect)
        {
            PlayParticles(this.dress);
        }
    }

    /// <summary>
    /// Default girl default dress is displayed. If not, dress is empty.
    /// </summary>
    public void DefaultDress(bool effect)
    {
        // Without a default dress sprite the dress is hidden and the effect flag is ignored. With
        // one, the flag is passed on to ChangeDress.
        if (data.characters[data.selectedGirlIndex].defaultDress != null)
        {
            ChangeDress(data.characters[data.selectedGirlIndex].defaultDress, effect);
        }
        else
        {
            dress.SetActive(false);
        }
    }

    /// <summary>
    ///  Changes socks displayed on girl.
    /// </summary>
    public void ChangeSocks(Sprite socks, bool effect)
    {
        // Reactivated first because DefaultSocks hides socks when the girl has none by default.
        this.socks.SetActive(true);
        this.socks.GetComponent<Image>().sprite = socks;
        if (effect)
        {
            PlayParticles(this.socks);
        }
    }


    /// <summary>
    /// Default girl default socks are displayed. If not, socks are empty.
    /// </summary>
    public void DefaultSocks(bool effect)
    {
        // A missing default socks sprite hides the socks, so no sprite is left over from a
        // previous girl.
        if (data.characters[data.selectedGirlIndex].defaultSocks != null)
        {
            ChangeSocks(data.characters[data.selectedGirlIndex].defaultSocks, effect);
        }
        else
        {
            socks.SetActive(false);
        }
    }

    /// <summary>
    /// Changes shoes displayed on girl.
    /// </summary>
    public void ChangeShoes(Shoes shoes, bool effect)
    {
        // Both shoes are shown and swapped together. With the effect on, each shoe plays its own
        // animation and particles.
        shoeLeft.SetActive(true);
        shoeRight.SetActive(true);
        shoeLeft.GetComponent<Image>().sprite = shoes.leftShoe;
        shoeRight.GetComponent<Image>().sprite = shoes.rightShoe;
        if (effect)
        {
            PlayParticles(shoeLeft);
            PlayParticles(shoeRight);
        }
    }

    /// <summary>
    /// Default girl default shoes are displayed. If not, shoes are empty.
    /// </summary>
    public void DefaultShoes(bool effect)
    {
        // Only the left sprite is checked. When it is present the whole default pair is applied,
        // otherwise both shoes are hidden.
        if (data.characters[data.selectedGirlIndex].defaultShoes.leftShoe != null)
        {
            ChangeShoes(data.characters[data.selectedGirlIndex].defaultShoes, effect);
        }
        else
        {
            shoeLeft.SetActive(false);
            shoeRight.SetActive(false);
        }
    }

    /// <summary>
    /// Changes bag displayed on girl.
    /// </summary>
    public void ChangeBag(Sprite bag, bool effect)
    {
        Debug.Log("Pozvan changeBag");
        // Reactivated first because DefaultBag hides the bag when the girl has no default bag.
        this.bag.gameObject.SetActive(true);
        this.bag.GetComponent<Image>().sprite = bag;
        if (effect)
        {
            PlayParticles(this.bag);
        }
    }

    /// <summary>
    /// Default girl default bag is displayed. If not, bag are empty.
    /// </summary>
    public void DefaultBag(bool effect)
    {
        Debug.Log("Default bag method");
        // Same rule as the other defaults: without a default bag sprite, the bag object is hidden.
        if (data.characters[data.selectedGirlIndex].defaultBag != null)
        {
            ChangeBag(data.characters[data.selectedGirlIndex].defaultBag, effect);
        }
        else
        {
            bag.SetActive(false);
        }
    }

    /// <summary>
    /// Close selection with animation for each main category.
    /// </summary>
    public void CloseSelectScroll()
    {
        // Plays only the close animation. The items stay in the list until the next category
        // clears them.
        itemsScroll.parent.parent.GetComponent<Animator>().Play("CloseVerticalScrollMenu");
    }

    /// <summary>
    /// Highlights like a radio group: all four category markers are switched off, then only the one
    /// matching type is switched on. An unknown type leaves all four off.
    /// </summary>
    private void ControllSelectParticles(string type)
    {
        var categorySelect = canvas.transform.Find(
            "MenuHolder/AnimationHolder/DressUpInterface/CategorySelect");

        categorySelect.Find("DressesCategory/psSelected").gameObject.SetActive(false);
        categorySelect.Find("SocksCategory/psSelected").gameObject.SetActive(false);
        categorySelect.Find("ShoesCategory/psSelected").gameObject.SetActive(false);
        categorySelect.Find("BagsCategory/psSelected").gameObject.SetActive(false);

        switch (type)
        {
            case "Dresses":
                categorySelect.Find("DressesCategory/psSelected").gameObject.SetActive(true);
                break;
            case "Socks":
                categorySelect.Find("SocksCategory/psSelected").gameObject.SetActive(true);
                break;
            case "Shoes":
                categorySelect.Find("ShoesCategory/psSelected").gameObject.SetActive(true);
                break;
            case "Bags":
                categorySelect.Find("BagsCategory/psSelected").gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Clears player prefs and transitions back to home scene.
    /// </summary>
    public void BackToHome()
    {
        // Removes the saved clothing, jewelry and hair choices before leaving, so the next
        // dress-up screen starts these slots from defaults. Makeup, stone and base color keys are
        // left as they are.
        PlayerPrefs.DeleteKey("Dress");
        PlayerPrefs.DeleteKey("Necklace");
        PlayerPrefs.DeleteKey("Bracelet");
        PlayerPrefs.DeleteKey("Hair");
        PlayerPrefs.DeleteKey("Shoes");
        PlayerPrefs.DeleteKey("Bag");
        PlayerPrefs.DeleteKey("Tiara");
        PlayerPrefs.DeleteKey("Earrings");
        PlayerPrefs.DeleteKey("Socks");
        PlayerPrefs.Save();
        StartCoroutine(Transition("HomeScene"));
    }

    /// <summary>
    /// Transitions back to map scene.
    /// </summary>
    public void BackToMap()
    {
        // Keeps every saved choice; only the scene changes.
        StartCoroutine(Transition("Map"));
    }

    /// <summary>
    /// Transitions to groom choose scene
    /// </summary>
    public void LoadNextLevel()
    {
        // Saved choices are kept, and the transition runs before the next scene loads.
        StartCoroutine(Transition("GroomChoose"));
    }

    /// <summary>
    /// Transition effect.
    /// </summary>
    /// <param name="scene"> Destination scene. </param>
    public IEnumerator Transition(string scene)
    {
        // Timing: the overlay appears after 0.4 s and its animation gets 0.7 s, so the scene loads
        // about 1.1 s after the call. WaitForSeconds follows Time.timeScale, so a timeScale of 0
        // holds the load.
        yield return new WaitForSeconds(.4f);
        // The overlay is activated before Play because an Animator on an inactive object does not
        // play.
        GameObject.Find("Canvas")
            .transform.Find("Transition").gameObject.SetActive(true);
        GameObject.Find("Canvas").transform
            .Find("Transition")
            .GetComponent<Animator>()
            .Play("Transition");
        yield return new WaitForSeconds(.7f);
        SceneManager.LoadScene(scene);
    }

    private void Update()
    {
        // Escape leads to the map exit, which keeps saved choices. On Android the back button also
        // reports as Escape.
        if (Input.GetKeyDown("escape"))
        {
            BackToMap();
        }
    }

    /// <summary>
    /// Loads video not ready popup.
    /// </summary>
    public void ShowVideoNotReadyPopUp(string message)
    {
        Debug.Log("PRIKAZI NIJE READY POPUP");
        GameObject popUpMessage =
            GameObject.Find("Canvas").transform.Find("PopUps/PopUpMessage").gameObject;
        if (popUpMessage != null)
        {
            // Fills the header and body texts with fixed wording, shows the popup and marks its
            // Menu component as open.
            popUpMessage.transform.Find("AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>()
                .text = "VIDEO NOT READY";
            popUpMessage.transform.Find("AnimationHolder/Body/ContentHolder/TextBG/TextHeader").GetComponent<Text>()
                .text = "Video not ready, please try again later!";
            popUpMessage.gameObject.SetActive(true);
            popUpMessage.GetComponent<Menu>().IsOpen = true;
        }
    }
}
