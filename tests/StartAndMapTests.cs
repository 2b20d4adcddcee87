/*
 * Tests of the loading, princess-choice and map scenes, and of the escape key. They check the
 * loading bar's timing and the switch to Splash. They check each princess's default look and what
 * picking or unlocking a princess saves to PlayerPrefs. They also check that escape leaves only
 * the map.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartAndMapTests : HostTest
{
    /// <summary>
    /// Path pieces shared by the princess lookups. LeftLashes ends where the two lash images,
    /// EyeLash and EyeLash2, sit side by side.
    /// </summary>
    const string Girls = "Canvas/GirlsHolder/";
    const string Head = "/AnimationHolder/Legs/Body/Neck/Head/";
    const string LeftLashes = Head + "EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/";

    [Fact]
    public void LoadingBarFillsByAHundredthEveryQuarterTenthThenLoadsSplash()
    {
        Host.Start("Loading");
        Image bar = Get<Image>("Canvas/LoadingBar");
        // The bar gains 0.01 every 0.025 s. One step gives 0.01 and forty steps, at 1 s, give
        // 0.40. The bar is full at 2.5 s, so the scene is still Loading at 2.45 s and Splash by
        // 2.55 s.
        Do("wait 0.025");
        Assert.Equal(0.01f, bar.fillAmount, 4);
        Do("wait 0.975");
        Assert.Equal(0.40f, bar.fillAmount, 3);
        Do("wait 1.45");
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Do("wait 0.1");
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void IntroLoadsSplash()
    {
        Host.Start("Loading");
        // The method name is used exactly as the component declares it.
        Do("call IntroLoading LoadSpashScreen");
        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EachPrincessBlinksAndWearsHerDefaults()
    {
        Host.Start("GirlChoose");
        // Girl i in the scene must match entry i of the characters list in the shared asset data.
        GirlsData data = Scenes.assets.girls;
        for (int i = 0; i < 3; i++)
        {
            string girl = Girls + "Princess" + i;
            Girl defaults = data.characters[i];
            Assert.Equal("PrincessIdleBlinking", Get<Animator>(girl + "/AnimationHolder").state);
            Assert.Same(defaults.defaultHair, Get<Image>(girl + Head + "HairFront").sprite);
            Assert.Equal(defaults.defaultEyeShadow, Get<Image>(girl + Head + "EyesHolder/EyeHolderRight/EyeShadow").color);
            Assert.Equal(defaults.defaultBlush, Get<Image>(girl + Head + "Blush").color);
            Assert.Same(defaults.defaultDress, Get<Image>(girl + "/AnimationHolder/Legs/Body/Dress").sprite);
            // The lash type selects which of the two lash images shows: NORMAL uses EyeLash and
            // any other type uses EyeLash2.
            string shown = defaults.defaultEyeLash.type == EyeLashType.NORMAL ? "EyeLash" : "EyeLash2";
            string hidden = shown == "EyeLash" ? "EyeLash2" : "EyeLash";
            Assert.Same(defaults.defaultEyeLash.sprite, Get<Image>(girl + LeftLashes + shown).sprite);
            Assert.True(Get(girl + LeftLashes + shown).activeSelf);
            Assert.False(Get(girl + LeftLashes + hidden).activeSelf);
        }
    }

    [Fact]
    public void PickingAPrincessClearsEarlierChoicesAndGoesToTheMap()
    {
        // Earlier choices are seeded so the test can see that picking a princess deletes every one
        // of them.
        foreach (string key in new[] { "Necklace", "SideStones1Tiara", "Lipstick", "Hair", "Dress", "Bag" })
            PlayerPrefs.SetInt(key, 1);
        Host.Start("GirlChoose");
        Do("click " + Girls + "Princess1");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedGirl", -1));
        foreach (string key in new[] { "Necklace", "SideStones1Tiara", "Lipstick", "Hair", "Dress", "Bag" })
            Assert.False(PlayerPrefs.HasKey(key), key);
        Assert.True(Get<ParticleSystem>(Girls + "Princess1/Particle").isPlaying);
        Assert.True(Get<AudioSource>("SoundManager/model2Name").isPlaying);
        Assert.True(Get<AudioSource>("SoundManager/buttonClick").isPlaying);
        // The transition is shown within 0.5 s, and the scene changes to Map between 0.5 s and 1.3
        // s.
        Do("wait 0.5");
        Assert.True(Get("Canvas/Transition").activeSelf);
        Assert.Equal("GirlChoose", SceneManager.GetActiveScene().name);
        Do("wait 0.8");
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LockedPrincessOpensOnlyWhenTheAdIsWatched()
    {
        Host.Start("GirlChoose");
        // Without a watched video, tapping the lock keeps it and saves nothing. The princess image
        // itself takes no taps, so nothing is selected.
        SDKManager.Instance.videoWatched = false;
        Do("click " + Girls + "Princess2/Lock");
        Assert.True(Get(Girls + "Princess2/Lock").activeSelf);
        Assert.False(PlayerPrefs.HasKey("Princess2"));
        Assert.Contains("takes no taps", Output("click " + Girls + "Princess2"));
        Assert.False(PlayerPrefs.HasKey("SelectedGirl"));

        // Once the video is watched, the lock hides and Princess2 is saved as 1, after which a
        // click selects index 2.
        SDKManager.Instance.videoWatched = true;
        Do("click " + Girls + "Princess2/Lock");
        Assert.Equal(1, PlayerPrefs.GetInt("Princess2"));
        Assert.False(Get(Girls + "Princess2/Lock").activeSelf);
        Do("click " + Girls + "Princess2");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedGirl", -1));
    }

    [Fact]
    public void OneSavedByOtherCodeUnlocksThePrincessOnTheNextFrame()
    {
        Host.Start("GirlChoose");
        // The key is written directly, and the scene must notice it within 0.005 s and make the
        // image tappable again.
        PlayerPrefs.SetInt("Princess2", 1);
        Assert.True(Get(Girls + "Princess2/Lock").activeSelf);
        Do("wait 0.005");
        Assert.False(Get(Girls + "Princess2/Lock").activeSelf);
        Assert.True(Get<Image>(Girls + "Princess2").raycastTarget);
    }

    [Fact]
    public void EscapeOnTheMapGoesHomeAndMoreGamesReachesTheSdk()
    {
        Host.Start("Map");
        // The host log must show the SDK call that the MoreGames button makes.
        Assert.Contains("SDK: SuperRelaxation 3", Output("click Canvas/MoreGames"));
        Do("key escape");
        Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EscapeOutsideTheMapDoesNothing()
    {
        Host.Start("GirlChoose");
        // SystemBack is added by hand here, so escape is heard outside the map and must be
        // ignored.
        new GameObject("SystemBack").AddComponent<SystemBack>();
        Do("wait 0.01", "key escape", "wait 0.01");
        Assert.Equal("GirlChoose", SceneManager.GetActiveScene().name);
    }
}
