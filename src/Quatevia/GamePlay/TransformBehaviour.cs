/*
 * Keeps a background tile in a vertical chain and changes its sprite as it scrolls.
 * BackgroundManager drives it by calling TransformPos and then CheckSprite on each fixed step. In
 * Jumpimg, a tile that reaches EndTag takes the next sprite and snaps directly above FollowObj. In
 * Falling, a tile that reaches FallingEndTag takes an earlier sprite and snaps below
 * FallingFollowObj. Because TransformPos runs first, a flag set by CheckSprite takes effect on the
 * following step.
 */
using UnityEngine;


namespace Quatevia.GamePlay {
    [RequireComponent(typeof(SpriteRenderer))]
    public class TransformBehaviour : MonoBehaviour {

        private bool m_IsFollowObj = false;
        private bool m_IsFollowFallingObj = false;
        /// <summary>
        /// How far back GetBackSprite reaches. The start value of 2 skips the sprite the tile now
        /// shows, and the value rises by one on each falling swap without reset. Example: with five
        /// history items, the swaps give items 3, 2, 1, 0, 0.
        /// </summary>
        private int m_Index = 2;

        private SpriteRenderer m_MasterSprite;
        
        public GameObject FollowObj;
        public Transform EndTag;
        public GameObject FallingFollowObj;
        public Transform FallingEndTag;
        public float FinishDistance;

        void Awake () {
            m_MasterSprite = GetComponent<SpriteRenderer>();
        }

        void FixedUpdate () {
            
            
        }

        public void CheckSprite() {
            if (MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Jumpimg) {
                if (Vector2.Distance(EndTag.position, transform.position) <= FinishDistance) {
                    SwitchSprite();
                    m_IsFollowObj = true;
            
                }
            } else if (MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Falling) {
                if (Vector2.Distance(FallingEndTag.position, transform.position) <= FinishDistance) {
                    SwitchSprite();
                    m_IsFollowFallingObj = true;
                }
            }
        }

        public void TransformPos() {
            if (MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Jumpimg) {
                if (m_IsFollowObj) {
                    float distance = Vector2.Distance(FollowObj.transform.position, transform.position);

                    float size = FollowObj.GetComponent<SpriteRenderer>().bounds.size.y;
                    // Example: FollowObj at y 0 with height 10 and the tile at y -30 give a
                    // distance of 30, so the tile moves to y 10. The next check finds a distance
                    // of 10, which is not greater, and stops following.
                    if (distance > size) {
                        SetPosByFollowObj();
                    } else {
                        m_IsFollowObj = false;
                    }
                }
            } else if (MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Falling) {
                if (m_IsFollowFallingObj) {
                    float distance = Vector2.Distance(FallingFollowObj.transform.position, transform.position);
                    float size = FallingFollowObj.GetComponent<SpriteRenderer>().bounds.size.y;
                    if (distance > size) {
                        SetPosByFollowObj();
                    } else {
                        m_IsFollowFallingObj = false;
                    }
                }
            }
        }

        public void SetPosByFollowObj() {
            if (MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Jumpimg) {
                Vector3 pos = FollowObj.transform.position;
                pos.y += FollowObj.GetComponent<SpriteRenderer>().bounds.size.y;
                transform.position = pos;

                
            } else if (MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Falling) {
                Vector3 pos = FallingFollowObj.transform.position;
                pos.y -= FallingFollowObj.GetComponent<SpriteRenderer>().bounds.size.y;
                transform.position = pos;
            }
        }

        public void SwitchSprite() {
            // Idle also takes the next sprite, which is how the call from Start gives each tile
            // its first sprite; in any other state nothing changes.
            if (MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Jumpimg || MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Idle) {
                m_MasterSprite.sprite = MainGameLevelController.Instance.BgManager.GetNextSprite(gameObject.name);
            } else if (MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Falling) {
                m_MasterSprite.sprite = MainGameLevelController.Instance.BgManager.GetBackSprite(gameObject.name, m_Index ++ );
            }

        }

		
	}
    
}
