/*
 * One pooled ground piece of a terrain type. Enabling it reactivates its disabled children, and
 * DestoryGround returns it to GroundManager's pool, which deactivates it.
 */
using UnityEngine;
using Quatevia.Config;

namespace Quatevia.GamePlay {
    public class GroundGroup : MonoBehaviour {
        public TerrainConfig GroupType;

        void OnEnable() {
            foreach (Transform child in transform) {
                if (!child.gameObject.activeSelf) {
                    child.gameObject.SetActive(true);
                }
            }

        }

        public void DestoryGround() {
            MainGameLevelController.Instance.LevelGroundManager.ResetGameObject(gameObject);
        }
    }
}
