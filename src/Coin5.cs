/*
 * Plays a Propeffectdef's clip on this object's Animation, queueing extra repeats, and notifies
 * the sibling PropControl once the Animation goes idle. Clips named hit and wrongHit also pass
 * sound or WrongHitSound to the parent's mainctrl.
 */
using UnityEngine;

public class Coin5 : PropEffect
{
	public AudioClip sound;
	public AudioClip WrongHitSound;
	private bool needcheck = false;
	void Update(){
		// needcheck is cleared before the call so checkanime runs once per sequence; without a
		// PropControl the flag still clears.
		if(needcheck&&!this.GetComponent<Animation>().isPlaying){
			needcheck = false;
			if(this.GetComponent<PropControl>()){
				this.GetComponent<PropControl>().checkanime();
			}
		}
	}

	public override void playanime (Propeffectdef l)
{
		playanime(l.effectname);
		if (l.times > 1 && l.times != 999999) {
			for(int i=1;i<l.times;i++){
				playqueuedanime(l.effectname);
			}
		}
		needcheck = true;
		// With times 999999 only one play starts and no completion report is armed.
		if (l.times == 999999){
			needcheck = false;
		}
	}
	
	public void playanime(string animename)
	{
		if(!string.IsNullOrEmpty(animename)){
			this.GetComponent<Animation>().Play(animename);
			if(animename.Equals("hit")&&this.transform.parent.GetComponent<mainctrl>()){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound);
			}
			if(animename.Equals("wrongHit")&&this.transform.parent.GetComponent<mainctrl>()){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(WrongHitSound);
			}
		}
	}
	
	public void playqueuedanime(string animename)
	{
		if(!string.IsNullOrEmpty(animename)){
			// Queued sounds play immediately, at queue time.
			this.GetComponent<Animation>().PlayQueued(animename);
			// The sound plays only when the parent has a mainctrl.
			if(animename.Equals("hit")&&this.transform.parent.GetComponent<mainctrl>()){
		        this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound);
			}
			if(animename.Equals("wrongHit")&&this.transform.parent.GetComponent<mainctrl>()){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(WrongHitSound);
			}
		}
	}
}
