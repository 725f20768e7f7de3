/*
 * Plays clips on the object's AudioSource. The time-of-day greeting, action clips and the end clip
 * replace whatever is playing. The yinxiao and texiao effect clips start only when the source is
 * idle. setvolumn sets the source's volume.
 */
using UnityEngine;
using System; 
public class soundcontrol : MonoBehaviour {

	public AudioClip[] timesound;
	public AudioClip[] actions;
	public AudioClip[] yinxiao;
	public AudioClip[] texiao;
	public AudioClip endsound;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void playtimesound()
	{
		int hour = DateTime.Now.Hour;
		print ("time:"+hour);
		// Before hour 12 it uses clip 0, from 12 to 17 clip 1, and from 18 on clip 2; for example,
		// hour 15 plays timesound[1].
		if(hour<12)
		{
			GetComponent<AudioSource>().clip = timesound[0];
			GetComponent<AudioSource>().Play(); 
		}
		else if(hour<18)
		{
			GetComponent<AudioSource>().clip = timesound[1];
			GetComponent<AudioSource>().Play(); 
		}
		else
		{
			GetComponent<AudioSource>().clip = timesound[2];
			GetComponent<AudioSource>().Play(); 
		}
	}
	public void playactionname(int i)
	{
		// Index 0 fails the check, so actions[0] never plays, and out-of-range indices do nothing.
		if (i > 0 && i < actions.Length) {
				GetComponent<AudioSource> ().clip = actions [i];
				GetComponent<AudioSource> ().Play ();
		} 
	}
	public void playyinxiaoname(int i)
	{
		// An effect clip requested while anything is playing is dropped, not queued.
		if(!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().clip = yinxiao[i];
			GetComponent<AudioSource>().Play(); 
		}
	}
	public void playendsound()
	{
		GetComponent<AudioSource>().clip = endsound;
		GetComponent<AudioSource>().Play(); 
	}
	public void playtexiaosound(int i)
	{
		if(!GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().clip = texiao[i];
			GetComponent<AudioSource>().Play(); 
		}
	}
	public void setvolumn(int i)
	{
		// AudioSource volume ranges from 0 to 1, so an integer gives only silence at 0 or full
		// volume at 1 and above.
		GetComponent<AudioSource>().volume = i;
	}
}
