/*
 * Drives a make-up screen for the selected character. On Start it binds the face and jewelry
 * targets under the Canvas and paints the character's default look. It then layers saved jewelry
 * and saved make-up from PlayerPrefs on top. Each Open...Category method rebuilds one shared
 * vertical scroll list from a list in the copied MakeUpData, and wires each slot either to apply
 * the item and save its index or, when the item is locked, to request a rewarded ad. The scroll
 * menu's Reset button is rewired for each category to restore the character default and delete
 * that category's saved key. Hair changes cross-fade through a second image in a tracked
 * coroutine, while blush and eye shadow colors are lerped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MakeUpManager : MonoBehaviour {

    /// <summary>
    /// Replaced in Start by a runtime copy. The saved indices for hair, blush, eye shadow, eyelash
    /// and lipstick all point into the lists of that copy.
    /// </summary>
    [Header("SO Data")]
    public MakeUpData data;
    /// <summary>
    /// Supplies the prefabs, side stones and base colors that LoadJewelry looks up by the indices
    /// saved under the jewelry keys.
    /// </summary>
    public JewelryData jewelryData;
    /// <summary>
    /// characters[selectedGirlIndex] supplies every default used by the Default... methods, so
    /// selectedGirlIndex must be in range of characters.
    /// </summary>
    public GirlsData girlsData;

    /// <summary>
    /// Face targets. Any left unassigned in the Inspector are found in Start by a fixed path under
    /// Canvas, so renaming or moving those objects makes Transform.Find return null and Start
    /// throw.
    /// </summary>
    public GameObject hair;
    public GameObject leftEyeShadow;
    public GameObject rightEyeShadow;
    /// <summary>
    /// The EyeLash and EyeLash2 pairs are alternatives. NORMAL lashes use the first pair and any
    /// other type uses the second, and every method that sets lashes keeps only one pair active.
    /// </summary>
    public GameObject leftEyeLash;
    public GameObject rightEyeLash;
    public GameObject leftEyeLash2;
    public GameObject rightEyeLash2;
    public GameObject blush;
    public GameObject lipstick;
    public GameObject eyeLeft;
    public GameObject eyeRight;
    public GameObject eyeBrowLeft;
    public GameObject eyeBrowRight;

    /// <summary>
    /// Anchors for jewelry. LoadJewelry instantiates the saved pieces as children of these objects.
    /// </summary>
    public GameObject earringLeft;
    public GameObject earringRight;
    public GameObject tiara;
    public GameObject necklace;

    /// <summary>
    /// Slot prefabs for the scroll list. Each needs a Button on its root, an Image on child 0 for
    /// the preview and a lock overlay on child 1.
    /// </summary>
    [Header("Prefabs")]
    public GameObject hairsItem;
    public GameObject lipstickItem;
    public GameObject eyeShadowAndBlushItem;
    public GameObject mascaraItem;

    /// <summary>
    /// Content transform of the item scroll. Its grandparent holds the Reset button and the
    /// Animator that opens and closes the menu.
    /// </summary>
    Transform itemsScroll;

    GameObject canvas;
    /// <summary>
    /// Overlay image that holds the outgoing hair sprite while the new one fades in on the hair
    /// image.
    /// </summary>
    public GameObject hairMorph;
    /// <summary>
    /// The running hair morph, kept so that ChangeHair can stop it before starting another on the
    /// same two images.
    /// </summary>
    Coroutine coroutine;

    /// <summary>
    /// Activated whenever an unlocked item is applied.
    /// </summary>
    GameObject checkButton;

    /// <summary>
    /// Order matters here. The data copy and prefs load come first so the lists are ready, targets
    /// are bound before any Default method uses them, and saved make-up loads last so it overrides
    /// the defaults.
    /// </summary>
    void Start () {
        // Instantiating the ScriptableObject makes a runtime copy, so whatever LoadDataFromPrefs
        // changes lands on the copy and not on the asset. girlsData is not copied.
        data = Instantiate(data);
        girlsData.LoadDataFromPrefs();
        data.LoadDataFromPrefs();

        // GameObject.Find returns null when no active object named Canvas exists, and every lookup
        // below would then throw.
        canvas = GameObject.Find("Canvas");
        if (hair == null) {
            hair = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/HairFront").gameObject;
        }
        if (leftEyeShadow == null) {
            leftEyeShadow = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeShadow").gameObject;
        }
        if (rightEyeShadow == null) {
            rightEyeShadow = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeShadow").gameObject;
        }
        if (leftEyeLash == null) {
            leftEyeLash = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash").gameObject;
        }
        if (rightEyeLash == null) {
            rightEyeLash = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash").gameObject;
        }
        if (eyeLeft == null) {
            eyeLeft = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeOutlineLeft").gameObject;
        }
        if (eyeRight == null) {
            eyeRight = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeOutlineRight").gameObject;
        }
        if (leftEyeLash2 == null) {
            leftEyeLash2 = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash2").gameObject;
        }
        if (rightEyeLash2 == null) {
            rightEyeLash2 = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash2").gameObject;
        }
        if (blush == null) {
            blush = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/Blush").gameObject;
        }
        if (lipstick == null) {
            lipstick = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/MouthHolder/MouthOpenHappyLipStick").gameObject;
        }
        if (hairMorph == null) {
            hairMorph = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/HairFrontMorph").gameObject;
        }
        if (earringLeft == null) {
            earringLeft = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EarringLeft").gameObject;
        }
        if (earringRight == null) {
            earringRight = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EarringRight").gameObject;
        }
        if (tiara == null) {
            tiara = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/Tiara").gameObject;
        }
        if (necklace == null) {
            necklace = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/Necklace").gameObject;
        }

        if (eyeBrowLeft == null) {
            eyeBrowLeft = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EyeBrowLeft").gameObject;
        }
        if (eyeBrowRight == null) {
            eyeBrowRight = canvas.transform.Find("GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/EyeBrowRight").gameObject;
        }

        if (checkButton == null) {
            checkButton = canvas.transform.Find("CheckBtn").gameObject;
        }

        itemsScroll = canvas.transform.Find("InterfaceHolder/ItemSelectScroll/Viewport/Content");

        LoadDefaultGirl();
        LoadJewelry();
        LoadMakeUpFromPrefs();
    }

    /// <summary>
    /// Lipstick is not reset here, so the lipstick object keeps its scene state until
    /// DefaultLipstick or a saved choice changes it.
    /// </summary>
    public void LoadDefaultGirl() {
        DefaultHair();
        DefaultBlush();
        DefaultEyeLash();
        DefaultEyeShadow();
        DefaultEye();
        DefaultEyeBrows();
    }

    /// <summary>
    /// A null sprite in the character entry leaves the current sprite as it is. Brows, hair and
    /// lashes use the same guard.
    /// </summary>
    public void DefaultEye() {
        if (girlsData.characters[girlsData.selectedGirlIndex].eye != null) {
            eyeRight.GetComponent<Image>().sprite = girlsData.characters[girlsData.selectedGirlIndex].eye;
            eyeLeft.GetComponent<Image>().sprite = girlsData.characters[girlsData.selectedGirlIndex].eye;
        }
    }
    public void DefaultEyeBrows() {
        if (girlsData.characters[girlsData.selectedGirlIndex].defaultEyeBrow != null) {
            eyeBrowRight.GetComponent<Image>().sprite = girlsData.characters[girlsData.selectedGirlIndex].defaultEyeBrow;
            eyeBrowLeft.GetComponent<Image>().sprite = girlsData.characters[girlsData.selectedGirlIndex].defaultEyeBrow;
        }
    }
    public void DefaultHair() {
        if (girlsData.characters[girlsData.selectedGirlIndex].defaultHair != null) {
            hair.GetComponent<Image>().sprite = girlsData.characters[girlsData.selectedGirlIndex].defaultHair;
        }
    }
    /// <summary>
    /// The default is no lipstick, so the layer is hidden rather than given a sprite.
    /// </summary>
    public void DefaultLipstick() {
        lipstick.gameObject.SetActive(false);
    }
    /// <summary>
    /// Blush and eye shadow defaults are colors with no null check, so they are always applied and
    /// their layers activated.
    /// </summary>
    public void DefaultBlush() {
        blush.gameObject.SetActive(true);
        blush.GetComponent<Image>().color = girlsData.characters[girlsData.selectedGirlIndex].defaultBlush;
    }
    /// <summary>
    /// For example, a default lash of type NORMAL activates EyeLash on both eyes with its sprite
    /// and hides both EyeLash2 objects; any other type does the reverse.
    /// </summary>
    public void DefaultEyeLash() {
        if (girlsData.characters[girlsData.selectedGirlIndex].defaultEyeLash != null) {
            if (girlsData.characters[girlsData.selectedGirlIndex].defaultEyeLash.type == EyeLashType.NORMAL) {
                leftEyeLash.gameObject.SetActive(true);
                rightEyeLash.gameObject.SetActive(true);
                leftEyeLash2.gameObject.SetActive(false);
                rightEyeLash2.gameObject.SetActive(false);

                leftEyeLash.GetComponent<Image>().sprite = girlsData.characters[girlsData.selectedGirlIndex].defaultEyeLash.sprite;
                rightEyeLash.GetComponent<Image>().sprite = girlsData.characters[girlsData.selectedGirlIndex].defaultEyeLash.sprite;
            } else {

                leftEyeLash2.gameObject.SetActive(true);
                rightEyeLash2.gameObject.SetActive(true);
                leftEyeLash.gameObject.SetActive(false);
                rightEyeLash.gameObject.SetActive(false);

                leftEyeLash2.GetComponent<Image>().sprite = girlsData.characters[girlsData.selectedGirlIndex].defaultEyeLash.sprite;
                rightEyeLash2.GetComponent<Image>().sprite = girlsData.characters[girlsData.selectedGirlIndex].defaultEyeLash.sprite;
            }
        }
    }
    /// <summary>
    /// Each key stores an index into the matching list of data, written by the category click
    /// handlers with IndexOf. An index past the end of its list throws, and reordering a list
    /// changes what a saved index selects. A missing key leaves the default in place.
    /// </summary>
    public void LoadMakeUpFromPrefs() {
        if (PlayerPrefs.HasKey("Hair")) {
            hair.GetComponent<Image>().sprite = data.hairs[PlayerPrefs.GetInt("Hair")].sprite;
        }
        if (PlayerPrefs.HasKey("Blush")) {
            blush.gameObject.SetActive(true);
            blush.GetComponent<Image>().color = data.blushes[PlayerPrefs.GetInt("Blush")].color;
        }
        if (PlayerPrefs.HasKey("EyeShadow")) {
            leftEyeShadow.gameObject.SetActive(true);
            rightEyeShadow.gameObject.SetActive(true);
            // Both eyes read the same saved index. For example, EyeShadow = 2 paints both with
            // eyeShadowColors[2].color.
            leftEyeShadow.GetComponent<Image>().color = data.eyeShadowColors[PlayerPrefs.GetInt("EyeShadow")].color;
            rightEyeShadow.GetComponent<Image>().color = data.eyeShadowColors[PlayerPrefs.GetInt("EyeShadow")].color;
        }
        if (PlayerPrefs.HasKey("EyeLash")) {
            // Uses the same show/hide rule as DefaultEyeLash, applied to the saved lash.
            EyeLash l = data.eyeLashes[PlayerPrefs.GetInt("EyeLash")];
            if (l.type == EyeLashType.NORMAL) {
                leftEyeLash2.gameObject.SetActive(false);
                rightEyeLash2.gameObject.SetActive(false);
                leftEyeLash.gameObject.SetActive(true);
                rightEyeLash.gameObject.SetActive(true);

                leftEyeLash.GetComponent<Image>().sprite = l.sprite;
                rightEyeLash.GetComponent<Image>().sprite = l.sprite;
            } else {

                leftEyeLash2.gameObject.SetActive(true);
                rightEyeLash2.gameObject.SetActive(true);
                leftEyeLash.gameObject.SetActive(false);
                rightEyeLash.gameObject.SetActive(false);

                leftEyeLash2.GetComponent<Image>().sprite = l.sprite;
                rightEyeLash2.GetComponent<Image>().sprite = l.sprite;
            }
        }
        if (PlayerPrefs.HasKey("Lipstick")) {
            lipstick.gameObject.SetActive(true);
            lipstick.GetComponent<Image>().sprite = data.lips[PlayerPrefs.GetInt("Lipstick")].sprite;
        }
    }

    /// <summary>
    /// For each saved piece, instantiates the prefab at the saved index under its anchor and then
    /// customizes it. Main stones come from GlobalVariables rather than PlayerPrefs and apply only
    /// when a main-stone prefab is set. Side stones and base color use indices saved under keys for
    /// each piece.
    /// </summary>
    public void LoadJewelry() {
        if (PlayerPrefs.HasKey("Necklace")) {
            GameObject g = Instantiate(jewelryData.necklacePrefabs[PlayerPrefs.GetInt("Necklace")].piece);
            // Passing false keeps the prefab's local position and scale relative to the anchor
            // instead of preserving its world placement.
            g.transform.SetParent(necklace.transform, false);

            if (GlobalVariables.necklaceMainStoneData.mainStonePrefab != null) {
                g.GetComponent<Jewelry>().SetMainStones(GlobalVariables.necklaceMainStoneData);
            }
            if (PlayerPrefs.HasKey("SideStones1Necklace")) {
                g.GetComponent<Jewelry>().SetSideStones1(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones1Necklace")].sideStone);
            }
            if (PlayerPrefs.HasKey("SideStones2Necklace")) {
                g.GetComponent<Jewelry>().SetSideStones2(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones2Necklace")].sideStone);
            }
            if (PlayerPrefs.HasKey("BaseColorNecklace")) {
                g.GetComponent<Jewelry>().ChangeBaseColor(jewelryData.baseColors[PlayerPrefs.GetInt("BaseColorNecklace")].baseColor);
            }
        }
        if (PlayerPrefs.HasKey("Tiara")) {
            GameObject g = Instantiate(jewelryData.tiarasPrefabs[PlayerPrefs.GetInt("Tiara")].piece);
            g.transform.SetParent(tiara.transform, false);

            if (GlobalVariables.tiaraMainStoneData.mainStonePrefab != null) {
                g.GetComponent<Jewelry>().SetMainStones(GlobalVariables.tiaraMainStoneData);
            }
            if (PlayerPrefs.HasKey("SideStones1Tiara")) {
                g.GetComponent<Jewelry>().SetSideStones1(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones1Tiara")].sideStone);
            }
            if (PlayerPrefs.HasKey("SideStones2Tiara")) {
                g.GetComponent<Jewelry>().SetSideStones2(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones2Tiara")].sideStone);
            }
            if (PlayerPrefs.HasKey("BaseColorTiara")) {
                g.GetComponent<Jewelry>().ChangeBaseColor(jewelryData.baseColors[PlayerPrefs.GetInt("BaseColorTiara")].baseColor);
            }
        }
        if (PlayerPrefs.HasKey("Earrings")) {
            // Two instances are made, one per ear. Children 1 and 2 of each are hidden, so each
            // ear shows only the rest of the prefab.
            GameObject g = Instantiate(jewelryData.earringsPrefabs[PlayerPrefs.GetInt("Earrings")].piece);
            g.transform.SetParent(earringLeft.transform, false);
            g.transform.GetChild(2).gameObject.SetActive(false);
            g.transform.GetChild(1).gameObject.SetActive(false);

            GameObject g2 = Instantiate(jewelryData.earringsPrefabs[PlayerPrefs.GetInt("Earrings")].piece);
            g2.transform.SetParent(earringRight.transform, false);
            g2.transform.GetChild(2).gameObject.SetActive(false);
            g2.transform.GetChild(1).gameObject.SetActive(false);

            // The stones and color below are applied only to the left instance, which holds this
            // reference to the right one.
            g.GetComponent<JewelryEarring>().secondEarring = g2;

            if (GlobalVariables.earringMainStoneData.mainStonePrefab != null) {
                g.GetComponent<Jewelry>().SetMainStones(GlobalVariables.earringMainStoneData);
            }
            if (PlayerPrefs.HasKey("SideStones1Earring")) {
                g.GetComponent<Jewelry>().SetSideStones1(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones1Earring")].sideStone);
            }
            if (PlayerPrefs.HasKey("SideStones2Earring")) {
                g.GetComponent<Jewelry>().SetSideStones2(jewelryData.sideStones[PlayerPrefs.GetInt("SideStones2Earring")].sideStone);
            }
            if (PlayerPrefs.HasKey("BaseColorEarring")) {
                g.GetComponent<Jewelry>().ChangeBaseColor(jewelryData.baseColors[PlayerPrefs.GetInt("BaseColorEarring")].baseColor);
            }
        }
    }
    public void DefaultEyeShadow() {
        leftEyeShadow.gameObject.SetActive(true);
        rightEyeShadow.gameObject.SetActive(true);
        leftEyeShadow.GetComponent<Image>().color = girlsData.characters[girlsData.selectedGirlIndex].defaultEyeShadow;
        rightEyeShadow.GetComponent<Image>().color = girlsData.characters[girlsData.selectedGirlIndex].defaultEyeShadow;
    }
    /// <summary>
    /// Must run before a category fills the list. It drops the previous category's Reset handler so
    /// Reset affects only the open category, and it removes the old slots.
    /// </summary>
    public void ClearItemScroll() {
        Transform reset = itemsScroll.parent.parent.Find("Reset");
        reset.GetComponent<Button>().onClick.RemoveAllListeners();
        // Destroy takes effect at the end of the frame, so childCount and the child indices stay
        // stable while this loop walks them.
        for (int i = 0; i < itemsScroll.childCount; i++) {
            Destroy(itemsScroll.GetChild(i).gameObject, 0);
        }
        // Returns the content to its start position for the new list.
        itemsScroll.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }
    /// <summary>
    /// Every Open...Category method follows this pattern: clear the list, wire Reset, add one slot
    /// per item, then restart the open animation.
    /// </summary>
    public void OpenHairCategory() {
        ClearItemScroll();
        itemsScroll.parent.parent.Find("Reset").GetComponent<Button>().onClick.AddListener(() => {
            DefaultHair();
            PlayerPrefs.DeleteKey("Hair");
            PlayerPrefs.Save();
        });

        // In C# 5 and later, each foreach iteration has its own d, so every click lambda refers to
        // its own item.
        foreach (DressUpItem d in data.hairs) {
            GameObject g = Instantiate(hairsItem);
            g.transform.SetParent(itemsScroll, false);
            g.transform.GetChild(0).GetComponent<Image>().sprite = d.sprite;
            g.transform.GetChild(0).GetComponent<Image>().preserveAspect = true;
            // Child 1 is the lock overlay. It is set once when the list is built, while the click
            // handler reads d.unlocked again at click time.
            if (d.unlocked == false) {
                g.transform.GetChild(1).gameObject.SetActive(true);
            } else {
                g.transform.GetChild(1).gameObject.SetActive(false);
            }
            g.GetComponent<Button>().onClick.AddListener(()=> {
                if (d.unlocked == true) {
                    ChangeHair(d.sprite);
                    checkButton.SetActive(true);
                    // The saved value is the item's position in data.hairs. For example, the
                    // fourth hair stores 3.
                    PlayerPrefs.SetInt("Hair", data.hairs.IndexOf(d));
                    PlayerPrefs.Save();
                } else {
                    // Records the category and index the ad is for, for example
                    // "MakeUpSalon#Hairs#3". The item is neither applied nor saved on this path.
                    AdsManager.watchVideoForItem = "MakeUpSalon#Hairs#" + data.hairs.IndexOf(d);
                    // The callback receives true when the reward ad completes, and only then does
                    // UnLock run.
                    SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁头发", (bool IsCom) => {
                        if (IsCom)
                        {
                            UnLock();
                        }
                    });
                    
                }
            });
        }
        // Rebind resets the Animator so the open animation plays from its start even if the menu
        // is already open.
        itemsScroll.parent.parent.GetComponent<Animator>().Rebind();
        itemsScroll.parent.parent.GetComponent<Animator>().Play("OpenVerticalScrollMenu");                                                             
    }
    /// <summary>
    /// The completion step shared by every category's rewarded ad. It does not change any unlocked
    /// flag or rebuild the list itself.
    /// </summary>
    private void UnLock()
    {
        AdsManager.Instance.VideoRewarded();
    }
    /// <summary>
    /// Stopping the previous morph keeps two coroutines from fading the same images. The new morph
    /// sets both alphas at its start, so a morph cut off midway is overwritten at once.
    /// </summary>
    public void ChangeHair(Sprite s) {
        if (coroutine != null) {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(Morphing(s, hairMorph.GetComponent<Image>(), hair.GetComponent<Image>()));
    }
    /// <summary>
    /// Cross-fade: image0 takes the old sprite at full alpha and image1 takes the new one. The
    /// first loop runs about 20 steps of 0.05, raising image1 to about 1 while image0 falls as 1 -
    /// i/2 to about 0.5. The second loop lowers image0 from 0.5 by 0.06 per step, reaching about
    /// -0.04 after 9 steps. Each step waits at least 0.02 s.
    /// </summary>
    public IEnumerator Morphing(Sprite s, Image image0, Image image1) {
        float i = 0;
        image0.sprite = image1.sprite;
        image0.color = new Color(1, 1, 1, 1);
        image1.color = new Color(1, 1, 1, 0.5f);
        image1.sprite = s;
        while (i < 1) {
            i += 0.05f;
            image1.color = new Color(1, 1, 1, i);
            image0.color = new Color(1, 1, 1, 1 - (i / 2));
            yield return new WaitForSeconds(0.02f);
        }
        i = 0.5f;
        while (i > 0) {
            i -= 0.06f;
            image0.color = new Color(1, 1, 1, i);
            yield return new WaitForSeconds(0.02f);
        }
        // Pins the overlay to exactly 0, since the loop can stop slightly below zero.
        image0.color = new Color(1, 1, 1, 0);
    }
    public void OpenBlushCategory() {
        ClearItemScroll();
        itemsScroll.parent.parent.Find("Reset").GetComponent<Button>().onClick.AddListener(() => {
            DefaultBlush();
            PlayerPrefs.DeleteKey("Blush");
            PlayerPrefs.Save();
        });

        foreach (MakeUpItem d in data.blushes) {
            GameObject g = Instantiate(eyeShadowAndBlushItem);
            g.transform.SetParent(itemsScroll, false);
            // The swatch shows the item color at full alpha, while ChangeBlush applies the color
            // with its own alpha.
            g.transform.GetChild(0).GetComponent<Image>().color = new Color(d.color.r, d.color.g, d.color.b, 1);
            g.transform.GetChild(0).GetComponent<Image>().preserveAspect = true;
            if (d.unlocked == false) {
                g.transform.GetChild(1).gameObject.SetActive(true);
            } else {
                g.transform.GetChild(1).gameObject.SetActive(false);
            }
            g.GetComponent<Button>().onClick.AddListener(()=> {
                if (d.unlocked == true) {
                    // The sound is optional and is skipped when no SoundManager instance exists.
                    if (SoundManager.Instance != null) {
                        SoundManager.Instance.PlaySound("MakeUpChosen");
                    }
                    ChangeBlush(d.color);
                    checkButton.SetActive(true);
                    PlayerPrefs.SetInt("Blush", data.blushes.IndexOf(d));
                    PlayerPrefs.Save();
                    
                } else {
                    AdsManager.watchVideoForItem = "MakeUpSalon#Blushes#" + data.blushes.IndexOf(d);
                    SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁Blushes", (bool IsCom) => {
                        if (IsCom)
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
    /// Unlike the hair morph, the fade is not tracked, so each call starts its own fade from the
    /// blush's current color.
    /// </summary>
    public void ChangeBlush(Color c) {
        StartCoroutine(LerpImageColor(blush.GetComponent<Image>().color, c, blush.GetComponent<Image>()));
        
    }

    /// <summary>
    /// Runs about 20 steps of 0.05, waiting at least 0.02 s each. Color.Lerp clamps t, so a last i
    /// slightly over 1 still yields exactly final.
    /// </summary>
    IEnumerator LerpImageColor(Color start, Color final, Image image) {
        float i = 0;
        while (i < 1) {
            i += 0.05f;
            image.color = Color.Lerp(start, final, i);
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Both layers are activated before fading. Each eye then fades from its own current color to
    /// the same target.
    /// </summary>
    public void ChangeEyeShadow(Color c) {
        leftEyeShadow.gameObject.SetActive(true);
        rightEyeShadow.gameObject.SetActive(true);

        StartCoroutine(LerpImageColor(rightEyeShadow.GetComponent<Image>().color, c, rightEyeShadow.GetComponent<Image>()));
        StartCoroutine(LerpImageColor(leftEyeShadow.GetComponent<Image>().color, c, leftEyeShadow.GetComponent<Image>()));
    }

    public void OpenEyeShadowsCategory() {
        ClearItemScroll();
        itemsScroll.parent.parent.Find("Reset").GetComponent<Button>().onClick.AddListener(() => {
            DefaultEyeShadow();
            PlayerPrefs.DeleteKey("EyeShadow");
            PlayerPrefs.Save();
        });

        foreach (MakeUpItem d in data.eyeShadowColors) {
            GameObject g = Instantiate(eyeShadowAndBlushItem);
            g.transform.SetParent(itemsScroll, false);
            g.transform.GetChild(0).GetComponent<Image>().color = new Color(d.color.r, d.color.g, d.color.b, 1);
            if (d.unlocked == false) {
                g.transform.GetChild(1).gameObject.SetActive(true);
            } else {
                g.transform.GetChild(1).gameObject.SetActive(false);
            }
            g.GetComponent<Button>().onClick.AddListener( ()=> {
                if (d.unlocked == true) {
                    if (SoundManager.Instance != null) {
                        SoundManager.Instance.PlaySound("MakeUpChosen");
                    }
                    ChangeEyeShadow(d.color);
                    checkButton.SetActive(true);
                    PlayerPrefs.SetInt("EyeShadow", data.eyeShadowColors.IndexOf(d));
                    PlayerPrefs.Save();
                    
                } else {
                    AdsManager.watchVideoForItem = "MakeUpSalon#EyeShadows#" + data.eyeShadowColors.IndexOf(d);
                    SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁眼影", (bool IsCom) => {
                        if (IsCom)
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
    /// Slots preview the lash sprite itself, and the click passes the item's type so ChangeEyeLash
    /// picks the right pair.
    /// </summary>
    public void OpenEyeLashesCategory() {
        ClearItemScroll();
        itemsScroll.parent.parent.Find("Reset").GetComponent<Button>().onClick.AddListener(() => {
            DefaultEyeLash();
            PlayerPrefs.DeleteKey("EyeLash");
            PlayerPrefs.Save();
        });

        foreach (EyeLash d in data.eyeLashes) {
            GameObject g = Instantiate(mascaraItem);
            g.transform.SetParent(itemsScroll, false);
            g.transform.GetChild(0).GetComponent<Image>().sprite = d.sprite;
            if (d.unlocked == false) {
                g.transform.GetChild(1).gameObject.SetActive(true);
            } else {
                g.transform.GetChild(1).gameObject.SetActive(false);
            }
            g.GetComponent<Button>().onClick.AddListener(()=> {
                if (d.unlocked == true) {
                    if (SoundManager.Instance != null) {
                        SoundManager.Instance.PlaySound("MakeUpChosen");
                    }
                    ChangeEyeLash(d.sprite, d.type);
                    checkButton.SetActive(true);
                    PlayerPrefs.SetInt("EyeLash", data.eyeLashes.IndexOf(d));
                    PlayerPrefs.Save();
                    
                } else {
                    AdsManager.watchVideoForItem = "MakeUpSalon#Mascaras#" + data.eyeLashes.IndexOf(d);
                    SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁Mascaras", (bool IsCom) => {
                        if (IsCom)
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
    /// Same rule as DefaultEyeLash: NORMAL sets and shows the EyeLash pair and hides EyeLash2, and
    /// any other type does the reverse.
    /// </summary>
    public void ChangeEyeLash(Sprite s, EyeLashType type) {
        if (type == EyeLashType.NORMAL) {
            leftEyeLash.GetComponent<UnityEngine.UI.Image>().sprite = s;
            rightEyeLash.GetComponent<UnityEngine.UI.Image>().sprite = s;
            leftEyeLash.gameObject.SetActive(true);
            rightEyeLash.gameObject.SetActive(true);
            leftEyeLash2.gameObject.SetActive(false);
            rightEyeLash2.gameObject.SetActive(false);
        } else {
            rightEyeLash2.gameObject.SetActive(true);
            leftEyeLash2.gameObject.SetActive(true);
            leftEyeLash.gameObject.SetActive(false);
            rightEyeLash.gameObject.SetActive(false);

            rightEyeLash2.GetComponent<UnityEngine.UI.Image>().sprite = s;
            leftEyeLash2.GetComponent<UnityEngine.UI.Image>().sprite = s;
        }
    }

    /// <summary>
    /// Slots preview itemScrollSprite, while the face receives d.sprite when the item is chosen.
    /// </summary>
    public void OpenLipstickCategory() {
        ClearItemScroll();

        itemsScroll.parent.parent.Find("Reset").GetComponent<Button>().onClick.AddListener(()=>{
            DefaultLipstick();
            PlayerPrefs.DeleteKey("Lipstick");
            PlayerPrefs.Save();
        });
        foreach (MakeUpItem d in data.lips) {
            GameObject g = Instantiate(lipstickItem);
            g.transform.SetParent(itemsScroll, false);
            g.transform.GetChild(0).GetComponent<Image>().sprite = d.itemScrollSprite;
            if (d.unlocked == false) {
                g.transform.GetChild(1).gameObject.SetActive(true);
            } else {
                g.transform.GetChild(1).gameObject.SetActive(false);
            }
            g.GetComponent<Button>().onClick.AddListener(()=> {
                if (d.unlocked == true) {
                    if (SoundManager.Instance != null) {
                        SoundManager.Instance.PlaySound("MakeUpChosen");
                    }
                    ChangeLipstick(d.sprite);
                    checkButton.SetActive(true);
                    PlayerPrefs.SetInt("Lipstick", data.lips.IndexOf(d));
                    PlayerPrefs.Save();
                    
                } else {
                    AdsManager.watchVideoForItem = "MakeUpSalon#Lipsticks#" + data.lips.IndexOf(d);
                    SDKManager.Instance.ShowAd(ShowAdType.Reward, 1, "解锁Lipsticks", (bool IsCom) => {
                        if (IsCom)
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
    /// Activates the layer first, since DefaultLipstick hides it.
    /// </summary>
    public void ChangeLipstick(Sprite s) {
        lipstick.gameObject.SetActive(true);
        lipstick.GetComponent<Image>().sprite = s;
    }
    /// <summary>
    /// Writes fixed header and body texts into the pop-up, then shows it and marks it open through
    /// its Menu component.
    /// </summary>
    public void ShowVideoNotReadyPopUp(string message)
    {
        Debug.Log("PRIKAZI NIJE READY POPUP");
        GameObject popUpMessage = GameObject.Find("Canvas").transform.Find("PopUps/PopUpMessage").gameObject;
        if (popUpMessage != null)
        {
            popUpMessage.transform.Find("AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = "VIDEO NOT READY";
            popUpMessage.transform.Find("AnimationHolder/Body/ContentHolder/TextBG/TextHeader").GetComponent<Text>().text = "Video not ready, please try again later!";

            popUpMessage.gameObject.SetActive(true);
            popUpMessage.GetComponent<Menu>().IsOpen = true;
        }
    }

    /// <summary>
    /// Only plays the close animation. The slots and the Reset handler stay in place until the next
    /// ClearItemScroll.
    /// </summary>
    public void CloseSelectScroll() {
        itemsScroll.parent.parent.GetComponent<Animator>().Play("CloseVerticalScrollMenu");
    }

}
