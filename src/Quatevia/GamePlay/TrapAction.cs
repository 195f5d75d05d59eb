/*
 * BaseAction adds itself to the TrapGroup on its parent during Start. Once Ready is set true, it
 * calls StartAction, then HandleAction every frame. PathAction starts a PlayMaker path from its
 * current position to EndTag and can be reset to where it was in Awake.
 */
using UnityEngine;

namespace Quatevia.GamePlay
{
	public class BaseAction : MonoBehaviour {

		private bool m_Ready = false;
		public bool Ready
		{
			set{
				m_Ready = value;
				// Setting true runs StartAction each time, even when already Ready.
				if(Ready)
					StartAction();
			}
			get{
				return m_Ready;
			}
		}

		// Use this for initialization
		void Start () {

			// Needs a parent with a TrapGroup.
			transform.parent.GetComponent<TrapGroup>().ChildActions.Add(this);
			
		}
		
		// Update is called once per frame
		void Update () {

			if(Ready)
				HandleAction();
		}

		public virtual void InitAction()
		{

		}

		protected virtual void StartAction()
		{

		}

		protected virtual void HandleAction()
		{
			
		}
	}

	[RequireComponent(typeof(PlayMakerFSM))]
	public class PathAction : BaseAction{

		public PlayMakerFSM PathFsm;

		public float PathTime = 1.0f;

		public GameObject EndTag;

		private Vector3 m_StartPos;

		private void Awake()
		{
			m_StartPos = transform.localPosition;
		}
		public override void InitAction ()
		{
			transform.localPosition = m_StartPos;
		}

		protected override void StartAction()
		{
			if(EndTag == null)
			{
				Utility.DebugUtils.LogWarning("EndTag Obj is null on PathAction");
				return ;
			}
			PathFsm = GetComponent<PlayMakerFSM>();
			PathFsm.FsmVariables.GetFsmGameObject("End").Value = EndTag;
			PathFsm.FsmVariables.GetFsmFloat("Time").Value = PathTime;
			// The path starts from the current local position, which InitAction resets to the one
			// captured in Awake.
			PathFsm.FsmVariables.GetFsmVector3("Start").Value = transform.localPosition;
			PathFsm.SendEvent("Begin");
		}
	}
}
