/*
 * Drag-to-place goal that uses trigger entry and raises event_TargetDone when TargetCondition is
 * called. Its effect hooks only write to the log.
 */
using UnityEngine;

public class TargetCondition_DragToPlace : TargetConditionBase
{
    void Start()
    {
        // Set in Start, so this overrides any value chosen in the Inspector.
        effectTriggerEnum = EEffectTriggerEnum.OnTriggerEnter;
    }

    public override void TargetCondition()
    {
        event_TargetDone.Invoke();
    }

    public override void TargetEffects_Start()
    {
        Debug.Log("TargetEffects_Start");
    }

    public override void TargetEffects_Stop()
    {
        Debug.Log("TargetEffects_Stop");
    }
}
