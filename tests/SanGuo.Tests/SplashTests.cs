/*
 * Loads the Splash level on a freshly reset engine, checks that its texture fades in, and then
 * checks that Level_0 is requested.
 */
using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SplashTests
{
    [Fact]
    public void SplashFadesItsChildInThenAsksForTheLoginLevel()
    {
        EngineHost.Reset();
        PlayerHost.Install();
        List<string> asked = new List<string>();
        // Records each requested level but builds only Splash, so the request for Level_0 is seen
        // without loading it.
        EngineHost.LevelBuilder = name => { asked.Add(name); if (name == "Splash") PlayerHost.BuildLevel(name); };
        Application.LoadLevel("Splash");
        EngineHost.Step(0f);

        UITexture texture = GameObject.Find("SplashScreen/Texture").GetComponent<UITexture>();
        EngineHost.Run(0.75f);
        Assert.InRange(texture.alpha, 0.3f, 0.7f);
        Assert.Equal(new[] { "Splash" }, asked);

        EngineHost.Run(1f);
        Assert.Equal(new[] { "Splash", "Level_0" }, asked);
        Assert.Empty(EngineHost.Exceptions);
    }
}
