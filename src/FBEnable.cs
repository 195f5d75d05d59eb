/*
 * Hides its own GameObject at Start when the static first-open flag is already set.
 */
using UnityEngine;
using UserData;

public class FBEnable : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (UserDataHelper.FirstTimeOpenApp)
        {
            this.gameObject.SetActive(false);
        }

	}
	

}
