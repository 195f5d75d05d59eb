/*
 * Checks the Menu scene: best scores, the chosen character's model and particle, the one-time
 * starter gift, the banner ad, the store panel with its tabs and purchases, social sign-in, and
 * rewarded ads. Each test enters through Title and then loads Menu, so prefs and store items set
 * in Title are in place when Menu starts. ActiveParticles lists which of the ParticleController's
 * particles are switched on, which is how the tests check that the particle follows the chosen
 * character and goes away behind the store.
 */
using System.Linq;
using ParticlePlayground;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        static int Coins => StoreInventory.GetItemBalance("currency_coin");

        static string[] ActiveParticles() =>
            Play.Get<ParticleController>("ParticleController").allParticles.Where(p => p.activeSelf).Select(p => p.name).ToArray();

        [Fact]
        public void J07_MenuShowsBestsModelAndParticleAndGivesTheStarterGiftOnce()
        {
            Play.Start("Title");
            PlayerPrefs.SetInt("BestFly", 1234);
            PlayerPrefs.SetInt("BestScore", 56789);
            // At 0.4 s neither the gift nor the banner has come; by 0.6 s the starter gift of 100
            // coins and 3 soul stones is given and the banner is shown.
            Play.Run("load Menu", "wait 0.4");
            Assert.Equal(0, Coins);
            Assert.False(Play.Logged("[Banner] shown"));
            Play.Run("wait 0.2");
            Assert.Equal((100, 3), (Coins, StoreInventory.GetItemBalance("currency_soulstone")));
            Assert.True(Play.Logged("[Banner] shown"));
            Assert.Equal(("1234", "56789"), (Play.Get<Text>("BestFly").text, Play.Get<Text>("BestScore").text));
            Assert.NotNull(GameObject.Find("ModelPos/devil000(Clone)"));
            Assert.Equal(new[] { "devil000" }, ActiveParticles());
            // devil000's particle is anchored to ParticlePos, while devil009's in the next test is
            // anchored to ModelPos.
            Assert.Same(Play.Get<MenuControlUI>("MenuUI").ParticlePos, Play.Get<PlaygroundParticlesC>("devil000").sourceTransforms[0].transform);

            Play.Run("send MenuUI OnBackBtn");
            Assert.Equal("Title", Application.loadedLevelName);
            // Coming back to Menu does not give the gift again: coins stay at 100.
            Play.Run("load Menu", "wait 1", "send MenuUI ChoiceCharacterBtn");
            Assert.Equal((100, "ChoiceCharacter"), (Coins, Application.loadedLevelName));
            Play.Run("load Menu", "send MenuUI OnStartBtn");
            Assert.Equal("MainGame", Application.loadedLevelName);
        }

        [Fact]
        public void Devil009ParticleFollowsTheModelAndNoBannerShowsWhenNoAdsIsOwned()
        {
            Play.Start("Title");
            // NowChoiceModle is set in prefs before Menu loads, so devil009 is chosen; owning
            // no_ads keeps the banner from showing.
            PlayerPrefs.SetInt("NowChoiceModle", 9);
            StoreInventory.GiveItem("no_ads", 1);
            Play.Run("load Menu", "wait 1");
            Assert.NotNull(GameObject.Find("ModelPos/devil009(Clone)"));
            Assert.Equal(new[] { "devil009" }, ActiveParticles());
            Assert.Same(Play.Get<MenuControlUI>("MenuUI").ModelPos, Play.Get<PlaygroundParticlesC>("devil009").sourceTransforms[0].transform);
            Assert.False(Play.Logged("[Banner] shown"));
        }

        [Fact]
        public void J08_StorePanelTogglesBannerAndParticleShowsBalancesSwitchesTabsAndKeepsAUsedBonusHidden()
        {
            // Opening the store hides the banner and every particle.
            Play.Start("Title", "load Menu", "wait 1", "send MenuUI OnUpgradeUIBtn");
            Assert.True(Play.Logged("[Banner] hidden"));
            Assert.Empty(ActiveParticles());
            Assert.Equal(("100", "3"), (Play.Get<Text>("Coins").text, Play.Get<Text>("SoulStones").text));
            // The first purchase of upgrade_revive spends all 100 coins; the second, with 0 coins,
            // buys nothing.
            Play.Run("send upgrade_revive SendEvent Buy");
            Assert.Equal(("0", 1), (Play.Get<Text>("Coins").text, StoreInventory.GetItemBalance("upgrade_revive")));
            Play.Run("send upgrade_revive SendEvent Buy");
            Assert.Equal(("0", 1), (Play.Get<Text>("Coins").text, StoreInventory.GetItemBalance("upgrade_revive")));
            // OnSwitchStore true shows the shop tab and false the upgrade tab; the active tab's
            // icon turns white and the other gray.
            Play.Run("send UpgradeUI OnSwitchStore true");
            Assert.Null(GameObject.Find("UpgradeTab"));
            Assert.Equal((Color.white, Color.gray), (Play.Get<Image>("ShopTabIcon").color, Play.Get<Image>("UpgradeTabBtn").color));
            Play.Run("send UpgradeUI OnSwitchStore false");
            Assert.Null(GameObject.Find("ShopTab"));
            Assert.Equal((Color.gray, Color.white), (Play.Get<Image>("ShopTabIcon").color, Play.Get<Image>("UpgradeTabBtn").color));

            // After bonus good 0 is disabled, going back closes the store, brings the particle
            // back and shows the banner a second time.
            Play.Run("send UpgradeUI OnSwitchStore true", "send UpgradeUI OnceUseGoodsDisable 0", "send MenuUI OnBackBtn");
            Assert.Null(GameObject.Find("StoreUI"));
            Assert.Equal(new[] { "devil000" }, ActiveParticles());
            Assert.Equal(2, Play.Count("[Banner] shown"));
            Assert.Equal("Menu", Application.loadedLevelName);
            // Index 0 is the one a start-at-1 loop would bring back.
            Play.Run("load Menu", "send MenuUI OnUpgradeUIBtn", "send UpgradeUI OnSwitchStore true");
            // After a reload, the used bonus good 0 stays hidden while good 1 shows.
            Assert.Null(GameObject.Find("BonusGood0"));
            Assert.NotNull(GameObject.Find("BonusGood1"));
        }

        [Fact]
        public void J09_SignsInBeforeTheLeaderboardAndAchievements()
        {
            Play.Start("Title", "load Menu");
            Assert.False(Social.localUser.authenticated);
            // Sign-in is logged once, before both the leaderboard and the achievements.
            Play.Run("send MenuUI OnRankBtn", "send MenuUI OnAchiBtn");
            Assert.Equal(new[] { "[Social] signed in", "[Social] leaderboard", "[Social] achievements" },
                EngineHost.Log.Where(line => line.StartsWith("[Social]")));
        }

        [Fact]
        public void J10_AFinishedAdGivesTenCoinsAndIsRecorded()
        {
            // A finished ad adds 10 coins to the 100 from the gift and logs the analytics event.
            Play.Start("Title", "load Menu", "wait 1", "send MenuUI OnUpgradeUIBtn", "send UpgradeUI OnSwitchStore true", "send WatchAdsBtn OnWatchAdsBtn");
            Assert.Equal(110, Coins);
            Assert.True(Play.Logged("[Analytics] ResourceSource {currency=Coin, amount=10, itemType=WatchAds"));
        }

        [Fact]
        public void ASkippedOrFailedAdGivesNothingIsRecordedAndLetsTheNextAdPlay()
        {
            // Each ad command sets up only the next ad, so the third ad plays through and pays 10.
            Play.Start("Title", "load Menu", "wait 1", "send MenuUI OnUpgradeUIBtn", "send UpgradeUI OnSwitchStore true",
                "ad skipped", "send WatchAdsBtn OnWatchAdsBtn", "ad failed", "send WatchAdsBtn OnWatchAdsBtn");
            Assert.Equal(100, Coins);
            Assert.True(Play.Logged("[Analytics] Skip Ads") && Play.Logged("[Analytics] Watch Ads and does not compelete the vedio"));
            Play.Run("send WatchAdsBtn OnWatchAdsBtn");
            Assert.Equal(110, Coins);
        }
    }
}
