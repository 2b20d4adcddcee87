/*
 * Plays the JewelryMaker scene: choosing a piece of the type held in
 * JewelryMakerManager.chosenJewelryType, repairing it by dragging three tools over its targets,
 * and decorating its base colour, side stones and main stone. Choose sets the static before
 * Host.Start, then clicks a piece in the pop-up. A finished repair saves the piece index under the
 * type's name in PlayerPrefs. Main stone edits go into GlobalVariables.DecoratedMainStoneData and
 * are copied to the type's own data when decoration finishes. A "#n" path segment picks a child by
 * its current position, as the sticker deletion test shows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JewelryMakerTests : HostTest
{
    const string Menu = "Canvas/JewelryMakerMenu/";
    const string PopUp = Menu + "ChooseJewelryPiecePopUp";
    const string Pieces = PopUp + "/AnimationHolder/Body/Pieces/Piece";
    const string Holder = Menu + "JewelryStand/JewerlyHolder/#0";
    const string Choices = Menu + "DecorationItems/DecorationChoices/DecorationChoicesScroll/ChoicesHolder/#";
    const string Stone = "Canvas/MainStoneDecorationMenu/";
    const string StoneChoices = Stone + "DecorationItems/DecorationChoices/DecorationChoicesScroll/ChoicesHolder/#";
    const string Stickers = Stone + "MainStoneHolder/#0/Mask/Stickers/#";

    static void Choose(JewelryType type, int piece)
    {
        JewelryMakerManager.chosenJewelryType = type;
        Host.Start("JewelryMaker");
        Do("click " + Pieces + piece);
    }

    /// <summary>
    /// Tool indexes follow Tools: 0 is the welder, 1 the cloth and 2 the hammer. Tool drags each
    /// one to y = 1 - tool, so their rows lie at y 1, 0 and -1.
    /// </summary>
    static ItemDrag Item(int tool) { return Get<ItemDrag>(Menu + "Items/" + Tools[tool]); }

    [Theory]
    [InlineData(JewelryType.Earrings, "chooseEarringModel", 4)]
    [InlineData(JewelryType.Bracelet, "chooseBraceletModel", 2)]
    [InlineData(JewelryType.Necklace, "chooseNecklaceModel", 2)]
    [InlineData(JewelryType.Tiara, "chooseTiaraModel", 2)]
    public void ThePiecesOfTheTypeAreOfferedAndAnUnlockedOneIsSetForRepair(JewelryType type, string sound, int targets)
    {
        JewelryMakerManager.chosenJewelryType = type;
        Host.Start("JewelryMaker");
        // Of the stand's children only the holder and this type's stand may be active, and the
        // interface shows only the map button and this type's change button.
        Assert.Equal(new[] { "JewerlyHolder", type + "Stand" }, Get(Menu + "JewelryStand").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        Assert.Equal(new[] { "BtnMap", "BtnChange" + type }, Get(Menu + "Interface").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        for (int j = 0; j < 3; j++)
        {
            Assert.Equal(type + "Shape" + j, Get<Image>(Pieces + j).sprite.name);
            // For each type in the data, pieces 0 and 1 are open and piece 2 is locked.
            Assert.Equal(j == 2, Get(Pieces + j + "/LockImage").activeSelf);
        }
        Assert.True(Get<Animator>(PopUp).GetBool("IsOpen"));
        Assert.True(Get<AudioSource>("SoundManager/" + sound).isPlaying);

        Do("click " + Pieces + "1");
        Assert.Equal(type + "1(Clone)", Get(Holder).name);
        Assert.True(Get(Holder + "/Impurities").activeSelf);
        Assert.False(Get<Animator>(PopUp).GetBool("IsOpen"));
        Assert.True(Get<Animator>("Canvas/PopUps/PopUpTutorial").GetBool("IsOpen"));
        // Earrings count four targets per tool; the other types count two.
        Assert.All(Tools, t => Assert.Equal(targets, Get<ItemDrag>(Menu + "Items/" + t).targetsToBeDone));
    }

    [Fact]
    public void AnotherPieceReplacesTheFirstAndTheTutorialShowsOnlyTheFirstTime()
    {
        Choose(JewelryType.Necklace, 0);
        Do("click " + Menu + "Interface/BtnChangeNecklace");
        Assert.True(Get<Animator>(PopUp).GetBool("IsOpen"));
        Do("click " + Pieces + "1");
        // Only the new clone remains under the holder, so choosing again replaces the piece rather
        // than adding one.
        Assert.Equal(new[] { "Necklace1(Clone)" }, Get(Menu + "JewelryStand/JewerlyHolder").transform.Cast<Transform>().Select(t => t.name));
        Choose(JewelryType.Necklace, 0);
        // A fresh start within the same test keeps the tutorial closed, so the record that it was
        // seen outlives the restart.
        Assert.False(Get("Canvas/PopUps/PopUpTutorial").activeSelf);
    }

    [Fact]
    public void RepairingBothEarringsSavesThePieceAndMovesOnToDecoration()
    {
        // These keys and the sticker are set beforehand so the test can see that completing the
        // repair clears them.
        foreach (string key in new[] { "SideStones1Earring", "SideStones2Earring", "BaseColorEarring" })
            PlayerPrefs.SetInt(key, 1);
        GlobalVariables.earringMainStoneData.stickers.Add(Assets.Art("Sticker0"));
        Choose(JewelryType.Earrings, 1);
        // Hit is set true first so that a hammer hit turning it false can be seen.
        Get<Animator>(Menu + "Items/ItemHammer").SetBool("Hit", true);

        // The earring welder targets lie at x -1, 1, 2 and 4. The second drag at -1 adds nothing,
        // so after these four drags only three of the four targets are done and the welder stays
        // draggable.
        Tool(0, -1, -1, 1, 2);
        Assert.True(Item(0).isDraggable);
        Assert.False(Get(Menu + "Items/ItemWelder/Check").activeSelf);
        // A done target is faded to alpha 0 and hidden within Tool's 0.3 s wait.
        Assert.False(Get(Holder + "/Impurities/BrokenPlaces/BrokenPlaces0").activeSelf);
        Assert.Equal(0f, Get<Image>(Holder + "/Impurities/BrokenPlaces/BrokenPlaces0").color.a);
        Tool(0, 4);
        Assert.False(Item(0).isDraggable);
        Assert.True(Get(Menu + "Items/ItemWelder/Check").activeSelf);
        Tool(1, -1, 1, 2, 4);
        Tool(2, -1);
        Assert.False(Get<Animator>(Menu + "Items/ItemHammer").GetBool("Hit"));
        Tool(2, 1, 2);
        // Hammer hits at -1, 1 and 2 still leave one target, so nothing is saved yet.
        Assert.False(PlayerPrefs.HasKey("Earrings"));
        Assert.False(Get(Holder + "/SecondEarring/Impurities/Dents/Dents0").activeSelf);

        Tool(2, 4);
        // This last hammer hit completes all three tools. Piece 1 is saved under "Earrings", and
        // the type's side stone, base colour and sticker choices are cleared.
        Assert.Equal(1, PlayerPrefs.GetInt("Earrings", -1));
        foreach (string key in new[] { "SideStones1Earring", "SideStones2Earring", "BaseColorEarring" })
            Assert.False(PlayerPrefs.HasKey(key), key);
        Assert.Empty(GlobalVariables.earringMainStoneData.stickers);
        // One second after completion the tool panel has slid to x -15 and the decoration panel to
        // x 0; the check button appears 0.3 s later.
        Do("wait 1.0");
        Assert.Equal(-15f, Get(Menu + "Items").transform.position.x);
        Assert.Equal(0f, Get(Menu + "DecorationItems").transform.position.x);
        Assert.False(Get(Menu + "Interface/BtnCheck").activeSelf);
        Do("wait 0.3");
        Assert.True(Get(Menu + "Interface/BtnCheck").activeSelf);
    }

    [Fact]
    public void ChoosingAnotherPieceStartsTheRepairAfresh()
    {
        Choose(JewelryType.Tiara, 0);
        Tool(0, -1, 1);
        Tool(1, -1, 1);
        Tool(2, -1, 1);
        // Tiara targets lie at x -1 and 1 for each tool, so these six hits save piece 0 under
        // "Tiara".
        Assert.Equal(0, PlayerPrefs.GetInt("Tiara", -1));
        // After the panels have switched, choosing piece 1 must reset the check button, all three
        // tools and the welder's check mark.
        Do("wait 1.3", "click " + Menu + "Interface/BtnChangeTiara", "click " + Pieces + "1");
        Assert.False(Get(Menu + "Interface/BtnCheck").activeSelf);
        Assert.All(Enumerable.Range(0, 3), t => Assert.True(Item(t).isDraggable));
        Assert.False(Get(Menu + "Items/ItemWelder/Check").activeSelf);
        Tool(0, -1);
        Assert.True(Item(0).isDraggable);
        // One welder hit out of two leaves the repair unfinished, so a second later both panels
        // still sit at their start positions.
        Do("wait 1");
        Assert.Equal(0f, Get(Menu + "Items").transform.position.x);
        Assert.Equal(15f, Get(Menu + "DecorationItems").transform.position.x);
    }

    [Fact]
    public void BaseColourAndSideStonesChangeThePieceAndAreSavedForTheType()
    {
        Choose(JewelryType.Earrings, 0);
        Do("call JewelryMakerManager OpenBaseColorsMenu");
        Assert.Equal("JewelryDecorationChoicesMenuOpen", Get<Animator>(Menu + "DecorationItems/DecorationChoices").state);
        // Colours 0 and 1 are open; colours 2 and 3 are locked.
        Assert.Equal(new[] { false, false, true, true }, Enumerable.Range(0, 4).Select(i => Get(Choices + i + "/Lock").activeSelf));
        Do("click " + Choices + "1", "wait 0.3");
        Color tint = Scenes.assets.jewelry.baseColors[1].baseColor;
        Assert.Equal(tint, Get<Image>(Holder + "/JewBase").color);
        Assert.Equal(tint, Get<Image>(Holder + "/SecondEarring/JewBase").color);
        Assert.Equal(1, PlayerPrefs.GetInt("BaseColorEarring", -1));
        // Clicking the chosen colour again toggles it off: the base turns white and the key is
        // deleted.
        Do("click " + Choices + "1", "wait 0.3");
        Assert.Equal(Color.white, Get<Image>(Holder + "/JewBase").color);
        Assert.False(PlayerPrefs.HasKey("BaseColorEarring"));
        // A locked choice asks the SDK for a rewarded video, which is seen only in the console
        // output.
        Assert.Contains("SDK: Reward", Output("click " + Choices + "3"));

        Do("call JewelryMakerManager OpenSideStones1SelectMenu", "click " + Choices + "1");
        // Side stone choice 1 shows on the stones of both earrings and is stored as 1. Choice 0 is
        // stored as 0, so index 0 differs from a missing key, which reads -1 here.
        Assert.Equal("SideStone1", Get<Image>(Holder + "/JewBase/SideStones1/Stone1").sprite.name);
        Assert.Equal("SideStone1", Get<Image>(Holder + "/SecondEarring/JewBase/SideStones1/Stone0").sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("SideStones1Earring", -1));
        Do("call JewelryMakerManager OpenSideStones2SelectMenu", "click " + Choices + "0");
        Assert.Equal("SideStone0", Get<Image>(Holder + "/JewBase/SideStones2/Stone0").sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("SideStones2Earring", -1));
        // TrimEnd strips the trailing "/#" to name ChoicesHolder itself. After three menus have
        // opened it still holds four choices, so each menu replaces the list rather than appending
        // to it.
        Assert.Equal(4, Get(Choices.TrimEnd('#', '/')).transform.childCount);
    }

    [Fact]
    public void TheDecoratedMainStoneGoesOnThePiece()
    {
        Choose(JewelryType.Earrings, 0);
        // The asserts on decorated rely on DecoratedMainStoneData being one shared object whose
        // later changes show through this local.
        MainStoneStruct decorated = GlobalVariables.DecoratedMainStoneData;
        Do("call JewelryMakerManager OpenMainStoneDecorationMenu");
        Assert.True(Get<Animator>("Canvas/MainStoneDecorationMenu").GetBool("IsOpen"));
        Do("call JewelryMakerManager OpenMainStoneColorsSelectMenu", "click " + StoneChoices + "0", "wait 0.3");
        Color color = Scenes.assets.jewelry.mainStoneColors[0].mainStoneColor;
        Assert.Equal(color, Get<Image>(Stone + "MainStoneHolder/#0/Color").color);
        Assert.Equal(color, decorated.color);
        // A second click on the same colour clears it to white in both the view and the data. The
        // third click restores it for the shape change below.
        Do("click " + StoneChoices + "0", "wait 0.3");
        Assert.Equal(Color.white, Get<Image>(Stone + "MainStoneHolder/#0/Color").color);
        Assert.Equal(Color.white, decorated.color);
        Do("click " + StoneChoices + "0", "wait 0.3");
        Do("call JewelryMakerManager OpenMainStonePatternsSelectMenu", "click " + StoneChoices + "1");
        Assert.Equal("Pattern1", Get<Image>(Stone + "MainStoneHolder/#0/Mask/Pattern").sprite.name);
        Do("click " + StoneChoices + "1");
        // Toggling a pattern off sets the Transparent sprite, not null.
        Assert.Equal("Transparent", Get<Image>(Stone + "MainStoneHolder/#0/Mask/Pattern").sprite.name);
        Assert.Equal("Transparent", decorated.pattern.name);
        Do("click " + StoneChoices + "1", "call JewelryMakerManager OpenMainStoneStickersSelectMenu", "click " + StoneChoices + "0");
        Assert.Equal("Sticker0", Get<Image>(Stickers + "0").sprite.name);
        Assert.Equal("Sticker0", decorated.stickers.Single().name);

        // Changing to shape 1 replaces the single stone while keeping its colour, pattern and
        // sticker, and the stored prefab becomes asset 1's prefab.
        Do("call JewelryMakerManager OpenMainStoneShapesSelectMenu", "click " + StoneChoices + "1");
        Assert.Equal("MainStone1(Clone)", Get(Stone + "MainStoneHolder").transform.Cast<Transform>().Single().name);
        Assert.Equal(color, Get<Image>(Stone + "MainStoneHolder/#0/Color").color);
        Assert.Equal("Pattern1", Get<Image>(Stone + "MainStoneHolder/#0/Mask/Pattern").sprite.name);
        Assert.Equal("Sticker0", Get<Image>(Stickers + "0").sprite.name);
        Assert.Same(Scenes.assets.jewelry.mainStonesPrefabs[1].prefab, decorated.mainStonePrefab);

        // Finishing closes the menu, copies the decorated data into the earring data and rebuilds
        // the stone on both earrings, with their Sticker components disabled.
        Do("call JewelryMakerManager MainStoneDecorationFinished");
        Assert.False(Get<Animator>("Canvas/MainStoneDecorationMenu").GetBool("IsOpen"));
        Assert.Equal(color, GlobalVariables.earringMainStoneData.color);
        Assert.Equal("Pattern1", GlobalVariables.earringMainStoneData.pattern.name);
        Assert.Single(GlobalVariables.earringMainStoneData.stickerPositions);
        foreach (string earring in new[] { Holder, Holder + "/SecondEarring" })
        {
            string onPiece = earring + "/JewBase/MainStones/MainStoneSlot/#0";
            Assert.Equal("MainStone1(Clone)", Get(onPiece).name);
            Assert.Equal(color, Get<Image>(onPiece + "/Color").color);
            Assert.Equal("Sticker0", Get<Image>(onPiece + "/Mask/Stickers/#0").sprite.name);
            Assert.False(Get<Sticker>(onPiece + "/Mask/Stickers/#0").enabled);
        }
    }

    [Fact]
    public void StickersMoveTurnAndSizeWithinTheirLimitsAndAreRecordedAtTheirIndex()
    {
        Choose(JewelryType.Earrings, 0);
        MainStoneStruct decorated = GlobalVariables.DecoratedMainStoneData;
        // Choices 0 and 1 add two stickers, and sticker 1 is then dragged toward (5, -7).
        Do("call JewelryMakerManager OpenMainStoneDecorationMenu", "call JewelryMakerManager OpenMainStoneStickersSelectMenu",
            "click " + StoneChoices + "0", "click " + StoneChoices + "1", "drag " + Stickers + "1 5 -7");
        Transform sticker = Get(Stickers + "1").transform;
        // The drag is held within limits: it ends at (2, -2) with z 10, and that position is
        // stored at index 1.
        Assert.Equal(new Vector3(2, -2, 10).ToString(), sticker.position.ToString());
        Assert.Equal(sticker.position.ToString(), decorated.stickerPositions[1].ToString());

        // The handle at (9, 9) lies (7, 11) from the sticker centre at (2, -2). The rotation is
        // atan2 of the vector back to the centre, (-7, -11), in degrees, minus 135, which is about
        // -257.5. The size stops at 200.
        Do("drag " + Stickers + "1/StickerControlRect/Resize 9 9");
        Assert.Equal(new Vector2(200, 200).ToString(), ((RectTransform)sticker).sizeDelta.ToString());
        Assert.Equal(Quaternion.Euler(0, 0, Mathf.Atan2(-11, -7) * Mathf.Rad2Deg - 135).ToString(), sticker.rotation.ToString());
        // A handle only 0.5 from the centre stops at the smallest size, 100 by 100.
        Do("drag " + Stickers + "1/StickerControlRect/Resize 2.5 -2");
        Assert.Equal(new Vector2(100, 100).ToString(), ((RectTransform)sticker).sizeDelta.ToString());
        // Apply hides the controls and records the size and rotation at the sticker's index.
        Do("call " + Stickers + "1 Apply");
        Assert.False(Get(Stickers + "1/StickerControlRect").activeSelf);
        Assert.Equal(new Vector2(100, 100).ToString(), decorated.stickerDeltaSizes[1].ToString());
        Assert.Equal(sticker.rotation.ToString(), decorated.stickerRotations[1].ToString());

        // Deleting sticker 0 removes its entry from every list, so the former index 1 moves to 0
        // and "#0" now finds it.
        Do("call " + Stickers + "0 Delete");
        Assert.Equal("Sticker1", decorated.stickers.Single().name);
        Assert.Equal(sticker.position.ToString(), decorated.stickerPositions.Single().ToString());
        Assert.Single(decorated.stickerDeltaSizes);
        Assert.Single(decorated.stickerRotations);
        Assert.Same(sticker, Get(Stickers + "0").transform);

        // A sticker added with choice 0 becomes index 1. Its controls are still shown 2.5 s later
        // and are gone by 4 s.
        Do("click " + StoneChoices + "0", "wait 2.5");
        Assert.True(Get(Stickers + "1/StickerControlRect").activeSelf);
        Do("wait 1.5");
        Assert.False(Get(Stickers + "1/StickerControlRect").activeSelf);
    }
}
