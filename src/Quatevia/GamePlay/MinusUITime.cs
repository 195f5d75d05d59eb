/*
 * Counts down a seconds value: setting SecTime starts it, refreshes the display string and sends
 * "Begin" to the text FSM while it is in "Start". FixedUpdate ticks it down, restarts the audio
 * whenever it stops, and when time runs out it stops and turns off power gain.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quatevia.GamePlay
{
	public class MinusUITime : MonoBehaviour 
	{
		float m_SecTime;
		
		public string StrSceTime;

		public float SecTime
		{
			get{return m_SecTime;}
			set{m_SecTime = value;StartMinus = true;StrSceTime = string.Format("{0:0}",m_SecTime);
				if(TextFsm != null && TextFsm.ActiveStateName == "Start")
				{
					TextFsm.SendEvent("Begin");
				}
			}
		}

		public bool StartMinus;
		public PlayMakerFSM TextFsm;
		public AudioSource Audio;

		void FixedUpdate()
		{
			if(StartMinus)
			{
				m_SecTime -= Time.deltaTime;
				if(m_SecTime < 0)
				{
					m_SecTime = 0;
					StartMinus = false;
					MainGameControlUI.Instance.AddPowerSwitch(false);
				}
				else
				{
					// Writes through the property so StrSceTime and the FSM check update every
					// step.
					SecTime = m_SecTime;
				}

				if(Audio != null && !Audio.isPlaying)
				{
					Audio.Play();
				}
			}
		}
	}
}
