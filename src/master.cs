/*
 * Drives the opponent in a webcam motion fight. Each frame, while the controller's start_flag is
 * set, Update advances a state machine kept in the status string. Each round is either an attack
 * round, where the player shakes camera areas over lit targets on the opponent, or a guard round,
 * where the player shakes a marked spot on their own side before a blow lands. Results go to
 * mycontrol through master_debuff and player_debuff. gameover and restart take the machine out of
 * play and back in.
 */
using UnityEngine;

public class master : MonoBehaviour {

	public GameObject control;
	public GameObject mycamera;
	public GameObject model;
	/// <summary>
	/// State of each of the four opponent areas in an attack round: 0 idle, 1 target, -1 counter
	/// trap, 2 already struck.
	/// </summary>
	int[] enshake = new int[4];

	public GameObject[] model_hp;
	public GameObject[] player_hp;
	public GameObject[] fight_hint_p;
	public GameObject[] counter_hint_p;

	public GameObject guard_hint;
	public GameObject fight_hint;
	public GameObject fight_hint2;
	public GameObject counter_hint;
	public GameObject counter_hint2;
	public GameObject guard_success;
	public GameObject fight_success;
	public GameObject counter_eff;

	/// <summary>
	/// Entries 0-3 follow model_hp and 4-11 sit over player_hp; a strike needs shake above 2, a
	/// guard only above 0.
	/// </summary>
	public TortaLinCamera.ShakeArea[] sa;
	public string status;

	/// <summary>
	/// guard_p (0-3) and guard_f (0-1) pick one of eight player spots as 2*guard_p+guard_f.
	/// </summary>
	int guard_p;
	int guard_f;
	bool guard_enable;

	int counter_a;


	float time_piece;
	/// <summary>
	/// When 1, the round has two targets: a hit removes only its own hint and the round goes on
	/// until attack_time ends.
	/// </summary>
	int special_hit;
	bool first_hit;
	float hint_time;
	float attack_start;
	float attack_time;
	float attack_time_piece;

	float guard_time;

	bool isWin;
	public bool gaming;



	/// <summary>
	/// With f == 1 this creates and registers twelve areas and places the eight player areas once;
	/// every call moves areas 0-3 onto model_hp. x is shifted and scaled to a width and y flipped
	/// about height 20: a point at (0, 20) gives a = 5.88/11.76*590 = 295 and b = 4.4/8.8*430 =
	/// 215.
	/// </summary>
	public void updateshakearea (int f) {
		//****************攻击点
		if (f == 1) {
			sa = new TortaLinCamera.ShakeArea[12];
			for (int i=0; i < 12; i++) {
				sa[i] = new TortaLinCamera.ShakeArea ();
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa [i]);
			}
			for (int i=0; i < 8; i++) {
				float a = (player_hp[i].transform.position.x +5.88f)/11.76f * 590 ;
				float b = ( 4.4f- (player_hp[i].transform.position.y - 20)) /8.8f * 430;
				sa [4 + i].position = new Rect (a, b, 50, 50);
			}
		}
		//****************血条

		float x = (model_hp [0].transform.position.x + 6.12f) / 12.2f * 590;
		float y = ( 4.45f - (model_hp [0].transform.position.y - 20f)) / 8.9f * 430;
		sa [0].position = new Rect (x, y, 50, 50);


		x = (model_hp [1].transform.position.x + 6.12f) / 12.2f * 570;
		y = ( 4.45f - (model_hp [1].transform.position.y - 20f)) / 8.9f * 440;
		sa [1].position = new Rect (x, y, 70, 40);

		x = (model_hp [2].transform.position.x + 6.12f) / 12.2f * 570;
		y = ( 4.45f - (model_hp [2].transform.position.y - 20f)) / 8.9f * 440;
		sa [2].position = new Rect (x, y, 70, 40);

