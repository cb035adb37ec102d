using Assets.Scripts;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    [Fact]
    public void AwaitableActionMapsEachActionToItsKnotAndBack()
    {
        Assert.Equal("go_to_living_room", AwaitableAction.ActionToString(Action.GoToLivingRoom));
        Assert.Equal("go_to_bed_day_4", AwaitableAction.ActionToString(Action.GoToBedDay4));
        foreach (Action action in System.Enum.GetValues(typeof(Action)))
        {
            Assert.Equal(action, AwaitableAction.StringToAction(AwaitableAction.ActionToString(action)));
        }
        Assert.Equal(Action.None, AwaitableAction.StringToAction("Go_To_Bed"));
    }
}
