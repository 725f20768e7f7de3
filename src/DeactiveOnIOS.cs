/*
 * Deactivates its GameObject at Start in iOS player builds; in the editor and on other platforms
 * it stays active.
 */
using UnityEngine;

public class DeactiveOnIOS : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if(!Application.isEditor)
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                gameObject.SetActive(false);
            }
	}
}
