using UnityEngine;
using Xunit;

/// <summary>One short test a job, through the scenes as the start builds them.</summary>
public class JobTests : PlayTest
{
    [Fact]
    public void J15_TimedRemoval_RemovesTheLandingEffectAfterItsTime()
    {
        Host.Start("Start");
        Host.Run(0.5f);
        var effect = GameObject.Find("LandEffect(Clone)");
        Assert.NotNull(effect);
        Host.Run(0.5f);
        Assert.False(effect);
    }
}
