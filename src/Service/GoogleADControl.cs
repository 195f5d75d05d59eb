using GoogleMobileAds.Api;

namespace Service
{
	/// <summary>
	/// The one banner ad, shown and hidden by the menus and the main game.
	/// </summary>
	public class GoogleADControl
	{
		public const string BannerID = "YOUR_ADMOB_BANNER_ID";

		private static GoogleADControl m_Instance = null;
		public static GoogleADControl Instance
		{
			get
			{
				if(m_Instance == null)
				{
					m_Instance = new GoogleADControl();
				}
				return m_Instance;
			}
		}

		private BannerView m_Banner;

		private GoogleADControl()
		{
			m_Banner = new BannerView(BannerID, AdSize.Banner, AdPosition.Bottom);
			m_Banner.LoadAd(new AdRequest.Builder().Build());
		}

		public void ShowBanner()
		{
			m_Banner.Show();
		}

		public void HideBanner()
		{
			m_Banner.Hide();
		}
	}
}
