using UnityEngine;
using UserData;

/// <summary>
/// The store's watch-an-ad item: a finished ad gives 10 coins.
/// </summary>
public class ShopItem : MonoBehaviour
{
	public const int AdsCoin = 10;

	private static ShopItem m_Instance = null;

	public static ShopItem getShopItem()
	{
		return m_Instance;
	}

	void Awake()
	{
		m_Instance = this;
	}

	/// <summary>
	/// Ignored while an ad is already playing.
	/// </summary>
	public void OnWatchAdsBtn()
	{
		if (UnityAdsTempData.OnPlayAds == false)
		{
			StartCoroutine(UnityAds.Instance.ShowAdCheck());
		}
	}

	public void SuccessWatchingAds()
	{
		Soomla.Store.StoreInventory.GiveItem("currency_coin", AdsCoin);
	}
}
