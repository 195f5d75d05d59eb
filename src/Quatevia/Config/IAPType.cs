/*
 * String constants naming four purchase kinds and three currencies; the C_ prefix marks the
 * currency group.
 */
namespace Quatevia.Config {
	public class IAPType {
		public const string PurchaseWithCash = "PurchaseWithCash";
		public const string UpgradeItem = "UpgradeItem";
		public const string RemoveAds = "RemoveAds";
		public const string BuyCharacter = "BuyCharacter";

		public const string C_Coin= "Coin";
		public const string C_Soul= "Soul";
		public const string C_Currency= "Currency";

	}
}
