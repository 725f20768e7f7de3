/*
 * Plays a level-up animation that shows a two-digit level number with NGUI sprites. It deactivates
 * itself once the show and hide clips have both run. Widgets are marked changed every frame so
 * their animated values redraw.
 */
using UnityEngine;

public class LevelUp : MonoBehaviour {
	public bool test;
	public int testLevel;
	UIWidget[] widgets;
	public UISprite[] levelNumberSprite = new UISprite[4];
	
	
	// Update is called once per frame
	void Update () {
		if(test){
			this.ShowLevelUp(testLevel);
			this.test = false;
		}
		
		// widgets is filled in OnEnable, so this loop relies on the object having been enabled
		// first.
		foreach(UIWidget w in widgets){
			w.MarkAsChanged();
		}
	}

	void OnEnable(){
		widgets = GetComponentsInChildren<UIWidget> ();
	}
	
	public void ShowLevelUp(int level){
		widgets = GetComponentsInChildren<UIWidget> ();

		UISprite s = levelNumberSprite [1];
		// The tens digit goes to sprites 1 and 3 and the units digit to 0 and 2: level 23 uses
		// digits 2 and 3.
		string name = "youxi_ui_shuzi0" + level / 10;
		levelNumberSprite [3].spriteName = name;
		s.spriteName = name;
		s = levelNumberSprite [0];
		name = "youxi_ui_shuzi0" + level % 10;
		levelNumberSprite [2].spriteName = name;
		s.spriteName = name;
		// Active first: an inactive object's animation does not play.
		gameObject.SetActive (true);
		gameObject.GetComponent<Animation>().Play("Levelup_show");
		gameObject.GetComponent<Animation>().PlayQueued("Levelup_hide");
		// Deactivation is timed to the sum of both clip lengths, because the hide clip is queued
		// after the show clip.
		Invoke ("close", gameObject.GetComponent<Animation>()["Levelup_show"].length + gameObject.GetComponent<Animation>()["Levelup_hide"].length);
	}

	void close(){
		gameObject.SetActive (false);
	}

}
