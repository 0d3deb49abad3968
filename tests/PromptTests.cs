/*
 * Tests the order in which GUIPrompt messages appear, as reported by PromptShow's counters and by
 * the fixture's text dump of the screen. Centre-screen and top-right prompts queue one at a time,
 * while simple prompts all show at once. Once the run is over, a new prompt no longer appears.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// GUIPrompt and PromptShow: centre-screen and top-right prompts wait their turn, simple ones do not.
public class PromptTests : GameFixture
{
    [Fact]
    public void PromptsOfOneKindShowOneAtATimeInOrderAndNoneAfterGameOver()
    {
        StartTimedRun();
        // Waits until no queued prompt is showing, so the counts below start from zero.
        WaitUntil(() => PromptShow.GetNbPromptCenterScreenShowing() == 0 && PromptShow.GetNbPromptTopRightShowing() == 0, 3f, "no prompt");
        GUIPrompt prompt = GUIPrompt.Instance();
        prompt.PrintMessage("center-1", EGUIPromptPriotity.High, Color.white, EGUIPromptType.CenterScreen);
        prompt.PrintMessage("center-2", EGUIPromptPriotity.High, Color.white, EGUIPromptType.CenterScreen);
        prompt.PrintMessage("right-1", EGUIPromptPriotity.High, Color.white, EGUIPromptType.TopRight);
        prompt.PrintMessage("right-2", EGUIPromptPriotity.High, Color.white, EGUIPromptType.TopRight);
        prompt.PrintMessage("simple-1", EGUIPromptPriotity.High, Color.white, EGUIPromptType.Simple);
        prompt.PrintMessage("simple-2", EGUIPromptPriotity.High, Color.white, EGUIPromptType.Simple);
        // Straight after printing two of each kind, only one centre-screen and one top-right
        // prompt are showing.
        Assert.Equal(1, PromptShow.GetNbPromptCenterScreenShowing());
        Assert.Equal(1, PromptShow.GetNbPromptTopRightShowing());

        // First and last frame each prompt is on screen.
        string[] names = { "center-1", "center-2", "right-1", "right-2", "simple-1", "simple-2" };
        Dictionary<string, int> first = new Dictionary<string, int>();
        Dictionary<string, int> last = new Dictionary<string, int>();
        // Watches 480 frames, eight seconds at 60 frames per second, and notes each name's first
        // and last frame on screen.
        for (int frame = 0; frame < 60 * 8; frame++)
        {
            string screen = Screen();
            foreach (string name in names)
            {
                if (screen.Contains(": " + name))
                {
                    first.TryAdd(name, frame);
                    last[name] = frame;
                }
            }
            PlayerLoop.RunFrame(Commands.FrameTime);
        }
        Assert.Equal(0, first["center-1"]);
        Assert.Equal(0, first["right-1"]);
        Assert.Equal(0, first["simple-1"]);
        Assert.Equal(0, first["simple-2"]);
        // The second prompt of a kind appears one or two frames after the first has gone.
        Assert.InRange(first["center-2"] - last["center-1"], 1, 2);
        Assert.InRange(first["right-2"] - last["right-1"], 1, 2);
        // The second top-right prompt has already gone before the last frame watched.
        Assert.True(last["right-2"] < 60 * 8 - 1);
        Assert.Equal(0, PromptShow.GetNbPromptCenterScreenShowing());

        Mode.GameOver();
        prompt.PrintMessage("after-over", EGUIPromptPriotity.High, Color.white, EGUIPromptType.Simple);
        Frames(2);
        // A prompt printed after GameOver never reaches the screen.
        Assert.DoesNotContain("after-over", Screen());
    }
}
