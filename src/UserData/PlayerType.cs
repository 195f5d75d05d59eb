using UnityEngine;
using Quatevia.Character;
using Quatevia.Config;

namespace UserData
{
    /// <summary>
    /// The chosen character: its index kept in PlayerPrefs, its data, model and trait buffs.
    /// </summary>
    public class PlayerType
    {
        private static PlayerType m_Instance = null;
        public static PlayerType Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new PlayerType();
                }
                return m_Instance;
            }
        }

        public int NowChoiceModle
        {
            get { return PlayerPrefs.GetInt("NowChoiceModle"); }
            set { PlayerPrefs.SetInt("NowChoiceModle", value); }
        }

        public CharacterData CharacterData;
        public GameObject PlayerModel;

        /// <summary>
        /// One buff per trait slot (trap type less RePeInt): magnet, speed-up, shield, money bonus,
        /// revive.
        /// </summary>
        public PlayerBuff[] m_PlayerBuffs = new PlayerBuff[5];

        public void Init()
        {
            CharacterData = CharacterDataManager.Instance.getCharacterDataByIndex(NowChoiceModle);
            PlayerModel = Resources.Load<GameObject>("Prefabs/Characters/" + CharacterData.getName());

            for (int i = 0; i < m_PlayerBuffs.Length; i++)
            {
                // An empty buff adds 0, so it leaves values as they are.
                m_PlayerBuffs[i] = new PlayerBuff(0, 0, 0, 0, true);
                foreach (BuffData buff in CharacterData.getBuffData())
                {
                    if ((int)buff.TrapType - (int)TrapTypeConfig.RePeInt == i)
                    {
                        m_PlayerBuffs[i] = new PlayerBuff((int)buff.Compute, (int)buff.AppearCompute, buff.BuffValue, buff.AppearBuffValue, false);
                    }
                }
            }
        }
    }
}
