/*
 * A Blinker on a Text fades its alpha from 1 to 0 over one second, halfway at 0.5 seconds, then
 * back to 1. The assembly attribute runs all tests one at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TitleTests
{
    [Fact]
    public void BlinkerFadesThePromptOutInOneSecondAndBackIn()
    {
        Host.Reset();
        var prompt = new GameObject("Prompt");
        Text text = prompt.AddComponent<Text>();
        prompt.AddComponent<Blinker>();

        Host.Run(0.5f);
        Assert.InRange(text.color.a, 0.45f, 0.55f);
        Host.Run(0.5f);
        Host.Frame();
        Assert.Equal(0f, text.color.a);
        Host.Run(1f);
        Host.Frame();
        Assert.Equal(1f, text.color.a);
    }
}
