namespace Quatevia.Config {
	/// <summary>
	/// Integer flags stored in the character data file.
	/// </summary>
	public enum BoolConfig {
		False = 0,
		True = 1,
	}
}
