/*
 * Tests that drive scenes through the host and check sound, menu and scroll-arrow behaviour. Each
 * test starts a scene with Host.Start. It then issues host commands such as "wait", "click" and
 * "call" through Do. It asserts on the AudioSource children of the SoundManager object, on menu
 * and animator state, on scroll positions and on PlayerPrefs. Timings come from host "wait"
 * commands, so each expectation is a range bracketed by two waits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SoundMenuScrollTests : HostTest
{
    /// <summary>
    /// Finds one AudioSource by its child name under the SoundManager object.
    /// </summary>
    static AudioSource Source(string name) { return Get<AudioSource>("SoundManager/" + name); }
    /// <summary>
    /// Gets the component from every direct child of SoundManager, so assertions over Sources()
    /// cover each sound the manager holds.
    /// </summary>
    static AudioSource[] Sources() { return Get("SoundManager").transform.Cast<Transform>().Select(t => t.GetComponent<AudioSource>()).ToArray(); }

    [Fact]
    public void SoundsPlayByKeyAndStopAMomentAfterStopSound()
    {
        Host.Start("Map");
        SoundManager sound = SoundManager.Instance;
        // An unknown key must start nothing at all, which is checked across every source.
        sound.PlaySound("NoSuchSound");
        Assert.DoesNotContain(Sources(), s => s.isPlaying);
        sound.PlaySound("Welding");
        Assert.True(Source("weldingSound").isPlaying);
        // StopSound does not cut the sound at once. It is still playing after 0.15 s and silent by
        // 0.25 s.
        sound.StopSound("Welding");
        Do("wait 0.15");
        Assert.True(Source("weldingSound").isPlaying);
        Do("wait 0.1");
        Assert.False(Source("weldingSound").isPlaying);

        // With its clip removed, the source must not report playing after PlaySound.
        Source("moveMenuSound").clip = null;
        sound.PlaySound("MoveMenu");
        Assert.False(Source("moveMenuSound").isPlaying);

        // Seeding the generator makes the 40 draws repeatable. The 5–35 range only requires that
        // the shout plays on some calls but not on all of them.
        UnityEngine.Random.generator = new System.Random(1);
        int shouts = 0;
        for (int i = 0; i < 40; i++)
        {
            sound.PlaySound("DressUpShout");
            // Counts every playing shout in the list, so one call could add more than one.
            shouts += sound.dressUpShouts.Count(s => s.isPlaying);
            // Each round stops all shouts, so the next count starts from zero.
            sound.dressUpShouts.ForEach(s => s.Stop());
        }
        Assert.InRange(shouts, 5, 35);

        // A second SoundManager must be destroyed within a frame. Unity's bool conversion is false
        // for a destroyed object, and the first instance stays in Instance.
        SoundManager reloaded = new GameObject("SoundManager").AddComponent<SoundManager>();
        Do("wait 0.01");
        Assert.False(reloaded);
        Assert.Same(sound, SoundManager.Instance);
    }

    [Fact]
    public void MusicPlaysOnlyWhileMusicIsOnAndGameplayMusicFadesOut()
    {
        Host.Start("Map");
        SoundManager sound = SoundManager.Instance;
        // With musicOn at 0, Play_MenuMusic must leave the source silent.
        SoundManager.musicOn = 0;
        sound.Play_MenuMusic();
        Assert.False(Source("menuMusic").isPlaying);
        SoundManager.musicOn = 1;
        sound.Play_MenuMusic();
        Assert.True(Source("menuMusic").isPlaying);
        sound.Stop_MenuMusic();
        Assert.False(Source("menuMusic").isPlaying);

        // Stopping gameplay music fades it. Half a second in, the volume is near half and the
        // music still plays. By 1.1 s it has stopped and the volume is back at 1 for the next
        // play.
        sound.Play_GameplayMusic();
        sound.Stop_GameplayMusic();
        Do("wait 0.5");
        Assert.True(Source("gameplayMusic").isPlaying);
        Assert.InRange(Source("gameplayMusic").volume, 0.4f, 0.6f);
        Do("wait 0.6");
        Assert.False(Source("gameplayMusic").isPlaying);
        Assert.Equal(1f, Source("gameplayMusic").volume);
    }

    [Fact]
    public void MuteUnmuteFlipsEverySourceSavesItAndTheIconFollowsEachScene()
    {
        Host.Start("Map");
        // One click on the toggle mutes every source, shows the off icon and saves 0.
        Do("click Canvas/SoundOnOff");
        Assert.Equal(0, SoundManager.soundOn);
        Assert.All(Sources(), s => Assert.True(s.mute));
        Assert.True(Get("Canvas/SoundOnOff/IconOff").activeSelf);
        // The default of -1 tells a missing key apart from a saved 0.
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn", -1));
        // After a reload, the icon must come from the saved flag rather than the scene's default.
        SceneManager.LoadScene("Map");
        Do("wait 0.01");
        Assert.True(Get("Canvas/SoundOnOff/IconOff").activeSelf);
        Do("click Canvas/SoundOnOff");
        Assert.All(Sources(), s => Assert.False(s.mute));
        Assert.False(Get("Canvas/SoundOnOff/IconOff").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("SoundOn", -1));
        // The sound toggle must leave the music flag at 1 across a restart.
        Host.Start("Map");
        Assert.Equal(1, SoundManager.musicOn);
    }

    [Fact]
    public void SavedSoundFlagsAreAppliedAtStart()
    {
        // Both flags are saved before the scene starts, so start-up has to read them.
        PlayerPrefs.SetInt("SoundOn", 0);
        PlayerPrefs.SetInt("MusicOn", 1);
        Host.Start("Map");
        Assert.Equal(0, SoundManager.soundOn);
        Assert.All(Sources(), s => Assert.True(s.mute));
        Assert.True(Get("Canvas/SoundOnOff/IconOff").activeSelf);
    }

    [Fact]
    public void MenusOpenThroughTheirAnimatorAndCloseThemselves()
    {
        Host.Start("JewelryMaker");
        GameObject tutorial = Get("Canvas/PopUps/PopUpTutorial");
        RectTransform rect = (RectTransform)tutorial.transform;
        // The offsets are made non-zero so the test can see ShowPopUpMenu reset them to zero.
        rect.offsetMin = rect.offsetMax = new Vector2(5, 5);
        MenuManager menus = Get<MenuManager>("Canvas");
        menus.ShowPopUpMenu(tutorial);
        Assert.True(tutorial.activeSelf);
        Assert.True(tutorial.GetComponent<Menu>().IsOpen);
        Assert.True(tutorial.GetComponent<Animator>().GetBool("IsOpen"));
        Assert.Equal(Vector2.zero, rect.offsetMin);
        Assert.Equal(Vector2.zero, rect.offsetMax);
        // Closing only clears the animator flag here. Deactivation is checked after ResetObject is
        // called.
        menus.ClosePopUpMenu(tutorial);
        Assert.False(tutorial.GetComponent<Animator>().GetBool("IsOpen"));
        Do("call Canvas/PopUps/PopUpTutorial ResetObject");
        Assert.False(tutorial.activeSelf);

        // An unknown name must not break DisableObject. Called on MainStoneDecorationMenu, it
        // still deactivates BtnMap under JewelryMakerMenu.
        Do("call Canvas/MainStoneDecorationMenu DisableObject NoSuchObject", "call Canvas/MainStoneDecorationMenu DisableObject BtnMap");
        Assert.False(Get("Canvas/JewelryMakerMenu/Interface/BtnMap").activeSelf);
        menus.ShowPopUpMessage("Header", "Message");
        Assert.Equal("Header", Get<Text>("Canvas/PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").text);
        Assert.True(Get<Menu>("Canvas/PopUps/PopUpMessage").IsOpen);
    }

    [Theory]
    [InlineData("JewelryMaker", "JewelryMakerManager")]
    [InlineData("MakeUp", "MakeUpManager")]
    [InlineData("DressUp", "DressUpGameManager")]
    public void EachManagerShowsTheVideoNotReadyMessage(string scene, string manager)
    {
        Host.Start(scene);
        // The same message is expected from each of the three managers.
        Do("call " + manager + " ShowVideoNotReadyPopUp Reward");
        Assert.True(Get<Menu>("Canvas/PopUps/PopUpMessage").IsOpen);
        Assert.Equal("VIDEO NOT READY", Get<Text>("Canvas/PopUps/PopUpMessage/AnimationHolder/Body/HeaderHolder/TextHeader").text);
        Assert.Equal("Video not ready, please try again later!", Get<Text>("Canvas/PopUps/PopUpMessage/AnimationHolder/Body/ContentHolder/TextBG/TextHeader").text);
    }

    [Fact]
    public void AHeldArrowScrollsTowardItsSideWithinTheRange()
    {
        Host.Start("JewelryMaker");
        const string Arrow = "Canvas/JewelryMakerMenu/DecorationItems/DecorationChoices/Arrow";
        ScrollRect scroll = Get<ScrollRect>("Canvas/JewelryMakerMenu/DecorationItems/DecorationChoices/DecorationChoicesScroll");
        // Move on the right arrow starts the move sound and keeps scrolling while held.
        Do("call " + Arrow + "Right Move");
        Assert.True(Source("moveMenuSound").isPlaying);
        float start = scroll.normalizedPosition.x;
        Do("wait 0.1");
        // 0.1 s of holding moves 0.3, which is 3 units per second. Another 0.3 s would reach 1.2,
        // so the position is clamped at 1.
        Assert.Equal(0.3f, scroll.normalizedPosition.x - start, 3);
        Do("wait 0.3");
        Assert.Equal(1f, scroll.normalizedPosition.x);
        // Holding left for 0.1 s from 1 lands near 0.7. Stop silences the sound, and the position
        // must not change afterwards.
        Do("call " + Arrow + "Right Stop", "call " + Arrow + "Left Move", "wait 0.1", "call " + Arrow + "Left Stop");
        Assert.False(Source("moveMenuSound").isPlaying);
        float stopped = scroll.normalizedPosition.x;
        Assert.InRange(stopped, 0.6f, 0.7f);
        Do("wait 0.1");
        Assert.Equal(stopped, scroll.normalizedPosition.x);
        // 0.4 s of left movement would go past 0, so the position is clamped at 0.
        Do("call " + Arrow + "Left Move", "wait 0.4");
        Assert.Equal(0f, scroll.normalizedPosition.x);
    }
}
