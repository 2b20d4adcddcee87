/*
 * Keeps a pair of earrings in step. Each override first applies the change to this earring through
 * the Jewelry base class, then repeats it on secondEarring: side-stone sprites, main stones, an
 * animated base-color fade, and repair targets for the three tool items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JewelryEarring : Jewelry
{
    /// <summary>
    /// Must have "JewBase", "JewBase/SideStones1", "JewBase/SideStones2" and "Impurities" children,
    /// plus a Jewelry component, for the overrides to work.
    /// </summary>
    public GameObject secondEarring;

    /// <summary>
    /// Every direct child under the side-stone group gets the sprite, so each child needs an Image.
    /// </summary>
    public override void SetSideStones1(Sprite sprite){
        base.SetSideStones1(sprite);
        foreach (Transform child in secondEarring.transform.Find("JewBase/SideStones1")){
            child.GetComponent<Image>().sprite = sprite;
        }
    }

    public override void SetSideStones2(Sprite sprite){
        base.SetSideStones2(sprite);
        foreach (Transform child in secondEarring.transform.Find("JewBase/SideStones2")){
            child.GetComponent<Image>().sprite = sprite;
        }
    }

    public override void SetMainStones(MainStoneStruct mss){
        base.SetMainStones(mss);
        secondEarring.GetComponent<Jewelry>().SetMainStones(mss);
    }

    public override void ChangeBaseColor(Color color){
        base.ChangeBaseColor(color);
        StartCoroutine(ChangeColor(secondEarring.transform.Find("JewBase").GetComponent<Image>(), secondEarring.transform.Find("JewBase").GetComponent<Image>().color, color));
    }

    /// <summary>
    /// Targets are added with += rather than assigned, so the second earring's broken places, rust
    /// and dents are added to each tool's counts after that tool is reset.
    /// </summary>
    public override void RegisterForRepair(){
        base.RegisterForRepair();

        GameObject canvas = GameObject.Find("Canvas");
        ItemDrag itemDrag = canvas.transform.Find("JewelryMakerMenu/Items/ItemWelder").GetComponent<ItemDrag>();
        secondEarring.transform.Find("Impurities").gameObject.SetActive(true);
        itemDrag.ResetDoneTargets();
        itemDrag.EnableItem();
        foreach (Transform place in secondEarring.transform.Find("Impurities/BrokenPlaces")){
            itemDrag.targetsToBeDone += 1;
            itemDrag.targets.Add(place.GetComponent<Collider2D>());
        }

        itemDrag = canvas.transform.Find("JewelryMakerMenu/Items/ItemCloth").GetComponent<ItemDrag>();
        itemDrag.ResetDoneTargets();
        itemDrag.EnableItem();
        foreach (Transform place in secondEarring.transform.Find("Impurities/Rust")){
            itemDrag.targetsToBeDone += 1;
            itemDrag.targets.Add(place.GetComponent<Collider2D>());
        }

        itemDrag = canvas.transform.Find("JewelryMakerMenu/Items/ItemHammer").GetComponent<ItemDrag>();
        itemDrag.ResetDoneTargets();
        itemDrag.EnableItem();
        foreach (Transform place in secondEarring.transform.Find("Impurities/Dents")){
            itemDrag.targetsToBeDone += 1;
            itemDrag.targets.Add(place.GetComponent<Collider2D>());
        }
    }


    /// <summary>
    /// The color advances 0.05 per step, with a short wait before each step, which takes about
    /// twenty frames. Lerp clamps the amount at 1, so the last step always lands on endColor.
    /// </summary>
    IEnumerator ChangeColor(Image image, Color startColor, Color endColor)
    {
        float changePercent = 0;
        while (changePercent < 1)
        {
             changePercent += 0.05f;
             yield return new WaitForSeconds(0.01f);
            image.color = Color.Lerp(startColor, endColor, changePercent);
        }
    }
}
