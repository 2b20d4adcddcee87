/*
 * Repair goal on a broken place, rust or dent: TargetCondition fades the target's Image out over a
 * short coroutine, deactivates it and raises event_TargetDone.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TargetCondition_FadeOut : TargetConditionBase
{
    public override void TargetCondition()
    {
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        Image image = GetComponent<Image>();
        Color color = image.color;
        // Ten steps 0.02 s apart, about 0.2 s in total.
        for (int i = 9; i >= 0; i--)
        {
            yield return new WaitForSeconds(0.02f);
            color.a = i / 10f;
            image.color = color;
        }
        gameObject.SetActive(false);
        event_TargetDone.Invoke();
    }

    public override void TargetEffects_Start()
    {
    }

    public override void TargetEffects_Stop()
    {
    }
}
