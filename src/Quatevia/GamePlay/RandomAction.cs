/*
 * Turns an item into a random pickup on Start. It adds the TrapItemOutside prefab as a child,
 * picks a trap type and takes the matching sprite from the level's trap manager by name.
 */
using UnityEngine;

namespace Quatevia.GamePlay
{
	[RequireComponent(typeof(SpriteRenderer))]
	public class RandomAction : MonoBehaviour {

		private TrapEvent m_TrapEvent;

		private SpriteRenderer m_Sprite;

		private GameObject m_ItemOutside;

		// Use this for initialization
		void Awake () {
		
			m_TrapEvent = GetComponent<TrapEvent>();
			m_Sprite = GetComponent<SpriteRenderer>();
			m_ItemOutside = Resources.Load<GameObject>("Prefabs/TrapItemOutside");
			
		}

		void Start()
		{
			var m_OutSide = Instantiate(m_ItemOutside,transform.position,Quaternion.identity) as GameObject;
			m_OutSide.transform.SetParent(gameObject.transform);
			// Random.Range with ints excludes the maximum, so the cast value is 2, 3 or 4. A value
			// that matches no case leaves the sprite unchanged.
			m_TrapEvent.TrapType = (Quatevia.Config.TrapTypeConfig)Random.Range(2,5);

			switch(m_TrapEvent.TrapType)
			{
				case Quatevia.Config.TrapTypeConfig.Magnet:
					m_Sprite.sprite = MainGameLevelController.Instance.LevelTrapManager.GetSpriteByName("ui_magnet");
					break;
					case Quatevia.Config.TrapTypeConfig.SpeedUp:
					m_Sprite.sprite = MainGameLevelController.Instance.LevelTrapManager.GetSpriteByName("ui_shose");
					break;
				case Quatevia.Config.TrapTypeConfig.Shield:
					m_Sprite.sprite = MainGameLevelController.Instance.LevelTrapManager.GetSpriteByName("ui_protect");
					break;
			}
		}
		
	}
}
