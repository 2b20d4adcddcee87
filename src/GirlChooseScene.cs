/*
 * When the scene starts, plays PrincessIdleBlinking on every princess under Canvas/GirlsHolder.
 */
using UnityEngine;
using UnityEngine.UI;

public class GirlChooseScene : MonoBehaviour
{
    void Start()
    {
        var idleBlinkingAnimation = "PrincessIdleBlinking";
        foreach (Transform girlHolder in GameObject.Find("Canvas").transform.Find("GirlsHolder"))
        {
            // Each direct child of GirlsHolder must have its Animator on its own first child.
            girlHolder.GetChild(0).GetComponent<Animator>().Play(idleBlinkingAnimation);
        }
    }

    void SelectGirl(int girlIndex)
    {
        PlayerPrefs.SetInt("SelecetedGirlIndex", girlIndex);
        PlayerPrefs.Save();
    }
}
