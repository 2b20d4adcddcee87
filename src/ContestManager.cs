/*
 * Runs a dress-up contest screen in Unity. It rebuilds the player's dressed girl from choices
 * saved in PlayerPrefs and shows two rival girls. The rivals' outfits are rolled once and then
 * stored under numbered PlayerPrefs keys. Start clones the girls data and resolves the scene slots
 * under the Canvas. It then dresses all three figures, with defaults applied first and saved
 * choices on top. WaitForResults runs a countdown whose end calls ContestFinished, which counts up
 * random vote totals, ranks the player by how many item keys she saved, swaps figures and vote
 * panels when she is not first, and shows a pop-up with her place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds three parallel sets of state: scene slots for the player's figure, the plain "random"
/// fields for rival one, and the fields ending in 2 for rival two. Rival values come either from
/// GenerateRandomGirl or from the saved indices read back in Start, so both paths must fill the
/// same fields.
/// </summary>
public class ContestManager : MonoBehaviour
{
    /// <summary>
    /// Item catalogues. Every saved PlayerPrefs value used here is an index into one of their
    /// lists, so reordering or shrinking a list changes what the saved indices point to.
    /// </summary>
    public JewelryData jewelryDataSO;
    public MakeUpData makeUpDataSO;
    /// <summary>
    /// Replaced in Start by a runtime clone before any use, so data loaded into it does not write
    /// into the shared asset.
    /// </summary>
    public GirlsData girlsDataSO;
    public GameObject girlPrefab;

    /// <summary>
    /// Rank thresholds, compared with a strict greater-than in ScoredPlace; see there for a worked
    /// case.
    /// </summary>
    public int firstPlaceAboveScore;
    public int secondPlaceAboveScore;

    /// <summary>
    /// Slots on the player's figure. Any left empty in the Inspector are found by path under the
    /// Canvas in Start, so renaming the scene hierarchy makes that lookup fail with a null
    /// reference.
    /// </summary>
    public GameObject HairGameObject;
    public GameObject earringLeft;
    public GameObject earringRight;
    public GameObject bag;
    public GameObject bracelet;
    public GameObject tiara;
    public GameObject dress;
    public GameObject shoeLeft;
    public GameObject shoeRight;
    public GameObject necklace;
    public GameObject socks;
    public GameObject lipstick;
    /// <summary>
    /// These are private and not serialized, so they are null at Start and are always resolved by
    /// path there.
    /// </summary>
    private GameObject eyeLeft;
    private GameObject eyeRight;
    private GameObject eyeShadowLeft;
    private GameObject eyeShadowRight;
    private GameObject blush;
    private GameObject eyeLashLeft;
    private GameObject eyeLashRight;
    private GameObject eyeLashLeft2;
    private GameObject eyeLashRight2;
    private GameObject eyeBrowRight;
    private GameObject eyeBrowLeft;

    private GameObject canvas;
    /// <summary>
    /// Handle of the running countdown, so that a repeated WaitForResults call can stop it first.
    /// </summary>
    private Coroutine waitForResultsCoroutine;

    

    /// <summary>
    /// Look of the first rival figure. These fields are public, so Inspector values stay only until
    /// Start overwrites them from a fresh roll or from saved indices.
    /// </summary>
    public Sprite randomDress;
    public Sprite randomLeftShoe;
    public Sprite randomRightShoe;
    public Sprite randomHair;
    public Sprite randomBag;
    public Sprite randomSocks;
    public Sprite randomEyeShadow;
    public Color randomBlush;

    public GameObject randomBracelet;
    public GameObject randomNecklace;
    public GameObject randomTiara;
    public GameObject randomEarrings;

    /// <summary>
    /// Two side-stone sprites are rolled separately, so they can differ; both go to every piece the
    /// rival wears.
    /// </summary>
    public Sprite randomSideStones1;
    public Sprite randomSideStones2;

    /// <summary>
    /// Main stone prefab and colour, paired into one MainStoneStruct and applied to each jewelry
    /// piece of the rival.
    /// </summary>
    public GameObject randomMainStone;
    public Color randomMainStoneColor;

    



    /// <summary>
    /// Second rival's counterparts of the fields above, suffixed with 2; the side stones are named
    /// ...12 and ...22.
    /// </summary>
    private Sprite randomDress2;
    private Sprite randomLeftShoe2;
    private Sprite randomRightShoe2;
    private Sprite randomHair2;
    private Sprite randomBag2;
    private Sprite randomSocks2;
    private Sprite randomEyeShadow2;
    public Color randomBlush2;

    private GameObject randomBracelet2;
    private GameObject randomNecklace2;
    private GameObject randomTiara2;
    private GameObject randomEarrings2;

    private Sprite randomSideStones12;
    private Sprite randomSideStones22;

    private GameObject randomMainStone2;
    private Color randomMainStoneColor2;

    /// <summary>
    /// Vote totals, ordered so that numOfLikes1 &gt; numOfLikes2 &gt; numOfLikes3; see
    /// NumberOfLikes.
    /// </summary>
    private int numOfLikes1;
    private int numOfLikes2;
    private int numOfLikes3;


    void Start()
    {
        // Instantiate on a ScriptableObject makes a copy, and LoadDataFromPrefs then works on that
        // copy. The copy also carries the selectedGirlIndex that every Default method reads.
        girlsDataSO = Instantiate(girlsDataSO);

        girlsDataSO.LoadDataFromPrefs();

        // Totals are rolled here and rolled again in ContestFinishedC, so the numbers shown come
        // from the second roll.
        NumberOfLikes();

        // On the first visit, both rivals are rolled and marked as made. Later visits rebuild them
        // from the saved indices, so the same rivals appear until this key is removed.
        if (!PlayerPrefs.HasKey("GirlsGenerated") )
        {

            GenerateRandomGirl(1);
            GenerateRandomGirl(2);

            PlayerPrefs.SetInt("GirlsGenerated",1);
            PlayerPrefs.Save();
        }
        else {

            // Each key holds an index written by GenerateRandomGirl. A missing key reads as 0, and
            // an index past the end of a now-shorter list throws here.
            randomDress =  girlsDataSO.dresses[PlayerPrefs.GetInt("RandomDress1")].sprite;
            randomLeftShoe = girlsDataSO.shoes[PlayerPrefs.GetInt("RandomShoes1")].leftShoe;
            randomRightShoe = girlsDataSO.shoes[PlayerPrefs.GetInt("RandomShoes1")].rightShoe;
            randomHair = makeUpDataSO.hairs[PlayerPrefs.GetInt("RandomHair1")].sprite;
            randomBag = girlsDataSO.bags[PlayerPrefs.GetInt("RandomBag1")].sprite;
            randomSocks = girlsDataSO.socks[PlayerPrefs.GetInt("RandomSocks1")].sprite;


            // One shared jewelry index picks the necklace, bracelet, tiara and earrings. All four
            // lists therefore need at least as many entries as the bracelet list that index was
            // drawn from.
            randomNecklace = jewelryDataSO.necklacePrefabs[PlayerPrefs.GetInt("RandomJewelry1")].piece;
            randomBracelet = jewelryDataSO.braceletPrefabs[PlayerPrefs.GetInt("RandomJewelry1")].piece;
            randomTiara = jewelryDataSO.tiarasPrefabs[PlayerPrefs.GetInt("RandomJewelry1")].piece;
            randomEarrings = jewelryDataSO.earringsPrefabs[PlayerPrefs.GetInt("RandomJewelry1")].piece;

            randomSideStones1 = jewelryDataSO.sideStones[PlayerPrefs.GetInt("Random1SideStones1")].sideStone;
            randomSideStones2 = jewelryDataSO.sideStones[PlayerPrefs.GetInt("Random2SideStones1")].sideStone;

            randomMainStone = jewelryDataSO.mainStonesPrefabs[PlayerPrefs.GetInt("RandomMainStone1")].prefab;
            randomMainStoneColor = jewelryDataSO.mainStoneColors[PlayerPrefs.GetInt("RandomMainStoneColor1")].mainStoneColor;






            randomDress2 = girlsDataSO.dresses[PlayerPrefs.GetInt("RandomDress2")].sprite;
            randomLeftShoe2 = girlsDataSO.shoes[PlayerPrefs.GetInt("RandomShoes2")].leftShoe;
            randomRightShoe2 = girlsDataSO.shoes[PlayerPrefs.GetInt("RandomShoes2")].rightShoe;
            randomHair2 = makeUpDataSO.hairs[PlayerPrefs.GetInt("RandomHair2")].sprite;
            randomBag2 = girlsDataSO.bags[PlayerPrefs.GetInt("RandomBag2")].sprite;
            randomSocks2 = girlsDataSO.socks[PlayerPrefs.GetInt("RandomSocks2")].sprite;


            randomNecklace2 = jewelryDataSO.necklacePrefabs[PlayerPrefs.GetInt("RandomJewelry2")].piece;
            randomBracelet2 = jewelryDataSO.braceletPrefabs[PlayerPrefs.GetInt("RandomJewelry2")].piece;
            randomTiara2 = jewelryDataSO.tiarasPrefabs[PlayerPrefs.GetInt("RandomJewelry2")].piece;
            randomEarrings2 = jewelryDataSO.earringsPrefabs[PlayerPrefs.GetInt("RandomJewelry2")].piece;

            randomSideStones12 = jewelryDataSO.sideStones[PlayerPrefs.GetInt("Random1SideStones2")].sideStone;
            randomSideStones22 = jewelryDataSO.sideStones[PlayerPrefs.GetInt("Random2SideStones2")].sideStone;

            randomMainStone2 = jewelryDataSO.mainStonesPrefabs[PlayerPrefs.GetInt("RandomMainStone2")].prefab;
            randomMainStoneColor2 = jewelryDataSO.mainStoneColors[PlayerPrefs.GetInt("RandomMainStoneColor2")].mainStoneColor;




            randomBlush = makeUpDataSO.blushes[PlayerPrefs.GetInt("RandomBlush1")].color;
            randomBlush2 = makeUpDataSO.blushes[PlayerPrefs.GetInt("RandomBlush2")].color;
        }

        // GameObject.Find returns only an active object with this name, and every later lookup in
        // this class starts from this Canvas transform.
        canvas = GameObject.Find("Canvas");


        if (HairGameObject == null)
        {
            // Transform.Find with a slash path walks the children step by step. It returns null
            // when any step is missing, and .gameObject then throws.
            HairGameObject = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/HairFront").gameObject;
        }
        if (earringLeft == null)
        {
            earringLeft = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EarringLeft").gameObject;
        }
        if (earringRight == null)
        {
            earringRight = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EarringRight").gameObject;
        }
        if (bag == null)
        {
            bag = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Bag").gameObject;
        }
        if (bracelet == null)
        {
            bracelet = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Bracelet").gameObject;
        }
        if (tiara == null)
        {
            tiara = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/Tiara").gameObject;
        }
        if (dress == null)
        {
            dress = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/Dress").gameObject;
        }
        if (necklace == null)
        {
            necklace = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/Necklace").gameObject;
        }
        if (shoeLeft == null)
        {
            shoeLeft = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/ShoesHolder/ShoeLeft").gameObject;
        }
        if (shoeRight == null)
        {
            shoeRight = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/ShoesHolder/ShoeRight").gameObject;
        }
        if (socks == null)
        {
            socks = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Socks").gameObject;
        }
        if (lipstick == null)
        {
            lipstick = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/MouthHolder/MouthOpenHappyLipstick").gameObject;
        }



        if (eyeLeft == null)
        {
            eyeLeft = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeOutlineLeft").gameObject;
        }
        if (eyeRight == null)
        {
            eyeRight = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeOutlineRight").gameObject;
        }
        if (blush == null)
        {
            blush = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/Blush").gameObject;
        }
        if (eyeShadowLeft == null)
        {
            eyeShadowLeft = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeShadow").gameObject;
        }
        if (eyeShadowRight == null)
        {
            eyeShadowRight = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeShadow").gameObject;
        }
        if (eyeLashLeft == null)
        {
            // Each eye has two lash objects, EyeLash and EyeLash2; LoadMakeUpFromPrefs shows
            // exactly one pair depending on the lash type.
            eyeLashLeft = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash").gameObject;
        }
        if (eyeLashLeft2 == null)
        {
            eyeLashLeft2 = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash2").gameObject;
        }


        if (eyeLashRight == null)
        {
            eyeLashRight = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash").gameObject;
        }
        if (eyeLashRight2 == null)
        {
            eyeLashRight2 = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash2").gameObject;
        }


        if (eyeBrowRight == null)
        {
            eyeBrowRight = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyeBrowRight").gameObject;
        }
        if (eyeBrowLeft == null)
        {
            eyeBrowLeft = canvas.transform.Find("PrincessFinalDressUp/AnimationHolder/Legs/Body/Neck/Head/EyeBrowleft").gameObject;
        }






        // All slots above must be set before this point; the three loaders then work on separate
        // figures.
        LoadDefaultGirl();
        LoadGeneratedGirl1();
        LoadGeneratedGirl2();




    }


    /// <summary>
    /// Dresses the player's figure in two passes. The Default methods first reset each slot from
    /// the selected character's data. The Load methods then override the slots whose PlayerPrefs
    /// keys exist. Swapping the passes would let the defaults hide or overwrite saved items.
    /// </summary>
    public void LoadDefaultGirl()
    {

        DefaultLipstick();
        DefaultEye();
        DefaultBlush();
        DefaultEyeBrows();

        DefaultSocks();
        DefaultDress();
        DefaultHair();
        DefaultBag();
        DefaultShoes();


        // LoadClothesFromPrefs and LoadMakeUpFromPrefs both set hair from the "Hair" key, reading
        // girlsDataSO.hairs and makeUpDataSO.hairs in turn. Makeup runs second, so its sprite is
        // the one left on screen.
        LoadClothesFromPrefs();
        LoadMakeUpFromPrefs();
        LoadJewelry();

    }


    /// <summary>
    /// Dresses the PrincessFinalDressUpRandom1 figure from the rival-one fields, so it must run
    /// after Start fills them. Each call creates new jewelry instances under the holders, and
    /// calling it again adds another set.
    /// </summary>
    public void LoadGeneratedGirl1() {

        canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/Body/Neck/Head/HairFront").GetComponent<Image>().sprite = randomHair;
        canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/Body/Bag").GetComponent<Image>().sprite = randomBag;
        canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/Body/Neck/Head/Dress").GetComponent<Image>().sprite = randomDress;
        canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/ShoesHolder/ShoeLeft").GetComponent<Image>().sprite = randomLeftShoe;
        canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/ShoesHolder/ShoeRight").GetComponent<Image>().sprite = randomRightShoe;
        canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/Socks").GetComponent<Image>().sprite = randomSocks;
        // White with alpha 0 makes the blush image on this figure fully transparent.
        canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/Body/Neck/Head/Blush").GetComponent<Image>().color = new Color(1f,1f,1f,0f);

        // One struct carries the main stone prefab and colour to every piece, so all four pieces
        // share the same main stone.
        MainStoneStruct mainStones = new MainStoneStruct();
        mainStones.color = randomMainStoneColor;
        mainStones.mainStonePrefab = randomMainStone;

        // Instantiate clones the prefab. SetParent with worldPositionStays false keeps the
        // prefab's local position, rotation and scale relative to the holder.
        GameObject braceletGO = Instantiate(randomBracelet);
        braceletGO.transform.SetParent(canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/Body/Bracelet"),false);
        braceletGO.GetComponent<Jewelry>().SetMainStones(mainStones);
        braceletGO.GetComponent<Jewelry>().SetSideStones1(randomSideStones1);
        braceletGO.GetComponent<Jewelry>().SetSideStones2(randomSideStones2);



        GameObject NecklaceGO = Instantiate(randomNecklace);
        NecklaceGO.transform.SetParent(canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/Body/Neck/Head/Necklace"), false);
        NecklaceGO.GetComponent<Jewelry>().SetMainStones(mainStones);
        NecklaceGO.GetComponent<Jewelry>().SetSideStones1(randomSideStones1);
        NecklaceGO.GetComponent<Jewelry>().SetSideStones2(randomSideStones2);


        GameObject TiaraGO = Instantiate(randomTiara);
        TiaraGO.transform.SetParent(canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/Body/Neck/Head/Tiara"), false);
        TiaraGO.GetComponent<Jewelry>().SetMainStones(mainStones);
        TiaraGO.GetComponent<Jewelry>().SetSideStones1(randomSideStones1);
        TiaraGO.GetComponent<Jewelry>().SetSideStones2(randomSideStones2);




        // Two separate instances of the same earring prefab, one per ear. Children 1 and 2 are
        // switched off on each, leaving child 0 and any children after index 2 active.
        GameObject earRingsGO = Instantiate(randomEarrings);
        earRingsGO.transform.SetParent(canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/Body/Neck/Head/EarringLeft"), false);
        earRingsGO.transform.GetChild(1).gameObject.SetActive(false);
        earRingsGO.transform.GetChild(2).gameObject.SetActive(false);

        GameObject earRingsGO2 = Instantiate(randomEarrings);
        earRingsGO2.transform.SetParent(canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/Body/Neck/Head/EarringRight"), false);
        earRingsGO2.transform.GetChild(1).gameObject.SetActive(false);
        earRingsGO2.transform.GetChild(2).gameObject.SetActive(false);

        // Links the right instance to the first child of the left holder, which is the left
        // instance made above when that holder started empty. The stones are then set only on the
        // right instance.
        earRingsGO2.GetComponent<JewelryEarring>().secondEarring = canvas.transform.Find("PrincessFinalDressUpRandom1/AnimationHolder/Legs/Body/Neck/Head/EarringLeft").GetChild(0).gameObject;
        earRingsGO2.GetComponent<Jewelry>().SetMainStones(mainStones);
        earRingsGO2.GetComponent<Jewelry>().SetSideStones1(randomSideStones1);
        earRingsGO2.GetComponent<Jewelry>().SetSideStones2(randomSideStones2);
    }


    /// <summary>
    /// Same steps as LoadGeneratedGirl1, applied to the PrincessFinalDressUpRandom2 figure. The two
    /// bodies differ only in the figure path and the fields ending in 2 that this one reads.
    /// </summary>
    public void LoadGeneratedGirl2()
    {

        canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/Body/Neck/Head/HairFront").GetComponent<Image>().sprite = randomHair2;
        canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/Body/Bag").GetComponent<Image>().sprite = randomBag2;
        canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/Body/Neck/Head/Dress").GetComponent<Image>().sprite = randomDress2;
        canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/ShoesHolder/ShoeLeft").GetComponent<Image>().sprite = randomLeftShoe2;
        canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/ShoesHolder/ShoeRight").GetComponent<Image>().sprite = randomRightShoe2;
        canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/Socks").GetComponent<Image>().sprite = randomSocks2;
        canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/Body/Neck/Head/Blush").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);



        MainStoneStruct mainStones = new MainStoneStruct();
        mainStones.color = randomMainStoneColor2;
        mainStones.mainStonePrefab = randomMainStone2;




        GameObject braceletGO = Instantiate(randomBracelet2);
        braceletGO.transform.SetParent(canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/Body/Bracelet"), false);
        braceletGO.GetComponent<Jewelry>().SetMainStones(mainStones);
        braceletGO.GetComponent<Jewelry>().SetSideStones1(randomSideStones12);
        braceletGO.GetComponent<Jewelry>().SetSideStones2(randomSideStones22);



        GameObject NecklaceGO = Instantiate(randomNecklace2);
        NecklaceGO.transform.SetParent(canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/Body/Neck/Head/Necklace"), false);
        NecklaceGO.GetComponent<Jewelry>().SetMainStones(mainStones);
        NecklaceGO.GetComponent<Jewelry>().SetSideStones1(randomSideStones12);
        NecklaceGO.GetComponent<Jewelry>().SetSideStones2(randomSideStones22);


        GameObject TiaraGO = Instantiate(randomTiara2);
        TiaraGO.transform.SetParent(canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/Body/Neck/Head/Tiara"), false);
        TiaraGO.GetComponent<Jewelry>().SetMainStones(mainStones);
        TiaraGO.GetComponent<Jewelry>().SetSideStones1(randomSideStones12);
        TiaraGO.GetComponent<Jewelry>().SetSideStones2(randomSideStones22);




        GameObject earRingsGO = Instantiate(randomEarrings2);
        earRingsGO.transform.SetParent(canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/Body/Neck/Head/EarringLeft"), false);
        earRingsGO.transform.GetChild(1).gameObject.SetActive(false);
        earRingsGO.transform.GetChild(2).gameObject.SetActive(false);

        GameObject earRingsGO2 = Instantiate(randomEarrings2);
        earRingsGO2.transform.SetParent(canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/Body/Neck/Head/EarringRight"), false);
        earRingsGO2.transform.GetChild(1).gameObject.SetActive(false);
        earRingsGO2.transform.GetChild(2).gameObject.SetActive(false);


        earRingsGO2.GetComponent<JewelryEarring>().secondEarring = canvas.transform.Find("PrincessFinalDressUpRandom2/AnimationHolder/Legs/Body/Neck/Head/EarringLeft").GetChild(0).gameObject;
        earRingsGO2.GetComponent<Jewelry>().SetMainStones(mainStones);
        earRingsGO2.GetComponent<Jewelry>().SetSideStones1(randomSideStones12);
        earRingsGO2.GetComponent<Jewelry>().SetSideStones2(randomSideStones22);


    }



    /// <summary>
    /// Each Default method reads characters[selectedGirlIndex] from the cloned data, and an index
    /// outside the characters list throws. The eyebrows keep their scene sprite when the character
    /// has none.
    /// </summary>
    public void DefaultEyeBrows() {
        if (girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultEyeBrow != null)
        {
            eyeBrowLeft.GetComponent<Image>().sprite = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultEyeBrow;
            eyeBrowRight.GetComponent<Image>().sprite = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultEyeBrow;
        }
    }

    /// <summary>
    /// Lipstick starts hidden and is shown again only by LoadMakeUpFromPrefs, when a "Lipstick" key
    /// exists.
    /// </summary>
    public void DefaultLipstick() {
        lipstick.gameObject.SetActive(false);
    }

    /// <summary>
    /// There is no null check here, so a character without default hair leaves the image with no
    /// sprite.
    /// </summary>
    public void DefaultHair() {
        HairGameObject.GetComponent<Image>().sprite = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultHair;
    }


    /// <summary>
    /// The eye sprite is swapped only when the character defines one. The eye shadow colour is
    /// always applied, and both shadows are switched on.
    /// </summary>
    public void DefaultEye() {
        if(girlsDataSO.characters[girlsDataSO.selectedGirlIndex].eye != null)
        {
            eyeLeft.GetComponent<Image>().sprite = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].eye;
            eyeRight.GetComponent<Image>().sprite = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].eye;
        }


        eyeShadowLeft.GetComponent<Image>().color = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultEyeShadow;
        eyeShadowRight.GetComponent<Image>().color = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultEyeShadow;

        eyeShadowLeft.gameObject.SetActive(true);
        eyeShadowRight.gameObject.SetActive(true);

       

        
    }

    /// <summary>
    /// A missing default bag hides the slot, and LoadClothesFromPrefs switches it back on if a
    /// "Bag" key exists. DefaultSocks and DefaultDress follow the same pattern.
    /// </summary>
    public void DefaultBag() {
        Debug.Log("Default bag method");
        if(girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultBag != null)
        {
            bag.GetComponent<Image>().sprite = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultBag;
        }
        else
        {
            bag.SetActive(false);
        }
    }

    /// <summary>
    /// Blush is always shown with the character's default colour; a saved "Blush" key later
    /// replaces that colour.
    /// </summary>
    public void DefaultBlush() {


        blush.gameObject.SetActive(true);

        blush.GetComponent<Image>().color = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultBlush;

       

    }

    public void DefaultSocks() {
        if(girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultSocks != null)
        {
            socks.GetComponent<Image>().sprite = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultSocks;
        }
        else
        {
            socks.SetActive(false);
        }
    }

    public void DefaultDress() {
        if(girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultDress != null)
        {
            dress.GetComponent<Image>().sprite = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultDress;
        }
        else
        {
            dress.SetActive(false);
        }
    }

    /// <summary>
    /// Only the left shoe is tested. When it is set, the right shoe sprite is copied as is; when it
    /// is null, both shoes are hidden.
    /// </summary>
    public void DefaultShoes() {
        if(girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultShoes.leftShoe != null)
        {
            shoeLeft.GetComponent<Image>().sprite = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultShoes.leftShoe;
            shoeRight.GetComponent<Image>().sprite = girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultShoes.rightShoe;
        }
        else
        {
            shoeLeft.SetActive(false);
            shoeRight.SetActive(false);
        }
    }

    /// <summary>
    /// Each of the four jewelry kinds is built only when its piece key exists. Main stones come
    /// from static GlobalVariables data and are applied only when that data has a prefab. Side
    /// stones and base colour come from their own optional PlayerPrefs indices, so a piece can have
    /// any mix of them.
    /// </summary>
    public void LoadJewelry()
    {
        if (PlayerPrefs.HasKey("Necklace"))
        {
            // The new instance goes under the necklace slot with its prefab-local transform, next
            // to whatever the slot already holds.
            GameObject necklaceGO = Instantiate(jewelryDataSO.necklacePrefabs[PlayerPrefs.GetInt("Necklace")].piece);
            necklaceGO.transform.SetParent(necklace.transform,false);

            if (GlobalVariables.necklaceMainStoneData.mainStonePrefab != null)
            {
                necklaceGO.GetComponent<Jewelry>().SetMainStones(GlobalVariables.necklaceMainStoneData);
            }

            if (PlayerPrefs.HasKey("SideStones1Necklace"))
            {
                necklaceGO.GetComponent<Jewelry>().SetSideStones1(jewelryDataSO.sideStones[PlayerPrefs.GetInt("SideStones1Necklace")].sideStone);
            }

            if (PlayerPrefs.HasKey("SideStones2Necklace"))
            {
                necklaceGO.GetComponent<Jewelry>().SetSideStones2(jewelryDataSO.sideStones[PlayerPrefs.GetInt("SideStones2Necklace")].sideStone);
            }

            if (PlayerPrefs.HasKey("BaseColorNecklace"))
            {
                necklaceGO.GetComponent<Jewelry>().ChangeBaseColor(jewelryDataSO.baseColors[PlayerPrefs.GetInt("BaseColorNecklace")].baseColor);
            }


        }

        if (PlayerPrefs.HasKey("Bracelet"))
        {
            GameObject braceletGO = Instantiate(jewelryDataSO.braceletPrefabs[PlayerPrefs.GetInt("Bracelet")].piece);
            braceletGO.transform.SetParent(bracelet.transform, false);

            if (GlobalVariables.braceletMainStoneData.mainStonePrefab != null)
            {
                braceletGO.GetComponent<Jewelry>().SetMainStones(GlobalVariables.braceletMainStoneData);
            }

            if (PlayerPrefs.HasKey("SideStones1Bracelet"))
            {
                braceletGO.GetComponent<Jewelry>().SetSideStones1(jewelryDataSO.sideStones[PlayerPrefs.GetInt("SideStones1Bracelet")].sideStone);
            }

            if (PlayerPrefs.HasKey("SideStones2Bracelet"))
            {
                braceletGO.GetComponent<Jewelry>().SetSideStones2(jewelryDataSO.sideStones[PlayerPrefs.GetInt("SideStones2Bracelet")].sideStone);
            }

            if (PlayerPrefs.HasKey("BaseColorBracelet"))
            {
                braceletGO.GetComponent<Jewelry>().ChangeBaseColor(jewelryDataSO.baseColors[PlayerPrefs.GetInt("BaseColorBracelet")].baseColor);
            }


        }

        if (PlayerPrefs.HasKey("Tiara"))
        {
            GameObject tiaraGO = Instantiate(jewelryDataSO.tiarasPrefabs[PlayerPrefs.GetInt("Tiara")].piece);
            tiaraGO.transform.SetParent(tiara.transform, false);

            if (GlobalVariables.tiaraMainStoneData.mainStonePrefab != null)
            {
                tiaraGO.GetComponent<Jewelry>().SetMainStones(GlobalVariables.tiaraMainStoneData);
            }

            if (PlayerPrefs.HasKey("SideStones1Tiara"))
            {
                tiaraGO.GetComponent<Jewelry>().SetSideStones1(jewelryDataSO.sideStones[PlayerPrefs.GetInt("SideStones1Tiara")].sideStone);
            }

            if (PlayerPrefs.HasKey("SideStones2Tiara"))
            {
                tiaraGO.GetComponent<Jewelry>().SetSideStones2(jewelryDataSO.sideStones[PlayerPrefs.GetInt("SideStones2Tiara")].sideStone);
            }

            if (PlayerPrefs.HasKey("BaseColorTiara"))
            {
                tiaraGO.GetComponent<Jewelry>().ChangeBaseColor(jewelryDataSO.baseColors[PlayerPrefs.GetInt("BaseColorTiara")].baseColor);
            }


        }


        if (PlayerPrefs.HasKey("Earrings"))
        {
            // Two instances of the same prefab, one left and one right; children 2 and 1 are
            // hidden on both.
            GameObject earRingsGO = Instantiate(jewelryDataSO.earringsPrefabs[PlayerPrefs.GetInt("Earrings")].piece);
            earRingsGO.transform.SetParent(earringLeft.transform, false);
            earRingsGO.transform.GetChild(2).gameObject.SetActive(false);
            earRingsGO.transform.GetChild(1).gameObject.SetActive(false);

            GameObject earRingsGO2 = Instantiate(jewelryDataSO.earringsPrefabs[PlayerPrefs.GetInt("Earrings")].piece);
            earRingsGO2.transform.SetParent(earringRight.transform, false);
            earRingsGO2.transform.GetChild(2).gameObject.SetActive(false);
            earRingsGO2.transform.GetChild(1).gameObject.SetActive(false);

            // Here the left instance references the right one and receives all the stone settings.
            // This is the reverse of the pairing used in LoadGeneratedGirl1 and
            // LoadGeneratedGirl2.
            earRingsGO.GetComponent<JewelryEarring>().secondEarring = earRingsGO2;

            if (GlobalVariables.earringMainStoneData.mainStonePrefab != null)
            {
                earRingsGO.GetComponent<Jewelry>().SetMainStones( GlobalVariables.earringMainStoneData);
            }

            if (PlayerPrefs.HasKey("SideStones1Earring"))
            {
                earRingsGO.GetComponent<Jewelry>().SetSideStones1(jewelryDataSO.sideStones[PlayerPrefs.GetInt("SideStones1Earring")].sideStone);
            }

            if (PlayerPrefs.HasKey("SideStones2Earring"))
            {
                earRingsGO.GetComponent<Jewelry>().SetSideStones2(jewelryDataSO.sideStones[PlayerPrefs.GetInt("SideStones2Earring")].sideStone);
            }

            if (PlayerPrefs.HasKey("BaseColorEarring"))
            {
                earRingsGO.GetComponent<Jewelry>().ChangeBaseColor(jewelryDataSO.baseColors[PlayerPrefs.GetInt("BaseColorEarring")].baseColor);
            }


        }



    }

    /// <summary>
    /// Applies saved makeup over the defaults. Each block runs only when its key exists, and the
    /// stored int indexes the matching makeUpDataSO list.
    /// </summary>
    public void LoadMakeUpFromPrefs()
    {
        if (PlayerPrefs.HasKey("Hair"))
        {
            HairGameObject.GetComponent<Image>().sprite = makeUpDataSO.hairs[PlayerPrefs.GetInt("Hair")].sprite;
        }

        // Blush is switched on before it is coloured, in case the object was inactive.
        if (PlayerPrefs.HasKey("Blush"))
        {
            blush.gameObject.SetActive(true);

            Color blushColor = makeUpDataSO.blushes[PlayerPrefs.GetInt("Blush")].color;

            blush.GetComponent<Image>().color = blushColor;

        }

        if (PlayerPrefs.HasKey("EyeShadow"))
        {
            eyeShadowRight.gameObject.SetActive(true);
            eyeShadowLeft.gameObject.SetActive(true);

            int index = PlayerPrefs.GetInt("EyeShadow");
            MakeUpItem c = makeUpDataSO.eyeShadowColors[index];

            eyeShadowRight.GetComponent<Image>().color = c.color;
            eyeShadowLeft.GetComponent<Image>().color = c.color;
        }

        // The lash type picks which of the two lash slots is used. NORMAL shows EyeLash on both
        // eyes and hides EyeLash2, and any other type does the reverse. The saved sprite goes to
        // the visible pair.
        if (PlayerPrefs.HasKey("EyeLash"))
        {
            int index = PlayerPrefs.GetInt("EyeLash");

            EyeLash e = makeUpDataSO.eyeLashes[index];

            if(e.type == EyeLashType.NORMAL)
            {
                eyeLashLeft2.gameObject.SetActive(false);
                eyeLashRight2.gameObject.SetActive(false);
                eyeLashLeft.gameObject.SetActive(true);
                eyeLashRight.gameObject.SetActive(true);
                eyeLashLeft.GetComponent<Image>().sprite = e.sprite;
                eyeLashRight.GetComponent<Image>().sprite = e.sprite;
            }
            else
            {
                eyeLashLeft2.gameObject.SetActive(true);
                eyeLashRight2.gameObject.SetActive(true);
                eyeLashLeft.gameObject.SetActive(false);
                eyeLashRight.gameObject.SetActive(false);
                eyeLashRight2.GetComponent<Image>().sprite = e.sprite;
                eyeLashLeft2.GetComponent<Image>().sprite = e.sprite;
            }

            
        }

        // Shows the lipstick that DefaultLipstick hid and gives it the saved lips sprite.
        if (PlayerPrefs.HasKey("Lipstick"))
        {
            lipstick.gameObject.SetActive(true);
            int index = PlayerPrefs.GetInt("Lipstick");

            MakeUpItem l = makeUpDataSO.lips[index];

            lipstick.GetComponent<Image>().sprite = l.sprite;
        }
    }



    /// <summary>
    /// Applies saved clothes over the defaults. Each block reactivates its slot, because a Default
    /// method may have hidden it when the character had no default item.
    /// </summary>
    public void LoadClothesFromPrefs()
    {
        

        if (PlayerPrefs.HasKey("Dress"))
        {
            dress.SetActive(true);
            int index = PlayerPrefs.GetInt("Dress");
            dress.GetComponent<Image>().sprite = girlsDataSO.dresses[index].sprite;
        }

        if (PlayerPrefs.HasKey("Hair"))
        {
          
            int index = PlayerPrefs.GetInt("Hair");
            DressUpItem hair = girlsDataSO.hairs[index];

            HairGameObject.GetComponent<Image>().sprite = hair.sprite;

           

        }

        if (PlayerPrefs.HasKey("Shoes"))
        {
            shoeLeft.SetActive(true);
            shoeRight.SetActive(true);

            int index = PlayerPrefs.GetInt("Shoes");
            shoeLeft.GetComponent<Image>().sprite = girlsDataSO.shoes[index].leftShoe;
            shoeRight.GetComponent<Image>().sprite = girlsDataSO.shoes[index].rightShoe;
        }

        if (PlayerPrefs.HasKey("Bag"))
        {
            bag.SetActive(true);
            int index = PlayerPrefs.GetInt("Bag");
            bag.GetComponent<Image>().sprite = girlsDataSO.bags[index].sprite;
        }

        if (PlayerPrefs.HasKey("Socks"))
        {
            socks.SetActive(true);
            int index = PlayerPrefs.GetInt("Socks");
            socks.GetComponent<Image>().sprite = girlsDataSO.socks[index].sprite;
        }
    }




    /// <summary>
    /// Rolls one rival's look and stores each chosen index under a key ending in girlNo, so Start
    /// can rebuild the same rival later. girlNo 1 fills the plain fields. Any other value fills the
    /// fields ending in 2 but still writes keys ending in that number.
    /// </summary>
    void GenerateRandomGirl(int girlNo) {
        // Random.Range with ints excludes the upper bound, so random is a valid index from 0 to
        // Count-1. A roll equal to the saved "Dress" index moves down one, or up one from 0. With
        // no saved dress, the roll is compared with the character's default dress sprite instead.
        // Example: with five dresses and a saved Dress of 3, a roll of 3 becomes 2; with a saved
        // Dress of 0, a roll of 0 becomes 1. The list therefore needs at least two entries
        // whenever a clash can occur.
        int random = Random.Range(0, girlsDataSO.dresses.Count);

        if (PlayerPrefs.HasKey("Dress"))
        {
            if (random == PlayerPrefs.GetInt("Dress"))
            {
                if (random > 0)
                {
                    random--;
                }
                else
                {
                    random++;
                }
            }
        }
        else
        {
            if (girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultDress == girlsDataSO.dresses[random].sprite)
            {
                if (random > 0)
                {
                    random--;
                }
                else
                {
                    random++;
                }
            }
        }

        

        if (girlNo == 1)
        {
            randomDress = girlsDataSO.dresses[random].sprite;
        }
        else
        {
            randomDress2 = girlsDataSO.dresses[random].sprite;
        }
        
        PlayerPrefs.SetInt("RandomDress" + girlNo.ToString(), random);


        // Shoes follow the same clash rule. With no saved shoes, only the left shoe sprite is
        // compared with the default.
        random = Random.Range(0, girlsDataSO.shoes.Count);

        if (PlayerPrefs.HasKey("Shoes"))
        {
            if (random == PlayerPrefs.GetInt("Shoes"))
            {
                if (random > 0)
                {
                    random--;
                }
                else
                {
                    random++;
                }
            }
        }
        else
        {
            if (girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultShoes.leftShoe == girlsDataSO.shoes[random].leftShoe)
            {
                if (random > 0)
                {
                    random--;
                }
                else
                {
                    random++;
                }
            }
        }

        if (girlNo == 1)
        {
            randomLeftShoe = girlsDataSO.shoes[random].leftShoe;
            randomRightShoe = girlsDataSO.shoes[random].rightShoe;
        }
        else
        {
            randomLeftShoe2 = girlsDataSO.shoes[random].leftShoe;
            randomRightShoe2 = girlsDataSO.shoes[random].rightShoe;
        }
        
        PlayerPrefs.SetInt("RandomShoes" + girlNo.ToString(), random);

        // Socks here, and bags below, use the same step-aside rule against the saved key or the
        // default sprite.
        random = Random.Range(0, girlsDataSO.socks.Count);

        if (PlayerPrefs.HasKey("Socks"))
        {
            if (random == PlayerPrefs.GetInt("Socks"))
            {
                if (random > 0)
                {
                    random--;
                }
                else
                {
                    random++;
                }
            }
        }
        else
        {
            if (girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultSocks == girlsDataSO.socks[random].sprite)
            {
                if (random > 0)
                {
                    random--;
                }
                else
                {
                    random++;
                }
            }
        }

        if (girlNo == 1)
        {
            randomSocks = girlsDataSO.socks[random].sprite;
        }
        else
        {
            randomSocks2 = girlsDataSO.socks[random].sprite;
        }
        PlayerPrefs.SetInt("RandomSocks" + girlNo.ToString(), random);


        random = Random.Range(0, girlsDataSO.bags.Count);

        if (PlayerPrefs.HasKey("Bag"))
        {
            if (random == PlayerPrefs.GetInt("Bag"))
            {
                if (random > 0)
                {
                    random--;
                }
                else
                {
                    random++;
                }
            }
        }
        else
        {
            if (girlsDataSO.characters[girlsDataSO.selectedGirlIndex].defaultBag == girlsDataSO.bags[random].sprite)
            {
                if (random > 0)
                {
                    random--;
                }
                else
                {
                    random++;
                }
            }
        }



        if (girlNo == 1)
        {
            randomBag = girlsDataSO.bags[random].sprite;
        }
        else
        {
          
            randomBag2 = girlsDataSO.bags[random].sprite;
        }

        PlayerPrefs.SetInt("RandomBag" + girlNo.ToString(), random);
















        // Hair is checked only against a saved "Hair" key, with no default comparison. Both
        // branches run the same check and differ only in the field they fill.
        random = Random.Range(0, makeUpDataSO.hairs.Count);

        if (girlNo == 1)
        {
            if (PlayerPrefs.HasKey("Hair"))
            {
                if (random == PlayerPrefs.GetInt("Hair"))
                {
                    if (random > 0)
                    {
                        random--;
                    }
                    else
                    {
                        random++;
                    }
                }
            }

            randomHair = makeUpDataSO.hairs[random].sprite;

           

        }
        else
        {
            if (PlayerPrefs.HasKey("Hair"))
            {
                if (random == PlayerPrefs.GetInt("Hair"))
                {
                    if (random > 0)
                    {
                        random--;
                    }
                    else
                    {
                        random++;
                    }
                }
            }
            randomHair2 = makeUpDataSO.hairs[random].sprite;

        }
        PlayerPrefs.SetInt("RandomHair" + girlNo.ToString(), random);





        // Blush, jewelry and stones are drawn with no clash check, so a rival can match the
        // player's choices.
        random = Random.Range(0, makeUpDataSO.blushes.Count);

        if (girlNo == 1)
        {
            randomBlush = makeUpDataSO.blushes[random].color;
        }
        else
        {
            randomBlush2 = makeUpDataSO.blushes[random].color;
        }
        PlayerPrefs.SetInt("RandomBlush" + girlNo.ToString(), random);




        if (girlNo == 1)
        {
            // One roll over the bracelet count picks all four pieces at the same index, which is
            // why Start reads a single RandomJewelry key for them.
            random = Random.Range(0, jewelryDataSO.braceletPrefabs.Count);
            randomBracelet = jewelryDataSO.braceletPrefabs[random].piece;
            randomNecklace = jewelryDataSO.necklacePrefabs[random].piece;
            randomTiara = jewelryDataSO.tiarasPrefabs[random].piece;
            randomEarrings = jewelryDataSO.earringsPrefabs[random].piece;
        }
        else
        {
            random = Random.Range(0, jewelryDataSO.braceletPrefabs.Count);
            randomBracelet2 = jewelryDataSO.braceletPrefabs[random].piece;
            randomNecklace2 = jewelryDataSO.necklacePrefabs[random].piece;
            randomTiara2 = jewelryDataSO.tiarasPrefabs[random].piece;
            randomEarrings2 = jewelryDataSO.earringsPrefabs[random].piece;
        }
        PlayerPrefs.SetInt("RandomJewelry" + girlNo.ToString(), random);







        // The two side stones come from independent rolls, so they may land on the same entry.
        random = Random.Range(0, jewelryDataSO.sideStones.Count);

        if (girlNo == 1)
        {
            randomSideStones1 = jewelryDataSO.sideStones[random].sideStone;
        }
        else
        {
            randomSideStones12 = jewelryDataSO.sideStones[random].sideStone;
        }

        PlayerPrefs.SetInt("Random1SideStones" + girlNo.ToString(), random);




        random = Random.Range(0, jewelryDataSO.sideStones.Count);

        if (girlNo == 1)
        {
            randomSideStones2 = jewelryDataSO.sideStones[random].sideStone;
        }
        else
        {
            randomSideStones22 = jewelryDataSO.sideStones[random].sideStone;
        }

        PlayerPrefs.SetInt("Random2SideStones" + girlNo.ToString(), random);


        random = Random.Range(0, jewelryDataSO.mainStonesPrefabs.Count);

        if (girlNo == 1)
        {
            randomMainStone = jewelryDataSO.mainStonesPrefabs[random].prefab;
        }
        else
        {
            randomMainStone2 = jewelryDataSO.mainStonesPrefabs[random].prefab;
        }

        PlayerPrefs.SetInt("RandomMainStone" + girlNo.ToString(), random);



        random = Random.Range(0, jewelryDataSO.mainStoneColors.Count);

        if (girlNo == 1)
        {
            randomMainStoneColor = jewelryDataSO.mainStoneColors[random].mainStoneColor;
        }
        else
        {
            randomMainStoneColor2 = jewelryDataSO.mainStoneColors[random].mainStoneColor;
        }

        PlayerPrefs.SetInt("RandomMainStoneColor" + girlNo.ToString(), random);



        // Writes every key set above to storage; Start also saves after setting GirlsGenerated.
        PlayerPrefs.Save();

    }



    /// <summary>
    /// Counts how many of the checked item keys exist in PlayerPrefs, adding one per check
    /// whichever item was picked, so only whether something was saved matters. Example: if only
    /// Dress, Shoes and Necklace were saved, the score is 3.
    /// </summary>
    int CalculateScore()
    {
        int score = 0;



        if(PlayerPrefs.HasKey("Dress"))
        {
            score++;
        }

        if(PlayerPrefs.HasKey("Hair"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("Shoes"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("Bag"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("Socks"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("Hair"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("Blush"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("EyeShadow"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("EyeLash"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("Lipstick"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("Necklace"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("Bracelet"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("Tiara"))
        {
            score++;
        }

        if (PlayerPrefs.HasKey("Earrings"))
        {
            score++;
        }


        Debug.Log("SCORE " + score.ToString());

        return score;
    }

 

    /// <summary>
    /// Maps the score to a place with strict comparisons, checked from first place down. Example:
    /// with thresholds 10 and 5, a score of 11 or more gives place 1, 6 to 10 gives place 2, and 5
    /// or less gives place 3. If secondPlaceAboveScore is not below firstPlaceAboveScore, place 2
    /// can never be returned.
    /// </summary>
    int ScoredPlace() {

        int score = CalculateScore();



        if (score > firstPlaceAboveScore)
        {
            return 1;
        }


        if (score > secondPlaceAboveScore)
        {
            return 2;
        }

        return 3;


    }



    /// <summary>
    /// Public entry point, called when the countdown in WaitForResults ends; it runs the result
    /// sequence as a coroutine on this MonoBehaviour.
    /// </summary>
    public void ContestFinished()
    {
        StartCoroutine(ContestFinishedC());
    }


    IEnumerator ContestFinishedC() {

        // Re-rolls the totals, so each result run gets fresh numbers.
        NumberOfLikes();

        // Makes all three vote panels visible before their numbers start counting.
        canvas.transform.Find("FirstPlaceLikes").GetComponent<CanvasGroup>().alpha = 1f;
        canvas.transform.Find("SecondPlaceLikes").GetComponent<CanvasGroup>().alpha = 1f;
        canvas.transform.Find("ThirdPlaceLikes").GetComponent<CanvasGroup>().alpha = 1f;

        float distance = 0f;

        // The place is computed once here. The pop-up later calls ScoredPlace again and gets the
        // same answer as long as PlayerPrefs do not change in the meantime.
        int placeOfusersGirl = ScoredPlace();

        // distance rises by 0.025 every 0.05 seconds, about 40 steps or two seconds. Mathf.Lerp
        // clamps t to 1, so a last step slightly past 1 still shows the exact totals.
        while (distance < 1f)
        {
            distance += 0.025f;

            // Which panel shows the largest total, numOfLikes1, depends on the place:
            // FirstPlaceLikes for place 1, SecondPlaceLikes for place 2 and ThirdPlaceLikes for
            // place 3. For places 2 and 3, the swap below moves that panel to where
            // FirstPlaceLikes stood.
            if(placeOfusersGirl==1)
            {
      
                    canvas.transform.Find("SecondPlaceLikes/Text").GetComponent<Text>().text = Mathf.RoundToInt(Mathf.Lerp(0, numOfLikes2, distance)).ToString() + " 票";

                    canvas.transform.Find("FirstPlaceLikes/Text").GetComponent<Text>().text = Mathf.RoundToInt(Mathf.Lerp(0, numOfLikes1, distance)).ToString() + " 票";

                     canvas.transform.Find("ThirdPlaceLikes/Text").GetComponent<Text>().text = Mathf.RoundToInt(Mathf.Lerp(0, numOfLikes3, distance)).ToString() + " 票";


            }

            if (placeOfusersGirl == 2)
            {
               
                    canvas.transform.Find("SecondPlaceLikes/Text").GetComponent<Text>().text = Mathf.RoundToInt(Mathf.Lerp(0, numOfLikes1, distance)).ToString() + " 票";

                    canvas.transform.Find("FirstPlaceLikes/Text").GetComponent<Text>().text = Mathf.RoundToInt(Mathf.Lerp(0, numOfLikes2, distance)).ToString() + " 票";

                     canvas.transform.Find("ThirdPlaceLikes/Text").GetComponent<Text>().text = Mathf.RoundToInt(Mathf.Lerp(0, numOfLikes3, distance)).ToString() + " 票";


            }

            if (placeOfusersGirl == 3)
            {
               
                     canvas.transform.Find("ThirdPlaceLikes/Text").GetComponent<Text>().text = Mathf.RoundToInt(Mathf.Lerp(0, numOfLikes1, distance)).ToString() + " 票";

                    canvas.transform.Find("FirstPlaceLikes/Text").GetComponent<Text>().text = Mathf.RoundToInt(Mathf.Lerp(0, numOfLikes3, distance)).ToString() + " 票";

                    canvas.transform.Find("SecondPlaceLikes/Text").GetComponent<Text>().text = Mathf.RoundToInt(Mathf.Lerp(0, numOfLikes2, distance)).ToString() + " 票";

            }

            yield return new WaitForSeconds(0.05f);
        }


        // For place 2, the player's figure trades screen positions with rival one, and the
        // second-place panel trades with the first-place panel. Both slides run in parallel, and
        // the pop-up comes from ChangePositionsOfObjects after the swap.
        if(placeOfusersGirl == 2)
        {
            StartCoroutine(ChangePositionsOfObjects(canvas.transform.Find("PrincessFinalDressUp").gameObject
                , canvas.transform.Find("PrincessFinalDressUpRandom1").gameObject));

            StartCoroutine(ChangePositionsOfObjects(canvas.transform.Find("SecondPlaceLikes").gameObject
                , canvas.transform.Find("FirstPlaceLikes").gameObject));


        }

        // For place 3, the player's figure trades with rival two, and the third-place panel trades
        // with the first-place panel.
        if (placeOfusersGirl == 3)
        {
            StartCoroutine(ChangePositionsOfObjects(canvas.transform.Find("PrincessFinalDressUp").gameObject
                , canvas.transform.Find("PrincessFinalDressUpRandom2").gameObject));


            StartCoroutine(ChangePositionsOfObjects(canvas.transform.Find("ThirdPlaceLikes").gameObject
               , canvas.transform.Find("FirstPlaceLikes").gameObject));

        }

        // Place 1 has no swap to wait for, so the pop-up is shown here after the same 4.5 second
        // pause used at the end of a swap.
        if(placeOfusersGirl == 1)
        {
            yield return new WaitForSeconds(4.5f);
            canvas.GetComponent<MenuManager>().ShowPopUpMessage("投票结果", "你获得了第 " + ScoredPlace().ToString() + "名");
        }



    }


    /// <summary>
    /// Slides two objects into each other's positions at the same time. progress grows by 0.015 per
    /// wait of 0.015 seconds, taking about 67 steps, and Lerp clamps the last value to 1. Both
    /// start positions are captured first, so the objects end up exactly swapped.
    /// </summary>
    IEnumerator ChangePositionsOfObjects (GameObject ob1,GameObject ob2){

        var posOfOb1 = ob1.transform.position;
        var posOfOb2 = ob2.transform.position;

        // Moving ob2 to sibling index 2 changes its draw order among its siblings, since later UI
        // children draw on top.
        ob2.transform.SetSiblingIndex(2);

        float progress=0f;

        while (progress < 1f) {

            progress += 0.015f;

            // The wait comes before the move, so the first change appears after one delay. Waits
            // shorter than a frame still last at least a frame, so the slide takes longer than one
            // second at low frame rates.
            yield return new WaitForSeconds(0.015f);

            ob1.transform.position =  Vector3.Lerp(posOfOb1, posOfOb2, progress);
            ob2.transform.position = Vector3.Lerp(posOfOb2, posOfOb1, progress);

        }

        // After the slide, waits 4.5 seconds and then shows the place through the MenuManager on
        // the Canvas.
        yield return new WaitForSeconds(4.5f);

        canvas.GetComponent<MenuManager>().ShowPopUpMessage("投票结果", "你获得了第 " + ScoredPlace().ToString() + "名");
    }



    /// <summary>
    /// Random.Range with ints excludes the maximum, so each total is strictly below the one before.
    /// numOfLikes1 is 100 to 1499, numOfLikes2 is 50 to numOfLikes1-1, and numOfLikes3 is 20 to
    /// numOfLikes2-1. Example: 900, then a value from 50 to 899 such as 400, then one from 20 to
    /// 399. Each lower bound is below the previous minimum, so no range is ever empty.
    /// </summary>
    void NumberOfLikes() {

        numOfLikes1 = Random.Range(100, 1500);
        numOfLikes2 = Random.Range(50, numOfLikes1);
        numOfLikes3 = Random.Range(20, numOfLikes2);
    }



    /// <summary>
    /// Countdown before the results. It shows CounterScreen, hides AreYouReady and pauses 0.6
    /// seconds, then lowers time by one each second and writes it. With time 3 the text reads 2, 1
    /// and 0; confetti and hearts then start, the counter's closing animation plays, and the
    /// results begin 0.8 seconds later, about 4.4 seconds in all. A fractional time such as 2.5
    /// would show 1.5, 0.5 and -0.5 before the loop ends.
    /// </summary>
    IEnumerator WaitForResults(float time) {

        canvas.transform.Find("CounterScreen").gameObject.SetActive(true);
        canvas.transform.Find("AreYouReady").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.6f);

        while (time>0) {
            yield return new WaitForSeconds(1f);
            time -= 1f;
            canvas.transform.Find("CounterScreen/Text").GetComponent<Text>().text = time.ToString();
        }

        canvas.transform.Find("Conffetii").gameObject.SetActive(true);
        canvas.transform.Find("HeartsParticles").GetComponent<ParticleSystem>().Play();
        canvas.transform.Find("CounterScreen").GetComponent<Animator>().Play("CloseCounterScreen");

        yield return new WaitForSeconds(0.8f);

        ContestFinished();
    }


    /// <summary>
    /// Public trigger with a fixed count of 3 seconds. Stopping the earlier run first keeps two
    /// countdowns from writing the same text and each calling ContestFinished. The stored handle is
    /// then replaced with the new run.
    /// </summary>
    public void WaitForResults()
    {
        if (waitForResultsCoroutine != null)
        {
            StopCoroutine(waitForResultsCoroutine);
        }
        waitForResultsCoroutine = StartCoroutine(WaitForResults(3f));
    }






}