		x = (model_hp [3].transform.position.x + 6.12f) / 12.2f * 600;
		y = ( 4.45f - (model_hp [3].transform.position.y - 20f)) / 8.9f * 410;
		sa [3].position = new Rect (x, y, 40, 70);

	}






	/// <summary>
	/// Each move queues a clip on this object's own Animation, which carries the opponent in or
	/// out; move2 and move4-move8 also cross-fade a model clip.
	/// </summary>
	void move1() {
		GetComponent<Animation>().PlayQueued("back_s");
	}
	
	
	void move2() {
		GetComponent<Animation>().PlayQueued("go_s");
		model.GetComponent<Animation>()["32"].speed = 1.5f;
		model.GetComponent<Animation>().CrossFade("32");
	}
	
	void move3() {
		GetComponent<Animation>().PlayQueued("back_l");
	}
	
	void move4() {
		GetComponent<Animation>().PlayQueued("go_l");
		model.GetComponent<Animation>()["30"].speed = 1.5f;
		model.GetComponent<Animation>().CrossFade("30");
	}

	void move5() {
		GetComponent<Animation>().PlayQueued("hit_1");
		model.GetComponent<Animation>()["30"].speed = 1.0f;
		model.GetComponent<Animation>().CrossFade("30");
	}

	void move6() {
		GetComponent<Animation>().PlayQueued("hit_1b");
		model.GetComponent<Animation>()["31"].speed = 1.0f;
		model.GetComponent<Animation>().CrossFade("31");
		model.GetComponent<Animation>().CrossFadeQueued("1");
	}
	
	void move7() {
		GetComponent<Animation>().PlayQueued("hit_2");
		model.GetComponent<Animation>()["30"].speed = 1.0f;
		model.GetComponent<Animation>().CrossFade("30");
	}

	void move8() {
		GetComponent<Animation>().PlayQueued("hit_2b");
		model.GetComponent<Animation>()["31"].speed = 1.0f;
		model.GetComponent<Animation>().CrossFade("31");
		model.GetComponent<Animation>().CrossFadeQueued("1");
	}


//*************hint

	void destroyallhint() {
		// Each holder carries at most the one hint placed by create_fight_hint or
		// create_counter_hint, its first child.
		for (int i=0; i<4; i++) {
			if (fight_hint_p[i].transform.childCount > 0) {
				Destroy (fight_hint_p[i].transform.GetChild(0).gameObject);
			}
			if (counter_hint_p[i].transform.childCount > 0) {
				Destroy (counter_hint_p[i].transform.GetChild(0).gameObject);
			}
		}
	}

	void create_fight_hint(int i) {
		GameObject a;
		// Level 1 uses the fight_hint2 prefab, other levels fight_hint.
		if (control.GetComponent<mycontrol> ().level != 1) {
			a = (GameObject)Instantiate(fight_hint);
		} else {
			a = (GameObject)Instantiate(fight_hint2);
		}
		a.transform.LookAt (mycamera.transform);
		a.transform.parent = fight_hint_p [i].transform;

		a.transform.localPosition = Vector3.zero;
		a.transform.localEulerAngles = Vector3.zero;
	}

	void create_counter_hint(int i) {
		GameObject a;
		if (control.GetComponent<mycontrol> ().level != 1) {
			a = (GameObject)Instantiate(counter_hint);
		} else {
			a = (GameObject)Instantiate(counter_hint2);
		}
		a.transform.LookAt (mycamera.transform);
		a.transform.parent = counter_hint_p [i].transform;

		a.transform.localPosition = Vector3.zero;
		a.transform.localEulerAngles = Vector3.zero;
	}

	void create_counter_eff(int i) {
		GameObject a = (GameObject)Instantiate(counter_eff);
		// The player takes doubled damage through player_debuff(true).
		control.GetComponent<mycontrol>().soundcontrol.playEffectSound(2);
		control.GetComponent<mycontrol> ().player_debuff (true);
	}

	/// <summary>
	/// Steps in first when standing back (x above 3.5 plays go_l, above 3 go_s) and lets Update
	/// call counter_act once that ends; at 3 or closer it strikes at once.
	/// </summary>
	void counter_pre() {
		status = "counter_m";
		if (transform.position.x > 3.5f) {
			move4();
		} else if (transform.position.x > 3f) {
			move2();
		} else counter_act();
	}

	void counter_act() {
		status = "counter_a";
		model.GetComponent<Animation> ().CrossFade (counter_a.ToString ());
	}




	void create_attack_success(int i) {
		GameObject a = (GameObject)Instantiate(fight_success);
		a.transform.position = fight_hint_p [i].transform.position;
		// Areas 0 and 3 have their own hit sound; 1 and 2 share sound 4.
		if (i == 0) {
			control.GetComponent<mycontrol> ().soundcontrol.playEffectSound (3);
		} else if (i == 3) {
			control.GetComponent<mycontrol> ().soundcontrol.playEffectSound (5);
		} else {
			control.GetComponent<mycontrol> ().soundcontrol.playEffectSound (4);
		}
		control.GetComponent<mycontrol> ().master_debuff ();
	}

	void create_attack_fail(int i) {
		GameObject a = (GameObject)Instantiate(guard_success);
		a.transform.position = fight_hint_p [i].transform.position;
		control.GetComponent<mycontrol> ().soundcontrol.playEffectSound (6);
		// A miss breaks the combo, so master_debuff counts from 1 again.
		control.GetComponent<mycontrol>().hitcount = 0;
	}

