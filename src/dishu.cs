/*
 * Maps lowercase step names to the capitalized clips on this object's Animation, playing once and
 * queueing repeats. It reports to PropControl.checkanime when the Animation goes idle. The hit
 * step also plays sound through the parent's mainctrl and activates effect.
 */
using UnityEngine;

public class dishu : PropEffect {
	public GameObject effect;
	public AudioClip sound;
	private bool needcheck = false;
	void Update(){
		if(needcheck&&!this.GetComponent<Animation>().isPlaying){
			needcheck = false;
			this.GetComponent<PropControl>().checkanime();
		}
	}

	public override void playanime (Propeffectdef l)
{
		playanime(l.effectname);
		// Example: times = 4 plays once and queues three more; 999999 plays once and never arms
		// the report.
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
		// Names other than start, loop, hit, end and idle play nothing, but needcheck is still
		// armed, so the report comes on the next idle frame.
		if(animename!=null&&animename.Length>0){
			if(animename.Equals("start")){
				this.GetComponent<Animation>().Play("Start");
			}else if(animename.Equals("loop")){
				this.GetComponent<Animation>().Play("Loop");
			}else if(animename.Equals("hit")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound);
				this.GetComponent<Animation>().Play("Hit");
				effect.SetActive(true);
			}else if(animename.Equals("end")){
				this.GetComponent<Animation>().Play("End");
			}else if(animename.Equals("idle")){
				this.GetComponent<Animation>().Play("Idle");
			}
		}
	}

	public void playqueuedanime(string animename){
		if(animename!=null&&animename.Length>0){
			if(animename.Equals("start")){
				this.GetComponent<Animation>().PlayQueued("Start");
			}else if(animename.Equals("loop")){
				this.GetComponent<Animation>().PlayQueued("Loop");
			}else if(animename.Equals("hit")){
				// Sound and effect fire at queue time, so queued hits all sound in the same frame.
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound);
				this.GetComponent<Animation>().PlayQueued("Hit");
				effect.SetActive(true);
			}else if(animename.Equals("end")){
				this.GetComponent<Animation>().PlayQueued("End");
			}else if(animename.Equals("idle")){
				this.GetComponent<Animation>().PlayQueued("Idle");
			}
		}
	}
}
