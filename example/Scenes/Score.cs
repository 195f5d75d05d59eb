/*
 * Builds the Score scene's canvas: a ScoreControlUI with its earth sprites, count-up labels,
 * sounds, buttons and share panels, plus four state machines made by ScoreMachine. Each machine
 * waits in Start for Begin, runs its effect state for 0.5 and then moves to End. The boom machine
 * also takes ToSuper from Start, which jumps to SuperBoom; that state shows the last earth sprite
 * and reaches End after 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The results: distance, score and earth-rate count-ups with their machines, the earth
        /// cracking, the share panels and the buttons, all sending to ScoreUI.
        /// </summary>
        static void BuildScore()
        {
            GameObject canvas = Obj("Canvas");
            ScoreControlUI ui = Add<ScoreControlUI>("ScoreUI", canvas);
            // Nine cracking stages, earth0 to earth8. The earth starts whole at index 0 and
            // SuperBoom shows index 8, so the array must hold at least nine.
            ui.BrockenSprite = new Sprite[9];
            for (int i = 0; i < 9; i++)
            {
                ui.BrockenSprite[i] = Art("earth" + i);
            }
            ui.Earth = Add<Image>("Earth", canvas);
            ui.Earth.sprite = ui.BrockenSprite[0];
            ui.ShowDistanceText = Label("DistanceText", canvas, "0");
            ui.ShowScoreText = Label("ScoreText", canvas, "0");
            // The rate label sits under RatePanel, which starts inactive, so the label stays
            // hidden until that panel is turned on.
            ui.ShowEarthRateText = Label("RateText", Obj("RatePanel", canvas, false), "0");
            ui.ScoreFX = Sound("score");
            ui.ScoreEndFX = Sound("score_end");
            ui.ShowScoreRunTime = 2f;

            ui.DistanceFsm = ScoreMachine("DistanceFsm", canvas, "Show");
            ui.ScoreFsm = ScoreMachine("ScoreFsm", canvas, "Show");
            ui.EarthRateFsm = ScoreMachine("EarthRateFsm", canvas, "Show");
            ui.BoomFsm = ScoreMachine("BoomFsm", canvas, "Boom");
            // Only the boom machine gets this extra event, so from Start it can skip the plain
            // Boom state and go straight to SuperBoom.
            ui.BoomFsm.AddEvent("Start", "ToSuper", "SuperBoom");
            ui.BoomFsm.AddState("SuperBoom", () => ui.Earth.sprite = ui.BrockenSprite[8], null, 1f, "End");

            ui.ScreenshotBtn = Add<Button>("ScreenshotBtn", canvas);
            Add<Button>("RestartBtn", canvas);
            Add<Button>("BackBtn", canvas);
            // The share panels start hidden. SendBtn and CancelBtn live inside ToFBUI, and
            // CloseBtn lives inside SuccessUI, so each button shows only with its panel.
            ui.AskUI = Obj("AskUI", canvas, false);
            ui.ToFBUI = Obj("ToFBUI", canvas, false);
            Add<Button>("SendBtn", ui.ToFBUI);
            Add<Button>("CancelBtn", ui.ToFBUI);
            ui.SuccessUI = Obj("SuccessUI", canvas, false);
            Add<Button>("CloseBtn", ui.SuccessUI);
        }

        // Start -Begin-> the effect's state -> End after its animation.
        static PlayMakerFSM ScoreMachine(string name, GameObject parent, string effect)
        {
            PlayMakerFSM fsm = Add<PlayMakerFSM>(name, parent);
            fsm.StartState = "Start";
            fsm.AddState("Start");
            fsm.AddEvent("Start", "Begin", effect);
            // Both Show and Boom fall through to End once their 0.5 runs out, and End has no
            // exits.
            fsm.AddState(effect, null, null, 0.5f, "End");
            fsm.AddState("End");
            return fsm;
        }
    }
}
