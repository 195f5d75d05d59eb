/*
 * Checks the opening scene and the title screen: the movie and its skip, Facebook and social
 * sign-in, the page and store links, restoring purchases, and the credits with their music.
 * Several tests load Title again within one test to check what changes on a later visit, since
 * what the first visit saved is still there on reload.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UserData;
using Utility;
using Xunit;

namespace Tests
{
    public class TitleTests
    {
        [Fact]
        public void J01_TitleLoadsAfterTheOpeningAndATapSkipsOnlyOnceTheMovieWasSeen()
        {
            // On a first viewing a tap does not skip: Title loads only after about four seconds
            // (still Opening at 3.9 s, Title at 4.1 s). The movie is then marked as seen, so on
            // the next visit a tap skips at once.
            Play.Start("Opening", "tap", "wait 3.9");
            Assert.Equal("Opening", Application.loadedLevelName);
            Play.Run("wait 0.2");
            Assert.Equal("Title", Application.loadedLevelName);
            Assert.Equal(1, UserDataHelper.Instance.GetIntUserDataByKey(UserDataHelper.SkipOpeningMovie));
            Play.Run("load Opening", "tap");
            Assert.Equal("Title", Application.loadedLevelName);
        }

        [Fact]
        public void J02_TheMoviePlaysAfterItsDelayWithTheFadeAndTheSoundPlaysOnLaterEnables()
        {
            // At 0.4 s the movie has not started though the frame rate is already 30; by 0.6 s it
            // plays with the fade-out state active.
            Play.Start("Opening", "wait 0.4");
            Assert.False(Play.Logged("[Movie]"));
            Assert.Equal(30, Application.targetFrameRate);
            Play.Run("wait 0.2");
            Assert.True(Play.Logged("[Movie] opening.mp4"));
            Assert.Equal("FadeOut", Play.Get<PlayVideoHelper>("Video").m_FadeOutControl.ActiveStateName);

            GameObject sound = GameObject.Find("OpeningSound");
            Assert.False(Play.Logged("[Audio]"));
            // No sound plays when the scene starts; each disable and enable plays it once, so two
            // cycles give two.
            for (int i = 0; i < 2; i++)
            {
                sound.SetActive(false);
                sound.SetActive(true);
            }
            Assert.Equal(2, Play.Count("[Audio] opening"));
        }

        [Fact]
        public void J03_FacebookStartsOnTheFirstVisitAndLodingLeadsToLoginOrEnd()
        {
            // The first visit initialises Facebook, signs in to social and shows the Facebook
            // message; closing it or logging in hides it.
            Play.Start("Title", "wait 1.1");
            TitleConrolUI ui = Play.Get<TitleConrolUI>("TitleUI");
            Assert.True(ui.FBMessage.activeSelf && Play.Logged("[Facebook] initialised") && Play.Logged("[Social] signed in"));
            Play.Run("send TitleUI OnCloseFB");
            Assert.False(ui.FBMessage.activeSelf);

            Play.Run("load Title", "wait 1.1");
            ui = Play.Get<TitleConrolUI>("TitleUI");
            Assert.True(ui.FBMessage.activeSelf);
            Play.Run("send TitleUI OnFBLogin");
            Assert.True(FB.IsLoggedIn && !ui.FBMessage.activeSelf);

            // After Credits the title goes to End, with no message and no login button, and social
            // sign-in is logged only twice across the three visits.
            Play.Run("send TitleUI OnCreditsBtn", "load Title", "wait 1.1");
            ui = Play.Get<TitleConrolUI>("TitleUI");
            Assert.Equal("End", ui.TitleFsm.ActiveStateName);
            Assert.False(ui.FBMessage.activeSelf);
            Assert.Null(GameObject.Find("FBLoginBtn"));
            Assert.Equal(2, Play.Count("[Social] signed in"));
        }

        [Fact]
        public void J04_TitleButtonsOpenTheirPagesAndScenesAndTheStartButtonTurnsOn()
        {
            Play.Start("Title");
            Assert.False(Play.Get<Button>("StartBtn").enabled);
            Play.Run("wait 1.1");
            Assert.True(Play.Get<Button>("StartBtn").enabled && Play.Get<Animator>("StartBtn").enabled);

            // Each button logs its browser page or the quit; after switching to Traditional
            // Chinese, the Facebook button opens a different page.
            Play.Run("send TitleUI OnFaceBookBtn", "send TitleUI OnTwitterBtn", "send TitleUI OnStarClick", "send TitleUI OnExitBtn");
            Application.systemLanguage = SystemLanguage.ChineseTraditional;
            Play.Run("send TitleUI OnFaceBookBtn");
            Assert.Equal(new[] {
                "[Browser] https://www.facebook.com/examplestudio/?fref=ts",
                "[Browser] https://twitter.com/Example_Studio",
                "[Browser] market://details?id=com.example.game",
                "[App] quit",
                "[Browser] https://www.facebook.com/examplestudiocn/?fref=ts" },
                EngineHost.Log.Where(l => l.StartsWith("[Browser]") || l.StartsWith("[App]")));

            Play.Run("send TitleUI OnCreditsBtn");
            Assert.Equal("Credits", Application.loadedLevelName);
            Play.Run("load Title", "send TitleUI OnStartBtn");
            Assert.Equal("Menu", Application.loadedLevelName);
        }

        [Fact]
        public void J05_RestoreIsAskedAndTheButtonStaysHiddenOnLaterVisits()
        {
            // Asking for a restore logs it, hides the button and shows the message; on the next
            // visit the button stays hidden.
            Play.Start("Title", "wait 0.1", "send TitleUI OnReStoreBtn");
            TitleConrolUI ui = Play.Get<TitleConrolUI>("TitleUI");
            Assert.True(Play.Logged("[Store] restore") && ui.RestoreMessage.activeSelf && !ui.RestoreBtn.activeSelf);
            Play.Run("send TitleUI CloseRestoreMassge");
            Assert.False(ui.RestoreMessage.activeSelf);
            Play.Run("load Title", "wait 0.1");
            Assert.Null(GameObject.Find("RestoreBtn"));
        }

        [Fact]
        public void J06_CreditsPlayClipsThroughTheOneMusicManagerAndGoBackToTitle()
        {
            Play.Start("Title", "load Title", "send TitleUI OnCreditsBtn");
            // Title is loaded twice before Credits, yet there is still a single Music object.
            Assert.Single(EngineHost.SceneObjects, g => g.name == "Music");
            Play.Run("send CreditsUI OnPlayAudio hit");
            Assert.Equal(1, Play.Count("[Audio] hit"));
            Play.Run("send CreditsUI OnReturnBtn");
            Assert.Equal("Title", Application.loadedLevelName);
        }
    }
}
