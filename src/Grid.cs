/*
 * Draws a grid as scene gizmos in the plane z = Z_Axis while Enable is set. Lines are spaced
 * Height apart vertically and Width apart horizontally, in a window around the camera currently
 * drawing gizmos.
 */
using UnityEngine;

public class Grid : MonoBehaviour
{   
	public float Z_Axis = 0;	
	
	public float Width = 32;
	public float Height = 32;
	public Color GridColor = Color.white;
	public bool Enable = true;

	void Start() {
	}
	
	void Update() {
	}

	void OnDrawGizmos()
	{
        if (!Enable)
            return;

		Vector3 pos = Camera.current.transform.position;
        
        Gizmos.color = GridColor;

        float y = pos.y - 800.0f;
        while (y < pos.y + 800.0f)
        {
            // Snaps each line to a multiple of Height. For example, y = -790 with Height 32 gives
            // Floor(-24.69) = -25, so the line is drawn at -800.
            Gizmos.DrawLine(new Vector3(-1000000.0f, Mathf.Floor(y / Height) * Height, Z_Axis), new Vector3(1000000.0f, Mathf.Floor(y / Height) * Height, Z_Axis));
            y += Height;
        }

		float x = pos.x - 1200.0f;
        while (x < pos.x + 1200.0f)
        {
            Gizmos.DrawLine(new Vector3(Mathf.Floor(x / Width) * Width, -1000000.0f, Z_Axis), new Vector3(Mathf.Floor(x / Width) * Width, 1000000.0f, Z_Axis));
			x += Width;
		}
	}
}
