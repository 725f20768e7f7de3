/*
 * Shows minutes and seconds in a UI Text label as mm:ss.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeUI : MonoBehaviour {

	public bool test = false;
	public int min;
	public int sec;
	
	public UnityEngine.UI.Text timeLabel;

	// Update is called once per frame
	void Update () {
		if(test) {
			SetTime(min, sec);
			test = false;
		}
	}

	void Start() {
		SetTime(0, 0);
	}

	public void SetTime(int min, int sec) {
		// Each field takes its tens and units digits separately. For example, 5 minutes and 7
		// seconds display as "05:07".
		string timeStr = string.Format("{0:d}{1:d}:{2:d}{3:d}", min/10, min%10, sec/10, sec%10);
		timeLabel.text = timeStr;
	}
}
