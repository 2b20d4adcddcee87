/*
 * A repair tool (welder, cloth or hammer) that the player drags over the jewelry. A target whose
 * collider holds the pointer gets its TargetCondition once, and counts when it raises
 * event_TargetDone. When targetsToBeDone targets are done, the tool stops being draggable, shows
 * its Check child and tells JewelryMakerManager that its step is finished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemDrag : MonoBehaviour, IDragHandler
{
    public List<Collider2D> targets;
    public int targetsToBeDone;
    public bool isDraggable = true;

    private int doneTargets;
    private List<Collider2D> reachedTargets = new List<Collider2D>();

    /// <summary>
    /// Counts from zero again; the targets stay, so more can be added after this call.
    /// </summary>
    public void ResetDoneTargets()
    {
        doneTargets = 0;
        reachedTargets.Clear();
    }

    public void EnableItem()
    {
        isDraggable = true;
        transform.Find("Check").gameObject.SetActive(false);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDraggable)
            return;
        Vector3 curPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        curPos.z = 0f;
        transform.position = curPos;
        foreach (Collider2D target in targets.ToArray())
        {
            if (target != null && target.gameObject.activeInHierarchy && !reachedTargets.Contains(target) && target.OverlapPoint(curPos))
            {
                reachedTargets.Add(target);
                TargetConditionBase condition = target.GetComponent<TargetConditionBase>();
                condition.event_TargetDone.AddListener(TargetDone);
                condition.TargetCondition();
            }
        }
    }

    void TargetDone()
    {
        doneTargets++;
        if (doneTargets != targetsToBeDone)
            return;
        isDraggable = false;
        transform.Find("Check").gameObject.SetActive(true);
        switch (gameObject.name)
        {
            case "ItemWelder":
                JewelryMakerManager.Instance.JewelryWelded();
                break;
            case "ItemCloth":
                JewelryMakerManager.Instance.JewelryCleaned();
                break;
            case "ItemHammer":
                JewelryMakerManager.Instance.HammeringDone();
                break;
        }
    }
}
