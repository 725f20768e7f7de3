using UnityEngine;

public class Water_Hide : MonoBehaviour {
	public bool allplatform;//所有平台关闭计下雨和泡泡
	// Use this for initialization
	void Start () {
		// allplatform hides the object everywhere; otherwise it is hidden only in Android and iOS
		// players. This is checked once, at Start.
		if (allplatform) {
			this.gameObject.SetActive(false);		}
		else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
		this.gameObject.SetActive(false);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
