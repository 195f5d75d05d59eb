/*
 * Plays the game-over results sequence in stages driven from Update. The distance counts up first,
 * then the score once the distance FSM reaches End. Next the boom FSM starts, then crack sprites
 * are stepped onto the earth, and finally the destruction percentage counts up and unlocks
 * achievements. Each count-up takes ShowScoreRunTime seconds, and the screenshot methods hand
 * sharing off to FBHelper.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Quatevia.GamePlay;
using HutongGames.PlayMaker;
using Music;
using Utility;
using Service;

public class ScoreControlUI : MonoBehaviour {

	public Image Earth;
	public Sprite[] BrockenSprite;
	public Text ShowScoreText;
	public float BrockenSpriteChangeTime = 0.5f;
	float m_Score;
    int m_BrockenLevel;
	int m_BrockenIndex;
	/// <summary>
	/// Countdown before crack stepping may begin: it starts at 3 seconds, is set to 1 on the
	/// full-destruction path and to BrockenSpriteChangeTime between cracks.
	/// </summary>
	float m_BTimer;

	float m_TempShowScore;
	bool m_ShowScoreDone;
	public float ShowScoreRunTime;

	public AudioClip ScoreFX;
    public AudioClip ScoreEndFX;


    public GameObject AskUI;
    public GameObject SuccessUI;

    public PlayMakerFSM BoomFsm;
    public PlayMakerFSM ScoreFsm;



    bool m_ShowDistanceDone;
    float m_TempShowDistance;
    float m_Distance;
    public Text ShowDistanceText;
    public PlayMakerFSM DistanceFsm;


    bool m_ShowEarthRateDone;
    float m_TempShowEarthRate;
    float m_EarthRate;
    public Text ShowEarthRateText;
    public PlayMakerFSM EarthRateFsm;
    

    public GameObject ToFBUI;
    public Button ScreenshotBtn;


    void Start () {
		m_Score = GameOverControlUI.CurrentScore;
        m_BrockenLevel = (int)GameOverControlUI.BrockenLevel;
        m_Distance = Property.TotalDistance;
        // The level maps linearly to a percentage over eight levels: level 4 gives 50 and level 8
        // gives exactly 100, which the == 100 tests below rely on.
        m_EarthRate = GameOverControlUI.BrockenLevel * 100f / 8f;

        // Zero or negative run times fall back to 2 seconds, which also keeps the per-frame
        // increments from dividing by zero.
        if (ShowScoreRunTime <= 0)
		{
			ShowScoreRunTime = 2f;
		}

		m_BTimer = 3f;
        DebugUtils.Log(m_BrockenLevel.ToString());

    }



    void Update () {
		m_BTimer -= Time.deltaTime;

        ShowDistanceUpdate();


        ShowScoreUpdate();


        // While the boom FSM stays in Start, this event is sent again each frame until the FSM
        // leaves that state.
        if (m_ShowScoreDone && BoomFsm != null && BoomFsm.ActiveStateName == "Start")
        {
            // A fully destroyed earth gets the super animation and waits only 1 more second before
            // ShowBrockenEarth runs.
            if (m_EarthRate == 100)
            {
                BoomFsm.SendEvent("ToSuper");
                m_BTimer = 1f;
            }
            else
            {
                BoomFsm.SendEvent("Begin");
            }
        }
        if (m_BTimer <= 0f)
        {
            ShowBrockenEarth();
        }

    }


    void ShowDistanceUpdate()
    {
        if (m_ShowDistanceDone)
        {
            return;
        }

        // Adds target divided by run time per second, so the shown value reaches the target after
        // ShowScoreRunTime seconds: 1000 over 2 seconds climbs by 500 per second.
        m_TempShowDistance += m_Distance / ShowScoreRunTime * Time.deltaTime;

        // A target of zero fails this test on the first frame, so the final value and the end
        // sound come at once.
        if (m_TempShowDistance < m_Distance)
        {
            ShowDistanceText.text = m_TempShowDistance.ToString("0");

            if (Music.MusicManager.Instance != null)
            {
                Music.MusicManager.Instance.Play(ScoreFX);
            }

        }
        else
        {
            ShowDistanceText.text = m_Distance.ToString("0") ;
            m_ShowDistanceDone = true;
            if (Music.MusicManager.Instance != null)
            {
                Music.MusicManager.Instance.Play(ScoreEndFX);
            }

            if (DistanceFsm != null)
            {
                DistanceFsm.SendEvent("Begin");
            }
        }

    }


    void ShowEarthRateUpdate()
    {
        if (m_ShowEarthRateDone)
        {
            return;
        }

        // The rate text's parent panel is switched on the first time this count-up runs.
        if (!ShowEarthRateText.gameObject.transform.parent.gameObject.activeSelf)
        {
            ShowEarthRateText.gameObject.transform.parent.gameObject.SetActive(true);
        }

        m_TempShowEarthRate += m_EarthRate / ShowScoreRunTime * Time.deltaTime;


        if (m_TempShowEarthRate < m_EarthRate)
        {
            ShowEarthRateText.text = m_TempShowEarthRate.ToString("0");

            if (Music.MusicManager.Instance != null)
            {
                Music.MusicManager.Instance.Play(ScoreFX);
            }

        }
        else
        {
            ShowEarthRateText.text = m_EarthRate.ToString("0");
            m_ShowEarthRateDone = true;
            if (Music.MusicManager.Instance != null)
            {
                Music.MusicManager.Instance.Play(ScoreEndFX);
            }

            if (EarthRateFsm != null)
            {
                EarthRateFsm.SendEvent("Begin");
            }

            // The thresholds nest: 62.5 unlocks only the 50 achievement, 87.5 unlocks 50 and 80,
            // and 100 unlocks all three.
            if (m_EarthRate >= 50)
            {
                Service.LeaderboardManager.UnlockAchi("ACHIEVEMENT_ID_50");
                if (m_EarthRate >= 80)
                {
                    Service.LeaderboardManager.UnlockAchi("ACHIEVEMENT_ID_80");
                    if (m_EarthRate == 100)
                    {
                        Service.LeaderboardManager.UnlockAchi("ACHIEVEMENT_ID_100");
                    }
                }


            }


        }




    }




    void ShowBrockenEarth()
    {

        // Each new crack, and the rate count-up, waits for the boom animation to reach its end
        // state.
        if (BoomFsm.ActiveStateName != "End")
        {
            return;
        }

        // Once the index reaches the level, or at 100 where no cracks are stepped at all, each
        // later call only advances the rate count-up.
        if (m_BrockenIndex >= m_BrockenLevel || m_EarthRate == 100)
        {

            ShowEarthRateUpdate();

            return;
        }

        // Incrementing before indexing means slot 0 is never shown here, and the array needs at
        // least BrockenLevel + 1 entries.
        m_BrockenIndex++;

        Earth.sprite = BrockenSprite[m_BrockenIndex];
        m_BTimer = BrockenSpriteChangeTime;

    }





    void ShowScoreUpdate()
    {
        if (m_ShowScoreDone)
        {
            return;
        }

        // The score waits for the distance FSM to reach End; with no distance FSM assigned, it
        // starts at once.
        if (DistanceFsm != null && DistanceFsm.ActiveStateName != "End")
        {
            return;
        }

        

        m_TempShowScore += m_Score / ShowScoreRunTime * Time.deltaTime;
        if (m_TempShowScore < m_Score)
        {
            ShowScoreText.text = m_TempShowScore.ToString("0");

            if (Music.MusicManager.Instance != null)
            {
                Music.MusicManager.Instance.Play(ScoreFX);
            }

        }
        else
        {
            ShowScoreText.text = m_Score.ToString("0");
            m_ShowScoreDone = true;
            if (Music.MusicManager.Instance != null)
            {
              
                Music.MusicManager.Instance.Play(ScoreEndFX);
            }

            if (ScoreFsm != null)
            {
                ScoreFsm.SendEvent("Begin");
            }
        }
    
    }


    public void OnRestart()
    {
       
        Application.LoadLevel("MainGame");
    }






	public void OnTackScreenshot()
	{
	
        // Without a valid token, the first press only requests a publish token, and a later press
        // is needed to take the screenshot.
        if (FBHelper.Instance.CheckToken())
        {
            StartCoroutine(FBHelper.Instance.TakeScreenshot());
            // Shows the share prompt 0.8 seconds after the screenshot coroutine starts.
            StartCoroutine(WaitForSecond());
        }
        else
        {
            FBHelper.Instance.GetPublishToken();
        }
	

	}

    public IEnumerator WaitForSecond()
    {
        yield return new WaitForSeconds(0.8f);
        ToFBUI.SetActive(true);
    }

    public void OnSendScreenhot(bool sendOrNot)
    {
        // Sending hides the prompt panels, disables the screenshot button and shows the success
        // panel; declining only closes the ask panel.
        if (sendOrNot)
        {
            if (FBHelper.Instance.CheckToken())
            {
                StartCoroutine(FBHelper.Instance.SendScreenshot());
                AskUI.SetActive(false);
                ToFBUI.SetActive(false);
                ScreenshotBtn.interactable = false;
                SuccessUI.SetActive(true);
            }
            else
            {
                FBHelper.Instance.GetPublishToken();
            }
        }
        else
        {
            AskUI.SetActive(false);
        }
    }

    public void OnCloseSuccessUI()
    {
        SuccessUI.SetActive(false);
    }

    public void BackToMenu()
    {
        Application.LoadLevel("Menu");
    }

    public void OnPlayAudio(AudioClip clip)
    {
        if (MusicManager.Instance != null)
        {
            MusicManager.Instance.Play(clip);
        }
    }


}