//************************attack

	void attackchoose() {
		// f == 0 makes a counter round: f2 becomes a trap and, half the time, one other area a
		// target. Otherwise f2 is a target and special_hit == 1 adds a second. Level 1 never
		// counters and doubles 1 in 5; levels 2 and 3 counter 1 in 6 and 1 in 2, doubling 1 in 10.
		status = "attack_check";

		for (int i=0; i<4; i++) {
			enshake[i] =0;
		}
		first_hit = false;
		int f,f2,f3;
		f2 = Random.Range (0, 4);
		if (control.GetComponent<mycontrol>().level == 1) {
			f = 1;
			special_hit = Random.Range (0, 5);
		} else if (control.GetComponent<mycontrol>().level == 2) {
			f = Random.Range (0, 6);
			special_hit = Random.Range (0, 10);
		} else {
			f = Random.Range (0, 2);
			special_hit = Random.Range (0, 10);
		}


		if (f != 0) {
			enshake[f2] = 1;
			create_fight_hint(f2);
			if (special_hit == 1) {
				while (true) {
					f3 = Random.Range(0,4);
					if (f3 != f2) {
						break;
					}
				}
				enshake[f3] = 1;
				create_fight_hint(f3);
			} else {
				// attack_back tests for exactly 0, so any other roll is reset here.
				special_hit = 0;
			}
		} else {
			enshake[f2] = -1;
			create_counter_hint(f2);
			// A counter round never doubles, so striking its extra target ends the round.
			special_hit = 0;
			f3 = Random.Range(0,2);
			if (f3 == 0) {
				while (true) {
					f = Random.Range(0,4);
					if (f != f2) {
						break;
					}
				}
				enshake[f] = 1;
				create_fight_hint(f);
			}
		}
	}


	/// <summary>
	/// Called every 0.1 s. A target plays clip (i+1)*2+k, so area 0 gives 2 or 3 and area 3 gives 8
	/// or 9; a trap starts a counter with clip 18+i; another area shaken before any hit plays miss
	/// clip i+10. The status test stops the scan once the round is over.
	/// </summary>
	void attackcheck() {
		int k;
		for (int i=0; i<4; i++) {
			if (status.CompareTo("attack_check")==0) {
				if (sa[i].shake > 2) {
					if (enshake[i] == 1) {//攻击成功
						k = Random.Range(0,2);
						string m = (( i + 1) * 2 + k).ToString () ;
						model.GetComponent<Animation>().CrossFade (m);
						attack_back();
						create_attack_success(i);

						if (special_hit == 1) {
							Destroy ( fight_hint_p[i].transform.GetChild(0).gameObject);
						} else {
							destroyallhint();
						}


						// Keeps a continued shake here from scoring again or counting as a miss.
						enshake[i] = 2;
						if (first_hit == false) {
							first_hit = true;
						}
					} else if (enshake[i] == -1) {//对方攻击
	
						if (i == 0) {
							counter_a = 18;
						} else if ( i == 1) {
							counter_a = 19;
						} else if (i == 2) {
							counter_a = 20;
						} else if (i == 3 ) {
							counter_a = 21;
						}

						counter_pre();
						create_counter_eff(i);
						destroyallhint();

					} else if (first_hit  == false) {//攻击失败
						// After a first hit, shakes on other areas are ignored.
						model.GetComponent<Animation>().CrossFade((i + 10).ToString());
						for (int j=0; j<4; j++) {
							enshake[j] = 0;
						}
						create_attack_fail(i);
						status = "attack_a";
						destroyallhint();

					}
				}
			}
		}
	}

	/// <summary>
	/// Retreats after a hit: x below 3 plays back_s, below 3.5 back_l.
	/// </summary>
	void attack_back() {
		if (special_hit == 0) {
			status = "attack_a";
		}
		if (transform.position.x < 3f) {
			move1();
		} else if (transform.position.x < 3.5f){
			move3();
		}
	}

	void create_guard_hint(int i) {
		GameObject a = (GameObject)Instantiate(guard_hint);
		a.transform.parent = player_hp [i].transform;
		a.transform.localPosition = Vector3.zero;
	}

	void create_guard_success() {
		// Same index as create_guard_hint; child 0 is that hint.
		int i = 2 * guard_p + guard_f;
		Destroy (player_hp [i].transform.GetChild (0).gameObject);
		if (guard_enable) {
			control.GetComponent<mycontrol> ().soundcontrol.playEffectSound (7);
			GameObject a = (GameObject)Instantiate(guard_success);

			a.transform.parent = player_hp [i].transform;
			a.transform.localPosition = Vector3.zero;
		} else {
			control.GetComponent<mycontrol> ().soundcontrol.playEffectSound (Random.Range (0, 2));
			GameObject a = (GameObject)Instantiate(fight_success);
			control.GetComponent<mycontrol> ().player_debuff (false);
			a.transform.parent = player_hp [i].transform;
			a.transform.localPosition = Vector3.zero;
		}
	}

