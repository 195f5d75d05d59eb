using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Records the game's events with the analytics service.
/// </summary>
public class AnalyticsManager
{
	private static AnalyticsManager m_Instance = null;
	public static AnalyticsManager Instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = new AnalyticsManager();
			}
			return m_Instance;
		}
	}

	public void CustomerEvent(string eventName)
	{
		Analytics.CustomEvent(eventName, new Dictionary<string, object>());
	}

	/// <summary>
	/// A currency amount the player gained, with what it came from.
	/// </summary>
	public void ResourceSourceEvent(string currency, float amount, string itemType, string itemId)
	{
		Analytics.CustomEvent("ResourceSource", new Dictionary<string, object>{
			{"currency", currency}, {"amount", amount}, {"itemType", itemType}, {"itemId", itemId}
		});
	}
}
