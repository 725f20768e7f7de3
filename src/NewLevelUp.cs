/*
 * Activates the object and plays the show clip; Hide plays the hide clip and deactivates the
 * object once it ends.
 */
using UnityEngine;

public class NewLevelUp : MonoBehaviour {
	public AnimationClip showClip;
	public AnimationClip hideClip;

	public void Show()
	{
		gameObject.SetActive (true);
		gameObject.GetComponent<Animation>().Play(showClip.name);
	}

	public void Hide()
	{
		gameObject.GetComponent<Animation>().Play(hideClip.name);
		Invoke ("hideEnd", hideClip.length);
	}
	void hideEnd(){
		gameObject.SetActive (false);
	}
	
}
