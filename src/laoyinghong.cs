/*
 * Plays the hit or upgrade clip on animeGameObject, with its sound from the parent's mainctrl, and
 * shows the matching effect object, queueing repeats. It then reports to PropControl.checkanime
 * when animeGameObject goes idle. Other names play nothing.
 */
using UnityEngine;

public class laoyinghong : PropEffect {
	public GameObject hit;
	public GameObject upgrade;
	public AudioClip hitsound;
	public AudioClip upgradesound;
    public GameObject animeGameObject;
	/// <summary>
	/// Watched on animeGameObject, not on this object's own Animation.
	/// </summary>
	private bool needcheck = false;
	void Update(){
		if(needcheck&&!animeGameObject.GetComponent<Animation>().isPlaying){
			needcheck = false;
			this.GetComponent<PropControl>().checkanime();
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
		// times 999999 starts one play and arms no report.
		if (l.times == 999999){
			needcheck = false;
		}
	}

	public void playanime(string animename){
		if(animename!=null&&animename.Length>0){
			if(animename.Equals("hit")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(hitsound);
                animeGameObject.GetComponent<Animation>().Play("抖动");
				hit.SetActive(true);
			}else if(animename.Equals("upgrade")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(upgradesound);
                animeGameObject.GetComponent<Animation>().Play("升级");
				upgrade.SetActive(true);
			}
		}
	}
	
	public void playqueuedanime(string animename){
		if(animename!=null&&animename.Length>0){
			if(animename.Equals("hit")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(hitsound);
                // Sound and SetActive run at queue time, so each queued hit sounds immediately,
                // and activating an already active object does not rerun its OnEnable.
                animeGameObject.GetComponent<Animation>().PlayQueued("抖动");
				hit.SetActive(true);
			}else if(animename.Equals("upgrade")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(upgradesound);
                animeGameObject.GetComponent<Animation>().PlayQueued("升级");
				upgrade.SetActive(true);
			}
		}
	}
}
