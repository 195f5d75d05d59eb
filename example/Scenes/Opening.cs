/*
 * Builds the opening scene: OpeningUIController with an Animator whose state lasts 4, and the
 * logo. A black fade image has its PlayMakerFSM handed to PlayVideoHelper. The opening sound and
 * an FPS display finish the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The opening: its 4 s animation, the movie with its fade machine (Idle -Begin-> FadeOut
        /// -1 s-> Done), the opening sound and the frame-rate cap.
        /// </summary>
        static void BuildOpening()
        {
            OpeningUIController ui = Add<OpeningUIController>("OpeningUI");
            ui.Ani = ui.gameObject.AddComponent<Animator>();
            ui.Ani.StateLength = 4;
            Add<Image>("Logo", ui.gameObject).sprite = Art("opening_logo");

            Image fade = Add<Image>("Fade", ui.gameObject);
            fade.color = Color.black;
            PlayMakerFSM fsm = fade.gameObject.AddComponent<PlayMakerFSM>();
            fsm.StartState = "Idle";
            fsm.AddEvent("Idle", "Begin", "FadeOut");
            fsm.AddState("FadeOut", null, null, 1, "Done");
            // Done deactivates the fade image, so the black cover is gone once Begin arrives and
            // the 1 s FadeOut has passed.
            fsm.AddState("Done", () => fade.gameObject.SetActive(false));

            PlayVideoHelper video = Add<PlayVideoHelper>("Video");
            video.VideoName = "opening.mp4";
            video.DelayTime = 0.5f;
            // The video helper holds the fade machine, which waits in Idle until Begin.
            video.m_FadeOutControl = fsm;

            OpeningSound sound = Add<AudioSource>("OpeningSound").gameObject.AddComponent<OpeningSound>();
            sound._PlayAudio = Sound("opening");
            Add<FPSDisplay>("FPS");
        }
    }
}
