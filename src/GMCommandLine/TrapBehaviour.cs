using UnityEngine;
using Quatevia;
using Quatevia.GamePlay;
using Music;
using Utility;
using UserData;

namespace GMCommandLine{
	/*
	 * TrapBehaviour for all trap effect
	 */
	public class TrapBehaviour : MonoBehaviour {

		public GameObject TrapManagerObj;

		public Quatevia.GamePlay.GameStatesManager gameState;
		// Use this for initialization
		void Start () {

			// Registers this object so the GMTool command names below can call these methods.
			GMTool.Instance.RegisterClass(typeof(TrapBehaviour) , this);

			m_playerProperty = this.gameObject.GetComponent <Property>();
			_Store = GameObject.Find("Store");
				
		}

		[GMMethodAttribute("Magnet")]
		public bool Magnet(string[] Parameters)
		{
			float duration = 0f;
			// With a "Store" object in the scene, the duration comes from trap data key 0, passed
			// through the magnet buff; otherwise 10 seconds is used.
			if(_Store != null)
			{
				duration = UserData.PlayerType.Instance.m_PlayerBuffs[0].DoCompute(true , TrapPropertyManager.Instance.get_DataByKey(0).getDuration());
			}else
			{
				duration = 10;
			}
			TrapManagerObj.GetComponent<TrapManager>().DoMagnet(gameObject.transform.GetChild(0).gameObject,duration);
			MusicManager.Instance.Play(Resources.Load ("Music/blackhole") as AudioClip);
			return true;
		}

		[GMMethodAttribute("SpeedUp")]
		public bool SpeedUp(string[] Parameters)
		{
			float duration = 0f;
			if(_Store != null)
			{
				// Key 1 sets the speed-up duration, through the speed-up buff, or 2 seconds without a
				// store; the boost always adds 10 to Acceleration.
				duration = UserData.PlayerType.Instance.m_PlayerBuffs[1].DoCompute(true , TrapPropertyManager.Instance.get_DataByKey(1).getDuration());
			}else
			{
				duration = 2;
			}
		     m_playerProperty.SpeedUp(duration,Quatevia.Config.TrapConfig.SpeedUp);
		     MusicManager.Instance.Play(Resources.Load ("Music/speedup") as AudioClip);
		     return true ;
		}

		[GMMethodAttribute("Shield")]
		public bool Shield(string[] Parameters)
		{
			float duration = 0f;
			if(_Store != null)
			{
				// Key 2 sets the shield duration, through the shield buff, or 5 seconds without a store.
				duration = UserData.PlayerType.Instance.m_PlayerBuffs[2].DoCompute(true , TrapPropertyManager.Instance.get_DataByKey(2).getDuration());
			}else
			{
				duration = 5;
			}
		     m_playerProperty.Shield(duration);
		     MusicManager.Instance.Play(Resources.Load ("Music/shield") as AudioClip);
		     return true ;
		}

		[GMMethodAttribute("MoneyBonus")]
		public bool MoneyBonus(string[] Parameters)
		{
			return true;
		}

		[GMMethodAttribute("Revive")]
		public bool Revive(string[] Parameters)
		{
			gameState.AdsDoRevive();
			return true;
		}

		private Property m_playerProperty;
		private GameObject _Store;
	}
}
