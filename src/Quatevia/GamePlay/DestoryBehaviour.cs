/*
 * Removes an object every frame once it leaves the vertical band between two marker objects.
 * Removal goes to a TrapGroup or GroundGroup on the same object when one exists, and otherwise the
 * object destroys itself.
 */
using UnityEngine;


namespace Quatevia.GamePlay
{
	public class DestoryBehaviour : MonoBehaviour {

		public GameObject BottomDestoryObj;

		public GameObject TopDestoryObj;
		// Use this for initialization
		void Awake () {

			
		}
		
		// Update is called once per frame
		void Update () {

			bool boolDestory = false;
			// Being at or below the bottom marker counts as out, while the top marker must be
			// strictly passed.
			if(transform.position.y <= BottomDestoryObj.transform.position.y)
			{
				boolDestory = true;
			}

			if(transform.position.y > TopDestoryObj.transform.position.y)
			{
				boolDestory = true;
			}
			
			if(boolDestory)
			{
				// When both are present, TrapGroup is used before GroundGroup.
				TrapGroup m_trpGroup = GetComponent<TrapGroup>();
				if(m_trpGroup != null)
					m_trpGroup.DestoryTrp();
				else
				{
					GroundGroup m_GroundGroup = GetComponent<GroundGroup>();
					if(m_GroundGroup != null)
					{
						m_GroundGroup.DestoryGround();
					}
					else
					{
						Destroy(gameObject);
					}
				}
			}
		}
	}
}
