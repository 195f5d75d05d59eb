/*
 * Tests that a "gm" console command runs when registered, shown by the shield particle it spawns,
 * and is refused and logged when unknown.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ToolTests
    {
        [Fact]
        public void J25_ARegisteredCommandRunsByNameAndAnUnknownOneIsRefused()
        {
            Play.Start("Title", "load MainGame", "wait 0.1");
            Assert.Equal("ran", GameHost.Run("gm Shield"));
            Assert.NotNull(GameObject.Find("Player/ShieldParticle"));

            // The expected log keeps the argument "5", so the whole text after "gm" is reported.
            Assert.Equal("refused", GameHost.Run("gm Teleport 5"));
            Assert.True(Play.Logged("Unknown GM command: Teleport 5"));
        }
    }
}
