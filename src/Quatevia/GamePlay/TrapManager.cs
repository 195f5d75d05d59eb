/*
 * Pools the trap groups found under this object at Start. While the player is jumping, it adds up
 * time and, every Duration seconds, takes a random pooled group out, places it and activates it.
 * The items of each spawned group are recorded so an active magnet can pull them toward the player
 * every frame. Groups return through ResetGameObject and items leave through RemoveItem.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Quatevia.GamePlay
{
	/// <summary>
	/// Pools the trap groups under it and spawns one every Duration seconds while the player is
	/// jumping; keeps the items of the spawned groups for the magnet.
	/// </summary>
	public class TrapManager : MonoBehaviour
	{
		public GameObject StartPos;
		public float Duration;
		public Sprite[] ItemSprites;

		private float m_Time = 0f;
		private float m_MagnetTime = 0f;
		private GameObject m_MagnetPlayer;
		private List<GameObject> m_CloneObj = new List<GameObject>();
		private List<GameObject> m_LiveItems = new List<GameObject>();

		void Start()
		{
			foreach (Transform child in transform)
			{
				if (child.GetComponent<TrapGroup>() != null)
				{
					m_CloneObj.Add(child.gameObject);
				}
			}
		}

		void Update()
		{
			// The magnet runs down every frame, even when the player is not jumping, because this
			// comes before the state check.
			if (m_MagnetTime > 0f)
			{
				m_MagnetTime -= Time.deltaTime;
				foreach (GameObject item in m_LiveItems)
				{
					item.GetComponent<TrapEvent>().Magnet(m_MagnetPlayer);
				}
			}

			if (MainGameLevelController.Instance.PlayerProperty.PlayerState != Property.State.Jumpimg)
			{
				return;
			}

			m_Time += Time.deltaTime;
			if (m_Time >= Duration && m_CloneObj.Count > 0)
			{
				GameObject obj = m_CloneObj[Random.Range(0, m_CloneObj.Count)];
				m_CloneObj.Remove(obj);
				Vector3 newPos = StartPos.transform.position;
				// Only the y of StartPos's world position is kept, and it is applied as a local
				// position, so groups spawn at local x 0, z 0.
				newPos.x = 0;
				newPos.z = 0;
				obj.transform.localPosition = newPos;
				obj.SetActive(true);
				foreach (TrapEvent item in obj.GetComponentsInChildren<TrapEvent>())
				{
					item.SetParent(this);
					m_LiveItems.Add(item.gameObject);
				}
				m_Time = 0f;
			}
		}

		public void ResetGameObject(GameObject trapObj)
		{
			m_CloneObj.Add(trapObj);
			trapObj.SetActive(false);
		}

		public void RemoveItem(GameObject item)
		{
			m_LiveItems.Remove(item);
		}

		public void DoMagnet(GameObject player, float seconds)
		{
			m_MagnetPlayer = player;
			m_MagnetTime = seconds;
		}

		public Sprite GetSpriteByName(string name)
		{
			foreach (Sprite spr in ItemSprites)
			{
				if (spr.name == name)
				{
					return spr;
				}
			}
			return null;
		}
	}
}
