/*
 * Plays a ball effect on this object's Animation and its child pieces. start and loop restore the
 * reset material and rewind the changeALPHA1 controllers, while hit swaps in skin_change, runs
 * those controllers and plays the burst clips. playanime(Propeffectdef) first stops the main and
 * effect_guangyun Animations, plays once, queues further repeats and arms needcheck. Update then
 * calls checkanime when the main Animation goes idle.
 */
using UnityEngine;

public class dingweihong : PropEffect {
	public GameObject effect_guangyun;
	public GameObject[] effect_ball;
	public GameObject ball_skin;
	public Material skin_change;
	public Material reset;
	public AudioClip sound;
	public GameObject effectshan;
	private bool needcheck = false;
	void Update(){
		if(needcheck&&!this.GetComponent<Animation>().isPlaying){
			needcheck = false;
			this.GetComponent<PropControl>().checkanime();
		}
	}
	
	public override void playanime (Propeffectdef l)
{
		// Stopping both Animations first keeps clips left over from an earlier sequence from
		// running under the new one.
		this.GetComponent<Animation>().Stop();
		effect_guangyun.GetComponent<Animation>().Stop();
		playanime(l.effectname);
		if (l.times > 1 && l.times != 999999) {
			for(int i=1;i<l.times;i++){
				playqueuedanime(l.effectname);
			}
		}
		// needcheck is set for every times value, including 999999, so even that sequence reports
		// once the clip ends.
		needcheck = true;
	}

	public void playanime(string animename){
		if(animename!=null&&animename.Length>0){
			if(animename.Equals("start")){
				this.GetComponent<Animation>().Play("start");
				ball_skin.GetComponent<Renderer>().material = reset;
			}else if(animename.Equals("loop")){
				effect_guangyun.GetComponent<BellaTec.changeALPHA1>().reset();
				this.GetComponent<Animation>().Play("repeat");
				effect_guangyun.GetComponent<Animation>().Play("maidong_guangyun");
				for(int i=0;i<effect_ball.Length;i++){
					// Only the first changeALPHA1 on each ball is reset; each entry needs at least
					// one.
					effect_ball[i].GetComponents<BellaTec.changeALPHA1>()[0].reset();
				}
				ball_skin.GetComponents<BellaTec.changeALPHA1>()[0].reset();
				ball_skin.GetComponent<Renderer>().material = reset;
			}else if(animename.Equals("hit")){
				effectshan.SetActive(true);
				// The hit step needs a mainctrl on the parent for the sound.
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound);
				effect_guangyun.GetComponent<Animation>().Play("maidong_baozha");
				effect_guangyun.GetComponent<BellaTec.changeALPHA1>().run();
				for(int i=0;i<effect_ball.Length;i++){
					effect_ball[i].GetComponents<BellaTec.changeALPHA1>()[0].run();
				}
				ball_skin.GetComponent<Renderer>().material = skin_change;
				ball_skin.GetComponents<BellaTec.changeALPHA1>()[0].run();
				this.GetComponent<Animation>().Play("hit");
			}
		}else{
			// A null or empty name stops the main Animation, so needcheck reports on the next idle
			// frame.
			this.GetComponent<Animation>().Stop();
		}
	}

	public void playqueuedanime(string animename){
		if(animename!=null&&animename.Length>0){
			if(animename.Equals("start")){
				this.GetComponent<Animation>().PlayQueued("start");
				ball_skin.GetComponent<Renderer>().material = reset;
			}else if(animename.Equals("loop")){
				effect_guangyun.GetComponent<BellaTec.changeALPHA1>().reset();
				this.GetComponent<Animation>().PlayQueued("repeat");
				effect_guangyun.GetComponent<Animation>().PlayQueued("maidong_guangyun");
				for(int i=0;i<effect_ball.Length;i++){
					effect_ball[i].GetComponents<BellaTec.changeALPHA1>()[0].reset();
				}
				ball_skin.GetComponents<BellaTec.changeALPHA1>()[0].reset();
				ball_skin.GetComponent<Renderer>().material = reset;
			}else if(animename.Equals("hit")){
				effect_guangyun.GetComponent<Animation>().PlayQueued("maidong_baozha");
				effect_guangyun.GetComponent<BellaTec.changeALPHA1>().run();
				for(int i=0;i<effect_ball.Length;i++){
					effect_ball[i].GetComponents<BellaTec.changeALPHA1>()[0].run();
				}
				ball_skin.GetComponent<Renderer>().material = skin_change;
				ball_skin.GetComponents<BellaTec.changeALPHA1>()[0].run();
				this.GetComponent<Animation>().PlayQueued("hit");
			}
		}else{
			this.GetComponent<Animation>().Stop();
		}
	}
}
