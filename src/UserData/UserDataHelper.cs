/*
 * Wraps PlayerPrefs integer reads and writes in a lazily created singleton and holds static
 * session flags; the flags live only in memory, while the keys persist through PlayerPrefs.
 */
using UnityEngine;
using Utility;

namespace UserData
{
    public class UserDataHelper
    {
        public static bool FirstTimeOpenApp = false;

        public static bool OnPurchaseGoods = false;

        public const string SkipOpeningMovie = "SkipOpeningMovie";
        private static UserDataHelper m_Instance = null;
        public static UserDataHelper Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new UserDataHelper();
                }
                return m_Instance;
            }
        }


        public int GetIntUserDataByKey(string key)
        {
            // A missing key logs a warning and returns the invalid marker rather than PlayerPrefs'
            // default of 0.
            if (PlayerPrefs.HasKey(key))
            {
                return PlayerPrefs.GetInt(key);
            }
            else
            {
                DebugUtils.LogWarning("Should be found key:" + key);
                // InvalidNumber (-999) marks a missing key; callers test with <= 0 or >= 1 so a
                // missing key counts as unset.
                return Quatevia.Config.Common.InvalidNumber;
            }

        }

        public void SetIntUserDataByKey(string key, int number)
        {
            DebugUtils.Log("Set UserData[" + key + "] Value :" + number);
            // No explicit Save is called; PlayerPrefs writes pending values out on a normal
            // application quit.
            PlayerPrefs.SetInt(key, number);
        }

    }
}
