/*
 * Runs five named steps on animeGameObject: start, loop, righthit, wronghit and end each map to
 * one clip. The two hit steps also play rightsound or wrongsound through the parent's mainctrl.
 * playanime(Propeffectdef) plays once, queues repeats and arms needcheck unless times is 999999.
 * Update reports to PropControl.checkanime when animeGameObject goes idle.
 */
using UnityEngine;

public class lianjilan : PropEffect {
	public AudioClip rightsound;
	public AudioClip wrongsound;
    public GameObject animeGameObject;
	private bool needcheck = false;
	void Update(){
		// Cleared before the call so each sequence reports once.
		if(needcheck&&!animeGameObject.GetComponent<Animation>().isPlaying){
			needcheck = false;
			this.GetComponent<PropControl>().checkanime();
		}
	}
	
	public override void playanime (Propeffectdef l)
{
		playanime(l.effectname);
		// Example: times = 2 plays the step, then queues it once; a times of 1 or 0 plays only
		// once.
		if (l.times > 1 && l.times != 999999) {
			for(int i=1;i<l.times;i++){
				playqueuedanime(l.effectname);
			}
		}
		needcheck = true;
		if (l.times == 999999){
			needcheck = false;
		}
	}
	
	public void playanime(string animename){
		// Unknown, null or empty names play nothing; unless times is 999999, the report then comes
		// on the next idle frame.
		if(animename!=null&&animename.Length>0){
			if(animename.Equals("start")){
                animeGameObject.GetComponent<Animation>().Play("开始变身");
			}else if(animename.Equals("loop")){
                animeGameObject.GetComponent<Animation>().Play("变身抖动循环");
			}else if(animename.Equals("righthit")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(rightsound);
                animeGameObject.GetComponent<Animation>().Play("循环中被正确击打");
			}else if(animename.Equals("wronghit")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(wrongsound);
                animeGameObject.GetComponent<Animation>().Play("循环中被错误击打结束");
			}else if(animename.Equals("end")){
                animeGameObject.GetComponent<Animation>().Play("循环中没被击打消失");
			}
		}
	}
	
	public void playqueuedanime(string animename){
		if(animename!=null&&animename.Length>0){
			if(animename.Equals("start")){
                animeGameObject.GetComponent<Animation>().PlayQueued("开始变身");
			}else if(animename.Equals("loop")){
                animeGameObject.GetComponent<Animation>().PlayQueued("变身抖动循环");
			}else if(animename.Equals("righthit")){
				// The sound is played when queued, not when the queued clip begins.
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(rightsound);
                animeGameObject.GetComponent<Animation>().PlayQueued("循环中被正确击打");
			}else if(animename.Equals("wronghit")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(wrongsound);
                animeGameObject.GetComponent<Animation>().PlayQueued("循环中被错误击打结束");
			}else if(animename.Equals("end")){
                animeGameObject.GetComponent<Animation>().PlayQueued("循环中没被击打消失");
			}
		}
	}
}
