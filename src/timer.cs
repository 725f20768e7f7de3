/*
 * Shows the current time as HH:mm, refreshing it and calling GameManager.BackSave once every 60
 * seconds, with the first save one minute after start. Seven head clicks open the config dialog.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using SimpleSQL;
using System.Collections.Generic;

public class timer : MonoBehaviour {
    public UILabel timerui;

    int count;

	// Use this for initialization
	void Start () {
        StartCoroutine(GetTime());
	}

    IEnumerator GetTime()
    {
        while (true)
        {

            DateTime data = DateTime.Now;
            timerui.text = data.ToString("HH:mm");
            yield return new WaitForSeconds(60);
            GameManager.BackSave();
        }
    }

    public void OnHeadClick()
    {
        // The counter resets at seven, so every seventh click opens the dialog again.
        count++;
        if (count == 7)
        {
            count = 0;
            ConfigDialog.instance.Show();
        }
    }
}
