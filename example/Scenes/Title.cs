using Quatevia.IAPStore;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The title: its buttons and panels, the title machine (Start -1 s-> Loding, ToEnd -> End,
        /// ToLogin -> Login, which shows the Facebook message and goes on to End, where the animated
        /// Start button is turned on), and the persistent Store and Music objects.
        /// </summary>
        static void BuildTitle()
        {
            Add<MyStore>("Store");
            Add<AudioSource>("Music").gameObject.AddComponent<Music.MusicManager>();

            TitleConrolUI ui = Add<TitleConrolUI>("TitleUI");
            GameObject root = ui.gameObject;
            Add<Image>("Logo", root).sprite = Art("title_logo");
            AnimtorEnable start = Add<AnimtorEnable>("StartBtn", root);
            start.gameObject.AddComponent<Animator>().enabled = false;
            start.gameObject.AddComponent<Button>().enabled = false;
            foreach (string name in new[] { "CreditsBtn", "FacebookBtn", "TwitterBtn", "RateBtn", "ExitBtn" })
            {
                Add<Button>(name, root);
            }
            ui.RestoreBtn = Add<Button>("RestoreBtn", root).gameObject;
            Add<Button>("FBLoginBtn", root).gameObject.AddComponent<FBEnable>();

            ui.FBMessage = Obj("FBMessage", root, false);
            Label("Text", ui.FBMessage, "Log in with Facebook to share your scores");
            Add<Button>("LoginBtn", ui.FBMessage);
            Add<Button>("CloseBtn", ui.FBMessage);
            ui.RestoreMessage = Obj("RestoreMessage", root, false);
            Label("Text", ui.RestoreMessage, "Your purchases have been restored");
            Add<Button>("CloseBtn", ui.RestoreMessage);

            PlayMakerFSM fsm = ui.TitleFsm = Add<PlayMakerFSM>("TitleFsm", root);
            fsm.StartState = "Start";
            fsm.AddState("Start", null, null, 1, "Loding");
            fsm.AddEvent("Loding", "ToEnd", "End");
            fsm.AddEvent("Loding", "ToLogin", "Login");
            fsm.AddState("Login", () => ui.FBMessage.SetActive(true), null, 0, "End");
            fsm.AddState("End", start.EnableThisAnimator);
        }
    }
}
