/*
 * Checks the GameOver scene, which counts down the run's distance while taps are collected and
 * then sets the score, and the Score scene, which counts up, cracks the earth and shares a
 * screenshot. The GameOver helper sets the static Property.TotalDistance before Play.Start so that
 * the scene starts with that run, and taps after a 1.1-second wait so they land in the countdown.
 * The best score is replaced only by a higher one, and each score is reported to the social log.
 */
using System.Linq;
using Quatevia.GamePlay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ScoreTests
    {
        // Starts GameOver after a run of that distance, taps during the countdown, then waits.
        static void GameOver(float distance, int taps, float wait)
        {
            Property.TotalDistance = distance;
            Play.Start("GameOver", "wait 1.1");
            Play.Run(Enumerable.Repeat("tap", taps).ToArray());
            Play.Run("wait " + wait);
        }

        static string Text(string name) => Play.Get<Text>(name).text;

        [Fact]
        public void J22_GameOverCountsDownTheDistanceAndScoresTheTaps()
        {
            GameOver(1500, 50, 4);
            GameOverControlUI ui = Play.Get<GameOverControlUI>("GameOverUI");
            Assert.Equal(10f, ui.Duration);
            // About 5.1 s into the ten-second countdown the bar is about half, so the distance
            // shown is 1500 × 0.5 = 750, give or take 75.
            Assert.InRange(GameObject.Find("DistanceBar").transform.localScale.x, 0.45f, 0.55f);
            Text distance = Play.Get<Text>("DistanceText");
            Assert.InRange(float.Parse(distance.text.Replace("Km", "")), 675, 825);
            Assert.Equal(1, GameObject.Find("ModelPos").transform.childCount);
            Play.Run("wait 5");
            Assert.Equal("0Km", distance.text);
            Assert.Null(GameObject.Find("Canvas"));
            // The final score is saved as the best, reported once 1.5 s later, and then Score
            // loads.
            Assert.Equal(24339f, GameOverControlUI.CurrentScore);
            Assert.Equal(24339, PlayerPrefs.GetInt("BestScore"));
            Play.Run("wait 1.5");
            Assert.Equal(1, Play.Count("[Social] score 24339"));
            Assert.Equal("Score", Application.loadedLevelName);
        }

        [Fact]
        public void ShortRunsLastASecondAndALowerScoreKeepsTheBest()
        {
            Property.TotalDistance = 50;
            Play.Start("GameOver", "wait 0.1");
            Assert.Equal(1f, Play.Get<GameOverControlUI>("GameOverUI").Duration);
            // The best of 30000 is set after the scene starts and must survive the lower score of
            // 50.
            PlayerPrefs.SetInt("BestScore", 30000);
            Play.Run("wait 2");
            Assert.Equal(50f, GameOverControlUI.CurrentScore);
            Assert.Equal(30000, PlayerPrefs.GetInt("BestScore"));
            // The trailing space keeps the match from hitting longer scores that begin with 50.
            Assert.True(Play.Logged("[Social] score 50 "));
        }

        [Fact]
        public void J23_ScoreCountsUpAndCracksTheEarthALevelAtATime()
        {
            GameOver(1500, 80, 10);
            Assert.Equal("Score", Application.loadedLevelName);
            Play.Run("wait 1");
            // The distance counts up from 0 and reaches 1500 within 2.5 s.
            Assert.InRange(float.Parse(Text("DistanceText")), 1, 1499);
            Play.Run("wait 1.5");
            Assert.Equal("1500", Text("DistanceText"));
            Image earth = Play.Get<Image>("Earth");
            // Sampling every 0.05 s for ten seconds records each earth sprite once, in the order
            // it appears.
            string[] seen = Enumerable.Range(0, 200).Select(_ => { Play.Run("wait 0.05"); return earth.sprite.name; }).Distinct().ToArray();
            Assert.Equal(Enumerable.Range(0, 7).Select(i => "earth" + i), seen);
            Assert.Equal("38042", Text("ScoreText"));
            Assert.Equal("80", Text("RateText"));
            // 80 taps earn the achievements for 50 and 80 but not the one for 100.
            Assert.True(Play.Logged("[Social] achievement ACHIEVEMENT_ID_50 "));
            Assert.True(Play.Logged("[Social] achievement ACHIEVEMENT_ID_80 "));
            Assert.False(Play.Logged("ACHIEVEMENT_ID_100"));
        }

        [Fact]
        public void MoreThanAHundredTapsStayAtAHundredPercentWithTheSuperBoom()
        {
            GameOver(1500, 150, 10);
            // The rate waits for the score's count-up and the boom.
            Play.Run("wait 3");
            // Three seconds in, the rate panel is still off; later the earth reaches earth8 and
            // the rate is capped at 100 for 150 taps.
            Assert.True(GameObject.Find("RatePanel") == null && !Play.Logged("ACHIEVEMENT_ID_100"));
            Play.Run("wait 5");
            Assert.Equal(8f, GameOverControlUI.BrockenLevel);
            Assert.Equal("earth8", Play.Get<Image>("Earth").sprite.name);
            Assert.Equal("100", Text("RateText"));
            Assert.True(Play.Logged("[Social] achievement ACHIEVEMENT_ID_100 "));
        }

        [Fact]
        public void J24_SharingAsksForThePermissionThenTakesTheScreenAndUploadsOnce()
        {
            // The first share press only logs in with publish_actions; the second opens the ToFBUI
            // prompt, and confirming posts once, disables the button and shows the success panel.
            Play.Start("Score", "send ScoreUI OnTackScreenshot", "wait 1");
            Assert.True(Play.Logged("[Facebook] logged in (publish_actions)"));
            Assert.Null(GameObject.Find("ToFBUI"));
            Play.Run("send ScoreUI OnTackScreenshot", "wait 1");
            Assert.NotNull(GameObject.Find("ToFBUI"));
            Play.Run("send ScoreUI OnSendScreenhot true", "wait 0.1");
            Assert.Equal(1, Play.Count("[Facebook] POST me/photos: upload photo"));
            Assert.False(Play.Get<Button>("ScreenshotBtn").interactable);
            Assert.Null(GameObject.Find("ToFBUI"));
            Assert.NotNull(GameObject.Find("SuccessUI"));
        }
    }
}
