using System.Reflection;
using ParticlePlayground;
using Quatevia.IAPStore;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds each scene's objects as its scene file would: one method Build&lt;SceneName&gt; a
    /// scene, beside the small helpers they share. A scene without a builder loads empty.
    /// </summary>
    public static partial class Scenes
    {
        public static void Build(string scene)
        {
            MethodInfo builder = typeof(Scenes).GetMethod("Build" + scene, BindingFlags.Static | BindingFlags.NonPublic);
            if (builder != null)
            {
                builder.Invoke(null, null);
            }
        }

        static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            GameObject obj = new GameObject(name);
            if (parent != null)
            {
                obj.transform.SetParent(parent.transform);
            }
            obj.SetActive(active);
            return obj;
        }

        static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        static Text Label(string name, GameObject parent = null, string text = "")
        {
            Text label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        // A ParticleController with one emitter per character, named after it.
        static ParticleController CharacterParticles()
        {
            ParticleController particles = Add<ParticleController>("ParticleController");
            particles.ParticleManager = CharacterEmitters(particles.gameObject, true);
            return particles;
        }

        static GameObject CharacterEmitters(GameObject parent, bool active)
        {
            GameObject emitters = Obj("Particles", parent);
            for (int i = 0; i < 10; i++)
            {
                Add<PlaygroundParticlesC>("devil00" + i, emitters, active);
            }
            return emitters;
        }

        // The upgrade tab's buy buttons, one a good and named after it: the Buy event buys it for
        // coins, and with too few nothing is bought.
        static void UpgradeButtons(GameObject tab)
        {
            foreach (string id in MyStore.UpgradeGoods)
            {
                PlayMakerFSM buy = Add<Button>(id, tab).gameObject.AddComponent<PlayMakerFSM>();
                buy.StartState = "Idle";
                buy.AddEvent("Idle", "Buy", "Buy");
                buy.AddState("Buy", () =>
                {
                    try { StoreInventory.BuyItem(id); }
                    catch (InsufficientFundsException) { }
                }, null, 0, "Idle");
            }
        }

        static Sprite Art(string name)
        {
            return new Sprite(name);
        }

        static AudioClip Sound(string name)
        {
            return new AudioClip(name);
        }
    }
}
