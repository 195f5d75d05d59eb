/*
 * Moves its object by the player's displacement, scaled by frame time and SpeedRate. Update does
 * so only when AutoRun is set, and BackgroundManager calls Move directly.
 */
using UnityEngine;

namespace Quatevia.GamePlay {
    public class MovementBehaviour : MonoBehaviour {

        public Transform Target;
        public bool AutoRun;
        public bool Soomthy;
        public AxsiConfig MoveByAxsi = AxsiConfig.YAxis;
        public float SpeedRate = 1f;

        public enum AxsiConfig {
            XAxis, 
            YAxis,
            ZAxis
        }

        public void Update () {
            if (AutoRun) {
                Move();
            }
        }

        public void Move() {
            
            float displacement = MainGameLevelController.Instance.PlayerProperty.Displacement * Time.deltaTime * SpeedRate;
            if (Soomthy) {
                // MoveTowards with a negative step moves the object away from Target by that
                // distance.
                transform.position = Vector3.MoveTowards(transform.position, Target.position, -1 * displacement);
            } else {
                switch (MoveByAxsi) {
                    case AxsiConfig.XAxis:
                        // Translate uses local axes, so a negative displacement moves the object
                        // backwards along the chosen axis.
                        transform.Translate(new Vector3(displacement, 0f, 0f));
                        break;

                    case AxsiConfig.YAxis:
                        transform.Translate(new Vector3(0f, displacement, 0f));
                        break;

                    case AxsiConfig.ZAxis:
                        transform.Translate(new Vector3(0f, 0f, displacement));
                        break;
                }
            }
        }

    }

}
