/*
 * Runs the main-game flow around a PlayMaker FSM. It sets up the level controller on Awake,
 * releases it on destroy, and sends the FSM either a death event or Continue. On a fall,
 * ShowReviveUI updates the soul-stone counts. CheckReviveSkill then either grants a revive from a
 * character buff or shows the revive panel, whose button handlers and the ad handler send
 * Continue. Store and banner steps run only when a scene object named Store exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;
using Quatevia.Config;
using Quatevia.GamePlay;


namespace Quatevia.GamePlay {
	public class GameStatesManager : MonoBehaviour {
        public MinusUITime TimeShower;
        public PlayMakerFSM Fsm;
        /// <summary>
        /// True once a revive is granted; Update then sends RealDie instead of ToDie.
        /// </summary>
        public bool UseSoulStone = false;

        public GameObject ReviveUI;
        public Text SoulStoneContent;
        public Text ReviveSoulStoneContent;

        private GameObject _Store = null;

        void Awake() {
            MainGameLevelController.Instance.Init();//場景init
            _Store = GameObject.Find("Store");
        }

		void Start() {
			if (_Store != null)
				Service.GoogleADControl.Instance.ShowBanner ();
		}

        // Update is called once per frame
        void Update() {
            // The event is sent on every frame that the state stays Falling, not just once.
            if (MainGameLevelController.Instance.PlayerProperty.PlayerState == Property.State.Falling) {
                if (UseSoulStone) {
                    Fsm.SendEvent("RealDie");
                } else {
                    Fsm.SendEvent("ToDie");
                }
            }
        }

        void OnDestroy() {
            MainGameLevelController.Instance.Release();
        }

		
		#region Control on Flow of Game
		public void StartAddPower() {

			if (TimeShower != null) {
                TimeShower.SecTime = 5f;
			}
			
		    MainGameControlUI.Instance.AddPowerSwitch(true);
		}
		
		public void StartLaunch() {
            if (TimeShower != null) {
                TimeShower.SecTime = 3f;
            }

		}
		
		public void Began() {
		   MainGameLevelController.Instance.PlayerProperty.PlayerState = Property.State.Jumpimg;	    
		}


/// <summary>
/// 接收球掉到地上的訊息 by GameStatesManager_FSM by LevelController_Logic
/// </summary>
		public void ShowReviveUI(){

			if (_Store != null) {
				// The balance is read through Currencies[1], but ReviveOrNotBtn takes the literal
				// currency_soulstone id, so both must name the same currency.
				SoulStoneContent.text = StoreInventory.GetItemBalance(StoreInfo.Currencies[1].ItemId).ToString();
                if (StoreInventory.GetItemBalance(StoreInfo.Currencies[1].ItemId) == 0) {
                    ReviveSoulStoneContent.color = Color.red;
                    ReviveSoulStoneContent.transform.parent.gameObject.GetComponent<Button>().enabled = false;
                }
			}

			CheckReviveSkill();
		}
		/*確認靈魂碎片，看有沒有這個技能，增加確認量即可，需要才讓玩家手選*/
		private void CheckReviveSkill()
		{
			int countOfSkill = UserData.PlayerType.Instance.CharacterData.getBuffData().Count;
			
			if (countOfSkill != 0) 
			{
				for(int i = 0 ;i<countOfSkill;i++)
				{
					// A buff qualifies when its TrapType is 4 past RePeInt and its BuffValue
					// equals BoolConfig.True. Each qualifying buff sends Continue again.
					if((int)UserData.PlayerType.Instance.CharacterData.getBuffData()[i].TrapType-(int)TrapTypeConfig.RePeInt==4
					   &&UserData.PlayerType.Instance.CharacterData.getBuffData()[i].BuffValue==(int)BoolConfig.True)
					{
						UseSoulStone = true;
                        Fsm.SendEvent("Continue");//調整繼續紐
					}
				}
			}
			
			// The panel also stays hidden if an earlier revive already left UseSoulStone true.
			if (UseSoulStone == false)
				ReviveUI.SetActive(true);
			
		}
		
		public void ReviveOrNotBtn(bool revive){
				
			// With a store, a revive needs a positive balance and otherwise does nothing. Without
			// a store, or when the player declines, the choice is applied with no charge.
			if(_Store != null && revive==true){
				
				if(StoreInventory.GetItemBalance(StoreInfo.Currencies[1].ItemId)>0){
					
					StoreInventory.TakeItem("currency_soulstone",1);
					
					SoulStoneContent.text = StoreInventory.GetItemBalance(StoreInfo.Currencies[1].ItemId).ToString();
		
					UseSoulStone = revive;
					Fsm.SendEvent("Continue");
					ReviveUI.SetActive(false);
				}
			}
			else{
				UseSoulStone = revive;
				Fsm.SendEvent("Continue");//調整繼續紐
				ReviveUI.SetActive(false);
			}
		}

		public void AdsDoRevive(){

            UseSoulStone = true;
            Fsm.SendEvent("Continue");
            ReviveUI.SetActive(false);
			
		}

        public void WatchAdsRevive(){
            if(UserData.UnityAdsTempData.OnPlayAds == false)
                StartCoroutine(UnityAds.Instance.WatchAdsRevive()) ;
        }

		#endregion
	    
	}
}
