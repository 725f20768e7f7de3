/*
 * Drives a ball effect made of this object's Animation, effect_guangyun, the effect_dz orbiters,
 * the effect_ball pieces and ball_skin. playanime(Propeffectdef) calls stop(), plays the named
 * step once, queues further repeats and arms needcheck unless times is 999999. Update reports to
 * PropControl.checkanime when the main Animation goes idle. start and loop restore the reset
 * material and rewind the changeALPHA1 controllers; hit swaps in skin_change and runs them.
 */
using UnityEngine;

public class dingweilan : PropEffect {
	public GameObject effect_guangyun;
	public GameObject[] effect_dz;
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
		// Clears the earlier sequence first; a null or empty name then leaves everything stopped,
		// so checkanime follows on the next idle frame.
		stop();
		playanime(l.effectname);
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

	/// <summary>
	/// Stops the main Animation, effect_guangyun and every effect_dz, the same set that loop and
	/// hit later start.
	/// </summary>
	private void stop(){
		this.GetComponent<Animation>().Stop();
		effect_guangyun.GetComponent<Animation>().Stop();
		for(int i=0;i<effect_dz.Length;i++){
			effect_dz[i].GetComponent<Animation>().Stop();
		}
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
				// Each orbiter needs both an Animation and a changeALPHA1; its alpha is rewound
				// before the orbit clip plays.
				for(int i=0;i<effect_dz.Length;i++){
					effect_dz[i].GetComponent<BellaTec.changeALPHA1>().reset();
					effect_dz[i].GetComponent<Animation>().Play("TTQ_huanrao01");
				}
				for(int i=0;i<effect_ball.Length;i++){
					// GetComponents()[0] touches only the first changeALPHA1 on each ball, so each
					// ball needs at least one.
					effect_ball[i].GetComponents<BellaTec.changeALPHA1>()[0].reset();
				}
				ball_skin.GetComponents<BellaTec.changeALPHA1>()[0].reset();
				ball_skin.GetComponent<Renderer>().material = reset;
			}else if(animename.Equals("hit")){
				// The sound plays before any visual change and requires a mainctrl on the parent.
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound);
				effectshan.SetActive(true);
				effect_guangyun.GetComponent<Animation>().Play("maidong_baozha");
				effect_guangyun.GetComponent<BellaTec.changeALPHA1>().run();
				for(int i=0;i<effect_dz.Length;i++){
					effect_dz[i].GetComponent<Animation>().Play("TTQ_baozha01");
					effect_dz[i].GetComponent<BellaTec.changeALPHA1>().run();
				}
				for(int i=0;i<effect_ball.Length;i++){
					effect_ball[i].GetComponents<BellaTec.changeALPHA1>()[0].run();
				}
				// skin_change stays on ball_skin until a later start or loop puts the reset
				// material back.
				ball_skin.GetComponent<Renderer>().material = skin_change;
				ball_skin.GetComponents<BellaTec.changeALPHA1>()[0].run();
				this.GetComponent<Animation>().Play("hit");
			}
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
				for(int i=0;i<effect_dz.Length;i++){
					effect_dz[i].GetComponent<BellaTec.changeALPHA1>().reset();
					effect_dz[i].GetComponent<Animation>().PlayQueued("TTQ_huanrao01");
				}
				for(int i=0;i<effect_ball.Length;i++){
					effect_ball[i].GetComponents<BellaTec.changeALPHA1>()[0].reset();
				}
				ball_skin.GetComponents<BellaTec.changeALPHA1>()[0].reset();
				ball_skin.GetComponent<Renderer>().material = reset;
			}else if(animename.Equals("hit")){
				// Unlike playanime, the queued hit plays no sound and leaves effectshan alone; its
				// material and controller changes apply at queue time.
				effect_guangyun.GetComponent<Animation>().PlayQueued("maidong_baozha");
				effect_guangyun.GetComponent<BellaTec.changeALPHA1>().run();
				for(int i=0;i<effect_dz.Length;i++){
					effect_dz[i].GetComponent<Animation>().PlayQueued("TTQ_baozha01");
					effect_dz[i].GetComponent<BellaTec.changeALPHA1>().run();
				}
				for(int i=0;i<effect_ball.Length;i++){
					effect_ball[i].GetComponents<BellaTec.changeALPHA1>()[0].run();
				}
				ball_skin.GetComponent<Renderer>().material = skin_change;
				ball_skin.GetComponents<BellaTec.changeALPHA1>()[0].run();
				this.GetComponent<Animation>().PlayQueued("hit");
			}
		}
	}
}
