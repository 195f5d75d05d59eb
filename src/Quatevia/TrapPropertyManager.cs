using Soomla.Store;
using Quatevia.IAPStore;

namespace Quatevia
{
	/// <summary>
	/// Upgrade levels of the power-ups, read from the store: key 0 magnet, 1 speed-up, 2 shield,
	/// 3 coin bonus, 4 revive power.
	/// </summary>
	public class TrapPropertyManager
	{
		private static TrapPropertyManager m_Instance = null;
		public static TrapPropertyManager Instance
		{
			get
			{
				if(m_Instance == null)
				{
					m_Instance = new TrapPropertyManager();
				}
				return m_Instance;
			}
		}

		/// <summary>
		/// Seconds of the magnet, speed-up and shield before any upgrade.
		/// </summary>
		private float[] m_BaseDuration = new float[]{10f, 2f, 5f, 0f, 0f};

		public TrapPropertyData get_DataByKey(int key)
		{
			return new TrapPropertyData(MyStore.UpgradeGoods[key], m_BaseDuration[key]);
		}
	}

	public class TrapPropertyData
	{
		private string m_ItemId;
		private float m_BaseDuration;

		public TrapPropertyData(string itemId, float baseDuration)
		{
			m_ItemId = itemId;
			m_BaseDuration = baseDuration;
		}

		/// <summary>
		/// The upgrade level is the store balance of the upgrade's good.
		/// </summary>
		public int getLevelInfo()
		{
			return StoreInventory.GetItemBalance(m_ItemId);
		}

		/// <summary>
		/// Each level adds one second.
		/// </summary>
		public float getDuration()
		{
			return m_BaseDuration + getLevelInfo();
		}
	}
}
