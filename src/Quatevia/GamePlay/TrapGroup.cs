using UnityEngine;
using System.Collections.Generic;

namespace Quatevia.GamePlay
{
	/// <summary>
	/// A pooled group of trap items; its actions restart each time the group is spawned.
	/// </summary>
	public class TrapGroup : MonoBehaviour
	{
		public List<BaseAction> ChildActions = new List<BaseAction>();

		private bool m_StartActions = false;

		/// <summary>
		/// Reactivates items collected during play so a reused group reappears whole; the actions
		/// start in the next Update, once every child has registered in its Start.
		/// </summary>
		void OnEnable()
		{
			foreach (Transform child in transform)
			{
				if (!child.gameObject.activeSelf)
				{
					child.gameObject.SetActive(true);
				}
			}
			m_StartActions = true;
		}

		void Update()
		{
			if (m_StartActions)
			{
				m_StartActions = false;
				foreach (BaseAction action in ChildActions)
				{
					action.InitAction();
					action.Ready = true;
				}
			}
		}

		/// <summary>
		/// Stops the actions and returns this group to the trap pool.
		/// </summary>
		public void DestoryTrp()
		{
			foreach (BaseAction action in ChildActions)
			{
				action.Ready = false;
			}
			MainGameLevelController.Instance.LevelTrapManager.ResetGameObject(gameObject);
		}
	}
}
