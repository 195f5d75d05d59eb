/*
 * Spins the object about its local z axis at MoveSpeed degrees per second.
 */
using UnityEngine;

public class RollingItem : MonoBehaviour {

	public float MoveSpeed;
	void Update () {
	
		transform.Rotate(0f,0f,MoveSpeed * Time.deltaTime);

	}
}
