/*
 * Loads HomeScene when the Escape key, which is the Android back button, is pressed while the Map
 * scene is active; other scenes ignore the key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SystemBack : MonoBehaviour
{
    void Update(){
        if (Input.GetKeyDown("escape"))
        {
            if (SceneManager.GetActiveScene().name == "Map")
            {
                SceneManager.LoadScene("HomeScene");
            }
            
        }            
    }
}
