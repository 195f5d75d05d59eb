/*
 * Builds the character picker and wires it into ChociePlayerUI. It sets up the ring centre, ten
 * character prefabs loaded from Resources, coin and soul-stone icons and balances, and one
 * BuffGroupControl per trait. It also adds the choose/buy button with three sprite styles and the
 * select, buy-check, not-enough and bought dialogs. The shop panel carries its own
 * UpgradeControlUI with an upgrade tab and a shop tab. ChoiceCharacterButton is the shared helper:
 * it adds a Button and an Image whose sprite is looked up by the object's name.
 */
using System.Linq;
using ParticlePlayground;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// One trait group is made per name, in this order, so picker.buffGroupControl follows it
        /// index for index.
        /// </summary>
        static readonly string[] ChoiceCharacterTraits = { "Magnet", "SpeedUp", "Shield", "MoneyBonus", "Revive" };

        /// <summary>
        /// The character picker: the ring of models, price, balances, one panel per trait, the
        /// choose/buy button with its dialogs, the shop and the characters' particles.
        /// </summary>
        static void BuildChoiceCharacter()
        {
            // "devil00" plus the index gives devil000 for 0 through devil009 for 9.
            string[] names = Enumerable.Range(0, 10).Select(i => "devil00" + i).ToArray();

            GameObject ring = Obj("ChoiceWhirlingItemCenter");
            ring.transform.position = new Vector3(0, -1, 0);
            ParticleController particles = CharacterParticles();

            GameObject ui = Obj("ChoiceUI");
            ChociePlayerUI picker = ui.AddComponent<ChociePlayerUI>();
            picker._ParticleController = particles;
            picker.ChoiceWhirlingItemCenter = ring;
            // Resources.Load gives null for a path with no prefab, so the array keeps ten entries
            // either way.
            picker.AllModlesPrefab = names.Select(n => Resources.Load<GameObject>("Prefabs/Characters/" + n)).ToArray();
            // Index 0 is coins and 1 is soul stones, in both the icon and the balance arrays.
            picker.CurrencysIcon = new[] { Art("ui_coin"), Art("ui_soulstone") };
            picker.BaseCurrency = new[] { Label("Coins", ui, "0"), Label("SoulStones", ui, "0") };
            picker.Currency = Add<Image>("Currency", ui);
            // The price label is a child of the currency image.
            picker.Price = Label("Price", picker.Currency.gameObject);

            GameObject traits = Obj("Traits", ui);
            picker.buffGroupControl = ChoiceCharacterTraits.Select(t =>
            {
                BuffGroupControl group = Add<BuffGroupControl>(t, traits);
                group.TimeValue = Label("TimeValue", group.gameObject);
                group.AppearValue = Label("AppearValue", group.gameObject);
                return group;
            }).ToArray();

            picker.ChoiceBtn = Add<Button>("ChoiceBtn", ui);
            // The Image sits on the same object as ChoiceBtn; ButtonStyle holds the choose, buy
            // and selected sprites it can take.
            picker.ButtonDisplay = picker.ChoiceBtn.gameObject.AddComponent<Image>();
            picker.ButtonStyle = new[] { Art("btn_choose"), Art("btn_buy"), Art("btn_selected") };
            foreach (string button in new[] { "LeftBtn", "RightBtn", "BackBtn" })
            {
                ChoiceCharacterButton(button, ui);
            }

            picker.SelectUI = Obj("SelectUI", ui, false);
            Label("SelectText", picker.SelectUI, "Character chosen");
            ChoiceCharacterButton("SelectCloseBtn", picker.SelectUI);
            picker.BuyUI = Obj("BuyUI", ui, false);
            GameObject check = Obj("CheckBuy", picker.BuyUI, false);
            Label("CheckBuyText", check, "Buy this character?");
            ChoiceCharacterButton("BuyYesBtn", check);
            ChoiceCharacterButton("BuyNoBtn", check);
            GameObject lack = Obj("NotEnough", picker.BuyUI, false);
            Label("NotEnoughText", lack, "Not enough currency. Go to the shop?");
            picker.NotEnoughCurrencyImage = Add<Image>("NotEnoughCurrency", lack);
            ChoiceCharacterButton("GoToShopBtn", lack);
            ChoiceCharacterButton("NotEnoughCloseBtn", lack);
            // Index 0 is the buy confirmation and 1 the not-enough dialog; both sit under BuyUI.
            picker.CheckBuyMessages = new[] { check, lack };
            picker.BuyMessageUI = Obj("BoughtMessage", ui, false);
            Label("BoughtText", picker.BuyMessageUI, "Character bought!");
            ChoiceCharacterButton("BoughtOkBtn", picker.BuyMessageUI);

            picker.ShopUI = Obj("ShopUI", ui, false);
            UpgradeControlUI shop = picker.ShopUI.AddComponent<UpgradeControlUI>();
            shop.Coins = Label("ShopCoins", picker.ShopUI, "0");
            shop.SoulStones = Label("ShopSoulStones", picker.ShopUI, "0");
            // StoreUIs[0] is the upgrade tab and [1] the shop tab; the shop tab is made with false
            // passed to Obj.
            shop.StoreUIs = new[] { Obj("UpgradeTab", picker.ShopUI), Obj("ShopTab", picker.ShopUI, false) };
            shop.StoreBtnsImage = new[] { "UpgradeTabBtn", "ShopTabBtn", "UpgradeTabIcon", "ShopTabIcon" }
                .Select(n => ChoiceCharacterButton(n, picker.ShopUI)).ToArray();
            // Indices 1 and 3 are the shop tab's button and icon, which start gray while the
            // upgrade tab's stay white.
            shop.StoreBtnsImage[1].color = shop.StoreBtnsImage[3].color = Color.gray;
            // An empty array rather than null: the picker's shop has no bonus goods.
            shop.BonusGoods = new GameObject[0];
            UpgradeButtons(shop.StoreUIs[0]);
            ChoiceCharacterButton("WatchAdsBtn", shop.StoreUIs[1]).gameObject.AddComponent<ShopItem>();
            ChoiceCharacterButton("ShopBackBtn", picker.ShopUI);
        }

        static Image ChoiceCharacterButton(string name, GameObject parent)
        {
            // The Button is added first and the Image on the same object; the image is returned so
            // callers can tint or collect it.
            Image image = Add<Button>(name, parent).gameObject.AddComponent<Image>();
            image.sprite = Art(name);
            return image;
        }
    }
}
