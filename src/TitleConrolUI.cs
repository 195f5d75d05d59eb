/*
 * Runs the title screen. On the first visit in a session it initializes the social login helper
 * and authenticates the leaderboard user. Update then moves the title FSM out of its loading state
 * once the login status is known. Buttons open external pages, quit, start a purchase restore, or
 * leave for Menu or Credits; those last two set the static flag that skips initialization on later
 * visits.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Utility;
using UserData;
using Service;

public class TitleConrolUI : MonoBehaviour {

	public PlayMakerFSM TitleFsm;

    public GameObject FBMessage;
    public GameObject RestoreMessage;
    public GameObject RestoreBtn;

    void Start () {

        if (!UserDataHelper.FirstTimeOpenApp)
        {
            FBHelper.Instance.Init();
            LeaderboardManager.AuthenticateToGameCenter();
        }

        // OnRestore is written as 1 after a restore, so the button stays hidden in later sessions;
        // a missing key returns the invalid marker and keeps the button shown.
        if (UserDataHelper.Instance.GetIntUserDataByKey("OnRestore") == 1)
        {
            RestoreBtn.SetActive(false);
        }

        
    }
	
	void Update () {
		if (TitleFsm.ActiveStateName == "Loding")
        {
            // No event is sent until initialization finishes, so the FSM waits in Loding.
            if (FBHelper.Instance.IsInitialized && FBHelper.Instance.IsLoggedin)
            {
                TitleFsm.SendEvent("ToEnd");

            }
            else if (FBHelper.Instance.IsInitialized)
            {
                TitleFsm.SendEvent("ToLogin");
            }

        }
	}



    public void OnPlayAudio(AudioClip clip)
    {
        if (Music.MusicManager.Instance != null)
        {
            Music.MusicManager.Instance.Play(clip);
        }
    }

    public void OnCreditsBtn()
    {
        UserDataHelper.FirstTimeOpenApp = true;
        Application.LoadLevel("Credits");
    }

    public void OnCloseFB()
    {
        if (FBMessage != null)
        {
            FBMessage.SetActive(false);
        }
    }

    public void OnFBLogin()
    {
        FBHelper.Instance.OnFBLogin();

        if (FBMessage != null)
        {
            FBMessage.SetActive(false);
        }
    }

    public void OnFBLogout()
    {
    }

	public void OnFaceBookBtn()
	{
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Application.OpenURL("https://www.facebook.com/examplestudiocn/?fref=ts");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/examplestudio/?fref=ts");
        }
	}

	public void OnTwitterBtn()
	{
		Application.OpenURL ("https://twitter.com/Example_Studio");
	}

	public void OnExitBtn()
	{
		Application.Quit ();
	}

	public void OnStartBtn(){

        UserDataHelper.FirstTimeOpenApp = true;
        Application.LoadLevel ("Menu");

	}


    public void OnReStoreBtn()
    {
        // This needs a scene object named Store carrying MyStore; the restore is started and
        // recorded so the button does not come back.
        GameObject.Find("Store").gameObject.GetComponent<Quatevia.IAPStore.MyStore>().RestoreBtn();
        RestoreMessage.SetActive(true);
        RestoreBtn.SetActive(false);
        UserDataHelper.Instance.SetIntUserDataByKey("OnRestore" , 1);
    }

    public void CloseRestoreMassge()
    {
        RestoreMessage.SetActive(false);
    }




    public void OnStarClick()
    {
        Application.OpenURL("market://details?id=com.example.game");
    }

}
