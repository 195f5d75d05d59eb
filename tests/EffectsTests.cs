/*
 * Tests visual effects across scenes. In Menu, the fire image steps through its sprites, the
 * rolling item spins a quarter turn per second, and a tap fires both mouse emitters. In GameOver,
 * the camera hides everything and goes black after about two seconds. In MainGame, Grid draws
 * gizmo lines on 32-unit cells only while Enable is true.
 */
using System.Collections.Generic;
using ParticlePlayground;
using Quatevia.GamePlay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class EffectsTests
    {
        [Fact]
        public void J26_FireLoopsItsSpritesTheItemSpinsATapBurstsBothEmittersAndTheCameraFades()
        {
            Play.Start("Title", "load Menu", "wait 0.02");
            Image fire = Play.Get<Image>("Fire");
            // With slot 2 cleared, the recorded cycle shows fire_0 where fire_2 would be.
            fire.GetComponent<FireAnime>().AllFire[2] = null;
            List<string> shown = new List<string>();
            for (int frame = 0; frame < 30; frame++)
            {
                Play.Run("wait 0.02");
                // Records a sprite name only when it differs from the last one recorded, so
                // repeated frames collapse.
                if (shown.Count == 0 || shown[shown.Count - 1] != fire.sprite.name) shown.Add(fire.sprite.name);
            }
            Assert.Equal(new[] { "fire_0", "fire_1", "fire_0", "fire_3", "fire_0", "fire_1" }, shown.GetRange(0, 6));

            Transform item = GameObject.Find("RollingItem").transform;
            item.localRotation = Quaternion.identity;
            Play.Run("wait 1");
            Quaternion quarter = Quaternion.Euler(0, 0, 90);
            // After one second from identity the item has turned 90° about z, compared to three
            // decimals.
            Assert.Equal(quarter.z, item.localRotation.z, 3);
            Assert.Equal(quarter.w, item.localRotation.w, 3);

            Play.Run("tap 100 200");
            Assert.Equal(100, Play.Get<PlaygroundParticlesC>("mouse1").Emitted);
            Assert.Equal(100, Play.Get<PlaygroundParticlesC>("mouse2").Emitted);

            Property.TotalDistance = 100;
            Play.Run("load GameOver", "wait 1.9");
            // At 1.9 s the camera still draws every layer. By 2.2 s the background is black,
            // nothing is drawn and the Canvas is gone.
            Assert.Equal(-1, Camera.main.cullingMask);
            Play.Run("wait 0.3");
            Assert.Equal(Color.black, Camera.main.backgroundColor);
            Assert.Equal(0, Camera.main.cullingMask);
            Assert.Null(GameObject.Find("Canvas"));
        }

        [Fact]
        public void J26_TheGridDrawsLinesOnItsCellsAroundTheCurrentCameraOnlyWhenEnabled()
        {
            Play.Start("MainGame", "send Grid OnDrawGizmos");
            // 125 lines are drawn, each on a multiple of 32, and the first has a y of -800.
            Assert.Equal(50 + 75, Gizmos.Lines.Count);
            Assert.All(Gizmos.Lines, line => Assert.Equal(0, (line.from.y == line.to.y ? line.from.y : line.from.x) % 32));
            Assert.Equal(-800, Gizmos.Lines[0].from.y);
            Gizmos.Lines.Clear();
            Play.Get<Grid>("Grid").Enable = false;
            Play.Run("send Grid OnDrawGizmos");
            Assert.Empty(Gizmos.Lines);
        }
    }
}
