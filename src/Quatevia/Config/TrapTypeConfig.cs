namespace Quatevia.Config {
	/// <summary>
	/// What an item in a trap group does when the player touches it; also the trait types read
	/// from the character data file.
	/// </summary>
	public enum TrapTypeConfig {
		Die = 0,
		Heal = 1,
		Magnet = 2,
		SpeedUp = 3,
		Shield = 4,
		MoneyBonus = 5,
		Revive = 6,

		/// <summary>
		/// The first type a character trait can carry; a trait's slot is its type less this.
		/// </summary>
		RePeInt = 2,
	}
}
