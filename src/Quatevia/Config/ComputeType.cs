namespace Quatevia.Config {
	/// <summary>
	/// Operation codes of PlayerBuff.DoCompute.
	/// </summary>
	public enum ComputeType {
		Add = 0,
		Subtract = 1,
		Multiply = 2,
		Divide = 3,
	}
}
