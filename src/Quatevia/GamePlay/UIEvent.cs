/*
 * Handles in-game buttons and touch panels. Start registers the component with GMTool so ReLoad
 * and PauseGame can also run as commands. PauseGame toggles Time.timeScale, so the pause,
 * continue, restart and menu handlers each flip it. The left and right panels share the player's
 * horizontal flags; LeftHold and RightHold remember held panels, so only one direction is active
 * and releasing one hands control to the other if it is still held.
 */
using UnityEngine;
using Utility;
using GMCommandLine;

namespace Quatevia.GamePlay
{
	public class UIEvent : MonoBehaviour 
	{
		public GameObject TouchEvent;
		public GameObject PausPanel;
		
		public PlayMakerFSM GameStatesFsm;

		private bool LeftHold;
		private bool RightHold;

		void Start()
		{
			GMTool.Instance.RegisterClass(typeof(UIEvent),this);
		}

		[GMMethod("ReLoad")]
		public bool ReLoad(string[] Parameters)
		{
			Application.LoadLevel("MainGame");
			return true;
		}

		[GMMethod("PauseGame")]
		public bool PauseGame(string[] Parameters)
		{
			// A toggle, not a set: called from the paused state by restart or menu, it restores a
			// scale of 1 before loading.
			if (Time.timeScale != 0) {
				Time.timeScale = 0;
			}else{
				Time.timeScale= 1;
			}
			return true;
		}

		public void StartGameClick()
		{
			if (GameStatesFsm != null) {
				GameStatesFsm.SendEvent("Begin");
			}
			if (TouchEvent != null) {
				TouchEvent.SetActive(false);
			}
		}

		public void OnPauseClick(){
			PauseGame (null);
			if (PausPanel != null) {
				PausPanel.SetActive(true);
			}
		}

		public void OnTouchLeftPanelClick()
		{
			LeftHold = true;
			// While the right panel holds, a left press is only remembered in LeftHold.
			if(MainGameLevelController.Instance.PlayerProperty.RightHorizontal){return;}
			MainGameLevelController.Instance.PlayerProperty.LeftHorizontal = true;
		}

		public void OnTouchUpLeftPanel()
		{
			MainGameLevelController.Instance.PlayerProperty.LeftHorizontal = false;
			LeftHold = false;
			if(RightHold)
			{
				// Releasing left while right is still held turns right movement back on.
				MainGameLevelController.Instance.PlayerProperty.RightHorizontal = true;
			}
		}

		public void OnTouchRightPanelClick()
		{
			RightHold = true;
			if(MainGameLevelController.Instance.PlayerProperty.LeftHorizontal){return;}
			MainGameLevelController.Instance.PlayerProperty.RightHorizontal = true;
		}

		public void OnTouchUpRightPanelClick()
		{
			MainGameLevelController.Instance.PlayerProperty.RightHorizontal = false;
			RightHold = false;
			if(LeftHold)
			{
				MainGameLevelController.Instance.PlayerProperty.LeftHorizontal = true;
			}
		}

		public void OnContinueClick(){
			PauseGame (null);
			if (PausPanel != null) {
				PausPanel.SetActive(false);
			}
		}

		public void OnReStartClick(){
			PauseGame (null);
			Application.LoadLevel ("MainGame");
		}

		public void OnGoMenuClick(){
			PauseGame (null);
			Application.LoadLevel ("Menu");
		}
	}

}
