/*
 * Plays the MakeUp, DressUp and GirlChoose scenes from set PlayerPrefs. It checks the girl's
 * sprites, colours and jewelry, the item choices and their reset, and leaving DressUp. Pick opens
 * a category, expects items 0 and 1 unlocked and items 2 and 3 locked, picks item 1 and expects
 * its key to hold 1. Reset presses the list's reset button and expects the key to be gone. The
 * last test walks one girl through the scenes with SceneManager.LoadScene and checks that her
 * choices carry over.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SalonTests : HostTest
{
    const string MakeUpGirl = "Canvas/GirlHolder/PrincessFinalMakeUp/AnimationHolder/Legs/Body/Neck/Head/";
    const string MakeUpItems = "Canvas/InterfaceHolder/ItemSelectScroll/Viewport/Content/#";
    const string DressUpGirl = "Canvas/MainMenu/AnimationHolder/PrincessFinalDressUp/AnimationHolder/Legs/";
    const string DressUpUi = "Canvas/MenuHolder/AnimationHolder/";
    const string DressUpItems = DressUpUi + "DressUpInterface/ItemSelectScroll/Viewport/Content/#";
    const string LeftLashes = "EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/";

    /// <summary>Opens a category, checks its list and locks, and picks item 1.</summary>
    static void Pick(string manager, string category, string items, string key)
    {
        Do("call " + manager + " Open" + category + "Category");
        Assert.Equal(new[] { false, false, true, true }, Enumerable.Range(0, 4).Select(i => Get(items + i + "/Lock").activeSelf));
        Do("click " + items + "1", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt(key, -1));
    }

    static void Reset(string items, string key)
    {
        // Replacing "Viewport/Content/#" with "Reset" turns the item list path into the path of
        // ItemSelectScroll's Reset child.
        Do("click " + items.Replace("Viewport/Content/#", "Reset"), "wait 0.5");
        Assert.False(PlayerPrefs.HasKey(key), key);
    }

    [Fact]
    public void TheSalonShowsTheGirlWithHerMakeUpAndJewelry()
    {
        // These keys set girl 1, lipstick 1, eye shadow 0, tiara 1 with side stone 1, and earrings
        // 0. With no Blush, Hair or EyeLash key, those come from girl 1's defaults.
        foreach (var pref in new[] { ("SelectedGirl", 1), ("Lipstick", 1), ("EyeShadow", 0), ("Tiara", 1), ("SideStones1Tiara", 1), ("Earrings", 0) })
            PlayerPrefs.SetInt(pref.Item1, pref.Item2);
        Host.Start("MakeUp");
        Girl girl = Scenes.assets.girls.characters[1];
        Assert.Equal("GirlHair1", Sprite(MakeUpGirl + "HairFront"));
        Assert.Equal("GirlBrow1", Sprite(MakeUpGirl + "EyeBrowLeft"));
        Assert.Equal("Eye1", Sprite(MakeUpGirl + "EyesHolder/EyeHolderRight/EyeOpenRight/EyeOutlineRight"));
        Assert.Equal(girl.defaultBlush, Get<Image>(MakeUpGirl + "Blush").color);
        // Lash index 1 is drawn on EyeLash2 with EyeLash hidden, both for the girl's own lash and
        // for a chosen one. Index 0 uses EyeLash, as the reset test below shows.
        Assert.Equal("GirlLash1", Sprite(MakeUpGirl + LeftLashes + "EyeLash2"));
        Assert.False(Get(MakeUpGirl + LeftLashes + "EyeLash").activeSelf);
        Assert.Equal(Scenes.assets.makeUp.eyeShadowColors[0].color, Get<Image>(MakeUpGirl + "EyesHolder/EyeHolderLeft/EyeShadow").color);
        Assert.Equal("Lipstick1", Sprite(MakeUpGirl + "MouthHolder/MouthOpenHappyLipStick"));
        Assert.Equal("SideStone1", Sprite(MakeUpGirl + "Tiara/Tiara1(Clone)/JewBase/SideStones1/Stone0"));
        Assert.Equal("Earrings0(Clone)", Get(MakeUpGirl + "EarringRight/#0").name);
        // The left ear's copy of the earrings hides its SecondEarring child.
        Assert.False(Get(MakeUpGirl + "EarringLeft/#0/SecondEarring").activeSelf);
    }

    [Fact]
    public void MakeUpChoicesChangeTheGirlAndResetRestoresHerDefaults()
    {
        // No SelectedGirl key is set, so the girl is characters[0], as the blush reset confirms.
        Host.Start("MakeUp");
        MakeUpData data = Scenes.assets.makeUp;
        Pick("MakeUpManager", "Hair", MakeUpItems, "Hair");
        Assert.Equal("Hair1", Sprite(MakeUpGirl + "HairFront"));
        // A chosen hair goes on HairFront, while HairFrontMorph keeps the girl's own hair.
        Assert.Equal("GirlHair0", Sprite(MakeUpGirl + "HairFrontMorph"));
        Assert.True(Get("Canvas/CheckBtn").activeSelf);
        Reset(MakeUpItems, "Hair");
        Assert.Equal("GirlHair0", Sprite(MakeUpGirl + "HairFront"));

        Pick("MakeUpManager", "Blush", MakeUpItems, "Blush");
        Assert.Equal(data.blushes[1].color, Get<Image>(MakeUpGirl + "Blush").color);
        Reset(MakeUpItems, "Blush");
        Assert.Equal(Scenes.assets.girls.characters[0].defaultBlush, Get<Image>(MakeUpGirl + "Blush").color);

        Pick("MakeUpManager", "EyeShadows", MakeUpItems, "EyeShadow");
        Assert.Equal(data.eyeShadowColors[1].color, Get<Image>(MakeUpGirl + "EyesHolder/EyeHolderRight/EyeShadow").color);
        Reset(MakeUpItems, "EyeShadow");

        Pick("MakeUpManager", "EyeLashes", MakeUpItems, "EyeLash");
        Assert.Equal("Lash1", Sprite(MakeUpGirl + LeftLashes + "EyeLash2"));
        Assert.False(Get(MakeUpGirl + LeftLashes + "EyeLash").activeSelf);
        Reset(MakeUpItems, "EyeLash");
        // Reset brings the girl's own lash back on EyeLash and hides EyeLash2.
        Assert.Equal("GirlLash0", Sprite(MakeUpGirl + LeftLashes + "EyeLash"));
        Assert.False(Get(MakeUpGirl + LeftLashes + "EyeLash2").activeSelf);

        Pick("MakeUpManager", "Lipstick", MakeUpItems, "Lipstick");
        Assert.Equal("Lipstick1", Sprite(MakeUpGirl + "MouthHolder/MouthOpenHappyLipStick"));
        Reset(MakeUpItems, "Lipstick");
        // Resetting lipstick hides the lipstick layer instead of showing a default one.
        Assert.False(Get(MakeUpGirl + "MouthHolder/MouthOpenHappyLipStick").activeSelf);
    }

    [Fact]
    public void DressUpShowsTheGirlWithHerClothesMakeUpAndJewelry()
    {
        // These keys set girl 2 with dress 1, socks 1, shoes 0, hair 1, blush 1, lash 0, lipstick
        // 0, and bracelet 0 with side stone 1 and base colour 1. No Bag key is set.
        foreach (var pref in new[] { ("SelectedGirl", 2), ("Dress", 1), ("Socks", 1), ("Shoes", 0), ("Hair", 1), ("Blush", 1), ("EyeLash", 0), ("Lipstick", 0), ("Bracelet", 0), ("SideStones2Bracelet", 1), ("BaseColorBracelet", 1) })
            PlayerPrefs.SetInt(pref.Item1, pref.Item2);
        Host.Start("DressUp");
        Do("wait 0.3");
        // Without a Bag key the bag is hidden.
        Assert.False(Get(DressUpGirl + "Body/Bag").activeSelf);
        Assert.Equal("Dress1", Sprite(DressUpGirl + "Body/Dress"));
        Assert.Equal("Socks1", Sprite(DressUpGirl + "Socks"));
        Assert.Equal("ShoeRight0", Sprite(DressUpGirl + "ShoesHolder/ShoeRight"));
        // The eyebrow comes from girl 2, while the chosen Hair1 replaces her own hair.
        Assert.Equal("GirlBrow2", Sprite(DressUpGirl + "Body/Neck/Head/EyeBrowleft"));
        Assert.Equal("Hair1", Sprite(DressUpGirl + "Body/Neck/Head/HairFront"));
        Assert.Equal(Scenes.assets.makeUp.blushes[1].color, Get<Image>(DressUpGirl + "Body/Neck/Head/Blush").color);
        Assert.Equal("Lash0", Sprite(DressUpGirl + "Body/Neck/Head/" + LeftLashes + "EyeLash"));
        Assert.Equal("Lipstick0", Sprite(DressUpGirl + "Body/Neck/Head/MouthHolder/MouthOpenHappyLipstick"));
        Assert.Equal("SideStone1", Sprite(DressUpGirl + "Body/Bracelet/#0/JewBase/SideStones2/Stone1"));
        Assert.Equal(Scenes.assets.jewelry.baseColors[1].baseColor, Get<Image>(DressUpGirl + "Body/Bracelet/#0/JewBase").color);
    }

    [Fact]
    public void ClothesChoicesMarkTheirCategoryChangeTheGirlAndReset()
    {
        Host.Start("DressUp");
        Pick("DressUpGameManager", "Dress", DressUpItems, "Dress");
        // After a dress pick only the Dresses category marker is on.
        Assert.Equal(new[] { true, false, false, false }, new[] { "Dresses", "Socks", "Shoes", "Bags" }.Select(c => Get(DressUpUi + "DressUpInterface/CategorySelect/" + c + "Category/psSelected").activeSelf));
        Assert.Equal("Dress1", Sprite(DressUpItems + "1/Frame/Picture"));
        Assert.Equal("Dress1", Sprite(DressUpGirl + "Body/Dress"));
        // A change fires the dress animator's "change" trigger and plays its particles.
        Assert.Equal("change", Get<Animator>(DressUpGirl + "Body/Dress").lastTrigger);
        Assert.True(Get<ParticleSystem>(DressUpGirl + "Body/Dress/Particle").isPlaying);
        Assert.True(Get(DressUpUi + "CheckButton").activeSelf);
        Reset(DressUpItems, "Dress");
        Assert.Equal("Dress0", Sprite(DressUpGirl + "Body/Dress"));

        Pick("DressUpGameManager", "Socks", DressUpItems, "Socks");
        Assert.True(Get(DressUpUi + "DressUpInterface/CategorySelect/SocksCategory/psSelected").activeSelf);
        Assert.Equal("Socks1", Sprite(DressUpGirl + "Socks"));
        Reset(DressUpItems, "Socks");
        Pick("DressUpGameManager", "Shoes", DressUpItems, "Shoes");
        Assert.Equal("ShoeLeft1", Sprite(DressUpGirl + "ShoesHolder/ShoeLeft"));
        Reset(DressUpItems, "Shoes");
        Assert.Equal("ShoeRight0", Sprite(DressUpGirl + "ShoesHolder/ShoeRight"));
        Pick("DressUpGameManager", "Bags", DressUpItems, "Bag");
        Assert.Equal("Bag1", Sprite(DressUpGirl + "Body/Bag"));
        Reset(DressUpItems, "Bag");
        Assert.Equal("Bag0", Sprite(DressUpGirl + "Body/Bag"));
    }

    [Theory]
    [InlineData("call DressUpGameManager BackToMap", "Map")]
    [InlineData("key escape", "Map")]
    [InlineData("call DressUpGameManager LoadNextLevel", "GroomChoose")]
    [InlineData("call DressUpGameManager BackToHome", "HomeScene")]
    public void DressUpLeavesAfterTheTransition(string command, string scene)
    {
        // These keys are set so the test can see which exits keep them.
        foreach (string key in new[] { "Dress", "Necklace", "Hair", "Socks" })
            PlayerPrefs.SetInt(key, 0);
        Host.Start("DressUp");
        // Each exit first shows the transition 0.5 s in; the scene has switched by 1.2 s.
        Do(command, "wait 0.5");
        Assert.True(Get("Canvas/Transition").activeSelf);
        Assert.Equal("Transition", Get<Animator>("Canvas/Transition").state);
        Do("wait 0.7");
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        // Going home leaves at least one of Dress, Necklace and Socks missing, while the other
        // exits keep all three.
        Assert.Equal(scene != "HomeScene", PlayerPrefs.HasKey("Dress") && PlayerPrefs.HasKey("Necklace") && PlayerPrefs.HasKey("Socks"));
    }

    [Fact]
    public void ThePrincessKeepsWhatWasChosenFromSceneToScene()
    {
        Host.Start("GirlChoose");
        // The princess picked here gives the GirlHair1 checked in the later scenes.
        Do("click Canvas/GirlsHolder/Princess1", "wait 1.3");
        // The type is set before the load, as Choose does before a start.
        JewelryMakerManager.chosenJewelryType = JewelryType.Necklace;
        // LoadScene only queues the scene, so "wait 0.01" lets a frame end and the scene build
        // before the click.
        SceneManager.LoadScene("JewelryMaker");
        Do("wait 0.01", "click Canvas/JewelryMakerMenu/ChooseJewelryPiecePopUp/AnimationHolder/Body/Pieces/Piece1");
        // A necklace piece has two targets per tool, at x -1 and 1, so these hits finish the
        // repair.
        Tool(0, -1, 1);
        Tool(1, -1, 1);
        Tool(2, -1, 1);
        Do("call JewelryMakerManager OpenMainStoneDecorationMenu", "call JewelryMakerManager OpenMainStoneColorsSelectMenu",
            "click Canvas/MainStoneDecorationMenu/DecorationItems/DecorationChoices/DecorationChoicesScroll/ChoicesHolder/#1",
            "call JewelryMakerManager MainStoneDecorationFinished");
        Color stone = Scenes.assets.jewelry.mainStoneColors[1].mainStoneColor;

        SceneManager.LoadScene("MakeUp");
        Do("wait 0.01", "call MakeUpManager OpenLipstickCategory", "click " + MakeUpItems + "0");
        Assert.Equal("GirlHair1", Sprite(MakeUpGirl + "HairFront"));
        // Stone colour 1, chosen in JewelryMaker, shows on the necklace worn here and again in
        // DressUp below.
        Assert.Equal(stone, Get<Image>(MakeUpGirl + "Necklace/Necklace1(Clone)/JewBase/MainStones/MainStoneSlot/#0/Color").color);

        SceneManager.LoadScene("DressUp");
        Do("wait 0.01");
        Assert.Equal("GirlHair1", Sprite(DressUpGirl + "Body/Neck/Head/HairFront"));
        Assert.Equal("Dress1", Sprite(DressUpGirl + "Body/Dress"));
        // Lipstick 0, picked in MakeUp, carries over to DressUp.
        Assert.Equal("Lipstick0", Sprite(DressUpGirl + "Body/Neck/Head/MouthHolder/MouthOpenHappyLipstick"));
        Assert.Equal(stone, Get<Image>(DressUpGirl + "Body/Neck/Head/Necklace/Necklace1(Clone)/JewBase/MainStones/MainStoneSlot/#0/Color").color);
    }
}
