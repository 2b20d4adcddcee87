/*
 * Sets up one princess figure under the scene's Canvas and turns a click on it into choosing that
 * girl. On start it gives the figure its character's default hair, eye shadow, eyelashes and blush
 * from a shared GirlsData asset, and the dress sprite held on this component. A click saves
 * girlIndex as the selected girl in PlayerPrefs and deletes stored jewelry, make-up and dress-up
 * choices. It then plays sounds and a particle effect and starts a coroutine that shows a
 * transition overlay and loads the Map scene. Every lookup is built from girlIndex, so an object
 * named "Canvas" must contain GirlsHolder/Princess{girlIndex} with the fixed child path used
 * below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GirlChooseOnClick : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Used both as the index into girlsData.characters and as the suffix of the hierarchy name.
    /// For example, 2 reads characters[2] and edits GirlsHolder/Princess2. It is also the value
    /// stored under "SelectedGirl" on click.
    /// </summary>
    public int girlIndex;
    /// <summary>
    /// Assigned to the Body/Dress image in LoadGirl; the character's defaultDress is not used here.
    /// </summary>
    public Sprite girlDress;
    public GirlsData girlsData;
    /// <summary>
    /// Name handed to MenuManager.PlaySound when this figure is clicked.
    /// </summary>
    public string soundToPlay;

    public void Start()
    {
        LoadGirl();
    }

    public void LoadGirl()
    {
        // GameObject.Find only returns an active object with this exact name; the chained
        // transform lookups below depend on it being found.
        var canvas = GameObject.Find("Canvas");

        // Hair is replaced only when a default sprite is assigned; otherwise HairFront keeps the
        // sprite it already has.
        if(girlsData.characters[girlIndex].defaultHair != null)
            canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/HairFront").GetComponent<Image>().sprite = girlsData.characters[girlIndex].defaultHair;

        var eyeShadowColor = girlsData.characters[girlIndex].defaultEyeShadow;
        // Both eye shadow objects are switched on and then tinted with the character's default
        // colour. This happens for every character, since a Color field cannot be null.
        canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeShadow").gameObject.SetActive(true);
        canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeShadow").gameObject.SetActive(true);
        canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeShadow").GetComponent<Image>().color = girlsData.characters[girlIndex].defaultEyeShadow;
        canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeShadow").GetComponent<Image>().color = girlsData.characters[girlIndex].defaultEyeShadow;

        // With no default eyelash, both lash slots keep their current active state and sprites.
        if (girlsData.characters[girlIndex].defaultEyeLash != null)
        {
            // Each eye has two lash slots: EyeLash for NORMAL and EyeLash2 for any other type. The
            // branch shows one slot on both eyes, hides the other, and puts the sprite only into
            // the shown slot.
            if (girlsData.characters[girlIndex].defaultEyeLash.type == EyeLashType.NORMAL)
            {
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash").gameObject.SetActive(true);
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash").gameObject.SetActive(true);
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash2").gameObject.SetActive(false);
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash2").gameObject.SetActive(false);
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash").GetComponent<Image>().sprite = girlsData.characters[girlIndex].defaultEyeLash.sprite;
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash").GetComponent<Image>().sprite = girlsData.characters[girlIndex].defaultEyeLash.sprite;

            }
            else
            {
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash").gameObject.SetActive(false);
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash").gameObject.SetActive(false);
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash2").gameObject.SetActive(true);
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash2").gameObject.SetActive(true);
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderLeft/EyeOpenLeft/EyeLashesAndLiner/EyeLash2").GetComponent<Image>().sprite = girlsData.characters[girlIndex].defaultEyeLash.sprite;
                canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/EyesHolder/EyeHolderRight/EyeOpenRight/EyeLashesAndLiner/EyeLash2").GetComponent<Image>().sprite = girlsData.characters[girlIndex].defaultEyeLash.sprite;

            }
        }
        var blushColor = girlsData.characters[girlIndex].defaultBlush;
        // Blush is always enabled and tinted, the same way as the eye shadow.
        canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/Blush").gameObject.SetActive(true);
        canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Neck/Head/Blush").GetComponent<Image>().color = girlsData.characters[girlIndex].defaultBlush;
        // The dress comes from this component's girlDress, so each figure can show a dress set in
        // the scene.
        canvas.transform.Find("GirlsHolder/Princess" + girlIndex.ToString() + "/AnimationHolder/Legs/Body/Dress").GetComponent<Image>().sprite = girlDress;
    }

    /// <summary>
    /// The selection is saved before the three delete helpers clear stored jewelry, make-up and
    /// dress-up keys. The "Particle" child must exist under this object and carry a ParticleSystem.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        GameObject.Find("Canvas").GetComponent<MenuManager>().PlaySound(soundToPlay);
        // GirlsData.LoadDataFromPrefs reads this key back into selectedGirlIndex; Save writes it
        // to storage at once.
        PlayerPrefs.SetInt("SelectedGirl", girlIndex);
        PlayerPrefs.Save();
        JewelryData.DeleteSelectedJewelryItemsFromPrefs();
        MakeUpData.DeleteChosenMakeUpFromPrefs();
        GirlsData.DeleteChosenDressUpItemsDataFromPrefs();
        // Play(false) starts only this particle system, not any child systems.
        transform.Find("Particle").GetComponent<ParticleSystem>().Play(false);
        // The MenuManager sound above plays unconditionally, while this click sound plays only if
        // a SoundManager instance exists.
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.buttonClick.Play();
        }
        // The coroutine runs on this MonoBehaviour, so deactivating this object before it finishes
        // stops it, and Map is then not loaded.
        StartCoroutine(Transition());
    }


    /// <summary>
    /// Waits 0.4 s, enables the Canvas child "Transition", waits 0.8 s more, then loads Map. Map
    /// therefore loads about 1.2 s after the click. WaitForSeconds counts scaled time, so with
    /// Time.timeScale at 0 the load never happens.
    /// </summary>
    public IEnumerator Transition()
    {
        yield return new WaitForSeconds(0.4f);
        var transition = GameObject.Find("Canvas").transform.Find("Transition").gameObject;
        transition.SetActive(true);
        yield return new WaitForSeconds(0.8f);
        SceneManager.LoadScene("Map");
    }
}