//*********************guard

	void guard_choose() {
		// Marks the spot (p 3, f 1 gives 7), steps in like counter_pre and schedules guard_pre
		// after guard_time - 0.5, which is 0.5 s with restart's guard_time.
		status = "guard_check";
		guard_p = Random.Range (0, 4);
		guard_f = Random.Range (0, 2);
		guard_enable = false;
		create_guard_hint (guard_p*2 +guard_f);
		if (transform.position.x > 3.5f) {
			move4();
		} else if (transform.position.x > 3f) {
			move2();
		}
		Invoke("guard_pre",guard_time-0.5f);	
	}

	void guard_pre() {
		status = "guard_m";
		// Wind-up: hit_2 for p 1 with f 1; hit_1 for p 1 with f 0 and for other p with f 1; none
		// for other p with f 0.
		if (guard_f == 0) {
			if (guard_p == 1) {
				move5();
			}
		} else if (guard_f == 1) {
			if (guard_p == 1) {
				move7();
			} else {
				move5();
			}
		}
	}
	
	
	void guard_act() {
		status = "guard_a";
		int j;
		// Two random strike clips per guard_p: 22/23, 24/25, 26/27, 28/29. create_guard_success
		// runs 0.3 s later, so a shake in guard_a before then still blocks.
		if (guard_p == 0) {
			j = Random.Range(0,2);
			if (j == 0 ) {
				model.GetComponent<Animation>().CrossFade("22");
			} else {
				model.GetComponent<Animation>().CrossFade("23");
			}
		} else if (guard_p == 1) {
			j = Random.Range(0,2);
			if (j == 0 ) {
				model.GetComponent<Animation>().CrossFade("24");
			} else {
				model.GetComponent<Animation>().CrossFade("25");
			}
		} else if (guard_p == 2) {
			j = Random.Range(0,2);
			if (j == 0 ) {
				model.GetComponent<Animation>().CrossFade("26");
			} else {
				model.GetComponent<Animation>().CrossFade("27");
			}
		} else if (guard_p == 3) {
			j = Random.Range(0,2);
			if (j == 0 ) {
				model.GetComponent<Animation>().CrossFade("28");
			} else {
				model.GetComponent<Animation>().Play("29");
			}
		}
		Invoke ("create_guard_success", 0.3f);



	}

	/// <summary>
	/// Plays the recovery matching guard_pre: hit_1b after hit_1, hit_2b after hit_2.
	/// </summary>
	void guard_end() {
		status = "guard_b";
		if (guard_f == 0) {
			if (guard_p == 1) {
				move6();
			}
		} else if (guard_f == 1) {
			if (guard_p == 1) {
				move8();
			} else {
				move6();
			}
		}
	}



	public void gameover(bool win) {


		status = "gogameover";
		gaming = false;
		isWin = win;
		// guard_end replaces status with guard_b; since gaming is false, wait starts no new round
		// before doGameOver sets gameover 1 s later.
		guard_end ();
		destroyallhint ();
		Invoke ("doGameOver", 1f);
	}

	void doGameOver() {
		status = "gameover";
		// A win plays clip 14 or 15, a loss 16 or 17.
		int ww = Random.Range (0,2);
		if (isWin) {
			model.GetComponent<Animation> ().CrossFade ((14+ww).ToString ());
		} else {
			model.GetComponent<Animation> ().CrossFade ((16+ww).ToString ());
		}
	}



	/// <summary>
	/// Plays intro clip 33, 34 or 35; Update waits in blank until it ends, then calls levelstart.
	/// Level 1 gives 2 s to strike and 0.5 s between rounds, levels 2 and 3 give 1 s and 0.25 s.
	/// </summary>
	public void restart() {
		status = "blank";
		gaming = true;
		for (int i=0; i<4; i++) {
			enshake[i] =0;
		}


		guard_time = 1f;

		if (control.GetComponent<mycontrol> ().level == 1) {
			attack_time = 2.0f;
			hint_time = 0.5f;
		} else if (control.GetComponent<mycontrol> ().level == 2) {
			attack_time = 1.0f;
			hint_time = 0.25f;
		} else if (control.GetComponent<mycontrol> ().level == 3) {
			attack_time = 1.0f;
			hint_time = 0.25f;
		}
		model.GetComponent<Animation>().Play (Random.Range (33, 36).ToString());
	}

	// Use this for initialization
	void Start () {
		updateshakearea (1);
	}
	
	// Update is called once per frame
	void Update () {
		// Pausing or ending the game freezes the machine in its current state.
		if (control.GetComponent<mycontrol> ().start_flag) {
			updateshakearea (0);
			if (status.CompareTo ("blank") == 0) {
				if (!model.GetComponent<Animation> ().isPlaying) {
					status = "wait";
					time_piece = Time.time;
					control.GetComponent<mycontrol> ().levelstart ();
				}
			} else if (status.CompareTo ("wait") == 0 && gaming) {
				if (!model.GetComponent<Animation> ().isPlaying) {
					model.GetComponent<Animation> ().CrossFade ("1");
				}
				// Level 3 picks a guard round 5 in 10, other levels 4 in 10.
				if ((Time.time - time_piece) > hint_time) {
					int roll = Random.Range (0, 10);
					bool guard = false;
					if (control.GetComponent<mycontrol> ().level == 3) {
						if (roll < 5) {
							guard = true;
						}
					} else {
						if (roll < 4) {
							guard = true;
						}
					}
					if (guard == true) {
						guard_choose ();
					} else {
						attackchoose ();
						attack_time_piece = Time.time;
						attack_start = Time.time;
					}
				}
			} else if (status.CompareTo ("attack_check") == 0) {
				if ((Time.time - attack_time_piece) > 0.1f) {
					attackcheck ();
					attack_time_piece = Time.time;
				}
				// The round ends attack_time after it started, hit or not.
				if ((Time.time - attack_start) > attack_time) {
					destroyallhint ();
					status = "wait";
					time_piece = Time.time;
				}

			} else if (status.CompareTo ("attack_a") == 0) {
				if (!model.GetComponent<Animation> ().isPlaying) {
					status = "wait";
					time_piece = Time.time;
				}

			} else if (status.CompareTo ("guard_check") == 0) {
				int j=4 + 2 * guard_p + guard_f;
				if (sa[j].shake > 0 && guard_enable == false) {
					guard_enable = true;
				}
			} else if (status.CompareTo ("guard_m") == 0) {
				if (!GetComponent<Animation> ().isPlaying) {
					guard_act ();
				}
			} else if (status.CompareTo ("guard_a") == 0) {
				int j=4 + 2*guard_p + guard_f;

				if (sa[j].shake > 0 && guard_enable == false) {
					guard_enable = true;
				}
				if (!model.GetComponent<Animation> ().isPlaying && !GetComponent<Animation>().isPlaying) {
					guard_end();
				}
			} else if (status.CompareTo ("guard_b") == 0) {
				if (!GetComponent<Animation>().isPlaying) {
					status = "wait";
					time_piece = Time.time;
				}
			
			} else if (status.CompareTo("counter_m") == 0) {
				if (!GetComponent<Animation> ().isPlaying) {
					counter_act ();
				}
			} else if (status.CompareTo ("counter_a") == 0) {
				if (!model.GetComponent<Animation> ().isPlaying) {
					status = "wait";
					time_piece = Time.time;
				}
			} else if (status.CompareTo ("gameover") == 0) {
				if (!model.GetComponent<Animation>().isPlaying) {
					model.GetComponent<Animation>().CrossFade("1");
				}
			}
				
		

		}

	}
}
