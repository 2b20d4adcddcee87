/*
 * Fills a loading bar image by 0.01 every 0.025 s, then loads the Splash scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingSplash : MonoBehaviour
{
    public Image bar;
    
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(loadingCoro());
    }

    IEnumerator loadingCoro()
    {
        float fill = 0;

        // About 100 steps take roughly 2.5 seconds; rounding in the float sum may add one more
        // step.
        while (fill < 1)
        {
            yield return new WaitForSeconds(0.025f);
            fill += 0.01f;
            bar.fillAmount = fill;
        }
        SceneManager.LoadScene("Splash");
    }
}
