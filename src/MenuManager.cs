/*
 * The Canvas's helper for menus, pop-ups and button sounds. Opening a menu activates it and sets its
 * Menu's IsOpen; closing clears IsOpen, and the closing animation deactivates it through
 * Menu.ResetObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public void PlaySound(string soundName)
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlaySound(soundName);
        }
    }

    public void ShowPopUpMenu(GameObject menu)
    {
        menu.SetActive(true);
        menu.GetComponent<Menu>().IsOpen = true;
    }

    public void ClosePopUpMenu(GameObject menu)
    {
        menu.GetComponent<Menu>().IsOpen = false;
    }

    public void ShowMenu(GameObject menu)
    {
        ShowPopUpMenu(menu);
    }

    public void ShowPopUpMessage(string header, string message)
    {
        GameObject popUpMessage = transform.Find("PopUps/PopUpMessage").gameObject;
        popUpMessage.transform.Find("AnimationHolder/Body/HeaderHolder/TextHeader").GetComponent<Text>().text = header;
        popUpMessage.transform.Find("AnimationHolder/Body/ContentHolder/TextBG/TextHeader").GetComponent<Text>().text = message;
        ShowPopUpMenu(popUpMessage);
    }
}
