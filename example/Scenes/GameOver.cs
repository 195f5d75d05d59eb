/*
 * Builds the game-over scene: a canvas with distance text and bar, and a camera whose
 * CameraFadeOutAssistance fades that canvas to black. GameOverControlUI gets a model position and
 * a PlayMakerFSM. That machine waits 1 s in Start, counts frame time in Run until ui.Duration,
 * fades for 1 s, then loads Score.
 */
using Quatevia.GamePlay;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The run's end: the distance bar and text, the chosen model, the tap countdown's machine
        /// (Start, Run for the run's Duration, the camera's fade, then Score).
        /// </summary>
        static void BuildGameOver()
        {
            GameObject canvas = Obj("Canvas");
            Label("DistanceText", canvas);
            Add<Image>("DistanceBar", canvas).sprite = Art("ui_distance_bar");

            Camera camera = Add<Camera>("MainCamera");
            camera.tag = "MainCamera";
            CameraFadeOutAssistance fade = camera.gameObject.AddComponent<CameraFadeOutAssistance>();
            fade.m_Canvas = canvas;
            fade.FadeOutColor = Color.black;

            GameOverControlUI ui = Add<GameOverControlUI>("GameOverUI");
            ui.ModelPos = Obj("ModelPos").transform;
            PlayMakerFSM fsm = ui.LevelFsm = ui.gameObject.AddComponent<PlayMakerFSM>();
            // Captured by both of Run's lambdas; entering Run resets it, then each frame adds its
            // delta.
            float time = 0;
            fsm.StartState = "Start";
            fsm.AddState("Start", null, null, 1f, "Run");
            fsm.AddState("Run", () => time = 0, () =>
            {
                time += Time.deltaTime;
                // Duration is read each frame; e.g. 3 at 60 fps finishes on about the 180th frame.
                if (time >= ui.Duration)
                {
                    fsm.SendEvent("Finished");
                }
            });
            fsm.AddEvent("Run", "Finished", "FadeOut");
            fsm.AddState("FadeOut", fade.FadeOutAssistance, null, 1f, "End");
            fsm.AddState("End", () => Application.LoadLevel("Score"));
        }
    }
}
