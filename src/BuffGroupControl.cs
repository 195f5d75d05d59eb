using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The character picker's panel for one trait: its time and appear changes.
/// </summary>
public class BuffGroupControl : MonoBehaviour
{
	public Text TimeValue;
	public Text AppearValue;

	private static string[] ComputeSign = new string[]{"+", "-", "x", "/"};

	public void UpdateUI(int compute, int appearCompute, int value, int appearValue)
	{
		gameObject.SetActive(true);
		TimeValue.text = ComputeSign[compute] + value;
		AppearValue.text = ComputeSign[appearCompute] + appearValue;
	}

	public void ResetUI()
	{
		gameObject.SetActive(false);
	}
}
