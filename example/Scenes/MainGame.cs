/*
 * Builds the run scene and ties its parts together through shared references. Property on the
 * player, MainGameControlUI, MinusUITime, UIEvent and GameStatesManager point at each other, and
 * the one flow machine is held by both GameStatesManager and UIEvent. Four PlayMakerFSMs are
 * assembled with AddState and AddEvent; their lambdas capture locals such as the move timer. The
 * helpers at the end place marker objects at a height and add MovementBehaviour and
 * DestoryBehaviour. They also build trap groups and items, each with a collider and a sprite
 * chosen by trap type.
 */
using GMCommandLine;
using ParticlePlayground;
using Quatevia.Config;
using Quatevia.GamePlay;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The run: the player with its fall machine, the HUD, the countdown, the touch and pause
        /// panels, the revive panel, the game's flow machine (Start, AddPower 5 s, Launch 3 s, Fly,
        /// Revive, Dead), three background tiles, ground groups of each terrain and trap groups of
        /// coins, hazards and power-ups. The player sits at (0, -2) on a 6.4 x 9.6 screen; items
        /// come down three lanes (x -1.5, 0, 1.5), so flying straight meets the middle one.
        /// </summary>
        static void BuildMainGame()
        {
            Camera camera = Add<Camera>("MainCamera");
            camera.tag = "MainCamera";
            // z -10 keeps the camera in front of everything placed at z 0.
            camera.transform.position = new Vector3(0, 0, -10);
            Add<Grid>("Grid");
            Add<PlaygroundParticlesC>("CoinParticle");
            // The objects at y 16 and y -10 are handed to every DestoryBehaviour below as its top
            // and bottom.
            GameObject top = MainGameMarker("TopDestory", 16), bottom = MainGameMarker("BottomDestory", -10);

            // The player: child 0 is the point the magnet pulls to; the model comes after it.
            Property player = Add<Property>("Player");
            GameObject playerObj = player.gameObject;
            playerObj.tag = "Player";
            playerObj.transform.position = new Vector3(0, -2, 0);
            playerObj.AddComponent<CircleCollider2D>();
            Obj("MagnetPoint", playerObj).transform.localPosition = Vector3.zero;
            player.SpeedUpParticle = Obj("SpeedUpParticle", playerObj, false);
            player.ShieldParticle = Obj("ShieldParticle", playerObj, false);
            player.StrikeParticle = Obj("StrikeParticle", playerObj, false);
            player.MagnetParticle = Obj("MagnetParticle", playerObj, false);
            // The characters' emitters: the chosen one's shows in flight.
            player._PlayGroundParent = CharacterEmitters(playerObj, false);
            // The climb's base speed: a revive restarts at 15.
            player.Acceleration = 15;
            player.HorizontalSpeed = 3;
            // The fall slows the climb into a run back of up to 30 a second while the player falls.
            PlayMakerFSM die = player.DieFsm = playerObj.AddComponent<PlayMakerFSM>();
            // The fall machine waits in Idle until a Begin event arrives.
            die.StartState = "Idle";
            die.AddEvent("Idle", "Begin", "Fall");
            die.AddState("Fall", player.OnDieAni, () =>
            {
                // Each frame in Fall: once PlayerState is no longer Falling it returns to Idle;
                // otherwise Acceleration drops by 30 a second, floored at -30. From 15 it reaches
                // 0 after 0.5 s and -30 after 1.5 s.
                if (player.PlayerState != Property.State.Falling) die.SendEvent("Stop");
                else player.Acceleration = System.Math.Max(player.Acceleration - 30 * Time.deltaTime, -30);
            });
            die.AddEvent("Fall", "Stop", "Idle");

            // The HUD.
            GameObject canvas = Obj("Canvas");
            MainGameControlUI ui = Add<MainGameControlUI>("MainGameUIControl", canvas);
            // The player and the HUD reference each other: Property.MainGameUI and ui.player.
            player.MainGameUI = ui;
            ui.player = playerObj;
            ui.PowerUI = Label("PowerUI", ui.gameObject);
            ui.PowerBar = Add<Image>("PowerBar", ui.gameObject);
            ui.PowerBar.sprite = Art("ui_power_bar");
            ui.Clock = Add<Image>("Clock", ui.gameObject);
            ui.Clock.sprite = Art("ui_clock");
            ui.CoinContent = Label("CoinContent", ui.gameObject, "0");
            ui.FarContent = Label("FarContent", ui.gameObject, "0");
            ui.OneShotAudio = Add<AudioOneShotClick>("OneShotAudio", ui.gameObject);
            ui.OneShotAudio.ClickClip = Sound("click");

            // The countdown and its text machine: the text shows while the clock runs.
            MinusUITime minus = Add<MinusUITime>("TimeShower", canvas);
            minus.Audio = minus.gameObject.AddComponent<AudioSource>();
            minus.Audio.clip = Sound("countdown");
            Text timeText = Label("TimeText", minus.gameObject);
            // Hidden at first; the Start state hides it again each time a count ends.
            timeText.gameObject.SetActive(false);
            PlayMakerFSM textFsm = minus.TextFsm = minus.gameObject.AddComponent<PlayMakerFSM>();
            textFsm.StartState = "Start";
            textFsm.AddState("Start", () => timeText.gameObject.SetActive(false));
            textFsm.AddEvent("Start", "Begin", "Count");
            // Count shows the text and copies StrSceTime into it every frame, going back to Start
            // once StartMinus turns false.
            textFsm.AddState("Count", () => timeText.gameObject.SetActive(true), () =>
            {
                timeText.text = minus.StrSceTime;
                // Checked after the copy, so the last value is written before the text is hidden.
                if (!minus.StartMinus) textFsm.SendEvent("Finished");
            });
            textFsm.AddEvent("Count", "Finished", "Start");

            // Touch, start and pause panels.
            UIEvent events = Add<UIEvent>("UIEvent", canvas);
            events.TouchEvent = Obj("TouchEvent", events.gameObject);
            Label("Text", events.TouchEvent, "Tap to start");
            Add<Button>("LeftPanel", events.gameObject);
            Add<Button>("RightPanel", events.gameObject);
            Add<Button>("PauseBtn", events.gameObject).gameObject.AddComponent<Image>().sprite = Art("ui_pause");
            // The pause panel holds its label and the continue, restart and menu buttons.
            events.PausPanel = Obj("PausPanel", events.gameObject, false);
            Label("Text", events.PausPanel, "Paused");
            foreach (string name in new[] { "ContinueBtn", "RestartBtn", "MenuBtn" }) Add<Button>(name, events.PausPanel);

            // The flow and the revive panel.
            GameStatesManager states = Add<GameStatesManager>("GameStates");
            states.TimeShower = minus;
            states.ReviveUI = Obj("ReviveUI", canvas, false);
            Label("Text", states.ReviveUI, "Revive?");
            states.SoulStoneContent = Label("SoulStoneContent", states.ReviveUI);
            GameObject gem = Add<Button>("GemBtn", states.ReviveUI).gameObject;
            // The revive cost label, "1", sits inside the gem button.
            states.ReviveSoulStoneContent = Label("ReviveSoulStoneContent", gem, "1");
            Add<Button>("AdBtn", states.ReviveUI);
            Add<Button>("NoBtn", states.ReviveUI);
            // One machine is stored in both states.Fsm and events.GameStatesFsm, so UIEvent and
            // GameStatesManager work on the same flow.
            PlayMakerFSM fsm = states.Fsm = events.GameStatesFsm = states.gameObject.AddComponent<PlayMakerFSM>();
            fsm.StartState = "Start";
            fsm.AddEvent("Start", "Begin", "AddPower");
            fsm.AddState("AddPower", states.StartAddPower, null, 5, "Launch");
            fsm.AddState("Launch", states.StartLaunch, null, 3, "Fly");
            // Speeds up each frame while under the cap, so a speed-up above it holds for its time.
            fsm.AddState("Fly", () => { states.Began(); ui.OnStartGame(); player.EnableParticle(true); }, () =>
            {
                if (player.Acceleration < player.MaxAcceleration) player.PlusAcceleration();
            });
            // Fly has two ways out: ToDie offers a revive, RealDie goes straight to Dead.
            fsm.AddEvent("Fly", "ToDie", "Revive");
            fsm.AddEvent("Fly", "RealDie", "Dead");
            fsm.AddState("Revive", () => { player.EnableParticle(false); states.ShowReviveUI(); });
            fsm.AddEvent("Revive", "Continue", "Choice");
            // Choice decides as soon as it is entered: UseSoulStone true leads to Revived, false
            // to Dead.
            fsm.AddState("Choice", () => fsm.SendEvent(states.UseSoulStone ? "Yes" : "No"));
            fsm.AddEvent("Choice", "Yes", "Revived");
            fsm.AddEvent("Choice", "No", "Dead");
            // After the player's revive and the HUD's power refill, a zero time sends the machine
            // straight back into Fly.
            fsm.AddState("Revived", () => { player.OnRevive(); ui.ReviveGetPower(); }, null, 0, "Fly");
            // Particles off and coins saved, then after 1 the GameOver state loads the GameOver
            // level.
            fsm.AddState("Dead", () => { player.EnableParticle(false); ui.OnDeadToSaveCoin(); }, null, 1, "GameOver");
            fsm.AddState("GameOver", () => Application.LoadLevel(LevelName.GameOver));

            // The background: three tiles that wrap above (rising) or below (falling) each other.
            BackgroundManager bg = Add<BackgroundManager>("BackgroundManager");
            string[] sprites = { "bg_ground0", "bg_ground1", "bg_ground2", "bg_ground3", "bg_ground4", "bg_sky0", "bg_sky1", "bg_sky2", "bg_space0", "bg_space1" };
            bg.BackgroundDatas = new BackgroundData[sprites.Length];
            for (int i = 0; i < sprites.Length; i++)
            {
                bg.BackgroundDatas[i] = new BackgroundData
                {
                    BGType = i < 5 ? TerrainConfig.Ground : i < 8 ? TerrainConfig.Sky : TerrainConfig.Space,
                    BackgroundSprite = new Sprite(sprites[i], 6.4f, 9.6f),
                    Next = i == sprites.Length - 1 ? 8 : -1,
                };
            }
            // The end tag sits one tile height (9.6) below the origin, the falling end tag two
            // heights (19.2) above.
            Transform endTag = MainGameMarker("BgEndTag", -9.6f).transform, fallingEndTag = MainGameMarker("BgFallingEndTag", 19.2f).transform;
            TransformBehaviour[] tiles = new TransformBehaviour[3];
            for (int i = 0; i < 3; i++)
            {
                tiles[i] = Add<TransformBehaviour>("Background" + i, bg.gameObject);
                tiles[i].tag = "Background";
                // Tiles stacked at y 0, 9.6 and 19.2 cover three screens with no gap.
                tiles[i].transform.position = new Vector3(0, 9.6f * i, 0);
                tiles[i].EndTag = endTag;
                tiles[i].FallingEndTag = fallingEndTag;
                tiles[i].FinishDistance = 0.5f;
                // The tiles get AutoRun false, unlike the pad and the ground and trap groups,
                // which get true.
                MainGameMover(tiles[i].gameObject, false);
            }
            for (int i = 0; i < 3; i++)
            {
                // A cycle in each direction: tile 0 follows 2, 1 follows 0 and 2 follows 1 when
                // rising; when falling, 0 follows 1, 1 follows 2 and 2 follows 0.
                tiles[i].FollowObj = tiles[(i + 2) % 3].gameObject;
                tiles[i].FallingFollowObj = tiles[(i + 1) % 3].gameObject;
            }

            // The launch pad scrolls away and goes; ground groups of each terrain come after it.
            GameObject pad = Add<SpriteRenderer>("LaunchPad").gameObject;
            pad.GetComponent<SpriteRenderer>().sprite = Art("launch_pad");
            // At y -3.5 the pad sits below the player at -2.
            pad.transform.position = new Vector3(0, -3.5f, 0);
            MainGameMover(pad, true);
            MainGameEnds(pad, top, bottom);
            GroundManager ground = Add<GroundManager>("GroundManager");
            // Ground groups start from the marker at y 6, with Duration 1.
            ground.StartPos = MainGameMarker("GroundStartPos", 6);
            ground.Duration = 1;
            string[][] scenery = { new[] { "Tree", "House" }, new[] { "Cloud", "Bird" }, new[] { "Star", "Planet" } };
            for (int t = 0; t < 3; t++)
            {
                for (int n = 1; n <= 2; n++)
                {
                    // t runs 0 to 2, cast to TerrainConfig, with scenery[t] giving its two
                    // sprites; n makes two groups per terrain, six in all.
                    GroundGroup group = Add<GroundGroup>("GroundGroup" + (TerrainConfig)t + n, ground.gameObject, false);
                    group.GroupType = (TerrainConfig)t;
                    MainGameMover(group.gameObject, true);
                    MainGameEnds(group.gameObject, top, bottom);
                    for (int k = 0; k < 2; k++)
                    {
                        SpriteRenderer s = Add<SpriteRenderer>(scenery[t][k], group.gameObject);
                        s.sprite = Art("scene_" + scenery[t][k].ToLower());
                        // x = (2k - 1) * 2.5, negated for n = 2. With n = 1 the first sprite is at
                        // (-2.5, 0) and the second at (2.5, 2); n = 2 mirrors them, so a terrain's
                        // two groups are left-right opposites.
                        s.transform.localPosition = new Vector3((k * 2 - 1) * 2.5f * (n == 1 ? 1 : -1), k * 2, 0);
                    }
                }
            }

            // Trap groups: a line of coins with a magnet, a shield before a hazard with a speed-up,
            // and a random item before a hazard that sweeps across the lanes.
            TrapManager traps = Add<TrapManager>("TrapManager");
            // Trap groups start from their own marker, also at y 6, with Duration 3.
            traps.StartPos = MainGameMarker("TrapStartPos", 6);
            traps.Duration = 3;
            traps.ItemSprites = new[] { Art("ui_magnet"), Art("ui_shose"), Art("ui_protect") };
            GameObject coins = MainGameGroup("TrapGroupCoins", traps, top, bottom);
            // Five coins in the middle lane at y 0 to 4, which MainGameItem lifts to 0.5 to 4.5.
            for (int i = 0; i < 5; i++) MainGameItem("Coin", coins, TrapTypeConfig.Heal, 0, i);
            MainGameItem("Magnet", coins, TrapTypeConfig.Magnet, -1.5f, 2);
            GameObject hazard = MainGameGroup("TrapGroupHazard", traps, top, bottom);
            for (int i = 0; i < 3; i++) MainGameItem("Coin", hazard, TrapTypeConfig.Heal, -1.5f, i);
            MainGameItem("Shield", hazard, TrapTypeConfig.Shield, 0, 0);
            MainGameItem("Hazard", hazard, TrapTypeConfig.Die, 0, 2);
            MainGameItem("SpeedUp", hazard, TrapTypeConfig.SpeedUp, 1.5f, 1);
            GameObject moving = MainGameGroup("TrapGroupMoving", traps, top, bottom);
            for (int i = 0; i < 3; i++) MainGameItem("Coin", moving, TrapTypeConfig.Heal, 1.5f, i);
            // Built as a magnet item, then given the ui_random sprite and a RandomAction.
            TrapEvent random = MainGameItem("RandomItem", moving, TrapTypeConfig.Magnet, 0, 0);
            random.GetComponent<SpriteRenderer>().sprite = Art("ui_random");
            random.gameObject.AddComponent<RandomAction>();
            // It starts at (-1.5, 3.5), since y 3 is lifted by 0.5, and PathEnd is at (1.5, 3.5),
            // so it sweeps from the left lane to the right at one height.
            PathAction path = MainGameItem("MovingHazard", moving, TrapTypeConfig.Die, -1.5f, 3).gameObject.AddComponent<PathAction>();
            path.PathTime = 2;
            path.EndTag = Obj("PathEnd", moving);
            path.EndTag.transform.localPosition = new Vector3(1.5f, 3.5f, 0);
            PlayMakerFSM move = path.GetComponent<PlayMakerFSM>();
            float time = 0;
            move.StartState = "Idle";
            // Begin leads into Move from Idle, Move and Done, so a sweep can start again at any
            // time, even mid-move.
            foreach (string state in new[] { "Idle", "Move", "Done" }) move.AddEvent(state, "Begin", "Move");
            move.AddState("Move", () => time = 0, () =>
            {
                HutongGames.PlayMaker.FsmVariables v = move.FsmVariables;
                // The start, end and duration are read every frame from the machine's variables
                // Start, End and Time.
                Vector3 from = v.GetFsmVector3("Start").Value, to = v.GetFsmGameObject("End").Value.transform.localPosition;
                time += Time.deltaTime;
                // k is the elapsed fraction clamped to 1: with Time 2, after 1 s k = 0.5 and the
                // hazard is halfway; from 2 s on it sits at End and Finished is sent.
                float k = Mathf.Min(time / v.GetFsmFloat("Time").Value, 1);
                path.transform.localPosition = from + (to - from) * k;
                if (k >= 1) move.SendEvent("Finished");
            });
            move.AddEvent("Move", "Finished", "Done");

            // The player's TrapBehaviour is given the trap manager and the game states.
            TrapBehaviour trapBehaviour = playerObj.AddComponent<TrapBehaviour>();
            trapBehaviour.TrapManagerObj = traps.gameObject;
            trapBehaviour.gameState = states;
        }

        static GameObject MainGameMarker(string name, float y)
        {
            GameObject marker = Obj(name);
            marker.transform.position = new Vector3(0, y, 0);
            return marker;
        }

        // Moves with the player's displacement, a tenth as fast as the distance grows.
        static void MainGameMover(GameObject obj, bool autoRun)
        {
            MovementBehaviour mover = obj.AddComponent<MovementBehaviour>();
            mover.AutoRun = autoRun;
            mover.SpeedRate = 0.1f;
        }

        static void MainGameEnds(GameObject obj, GameObject top, GameObject bottom)
        {
            DestoryBehaviour ends = obj.AddComponent<DestoryBehaviour>();
            ends.TopDestoryObj = top;
            ends.BottomDestoryObj = bottom;
        }

        static GameObject MainGameGroup(string name, TrapManager traps, GameObject top, GameObject bottom)
        {
            // Every trap group lives under the trap manager, scrolls with AutoRun on and shares
            // the same top and bottom markers.
            GameObject group = Add<TrapGroup>(name, traps.gameObject, false).gameObject;
            MainGameMover(group, true);
            MainGameEnds(group, top, bottom);
            return group;
        }

        static TrapEvent MainGameItem(string name, GameObject group, TrapTypeConfig type, float x, float y)
        {
            TrapEvent item = Add<TrapEvent>(name, group);
            item.TrapType = type;
            // The 0.5 lift means an item at y 0 sits at 0.5 in its group.
            item.transform.localPosition = new Vector3(x, y + 0.5f, 0);
            item.gameObject.AddComponent<CircleCollider2D>();
            // Heal shows a coin, Die a thorn, Magnet a magnet, SpeedUp a shoe; any other type,
            // such as Shield, shows ui_protect.
            item.gameObject.AddComponent<SpriteRenderer>().sprite = Art(type == TrapTypeConfig.Heal ? "ui_coin" : type == TrapTypeConfig.Die ? "ui_thorn"
                : type == TrapTypeConfig.Magnet ? "ui_magnet" : type == TrapTypeConfig.SpeedUp ? "ui_shose" : "ui_protect");
            // Only coins get an AudioSource, with the coin clip.
            if (type == TrapTypeConfig.Heal) item.gameObject.AddComponent<AudioSource>().clip = Sound("coin");
            return item;
        }
    }
}
