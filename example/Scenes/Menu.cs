/*
 * Builds the menu scene and wires it into MenuControlUI: a camera, touch particle objects, the
 * character particles, model and particle positions, best-run labels and the menu buttons. The
 * store panel nests an UpgradeControlUI with upgrade and shop tabs. A fire image animated by
 * FireAnime and a RollingItem complete the scene. MenuButton adds a Button with an Image named
 * after its sprite, white unless a colour is given.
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
        /// The menu: bests, the chosen character's model and particle, its buttons, the store
        /// panel (upgrade and shop tabs, balances, one-time bonus goods, the watch-an-ad item),
        /// the touch bursts, the fire and the rolling item.
        /// </summary>
        static void BuildMenu()
        {
            Camera camera = Add<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            Add<PlaygroundParticlesC>("mouse1");
            Add<PlaygroundParticlesC>("mouse2");
            Add<TouchParticle>("TouchParticle");

            ParticleController particles = CharacterParticles();

            MenuControlUI menu = Add<MenuControlUI>("MenuUI");
            GameObject ui = menu.gameObject;
            menu._ParticleController = particles;
            menu.ModelPos = Obj("ModelPos").transform;
            // The model stands at y -1 with the particle point 1.5 below it, at -2.5.
            menu.ModelPos.position = new Vector3(0, -1, 0);
            menu.ParticlePos = Obj("ParticlePos").transform;
            menu.ParticlePos.position = new Vector3(0, -2.5f, 0);
            menu.BestFly = Label("BestFly", ui);
            menu.BestScore = Label("BestScore", ui);
            foreach (string button in new[] { "StartBtn", "ChoiceCharacterBtn", "UpgradeBtn", "RankBtn", "AchiBtn", "BackBtn" })
            {
                MenuButton(button, ui);
            }

            GameObject store = menu.StoreUI = Obj("StoreUI", ui, false);
            UpgradeControlUI upgrade = Add<UpgradeControlUI>("UpgradeUI", store);
            upgrade.Coins = Label("Coins", store, "0");
            upgrade.SoulStones = Label("SoulStones", store, "0");
            upgrade.StoreUIs = new[] { Obj("UpgradeTab", store), Obj("ShopTab", store, false) };
            upgrade.StoreBtnsImage = new[] { "UpgradeTabBtn", "ShopTabBtn", "UpgradeTabIcon", "ShopTabIcon" }
                .Select((name, i) => MenuButton(name, store, i % 2 == 1 ? Color.gray : Color.white)).ToArray();
            Label("UpgradeTitle", upgrade.StoreUIs[0], "Upgrades");
            UpgradeButtons(upgrade.StoreUIs[0]);
            GameObject shop = upgrade.StoreUIs[1];
            // The two bonus goods are buttons inside the shop tab, kept as their GameObjects.
            upgrade.BonusGoods = new[] { "BonusGood0", "BonusGood1" }.Select(name => MenuButton(name, shop).gameObject).ToArray();
            MenuButton("WatchAdsBtn", shop).gameObject.AddComponent<ShopItem>();
            MenuButton("StoreBackBtn", store);

            Image fire = Add<Image>("Fire");
            FireAnime anime = fire.gameObject.AddComponent<FireAnime>();
            anime.Fire = fire;
            // Four frames, fire_0 to fire_3, switched every 0.1.
            anime.AllFire = Enumerable.Range(0, 4).Select(i => Art("fire_" + i)).ToArray();
            anime.ChangeTime = 0.1f;
            // It starts on the first frame, so the image has a sprite before FireAnime changes it.
            fire.sprite = anime.AllFire[0];
            RollingItem rolling = Add<RollingItem>("RollingItem");
            rolling.gameObject.AddComponent<Image>().sprite = Art("ui_coin");
            rolling.MoveSpeed = 90;
        }

        static Image MenuButton(string name, GameObject parent, Color? color = null)
        {
            Image image = Add<Button>(name, parent).gameObject.AddComponent<Image>();
            image.sprite = Art(name);
            // Without a colour the image is white.
            image.color = color ?? Color.white;
            return image;
        }
    }
}
