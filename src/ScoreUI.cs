/*
 * Shows an integer score in a UI Text label, either set at once or counted up from the current
 * value over tweenTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreUI : MonoBehaviour {

	public bool test = false;
	public int testScore;
	public int currScore;
	
	public UnityEngine.UI.Text scoreLabel;
	public float tweenTime = 2.0f;
	public float spriteWidth = 31;

	// Use this for initialization
	void Start () {
		currScore = 0;
		setScore(0);
	}
	
	// Update is called once per frame
	void Update () {
		if(test) {
			ShowScore(testScore, true);
			test = false;
		}
	}

	public void ShowScore(int score, bool tweenScore) {
		if(tweenScore) {
			TweenValue.Begin(gameObject, tweenTime, currScore, score, updateScore);
		} else {
			setScore(currScore = score);
		}
	}

	void setScore(int score) {
		string scoreStr = score.ToString();
		scoreLabel.text = scoreStr;
	}

	void updateScore(float factor, bool isFinish, TweenValue self) {
		// On the last step the exact target is used, because the truncated lerp can fall short of
		// it.
		currScore = isFinish ? (int)self.to : (int)Mathf.Lerp(self.from, self.to, factor);
		setScore(currScore);
	}
}
