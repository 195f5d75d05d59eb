/*
 * Sets a 30 fps target at start, then disables itself so Update and OnGUI stop being called.
 */
using UnityEngine;

namespace Utility {
	public class FPSDisplay : MonoBehaviour
	{   
	   	public Color FontColor = Color.white;

		void Start() {
			Application.targetFrameRate = 30;
			
			this.enabled = false;
		}
		
		void Update() 
		{
		}
		
		void OnGUI()
		{
		}
	}
}
