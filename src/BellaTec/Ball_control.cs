/*
 * Runs one target ball: it watches the camera shake area at index pos and reports to the mycontrol
 * component on control, where blue balls (color 0) score and red balls (color 1) cost points. In
 * mode 0 each blue ball bursts on its own. In modes 1 and 2 a touched ball sets touch_ball[pos]
 * and loops until checkhit finds its whole group touched, and then the group bursts. An unhit ball
 * fades out through disappear after stay_time. Once dis is set and the animation has stopped,
 * FixedUpdate removes the ball from all_ball and destroys it.
 */
using UnityEngine;
using static TortaLinCamera;


namespace BellaTec {
public class Ball_control : MonoBehaviour {
	public GameObject control;

	public GameObject pool_eff;
	public GameObject effect_dz_all;
	public GameObject[] effect_dz;
	public GameObject[] effect_ball;
	public GameObject effect_guangyun;
	public GameObject effect_guangyun_f;
	public GameObject ball_skin;
	/// <summary>
	/// Index into both shakeAreas and mycontrol.touch_ball; checkhit reads it as column pos/6 and
	/// row pos%6 of a six-by-six grid.
	/// </summary>
	public int pos;
	public float stay_time;

	public int mode;

	public Material skin_change;

	public int color;

	/// <summary>
	/// Set once the ball is hit or times out; it blocks later hits and arms the destroy check in
	/// FixedUpdate.
	/// </summary>
	bool dis;

	/// <summary>
	/// Makes one shake burst count as one hit, although FixedUpdate sees it on several steps.
	/// </summary>
	bool hit_f;
	/// <summary>
	/// Stays false for 0.5 s after Start, so shaking is ignored until start_shake runs.
	/// </summary>
	bool shake_f;
		
	/// <summary>
	/// Invoked after stay_time for both colors, and does nothing if dis is already set. It uses the
	/// second changeALPHA1 on the skin and on each effect ball, so each of these needs at least two
	/// such components.
	/// </summary>
	void disappear(){
		if (mode == 0) {
			if(!dis){
			blue_changem(1);
			for(int i=0;i<effect_ball.Length;i++){
				effect_ball[i].GetComponents<changeALPHA1>()[1].run();
			}
			effect_guangyun_f.SetActive(false);
				if(this.color==0)
					effect_dz_all.SetActive(false);
			GetComponent<Animation>().Play("nohit");
				dis = true;
			}
		} else {
			if(!dis){
				blue_changem(1);
				for(int i=0;i<effect_ball.Length;i++){
					effect_ball[i].GetComponents<changeALPHA1>()[1].run();
				}
				effect_guangyun_f.SetActive(false);
				if(this.color==0)
					effect_dz_all.SetActive(false);
				// A ball that was touched but whose group never completed plays hit2_nend instead
				// of nohit.
				if(control.GetComponent<mycontrol>().touch_ball[pos]==1)
			GetComponent<Animation>().Play("hit2_nend");
				else
					GetComponent<Animation>().Play("nohit");
				dis = true;
			}
		}
	}

