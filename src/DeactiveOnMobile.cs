/*
 * Deactivates its GameObject at Start in Android and iOS player builds, leaving it active in the
 * editor and on other platforms.
 */
using UnityEngine;

public class DeactiveOnMobile : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        if (!Application.isEditor)
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                gameObject.SetActive(false);
            }
    }
}
