/*
 * Blanks the attached camera: FadeOutAssistance sets its background to FadeOutColor, culls every
 * layer and hides the optional canvas.
 */
using UnityEngine;

public class CameraFadeOutAssistance : MonoBehaviour 
{

	Camera m_Camera;
	public GameObject m_Canvas;
	public Color FadeOutColor ;

	void Awake()
	{
		m_Camera = gameObject.GetComponent<Camera>();
	}

	public void FadeOutAssistance()
	{
		m_Camera.backgroundColor = FadeOutColor;
		m_Camera.cullingMask = 0;
		if(m_Canvas != null){
			m_Canvas.SetActive (false);
		}
	}

}
