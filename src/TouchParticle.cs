/*
 * On each primary mouse press or tap, turns the screen point into a world point and fires the same
 * burst from two particle systems, mouse1 and mouse2, found by name at Awake.
 */
using UnityEngine;
using ParticlePlayground;

public class TouchParticle : MonoBehaviour {

	PlaygroundParticlesC mouse1;
    PlaygroundParticlesC mouse2;

    Vector3 ParticlePos;
	public float _PosZ = 20f;

	void Awake(){

		if (mouse1 == null) {
			mouse1 = GameObject.Find ("mouse1").GetComponent<PlaygroundParticlesC> ();
		}

        if (mouse2 == null)
        {
            mouse2 = GameObject.Find("mouse2").GetComponent<PlaygroundParticlesC>();
        }


	}

	void Update(){

		if (Input.GetMouseButtonDown (0)) {

            // The z value is the distance in front of the main camera, so particles appear _PosZ
            // world units away (20 by default).
            ParticlePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _PosZ));
			PlayParticle(ParticlePos);
            PlayParticle2(ParticlePos);

		}

	}

	void PlayParticle(Vector3 targetPos){

		if (mouse1 != null) {

			// The minimum and maximum positions are the same point, so the whole burst starts
			// exactly at the touch.
			mouse1.Emit (
				100,	// A burst of 100 particles
				targetPos,
				targetPos,
				new Vector3 (-3, -3, -1),						// Velocity randomness min
				new Vector3 (3, 3, 1),						// Velocity randomness max
				Color.white
				);
		}
	}

    void PlayParticle2(Vector3 targetPos)
    {

        if (mouse2 != null)
        {

             mouse2.Emit(
              100,	// A burst of 100 particles
              targetPos,
              targetPos,
              new Vector3(-3, -3, -1),						// Velocity randomness min
              new Vector3(3, 3, 1),						// Velocity randomness max
              Color.white
              );
        }
    }
}
