/*
 * Scrolls the child objects tagged Background and supplies their sprites from an ordered list of
 * entries. Awake collects the tiles, Start gives each tile its first sprite and Update moves them.
 * GetNextSprite advances one position that all tiles share and records, per tile name, which entry
 * each sprite came from. GetBackSprite uses that record to hand a tile its earlier sprites in
 * reverse while the player falls.
 */
using UnityEngine;
using System.Collections.Generic;
using Quatevia.Config;


namespace Quatevia.GamePlay {
    #region BackgroundManager

    public class BackgroundManager : MonoBehaviour {

        public BackgroundData[] BackgroundDatas;

        /// <summary>
        /// The entry in BackgroundDatas that the next GetNextSprite call draws from; all tiles
        /// share it.
        /// </summary>
        private int m_CurrentIndex = 0;
        private int m_CurrentSubIndex = 0;
        /// <summary>
        /// For each tile name, the entry indices handed to that tile in order, oldest first.
        /// </summary>
        private Dictionary<string, List<int>> m_DirtyIndex = new Dictionary<string, List<int>>();
        private List<MovementBehaviour> m_BgMoveBehaviour = new List<MovementBehaviour>();
        private List<TransformBehaviour> m_BgTransformBehaviour = new List<TransformBehaviour>();

        void Awake() {
            foreach (Transform child in transform) {
                if (child.tag == "Background") {
                    m_BgMoveBehaviour.Add( child.GetComponent<MovementBehaviour>() );
                    m_BgTransformBehaviour.Add( child.GetComponent<TransformBehaviour>() );
                    
                }
            }
        }

        void Start() {
            foreach (TransformBehaviour bg in m_BgTransformBehaviour) {
                bg.SwitchSprite();
            }
        }

        void Update() {
            foreach (MovementBehaviour item in m_BgMoveBehaviour) {
                item.Move();
            }
        }

        /// <summary>
        /// Repositions every tile, then checks whether it needs a new sprite.
        /// </summary>
        void FixedUpdate () {

            foreach (TransformBehaviour bg in m_BgTransformBehaviour) {
                bg.TransformPos();
                bg.CheckSprite();
            }

        }
 
        void LateUpdate() {

        }

        public Sprite GetNextSprite(string key) {
            if (!m_DirtyIndex.ContainsKey(key)) {
                m_DirtyIndex.Add(key, new List<int>());
            }
            m_DirtyIndex[key].Add(m_CurrentIndex);

            // Get Sprite.
            Sprite spr = BackgroundDatas[m_CurrentIndex].BackgroundSprite;

            // Change state.
            m_CurrentSubIndex++;
            // Example: with Count 3, an entry serves three calls, and the third call leaves the
            // entry. The sub-index is at least 1 here, so Count 0 acts like 1. Count -1 with Next
            // -1 enters this branch but never advances, so that entry repeats forever.
            if (BackgroundDatas[m_CurrentIndex].Count <= m_CurrentSubIndex) {
                if (BackgroundDatas[m_CurrentIndex].Next != -1) {
                    m_CurrentIndex = BackgroundDatas[m_CurrentIndex].Next;
                } else if (BackgroundDatas[m_CurrentIndex].Count != -1) {
                    m_CurrentIndex ++;
                    
                    // Past the end, the last entry is reused for every later call.
                    if (m_CurrentIndex >= BackgroundDatas.Length) {
                        m_CurrentIndex = BackgroundDatas.Length - 1;
                    }
                }

                m_CurrentSubIndex = 0;
            }

            return spr;
        }

        public Sprite GetBackSprite(string key, int index) {
            // The latest history item is the sprite now shown, so index 1 returns it and index 2
            // returns the one before it. Example: history [0, 0, 1, 2] with index 2 gives entry 1,
            // and an index of 5 or more clamps to entry 0. The key must already have a history,
            // which GetNextSprite creates.
            int checkIndex = m_DirtyIndex[key].Count - index;
            if (checkIndex < 0) {
                checkIndex = 0;
            }
            
            return BackgroundDatas[m_DirtyIndex[key][checkIndex]].BackgroundSprite;
        }

        /// <summary>
        /// Gets the current background data.
        /// </summary>
        /// <returns>The current background data.</returns>
        public BackgroundData GetCurrBGData() {
            return BackgroundDatas[m_CurrentIndex];
        }
        /// <summary>
        /// Gets the previous background data.
        /// </summary>
        /// <returns>The previous background data.</returns>
        public BackgroundData GetPreBGData() {
            int checkIndex = m_CurrentIndex -1;
            if (checkIndex < 0) {
                checkIndex = 0;
            }

            return BackgroundDatas[checkIndex];
        }


        /// <summary>
        /// Gets the next background data.
        /// </summary>
        /// <returns>The next background data.</returns>
        public BackgroundData GetNextBGData() {
            int checkIndex = m_CurrentIndex +1;
            if (checkIndex >= BackgroundDatas.Length) {
                checkIndex = m_CurrentIndex;
            }
            
            return BackgroundDatas[checkIndex];
        }


    }

    #endregion

    #region BackgroundData

    [System.Serializable]
    public class BackgroundData {
        public TerrainConfig BGType;
        public int Priority = 0;
        public Sprite BackgroundSprite = null;
        public int Count = 1;
        /// <summary>
        /// The entry to jump to once Count is used up; -1 steps to the following entry instead.
        /// </summary>
        public int Next = -1;

        public BackgroundData() { }
    }
     
    #endregion

}
