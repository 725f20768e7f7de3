/*
 * Shows an integer level in a text label; ticking test applies level once, then clears itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUI : MonoBehaviour {
	public bool test;


	public int level;

	public Text levelLabel;


	void Update () {
		if(test){
			this.SetLevel (level);
			test = false;
		}
	}

	public void SetLevel(int level){
		levelLabel.text = level.ToString ();
	}

}
