/*
 * Waits for the opening animation to run its full length, then records it as seen and loads Title;
 * a click skips to Title only once that record exists.
 */
using UnityEngine;
using System.Collections;
using UserData;

public class OpeningUIController : MonoBehaviour {

    public Animator Ani;
    bool IsReady;



	// Update is called once per frame
	void Update () {

        if (Ani != null)
        {
            if (!IsReady)
            {
                // A normalizedTime above zero means layer 0 has started playing; IsReady ensures
                // the wait coroutine is started only once.
                if (Ani.GetCurrentAnimatorStateInfo(0).normalizedTime > 0)
                {
                    StartCoroutine(WaitForChangeScene(Ani.GetCurrentAnimatorStateInfo(0).length));
                    IsReady = true;
                }
            }
           
        }

        // A missing key reads as the negative invalid marker, so the first viewing can't be
        // skipped.
        if (Input.GetMouseButtonDown(0) && UserDataHelper.Instance.GetIntUserDataByKey("SkipOpeningMovie") >= 1)
        {
            Application.LoadLevel("Title");
        }
	}

    IEnumerator WaitForChangeScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        UserDataHelper.Instance.SetIntUserDataByKey("SkipOpeningMovie", 1);
        Application.LoadLevel("Title");
    }



}
