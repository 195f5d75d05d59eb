/*
 * Scenario tests of the character picker scene, driven by Play commands. Open starts in Title so
 * the Store exists, sets coin and soul stone balances and an optional owned item, then loads
 * ChoiceCharacter and runs any further commands. The one-line helpers read label text, the button
 * sprite, the price colour, whether an object exists, a spawned character's scale and the ring's
 * rotation. The tests check turning the ring with wrap-around, keeping an owned choice for Menu,
 * buying with either currency, and sending the player to the shop when they are short.
 */
using System.Linq;
using ParticlePlayground;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ChoiceCharacterTests
    {
        /// <summary>
        /// Left steps the ring up one index and Right steps it down one. Turned waits half a second
        /// after a turn before state is read.
        /// </summary>
        const string Left = "send ChoiceUI OnWhirligigBtn true", Right = "send ChoiceUI OnWhirligigBtn false", Turned = "wait 0.5";

        // From Title (where the Store is made) with these balances and owned goods, into the picker.
        static void Open(int coins, int souls, string owned, params string[] commands)
        {
            Play.Start("Title");
            StoreInventory.GiveItem("currency_coin", coins);
            StoreInventory.GiveItem("currency_soulstone", souls);
            if (owned != null) StoreInventory.GiveItem(owned, 1);
            // The short wait after loading lets the scene start before the extra commands are
            // sent.
            Play.Run(new[] { "load ChoiceCharacter", "wait 0.1" }.Concat(commands).ToArray());
        }

        static string Text(string name) => Play.Get<Text>(name).text;
        static string Button() => Play.Get<Image>("ChoiceBtn").sprite.name;
        static Color PriceColor() => Play.Get<Text>("Price").color;
        static bool Shown(string name) => GameObject.Find(name) != null;
        /// <summary>
        /// Finds the spawned clone under the ring centre, named devil00 plus the index, so it only
        /// fits single-digit indices.
        /// </summary>
        static Vector3 Scale(int index) => GameObject.Find("ChoiceWhirlingItemCenter/devil00" + index + "(Clone)").transform.localScale;
        static Quaternion Ring() => GameObject.Find("ChoiceWhirlingItemCenter").transform.localRotation;

        [Fact]
        public void J12_RingTurnsOneSlotEachWayWithWrapPriceAndTraits()
        {
            // Nothing is owned, but the starting slot shows the selected button with no currency
            // icon and no trait panels.
            Open(0, 0, null);
            Assert.Equal("btn_selected", Button());
            Assert.False(Shown("Currency"));
            Assert.False(new[] { "Magnet", "SpeedUp", "Shield", "MoneyBonus", "Revive" }.Any(Shown));

            // Right turns from index 0 to 9, so 0 − 36 wraps to 324°. The Left sent straight after
            // it, before the wait, leaves no trace on the final position.
            Play.Run(Right, Left, Turned);
            Assert.Equal(Quaternion.Euler(0, 324, 0), Ring());
            // The centred character is scaled to 0.15 and its neighbours to 0.11.
            Assert.Equal(0.15f, Scale(9).x);
            Assert.Equal(0.11f, Scale(0).x);
            Assert.Equal("ui_soulstone", Play.Get<Image>("Currency").sprite.name);
            // Character 9 costs 30 soul stones, and the price is red because the balance is 0.
            Assert.Equal(("30", Color.red), (Text("Price"), PriceColor()));
            Assert.Equal("btn_buy", Button());
            // Character 9 has two traits, Revive and MoneyBonus, so only those panels show.
            Assert.Equal(("+1", "+0"), (Text("Revive/TimeValue"), Text("Revive/AppearValue")));
            Assert.Equal("+15", Text("MoneyBonus/AppearValue"));
            Assert.False(Shown("Magnet"));
            Assert.True(Play.Get<PlaygroundParticlesC>("devil009").gameObject.activeSelf);

            // Two Left turns from index 9 wrap through 0 to 1: 324 + 72 = 396, which is 36°.
            Play.Run(Left, Turned, Left, Turned);
            Assert.Equal(Quaternion.Euler(0, 36, 0), Ring());
            Assert.Equal(0.15f, Scale(1).x);
            Assert.Equal(("ui_coin", "100", Color.red), (Play.Get<Image>("Currency").sprite.name, Text("Price"), PriceColor()));
            Assert.Equal(("+3", "+0"), (Text("Magnet/TimeValue"), Text("Magnet/AppearValue")));
            Assert.False(Shown("Revive") || Shown("MoneyBonus"));
        }

        [Fact]
        public void J12_ChoosingAnOwnedCharacterIsKeptAndUsedByMenu()
        {
            // Character 2 is owned, and two Left turns from 0 reach it. An owned character hides
            // the currency icon and offers the choose button.
            Open(0, 0, "devil002", Left, Turned, Left, Turned);
            Assert.False(Shown("Currency"));
            Assert.Equal("btn_choose", Button());
            // Choosing it opens SelectUI and saves index 2 under NowChoiceModle.
            Play.Run("send ChoiceUI SelectOrBuyBtn");
            Assert.True(Shown("SelectUI"));
            Assert.Equal("btn_selected", Button());
            Assert.Equal(2, PlayerPrefs.GetInt("NowChoiceModle"));

            Play.Run("send ChoiceUI OnSelectMessageUIClose", "send ChoiceUI BackToMenuBtn", "wait 0.1");
            Assert.Equal("Menu", Application.loadedLevelName);
            // Menu spawns the saved character under ModelPos, and its particle source is
            // ParticlePos.
            Assert.True(Shown("ModelPos/devil002(Clone)"));
            Assert.Equal(GameObject.Find("ParticlePos").transform, Play.Get<PlaygroundParticlesC>("devil002").sourceTransforms[0].transform);

            Play.Run("send MenuUI ChoiceCharacterBtn", "wait 0.1");
            // Reopening the picker starts at the saved slot: 2 × 36 = 72°.
            Assert.Equal(Quaternion.Euler(0, 72, 0), Ring());
            Assert.Equal(0.15f, Scale(2).x);
            Assert.Equal("btn_selected", Button());
        }

        [Fact]
        public void J13_BuyingWithCoinsOrSoulStonesOwnsItWithAchievementsAndCount()
        {
            // 100 coins and 3 soul stones cover character 1 (100 coins) and character 2 (3 soul
            // stones) exactly.
            Open(100, 3, null);
            // The count starts at 10, so each purchase adds one: 11, then 12. The placeholder
            // achievement appears only after the second purchase.
            PlayerPrefs.SetInt("BoughtCount", 10);
            Play.Run(Left, Turned);
            // The price turns white when the balance covers it.
            Assert.Equal(("100", Color.white, "btn_buy"), (Text("Price"), PriceColor(), Button()));
            Play.Run("send ChoiceUI SelectOrBuyBtn");
            Assert.True(Shown("BuyUI/CheckBuy"));
            // Declining closes BuyUI and charges nothing.
            Play.Run("send ChoiceUI OnBuyOrNotBtn false");
            Assert.False(Shown("BuyUI"));
            Assert.Equal(100, StoreInventory.GetItemBalance("currency_coin"));

            // The 0.4 s wait lets the purchase finish before balances and logs are read.
            Play.Run("send ChoiceUI SelectOrBuyBtn", "send ChoiceUI OnBuyOrNotBtn true", "wait 0.4");
            Assert.Equal((0, 1), (StoreInventory.GetItemBalance("currency_coin"), StoreInventory.GetItemBalance("devil001")));
            Assert.Equal("0", Text("Coins"));
            Assert.True(Shown("BoughtMessage"));
            Assert.False(Shown("BuyUI") || Shown("Currency"));
            Assert.Equal("btn_choose", Button());
            // The trailing space makes the count match the exact log line.
            Assert.Equal(1, Play.Count("[Social] achievement ACHIEVEMENT_ID_CHARACTER_1 "));
            Assert.Equal(11, PlayerPrefs.GetInt("BoughtCount"));
            Assert.False(Play.Logged("ACHIEVEMENT_ID_PLACEHOLDER"));

            // MessageBtn closes the bought message, and one more Left reaches character 2, which
            // is paid for in soul stones.
            Play.Run("send ChoiceUI MessageBtn", Left, Turned, "send ChoiceUI SelectOrBuyBtn", "send ChoiceUI OnBuyOrNotBtn true", "wait 0.4");
            Assert.Equal((0, 1), (StoreInventory.GetItemBalance("currency_soulstone"), StoreInventory.GetItemBalance("devil002")));
            Assert.True(Play.Logged("[Social] achievement ACHIEVEMENT_ID_CHARACTER_2 "));
            Assert.Equal(12, PlayerPrefs.GetInt("BoughtCount"));
            Assert.Equal(1, Play.Count("[Social] achievement ACHIEVEMENT_ID_PLACEHOLDER "));
        }

        [Fact]
        public void J13_TooLittleCurrencyGoesToTheShopAndBackRefreshesThenBackToMenu()
        {
            // 95 coins is 5 short of character 1's 100, so the not-enough panel opens with the
            // coin icon.
            Open(95, 0, null, Left, Turned, "send ChoiceUI SelectOrBuyBtn");
            Assert.True(Shown("BuyUI/NotEnough"));
            Assert.False(Shown("BuyUI/CheckBuy"));
            Assert.Equal("ui_coin", Play.Get<Image>("NotEnoughCurrency").sprite.name);
            Play.Run("send ChoiceUI NotEnoughMessageUICloseBtn");
            Assert.False(Shown("BuyUI"));

            Play.Run("send ChoiceUI SelectOrBuyBtn", "send ChoiceUI GoToShopBtn");
            Assert.False(Shown("BuyUI"));
            Assert.True(Shown("ShopUI"));
            // With the ad reported finished, watching one adds 10 coins: 95 → 105.
            Play.Run("send ShopUI OnSwitchStore true", "ad finished", "send WatchAdsBtn OnWatchAdsBtn", "wait 0.1");
            Assert.Equal(105, StoreInventory.GetItemBalance("currency_coin"));
            // The picker's price label stays red while the shop is open, even though 105 now
            // covers 100.
            Assert.Equal(("105", Color.red), (Text("ShopCoins"), PriceColor()));

            // The first Back only closes the shop and refreshes the price and button. The second
            // Back returns to Menu.
            Play.Run("send ChoiceUI BackToMenuBtn");
            Assert.Equal("ChoiceCharacter", Application.loadedLevelName);
            Assert.False(Shown("ShopUI"));
            Assert.Equal((Color.white, "btn_buy"), (PriceColor(), Button()));

            Play.Run("send ChoiceUI BackToMenuBtn", "wait 0.1");
            Assert.Equal("Menu", Application.loadedLevelName);
        }
    }
}
