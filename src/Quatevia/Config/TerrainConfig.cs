namespace Quatevia.Config {
	/// <summary>
	/// Terrain kinds the background passes through; ground groups are pooled by these.
	/// </summary>
	public enum TerrainConfig {
		Ground,
		Sky,
		Space,
	}
}
