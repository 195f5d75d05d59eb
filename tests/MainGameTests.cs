/*
 * Drives the MainGame scene through the host's typed commands and checks a run from the
 * power-tapping countdown through flight, steering, coins, power-ups, hazards, revive and pause,
 * up to the hand-off to GameOver or Menu. Each test starts a scene afresh, either directly or
 * through FromTitle, which sets the character and store goods in Title before MainGame loads. Fly,
 * Meet and Coins are called in that order: Fly gets the player airborne, and Meet or Coins then
 * wait for a spawned item and move it onto the player to force a pickup. Until polls a condition
 * in 0.02-second steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Example;
using ParticlePlayground;
using Quatevia.Config;
using Quatevia.GamePlay;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using UserData;
using Xunit;
using State = Quatevia.GamePlay.Property.State;

namespace Tests
{
    public class MainGameTests
    {
        /// <summary>
        /// Each of these shortcuts looks its object up by name on every read, so after a restart or
        /// reload it returns the new object, not the old one.
        /// </summary>
        static Property P => Play.Get<Property>("Player");
        static MainGameControlUI Ui => Play.Get<MainGameControlUI>("MainGameUIControl");
        static string Text(string name) => Play.Get<Text>(name).text;
        static bool Active(string path) => GameObject.Find(path) != null;
        static GameStatesManager States => Play.Get<GameStatesManager>("GameStates");

        /// <summary>
        /// Checks done before each 0.02-second wait, so a condition that already holds returns at
        /// once; the loop runs seconds × 50 times, e.g. 30 s gives 1500 checks and 9 s gives 450,
        /// and false means time ran out.
        /// </summary>
        static bool Until(Func<bool> done, float seconds = 30)
        {
            for (int i = 0; i < seconds * 50; i++)
            {
                if (done()) return true;
                Play.Run("wait 0.02");
            }
            return false;
        }

        // Starts the run (with taps for power), waits for the flight and steers out of the item lanes.
        static void Fly(int taps = 100)
        {
            Play.Run("send UIEvent StartGameClick");
            for (int i = 0; i < taps; i++) Play.Run("tap");
            // Nine seconds covers the five-second tapping window plus the three-second launch
            // countdown checked in J14.
            Assert.True(Until(() => P.PlayerState == State.Jumpimg, 9));
            // J16 shows that one second of left reaches the -3 edge, so 1.2 s leaves the player
            // pinned on the left side.
            Play.Run("key left 1.2");
        }

        // Flies until the item's group is out, then puts the item on the player.
        static void Meet(string path)
        {
            GameObject item = null;
            // The assignment inside the lambda keeps the found object; GameObject.Find sees only
            // active objects, so this waits until the item's group has been switched on.
            Assert.True(Until(() => (item = GameObject.Find(path)) != null));
            // Moving the item onto the player and waiting one step lets the pickup register before
            // the caller checks its effect.
            item.transform.position = P.transform.position;
            Play.Run("wait 0.02");
        }

        // Puts n coins of the groups that are out on the player at once.
        static GameObject[] Coins(int n)
        {
            GameObject[] coins = null;
            // The query is re-run on each poll and sees only active Heal-type trap events under
            // TrapManager, so Coins(2) waits until at least two such coins are out and takes the
            // first two.
            Assert.True(Until(() => (coins = GameObject.Find("TrapManager").GetComponentsInChildren<TrapEvent>()
                .Where(e => e.TrapType == TrapTypeConfig.Heal).Select(e => e.gameObject).Take(n).ToArray()).Length == n));
            Play.Run("wait 0.02");
            // All n coins are moved in the same frame so they are picked up together.
            foreach (GameObject coin in coins) coin.transform.position = P.transform.position;
            Play.Run("wait 0.02");
            return coins;
        }

        /// <summary>
        /// Reads the private instance field m_MagnetTime by reflection; if the field is renamed,
        /// GetField returns null and the call throws.
        /// </summary>
        static float MagnetTime() => (float)typeof(TrapManager).GetField("m_MagnetTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Play.Get<TrapManager>("TrapManager"));

        /// <summary>
        /// Character and goods are set while Title is loaded and before MainGame loads. Each good
        /// is an item id and an amount separated by one space; a string with no space or with a
        /// non-numeric amount throws.
        /// </summary>
        static void FromTitle(int character, params string[] goods)
        {
            Play.Start("Title");
            PlayerType.Instance.NowChoiceModle = character;
            foreach (string good in goods) StoreInventory.GiveItem(good.Split(' ')[0], int.Parse(good.Split(' ')[1]));
            Play.Run("load MainGame");
        }

        [Fact]
        public void J14_TapsAddPowerForFiveSecondsThenTheLaunchCountdownLeadsToFlight()
        {
            Play.Start("MainGame", "send UIEvent StartGameClick", "tap", "tap", "key a 0.02");
            // Three clicks come from two taps and one key press, so the test holds that a key
            // press counts as a tap.
            Assert.True(Ui.Power == 16 && Play.Count("[Audio] click") == 3 && !Active("UIEvent/TouchEvent"));
            Assert.Equal("5", Text("TimeShower/TimeText"));
            // After the five seconds, a further tap and key press add no power, and the launch
            // countdown shows 3.
            Play.Run("wait 5", "tap", "key a 0.02");
            Assert.Equal(16f, Ui.Power);
            Assert.Equal("3", Text("TimeShower/TimeText"));
            // At 2.8 s into the three-second countdown the player is still Idle; at 3.1 s it has
            // launched.
            Play.Run("wait 2.8");
            Assert.Equal(State.Idle, P.PlayerState);
            Play.Run("wait 0.3");
            Assert.Equal(State.Jumpimg, P.PlayerState);
            Assert.Equal("Fly", States.Fsm.ActiveStateName);
        }

        [Fact]
        public void CountdownStopsAtZeroAndItsTextGoes()
        {
            // 8.2 s is past the 5 s tapping window and the 3 s launch countdown.
            Play.Start("MainGame", "send UIEvent StartGameClick", "wait 8.2");
            MinusUITime clock = Play.Get<MinusUITime>("TimeShower");
            Play.Run("wait 1");
            Assert.True(!clock.StartMinus && clock.SecTime == 0 && !Active("TimeShower/TimeText"));
            // The tick sounds are counted now and again two seconds later, which shows the stopped
            // clock plays no more ticks.
            int ticks = Play.Count("[Audio] countdown");
            Play.Run("wait 2");
            Assert.Equal(ticks, Play.Count("[Audio] countdown"));
        }

        [Fact]
        public void J15_FlightDrainsPowerGrowsDistanceScrollsTilesAndSpawnsGroundUntilTheFall()
        {
            // One 0.02-second step lets the first three background tiles be set before they are
            // read.
            Play.Start("MainGame", "wait 0.02");
            BackgroundManager bg = Play.Get<BackgroundManager>("BackgroundManager");
            SpriteRenderer[] tiles = Enumerable.Range(0, 3).Select(i => Play.Get<SpriteRenderer>("Background" + i)).ToArray();
            string[] last = tiles.Select(t => t.sprite.name).ToArray();
            Assert.Equal(new[] { "bg_ground0", "bg_ground1", "bg_ground2" }, last);
            // The groups are the direct children of GroundManager, taken before flight so their
            // later activations can be tracked.
            GroundGroup[] groups = Play.Get<GroundManager>("GroundManager").transform.Cast<Transform>().Select(t => t.GetComponent<GroundGroup>()).ToArray();
            Play.Run("send UIEvent StartGameClick", "wait 8.1", "send UIEvent OnTouchLeftPanelClick");
            Assert.True(P.PlayerState == State.Jumpimg && Active("Player/Particles/devil000"));

            List<string> shown = new List<string>();
            HashSet<GameObject> spawned = new HashSet<GameObject>(), back = new HashSet<GameObject>();
            float power = Ui.Power, far = 0;
            // Each poll checks that power never rises and distance never falls, records each tile
            // sprite change in order, and notes groups the first time they turn on and any that
            // turn off again. It ends when the player falls, within 10 s.
            Assert.True(Until(() =>
            {
                Assert.True(Ui.Power <= power && Property.TotalDistance >= far);
                (power, far) = (Ui.Power, Property.TotalDistance);
                for (int i = 0; i < 3; i++)
                    if (tiles[i].sprite.name != last[i]) shown.Add(last[i] = tiles[i].sprite.name);
                foreach (GroundGroup g in groups)
                {
                    // HashSet.Add returns false for a group already seen, so the background type
                    // is compared only when a group first turns on.
                    if (g.gameObject.activeSelf && spawned.Add(g.gameObject)) Assert.Equal(bg.GetCurrBGData().BGType, g.GroupType);
                    if (!g.gameObject.activeSelf && spawned.Contains(g.gameObject)) back.Add(g.gameObject);
                }
                return P.PlayerState == State.Falling;
            }, 10));
            Assert.True(Ui.Power <= 0 && far > 300);
            Assert.Equal(Property.TotalDistance.ToString("0"), Text("FarContent"));
            // Only the first four tile changes are fixed: ground3 and ground4, then the two sky
            // tiles.
            Assert.Equal(new[] { "bg_ground3", "bg_ground4", "bg_sky0", "bg_sky1" }, shown.Take(4));
            // Only ground and sky group types spawned, in that first-seen order.
            Assert.Equal(new[] { TerrainConfig.Ground, TerrainConfig.Sky }, spawned.Select(g => g.GetComponent<GroundGroup>().GroupType).Distinct());
            Assert.True(back.Count > 0 && !Active("MainGameUIControl/Clock"));

            // A second after the fall, acceleration is negative, the distance shrinks and the
            // devil000 particle is off.
            far = Property.TotalDistance;
            Play.Run("wait 1");
            Assert.True(P.Acceleration < 0 && Property.TotalDistance < far && !Active("Player/Particles/devil000"));
        }

        [Fact]
        public void J16_SteeringStaysWithinThreeAndTheSidePressedFirstKeepsControl()
        {
            Play.Start("MainGame");
            Fly();
            // The player's last child is the model, and the sign of its localScale.x shows its
            // facing: negative after steering left, positive after steering right.
            Transform model = P.transform.GetChild(P.transform.childCount - 1);
            Play.Run("key left 1");
            // One second of left pins x at exactly -3 and three seconds of right at exactly 3, so
            // steering is clamped to ±3.
            Assert.True(P.transform.position.x == -3 && model.localScale.x < 0);
            Play.Run("key right 3");
            Assert.True(P.transform.position.x == 3 && model.localScale.x > 0);

            // With both panels pressed, left first, left keeps control, and in 0.5 s the player
            // moves from 3 to between 1.3 and 1.5.
            Play.Run("send UIEvent OnTouchLeftPanelClick", "send UIEvent OnTouchRightPanelClick", "wait 0.5");
            Assert.True(P.LeftHorizontal && !P.RightHorizontal);
            float x = P.transform.position.x;
            Assert.InRange(x, 1.3f, 1.5f);
            // Releasing left hands control to the still-held right, which moves the player more
            // than one unit back in 0.5 s.
            Play.Run("send UIEvent OnTouchUpLeftPanel", "wait 0.5");
            Assert.True(P.RightHorizontal && P.transform.position.x > x + 1);
            x = P.transform.position.x;
            // With both panels released, x must not change.
            Play.Run("send UIEvent OnTouchUpRightPanelClick", "wait 0.5");
            Assert.Equal(x, P.transform.position.x);
        }

        [Fact]
        public void J17_ACoinAddsItsValueWithTheMoneyBonusTwoPowerAFreshClockABurstAndItsSound()
        {
            // devil004's 10 % trait plus 40 upgrade levels: 1.5 coins a coin.
            FromTitle(4, "upgrade_coinbonus 40");
            Fly();
            // Two seconds of flight drain the clock below 90 %, so its refill to over 99 % after
            // the pickup can be seen.
            Play.Run("wait 2");
            float power = Ui.Power;
            Assert.True(Play.Get<Image>("Clock").fillAmount < 0.9f);
            GameObject[] coins = Coins(2);
            // Two coins at 1.5 each show 3.
            Assert.Equal("3", Text("CoinContent"));
            // Two coins add about two power each, so about +4, with up to 0.1 allowed for the
            // drain during the pickup steps.
            Assert.InRange(Ui.Power, power + 3.9f, power + 4f);
            Assert.True(Play.Get<Image>("Clock").fillAmount > 0.99f && Play.Get<PlaygroundParticlesC>("CoinParticle").Emitted == 200);
            Assert.Equal(2, Play.Count("[Audio] coin"));
            // Collected coins are switched off.
            Assert.All(coins, c => Assert.False(c.activeSelf));
        }

        [Fact]
        public void J18_PowerUpsWithoutAStoreLastTenTwoAndFiveSecondsAndARandomItemBecomesOneOfThem()
        {
            Play.Start("MainGame");
            Fly();
            GameObject random = null;
            // The RandomItem's group is found first, then one step passes before its type is read.
            Assert.True(Until(() => (random = GameObject.Find("TrapGroupMoving/RandomItem")) != null));
            Play.Run("wait 0.02");
            TrapTypeConfig type = random.GetComponent<TrapEvent>().TrapType;
            string[] sprites = { "ui_magnet", "ui_shose", "ui_protect" };
            // Types 2 to 4 pick a sprite by type minus 2, e.g. type 3 must show ui_shose.
            Assert.InRange((int)type, 2, 4);
            Assert.Equal(sprites[(int)type - 2], random.GetComponent<SpriteRenderer>().sprite.name);

            Meet("TrapGroupHazard/SpeedUp");
            // Speed-up raises acceleration to 84 for two seconds: still 84 at 1.9 s, back to 74
            // with the particle off at 2.1 s.
            Assert.True(P.Acceleration == 84 && Active("Player/SpeedUpParticle"));
            Play.Run("wait 1.9");
            Assert.Equal(84f, P.Acceleration);
            Play.Run("wait 0.2");
            Assert.True(P.Acceleration == 74 && !Active("Player/SpeedUpParticle"));

            Meet("TrapGroupHazard/Shield");
            // Without upgrades the shield lasts five seconds: on at 4.9 s, off at 5.1 s.
            Play.Run("wait 4.9");
            Assert.True(Active("Player/ShieldParticle"));
            Play.Run("wait 0.2");
            Assert.False(Active("Player/ShieldParticle"));

            Meet("TrapGroupCoins/Magnet");
            // Read right after the pickup, the magnet time is 10 s less a step or two.
            Assert.InRange(MagnetTime(), 9.9f, 10f);
            // Coins are pulled over from the middle lanes to the player on the side.
            Assert.True(Until(() => Text("CoinContent") != "0", 9));
        }

        [Fact]
        public void PowerUpTimesComeFromTheUpgradesThroughEachPowerUpsOwnTrait()
        {
            // devil006: magnet x2, shield +2, no speed-up trait; one upgrade level of each.
            FromTitle(6, "upgrade_magnet 1", "upgrade_speedup 1", "upgrade_shield 1");
            Fly();
            Meet("TrapGroupHazard/SpeedUp");
            // The asserted times are 3 s for speed-up, 8 s for the shield and 22 s for the magnet,
            // against 2, 5 and 10 s without upgrades in J18.
            Play.Run("wait 2.9");
            Assert.True(Active("Player/SpeedUpParticle"));
            Play.Run("wait 0.2");
            Assert.False(Active("Player/SpeedUpParticle"));
            Meet("TrapGroupHazard/Shield");
            Play.Run("wait 7.9");
            Assert.True(Active("Player/ShieldParticle"));
            Play.Run("wait 0.2");
            Assert.False(Active("Player/ShieldParticle"));
            Meet("TrapGroupCoins/Magnet");
            Assert.InRange(MagnetTime(), 21.9f, 22f);
        }

        [Fact]
        public void J19_AHazardBreaksAShieldElseDropsPowerToZeroAndTrapGroupsComeMoveAndGoBack()
        {
            FromTitle(0);
            Fly();
            GameObject group = null;
            Assert.True(Until(() => (group = GameObject.Find("TrapGroupMoving")) != null));
            // The moving group arrives near y = 6. Its MovingHazard sweeps x from -1.5 through 0
            // to 1.5 over two seconds while the group sinks below 0, then the group goes to -10 or
            // below and switches off within five seconds.
            Assert.Equal(6f, group.transform.position.y, 0.2f);
            Transform sweep = group.transform.Find("MovingHazard");
            Play.Run("wait 0.04");
            Assert.Equal(-1.5f, sweep.localPosition.x, 0.1f);
            Play.Run("wait 1");
            Assert.True(Math.Abs(sweep.localPosition.x) < 0.1f && group.transform.position.y < 0);
            Play.Run("wait 1");
            Assert.Equal(1.5f, sweep.localPosition.x, 0.01f);
            Assert.True(Until(() => !group.activeSelf, 5) && group.transform.position.y <= -10);

            // With a shield on, a hazard is removed, the hit sound plays and the shield is spent
            // while power stays above zero; the moving hazard that follows finds no shield, drops
            // power to zero and the player falls.
            Meet("TrapGroupHazard/Shield");
            Meet("TrapGroupHazard/Hazard");
            Assert.True(!Active("TrapGroupHazard/Hazard") && !Active("Player/ShieldParticle") && Ui.Power > 0 && Play.Logged("[Audio] hit"));
            Meet("TrapGroupMoving/MovingHazard");
            Assert.True(Ui.Power <= 0 && P.PlayerState == State.Falling);
        }

        [Fact]
        public void J20_TheBestDistanceIsKeptAndASoulStoneRevivesWithPowerAndAShieldThenTheNextFallEndsTheRun()
        {
            FromTitle(0, "currency_soulstone 2", "upgrade_revive 2");
            // The stored best of 40 must be replaced by the run's distance when the player falls.
            PlayerPrefs.SetInt("BestFly", 40);
            // Without taps the power is low, so the fall comes within ten seconds.
            Fly(0);
            Assert.True(Until(() => P.PlayerState == State.Falling, 10));
            int best = (int)Property.TotalDistance;
            Assert.True(best > 40 && best == PlayerPrefs.GetInt("BestFly"));
            // The best is saved once: the distance shrinking after the fall does not lower it.
            Play.Run("wait 1");
            Assert.True(Property.TotalDistance < best && best == PlayerPrefs.GetInt("BestFly"));
            Assert.Equal("2", Text("ReviveUI/SoulStoneContent"));

            // Accepting spends one soul stone, closes the panel and restarts flight with 30 power
            // and a shield of about three seconds.
            Play.Run("send GameStates ReviveOrNotBtn true");
            Assert.Equal(1, StoreInventory.GetItemBalance("currency_soulstone"));
            Assert.True(States.SoulStoneContent.text == "1" && !Active("Canvas/ReviveUI") && P.PlayerState == State.Jumpimg);
            Assert.InRange(Ui.Power, 29.9f, 30f);
            Play.Run("wait 2.9");
            Assert.True(Active("Player/ShieldParticle"));
            Play.Run("wait 0.2");
            Assert.False(Active("Player/ShieldParticle"));

            // The panel is not showing when the second fall reaches Dead, and about a second later
            // GameOver loads.
            Assert.True(Until(() => States.Fsm.ActiveStateName == "Dead", 20) && !Active("Canvas/ReviveUI"));
            Play.Run("wait 1.1");
            Assert.Equal("GameOver", Application.loadedLevelName);
        }

        [Fact]
        public void WithNoSoulStoneTheGemIsOffAndAnAdRevivesOnlyWhenWatchedToTheEnd()
        {
            FromTitle(0);
            Fly(0);
            Assert.True(Until(() => Active("Canvas/ReviveUI"), 10));
            Assert.Equal("0", Text("ReviveUI/SoulStoneContent"));
            Assert.True(Play.Get<Text>("GemBtn/ReviveSoulStoneContent").color == Color.red && !Play.Get<Button>("ReviveUI/GemBtn").enabled);
            // With no stones, the stone revive does nothing. Each ad command sets the outcome of
            // the next WatchAdsRevive only, so after a skipped and a failed ad the player is still
            // falling, and the third ad plays through and revives.
            Play.Run("send GameStates ReviveOrNotBtn true", "ad skipped", "send GameStates WatchAdsRevive", "ad failed", "send GameStates WatchAdsRevive");
            Assert.True(Active("Canvas/ReviveUI") && P.PlayerState == State.Falling);
            Play.Run("send GameStates WatchAdsRevive");
            Assert.True(!Active("Canvas/ReviveUI") && P.PlayerState == State.Jumpimg);
        }

        [Fact]
        public void TheFreeReviveTraitRevivesAtOnce()
        {
            FromTitle(5);
            Fly(0);
            // A positive BestFly marks the fall; 0.1 s later character 5 is flying again with
            // about 20 power and the panel never showed.
            Assert.True(Until(() => PlayerPrefs.GetInt("BestFly") > 0, 10));
            Play.Run("wait 0.1");
            Assert.InRange(Ui.Power, 19.8f, 20f);
            Assert.True(P.PlayerState == State.Jumpimg && States.UseSoulStone && !Active("Canvas/ReviveUI"));
        }

        [Fact]
        public void DecliningTheReviveEndsTheRunWithTheCoinsBanked()
        {
            FromTitle(0, "currency_coin 7");
            Fly();
            Coins(2);
            // One hazard with no shield ends the flight, and the revive panel appears within a
            // second.
            Meet("TrapGroupHazard/Hazard");
            Assert.True(Until(() => Active("Canvas/ReviveUI"), 1));
            Play.Run("send GameStates ReviveOrNotBtn false", "wait 1.1");
            Assert.Equal("GameOver", Application.loadedLevelName);
            // Seven coins held plus two collected are banked as 9 when the revive is declined.
            Assert.Equal(9, StoreInventory.GetItemBalance("currency_coin"));
        }

        [Fact]
        public void J21_PauseStopsTimeAndContinueRestartMenuAndTheCommandsWork()
        {
            FromTitle(0);
            Fly();
            Play.Run("send UIEvent OnPauseClick");
            float far = Property.TotalDistance;
            Play.Run("wait 1");
            // While paused, the time scale is 0 and a second's wait leaves the distance unchanged.
            Assert.True(Time.timeScale == 0 && Active("UIEvent/PausPanel") && far == Property.TotalDistance);
            Play.Run("send UIEvent OnContinueClick", "wait 0.5");
            Assert.True(Time.timeScale == 1 && !Active("UIEvent/PausPanel") && Property.TotalDistance > far);

            Play.Run("send UIEvent OnPauseClick", "send UIEvent OnReStartClick");
            // Restart from the pause menu restores the time scale and resets the distance and the
            // player.
            Assert.True(Time.timeScale == 1 && Property.TotalDistance == 0 && P.PlayerState == State.Idle);
            Fly();
            // The gm PauseGame command toggles pause on and then off; ReLoad puts the state
            // machine back to Start with the distance at zero.
            Assert.True(GameHost.Run("gm PauseGame") == "ran" && Time.timeScale == 0);
            Assert.True(GameHost.Run("gm PauseGame") == "ran" && Time.timeScale == 1);
            Assert.True(GameHost.Run("gm ReLoad") == "ran" && Property.TotalDistance == 0 && States.Fsm.ActiveStateName == "Start");

            Play.Run("send UIEvent OnPauseClick", "send UIEvent OnGoMenuClick");
            // Going to the menu from pause also sets the time scale back to 1.
            Assert.True(Application.loadedLevelName == "Menu" && Time.timeScale == 1);
        }
    }
}
