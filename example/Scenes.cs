/*
 * Builds each scene's objects as the engine would load them: only what the scene's scripts look
 * up, named as they name it, with the public fields that they expect set. A scene whose contents
 * this code does not hold (Splash, HomeScene, GroomChoose) is empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Host.Start sets assets before calling LoadScene, which then calls Build. Every builder reads
/// those assets.
/// </summary>
public static class Scenes
{
    public static Assets assets;

    const string Legs = "AnimationHolder/Legs/";
    /// <summary>
    /// Head expands to "AnimationHolder/Legs/Body/Neck/Head/", and Eyes to that path plus
    /// "EyesHolder/".
    /// </summary>
    const string Head = Legs + "Body/Neck/Head/";
    const string Eyes = Head + "EyesHolder/";
    static readonly string[] Face =
    {
        Head + "HairFront", Head + "HairFrontMorph", Head + "Blush", Head + "EyeBrowRight", Head + "EarringLeft",
        Head + "EarringRight", Head + "Tiara", Head + "Necklace", Legs + "Body/Bracelet",
        Eyes + "EyeHolderLeft/EyeShadow", Eyes + "EyeHolderRight/EyeShadow",
        Eyes + "EyeHolderLeft/EyeOpenLeft/EyeOutlineLeft", Eyes + "EyeHolderRight/EyeOpenRight/EyeOutlineRight",
        Eyes + "EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash", Eyes + "EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash2",
        Eyes + "EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash", Eyes + "EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash2",
    };
    /// <summary>
    /// Each of these parts, plus the dress, gets an Animator and a Particle child in Princess.
    /// </summary>
    static readonly string[] Clothes = { Legs + "Body/Bag", Legs + "ShoesHolder/ShoeLeft", Legs + "ShoesHolder/ShoeRight", Legs + "Socks" };

    public static void Build(string scene)
    {
        // Names are matched exactly. A name with no case adds nothing.
        switch (scene)
        {
            case "Loading": Loading(); break;
            case "GirlChoose": GirlChoose(); break;
            case "Map": Map(); break;
            case "JewelryMaker": JewelryMaker(); break;
            case "MakeUp": MakeUp(); break;
            case "DressUp": DressUp(); break;
            case "Contest": Contest(); break;
        }
    }

    /// <summary>
    /// Existing children are reused, so Node(x, "A/B") called twice makes A and B once and returns
    /// the same transform both times. Passing false to SetParent keeps a new node's local
    /// placement.
    /// </summary>
    public static Transform Node(Transform parent, string path)
    {
        foreach (string part in path.Split('/'))
        {
            Transform next = parent.Find(part);
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.SetParent(parent, false);
            }
            parent = next;
        }
        return parent;
    }

    /// <summary>
    /// A new component is added on each call, even when the node already has one of that type.
    /// </summary>
    public static T Add<T>(Transform parent, string path) where T : Component, new()
    {
        return Node(parent, path).gameObject.AddComponent<T>();
    }

    public static Image Img(Transform parent, string path, string sprite = null)
    {
        // With no sprite name the image is left without a sprite. Otherwise it gets the shared
        // sprite from the Art cache.
        Image image = Add<Image>(parent, path);
        image.sprite = sprite == null ? null : Assets.Art(sprite);
        return image;
    }

    static Transform Inactive(Transform t)
    {
        // Returns its argument, so a node can be made and hidden in one expression.
        t.gameObject.SetActive(false);
        return t;
    }

    static Transform Menu(Transform parent, string path)
    {
        Transform menu = Node(parent, path);
        menu.gameObject.AddComponent<Animator>();
        menu.gameObject.AddComponent<Menu>();
        // Every menu starts inactive.
        return Inactive(menu);
    }

    /// <summary>The Canvas with its MenuManager and the message pop-up.</summary>
    static Transform Canvas()
    {
        Transform canvas = new GameObject("Canvas").transform;
        canvas.gameObject.AddComponent<MenuManager>();
        Transform message = Menu(canvas, "PopUps/PopUpMessage");
        Add<Text>(message, "AnimationHolder/Body/HeaderHolder/TextHeader");
        Add<Text>(message, "AnimationHolder/Body/ContentHolder/TextBG/TextHeader");
        return canvas;
    }

    /// <summary>A princess with every part that the scenes dress; the scripts name the left brow
    /// and the lipstick differently from scene to scene, and the contest hangs the dress on the head.</summary>
    static Transform Princess(Transform parent, string path, string dress, string browLeft, string lipstick)
    {
        Transform girl = Node(parent, path);
        Add<Animator>(girl, "AnimationHolder");
        // Every face part gets a bare Image with no sprite, and so do the scene's left brow and
        // lipstick nodes.
        foreach (string part in Face.Concat(new[] { Head + browLeft, Head + "MouthHolder/" + lipstick }))
            Img(girl, part);
        foreach (string part in Clothes.Concat(new[] { dress }))
        {
            // The clothes and the dress each get an Image, an Animator and a ParticleSystem on a
            // "Particle" child.
            Img(girl, part).gameObject.AddComponent<Animator>();
            Add<ParticleSystem>(girl, part + "/Particle");
        }
        return girl;
    }

    static Transform Choices(Transform parent)
    {
        Add<Animator>(parent, "DecorationChoices");
        Add<ScrollRect>(parent, "DecorationChoices/DecorationChoicesScroll");
        // Returns the empty holder into which choice entries go. The ScrollRect sits on its
        // parent.
        return Node(parent, "DecorationChoices/DecorationChoicesScroll/ChoicesHolder");
    }

    static void ItemScroll(Transform parent)
    {
        Add<Animator>(parent, "ItemSelectScroll");
        Node(parent, "ItemSelectScroll/Viewport/Content");
        // The Reset button gets no listener here.
        Img(parent, "ItemSelectScroll/Reset", "Reset").gameObject.AddComponent<Button>();
    }

    static void Loading()
    {
        Transform canvas = Canvas();
        LoadingSplash splash = new GameObject("LoadingSplash").AddComponent<LoadingSplash>();
        // The bar starts empty. The splash and IntroLoading are roots outside the canvas.
        splash.bar = Img(canvas, "LoadingBar", "LoadingBar");
        splash.bar.fillAmount = 0;
        new GameObject("IntroLoading").AddComponent<IntroLoading>();
    }

    static void GirlChoose()
    {
        Transform canvas = Canvas();
        new GameObject("GirlChooseScene").AddComponent<GirlChooseScene>();
        for (int i = 0; i < 3; i++)
        {
            Transform girl = Princess(canvas, "GirlsHolder/Princess" + i, Legs + "Body/Dress", "EyeBrowLeft", "MouthOpenHappyLipstick");
            // Node reuses the princess node, so this Image lands on the princess object itself.
            // GrilToUnlock reads it below for Princess2.
            Img(canvas, "GirlsHolder/Princess" + i, "Princess" + i);
            Add<ParticleSystem>(girl, "Particle");
            GirlChooseOnClick onClick = girl.gameObject.AddComponent<GirlChooseOnClick>();
            onClick.girlIndex = i;
            onClick.girlsData = assets.girls;
            onClick.girlDress = assets.girls.characters[i].defaultDress;
            // The sound names run from "Model1" to "Model3".
            onClick.soundToPlay = "Model" + (i + 1);
        }
        // The last princess stays locked until a rewarded ad is watched.
        Transform locked = canvas.Find("GirlsHolder/Princess2");
        // Only the third princess gets the unlock script. Its Lock image gets a Button of its own.
        GrilToUnlock unlock = locked.gameObject.AddComponent<GrilToUnlock>();
        unlock.GirlName = "Princess2";
        unlock.Girlimg = locked.GetComponent<Image>();
        unlock.Lockimg = Img(locked, "Lock", "Lock");
        unlock.LockBtn = unlock.Lockimg.gameObject.AddComponent<Button>();
        // The transition starts hidden.
        Inactive(Add<Animator>(canvas, "Transition").transform);
    }

    static void Map()
    {
        Transform canvas = Canvas();
        new GameObject("SystemBack").AddComponent<SystemBack>();
        MoreGame moreGame = Add<MoreGame>(canvas, "MoreGames");
        moreGame.gameObject.AddComponent<Button>().onClick.AddListener(moreGame.SuperRelaxation);
        // SoundManager.Instance is read at click time, not when the scene is built.
        Add<Button>(canvas, "SoundOnOff").onClick.AddListener(() => SoundManager.Instance.MuteUnmute());
        // The off icon starts hidden.
        Inactive(Img(canvas, "SoundOnOff/IconOff", "IconOff").transform);
    }

    static void JewelryMaker()
    {
        Transform canvas = Canvas();
        MenuManager menus = canvas.GetComponent<MenuManager>();
        JewelryMakerManager manager = new GameObject("JewelryMakerManager").AddComponent<JewelryMakerManager>();
        manager.jewelryData = assets.jewelry;
        // All six choice lists use the same list-entry prefab.
        manager.baseColorChoicePrefab = manager.sideStoneChoicePrefab = manager.mainStoneColorChoicePrefab = assets.choiceItem;
        manager.mainStoneShapeChoicePrefab = manager.mainStoneStickerChoicePrefab = manager.mainStonePatternChoicePrefab = assets.choiceItem;
        manager.stickerPrefab = assets.sticker;
        manager.transparentSprite = assets.transparent;

        Transform menu = Node(canvas, "JewelryMakerMenu");
        Transform popUp = Menu(menu, "ChooseJewelryPiecePopUp");
        foreach (string button in new[] { "BtnMap", "BtnChangeBracelet", "BtnChangeEarrings", "BtnChangeNecklace", "BtnChangeTiara", "BtnCheck" })
            Img(menu, "Interface/" + button, button).gameObject.AddComponent<Button>();
        // All four change buttons open the same piece pop-up. BtnMap and BtnCheck get no listener
        // here.
        foreach (string type in new[] { "Bracelet", "Earrings", "Necklace", "Tiara" })
            menu.Find("Interface/BtnChange" + type).GetComponent<Button>().onClick.AddListener(() => menus.ShowPopUpMenu(popUp.gameObject));
        manager.jewelryHolder = Node(menu, "JewelryStand/JewerlyHolder");
        foreach (string stand in new[] { "BraceletStand", "EarringsStand", "NecklaceStand", "TiaraStand" })
            Img(menu, "JewelryStand/" + stand, stand);
        // Three piece buttons, each with a LockImage child, one for each of the three pieces of a
        // type in Assets.
        for (int i = 0; i < 3; i++)
        {
            Img(popUp, "AnimationHolder/Body/Pieces/Piece" + i).gameObject.AddComponent<Button>();
            Img(popUp, "AnimationHolder/Body/Pieces/Piece" + i + "/LockImage", "Lock");
        }
        Node(popUp, "AnimationHolder/Body/CloseButton");

        Transform items = Node(menu, "Items");
        items.localPosition = new Vector3(0, -3, 0);
        string[] tools = { "ItemWelder", "ItemCloth", "ItemHammer" };
        for (int i = 0; i < 3; i++)
        {
            Image tool = Img(items, tools[i], tools[i]);
            // The three tools sit at x = -2, 0 and 2.
            tool.transform.localPosition = new Vector3(2 * i - 2, 0, 0);
            tool.gameObject.AddComponent<ItemDrag>();
            // Each tool's check mark starts hidden.
            Inactive(Img(tool.transform, "Check", "Check").transform);
        }
        // Only the hammer gets an Animator.
        items.Find("ItemHammer").gameObject.AddComponent<Animator>();
        Transform decoration = Node(menu, "DecorationItems");
        decoration.localPosition = new Vector3(15, -3, 0);
        manager.choicesHolder = Choices(decoration);
        ScrollRect scroll = decoration.Find("DecorationChoices/DecorationChoicesScroll").GetComponent<ScrollRect>();
        // The arrows are named from the enum's text, which gives "ArrowLeft" and "ArrowRight".
        foreach (ScrollMovementDirection direction in new[] { ScrollMovementDirection.Left, ScrollMovementDirection.Right })
        {
            ScrollArrow arrow = Add<ScrollArrow>(decoration, "DecorationChoices/Arrow" + direction);
            arrow.scroll = scroll;
            arrow.direction = direction;
        }

        Transform stoneMenu = Menu(canvas, "MainStoneDecorationMenu");
        manager.mainStoneHolder = Node(stoneMenu, "MainStoneHolder").gameObject;
        // The holder starts with a copy of the first main-stone prefab, the shape 0 stone.
        Object.Instantiate(assets.jewelry.mainStonesPrefabs[0].prefab, manager.mainStoneHolder.transform, false);
        manager.mainStoneDecorationChoicesHolder = Choices(Node(stoneMenu, "DecorationItems"));
        // The four limit nodes sit 2 units from the centre, one on each side.
        Node(stoneMenu, "TopLimitStickerDrag").localPosition = new Vector3(0, 2, 0);
        Node(stoneMenu, "BottomLimitStickerDrag").localPosition = new Vector3(0, -2, 0);
        Node(stoneMenu, "LeftLimitStickerDrag").localPosition = new Vector3(-2, 0, 0);
        Node(stoneMenu, "RigthtLimitStickerDrag").localPosition = new Vector3(2, 0, 0);
        Menu(canvas, "PopUps/PopUpTutorial");
    }

    static void MakeUp()
    {
        Transform canvas = Canvas();
        MakeUpManager manager = new GameObject("MakeUpManager").AddComponent<MakeUpManager>();
        manager.data = assets.makeUp;
        manager.jewelryData = assets.jewelry;
        manager.girlsData = assets.girls;
        // All four make-up lists use the same list-entry prefab.
        manager.hairsItem = manager.lipstickItem = manager.eyeShadowAndBlushItem = manager.mascaraItem = assets.choiceItem;
        Princess(canvas, "GirlHolder/PrincessFinalMakeUp", Legs + "Body/Dress", "EyeBrowLeft", "MouthOpenHappyLipStick");
        ItemScroll(Node(canvas, "InterfaceHolder"));
        Inactive(Img(canvas, "CheckBtn", "CheckBtn").transform);
    }

    static void DressUp()
    {
        Transform canvas = Canvas();
        DressUpGameManager manager = new GameObject("DressUpGameManager").AddComponent<DressUpGameManager>();
        manager.data = assets.girls;
        manager.makeUpData = assets.makeUp;
        manager.jewelryData = assets.jewelry;
        // Dresses use the framed entry, while bags, shoes and socks use the plain one.
        manager.dressItemScrollPrefab = assets.dressItem;
        manager.bagItemScrollPrefab = manager.shoesItemScrollPrefab = manager.socksItemScrollPrefab = assets.choiceItem;
        Princess(canvas, "MainMenu/AnimationHolder/PrincessFinalDressUp", Legs + "Body/Dress", "EyeBrowleft", "MouthOpenHappyLipstick");
        Transform ui = Node(canvas, "MenuHolder/AnimationHolder");
        Inactive(Img(ui, "CheckButton", "CheckButton").transform);
        ItemScroll(Node(ui, "DressUpInterface"));
        foreach (string category in new[] { "Dresses", "Socks", "Shoes", "Bags" })
            Inactive(Node(ui, "DressUpInterface/CategorySelect/" + category + "Category/psSelected"));
        Inactive(Add<Animator>(canvas, "Transition").transform);
    }

    static void Contest()
    {
        Transform canvas = Canvas();
        ContestManager manager = new GameObject("ContestManager").AddComponent<ContestManager>();
        manager.jewelryDataSO = assets.jewelry;
        manager.makeUpDataSO = assets.makeUp;
        manager.girlsDataSO = assets.girls;
        manager.firstPlaceAboveScore = 8;
        manager.secondPlaceAboveScore = 4;
        string[] girls = { "PrincessFinalDressUp", "PrincessFinalDressUpRandom1", "PrincessFinalDressUpRandom2" };
        string[] likes = { "FirstPlaceLikes", "SecondPlaceLikes", "ThirdPlaceLikes" };
        for (int i = 0; i < 3; i++)
        {
            // The first girl stands at the centre, the second at x = -4 and the third at x = 4.
            // Each one's likes sit 3 units above her.
            float x = new[] { 0, -4, 4 }[i];
            Princess(canvas, girls[i], Head + "Dress", "EyeBrowleft", "MouthOpenHappyLipstick").localPosition = new Vector3(x, 0, 0);
            Node(canvas, likes[i]).localPosition = new Vector3(x, 3, 0);
            // Node returns the likes node made just above. It stays active but is hidden by zero
            // alpha.
            Node(canvas, likes[i]).gameObject.AddComponent<CanvasGroup>().alpha = 0;
            Add<Text>(canvas, likes[i] + "/Text");
        }
        // The counter starts hidden, showing "3".
        Inactive(Add<Animator>(canvas, "CounterScreen").transform);
        Add<Text>(canvas, "CounterScreen/Text").text = "3";
        Add<Button>(canvas, "AreYouReady").onClick.AddListener(manager.WaitForResults);
        // The confetti starts hidden, while the hearts particles stay active.
        Inactive(Node(canvas, "Conffetii"));
        Add<ParticleSystem>(canvas, "HeartsParticles");
    }
}
