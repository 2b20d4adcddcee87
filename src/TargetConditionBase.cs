/*
 * Base for goals: subclasses set effectTriggerEnum, raise event_TargetDone from TargetCondition,
 * and start or stop effects. countTarget defaults to true.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class TargetConditionBase : MonoBehaviour {

    public EEffectTriggerEnum effectTriggerEnum;
    public UnityEvent event_TargetDone;
    public abstract void TargetCondition();
    public abstract void TargetEffects_Start();
    public abstract void TargetEffects_Stop();

    /// <summary>
    /// 作为统计：是否计入目标列表
    /// </summary>
    public bool countTarget = true;

}
/// <summary>
/// 触发器触发方式的枚举
/// </summary>
public enum EEffectTriggerEnum {
    OnCollisionEnter,
    OnTriggerEnter,
}
