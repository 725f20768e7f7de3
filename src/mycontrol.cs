/*
 * Runs a game session: gamestart resets areas, level, flags and score, then calls master.restart;
 * master calls levelstart when its intro ends. master reports hits through master_debuff and
 * player_debuff, which move two 200-point life bars, the combo and score, and call master.gameover
 * and end when a side reaches 0. start_flag gates master's Update.
 */
using UnityEngine;

public class mycontrol : MonoBehaviour
	
{
	public GameObject allthings;
	public GameObject mycamera;
	public CYVATO.soundControl soundcontrol;
	public Refactoring.uiControl uicontrol;
	public bool start_flag;
	public int level;
	public UILabel[] newTime;
	
	public int score;

	float start_time;
	bool gameover;
	bool levelbegin;
	bool levelup;
	
	public int fail;
	
	bool[] photo_flag = new bool[3];
	public UISprite[] time = new UISprite[2];
	public UISprite[] life = new UISprite[2];
	
	public GameObject uiroot;
	public GameObject endui;
	public GameObject timeup;
	public GameObject hitui;
	public GameObject master;
	public AudioClip[] bgm;
	public GameObject hit_effect;
	public GameObject[] levelUpEff;
	public int life_player;
	public int life_master;
	public int hit5;
	public int hitcount;


	public void StartHelp() {
		soundcontrol.PlayBeforeGameAudio ();

		mycamera.SetActive(false);

	}
	public void Call_Game() {
		soundcontrol.playback2();

		gamestart();
	}
	public void  call_adjust() {

		uicontrol.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
		mycamera.SetActive(true);
	}
	public void After_Pause(){
			Time.timeScale=1;
			start_flag = true;
		}

	public void call_result() {
		start_flag = false;
	}

	void takephoto() {
		uicontrol.addPhoto ();
	}

	void initCam(){
		Debug.Log ("initCam");
	}


	public void gamestart() {
		AdjustLeft.disableMainUIElements = true;
		// Old areas are cleared first so each start registers exactly twelve.
		TortaLinManager.instance.webCamera.shakeAreas.Clear();
		master.GetComponent<master> ().updateshakearea (1);
		allthings.SetActive (true);
		// The player's difficulty (1-3): photo_flag[level - 1] in the debuff methods needs level to
		// be at least 1, and master.restart sets the round times by it.
		level = uicontrol.gameLevel;
		for (int i=0; i<3; i++) {
			photo_flag[i] = false;
		}
		master.GetComponent<master> ().restart ();

		uicontrol.timingStart ();

		start_flag = true;
		gameover = false;
		levelbegin = false;
		levelup = false;


		fail = 0;


		score = 0;
	}

	public void levelstart() {
		levelbegin = true;
		start_time = Time.time;

		life_master = 200;
		life_player = 200;
		hit5 = 0;
		hitcount = 0;
	}

	public void updatetime(int m, int s) {

		// Zero-pads to two digits, one digit per label: 3 min 7 s shows 0, 3, 0, 7.
		string mm = string.Format ("{0:d2}", m);
		string ss = string.Format ("{0:d2}", s);

		newTime [0].text = mm [0].ToString ();
		newTime [1].text = mm [1].ToString ();
		newTime [2].text = ss [0].ToString ();
		newTime [3].text = ss [1].ToString ();

	}

	public void updatelifebar() {
		// Lives start at 200, so 150 fills three quarters.
		life [0].fillAmount = life_player / 200f;
		life [1].fillAmount = life_master / 200f;
	}

	public void player_debuff(bool counter) {

		int n;
		// 5, 8 or 10 per blow by level, doubled for a counter: a level 2 counter costs 16.
		if (level == 1) {
			n = 5;
		} else if (level == 2) {
			n = 8;
		} else {
			n = 10;
		}
		if (counter == true) {
			n = n * 2;
		}

		// Health is clamped to 0 and fail set to 1, which ends the game.
		if (life_player - n <= 0) {
			fail = 1;
			life_player = 0;
			updatelifebar();
			master.GetComponent<master> ().gameover (false);
			end ();
		} else {
			life_player = life_player - n;
			updatelifebar();
		}


		// Any hit on the player breaks the opponent-hit combo.
		hitcount = 0;
		// This flag is shared with master_debuff, so only the first side to drop below 80 takes
		// the photo.
		if (life_player < 80 && photo_flag [level - 1] == false) {
			photo_flag [level - 1] = true;

			takephoto ();
		}
	}

	void hit_effect_reset() {
		hit_effect.SetActive (false);
	}

	public void master_debuff() {
		int n=5;
		// The combo label shows from the second hit; every fifth deals 10 instead of 5, so five
		// straight hits deal 30.
		hitcount++;
		if (hitcount > 1) {
			createhitui (hitcount);
		}
		if (hitcount % 5 == 0) {
			hit5++;
			n = 10;
			hit_effect.SetActive(true);
			Invoke("hit_effect_reset", 3f);
		}
		// The score is the damage dealt to the opponent.
		score += n;
		uicontrol.changeScore (score);
		if (life_master - n <= 0) {
			fail = -1;
			life_master = 0;
			updatelifebar();
			master.GetComponent<master> ().gameover (true);
			end ();
		} else {
			life_master = life_master - n;
			updatelifebar();
		}
	
		if (life_master < 80 && photo_flag [level - 1] == false) {
			photo_flag [level - 1] = true;
		
			takephoto();
		}
	}

	void createhiteffect() {
		GameObject a = (GameObject)Instantiate(hit_effect);
		a.transform.position = transform.position;
	}

	void createhitui(int n) {
		GameObject a = (GameObject)Instantiate(hitui);
		a.transform.parent = uiroot.transform ;
		a.transform.localPosition = new Vector3(-200,-30,0);
		a.GetComponent<hit_set> ().n = n;
	}

	void createendui() {
		GameObject a = (GameObject)Instantiate(endui);
		a.transform.parent =uiroot.transform ;
		a.transform.localPosition = new Vector3 (0, 50, 0);
	} 


	public void end() {
		// Clearing start_flag also stops master's Update.
		call_result ();
		uicontrol.call_result ();

		uicontrol.timingPause ();
		uicontrol.changeScore (score);
	}




	void Start () {

		allthings.SetActive(false);
	}
	
	void Update () {

		}
	}
