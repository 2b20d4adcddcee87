/*
 * Builds and updates a jewelry piece on a UI canvas. SetMainStones replaces the stone in every
 * main-stone slot with a fresh prefab copy, then rebuilds its stickers scaled to the slot's size.
 * The side-stone setters change the sprite on each child of their holder. ChangeBaseColor fades
 * the "JewBase" image over several frames. RegisterForRepair shows the "Impurities" object and
 * gives the welder, cloth and hammer tools one collider target for each child of the matching
 * impurity group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Jewelry : MonoBehaviour
{
    public GameObject mainStonesHolder;
    public GameObject sideStones1Holder;
    public GameObject sideStones2Holder;

    public virtual void SetMainStones(MainStoneStruct mss)
    {
        // Only the first child of each slot is destroyed. Unity's Destroy takes effect at the end
        // of the frame, so the old stone still exists while the new one is added below.
        foreach (Transform mainStone in mainStonesHolder.transform)
            if (mainStone.childCount > 0)
                Destroy(mainStone.GetChild(0).gameObject);

        foreach (Transform mainStone in mainStonesHolder.transform)
        {
            // The slot's own image is hidden so that only the instantiated stone shows.
            mainStone.GetComponent<Image>().enabled = false;
            GameObject msGameObject = Instantiate(mss.mainStonePrefab);
            msGameObject.transform.SetParent(mainStone, false);

            float mssWidth = msGameObject.GetComponent<RectTransform>().rect.width;
            // This is the slot width divided by the prefab width. For example, a 100-wide slot and
            // a 200-wide prefab give 0.5, so a sticker stored at (40, -20) is placed at (20, -10)
            // and drawn at half scale.
            float normalizedScale = mainStone.GetComponent<RectTransform>().rect.width / mssWidth;

            msGameObject.GetComponent<RectTransform>().sizeDelta = mainStone.GetComponent<RectTransform>().sizeDelta;
            msGameObject.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            msGameObject.transform.Find("Color").GetComponent<Image>().color = mss.color;
            msGameObject.transform.Find("Mask/Pattern").GetComponent<Image>().sprite = mss.pattern;
            
            // Here i indexes the parallel lists stickerPositions, stickerDeltaSizes and
            // stickerRotations, so each list needs at least as many entries as stickers.
            int i = 0;
            foreach (Sprite sticker in mss.stickers)
            {
                GameObject stickerGameObject = Instantiate(JewelryMakerManager.Instance.stickerPrefab);
                stickerGameObject.transform.SetParent(msGameObject.transform.Find("Mask/Stickers"), false);

                stickerGameObject.GetComponent<Image>().sprite = sticker;
                Vector3 mgo = mss.stickerPositions[i];
                stickerGameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(mgo.x * normalizedScale, mgo.y * normalizedScale, 0f);
                stickerGameObject.GetComponent<RectTransform>().sizeDelta = mss.stickerDeltaSizes[i];
                stickerGameObject.GetComponent<RectTransform>().localScale = new Vector3(normalizedScale, normalizedScale, 1f);
                stickerGameObject.GetComponent<RectTransform>().rotation = mss.stickerRotations[i];
                stickerGameObject.GetComponent<Sticker>().enabled = false;
                i++;
            }
        }
    }

    public virtual void SetSideStones1(Sprite sprite)
    {
        foreach (Transform ss1 in sideStones1Holder.transform)
        {
            // The tint is reset to white so the new sprite appears in its own colors.
            ss1.GetComponent<Image>().color = Color.white;
            ss1.GetComponent<Image>().sprite = sprite;
        }
    }

    public virtual void SetSideStones2(Sprite sprite)
    {
        foreach (Transform ss2 in sideStones2Holder.transform)
        {
            ss2.GetComponent<Image>().color = Color.white;
            ss2.GetComponent<Image>().sprite = sprite;
        }
    }

    public virtual void ChangeBaseColor(Color color)
    {
        // The image's current color is the start of the fade, so it begins from whatever the base
        // shows now.
        StartCoroutine(ChangeColor(transform.Find("JewBase").GetComponent<Image>(), transform.Find("JewBase").GetComponent<Image>().color, color));
    }

    public virtual void RegisterForRepair()
    {
        GameObject canvas = GameObject.Find("Canvas");

        /* Irregularities */
        transform.Find("Impurities").gameObject.SetActive(true);

        ItemDrag welder = canvas.transform.Find("JewelryMakerMenu/Items/ItemWelder").GetComponent<ItemDrag>();

        // Each tool's targets, count and done state are reset first. Without this, targets from an
        // earlier piece would pile up and the required count would not match this piece's
        // children.
        welder.targets.Clear();
        welder.targetsToBeDone = 0;
        welder.ResetDoneTargets();
        welder.EnableItem();
        foreach (Transform irregularity in transform.Find("Impurities/BrokenPlaces"))
        {
            welder.targetsToBeDone += 1;
            welder.targets.Add(irregularity.GetComponent<Collider2D>());
        }

        /* Rust */
        ItemDrag cloth = canvas.transform.Find("JewelryMakerMenu/Items/ItemCloth").GetComponent<ItemDrag>();

        cloth.targets.Clear();
        cloth.targetsToBeDone = 0;
        cloth.ResetDoneTargets();
        cloth.EnableItem();
        foreach (Transform tartar in transform.Find("Impurities/Rust"))
        {
            cloth.targetsToBeDone += 1;
            cloth.targets.Add(tartar.GetComponent<Collider2D>());
        }

        /* Dents */
        ItemDrag hammer = canvas.transform.Find("JewelryMakerMenu/Items/ItemHammer").GetComponent<ItemDrag>();

        hammer.targets.Clear();
        hammer.targetsToBeDone = 0;
        hammer.ResetDoneTargets();
        hammer.EnableItem();
        foreach (Transform dent in transform.Find("Impurities/Dents"))
        {
            hammer.targetsToBeDone += 1;
            hammer.targets.Add(dent.GetComponent<Collider2D>());

            // Every time this runs, each dent gains another listener. When a dent reports it is
            // done, the hammer's Animator is rebound.
            dent.GetComponent<TargetCondition_FadeOut>().event_TargetDone.AddListener(() => hammer.GetComponent<Animator>().Rebind());
        }
    }

    private IEnumerator ChangeColor(Image image, Color startColor, Color endColor)
    {
        float t = 0f;

        while (t < 1)
        {
            // The value t grows by 0.05 after each wait, so the fade takes about 20 steps. Each
            // wait lasts at least one frame, so the total time depends on the frame rate.
            // Color.Lerp clamps t, so the final step lands on endColor.
            t += 0.05f;
            yield return new WaitForSeconds(0.01f);
            image.color = Color.Lerp(startColor, endColor, t);
        }
    }
}
