/*
 * Acts on TrapType when the Player-tagged collider enters the trigger while the player is Jumpimg.
 * Coins update the UI and play sound and particles, Die traps go through the Property hit path,
 * and other types are sent to GMTool as commands by name. Non-Die items then hide themselves, and
 * disabling tells the owning TrapManager to drop the item. While magnetised, non-Die items move
 * toward the player when in range.
 */
using UnityEngine;
using Quatevia.Config;
using GMCommandLine;

namespace Quatevia.GamePlay
{
	public class TrapEvent : MonoBehaviour {

		/*
		 * TrapType
		 */
		public TrapTypeConfig TrapType;

		public float HealAcceleration;

		private TrapManager m_Parent;

		private GameObject m_Player;

		/// <summary>
		/// Set by Magnet. It is cleared only on disable, and only when a TrapManager was given.
		/// </summary>
		private bool DoMagnet = false;

		private float MagnetStrong = 5f;

		private Vector3 temp_Pos = Vector3.zero;

		private float distance;

		private GameObject m_trap; 
		private AudioSource m_AudioSource;

		private ParticlePlayground.PlaygroundParticlesC m_Particles;
		// Use this for initialization
		void Start () {

			m_trap = gameObject;
			m_AudioSource =GetComponent<AudioSource>();
			// Keeps the first local position so OnEnable can put a reused item back. A position of
			// exactly zero is neither stored nor restored.
			if(temp_Pos == Vector3.zero)
				temp_Pos = transform.localPosition;
			
			if(m_AudioSource != null)
			{
				m_AudioSource.playOnAwake = false;
			}

			if(m_Particles == null && TrapType == TrapTypeConfig.Heal)
			{
				m_Particles = GameObject.Find("CoinParticle").GetComponent<ParticlePlayground.PlaygroundParticlesC>();
			}

		}
		
		// Update is called once per frame
		void Update () {

			if(!DoMagnet || TrapType == TrapTypeConfig.Die)
				return ;
			// Vector2 conversion leaves z out of the distance.
			distance = Vector2.Distance(gameObject.transform.position, m_Player.transform.position);
			if(distance < MagnetStrong)
			{
				// Within 5 units, the item moves up to 1 unit per frame, so the pull speed depends
				// on the frame rate.
				transform.position = Vector3.MoveTowards(transform.position,m_Player.transform.position,1.0f);
			}
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			if(other.tag == "Player" && MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Jumpimg)
			{
				if(TrapType == TrapTypeConfig.Die)
				{
					OnTriggerDieTrap();
					Music.MusicManager.Instance.Play(Resources.Load ("Music/hit") as AudioClip);

				}else if(TrapType == TrapTypeConfig.Heal)
				{
					//吃到金币
					MainGameControlUI.Instance.OnEatCoin();

					if(m_AudioSource != null)
					{
						Music.MusicManager.Instance.Play(m_AudioSource.clip);
					}
					if(m_Particles != null)
					{
						//角度随机不同方向 和 速度 都不同
						m_Particles.Emit(100,transform.position - new Vector3(0.2f,0.2f,0f),transform.position + new Vector3(0.2f,0.2f,0f),
							new Vector3(-3, -3, -1), new Vector3(3, 3, 1), Color.white);
					}
				}else if(TrapType == TrapTypeConfig.Magnet)
				{

					GMTool.Instance.HandleCommand("Magnet");
				}else if(TrapType == TrapTypeConfig.SpeedUp)
				{
					GMTool.Instance.HandleCommand("SpeedUp");
					

				}else if(TrapType == TrapTypeConfig.Shield)
				{
					GMTool.Instance.HandleCommand("Shield");
				}else if(TrapType == TrapTypeConfig.MoneyBonus)
				{
					GMTool.Instance.HandleCommand("MoneyBonus");
				}else if(TrapType == TrapTypeConfig.Revive)
				{
					//复活使用广告
					GMTool.Instance.HandleCommand("Revive");
				}
				// Die traps stay active here. OnTriggerDieTrap hides one only when a shield takes
				// the hit.
				if(gameObject != null  && TrapType != TrapTypeConfig.Die)
				{
					gameObject.SetActive(false);
				}
				
			}
		}


		private void OnTriggerDieTrap()
		{

			MainGameLevelController.Instance.PlayerProperty.OnHitDieTrap();
			// The strike effect is shown before the shield check, so it appears whether or not the
			// hit is absorbed.
			if(MainGameLevelController.Instance.PlayerProperty.BrokenShield())
			{
				gameObject.SetActive(false);
			}else
			{
				MainGameControlUI.Instance.Power = 0;
			}
		}

		public void Magnet(GameObject player)
		{
			m_Player = player;
			DoMagnet = true;
		}

		public void SetParent(TrapManager tm)
		{
			m_Parent = tm;
		}

		void OnDisable()
		{
			// Nothing happens without a TrapManager from SetParent, so a magnetised item keeps
			// DoMagnet in that case.
			if(m_trap != null && m_Parent != null)
			{
				m_Parent.RemoveItem(m_trap);
				DoMagnet = false;
			}
		}

		void OnEnable()
		{
			
			if(temp_Pos != Vector3.zero)
			{
				gameObject.transform.localPosition = temp_Pos;
			}
		}
		
	}
}
