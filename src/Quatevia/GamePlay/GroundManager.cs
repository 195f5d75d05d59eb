/*
 * Keeps a pool of child ground groups per terrain type and spawns them while the player is in
 * play. Every Duration seconds, Update takes a random pooled group that matches the current
 * background entry's BGType, removes it from the pool, places it and activates it. ResetGameObject
 * puts a group back and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;
using Quatevia.Config;

namespace Quatevia.GamePlay {
	public class GroundManager : MonoBehaviour {

        public GameObject StartPos;
        public float Duration;
        private float m_Time = 0f;
        private Dictionary<TerrainConfig, List<GameObject>> m_CloneObj = new Dictionary<TerrainConfig, List<GameObject>>();
        
        void Start() {
            foreach (Transform child in transform) {
                GroundGroup groupComponent = child.GetComponent<GroundGroup>();
                if (groupComponent != null) {
                    if (!m_CloneObj.ContainsKey(groupComponent.GroupType)) {
                        List<GameObject> newGroup = new List<GameObject>();
                        newGroup.Add(child.gameObject);
                        m_CloneObj.Add(groupComponent.GroupType, newGroup);
                    } else {
                        m_CloneObj[groupComponent.GroupType].Add(child.gameObject);
                    }
                }                
            }
 
        }

        void Update() {
            if (MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Idle
                || MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Die
                || MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Falling) {
                // No time accrues in Idle, Die or Falling, so spawning pauses in those states.
                return;
            }

            m_Time += Time.deltaTime;

            // The timer resets only on a spawn. With an empty pool it keeps running, and a group
            // spawns on the first frame after one is returned.
            if (m_Time >= Duration) {
                GameObject obj = null;
                TerrainConfig bgType = MainGameLevelController.Instance.BgManager.GetCurrBGData().BGType; 
                if (m_CloneObj.ContainsKey(bgType) && m_CloneObj[bgType].Count > 0) {
                    obj = m_CloneObj[bgType][ Random.Range(0, m_CloneObj[bgType].Count) ];
                    m_CloneObj[bgType].Remove(obj);
                }
                if (obj != null) {
                    Vector3 newPos = StartPos.transform.position;
                    // StartPos's world y becomes the group's local y, and local x and z are set to
                    // 0.
                    newPos.x = 0;
                    newPos.z = 0;
                    obj.transform.localPosition = newPos;
                    obj.SetActive(true);
                    m_Time = 0f;
                }
            }
        }

        public void ResetGameObject(GameObject trapObj) {
            GroundGroup gComponent = trapObj.GetComponent<GroundGroup>();
            if (gComponent != null) {
                // The type must have had a pooled child at Start, or this lookup throws
                // KeyNotFoundException.
                m_CloneObj[gComponent.GroupType].Add( trapObj.gameObject );
            }

            trapObj.SetActive(false);
        }
	}

}
