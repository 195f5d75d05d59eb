/*
 * Runs the game-over run. While the level FSM is in "Run", the distance bar shrinks from the total
 * distance to zero over Duration seconds, and taps are counted. When time is up, the score is
 * built once from the taps and the distance, reported to the leaderboard and kept in PlayerPrefs
 * if it is a new best. ClickCount and m_Score are static so other code can read them through
 * BrockenLevel and CurrentScore. Awake finds the UI by name and spawns the chosen player model.
 */
using UnityEngine;
using UnityEngine.UI;
using Utility;

namespace Quatevia.GamePlay
{
	public class GameOverControlUI : MonoBehaviour 
	{
		Image m_DistanceBar;
		Text m_DistanceText;

		float m_TotalSpeed = 0;
		float m_CurrTime = 0;

		public float MinusSpeed = 50;
		public float Duration = 10;
		public float MaxDuration = 10;
		public float MinDuration = 1;
		public PlayMakerFSM LevelFsm;
		private static float ClickLimit = 100;
		private static float ClickCount = 0;
		private bool End = false;
		private GameObject playerModel;
		public Transform ModelPos;

		private static float m_Score = 0;

		private float EarthScore = 45678; //仿地球公式

		public static float CurrentScore{
			get{
				return m_Score;
			}
		}

		/// <summary>
		/// Maps taps onto 0..8, e.g. 50 taps give 4; beyond 100 taps it stays at 8.
		/// </summary>
		public static float BrockenLevel{
			get{
				return Mathf.Min(ClickCount / ClickLimit * 8, 8);
			}

		}

		void Awake()
		{
			if(m_DistanceText == null)
			{
				m_DistanceText = GameObject.Find("DistanceText").GetComponent<Text>();
			}
			
			if(m_DistanceBar == null)
			{
				m_DistanceBar = GameObject.Find("DistanceBar").GetComponent<Image>();
			}

			UpdateModel();

			// A distance of 0 becomes 1500, which also keeps the divisions in Start and
			// HandleScaleBar nonzero.
			if (Property.TotalDistance == 0)
			{
				Property.TotalDistance = 1500;

			}
		}

		//UI小地圖柱狀計算
		void Start() 
		{
			m_DistanceText.text = Property.TotalDistance.ToString("0") + "Km";
			m_TotalSpeed = 0;
			ClickCount = 0;
			// One second per 100 Km, clamped: 1500 gives 15, cut to MaxDuration 10, and 50 gives
			// 0.5, raised to MinDuration 1.
			Duration = Property.TotalDistance / 100;

			if (Duration > MaxDuration) {
				Duration = MaxDuration;
			}else if (Duration < MinDuration) {
				Duration = MinDuration;
			}

			// Speed at which the bar empties exactly at Duration, e.g. 1500 / 10 = 150 Km per
			// second.
			MinusSpeed = Property.TotalDistance / Duration;
			DebugUtils.Log ((Duration) + "s Can Touch");
		}

		void Update()
		{
			if(LevelFsm != null && LevelFsm.ActiveStateName == "Run")
			{
				HandleScaleBar();
			}
		}

		public void HandleScaleBar()
		{
			m_CurrTime += Time.deltaTime;
			Vector3 newScale = Vector3.one;
			m_TotalSpeed += MinusSpeed * Time.deltaTime;
			float leftDistance = Property.TotalDistance - m_TotalSpeed;
			if(leftDistance < 0)
			{
				leftDistance = 0;
			}

			// The bar's x scale is the fraction of distance left, 1 down to 0.
			newScale.x = leftDistance / Property.TotalDistance;

			m_DistanceBar.transform.localScale = newScale;
			m_DistanceText.text = leftDistance.ToString ("0")+ "Km";

			if(m_CurrTime >= Duration || Property.TotalDistance == 0)
			{
				// End makes the score be computed and reported only once; the return stops tap
				// counting after time is up.
				if(LevelFsm != null && !End)
				{
					// E.g. 50 taps over 1500 Km: 0.5 × 45678 + 1500 = 24339.
					m_Score = (ClickCount / ClickLimit) * EarthScore + Property.TotalDistance;

					Service.LeaderboardManager.ReportScore((long)m_Score);

					DebugUtils.Log ("Total click count = " + ClickCount + ", Score = " + m_Score);
					
					// BestScore is only ever raised.
					if ( PlayerPrefs.GetInt ("BestScore") < (int)m_Score ) {
						PlayerPrefs.SetInt ("BestScore", (int)m_Score);
					}
					
					End = true;
				}
				
				return;
			}else if(Input.GetMouseButtonDown(0))
			{
				ClickCount++;
			}
		}

		void UpdateModel()
		{
			UserData.PlayerType.Instance.Init ();
			playerModel = UserData.PlayerType.Instance.PlayerModel;
			
			GameObject cloneModel = Instantiate(playerModel, Vector3.zero, Quaternion.identity) as GameObject;
			cloneModel.transform.SetParent (ModelPos);
			// The devil002 model gets its own offset; every other model sits at the anchor.
			if(UserData.PlayerType.Instance.CharacterData.getName() == "devil002")
			{
				cloneModel.transform.localPosition = new Vector3 (3f, -13f, -7.5f);
			}else
			{
				cloneModel.transform.localPosition = Vector3.zero;
			}

			cloneModel.transform.localRotation = Quaternion.Euler(Vector3.zero);
			cloneModel.transform.localScale = Vector3.one;
		}


	}
}
