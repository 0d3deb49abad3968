/*
 * Checks the order in which gear_SimpleFSM calls a state's OnStart, OnUpdate and OnEnd. Each
 * state's callbacks append to one shared log and name the neighbouring state they were given, and
 * each test compares the whole log with the expected sequence.
 */
using System.Collections.Generic;
using Gear.AI;
using Xunit;

// gear_SimpleFSM, which the menu and run screens are built on.
public class FsmTests
{
    readonly List<string> m_Log = new List<string>();
    readonly Dictionary<gear_SimpleFSM.State, string> m_Names = new Dictionary<gear_SimpleFSM.State, string>();

    gear_SimpleFSM.State Logged(string name)
    {
        gear_SimpleFSM.State state = new gear_SimpleFSM.State();
        state.OnStart = previous => m_Log.Add(name + " starts after " + Name(previous));
        state.OnUpdate = () => m_Log.Add(name + " updates");
        state.OnEnd = next => m_Log.Add(name + " ends before " + Name(next));
        m_Names[state] = name;
        return state;
    }

    string Name(gear_SimpleFSM.State state)
    {
        // A null neighbour, as at the very first start, is logged as none.
        return state == null ? "none" : m_Names[state];
    }

    [Fact]
    public void ReplaceEndsTheCurrentStateAndStartsTheNextWithEachOther()
    {
        gear_SimpleFSM fsm = new gear_SimpleFSM();
        gear_SimpleFSM.State b = Logged("b");
        fsm.PushState(Logged("a"), true);
        fsm.Update();
        fsm.ReplaceState(b);
        fsm.Update();
        Assert.Equal(new[] { "a starts after none", "a updates", "a ends before b", "b starts after a", "b updates" }, m_Log);
    }

    [Fact]
    public void PushedStateRunsOnTopAndStartsOnlyWhenAsked()
    {
        gear_SimpleFSM fsm = new gear_SimpleFSM();
        fsm.PushState(Logged("a"), true);
        // The expected log has no start for b, which is pushed with false, only b updating while
        // on top, and no end for a when c replaces b.
        fsm.PushState(Logged("b"), false);
        fsm.Update();
        fsm.ReplaceState(Logged("c"));
        fsm.Update();
        Assert.Equal(new[] { "a starts after none", "b updates", "b ends before c", "c starts after b", "c updates" }, m_Log);
    }
}
