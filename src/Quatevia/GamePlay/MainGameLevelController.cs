using UnityEngine;

namespace Quatevia.GamePlay
{
	/// <summary>
	/// Holds the MainGame scene's player and managers for the scripts that need them; Init runs
	/// when the scene wakes and Release when it goes.
	/// </summary>
	public class MainGameLevelController
	{
		private static MainGameLevelController m_Instance = null;
		public static MainGameLevelController Instance
		{
			get
			{
				if(m_Instance == null)
				{
					m_Instance = new MainGameLevelController();
				}
				return m_Instance;
			}
		}

		public Property PlayerProperty;
		public BackgroundManager BgManager;
		public GroundManager LevelGroundManager;
		public TrapManager LevelTrapManager;

		public void Init()
		{
			PlayerProperty = GameObject.Find("Player").GetComponent<Property>();
			BgManager = GameObject.Find("BackgroundManager").GetComponent<BackgroundManager>();
			LevelGroundManager = GameObject.Find("GroundManager").GetComponent<GroundManager>();
			LevelTrapManager = GameObject.Find("TrapManager").GetComponent<TrapManager>();
		}

		public void Release()
		{
			PlayerProperty = null;
			BgManager = null;
			LevelGroundManager = null;
			LevelTrapManager = null;
		}
	}
}
