/*
 * Drives the main menu. Awake spawns the selected character model, and Start fills in the
 * best-score texts and attaches that character's particle effect. After a short delay it grants a
 * one-time starter gift and shows a banner ad unless ads were bought. m_MenuStatus records whether
 * the store panel is open, so the back button either closes the store or leaves for the title
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Music;
using Utility;


public class MenuControlUI : MonoBehaviour {

	public GameObject StoreUI;
	public Text BestFly;
	public Text BestScore;
	MenuStatus m_MenuStatus;
    private GameObject playerModel;
    public Transform ModelPos;
    public Transform ParticlePos;

    public ParticleController _ParticleController;

    public enum MenuStatus
	{
		BaseUI,
		OnStoreUIOpen,
	}

    void Awake()
    {
        // This runs in Awake so the model already sits under ModelPos before Start attaches
        // particles to transforms.
        UpdateModel();
    }
    // Use this for initialization
	void Start () {
		m_MenuStatus = MenuStatus.BaseUI;
		BestFly.text = PlayerPrefs.GetInt ("BestFly").ToString ();
		BestScore.text = PlayerPrefs.GetInt ("BestScore").ToString ();

        // The devil009 character has its effect anchored to the model position itself; every other
        // character uses ParticlePos.
        if (UserData.PlayerType.Instance.CharacterData.getName() == "devil009")
        {
            _ParticleController.EnableParticleByName(UserData.PlayerType.Instance.CharacterData.getName(), ModelPos);
        }
        else
        {
            _ParticleController.EnableParticleByName(UserData.PlayerType.Instance.CharacterData.getName(), ParticlePos);
        }

        StartCoroutine(CheckGiveGift(0.5f));

    }

    IEnumerator CheckGiveGift(float delay)
    {
        yield return new WaitForSeconds(delay);
        // A missing key returns the negative invalid marker, so a fresh install passes this test
        // and gets 100 coins and 3 soulstones once, after which the key is set to 1.
        if (UserData.UserDataHelper.Instance.GetIntUserDataByKey("FirstStartGame") <= 0)
        {
            Soomla.Store.StoreInventory.GiveItem("currency_coin", 100);
            Soomla.Store.StoreInventory.GiveItem("currency_soulstone", 3);
            UserData.UserDataHelper.Instance.SetIntUserDataByKey("FirstStartGame", 1);
        }
        // Banner ads show only while the no_ads item balance is zero.
        if (Soomla.Store.StoreInventory.GetItemBalance("no_ads") == 0)
        {
            Service.GoogleADControl.Instance.ShowBanner();
        }
     
    }


    public void OnPlayAudio(AudioClip clip)
    {
        if (MusicManager.Instance != null)
        {
            MusicManager.Instance.Play(clip);
        }
    }

    public void OnUpgradeUIBtn()
	{
		StoreUI.SetActive (true);
		Service.GoogleADControl.Instance.HideBanner();
		m_MenuStatus = MenuStatus.OnStoreUIOpen;
        _ParticleController.OnOpenshopuiParticleSwitch(false);
    }

    public void OnBackBtn()
	{
		// Back from the store closes it and restores the banner and particle that OnUpgradeUIBtn
		// hid; back from the plain menu hides the banner and loads Title.
		switch (m_MenuStatus) {
		case MenuStatus.BaseUI:
			Service.GoogleADControl.Instance.HideBanner();
            Application.LoadLevel ("Title");
			break;
		case MenuStatus.OnStoreUIOpen:
			StoreUI.SetActive (false);
			Service.GoogleADControl.Instance.ShowBanner();
			m_MenuStatus = MenuStatus.BaseUI;
            _ParticleController.OnOpenshopuiParticleSwitch(true);
            break;
		default:
			break;
		}
	}

	
	public void OnRankBtn()
	{
        if (!Social.localUser.authenticated)
        {
            Service.LeaderboardManager.AuthenticateToGameCenter();
        }
        Service.LeaderboardManager.ShowLeaderboard();
    }

	public void OnAchiBtn()
	{
        if (!Social.localUser.authenticated)
		{
			Service.LeaderboardManager.AuthenticateToGameCenter ();
		}
		Service.LeaderboardManager.ShowAchievements ();
	}

    public void OnStartBtn() {

       

        Application.LoadLevel("MainGame");
    }

    public void ChoiceCharacterBtn()
    {
        Application.LoadLevel("ChoiceCharacter");
    }


    private void UpdateModel()
    {
        UserData.PlayerType.Instance.Init();

        playerModel = UserData.PlayerType.Instance.PlayerModel;

        GameObject go = Instantiate(playerModel, ModelPos.localPosition, playerModel.gameObject.transform.localRotation) as GameObject;
        go.transform.SetParent(ModelPos);
        // The clone's scale is forced to 0.2 after parenting, whatever the prefab's own scale is.
        go.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

    }



}
