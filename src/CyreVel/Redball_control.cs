/*
 * Moves a red penalty ball along a path from Ball_configure.redball_path in endless laps, and
 * drags its own camera shake area along with it so that motion over the ball subtracts score.
 * Callers run red_ball_start to register the area, then mode to choose path, speed and pulsing,
 * then start_move. Update restarts the lap when path_time elapses. Each lap allows one penalty per
 * half, because touch_f is cleared once past the midpoint.
 */
using UnityEngine;
using static TortaLinCamera;

namespace CyreVel {
	public class Redball_control : MonoBehaviour {

		public GameObject control;
		public GameObject eff;

		public GameObject bomb;
	
		Vector3[] path;
	public float path_time;
	float start_time;
	
	
		public void red_ball_start(){
			addsa ();
		}
	TortaLinCamera.ShakeArea sa;

	float piece;
		/// <summary>
		/// Pulses over scale_t_sum: scale goes 0.45 to 1 and particle size 1 to 2 in the first
		/// half, then back. With scale_t_sum 4 and t 1 this gives 0.725 and 1.5. A scale_change of
		/// 1 stops after one pulse; any other value repeats.
		/// </summary>
		void ball_scale(){
			float t = Time.time - scale_time;
			if (t < scale_t_sum / 2.0f) {
				float b = 0.45f + 0.55f * (t / (scale_t_sum / 2.0f));

				transform.localScale = new Vector3 (b, b, b);
				float c = 1.0f + (2.0f - 1.0f) * (t / (scale_t_sum / 2.0f));
				eff.GetComponent<ParticleSystem>().startSize = c;
			} else {
				float b = 1.0f - 0.55f * (t - scale_t_sum / 2.0f) / (scale_t_sum / 2.0f);
				transform.localScale = new Vector3 (b, b, b);
				float c = 2.0f - (2.0f - 1.0f) * (t - scale_t_sum / 2.0f) / (scale_t_sum / 2.0f);
				eff.GetComponent<ParticleSystem>().startSize = c;

			}

			if (t >= scale_t_sum) {
				if (scale_change == 1)
					scale_f = false;
				else
					scale_time = Time.time;
			}
		}
	
		void ball_update(){
			Vector3 pos;
			pos = new Vector3 ();
			// PointOnPath takes a 0 to 1 fraction of the path, here elapsed time over path_time.
			pos = iTween.PointOnPath (path, (Time.time - start_time) / path_time);
			transform.localPosition = new Vector3 (pos.x / 9.6f * 6.3f, pos.y / 7f * 4.6f + 20f, transform.localPosition.z);
			// Maps local x -6.3..6.3 to 0..610 and local y 24.6..15.4 to 0..450, flipping y; local
			// (0, 20) gives (305, 225).
			float x = (transform.localPosition.x+6.3f)/12.6f*610;
			float y = (4.6f-(transform.localPosition.y-20f))/9.2f*450;
			sa.position = new Rect(x,y,30,30);
			if (sa.avgShake > 5 && !touch_f && control.GetComponent<mycontrol>().start_flag) {
				control.GetComponent<mycontrol>().score_minus();
				touch_f=true;
				control.GetComponent<mycontrol>().soundcontrol.playEffectSound(1);
				control.GetComponent<mycontrol>().hit_count = 0;
				control.GetComponent<mycontrol>().uicontrol.changeColor();
				GameObject bomb_f = GameObject.Instantiate(bomb);
				bomb_f.transform.parent = transform;
				bomb_f.transform.localPosition = Vector3.zero;
				if(!control.GetComponent<mycontrol>().soundcontrol.AtGameAudioSource.isPlaying){
					// m is 0-9, giving 40% sound 9, 20% sound 10 and 40% sound 11, played only
					// when no voice is playing.
					int m = Random.Range(0,10);
					if(m<4)
					control.GetComponent<mycontrol>().soundcontrol.playAtGameSound(9);
					else if(m<6)
						control.GetComponent<mycontrol>().soundcontrol.playAtGameSound(10);
					else 
						control.GetComponent<mycontrol>().soundcontrol.playAtGameSound(11);
				}
				
			}
			
			if (scale_f)
				ball_scale ();
		}

		void addsa(){
			sa = new ShakeArea ();
			// Stays at (-100, -100) until ball_update first moves it.
			sa.position = new Rect(-100,-100,30,30);
			TortaLinManager.instance.webCamera.shakeAreas.Add (sa);
		}

		/// <summary>
		/// piece keeps its previous value when no branch matches, for example difficulty 0 with
		/// mode 1. Example: difficulty 1, mode 2 and path 3 give piece 2 and path_time 24 s.
		/// </summary>
		void path_time_set(int path_i,int mode){
			if (control.GetComponent<mycontrol> ().difficulty == 0) {
				if (mode == 10)
					piece = 1.8f;
				else if (mode == 11)
						piece = 1.2f;
			} else if (control.GetComponent<mycontrol> ().difficulty == 1) {
				if (mode == 1)
						piece = 1.2f;
				else if (mode == 2)
						piece = 2f;
			} else if (control.GetComponent<mycontrol> ().difficulty == 2) {
				if (mode == 1)
						piece = 1f;
				else if (mode == 2)
						piece = 1.6f;
				else
						piece = 2.2f;
			}

			if (path_i == 1 || path_i == 2 || path_i == 7 || path_i == 8)
				path_time = 8 * piece;
				else if (path_i == 3 || path_i == 4 || path_i == 9 || path_i == 10)
						path_time = 12 * piece;
				else
						path_time = 24 * piece;
		
		}

		bool scale_f;
		public void mode(int path_i,int mode,int sc){
			path = Ball_configure.redball_path[path_i];
			path_time_set (path_i, mode);
			scale_change = sc;
			if (sc > 0) {
				scale_f=true;
				if(mode==1)
					scale_t_sum = piece*3f*2.0f;
				else if(mode==2)
					scale_t_sum = piece*2f*2.0f;
				else
					scale_t_sum = piece*2f;
			}else{
				scale_f=false;
			}
		
		}

		bool touch_f;
		bool touch_ff;
		public void start_move(){
			flag =true;
			touch_f=false;
			touch_ff=false;
			start_time = Time.time;
			scale_time = Time.time;
		}

	bool flag = false;



		void OnEnable(){
		}
		// Use this for initialization
		void Start () {
			flag = false;
		
		}
	float scale_time;
	float scale_t_sum;
	int scale_change;
	// Update is called once per frame
	void Update () {
		if (flag) {
						if (Time.time - start_time <= path_time) {
								if (Time.time - start_time > path_time / 2f&&!touch_ff) {
										touch_f = false;
					touch_ff=true;
								}
								ball_update ();
						} else {
								start_move ();
						}
				}
		}
	}
}
