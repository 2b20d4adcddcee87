/*
 * Checks the rich-text string helpers and that a drag-to-place goal raises its done event.
 */
using UnityEngine;
using Xunit;

public class HelperTests : HostTest
{
    [Fact]
    public void RichTextHelpersWrapTheTextInTheirTags()
    {
        Assert.Equal("<color=red>hi</color>", "hi".Colored(Colors.red));
        Assert.Equal("<color=#ff0000>hi</color>", "hi".Colored("#ff0000"));
        // Tags nest in call order, so Italics, the last call, is outermost.
        Assert.Equal("<i><b><size=20>hi</size></b></i>", "hi".Sized(20).Bold().Italics());
    }

    [Fact]
    public void DragToPlaceTriggersOnEnterAndRaisesTargetDone()
    {
        TargetCondition_DragToPlace goal = new GameObject("Goal").AddComponent<TargetCondition_DragToPlace>();
        goal.effectTriggerEnum = EEffectTriggerEnum.OnCollisionEnter;
        int done = 0;
        goal.event_TargetDone.AddListener(() => done++);
        Engine.Frame();
        // One frame is enough for the goal to switch OnCollisionEnter to OnTriggerEnter.
        Assert.Equal(EEffectTriggerEnum.OnTriggerEnter, goal.effectTriggerEnum);
        goal.TargetCondition();
        Assert.Equal(1, done);
    }
}
