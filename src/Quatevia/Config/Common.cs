/*
 * Shared constants: an invalid-number marker and per-platform app identifier strings.
 */
namespace Quatevia.Config {
	public class Common{
		public const int InvalidNumber = -999;

		public const string IOS_APPLE_ID = "YOUR_IOS_APP_ID";
		public const string Android_AP_ID = "YOUR_ANDROID_APP_ID";


    }
}
