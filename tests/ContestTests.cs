/*
 * Plays the Contest scene from set PlayerPrefs and checks the player's rebuilt look, the two rival
 * girls and the place she earns. Rivals are drawn once and stored in PlayerPrefs along with
 * GirlsGenerated, and Rival reads them back through fixed object paths so that two starts can be
 * compared. Results clicks through the timed countdown and result screens to the place pop-up, and
 * ContestManager's private ScoredPlace, reached by reflection, maps the count of set ScoreKeys to
 * a place.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ContestTests : HostTest
{
    const string Player = "Canvas/PrincessFinalDressUp";
    const string Legs = "/AnimationHolder/Legs/";
    const string Head = Legs + "Body/Neck/Head/";
    static readonly string[] ScoreKeys = { "Dress", "Shoes", "Bag", "Socks", "Blush", "EyeShadow", "EyeLash", "Lipstick", "Necklace", "Bracelet" };

    /// <summary>
    /// Items 0 to 5 are the sprite names of hair, bag, dress, left shoe, socks and a bracelet side
    /// stone, null where no sprite is set; items 6 to 9 are the main stone names of the left
    /// earring, right earring, tiara and necklace.
    /// </summary>
    static string[] Rival(int n)
    {
        string rival = Player + "Random" + n;
        return new[] { Head + "HairFront", Legs + "Body/Bag", Head + "Dress", Legs + "ShoesHolder/ShoeLeft", Legs + "Socks", Legs + "Body/Bracelet/#0/JewBase/SideStones2/Stone0" }
            .Select(part => Sprite(rival + part))
            .Concat(new[] { "EarringLeft/#0", "EarringRight/#0", "Tiara/#0", "Necklace/#0" }.Select(piece => Get(rival + Head + piece + "/JewBase/MainStones/MainStoneSlot/#0").name))
            .ToArray();
    }

    /// <summary>
    /// Times count from the click: the counter reads "2" at 1.61 s and "0" at 3.61 s. At 7.11 s
    /// each likes label holds a whole number with no leading zero followed by " 票", and at 12.11 s
    /// the place pop-up opens.
    /// </summary>
    static void Results(int place)
    {
        Do("click Canvas/AreYouReady");
        Assert.True(Get("Canvas/CounterScreen").activeSelf);
        Assert.False(Get("Canvas/AreYouReady").activeSelf);
        Do("wait 1.61");
        Assert.Equal("2", Get<Text>("Canvas/CounterScreen/Text").text);
        Do("wait 2");
        Assert.Equal("0", Get<Text>("Canvas/CounterScreen/Text").text);
        Assert.True(Get("Canvas/Conffetii").activeSelf);
        Assert.True(Get<ParticleSystem>("Canvas/HeartsParticles").isPlaying);
        Assert.Equal("CloseCounterScreen", Get<Animator>("Canvas/CounterScreen").state);
        Do("wait 3.5");
        Assert.All(new[] { "First", "Second", "Third" }, p => Assert.Matches("^[1-9][0-9]* 票$", Get<Text>("Canvas/" + p + "PlaceLikes/Text").text));
        Do("wait 5");
        Assert.Equal("你获得了第 " + place + "名", Get<Text>("Canvas/PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextHeader").text);
        Assert.True(Get<Animator>("Canvas/PopUps/PopUpMessage").GetBool("IsOpen"));
    }

    [Fact]
    public void RivalsAreMadeOnceAndFewChoicesTakeThirdPlace()
    {
        PlayerPrefs.SetInt("SelectedGirl", 1);
        PlayerPrefs.SetInt("Dress", 2);
        PlayerPrefs.SetInt("Necklace", 0);
        PlayerPrefs.SetInt("EyeLash", 1);
        PlayerPrefs.SetInt("EyeShadow", 1);
        Host.Start("Contest");
        Assert.Equal("Lash1", Sprite(Player + Head + "EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash2"));
        Assert.False(Get(Player + Head + "EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash").activeSelf);
        Assert.Equal(Scenes.assets.makeUp.eyeShadowColors[1].color, Get<Image>(Player + Head + "EyesHolder/EyeHolderRight/EyeShadow").color);
        Assert.Equal("Dress2", Sprite(Player + Head + "Dress"));
        Assert.Equal("GirlHair1", Sprite(Player + Head + "HairFront"));
        Assert.Equal("Necklace0(Clone)", Get(Player + Head + "Necklace/#0").name);
        Assert.Equal(1, PlayerPrefs.GetInt("GirlsGenerated"));
        Assert.Equal("Dress" + PlayerPrefs.GetInt("RandomDress1"), Rival(1)[2]);
        Assert.Equal("MainStone" + PlayerPrefs.GetInt("RandomMainStone2") + "(Clone)", Rival(2)[6]);
        string[] first = Rival(1), second = Rival(2);

        // GirlsGenerated is now 1, so this start must read the same rivals back instead of drawing
        // new ones.
        Host.Start("Contest");
        Assert.Equal(first, Rival(1));
        Assert.Equal(second, Rival(2));
        Vector3 winner = Get(Player + "Random2").transform.position;
        // Dress, Necklace, EyeLash and EyeShadow give a score of 4, which is third place, so the
        // player takes the position that Random2 held.
        Results(3);
        Assert.Equal(winner, Get(Player).transform.position);
        Assert.Equal(new Vector3(0, 3, 0), Get("Canvas/ThirdPlaceLikes").transform.position);
    }

    [Fact]
    public void ManyChoicesTakeFirstPlace()
    {
        foreach (string key in ScoreKeys)
            PlayerPrefs.SetInt(key, 0);
        Host.Start("Contest");
        Vector3 place = Get(Player).transform.position;
        Results(1);
        Assert.Equal(place, Get(Player).transform.position);
    }

    [Theory]
    [InlineData(4, 3)]
    [InlineData(5, 2)]
    [InlineData(8, 2)]
    [InlineData(9, 1)]
    public void ThePlaceComesFromTheScoreAgainstTheTwoThresholds(int score, int place)
    {
        // The keys are set after the start, so ScoredPlace reads PlayerPrefs when it is called.
        // The data put the boundaries between 4 and 5 and between 8 and 9.
        Host.Start("Contest");
        foreach (string key in ScoreKeys.Take(score))
            PlayerPrefs.SetInt(key, 0);
        MethodInfo scoredPlace = typeof(ContestManager).GetMethod("ScoredPlace", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Equal(place, scoredPlace.Invoke(Get<ContestManager>("ContestManager"), null));
    }

    [Fact]
    public void RivalsAvoidThePlayersChoiceOrDefault()
    {
        PlayerPrefs.SetInt("Dress", 1);
        for (int seed = 0; seed < 12; seed++)
        {
            // Deleting GirlsGenerated and reseeding the stub's generator makes each start draw
            // fresh rivals from a known sequence. No rival may take the player's dress 1, nor
            // shoes or bag 0, which the player left unset.
            PlayerPrefs.DeleteKey("GirlsGenerated");
            UnityEngine.Random.generator = new System.Random(seed);
            Host.Start("Contest");
            foreach (string n in new[] { "1", "2" })
            {
                Assert.NotEqual(1, PlayerPrefs.GetInt("RandomDress" + n));
                Assert.NotEqual(0, PlayerPrefs.GetInt("RandomShoes" + n));
                Assert.NotEqual(0, PlayerPrefs.GetInt("RandomBag" + n));
            }
        }
    }
}
