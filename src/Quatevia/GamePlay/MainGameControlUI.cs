/*
 * Drives the main-game HUD around a Power value. Power drains over time, tapping adds power while
 * the add switch is on, and eating a coin adds power and restarts the clock. When Power runs out
 * during a jump, the player is sent into the fall. The StartAddPower and StartGame flags are
 * static and reset in Awake, and Instance finds the component by object name.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using UnityEngine.UI;

namespace Quatevia.GamePlay
{
	public class MainGameControlUI : MonoBehaviour
	{

		public GameObject player;

		public Text PowerUI;//player power ui 
		public Image PowerBar; //power bar ui
		public Image Clock;

		public float Power;

		private float PowerLimit = 200f;
		static bool StartAddPower;
		static bool StartGame;
		private float _time = 5f;
		private float clockLimit;
		private float timer;
		private float step = 1f;

		//coin 
		public Text CoinContent;
		private float CurrentCoin;
		private float CoinAddInterval = 1f;
		// Far
		public Text FarContent;

		//sounds
		public AudioOneShotClick OneShotAudio;
        private GameObject _Store;

		//instance
		private static MainGameControlUI instance = null;
		
		public static MainGameControlUI Instance 
		{
			get 
			{
				if(instance == null)
				{
					// Lazy lookup by name, cached after the first call.
					instance = GameObject.Find("MainGameUIControl").GetComponent<MainGameControlUI>();
				}
				return instance;
			}
		}

		void Awake()
		{
			Power = 10f;
			StartAddPower = false;
			StartGame = false;
			timer =0;
			_Store = GameObject.Find ("Store");
			checkAddInterval ();
			 
		}

        void Update()
        {
            PowerUI.text = Power.ToString();
            PowerBar.fillAmount = Power / PowerLimit;


            if (StartAddPower)
            {
                if (Input.GetKeyDown(KeyCode.A) || Input.GetMouseButtonDown(0))
                {
                    addPower(2f); 
                    OneShotAudio.PlayClickOneShot();
                }
            }
            if (StartGame)
            {
                // The clock counts down from 5 s; at zero Power loses 3 (floored at 0) and the
                // clock restarts with 1 s steps, otherwise Power drains 1 per second.
                timer -= Time.deltaTime;

                if(Power > 0){
                    Clock.fillAmount = (timer / clockLimit);
                }else{
                    Clock.fillAmount = 0; 
                }

                if (timer <= 0)
                {
                    Power = Power - 3f > 0 ? (Power - 3f) : 0;
                    timer += step;
                    clockLimit = step;
                }
                else
                {
                    Power -= 1 * Time.deltaTime;
                }

                // The fall starts only from the Jumpimg state.
                if (Power <= 0 && player.GetComponent<Property>().PlayerState == Property.State.Jumpimg)
                {
                    Clock.gameObject.SetActive(false);
                    player.GetComponent<Property>().StartToFalling();
                }
            }
        }

		private void addPower(float power){
			Power += power;
		}

        //public class function for other classes
        public void AddPowerSwitch(bool of)
        {
			StartAddPower = of;
        }

        public void OnStartGame()
        {
            StartGame = true;
            timer = _time;
            clockLimit = _time;
        }

        public void OnEatCoin()
        {
            // Each coin restarts the full 5 s clock and adds 2 Power.
            timer = _time;
            clockLimit = _time;
            Power += 2f;
			addCoin ();
        }

		public void addCoin(){
			// Coins accumulate as a float and the display is truncated, e.g. interval 1.2 after 3
			// coins gives 3.6, shown as 3.
			CurrentCoin += CoinAddInterval;
			CoinContent.text = ((int)CurrentCoin).ToString ();
		}

		public void updateFarContent(float far){
			FarContent.text = far.ToString("0");
		}

		public void OnDeadToSaveCoin(){
			if (_Store != null) {
				// Saves the truncated coin count, and only when a "Store" object exists.
				StoreInventory.GiveItem ("currency_coin", (int)CurrentCoin);
			}
		}

		public void ReviveGetPower(){
			if (_Store != null) {
				// Revive power is 20 plus 5 per level of entry 4, e.g. level 3 gives 35.
				Power = 20f + (TrapPropertyManager.Instance.get_DataByKey (4).getLevelInfo () * 5);
			} else {
				Power = 20f;
			}
		}

		public void OnPlayAudio(AudioClip clip)
		{
			if (Music.MusicManager.Instance != null) {
				Music.MusicManager.Instance.Play(clip);
			}
		}

		private void checkAddInterval()
		{
			UserData.PlayerType.Instance.Init ();
			float LevelData = _Store != null ? TrapPropertyManager.Instance.get_DataByKey (3).getLevelInfo () : 0;
			float DevilData = UserData.PlayerType.Instance.m_PlayerBuffs [3].DoCompute (false,0);
			// Scales the coin value by the combined percentages, e.g. a buff of 10 and a level of
			// 20 give 1 × 1.3 = 1.3 per coin.
			CoinAddInterval = CoinAddInterval * (1 + ((DevilData + LevelData) / 100));
		}
	}
}