	/// <summary>
	/// True when every ball in pos's group has touch_ball 1; mode 0 has no group and always passes.
	/// Example: mode 2, pos 20 gives row 2 and columns 3-5, so it checks indices 20, 26 and 32.
	/// </summary>
	bool checkhit(){
		int i,j;
		if (mode == 1) {
			j=pos/6;
			for(i=0;i<6;i++){
				if(control.GetComponent<mycontrol>().touch_ball[j*6+i]!=1)
					break;
			}
			if(i!=6)
				return false;
		} else if (mode == 2) {
			j=pos%6;
			int t=pos/6;
			if(t<3){
				for(i=0;i<3;i++){
					if(control.GetComponent<mycontrol>().touch_ball[i*6+j]!=1)
						break;
				}
				if(i!=3)
					return false;
			}
			else{
				for(i=3;i<6;i++){
					if(control.GetComponent<mycontrol>().touch_ball[i*6+j]!=1)
						break;
				}
				if(i!=6)
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Swaps in skin_change, then starts the i-th changeALPHA1 on ball_skin: index 0 for bursts, 1
	/// for fade-out.
	/// </summary>
	void blue_changem(int i){
		ball_skin.GetComponent<Renderer>().material = skin_change;
		ball_skin.GetComponents<changeALPHA1> ()[i].run ();
	}
		/// <summary>
		/// Plays hit2_end to close the hit2_loop that blue_boom_action queued for grouped balls.
		/// </summary>
		void blue_boom_group_action() {
				for(int i=0;i<effect_ball.Length;i++){
					effect_ball[i].GetComponents<changeALPHA1>()[0].run();
				}
				effect_guangyun.GetComponent<Animation>().Play("maidong_baozha");
				effect_guangyun.GetComponent<changeALPHA1>().run();
				blue_changem(0);
				GetComponent<Animation>().Play("hit2_end");
		}
		void red_boom_action() {
			effect_guangyun.GetComponent<Animation>().Play("maidong_baozha");
			effect_guangyun.GetComponent<changeALPHA1>().run();
			for(int i=0;i<effect_ball.Length;i++){
				effect_ball[i].GetComponents<changeALPHA1>()[0].run();
			}
			PoolGameObject da = pool_eff.GetComponent<GameObjectPool>().Alloc (transform.parent, new Vector3(this.transform.localPosition.x,this.transform.localPosition.y,this.transform.localPosition.z-2));
			blue_changem(0);
			GetComponent<Animation>().Play("hit");
		}
		void blue_boom_action() {
				if (mode == 0) {
				effect_guangyun.GetComponent<Animation>().Play("maidong_baozha");
				effect_guangyun.GetComponent<changeALPHA1>().run();
				for(int i=0;i<effect_dz.Length;i++){
					effect_dz[i].GetComponent<Animation>().Play("TTQ_baozha01");
						effect_dz[i].GetComponent<changeALPHA1>().run();
				}
				for(int i=0;i<effect_ball.Length;i++){
					effect_ball[i].GetComponents<changeALPHA1>()[0].run();
				}
				PoolGameObject da = pool_eff.GetComponent<GameObjectPool>().Alloc (transform.parent, new Vector3(this.transform.localPosition.x,this.transform.localPosition.y,this.transform.localPosition.z-2));
					blue_changem(0);
					GetComponent<Animation>().Play("hit");
				} else {
					GetComponent<Animation>().Play("hit2_start");
				GetComponent<Animation>().PlayQueued("hit2_loop");
				}
		}

		void start_shake(){
			shake_f = true;
		}

		// Use this for initialization
		void Start () {
			GetComponent<Animation> ().PlayQueued ("repeat");
			Invoke ("disappear", stay_time);
			dis = false;
			hit_f = false;
			shake_f = false;
			Invoke ("start_shake", 0.5f);

			if(color==0){
				effect_guangyun.GetComponent<Animation>().PlayQueued("maidong_guangyun");
				if(mode!=0){
					effect_guangyun_f.transform.localScale = new Vector3(10,10,10);
				}
			}
		}
	
		void FixedUpdate () {
		if(control.GetComponent<mycontrol>().start_flag){
		if(shake_f){
			if(color==0){
				if(!dis){
					// Blue balls react to the instant shake value above 2; red balls react to
					// avgShake above 5.
					if(TortaLinManager.instance.webCamera.shakeAreas[pos].shake>2&&!hit_f){
						hit_f = true;
						blue_boom_action();
						control.GetComponent<mycontrol>().soundcontrol.playEffectSound(0);
								if (mode == 0) {
										control.GetComponent<mycontrol>().score_plus ();
										// hit_blue rises by 0.5 per hit, so counting from 0 the %5
										// test passes every 10 hits (5.0) and the %3 test every 6
										// (3.0).
										control.GetComponent<mycontrol>().hit_blue+= 0.5f;
										if(control.GetComponent<mycontrol>().hit_blue%5==0)
										{
											// Integer Random.Range excludes the upper bound, so
											// this enqueues 1, 2 or 3.
											int ii = Random.Range(1,4);
												control.GetComponent<mycontrol>().speak.Enqueue(ii);
										}
										if(control.GetComponent<mycontrol>().hit_red>0&&control.GetComponent<mycontrol>().hit_blue%3==0)
											control.GetComponent<mycontrol>().speak.Enqueue(4);
										dis = true;
										
								} else {
										// Marked before checkhit, so the last ball touched
										// completes its own group.
										control.GetComponent<mycontrol>().touch_ball[pos]=1;
										if(checkhit()){
											for(int i=0;i<effect_dz.Length;i++){
										effect_dz[i].GetComponent<Animation>().Play("TTQ_baozha01");
												effect_dz[i].GetComponent<changeALPHA1>().run();
											}
											control.GetComponent<mycontrol> ().score_plus ();
											PoolGameObject daa = pool_eff.GetComponent<GameObjectPool>().Alloc (transform.parent, new Vector3(this.transform.localPosition.x,this.transform.localPosition.y,this.transform.localPosition.z-2));
										blue_boom_group_action ();
											control.GetComponent<mycontrol>().hit_blue+=0.5f;
											if(control.GetComponent<mycontrol>().hit_blue%5==0)
											{
												int ii = Random.Range(1,4);
												control.GetComponent<mycontrol>().speak.Enqueue(ii);
											}
											if(control.GetComponent<mycontrol>().hit_red>0&&control.GetComponent<mycontrol>().hit_blue%3==0)
												control.GetComponent<mycontrol>().speak.Enqueue(4);
											dis = true;
										}
								}
						}
					// Lets the other balls of a completed group, whose hit_f is already set, burst
					// without scoring again.
					if(!dis){
					if(mode!=0&&checkhit()){
								effect_dz_all.SetActive(false);
								blue_boom_group_action ();
							dis = true;
						}
					}
					
				}else if(!GetComponent<Animation>().isPlaying){
							control.GetComponent<mycontrol>().all_ball.Remove(pos);
							control.GetComponent<mycontrol>().touch_ball[pos] = 0;
					Destroy(this.gameObject);
				}
			}else if(color==1){
				if(!dis){
					if(TortaLinManager.instance.webCamera.shakeAreas[pos].avgShake>5&&!hit_f){
						hit_f = true;
						dis = true;
						control.GetComponent<mycontrol>().soundcontrol.playEffectSound(1);
						control.GetComponent<mycontrol>().hit_red++;
						if(control.GetComponent<mycontrol>().hit_red%2==0)
							control.GetComponent<mycontrol>().speak.Enqueue(8);
						// A red hit resets the blue counter, which restarts both voice cycles.
						control.GetComponent<mycontrol>().hit_blue = 0;
						red_boom_action();	
						control.GetComponent<mycontrol>().score_minus ();
						control.GetComponent<mycontrol>().uicontrol.changeColor();
					}
					
				}else if(!GetComponent<Animation>().isPlaying){
					control.GetComponent<mycontrol>().all_ball.Remove(pos);
					Destroy(this.gameObject);
				}
			}
		}
		}
	}
}
}
