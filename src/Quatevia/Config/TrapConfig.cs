/*
 * Holds one float tuning constant for traps, a speed-up amount.
 */
namespace Quatevia.Config {
	public class TrapConfig {

		public const float SpeedUp= 10;
	}
}
