/*
 * Runs one jewelry-making scene. A singleton component reads the static chosenJewelryType, shows
 * the matching stand and fills a shared popup with that type's pieces, then creates the chosen
 * prefab under jewelryHolder. A repair phase waits for three separate callbacks (hammering,
 * cleaning, welding). Once all three flags are set, it slides the repair items out, slides the
 * decoration items in, and stores the piece index in PlayerPrefs. The decoration menus rebuild
 * their choice buttons from jewelryData each time they open; each button either applies its choice
 * or, for a locked item, requests a rewarded ad, and MainStoneDecorationFinished copies the
 * working main stone data into the slot for the current jewelry type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
//main class which manages props and appropriate actions for current lvl
public enum JewelryType
{
    /// <summary>
    /// Every switch in the manager branches on this value: it picks the stand, the piece list, the
    /// sounds, the PlayerPrefs keys and the GlobalVariables slot.
    /// </summary>
    Earrings, Bracelet, Necklace, Tiara
}
/// <summary>
/// Most scene objects are found by path under the object named "Canvas", so renaming any of those
/// UI paths makes the lookups return null and the following member access throw.
/// </summary>
public class JewelryMakerManager : MonoBehaviour
{
    /// <summary>
    /// Static, so its value is not tied to this component's lifetime; Start reads it once and the
    /// save code reads it again on each choice, and it defaults to Earrings.
    /// </summary>
    public static JewelryType chosenJewelryType = JewelryType.Earrings;
    /// <summary>
    /// Set by the first instance to reach Awake; later instances destroy their own GameObject.
    /// </summary>
    public static JewelryMakerManager Instance;
    /// <summary>
    /// Replaced in Awake by a copy of the assigned object, so the unlock flags and lists read
    /// afterwards all come from that copy.
    /// </summary>
    public JewelryData jewelryData;
    //jewelry repair steps
    bool dentsRemoved, dirtRemoved, jewelryRepaired;
    //public prefabs
    public Transform jewelryHolder, choicesHolder;
    /// <summary>
    /// The choice prefabs are expected to hold the swatch Image as child 0 and the lock overlay as
    /// child 1, because the Open...Menu methods address them by index.
    /// </summary>
    public GameObject baseColorChoicePrefab, sideStoneChoicePrefab, mainStoneHolder, mainStoneColorChoicePrefab, mainStoneShapeChoicePrefab, mainStoneStickerChoicePrefab, mainStonePatternChoicePrefab;
    public Transform mainStoneDecorationChoicesHolder;
    public GameObject stickerPrefab;
    public MainStoneStruct mainStoneStruct;
    /// <summary>
    /// Used as the empty pattern: the pattern menu assigns it when the pattern already shown is
    /// tapped again.
    /// </summary>
    public Sprite transparentSprite;
    /// <summary>
    /// jewelry is the piece created by SetJewelryPiece; mainStone is the stone being edited, found
    /// first in Start and replaced whenever a new shape is picked.
    /// </summary>
    GameObject jewelry, mainStone;
    /// <summary>
    /// Position of the chosen piece in its type's list; the popup buttons set it and
    /// RepairPhaseFinished writes it to PlayerPrefs.
    /// </summary>
    int indexOfJewelry;
    GameObject canvas;
    /// <summary>
    /// Sets up the singleton and per-scene data before any Start runs, so Start and the handlers
    /// can rely on jewelryData being loaded.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Destroy takes effect at the end of the frame, and the lines below run for this
            // object either way.
            Destroy(gameObject);
        }
        // Instantiate returns a copy, so LoadDataFromPrefs and any later unlocks change the copy
        // and leave the assigned object as it is.
        jewelryData = Instantiate(jewelryData);
        jewelryData.LoadDataFromPrefs();
        // Resets the working main stone data for this scene. The first entry of mainStonesPrefabs
        // becomes the default shape, so that list must not be empty.
        GlobalVariables.DecoratedMainStoneData.Clear();
        GlobalVariables.DecoratedMainStoneData.mainStonePrefab = jewelryData.mainStonesPrefabs[0].prefab;
    }
    /// <summary>
    /// Called only from the rewarded-ad callbacks, and only when the callback reports completion.
    /// </summary>
    void UnLock()
    {
        AdsManager.Instance.VideoRewarded();
    }
    /// <summary>
    /// Builds the scene for chosenJewelryType. It shows that type's stand and change button, binds
    /// each popup slot to one piece, and then opens the piece popup.
    /// </summary>
    private void Start()
    {
        //nadji u sceni sve elemente koji trebaju za nivo
        canvas = GameObject.Find("Canvas");
        // Hides every child of the interface and of the stand; the next lines turn on the holder,
        // the map button and, in the switch, the single stand and button for this type.
        foreach (Transform t in canvas.transform.Find("JewelryMakerMenu/Interface")) t.gameObject.SetActive(false);
        foreach (Transform t in canvas.transform.Find("JewelryMakerMenu/JewelryStand")) t.gameObject.SetActive(false);
        canvas.transform.Find("JewelryMakerMenu/JewelryStand/JewerlyHolder").gameObject.SetActive(true);
        // Takes the first child of the main stone holder as the stone to edit until a new shape
        // replaces it.
        mainStone = canvas.transform.Find("MainStoneDecorationMenu/MainStoneHolder").GetChild(0).gameObject;

        canvas.transform.Find("JewelryMakerMenu/Interface/BtnMap").gameObject.SetActive(true);
        //set jewelry prefab selection popup
        int j = 0;
        switch (chosenJewelryType)
        {
            
            case JewelryType.Bracelet:
                canvas.GetComponent<MenuManager>().PlaySound("ChooseBraceletModel");
                canvas.transform.Find("JewelryMakerMenu/JewelryStand/BraceletStand").gameObject.SetActive(true);
                canvas.transform.Find("JewelryMakerMenu/Interface/BtnChangeBracelet").gameObject.SetActive(true);

                j = 0;
                foreach (JewelryPieceData jpd in jewelryData.braceletPrefabs)
                {
                    // The lock overlay mirrors the unlocked flag as it is at setup; the click
                    // handler below reads the flag again at click time.
                    if (!jpd.unlocked) canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).Find("LockImage").gameObject.SetActive(true);
                    else canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).Find("LockImage").gameObject.SetActive(false);
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Image>().sprite = jpd.shape;
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Image>().preserveAspect = true;
                    // AddListener adds to the button's existing listeners. The lambda captures
                    // this iteration's jpd, so each slot acts on its own piece.
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Button>().onClick.AddListener(
                        () =>
                        {
                            if (jpd.unlocked)
                            {
                                // For an unlocked piece: create it, close the popup, then record
                                // its list index for the save in RepairPhaseFinished.
                                SetJewelryPiece(jpd.piece);
                                canvas.GetComponent<MenuManager>().ClosePopUpMenu(canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp").gameObject);
                                indexOfJewelry = jewelryData.braceletPrefabs.IndexOf(jpd);
                            }
                            else
                            {
                                // For a locked piece, a '#'-separated key records which item the
                                // reward is for, built from a fixed prefix, a category name and
                                // the item's index in its list. The ad is then requested, and
                                // UnLock runs only if the callback reports completion.
                                AdsManager.watchVideoForItem = "JewelryMaker#Bracelets#" + jewelryData.braceletPrefabs.IndexOf(jpd);
                                SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁Bracelets",IsCom => { if (IsCom) {UnLock();} });
                            }
                        }
                        );
                    j++;
                }
                break;
            // Same steps as the Bracelet case, using the earrings list, stand, button, sound and
            // key category.
            case JewelryType.Earrings:
                canvas.GetComponent<MenuManager>().PlaySound("ChooseEarringsModel");
                canvas.transform.Find("JewelryMakerMenu/JewelryStand/EarringsStand").gameObject.SetActive(true);
                canvas.transform.Find("JewelryMakerMenu/Interface/BtnChangeEarrings").gameObject.SetActive(true);

                j = 0;
                foreach (JewelryPieceData jpd in jewelryData.earringsPrefabs)
                {
                    if (!jpd.unlocked) canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).Find("LockImage").gameObject.SetActive(true);
                    else canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).Find("LockImage").gameObject.SetActive(false);
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Image>().sprite = jpd.shape;
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Image>().preserveAspect = true;
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Button>().onClick.AddListener(
                        () =>
                        {
                            if (jpd.unlocked)
                            {
                                SetJewelryPiece(jpd.piece);
                                canvas.GetComponent<MenuManager>().ClosePopUpMenu(canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp").gameObject);
                                indexOfJewelry = jewelryData.earringsPrefabs.IndexOf(jpd);
                            }
                            else
                            {
                                AdsManager.watchVideoForItem = "JewelryMaker#Earrings#" + jewelryData.earringsPrefabs.IndexOf(jpd);
                                SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁Earrings",IsCom => { if (IsCom) {UnLock();} });
                            }
                        }
                        );
                    j++;
                }
                break;
            // Same steps as the Bracelet case, using the necklace list, stand, button, sound and
            // key category.
            case JewelryType.Necklace:
                canvas.GetComponent<MenuManager>().PlaySound("ChooseNecklaceModel");
                canvas.transform.Find("JewelryMakerMenu/JewelryStand/NecklaceStand").gameObject.SetActive(true);
                canvas.transform.Find("JewelryMakerMenu/Interface/BtnChangeNecklace").gameObject.SetActive(true);

                j = 0;
                foreach (JewelryPieceData jpd in jewelryData.necklacePrefabs)
                {
                    if (!jpd.unlocked) canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).Find("LockImage").gameObject.SetActive(true);
                    else canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).Find("LockImage").gameObject.SetActive(false);
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Image>().sprite = jpd.shape;
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Image>().preserveAspect = true;
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Button>().onClick.AddListener(
                        () =>
                        {
                            if (jpd.unlocked)
                            {
                                SetJewelryPiece(jpd.piece);
                                canvas.GetComponent<MenuManager>().ClosePopUpMenu(canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp").gameObject);
                                indexOfJewelry = jewelryData.necklacePrefabs.IndexOf(jpd);
                            }
                            else
                            {
                                AdsManager.watchVideoForItem = "JewelryMaker#Necklaces#" + jewelryData.necklacePrefabs.IndexOf(jpd);
                                SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁项链",IsCom => { if (IsCom) {UnLock();} });
                            }
                        }
                        );
                    j++;
                }
                break;
            // Same steps as the Bracelet case, using the tiara list, stand, button, sound and key
            // category.
            case JewelryType.Tiara:
                canvas.GetComponent<MenuManager>().PlaySound("ChooseTiaraModel");
                canvas.transform.Find("JewelryMakerMenu/JewelryStand/TiaraStand").gameObject.SetActive(true);
                canvas.transform.Find("JewelryMakerMenu/Interface/BtnChangeTiara").gameObject.SetActive(true);

                j = 0;
                foreach (JewelryPieceData jpd in jewelryData.tiarasPrefabs)
                {
                    if (!jpd.unlocked) canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).Find("LockImage").gameObject.SetActive(true);
                    else canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).Find("LockImage").gameObject.SetActive(false);
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Image>().sprite = jpd.shape;
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Image>().preserveAspect = true;
                    canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces").GetChild(j).GetComponent<Button>().onClick.AddListener(
                        () =>
                        {
                            if (jpd.unlocked)
                            {
                                SetJewelryPiece(jpd.piece);
                                canvas.GetComponent<MenuManager>().ClosePopUpMenu(canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp").gameObject);
                                indexOfJewelry = jewelryData.tiarasPrefabs.IndexOf(jpd);
                            }
                            else
                            {
                                AdsManager.watchVideoForItem = "JewelryMaker#Tiaras#" + jewelryData.tiarasPrefabs.IndexOf(jpd);
                                SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁Tiaras",IsCom => { if (IsCom) {UnLock();} });
                            }
                        }
                        );
                    j++;
                }
                break;
            default:
                break;           
        }
        //activate choose popUp
        canvas.GetComponent<MenuManager>().ShowPopUpMenu(canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp").gameObject);
        // Hides the popup's close button for this first showing, after the popup has been opened.
        canvas.transform.Find("JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/CloseButton").gameObject.SetActive(false);
    }

    /// <summary>
    /// Replaces the current piece with a new instance of prefab and returns the repair phase to its
    /// start. It is called each time a piece is picked, including a change of piece partway
    /// through.
    /// </summary>
    void SetJewelryPiece(GameObject prefab)
    {
        // The tutorial popup appears once per PlayerPrefs store: the key is written and saved
        // before the popup is shown, so later picks skip it.
        if (!PlayerPrefs.HasKey("TutorialShown"))
        {
            PlayerPrefs.SetInt("TutorialShown", 1);
            PlayerPrefs.Save();
            canvas.GetComponent<MenuManager>().ShowPopUpMenu(canvas.transform.Find("PopUps/PopUpTutorial").gameObject);
        }

        // Both resets run before the new piece exists, so a piece picked partway through the
        // repair starts with all three flags cleared and the repair items back in place.
        RestartItemMenus();
        ResetCleaningPhase();
        //Destroy previous prefab
        foreach (Transform child in jewelryHolder)
        {
            // Destroy is deferred to the end of the frame, so the old piece stays a child of
            // jewelryHolder until then. Later handlers that use jewelryHolder.GetChild(0) depend
            // on only the new piece being left after that.
            Destroy(child.gameObject);
        }
        jewelry = Instantiate(prefab);
        // The false argument keeps the prefab's local layout under the holder instead of
        // preserving its world position.
        jewelry.transform.SetParent(jewelryHolder, false);
        jewelry.GetComponent<Jewelry>().RegisterForRepair();
    }

    //repair operations
    void CheckIfRepairPhaseFinished()
    {
        // The three flags can arrive in any order; only the call that finds all three set starts
        // the next phase. Any further call while all three stay set starts it again.
        if (this.dentsRemoved && this.jewelryRepaired && this.dirtRemoved)
        {
            RepairPhaseFinished();
        }
    }
    /// <summary>
    /// Each of these three callbacks sets its own flag and then checks whether all three are set.
    /// </summary>
    public void HammeringDone()
    {
        Debug.Log("HAMMERING DONE");
        dentsRemoved = true;
        CheckIfRepairPhaseFinished();
    }
    public void JewelryCleaned()
    {
        dirtRemoved = true;
        CheckIfRepairPhaseFinished();
    }
    public void JewelryWelded()
    {
        jewelryRepaired = true;
        CheckIfRepairPhaseFinished();
    }
    /// <summary>
    /// Clears all three repair flags together, so the next piece must pass every step again.
    /// </summary>
    public void ResetCleaningPhase()
    {
        dentsRemoved = dirtRemoved = jewelryRepaired = false;
    }
    //user finished repairing jewelry
    public void RepairPhaseFinished()
    {
        // Slides the repair items to x = -15 and the decoration items to x = 0, keeping each
        // panel's current y. Both moves run as coroutines at the same time.
        StartCoroutine(MoveToPos(canvas.transform.Find("JewelryMakerMenu/Items").gameObject, new Vector3(-15, canvas.transform.Find("JewelryMakerMenu/Items").position.y)));
        StartCoroutine(MoveToPos(canvas.transform.Find("JewelryMakerMenu/DecorationItems").gameObject, new Vector3(0, canvas.transform.Find("JewelryMakerMenu/DecorationItems").position.y, 0)));
        // Saves the chosen piece index under the type's key and deletes that type's saved side
        // stones and base colour. It also clears the type's main stone data, so decoration starts
        // from nothing for the new piece.
        switch (chosenJewelryType)
        {
            case JewelryType.Bracelet:
                PlayerPrefs.SetInt("Bracelet", indexOfJewelry);
                PlayerPrefs.DeleteKey("SideStones1Bracelet");
                PlayerPrefs.DeleteKey("SideStones2Bracelet");
                PlayerPrefs.DeleteKey("BaseColorBracelet");

                GlobalVariables.braceletMainStoneData.Clear();
                break;
            case JewelryType.Earrings:
                PlayerPrefs.SetInt("Earrings", indexOfJewelry);
                PlayerPrefs.DeleteKey("SideStones1Earring");
                PlayerPrefs.DeleteKey("SideStones2Earring");
                PlayerPrefs.DeleteKey("BaseColorEarring");

                GlobalVariables.earringMainStoneData.Clear();
                break;
            case JewelryType.Necklace:
                PlayerPrefs.SetInt("Necklace", indexOfJewelry);
                PlayerPrefs.DeleteKey("SideStones1Necklace");
                PlayerPrefs.DeleteKey("SideStones2Necklace");
                PlayerPrefs.DeleteKey("BaseColorNecklace");

                GlobalVariables.necklaceMainStoneData.Clear();
                break;
            case JewelryType.Tiara:
                PlayerPrefs.SetInt("Tiara", indexOfJewelry);
                PlayerPrefs.DeleteKey("SideStones1Tiara");
                PlayerPrefs.DeleteKey("SideStones2Tiara");
                PlayerPrefs.DeleteKey("BaseColorTiara");

                GlobalVariables.tiaraMainStoneData.Clear();
                break;
            default:
                // Only an enum value outside the four named cases reaches this branch; it saves,
                // and the save after the switch runs as well.
                PlayerPrefs.Save();
                break;
        }
        PlayerPrefs.Save();
        // The check button appears 1.2 seconds later, by which time the panel slides have made
        // some progress.
        StartCoroutine(SetActiveAfterTime(canvas.transform.Find("JewelryMakerMenu/Interface/BtnCheck").gameObject, 1.2f));
    }
    /// <summary>
    /// Reverses RepairPhaseFinished's layout: it hides the check button, brings the repair items
    /// back to x = 0 and pushes the decoration items out to x = 15.
    /// </summary>
    public void RestartItemMenus()
    {
        canvas.transform.Find("JewelryMakerMenu/Interface/BtnCheck").gameObject.SetActive(false);
        StartCoroutine(MoveToPos(canvas.transform.Find("JewelryMakerMenu/Items").gameObject, new Vector3(0, canvas.transform.Find("JewelryMakerMenu/Items").position.y)));
        StartCoroutine(MoveToPos(canvas.transform.Find("JewelryMakerMenu/DecorationItems").gameObject, new Vector3(15, canvas.transform.Find("JewelryMakerMenu/DecorationItems").position.y, 0)));
        // Every child of Items must carry an ItemDrag component and a child named "Check", or the
        // loop throws partway through.
        foreach (Transform child in canvas.transform.Find("JewelryMakerMenu/Items"))
        {
            child.GetComponent<ItemDrag>().isDraggable = true;
            child.Find("Check").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves goToMove in world space from its position at start toward moveToPos over 100 steps of
    /// 0.01, each after a wait of at least 0.01 seconds, so the slide lasts about one second or
    /// longer at low frame rates.
    /// </summary>
    IEnumerator MoveToPos(GameObject goToMove, Vector3 moveToPos)
    {
        float lerp = 0f;
        Vector3 startPos = goToMove.transform.position;
        while (lerp < 1f)
        {
            yield return new WaitForSeconds(0.01f);
            lerp += 0.01f;
            goToMove.transform.position = Vector3.Lerp(startPos, moveToPos, lerp);
        }
        // Float steps of 0.01 may not sum to exactly 1, so the object is snapped to the target
        // after the loop.
        goToMove.transform.position = moveToPos;
    }

    /// <summary>
    /// Prepares the jewelry choices list for a new set of buttons: it restarts the open animation
    /// on the holder's grandparent, scrolls back to the origin and removes the old buttons.
    /// </summary>
    void ClearChoicesMenuAndShow()
    {
        // Rebind resets the animator's state, so Play starts the open animation from its beginning
        // even if the menu is already open.
        choicesHolder.parent.parent.GetComponent<Animator>().Rebind();
        choicesHolder.parent.parent.GetComponent<Animator>().Play("JewelryDecorationChoicesMenuOpen");
        choicesHolder.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        foreach (Transform child in choicesHolder)
        {
            // The old buttons stay until the end of the frame, so for that frame they sit in the
            // holder next to the new ones.
            Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Activates go after time seconds; it does not check whether go has since been hidden or
    /// destroyed.
    /// </summary>
    IEnumerator SetActiveAfterTime(GameObject go, float time)
    {
        yield return new WaitForSeconds(time);
        go.SetActive(true);
    }

    /// <summary>
    /// Does the same as ClearChoicesMenuAndShow, but for the main stone decoration choices list.
    /// </summary>
    void ClearMainStoneChoicesMenuAndShow()
    {
        mainStoneDecorationChoicesHolder.parent.parent.GetComponent<Animator>().Rebind();
        mainStoneDecorationChoicesHolder.parent.parent.GetComponent<Animator>().Play("JewelryDecorationChoicesMenuOpen");
        mainStoneDecorationChoicesHolder.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        foreach (Transform child in mainStoneDecorationChoicesHolder)
        {
            Destroy(child.gameObject);
        }
    }

    #region DecorationPopulateMethods 
    /// <summary>
    /// Fills the choices list with one swatch per base colour. Tapping the colour already on the
    /// piece resets it to white and deletes the saved key; any other colour is applied and its list
    /// index is saved for the current type.
    /// </summary>
    public void OpenBaseColorsMenu()
    {
        ClearChoicesMenuAndShow();
        foreach (JewelryBaseColorData jbcd in jewelryData.baseColors)
        {
            GameObject go = Instantiate(baseColorChoicePrefab);
            go.transform.SetParent(choicesHolder, false);
            go.transform.GetChild(0).GetComponent<Image>().color = jbcd.baseColor;
            if (!jbcd.unlocked) go.transform.GetChild(1).gameObject.SetActive(true);
            else go.transform.GetChild(1).gameObject.SetActive(false);
            go.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    if (jbcd.unlocked)
                    {
                        if (SoundManager.Instance != null)
                        {
                            SoundManager.Instance.PlaySound("SideStonesAndClothesChosen");
                        }
                        // Compares against the colour of the piece's "JewBase" image. Example:
                        // tapping colour 2 on a bracelet saves BaseColorBracelet = 2, and tapping
                        // it again finds the colours equal, sets white and deletes the key.
                        if (jewelry.transform.Find("JewBase").GetComponent<Image>().color != jbcd.baseColor)
                        {
                            jewelryHolder.GetChild(0).GetComponent<Jewelry>().ChangeBaseColor(jbcd.baseColor);
                            switch (chosenJewelryType)
                            {
                                case JewelryType.Bracelet:
                                    // IndexOf returns the position of the first matching entry in
                                    // baseColors; that position is what gets stored.
                                    PlayerPrefs.SetInt("BaseColorBracelet", jewelryData.baseColors.IndexOf(jbcd));
                                    break;
                                case JewelryType.Earrings:
                                    PlayerPrefs.SetInt("BaseColorEarring", jewelryData.baseColors.IndexOf(jbcd));
                                    break;
                                case JewelryType.Necklace:
                                    PlayerPrefs.SetInt("BaseColorNecklace", jewelryData.baseColors.IndexOf(jbcd));
                                    break;
                                case JewelryType.Tiara:
                                    PlayerPrefs.SetInt("BaseColorTiara", jewelryData.baseColors.IndexOf(jbcd));
                                    break;
                                default:
                                    PlayerPrefs.Save();
                                    break;
                            }
                            PlayerPrefs.Save();
                        }
                        else
                        {
                            jewelry.GetComponent<Jewelry>().ChangeBaseColor(Color.white);
                            switch (chosenJewelryType)
                            {
                                case JewelryType.Bracelet:
                                    PlayerPrefs.DeleteKey("BaseColorBracelet");
                                    break;
                                case JewelryType.Earrings:
                                    PlayerPrefs.DeleteKey("BaseColorEarring");
                                    break;
                                case JewelryType.Necklace:
                                    PlayerPrefs.DeleteKey("BaseColorNecklace");
                                    break;
                                case JewelryType.Tiara:
                                    PlayerPrefs.DeleteKey("BaseColorTiara");
                                    break;
                                default:
                                    PlayerPrefs.Save();
                                    break;
                            }
                            PlayerPrefs.Save();
                        }
                    }
                    else
                    {
                        // Locked colours record a reward key in the same '#'-separated form used
                        // for pieces, then request the ad.
                        AdsManager.watchVideoForItem = "JewelryMaker#BaseColors#" + jewelryData.baseColors.IndexOf(jbcd);
                        SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁BaseColors",IsCom => { if (IsCom) {UnLock();} });
                    }
                }
                );
        }
    }
    /// <summary>
    /// Opens the main stone editor; its menus edit mainStone and
    /// GlobalVariables.DecoratedMainStoneData until MainStoneDecorationFinished is called.
    /// </summary>
    public void OpenMainStoneDecorationMenu()
    {
        canvas.GetComponent<MenuManager>().ShowMenu(canvas.transform.Find("MainStoneDecorationMenu").gameObject);
    }
    /// <summary>
    /// Closes the editor through its animator's IsOpen flag and stores the working main stone data
    /// for the current jewelry type.
    /// </summary>
    public void MainStoneDecorationFinished()
    {
        canvas.transform.Find("MainStoneDecorationMenu").GetComponent<Animator>().SetBool("IsOpen", false);
        switch (chosenJewelryType)
        {
            case JewelryType.Bracelet:
                // Colour, prefab and pattern are assigned directly; each list is copied into a new
                // List, so later edits to the working lists do not change the stored lists.
                GlobalVariables.braceletMainStoneData.color = GlobalVariables.DecoratedMainStoneData.color;
                GlobalVariables.braceletMainStoneData.mainStonePrefab = GlobalVariables.DecoratedMainStoneData.mainStonePrefab;
                GlobalVariables.braceletMainStoneData.pattern = GlobalVariables.DecoratedMainStoneData.pattern;
                GlobalVariables.braceletMainStoneData.stickerDeltaSizes = new List<Vector2>(GlobalVariables.DecoratedMainStoneData.stickerDeltaSizes);
                GlobalVariables.braceletMainStoneData.stickers = new List<Sprite>(GlobalVariables.DecoratedMainStoneData.stickers);
                GlobalVariables.braceletMainStoneData.stickerPositions = new List<Vector3>(GlobalVariables.DecoratedMainStoneData.stickerPositions);
                GlobalVariables.braceletMainStoneData.stickerRotations = new List<Quaternion>(GlobalVariables.DecoratedMainStoneData.stickerRotations);
                break;
            case JewelryType.Earrings:
                GlobalVariables.earringMainStoneData.color = GlobalVariables.DecoratedMainStoneData.color;
                GlobalVariables.earringMainStoneData.mainStonePrefab = GlobalVariables.DecoratedMainStoneData.mainStonePrefab;
                GlobalVariables.earringMainStoneData.pattern = GlobalVariables.DecoratedMainStoneData.pattern;
                GlobalVariables.earringMainStoneData.stickerDeltaSizes= new List<Vector2>(GlobalVariables.DecoratedMainStoneData.stickerDeltaSizes);
                GlobalVariables.earringMainStoneData.stickerPositions = new List<Vector3>(GlobalVariables.DecoratedMainStoneData.stickerPositions);
                GlobalVariables.earringMainStoneData.stickers = new List<Sprite>(GlobalVariables.DecoratedMainStoneData.stickers);
                GlobalVariables.earringMainStoneData.stickerRotations = new List<Quaternion>(GlobalVariables.DecoratedMainStoneData.stickerRotations);
                break;
            case JewelryType.Necklace:
                GlobalVariables.necklaceMainStoneData.color = GlobalVariables.DecoratedMainStoneData.color;
                GlobalVariables.necklaceMainStoneData.mainStonePrefab = GlobalVariables.DecoratedMainStoneData.mainStonePrefab;
                GlobalVariables.necklaceMainStoneData.pattern = GlobalVariables.DecoratedMainStoneData.pattern;
                GlobalVariables.necklaceMainStoneData.stickerDeltaSizes = new List<Vector2>(GlobalVariables.DecoratedMainStoneData.stickerDeltaSizes);
                GlobalVariables.necklaceMainStoneData.stickerPositions = new List<Vector3>(GlobalVariables.DecoratedMainStoneData.stickerPositions);
                GlobalVariables.necklaceMainStoneData.stickers = new List<Sprite>(GlobalVariables.DecoratedMainStoneData.stickers);
                GlobalVariables.necklaceMainStoneData.stickerRotations = new List<Quaternion>(GlobalVariables.DecoratedMainStoneData.stickerRotations);
                break;
            case JewelryType.Tiara:
                GlobalVariables.tiaraMainStoneData.color = GlobalVariables.DecoratedMainStoneData.color;
                GlobalVariables.tiaraMainStoneData.mainStonePrefab = GlobalVariables.DecoratedMainStoneData.mainStonePrefab;
                GlobalVariables.tiaraMainStoneData.pattern = GlobalVariables.DecoratedMainStoneData.pattern;
                GlobalVariables.tiaraMainStoneData.stickerDeltaSizes = new List<Vector2>(GlobalVariables.DecoratedMainStoneData.stickerDeltaSizes);
                GlobalVariables.tiaraMainStoneData.stickerPositions = new List<Vector3>(GlobalVariables.DecoratedMainStoneData.stickerPositions);
                GlobalVariables.tiaraMainStoneData.stickers = new List<Sprite>(GlobalVariables.DecoratedMainStoneData.stickers);
                GlobalVariables.tiaraMainStoneData.stickerRotations = new List<Quaternion>(GlobalVariables.DecoratedMainStoneData.stickerRotations);
                break;
            default:
                break;
        }
        // The piece receives the working data object itself, not the per-type copy made above.
        jewelry.GetComponent<Jewelry>().SetMainStones(GlobalVariables.DecoratedMainStoneData);
    }
    /// <summary>
    /// Fills the choices list with the side stones. Tapping one always applies it to the first side
    /// stone slot of the piece (there is no toggle back) and saves its index under the type's
    /// SideStones1 key.
    /// </summary>
    public void OpenSideStones1SelectMenu()
    {
        ClearChoicesMenuAndShow();
        foreach (JewelryStoneData jsd in jewelryData.sideStones)
        {
            GameObject go = Instantiate(sideStoneChoicePrefab);
            go.transform.SetParent(choicesHolder, false);
            go.transform.GetChild(0).GetComponent<Image>().sprite = jsd.sideStone;
            if (!jsd.unlocked) go.transform.GetChild(1).gameObject.SetActive(true);
            else go.transform.GetChild(1).gameObject.SetActive(false);
            go.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    if (jsd.unlocked)
                    {
                        if (SoundManager.Instance != null)
                        {
                            SoundManager.Instance.PlaySound("SideStonesAndClothesChosen");
                        }
                        jewelryHolder.GetChild(0).GetComponent<Jewelry>().SetSideStones1(jsd.sideStone);
                        switch (chosenJewelryType)
                        {
                            case JewelryType.Bracelet:
                                PlayerPrefs.SetInt("SideStones1Bracelet", jewelryData.sideStones.IndexOf(jsd));
                                break;
                            case JewelryType.Earrings:
                                PlayerPrefs.SetInt("SideStones1Earring", jewelryData.sideStones.IndexOf(jsd));
                                break;
                            case JewelryType.Necklace:
                                PlayerPrefs.SetInt("SideStones1Necklace", jewelryData.sideStones.IndexOf(jsd));
                                break;
                            case JewelryType.Tiara:
                                PlayerPrefs.SetInt("SideStones1Tiara", jewelryData.sideStones.IndexOf(jsd));
                                break;
                            default:
                                PlayerPrefs.Save();
                                break;
                        }
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        AdsManager.watchVideoForItem = "JewelryMaker#SideStones#" + jewelryData.sideStones.IndexOf(jsd);
                        SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁SideStones",IsCom => { if (IsCom) {UnLock();} });
                    }
                }
                );
        }
    }
    /// <summary>
    /// Same as the first side stone menu, but it writes the second slot and the SideStones2 keys.
    /// Both menus share the "SideStones" reward category.
    /// </summary>
    public void OpenSideStones2SelectMenu()
    {
        ClearChoicesMenuAndShow();
        foreach (JewelryStoneData jsd in jewelryData.sideStones)
        {
            GameObject go = Instantiate(sideStoneChoicePrefab);
            go.transform.SetParent(choicesHolder, false);
            go.transform.GetChild(0).GetComponent<Image>().sprite = jsd.sideStone;
            if (!jsd.unlocked) go.transform.GetChild(1).gameObject.SetActive(true);
            else go.transform.GetChild(1).gameObject.SetActive(false);
            go.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    if (jsd.unlocked)
                    {
                        if (SoundManager.Instance != null)
                        {
                            SoundManager.Instance.PlaySound("SideStonesAndClothesChosen");
                        }
                        jewelryHolder.GetChild(0).GetComponent<Jewelry>().SetSideStones2(jsd.sideStone);
                        //save chosen stone for level
                        switch (chosenJewelryType)
                        {
                            case JewelryType.Bracelet:
                                PlayerPrefs.SetInt("SideStones2Bracelet", jewelryData.sideStones.IndexOf(jsd));
                                break;
                            case JewelryType.Earrings:
                                PlayerPrefs.SetInt("SideStones2Earring", jewelryData.sideStones.IndexOf(jsd));
                                break;
                            case JewelryType.Necklace:
                                PlayerPrefs.SetInt("SideStones2Necklace", jewelryData.sideStones.IndexOf(jsd));
                                break;
                            case JewelryType.Tiara:
                                PlayerPrefs.SetInt("SideStones2Tiara", jewelryData.sideStones.IndexOf(jsd));
                                break;
                            default:
                                PlayerPrefs.Save();
                                break;
                        }
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        AdsManager.watchVideoForItem = "JewelryMaker#SideStones#" + jewelryData.sideStones.IndexOf(jsd);
                        SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁SideStones",IsCom => { if (IsCom) {UnLock();} });
                    }
                }
                );
        }
    }
    /// <summary>
    /// Fills the main stone list with the available shapes. Picking one builds the new stone, moves
    /// the old stone's colour, pattern and stickers onto it, and then destroys the old stone.
    /// </summary>
    public void OpenMainStoneShapesSelectMenu()
    {
        ClearMainStoneChoicesMenuAndShow();
        foreach (JewelryMainStoneData jmssd in jewelryData.mainStonesPrefabs)
        {
            GameObject go = Instantiate(mainStoneShapeChoicePrefab);
            go.transform.SetParent(mainStoneDecorationChoicesHolder, false);
            go.transform.GetChild(0).GetComponent<Image>().sprite = jmssd.shape;
            if (!jmssd.unlocked) go.transform.GetChild(1).gameObject.SetActive(true);
            else go.transform.GetChild(1).gameObject.SetActive(false);
            go.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    if (jmssd.unlocked)
                    {
                        if (SoundManager.Instance != null)
                        {
                            SoundManager.Instance.PlaySound("ColorChosen");
                        }
                        // Instantiate appends the new stone as the last child, so GetChild(0) in
                        // the lines below still refers to the old stone.
                        mainStone = Instantiate(jmssd.prefab, mainStoneHolder.transform, false);
                        mainStone.transform.Find("Color").GetComponent<Image>().color = mainStoneHolder.transform.GetChild(0).Find("Color").GetComponent<Image>().color;
                        mainStone.transform.Find("Mask/Pattern").GetComponent<Image>().sprite = mainStoneHolder.transform.GetChild(0).Find("Mask/Pattern").GetComponent<Image>().sprite;
                        Transform oldStickers = mainStoneHolder.transform.GetChild(0).Find("Mask/Stickers");
                        // Reparenting removes the sticker from oldStickers, so taking child 0 each
                        // time walks the whole list until it is empty. SetParent without a second
                        // argument keeps each sticker's world position.
                        while (oldStickers.childCount > 0)
                        {
                            oldStickers.GetChild(0).SetParent(mainStone.transform.Find("Mask/Stickers"));
                        }
                        // The old stone is removed at the end of the frame, which leaves the new
                        // stone as child 0 for the sticker menu.
                        Destroy(mainStoneHolder.transform.GetChild(0).gameObject);
                        GlobalVariables.DecoratedMainStoneData.mainStonePrefab = jmssd.prefab;
                        Debug.Log("Postavljen main stone prefab u GV : " + jmssd.prefab.name);
                    }
                    else
                    {
                        AdsManager.watchVideoForItem = "JewelryMaker#MainStones#" + jewelryData.mainStonesPrefabs.IndexOf(jmssd);
                        SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁MainStones",IsCom => { if (IsCom) {UnLock();} });
                    }
                }
                );
        }
    }
    /// <summary>
    /// Fills the main stone list with colours. Tapping a colour fades the stone to it; tapping the
    /// colour it already shows fades it back to white. The chosen colour is stored at once, while
    /// the fade takes about 20 steps.
    /// </summary>
    public void OpenMainStoneColorsSelectMenu()
    {
        ClearMainStoneChoicesMenuAndShow();
        foreach (JewelryMainStoneColorData jmscd in jewelryData.mainStoneColors)
        {
            GameObject go = Instantiate(mainStoneColorChoicePrefab);
            go.transform.SetParent(mainStoneDecorationChoicesHolder, false);
            go.transform.GetChild(0).GetComponent<Image>().color = jmscd.mainStoneColor;
            if (!jmscd.unlocked) go.transform.GetChild(1).gameObject.SetActive(true);
            else go.transform.GetChild(1).gameObject.SetActive(false);
            go.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    if (jmscd.unlocked)
                    {
                        if (SoundManager.Instance != null)
                        {
                            SoundManager.Instance.PlaySound("ColorChosen");
                        }
                        // The check uses the image's current colour, so a tap made during a fade
                        // sees a blended colour and fades toward the tapped colour rather than
                        // back to white.
                        if (mainStone.transform.Find("Color").GetComponent<Image>().color != jmscd.mainStoneColor)
                        {
                            StartCoroutine(ChangeColor(mainStone.transform.Find("Color").GetComponent<Image>(), mainStone.transform.Find("Color").GetComponent<Image>().color, jmscd.mainStoneColor));
                            GlobalVariables.DecoratedMainStoneData.color = jmscd.mainStoneColor;
                        }
                        else
                        {
                            StartCoroutine(ChangeColor(mainStone.transform.Find("Color").GetComponent<Image>(), mainStone.transform.Find("Color").GetComponent<Image>().color, Color.white));
                            GlobalVariables.DecoratedMainStoneData.color = Color.white;
                        }
                    }
                    else
                    {
                        AdsManager.watchVideoForItem = "JewelryMaker#MainStoneColors#" + jewelryData.mainStoneColors.IndexOf(jmscd);
                        SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁MainStoneColors",IsCom => { if (IsCom) {UnLock();} });
                    }
                }
                );
        }
    }
    /// <summary>
    /// Fills the main stone list with stickers. Each tap adds one more sticker to the current
    /// stone; stickers are never replaced or toggled off here.
    /// </summary>
    public void OpenMainStoneStickersSelectMenu()
    {
        ClearMainStoneChoicesMenuAndShow();
        foreach (JewelryMainStoneStickerData jmssd in jewelryData.mainStoneStickers)
        {
            GameObject go = Instantiate(mainStoneStickerChoicePrefab);
            go.transform.SetParent(mainStoneDecorationChoicesHolder, false);
            go.transform.GetChild(0).GetComponent<Image>().sprite = jmssd.mainStoneSticker;
            if (!jmssd.unlocked) go.transform.GetChild(1).gameObject.SetActive(true);
            else go.transform.GetChild(1).gameObject.SetActive(false);
            go.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    if (jmssd.unlocked)
                    {
                        if (SoundManager.Instance != null)
                        {
                            SoundManager.Instance.PlaySound("ColorChosen");
                        }
                        GameObject spriteGO = Instantiate(stickerPrefab);
                        // Parents the sticker under child 0 of the holder, which is the current
                        // stone once any earlier shape swap has finished.
                        spriteGO.transform.SetParent(mainStoneHolder.transform.GetChild(0).Find("Mask/Stickers"), false);
                        spriteGO.GetComponent<Image>().sprite = jmssd.mainStoneSticker;
                        // The four lists grow together, so index i in each describes sticker i:
                        // its sprite, anchored position, size and world rotation, as read right
                        // after creation. Later moves of the sticker are not recorded here.
                        GlobalVariables.DecoratedMainStoneData.stickers.Add(jmssd.mainStoneSticker);
                        GlobalVariables.DecoratedMainStoneData.stickerPositions.Add(spriteGO.GetComponent<RectTransform>().anchoredPosition3D);
                        GlobalVariables.DecoratedMainStoneData.stickerDeltaSizes.Add(spriteGO.GetComponent<RectTransform>().sizeDelta);
                        GlobalVariables.DecoratedMainStoneData.stickerRotations.Add(spriteGO.GetComponent<RectTransform>().rotation);
                    }
                    else
                    {
                        AdsManager.watchVideoForItem = "JewelryMaker#MainStoneStickers#" + jewelryData.mainStoneStickers.IndexOf(jmssd);
                        SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁MainStoneStickers",IsCom => { if (IsCom) {UnLock();} });
                    }
                }
                );
        }
    }
    /// <summary>
    /// Fills the main stone list with patterns. Tapping a new pattern shows it; tapping the pattern
    /// already shown replaces it with transparentSprite.
    /// </summary>
    public void OpenMainStonePatternsSelectMenu()
    {
        ClearMainStoneChoicesMenuAndShow();
        foreach (JewelryMainStonePatternData jmspd in jewelryData.mainStonePatters)
        {
            GameObject go = Instantiate(mainStonePatternChoicePrefab);
            go.transform.SetParent(mainStoneDecorationChoicesHolder, false);
            go.transform.GetChild(0).GetComponent<Image>().sprite = jmspd.stonePattern;
            if (!jmspd.unlocked) go.transform.GetChild(1).gameObject.SetActive(true);
            else go.transform.GetChild(1).gameObject.SetActive(false);
            go.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    if (jmspd.unlocked)
                    {
                        if (SoundManager.Instance != null)
                        {
                            SoundManager.Instance.PlaySound("ColorChosen");
                        }
                        if (mainStone.transform.Find("Mask/Pattern").GetComponent<Image>().sprite != jmspd.stonePattern)
                        {
                            mainStone.transform.Find("Mask/Pattern").GetComponent<Image>().sprite = jmspd.stonePattern;
                        }
                        else
                        {
                            mainStone.transform.Find("Mask/Pattern").GetComponent<Image>().sprite = transparentSprite;
                        }
                        // Reads the pattern back from the image, so the stored value is either the
                        // chosen pattern or transparentSprite.
                        GlobalVariables.DecoratedMainStoneData.pattern = mainStone.transform.Find("Mask/Pattern").GetComponent<Image>().sprite;
                    }
                    else
                    {
                        AdsManager.watchVideoForItem = "JewelryMaker#MainStonePatterns#" + jewelryData.mainStonePatters.IndexOf(jmspd);
                        SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁MainStonePatterns",IsCom => { if (IsCom) {UnLock();} });
                    }
                }
                );
        }
    }

    /// <summary>
    /// Blends image from startColor toward endColor in steps of 0.05, one step per wait of at least
    /// 0.01 seconds. Color.Lerp clamps its factor, so a final step past 1 still ends exactly on
    /// endColor.
    /// </summary>
    IEnumerator ChangeColor(Image image, Color startColor, Color endColor)
    {
        float fLerp = 0f;
        while (fLerp < 1f)
        {
            fLerp += 0.05f;
            yield return new WaitForSeconds(0.01f);
            image.color = Color.Lerp(startColor, endColor, fLerp);
        }
    }
    #endregion
    #region POPUPS
    /// <summary>
    /// Fills the shared message popup with fixed header and body texts, activates it and marks its
    /// Menu as open; the texts do not depend on message.
    /// </summary>
    public void ShowVideoNotReadyPopUp(string message)
    {
        Debug.Log("PRIKAZI NIJE READY POPUP");
        GameObject videoNotReadyPopUp = GameObject.Find("Canvas").transform.Find("PopUps/PopUpMessage").gameObject;
        if (videoNotReadyPopUp != null)
        {
            videoNotReadyPopUp.transform.Find("AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = "VIDEO NOT READY";
            videoNotReadyPopUp.transform.Find("AnimationHolder/Body/ContentHolder/TextBG/TextHeader").GetComponent<Text>().text = "Video not ready, please try again later!";
            videoNotReadyPopUp.gameObject.SetActive(true);
            videoNotReadyPopUp.GetComponent<Menu>().IsOpen = true;
        }
    }
    #endregion
}
