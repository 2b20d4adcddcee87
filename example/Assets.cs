/*
 * The data assets and prefabs that the scenes use, made by the host as an engine would load them.
 * Sprites and clips are blank placeholders named after their items. Each list has unlocked
 * entries first and locked ones after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the girls, make-up and jewelry data assets and the list-entry, sticker, main-stone and
/// jewelry-piece prefabs that the scene builders hand to the scripts. Every list comes from
/// Entries, which passes each index and whether it falls before the locked bound into a small
/// factory lambda. Sprites come from Art, a static name-keyed cache, so equal names give the same
/// Sprite object in every list and in every Assets built during the run. The prefabs are built as
/// object trees with Scenes.Node and Scenes.Img and passed through Engine.Prefab. The main stones
/// are made before the jewelry lists, which take them by index.
/// </summary>
public class Assets
{
    public GirlsData girls;
    public MakeUpData makeUp;
    public JewelryData jewelry;
    public GameObject choiceItem, dressItem, sticker;
    /// <summary>
    /// Made by Art, so this is the same cached "Transparent" sprite that each main stone's Pattern
    /// image starts with.
    /// </summary>
    public Sprite transparent = Art("Transparent");

    /// <summary>
    /// Static and never cleared, so a new Assets made on each scene restart still gets the earlier
    /// Sprite objects.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public static Sprite Art(string name)
    {
        // On a miss a blank Sprite is stored that carries only its name, so a second call with the
        // same name returns the same object.
        if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = new Sprite { name = name };
        return s;
    }

    /// <summary>
    /// Tint(0) gives (0.2, 0.5, 1, 1) and Tint(3) gives (0.8, 0.5, 0.4, 1). The callers pass 0 to
    /// 3, or 3 - i to reverse that order, so every channel stays between 0 and 1.
    /// </summary>
    static Color Tint(int i) { return new Color(0.2f * (i + 1), 0.5f, 1f - 0.2f * i, 1f); }

    /// <summary>Count entries; those from index `locked` on are locked. A princess's default
    /// clothes are among the items.</summary>
    static List<T> Entries<T>(int count, int locked, Func<int, bool, T> make)
    {
        // Entries(4, 2, make) calls make(0, true), make(1, true), make(2, false), make(3, false),
        // and the lambdas store that flag as unlocked. A bound of count or more, as with the
        // characters, leaves every entry unlocked.
        return Enumerable.Range(0, count).Select(i => make(i, i < locked)).ToList();
    }

    public Assets()
    {
        girls = ScriptableObject.CreateInstance<GirlsData>();
        girls.name = "GirlsData";
        girls.dresses = Entries(4, 2, (i, u) => new DressUpItem { sprite = Art("Dress" + i), unlocked = u });
        girls.hairs = Entries(4, 2, (i, u) => new DressUpItem { sprite = Art("Hair" + i), unlocked = u });
        girls.socks = Entries(4, 2, (i, u) => new DressUpItem { sprite = Art("Socks" + i), unlocked = u });
        girls.bags = Entries(4, 2, (i, u) => new DressUpItem { sprite = Art("Bag" + i), unlocked = u });
        // The shoes list is filled before the characters, because each girl's defaultShoes is read
        // from girls.shoes[i].
        girls.shoes = Entries(4, 2, (i, u) => new Shoes { leftShoe = Art("ShoeLeft" + i), rightShoe = Art("ShoeRight" + i), unlocked = u });
        // All three girls are unlocked. Girl i's default dress, socks and bag reuse the sprite
        // names of entry i, so the Art cache gives them the same Sprite objects as those list
        // entries. Girl 1 gets DOUBLE lashes, girl 2 has no socks and no bag, and the blush alpha
        // rises 0.1, 0.2, 0.3.
        girls.characters = Entries(3, 3, (i, u) => new Girl
        {
            eye = Art("Eye" + i),
            mouth = Art("Mouth" + i),
            defaultHair = Art("GirlHair" + i),
            defaultEyeBrow = Art("GirlBrow" + i),
            defaultEyeLash = new EyeLash { type = i == 1 ? EyeLashType.DOUBLE : EyeLashType.NORMAL, sprite = Art("GirlLash" + i), unlocked = true },
            defaultBlush = new Color(1f, 0.6f, 0.6f, 0.1f * (i + 1)),
            defaultEyeShadow = new Color(0.1f * (i + 1), 0.3f, 0.3f, 0.5f),
            defaultDress = Art("Dress" + i),
            defaultShoes = girls.shoes[i],
            defaultSocks = i == 2 ? null : Art("Socks" + i),
            defaultBag = i == 2 ? null : Art("Bag" + i),
        });

        makeUp = ScriptableObject.CreateInstance<MakeUpData>();
        makeUp.name = "MakeUpData";
        makeUp.hairs = Entries(4, 2, (i, u) => new DressUpItem { sprite = Art("Hair" + i), unlocked = u });
        makeUp.lips = Entries(4, 2, (i, u) => new MakeUpItem { sprite = Art("Lipstick" + i), itemScrollSprite = Art("LipstickIcon" + i), color = Tint(i), unlocked = u });
        makeUp.eyeShadowColors = Entries(4, 2, (i, u) => new MakeUpItem { color = Tint(i), unlocked = u });
        makeUp.blushes = Entries(4, 2, (i, u) => new MakeUpItem { color = Tint(3 - i), unlocked = u });
        makeUp.eyeLashes = Entries(4, 2, (i, u) => new EyeLash { type = i % 2 == 0 ? EyeLashType.NORMAL : EyeLashType.DOUBLE, sprite = Art("Lash" + i), unlocked = u });

        // Three stones, one for each main-stone shape entry below, which takes mainStones[i].
        GameObject[] mainStones = Enumerable.Range(0, 3).Select(i => MainStone(i)).ToArray();
        jewelry = ScriptableObject.CreateInstance<JewelryData>();
        jewelry.name = "JewelryData";
        // Each entry gets its own piece prefab, and Piece gives earrings a JewelryEarring with a
        // second earring.
        jewelry.earringsPrefabs = Entries(3, 2, (i, u) => new JewelryPieceData { shape = Art("EarringsShape" + i), piece = Piece("Earrings", i), unlocked = u });
        jewelry.braceletPrefabs = Entries(3, 2, (i, u) => new JewelryPieceData { shape = Art("BraceletShape" + i), piece = Piece("Bracelet", i), unlocked = u });
        jewelry.necklacePrefabs = Entries(3, 2, (i, u) => new JewelryPieceData { shape = Art("NecklaceShape" + i), piece = Piece("Necklace", i), unlocked = u });
        jewelry.tiarasPrefabs = Entries(3, 2, (i, u) => new JewelryPieceData { shape = Art("TiaraShape" + i), piece = Piece("Tiara", i), unlocked = u });
        jewelry.mainStonesPrefabs = Entries(3, 2, (i, u) => new JewelryMainStoneData { shape = Art("MainStoneShape" + i), prefab = mainStones[i], unlocked = u });
        jewelry.sideStones = Entries(4, 2, (i, u) => new JewelryStoneData { sideStone = Art("SideStone" + i), unlocked = u });
        jewelry.mainStonePatters = Entries(3, 2, (i, u) => new JewelryMainStonePatternData { stonePattern = Art("Pattern" + i), unlocked = u });
        jewelry.baseColors = Entries(4, 2, (i, u) => new JewelryBaseColorData { baseColor = Tint(i), unlocked = u });
        jewelry.mainStoneStickers = Entries(3, 2, (i, u) => new JewelryMainStoneStickerData { mainStoneSticker = Art("Sticker" + i), unlocked = u });
        jewelry.mainStoneColors = Entries(4, 2, (i, u) => new JewelryMainStoneColorData { mainStoneColor = Tint(3 - i), unlocked = u });

        // Dress entries hold their picture under a Frame node, while the other entries have it
        // directly as child 0.
        choiceItem = Engine.Prefab(Item("ChoiceItem", "Picture"));
        dressItem = Engine.Prefab(Item("DressItem", "Frame/Picture"));
        sticker = Engine.Prefab(Sticker());
    }

    /// <summary>A list entry: a Button, child 0 the picture (or its frame), child 1 the lock.</summary>
    static GameObject Item(string name, string picture)
    {
        GameObject item = new GameObject(name);
        item.AddComponent<Button>();
        // Img makes any missing nodes along the path, so for "Frame/Picture" child 0 is Frame with
        // Picture inside it. Lock, made next, becomes child 1.
        Scenes.Img(item.transform, picture);
        Scenes.Img(item.transform, "Lock", "Lock");
        return item;
    }

    static GameObject MainStone(int i)
    {
        GameObject stone = new GameObject("MainStone" + i);
        // The size grows with the index: stone 0 is 100 by 100 and stone 2 is 140 by 140.
        stone.GetComponent<RectTransform>().sizeDelta = new Vector2(100 + 20 * i, 100 + 20 * i);
        Scenes.Img(stone.transform, "Color", "MainStoneShape" + i);
        // The pattern starts as the transparent sprite. The Stickers node under the same Mask
        // starts empty.
        Scenes.Img(stone.transform, "Mask/Pattern", "Transparent");
        Scenes.Node(stone.transform, "Mask/Stickers");
        return Engine.Prefab(stone);
    }

    static GameObject Sticker()
    {
        GameObject go = new GameObject("Sticker");
        go.AddComponent<Image>();
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        Sticker s = go.AddComponent<Sticker>();
        // The sticker starts at its 100 minimum and may be sized up to 200 on each side.
        s.minWidth = s.minHeight = 100;
        s.maxWidth = s.maxHeight = 200;
        Transform controls = Scenes.Node(go.transform, "StickerControlRect");
        controls.gameObject.AddComponent<CanvasGroup>();
        // Ties the handle to its own sticker, so a drag on Resize reaches
        // PointerDragRotateAndScale. Apply and Delete get images only.
        Scenes.Img(controls, "Resize").gameObject.AddComponent<ResizeHandle>().sticker = s;
        Scenes.Img(controls, "Apply");
        Scenes.Img(controls, "Delete");
        return go;
    }

    /// <summary>
    /// A piece: JewBase with its main-stone holder and side stones, and Impurities with the
    /// broken places, rust and dents that the repair tools remove. Earrings carry the second
    /// earring as child 2.
    /// </summary>
    static GameObject Piece(string type, int index)
    {
        GameObject piece = new GameObject(type + index);
        // Only the exact type name "Earrings" gets the earring component.
        Jewelry jewelry = type == "Earrings" ? piece.AddComponent<JewelryEarring>() : piece.AddComponent<Jewelry>();
        // The parts go in before the second earring, so JewBase is child 0, Impurities child 1 and
        // SecondEarring child 2.
        PieceParts(piece.transform, jewelry, type + index);
        if (jewelry is JewelryEarring earring)
        {
            Transform second = Scenes.Node(piece.transform, "SecondEarring");
            // The second earring sits 3 units to the right of the first.
            second.localPosition = new Vector3(3, 0, 0);
            earring.secondEarring = second.gameObject;
            // The second earring is a plain Jewelry with its own base, stone holders and
            // impurities.
            PieceParts(second, second.gameObject.AddComponent<Jewelry>(), type + index);
        }
        return Engine.Prefab(piece);
    }

    static void PieceParts(Transform piece, Jewelry jewelry, string art)
    {
        // The base shows the piece's own art, such as "Earrings0".
        Transform jewBase = Scenes.Img(piece, "JewBase", art).transform;
        jewelry.mainStonesHolder = Scenes.Node(jewBase, "MainStones").gameObject;
        Scenes.Img(jewBase, "MainStones/MainStoneSlot").GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
        jewelry.sideStones1Holder = Scenes.Node(jewBase, "SideStones1").gameObject;
        jewelry.sideStones2Holder = Scenes.Node(jewBase, "SideStones2").gameObject;
        // Two side-stone slots for each of the two holders.
        foreach (string stone in new[] { "SideStones1/Stone0", "SideStones1/Stone1", "SideStones2/Stone0", "SideStones2/Stone1" })
            Scenes.Img(jewBase, stone, "SideStoneSlot");
        string[] kinds = { "BrokenPlaces", "Rust", "Dents" };
        for (int k = 0; k < 3; k++)
            for (int i = 0; i < 2; i++)
            {
                Image target = Scenes.Img(piece, "Impurities/" + kinds[k] + "/" + kinds[k] + i, kinds[k]);
                // x is -1 or 1 for the pair, and y is 1, 0 and -1 for broken places, rust and
                // dents, which gives six small targets in a 2 by 3 grid.
                target.transform.localPosition = new Vector3(i * 2 - 1, 1 - k, 0);
                target.GetComponent<RectTransform>().sizeDelta = new Vector2(0.5f, 0.5f);
                target.gameObject.AddComponent<Collider2D>();
                target.gameObject.AddComponent<TargetCondition_FadeOut>();
            }
        // The targets start hidden. Impurities hangs off the piece, not off JewBase, and it exists
        // here because the loop made it.
        piece.Find("Impurities").gameObject.SetActive(false);
    }
}

/// <summary>
/// The sticker's resize handle: a drag on it calls Sticker.PointerDragRotateAndScale, as the
/// scene's event trigger would.
/// </summary>
public class ResizeHandle : MonoBehaviour, UnityEngine.EventSystems.IDragHandler
{
    public Sticker sticker;
    /// <summary>
    /// The event data is not passed on; the call needs the sticker that Sticker() assigns.
    /// </summary>
    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData) { sticker.PointerDragRotateAndScale(); }
}
