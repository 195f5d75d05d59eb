using UnityEngine;
using Soomla.Store;
using Quatevia.Character;
using System.Collections.Generic;

namespace Quatevia.IAPStore
{
	/// <summary>
	/// The one Store object kept across scene loads; it initialises the store with the game's
	/// catalogue.
	/// </summary>
	public class MyStore : MonoBehaviour
	{
		public const string Coin = "currency_coin";
		public const string SoulStone = "currency_soulstone";
		public const string NoAds = "no_ads";

		/// <summary>
		/// Upgrade goods in the order of TrapPropertyManager's keys.
		/// </summary>
		public static readonly string[] UpgradeGoods = new string[]{"upgrade_magnet", "upgrade_speedup", "upgrade_shield", "upgrade_coinbonus", "upgrade_revive"};
		public const int UpgradePrice = 100;

		private static MyStore m_Instance = null;

		void Awake()
		{
			if (m_Instance != null && m_Instance != this)
			{
				Destroy(gameObject);
				return;
			}
			m_Instance = this;
			DontDestroyOnLoad(gameObject);
			SoomlaStore.Initialize(new GameAssets());
		}

		public void RestoreBtn()
		{
			SoomlaStore.RestoreTransactions();
		}

		/// <summary>
		/// Currencies, coins first; one good per character of CharacterInfos, priced in coins, else
		/// soul stones, else free; no_ads for money; the upgrades for coins.
		/// </summary>
		private class GameAssets : IStoreAssets
		{
			public VirtualCurrency[] GetCurrencies()
			{
				return new VirtualCurrency[]{
					new VirtualCurrency("Coin", "", Coin),
					new VirtualCurrency("Soul Stone", "", SoulStone)
				};
			}

			public VirtualGood[] GetGoods()
			{
				List<VirtualGood> goods = new List<VirtualGood>();
				CharacterData character = CharacterDataManager.Instance.getCharacterDataByIndex(0);
				for (int i = 1; character.getName() != null; i++)
				{
					PurchaseType price = character.getPrice() != 0 || character.getSoul() == 0
						? new PurchaseWithVirtualItem(Coin, character.getPrice())
						: new PurchaseWithVirtualItem(SoulStone, character.getSoul());
					goods.Add(new LifetimeVG(character.getName(), "", character.getName(), price));
					character = CharacterDataManager.Instance.getCharacterDataByIndex(i);
				}
				goods.Add(new LifetimeVG("No Ads", "", NoAds, new PurchaseWithMarket(NoAds, 0.99)));
				foreach (string upgrade in UpgradeGoods)
				{
					goods.Add(new SingleUseVG(upgrade, "", upgrade, new PurchaseWithVirtualItem(Coin, UpgradePrice)));
				}
				return goods.ToArray();
			}
		}
	}
}
