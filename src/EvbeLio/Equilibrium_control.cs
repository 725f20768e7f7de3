/*
 * Runs a webcam shaking game: each round one to three Prop models appear at table-driven slots,
 * and nine camera shake areas decide the round. The player wins by shaking every prop's central
 * area, and loses if any side area is shaken too hard. ChangeGameState moves between help,
 * calibration, play, pause and report; the move from adjust into gametime calls StartGame, which
 * builds the shake areas, shuffles the slot tables and calls CreateNewProp. Update then drives
 * each round through the integer PropChangeAlphaFlag: fade in, separate animation, play, fade out,
 * optional flips of the webcam plane, and the next CreateNewProp. Four rounds fill a level, and
 * reaching level 11 hands off to the result screen.
 */
using UnityEngine;
using System.Collections;
using System;
using Xft;
using Refactoring;

namespace EvbeLio {
	public class Equilibrium_control : MonoBehaviour
	{
		/// <summary>
		/// States of one Prop, stored by Prop.setState and compared by Update; leftlose and
		/// rightlose are set by whichever side area of that prop passes the shake limit.
		/// </summary>
		public enum PropState{wait,appear,open, separate, noshake, shake,bomb,disappear,leftlose,rightlose}
		/// <summary>
		/// Only gametime runs the per-frame logic in Update; the other values only route sound and
		/// UI calls inside ChangeGameState.
		/// </summary>
		public enum GameState{none,help,adjust,gametime,pause,report}
		
		public CYVATO.soundControl SoundControl;
		public Refactoring.uiControl UIControl;
		/// <summary>
		/// PropPrefab is instantiated once per Prop; PropXffect is the cache each Prop draws its
		/// gather, line, bomb and startPar effects from.
		/// </summary>
		public Transform PropPrefab;
		public Material[] PropMaterails;
		public XffectCache PropXffect;
	    public Camera mycamera;
		
		/// <summary>
		/// Stays true while queued flips are waiting or animating; Update's -3 phase will not
		/// create new props until it turns false.
		/// </summary>
		private bool overturnFlag = false;
		/// <summary>
		/// Flip being animated: 0 idle, 1 and 3 turn the Y angle by -180 and +180 degrees, 2 and 4
		/// turn the X angle the same way.
		/// </summary>
		private int overturnIndex = 0;
		private float overturnTime = 0;
		/// <summary>
		/// Accumulated flip angles in degrees, kept inside (-360, 360) by %; the plane's scale uses
		/// their cosine, so 0 means normal and ±180 mirrored.
		/// </summary>
		private float overturnAddX = 0;
		private float overturnAddY = 0;
		private float overturnTempAngleX = 0;
		private float overturnTempAngleY = 0;
		/// <summary>
		/// Holds boxed flip indices 1–4 in the order overturnEnqueue received them.
		/// </summary>
		private System.Collections.Queue overturnQueue = new System.Collections.Queue();
		/// <summary>
		/// Seconds each single flip takes to animate.
		/// </summary>
		private float overturnTimeLimit = 1.0f;
		/// <summary>
		/// Parity of horizontal [0] and vertical [1] flips; 1 means that axis is currently
		/// mirrored, and createFromWhich reads both to choose slots.
		/// </summary>
		private int[] overturnStatus = new int[2];
		
		/// <summary>
		/// Sound indices for playAtGameSound: failure alternates 5 and 0, win alternates 1 and 6,
		/// hand plays once, foot plays 2 then 3, and -1 silences hand or foot for good.
		/// </summary>
		private int failureIndex = 5,winIndex = 1,footIndex = 2,handIndex = 4;
		
		private Transform overturnBord;
		private Transform overturnPlane;
		private GameState gamestate = GameState.none;
		
		
		/// <summary>
		/// Rounds finished in the current level; each adds 0.25 to the UI fill, and a count of 4
		/// ends the level.
		/// </summary>
		private int fillAmountCount = 0;
		/// <summary>
		/// Rounds since the last flip, read by the level-dependent flip schedule in Update's -2
		/// phase.
		/// </summary>
		private int overturnCount = 0;
		private int score = 0;
		
		/// <summary>
		/// createNotes[k] is the streak of consecutive rounds that used k+1 props, and only one
		/// entry is nonzero at a time; createIndex[k] is the read position in the matching shuffled
		/// table.
		/// </summary>
		private int[] createNotes = new int[3];
		private int[] createIndex = new int[3];
		/// <summary>
		/// Keeps call_level_point to one call per level; the -1 phase clears it when a level ends.
		/// </summary>
		private bool levelpointFlag = false;
		
		/// <summary>
		/// Slot codes: each decimal digit 1–6 names a slot, so 12 means slots 1 and 2 and 245 slots
		/// 2, 4 and 5; digits within a code are distinct and ascending.
		/// </summary>
		private int[] firstblood = {1,2,3,4,5,6};
		private int[] doublekill = {12,13,14,15,16,23,24,25,26,34,35,36,45,46};
		private int[] triplekill = {125,126,135,136,145,146,235,236,245,246,345,346};
		
		/// <summary>
		/// Twelve world positions with even indices at negative x and odd at positive x; 0–5 are
		/// used normally and 6–11 while overturnStatus[1] is 1.
		/// </summary>
		private Vector3[] PositionGroup = {
			new Vector3(-2.67f,0,4.84f),new Vector3(2.67f,0,4.84f),
			new Vector3(-4.75f,0,1.92f),new Vector3(4.75f,0,1.92f),
		    new Vector3(-4.99f,0,-3.5f),new Vector3(4.99f,0,-3.5f),
			new Vector3(-2.67f,0,-5.96f),new Vector3(2.67f,0,-5.96f),
			new Vector3(-4.75f,0,-3.04f),new Vector3(4.75f,0,-3.04f),
			new Vector3(-4.99f,0,2.38f),new Vector3(4.99f,0,2.38f)
		};
		
		/// <summary>
		/// Rotation for each PositionGroup entry, always read with the same index.
		/// </summary>
		private Vector3[] RotationGroup = {
			new Vector3(-60f,-180,0),new Vector3(-60,-180,0),
			new Vector3(-60,  100,0),new Vector3(-60,-100,0),
				new Vector3(-60,  90,0),new Vector3(-60,-90,0),
			new Vector3(-60,   0,0),new Vector3(-60,0,0),
				new Vector3(-60,  80,0),new Vector3(-60,-80,0),
			new Vector3(-60,  90,0),new Vector3(-60,-90,0)
		};
		
		/// <summary>
		/// Camera rectangles per slot, indexed by location % 6: r0 is a prop's central area, r1 and
		/// r2 its two side areas. They live in the 640×480 frame that overturnEnqueue mirrors
		/// across.
		/// </summary>
		private Rect[] r0 ={
			new Rect(175, 40, 100, 30),new Rect(365, 40, 100, 30),
			new Rect(140,105,30, 100) ,new Rect(470,105, 30,100),
				new Rect(130,300,30 ,100),new Rect(480,300, 30, 100)
		};
		private Rect[] r1 = {
			new Rect(145, 35, 25, 40),new Rect(335, 35, 25, 40),
			new Rect(130,210,40, 25),new Rect(460,75, 40,25),
				new Rect(125,405,40, 25),new Rect(475,270, 40, 25)
		};
		private Rect[] r2 = {
			new Rect(280, 35, 25, 40),new Rect(470, 35, 25, 40),
			new Rect(140,75,40, 25),new Rect(470,210, 40,25),
				new Rect(125,270,40, 25),new Rect(475,405, 40, 25)
		};
		
		/// <summary>
		/// Three Prop objects reused every round; only the first createCount take part.
		/// </summary>
		private Prop[] prop = new Prop[3];
		
		/// <summary>
		/// Props in the current round, 1 to 3, set by CreateNewProp and used as the loop bound
		/// throughout Update.
		/// </summary>
		private int createCount;
		
		/// <summary>
		/// Round phase for Update: 1 fade in, 2 short wait, 3 separate animation, 4 pre-play delay,
		/// 0 play or idle, 10 post-loss hold, -1 fade out, -2 pre-flip wait, -3 wait for flips.
		/// </summary>
		private int PropChangeAlphaFlag = 0;
		private float PropChangeAlphaTime = 0;
		/// <summary>
		/// Seconds used by both the fade-in and the fade-out phases.
		/// </summary>
		private float PropChangeAlphaTimeLimit = 1;
		
		public Material mttm,mtfg;
		
		/// <summary>
		/// Set to 1 by StartGame; levels 4–7 and 8 upward add flips and shift the prop-count odds,
		/// and reaching 11 ends the game.
		/// </summary>
		private int Level = 0;
		
		public Equilibrium_control ()
		{
		}
		
		/// <summary>
		/// Creates the three Prop objects and finds the transform that flips animate. These
		/// positions are only starting places, because createFromWhich repositions every prop it
		/// uses each round.
		/// </summary>
		void SetRelationship()
		{
			prop[0] = new Prop (this,new Vector3 (-2.67f, 0, 4.84f),new Vector3(-60f,-180,0));
			prop[1] = new Prop (this,new Vector3 (4.75f, 0,1.92f),new Vector3(-60,-100,0));
			prop[2] = new Prop (this,new Vector3 (-4.99f, 0, -2.76f),new Vector3(-60f,90,0));
			
			overturnPlane = GameObject.Find ("WebCamera").transform;
		}
		
		void StartHelp(){
			SetRelationship();
			ChangeGameState (GameState.help);
		}
		
		/// <summary>
		/// Replaces the camera's shake areas with nine fresh ones at throttle 2. Indices 0–2 are
		/// each prop's central area, and 3+2i and 4+2i are the side areas of prop i. Shuffling all
		/// three tables also resets every createIndex before the first round is created.
		/// </summary>
		private void StartGame(){
			SoundControl.playback2();
			fillAmountCount = 0;
			
			TortaLinManager.instance.webCamera.shakeAreas.Clear ();
			
			TortaLinCamera.ShakeArea[] shakeArea = new TortaLinCamera.ShakeArea[9];
			for(int i =0; i < 9; i++){
				shakeArea[i] = new TortaLinCamera.ShakeArea();
				shakeArea[i].shakeThrottle = 2;
				TortaLinManager.instance.webCamera.shakeAreas.Add(shakeArea[i]);
			}
			
			Level = 1;
			Reshuffle (firstblood,0);
			Reshuffle (doublekill,1);
			Reshuffle (triplekill,2);
			CreateNewProp ();
		}
		
		
		public void call_adjust() {
			ChangeGameState (GameState.adjust);
		}
		
		public void After_Pause(){
			ChangeGameState (GameState.gametime);
		}
		
		public void Call_Game(){
			ChangeGameState (GameState.gametime);
		}
		
		public void call_result() {
			ChangeGameState (GameState.report);
		}
		
		/// <summary>
		/// Runs side effects for the requested state, then records it. Entering gametime starts a
		/// new game only when coming from adjust, and restores sound and time only when coming from
		/// pause. A pause that UIControl.callPause refuses returns early, so gamestate keeps its
		/// old value.
		/// </summary>
		public void ChangeGameState(GameState gs)
		{
			if (gs == GameState.help)
			{
				SoundControl.PlayBeforeGameAudio();
			}
			else if (gs == GameState.adjust)
			{
				UIControl.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
			}
			else if (gs == GameState.gametime)
			{
				if (gamestate == GameState.pause) {
					SoundControl.playBgSound(1);
					Time.timeScale = 1;
				}
				else if (gamestate == GameState.adjust){
					UIControl.timingStart();
					StartGame();
				}
			}
			else if (gs == GameState.pause)
			{
				SoundControl.stopEffectSound();
				SoundControl.stopContinuedEffectSound();
				SoundControl.stopBgSound();
				if (UIControl.callPause()){
					// A timeScale of 0 makes Time.deltaTime zero, which freezes the timers that
					// Update advances.
					Time.timeScale = 0;
				}
				else{
					return;
				}
			}
			else if (gs == GameState.report)
			{
				SoundControl.stopContinuedEffectSound();
				SoundControl.stopBgSound();
			}
			gamestate = gs;
		}
		
		/// <summary>
		/// Queues one flip and updates the flip parity and central areas 0–2 at once; the plane
		/// only animates later. Values outside 1–4 are ignored. 1 and 3 mirror x across 640, and 2
		/// and 4 mirror y across 480: a rect at x 100, width 30 moves to 640 − 130 = 510. Side
		/// areas 3–8 are left alone here.
		/// </summary>
		void overturnEnqueue(int index){
			if (index > 0 && index < 5) {
				overturnQueue.Enqueue (index);
				overturnFlag = true;
				if (index == 1 || index == 3) {
					overturnStatus[0] = (overturnStatus[0] + 1 )% 2;
					
					for (int i = 0; i < 3; i++) {
						Rect temp = TortaLinManager.instance.webCamera.shakeAreas[i].position;
						temp.x = 640 - (temp.x + temp.width);
						TortaLinManager.instance.webCamera.shakeAreas[i].position = new Rect(temp);
					}
					
				}else{
					overturnStatus[1] = (overturnStatus[1] + 1 )% 2;
					
					for(int i = 0; i < 3; i++){
						Rect temp = TortaLinManager.instance.webCamera.shakeAreas[i].position;
						temp.y = 480 - (temp.y + temp.height);
						TortaLinManager.instance.webCamera.shakeAreas[i].position = new Rect(temp);
					}
				}
			}
		}
		
		/// <summary>
		/// Plays effect sound 0 as each queued flip starts animating.
		/// </summary>
		int overturnDequeue(){
			SoundControl.playEffectSound(0);
			return (int)overturnQueue.Dequeue();
		}
		
		bool overturnIsNull(){
			if(overturnQueue.Count == 0){
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Chooses how many props the next round has, then places them. If the last two rounds used
		/// the same count, that count is excluded; otherwise the odds depend on Level (≤3, ≤7,
		/// above). randomInt runs 0–999, so with no streak at Level 5 a roll of 600 falls in [250,
		/// 700) and gives 2.
		/// </summary>
		void CreateNewProp()
		{
			UnityEngine.MonoBehaviour.print("Next");
			
			if (fillAmountCount == 0 && levelpointFlag == false) {
				UIControl.call_level_point();
				levelpointFlag = true;
			}
			
			int randomInt = UnityEngine.Random.Range(0,1000);
			
			// Two one-prop rounds in a row: pick 2 or 3, with 2 getting rarer as Level rises (667,
			// 600, 470 out of 1000).
			if (createNotes[0] == 2) {
				if (Level <= 3) {
					if (randomInt < 667) {
						createCount = 2;
					}
					else {
						createCount = 3;
					}
				}
				else if (Level <= 7) {
					if (randomInt < 600) {
						createCount = 2;
					}
					else{
						createCount = 3;
					}
				}
				else if (randomInt < 470) {
					createCount = 2;
				}
				else {
					createCount = 3;
				}
			}
			
			else if (createNotes[1] == 2) {
				if (Level <= 3) {
					if (randomInt < 667) {
						createCount = 1;
					}
					else {
						createCount = 3;
					}
				}
				else if (Level <= 7) {
					if (randomInt < 450) {
						createCount = 1;
					}
					else{
						createCount = 3;
					}
				}
				else if (randomInt < 250) {
					createCount = 1;
				}
				else {
					createCount = 3;
				}
			}
			
			else if (createNotes[2] == 2) {
				if (Level <= 3) {
					if (randomInt < 500) {
						createCount = 1;
					}
					else {
						createCount = 2;
					}
				}
				else if (Level <= 7) {
					if (randomInt < 357) {
						createCount = 1;
					}
					else{
						createCount = 2;
					}
				}
				else if (randomInt < 273) {
					createCount = 1;
				}
				else {
					createCount = 2;
				}
			}
			
			else{
				if (Level <= 3) {
					if (randomInt < 400) {
						createCount = 1;
					}
					else if (randomInt < 800){
						createCount = 2;
					}
					else{
						createCount = 3;
					}
				}
				
				else if (Level <= 7) {
					if (randomInt < 250) {
						createCount = 1;
					}
					else if (randomInt < 700){
						createCount = 2;
					}
					else{
						createCount = 3;
					}
				}
				
				else{
					if (randomInt < 150) {
						createCount = 1;
					}
					else if (randomInt < 550){
						createCount = 2;
					}
					else{
						createCount = 3;
					}
				}
				
			}
			// Extends the chosen count's streak and clears the others; because a streak of 2
			// excludes that count, no entry exceeds 2.
			if (createCount == 1) {
				createNotes[0]++;
				createNotes[1] = 0;
				createNotes[2] = 0;
			}
			else if (createCount == 2) {
				createNotes[0] = 0;
				createNotes[1]++;
				createNotes[2] = 0;
			}
			else{
				createNotes[0] = 0;
				createNotes[1] = 0;
				createNotes[2]++;
			}
			
			createFromWhich();
		}
		
		/// <summary>
		/// Takes the next code from the table for createCount and plays the hand or foot cue
		/// depending on the table position. It then sets each prop's position, rotation, material
		/// and start colour, and assigns that prop's three shake rectangles.
		/// </summary>
		void createFromWhich(){
			int temp = 0;
			if (createCount == 1) {
				if (createIndex[0] < 4) {
					if (handIndex == 4) {
						SoundControl.playAtGameSound(handIndex);
						handIndex = -1;
					}
				}
				else {
					if (footIndex == 2) {
						SoundControl.playAtGameSound(footIndex);
						footIndex = 3;
					}
					else if (footIndex == 3) {
						SoundControl.playAtGameSound(footIndex);
						footIndex = -1;
					}
				}
				// The post-increment reads the current code. When the index reaches the table
				// length, the table is reshuffled and the index reset, so each code is used once
				// per pass.
				temp = firstblood[createIndex[0]++];
				if (createIndex[0] == firstblood.Length) {
					Reshuffle(firstblood,0);
				}
			}
			
			else if (createCount == 2) {
				if (createIndex[1] == 1 || createIndex[1] == 2 || createIndex[1] == 3 || 
					createIndex[1] == 6 || createIndex[1] == 7 || createIndex[1] == 10) {
					if (handIndex == 4) {
						SoundControl.playAtGameSound(handIndex);
						handIndex = -1;
					}
				}
				else {
					if (footIndex == 2) {
						SoundControl.playAtGameSound(footIndex);
						footIndex = 3;
					}
					else if (footIndex == 3) {
						SoundControl.playAtGameSound(footIndex);
						footIndex = -1;
					}
				}
				temp = doublekill[createIndex[1]++];
				if (createIndex[1] == doublekill.Length) {
					Reshuffle(doublekill,1);
				}
			}
			
			else{
				if (footIndex == 2) {
					SoundControl.playAtGameSound(footIndex);
					footIndex = 3;
				}
				else if (footIndex == 3) {
					SoundControl.playAtGameSound(footIndex);
					footIndex = -1;
				}
				temp = triplekill[createIndex[2]++];
				if (createIndex[2] == triplekill.Length) {
					Reshuffle(triplekill,2);
				}
			}
			
			// Prop i takes digit i of the code counting from the left, with templocation =
			// 10^(createCount−1−i). For 245 with three props: i=0 gives 245/100%10−1 = 1, i=1
			// gives 3, i=2 gives 4.
			for (int i = 0; i < createCount; i++) {
				int templocation = 1;
				for (int j = 1; j < createCount - i; j++) {
					templocation = templocation * 10;
				}
				int location = temp / templocation % 10 - 1;
				// A horizontal mirror swaps each left/right pair (0↔1, 2↔3, 4↔5); a vertical
				// mirror moves to the second half of PositionGroup.
				if (overturnStatus[0] == 1) {
					if (location %2 == 0) {
						location++;
					}
					else {
						location--;
					}
				}
				if (overturnStatus[1] == 1) {
					location = location + 6;
				}
				
				prop[i].setPosition(PositionGroup[location]);
				prop[i].setRotation(RotationGroup[location]);
				prop[i].setshader(mttm);
				prop[i].setstartcolor();
				
				// Setting the phase inside the loop is harmless; the fade-in starts once per round
				// whatever createCount is.
				PropChangeAlphaFlag = 1;
				PropChangeAlphaTime = 0;
				
				// This swap reverses the one above, since adding 6 keeps parity, and % 6 drops the
				// vertical offset; the rectangles are therefore taken for the code's own slot.
				if (overturnStatus[0] == 1) {
					if (location %2 == 0) {
						location++;
					}
					else {
						location--;
					}
				}
				
				TortaLinManager.instance.webCamera.shakeAreas[0 + i].position = new Rect(r0[location % 6]);
				TortaLinManager.instance.webCamera.shakeAreas[3 + i * 2].position = new Rect(r1[location % 6]);
				TortaLinManager.instance.webCamera.shakeAreas[4 + i * 2].position = new Rect(r2[location % 6]);
				
				// With an odd total number of flips the two side rectangles trade places between
				// areas 3+2i and 4+2i, which decide leftlose and rightlose.
				if ((overturnStatus[0] + overturnStatus[1]) % 2 != 0) {
					TortaLinManager.instance.webCamera.shakeAreas[4 + i * 2].position = new Rect(r1[location % 6]);
					TortaLinManager.instance.webCamera.shakeAreas[3 + i * 2].position = new Rect(r2[location % 6]);
				}
			}
		}
		
		/// <summary>
		/// In-place Fisher–Yates shuffle: each pass swaps a random element from the unshuffled
		/// front into position length−1−i. Resets createIndex[index] so the table is read again
		/// from its start.
		/// </summary>
		void Reshuffle(int[] myArray,int index)
		{
			System.Random randNum = new System.Random();
			
			int index1, temp1, length1 = myArray.Length;
			for(int i=0; i<length1; i++){
				index1=  randNum.Next (0, length1-i);
				temp1 = myArray[index1];
				myArray[index1] = myArray[length1-1 - i];
				myArray[length1-1-i] = temp1;     
			}
			createIndex[index] = 0;
		}
		
		/// <summary>
		/// Shows the pian renderers of this round's props; phase 2 schedules it with Invoke 2.1 s
		/// after the separate animation starts.
		/// </summary>
		void activepian(){

			for (int i = 0; i < createCount; i++) {
				prop[i].activepian(true);
			}
		}

		/// <summary>
		/// Per-frame logic, only in gametime. It checks for pause and reads shake areas to move
		/// props between noshake, shake and the lose states. It also detects a win, advances the
		/// PropChangeAlphaFlag phase and animates queued flips.
		/// </summary>
		void Update(){
			if (gamestate == GameState.gametime) {
				// callPause is queried every frame as well as on Escape, and ChangeGameState calls
				// it again before setting timeScale.
				if (Input.GetKeyDown(KeyCode.Escape) ||  UIControl.callPause() == true ){
					ChangeGameState (GameState.pause);
				}
				int tempNumberForShake = 0;
				
				for (int i = 0; i < createCount; i++) {
					// Only props in noshake or shake can lose. A side area above 5 ends the round
					// at once: that prop turns red, the others disappear, and the score drops by
					// 50 but not below 0. The round still counts towards the level fill, and the
					// break skips the remaining props this frame.
					if(prop[i].getState() == PropState.noshake || prop[i].getState() == PropState.shake){
						if (TortaLinManager.instance.webCamera.shakeAreas[3 + i * 2].shake > 5) {
							prop[i].setState(PropState.leftlose);
							for (int j = 0; j < createCount; j++) {
								if( j != i){
									prop[j].setState(PropState.disappear);
								}
							}
							
							PropChangeAlphaFlag = 10;
							PropChangeAlphaTime = 0;
							
							
							if (score > 50) {
								score = score - 50;
							}
							else{
								score = 0;
							}
							
							fillAmountCount = fillAmountCount + 1;
							UIControl.changeFillAmount(fillAmountCount * 0.25f);
							UIControl.changeColorAndScore(score);
							SoundControl.playEffectSound(1);
							SoundControl.stopContinuedEffectSound();
							SoundControl.playAtGameSound(failureIndex);
							// Alternates failure clips 5 and 0 on successive losses.
							if (failureIndex == 5) {
								failureIndex = 0;
							}
							else {
								failureIndex = 5;
							}
							break;
						}else if(TortaLinManager.instance.webCamera.shakeAreas[4 + i * 2].shake > 5){
							prop[i].setState(PropState.rightlose);
							for (int j = 0; j < createCount; j++) {
								if( j != i){
									prop[j].setState(PropState.disappear);
								}
							}
							
							PropChangeAlphaFlag = 10;
							PropChangeAlphaTime = 0;
							
							
							if (score > 50) {
								score = score - 50;
							}
							else{
								score = 0;
							}
							
							fillAmountCount = fillAmountCount + 1;
							UIControl.changeFillAmount(fillAmountCount * 0.25f);
							UIControl.changeColorAndScore(score);
							SoundControl.playEffectSound(1);
							SoundControl.stopContinuedEffectSound();
							SoundControl.playAtGameSound(failureIndex);
							if (failureIndex == 5) {
								failureIndex = 0;
							}
							else {
								failureIndex = 5;
							}
							break;
						}
					}
					
					// A central area above 2 starts shaking. While shaking, frames where the area
					// reads exactly 0 add to noShakeTime, which resets only when the prop
					// re-enters shake; past 0.2 s the prop drops back to noshake. The looping
					// sound stops once every prop is in noshake.
					if(prop[i].getState() == PropState.noshake){
						if(TortaLinManager.instance.webCamera.shakeAreas[0 + i].shake > 2){
							prop[i].setState(PropState.shake);
							SoundControl.playContinuedEffectSound(2);
						}
					}else if(prop[i].getState() == PropState.shake){
						if(TortaLinManager.instance.webCamera.shakeAreas[0 + i].shake == 0){
							prop[i].addNoShakeTime(Time.deltaTime);
							if(prop[i].getNoShakeTime() > 0.2f) {
								prop[i].setState(PropState.noshake);
							}
							int tempnum = 0;
							for (int j = 0; j < createCount; j++) {
								if (prop[j].getState() == PropState.noshake) {
									tempnum++;
								}
							}
							if (tempnum == createCount) {
								SoundControl.stopContinuedEffectSound();
							}
						}
						// Counts props that were in shake at this check, including one that just
						// dropped to noshake this frame.
						tempNumberForShake++;
					}
				}
			
				// A win sets bomb further down; on the next frame this branch hides every prop,
				// restores material mttm and starts the fade-out.
				if(prop[0].getState() == PropState.bomb){
					for (int i = 0; i < createCount; i++) {
						prop[i].setState(PropState.disappear);
						prop[i].setshader(mttm);
					}
					
					PropChangeAlphaFlag = -1;
					PropChangeAlphaTime = 0;
				}
			
				// Win: the first prop is shaking and every prop was counted in shake this frame.
				// Adds 275 to the score and one round to the fill, and alternates win clips 1 and
				// 6.
				if(prop[0].getState() == PropState.shake && tempNumberForShake == createCount){
					
					for (int i = 0; i < createCount; i++) {
						prop[i].setState(PropState.bomb);
					}
					SoundControl.playEffectSound(3);
					SoundControl.stopContinuedEffectSound();
					SoundControl.playAtGameSound(winIndex);
					
					if (winIndex == 1) {
						winIndex = 6;
					}
					else {
						winIndex = 1;
					}
					
					fillAmountCount = fillAmountCount + 1;
					UIControl.changeFillAmount(fillAmountCount * 0.25f);
					score = score + 275;
					UIControl.changeScore(score);
					UIControl.addPhoto();
				}
			
				// Phase 1: alpha rises linearly over PropChangeAlphaTimeLimit (0.5 at half a
				// second); at the end props are fully shown, switched to mtfg and given their
				// start effects.
				if(PropChangeAlphaFlag == 1){
					PropChangeAlphaTime = PropChangeAlphaTime + Time.deltaTime;
					if(PropChangeAlphaTime >= PropChangeAlphaTimeLimit){
						for(int i = 0;i < createCount;i ++){
							prop[i].setAlpha(1);
							prop[i].activeStart();
							prop[i].setshader(mtfg);
						}
						PropChangeAlphaFlag = 2;
						PropChangeAlphaTime = 0;
					}else{
						for (int i = 0; i < createCount; i++) {
							prop[i].setAlpha(PropChangeAlphaTime/PropChangeAlphaTimeLimit);
						}
					}
				}
			
				else if(PropChangeAlphaFlag == -1){
					PropChangeAlphaTime = PropChangeAlphaTime + Time.deltaTime;
					if(PropChangeAlphaTime >= PropChangeAlphaTimeLimit){
					    if(fillAmountCount == 4){
							levelpointFlag = false;
					        fillAmountCount = 0;
					        Level = Level + 1;
					        Resources.UnloadUnusedAssets();
					        GC.Collect(GC.MaxGeneration, GCCollectionMode.Default);
					        GC.Collect();
					        if(Level == 11){
								SoundControl.stopEffectSound();
					            SoundControl.stopContinuedEffectSound();
					            UIControl.call_result();
					            PropChangeAlphaFlag = 0;
							}else{
							    UIControl.ClearFillAmount();
							    PropChangeAlphaFlag = -2;
							    PropChangeAlphaTime = 0;
							}
						}
					    else{
							PropChangeAlphaFlag = -2;
							PropChangeAlphaTime = 0;
						}
						for(int i = 0;i < createCount;i ++){
							prop[i].setAlpha(0);
							prop[i].setState(PropState.wait);
							prop[i].activepian(false);
						}
						
					}else{
						for(int i = 0;i < createCount;i ++){
							prop[i].setAlpha(1 - PropChangeAlphaTime/PropChangeAlphaTimeLimit);
						}
					}
				}
			
				else if(PropChangeAlphaFlag == 10){
					PropChangeAlphaTime = PropChangeAlphaTime + Time.deltaTime;
					if(PropChangeAlphaTime > 1){
						for(int i = 0;i < createCount;i ++){
							prop[i].setshader(mttm);
						}
						PropChangeAlphaFlag = -1;
						PropChangeAlphaTime = 0;
					}
				}
			
				else if(PropChangeAlphaFlag == -2){
					PropChangeAlphaTime = PropChangeAlphaTime + Time.deltaTime;
					if(PropChangeAlphaTime >= 1){
						PropChangeAlphaFlag = -3;
						PropChangeAlphaTime = 0;
						
						if(Level >= 4 && Level < 8){
							if(overturnCount == 1){
								int tempoverturnIndex = UnityEngine.Random.Range(1,5);
								overturnEnqueue(tempoverturnIndex);
								overturnCount = 0;
							}else{
								int tempoverturnFlag = UnityEngine.Random.Range(0,1000);
								if(tempoverturnFlag < 500){
									int tempoverturnIndex = UnityEngine.Random.Range(1,5);
									overturnEnqueue(tempoverturnIndex);
									overturnCount = 0;
								}else{
									overturnCount ++;
								}
							}
						  }
						else if(Level >= 8){
							if(overturnCount == 1){
								int tempoverturnFlag = UnityEngine.Random.Range(0,2);
								if(tempoverturnFlag == 0){
									int tempX = UnityEngine.Random.Range(0,2);
									int templ = UnityEngine.Random.Range(0,2);
									if(tempX == 0){
										overturnEnqueue(1);
									}else{
										overturnEnqueue(3);
									}
									if(templ == 0){
										overturnEnqueue(2);
									}else{
										overturnEnqueue(4);
									}
								}else{
									int tempX = UnityEngine.Random.Range(0,2);
									int templ = UnityEngine.Random.Range(0,2);
									if(templ == 0){
										overturnEnqueue(2);
									}else{
										overturnEnqueue(4);
									}
									if(tempX == 0){
										overturnEnqueue(1);
									}else{
										overturnEnqueue(3);
									}
								}
								overturnCount = 0;
							}else{
								overturnCount = 1;
								int tempoverturnIndex = UnityEngine.Random.Range(1,5);
								overturnEnqueue(tempoverturnIndex);
							}
						} 
					}
				}
			
				else if(PropChangeAlphaFlag == -3){
					if(overturnFlag == false){
						PropChangeAlphaFlag = 0;
			            CreateNewProp();
					}
				} 
				
				else if(PropChangeAlphaFlag == 2){
					PropChangeAlphaTime = PropChangeAlphaTime + Time.deltaTime;
					if(PropChangeAlphaTime >= 0.5f){
						PropChangeAlphaFlag = 3;
						PropChangeAlphaTime = 0;
			            for (int i = 0; i < createCount; i++) {
			                prop[i].PlaySeparate();  
			              Invoke("activepian",2.1f); 
			            }		          
						SoundControl.playEffectSound(4);
					}
				}
			
				else if(PropChangeAlphaFlag == 3){
			        if(!prop[0].IsPlaying()){
						for(int i = 0;i < createCount;i ++){
							prop[i].activeLine();
						}
						PropChangeAlphaFlag = 4;
						PropChangeAlphaTime = 0;
					}
				}
			
				else if(PropChangeAlphaFlag == 4){
					PropChangeAlphaTime = PropChangeAlphaTime + Time.deltaTime;
					if(PropChangeAlphaTime > 0.3f){
			            for(int i = 0;i < createCount;i ++){
			                prop[i].setState(PropState.noshake);
			            }
						PropChangeAlphaFlag = 0;
						PropChangeAlphaTime = 0;
					}
				}
				
				// Flip animation, running alongside any phase. Index 0 takes the next queued flip,
				// or clears overturnFlag when the queue is empty. Each flip moves one angle 180°
				// over overturnTimeLimit and sets scale from cosines: x goes 1.33 → 0 → −1.33 as
				// the Y angle goes 0 → −90 → −180.
				if(overturnFlag){
					if(overturnIndex == 0){
						if(overturnIsNull()){
							overturnFlag = false;
						}else{
							overturnIndex = overturnDequeue();
							overturnTime = 0;
						}
					}else if(overturnIndex == 1){
						overturnTime = overturnTime + Time.deltaTime;
						if(overturnTime >= overturnTimeLimit){
							// C# % keeps the sign, so a second −180 flip gives −360 % 360 = 0 and
							// the x scale returns to 1.33.
							overturnAddY = (overturnAddY - 180) % 360;
							overturnPlane.localScale = new Vector3(1.33f * Mathf.Cos(Mathf.Deg2Rad * overturnAddY),1,1 * Mathf.Cos(Mathf.Deg2Rad * overturnAddX));
							overturnIndex = 0;
						}else{
							overturnTempAngleY = (overturnAddY - 180 * overturnTime / overturnTimeLimit) % 360;
							overturnPlane.localScale = new Vector3(1.33f * Mathf.Cos(Mathf.Deg2Rad * overturnTempAngleY),1,1 * Mathf.Cos(Mathf.Deg2Rad * overturnAddX));
						}
					}else if(overturnIndex == 2){
						overturnTime = overturnTime + Time.deltaTime;
						if(overturnTime >= overturnTimeLimit){
							overturnAddX = (overturnAddX - 180)% 360;
							overturnPlane.localScale = new Vector3(1.33f * Mathf.Cos(Mathf.Deg2Rad * overturnAddY),1,1 * Mathf.Cos(Mathf.Deg2Rad * overturnAddX));
							overturnIndex = 0;
						}else{
							overturnTempAngleX = (overturnAddX - 180 * overturnTime / overturnTimeLimit) % 360;
							overturnPlane.localScale = new Vector3(1.33f * Mathf.Cos(Mathf.Deg2Rad * overturnAddY),1,1 * Mathf.Cos(Mathf.Deg2Rad * overturnTempAngleX));
						}
					}else if(overturnIndex == 3){
						overturnTime = overturnTime + Time.deltaTime;
						if(overturnTime >= overturnTimeLimit){
							overturnAddY = (overturnAddY + 180) % 360;
							overturnPlane.localScale = new Vector3(1.33f * Mathf.Cos(Mathf.Deg2Rad * overturnAddY),1,1 * Mathf.Cos(Mathf.Deg2Rad * overturnAddX));;
							overturnIndex = 0;
						}else{
							overturnTempAngleY = (overturnAddY + 180 * overturnTime / overturnTimeLimit) % 360;
							overturnPlane.localScale = new Vector3(1.33f * Mathf.Cos(Mathf.Deg2Rad * overturnTempAngleY),1,1 * Mathf.Cos(Mathf.Deg2Rad * overturnAddX));
						}
					}else if(overturnIndex == 4){
						overturnTime = overturnTime + Time.deltaTime;
						if(overturnTime >= overturnTimeLimit){
							overturnAddX = (overturnAddX + 180) % 360;
							overturnPlane.localScale = new Vector3(1.33f * Mathf.Cos(Mathf.Deg2Rad * overturnAddY),1,1 * Mathf.Cos(Mathf.Deg2Rad * overturnAddX));
							overturnIndex = 0;
						}else{
							overturnTempAngleX = (overturnAddX + 180 * overturnTime / overturnTimeLimit) % 360;
							overturnPlane.localScale = new Vector3(1.33f * Mathf.Cos(Mathf.Deg2Rad * overturnAddY),1,1 * Mathf.Cos(Mathf.Deg2Rad * overturnTempAngleX));
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Wraps one PropPrefab instance. It caches the instance's animation, fourteen renderers
		/// and three particle systems by hierarchy path, and turns PropState changes into clips,
		/// colours and Xffect effects. Renderers 0 and 13 are the pian parts tinted via _TintColor;
		/// 1–6 and 7–12 are the groups the lose states colour via _Color.
		/// </summary>
		public class Prop{
			
			/// <summary>
			/// Every Find path must exist in the prefab hierarchy. The mRender indices fixed here
			/// are relied on by the lose, wait, shader and alpha code, and the prop starts at alpha
			/// 0.
			/// </summary>
			public Prop(Equilibrium_control ec,Vector3 postion,Vector3 rotation){
				mycontrol = ec;
				mobject = UnityEngine.MonoBehaviour.Instantiate(mycontrol.PropPrefab);
				setPosition(postion);
				setRotation(rotation);
				mobject.parent = mycontrol.transform.root;
				myAnimation = mobject.Find("pingheng 1").GetComponent<Animation>();
				
				mRender[0] = mobject.Find("pingheng 1").Find("joint1").Find("joint2").Find("pian").GetComponent<Renderer>();
				mRender[1] = mobject.Find("pingheng 1").Find("joint1").Find("joint2").Find("polySurface24").GetComponent<Renderer>();
				mRender[2] = mobject.Find("pingheng 1").Find("joint1").Find("joint2").Find("polySurface25").GetComponent<Renderer>();
				mRender[3] = mobject.Find("pingheng 1").Find("joint1").Find("joint2").Find("joint20").Find("joint8").Find("polySurface21").GetComponent<Renderer>();
				mRender[4] = mobject.Find("pingheng 1").Find("joint1").Find("joint2").Find("joint20").Find("joint8").Find("joint9").Find("polySurface22").GetComponent<Renderer>();
				mRender[5] = mobject.Find("pingheng 1").Find("joint1").Find("joint2").Find("joint20").Find("joint8").Find("joint9").Find("joint10").Find("polySurface23").GetComponent<Renderer>();
				mRender[6] = mobject.Find("pingheng 1").Find("polySurface20").GetComponent<Renderer>();
				
				mRender[13] = mobject.Find("pingheng 1").Find("joint1").Find("joint4").Find("pian").GetComponent<Renderer>();
				mRender[8] = mobject.Find("pingheng 1").Find("joint1").Find("joint4").Find("polySurface32").GetComponent<Renderer>();
				mRender[9] = mobject.Find("pingheng 1").Find("joint1").Find("joint4").Find("polySurface33").GetComponent<Renderer>();
				mRender[10] = mobject.Find("pingheng 1").Find("joint1").Find("joint4").Find("joint21").Find("joint17").Find("polySurface34").GetComponent<Renderer>();
				mRender[11] = mobject.Find("pingheng 1").Find("joint1").Find("joint4").Find("joint21").Find("joint17").Find("joint18").Find("polySurface35").GetComponent<Renderer>();
				mRender[12] = mobject.Find("pingheng 1").Find("joint1").Find("joint4").Find("joint21").Find("joint17").Find("joint18").Find("joint19").Find("polySurface36").GetComponent<Renderer>();
				mRender[7] = mobject.Find("pingheng 1").Find("polySurface37").GetComponent<Renderer>();
				
				txstart = mobject.Find("pingheng 1").Find("txstart").GetComponent<ParticleSystem>();
				txshanzuo = mobject.Find("pingheng 1").Find("joint1").Find("joint2").Find("txshan").GetComponent<ParticleSystem>();
				txshanyou = mobject.Find("pingheng 1").Find("joint1").Find("joint4").Find("txshan").GetComponent<ParticleSystem>();
				
		
				setAlpha(0);
			}
			
			/// <summary>
			/// Applies the visual side effects of the new state before storing it. Entering shake
			/// resets noShakeTime and starts a gather effect; noshake, bomb, both lose states and
			/// disappear stop it.
			/// </summary>
			public void setState(PropState ps){
				UnityEngine.MonoBehaviour.print(ps);
				if (ps == PropState.shake) {
					noShakeTime = 0;
					activeGather();
				} else if (ps == PropState.noshake) {
					disableGather();
				} else if (ps == PropState.bomb) {
					disableGather();
					disableLine();
					activeBomb();
					myAnimation.Play ("win");
					txshanyou.Play();
					txshanzuo.Play();
					
				}
				else if (ps == PropState.rightlose) {
					disableGather();
					disableLine();
					myAnimation.Play ("leftlose");
				    for (int i = 7;i < 13;i ++){
						mRender[i].material.SetColor("_Color",new Color(1,0,0,1));
					}
				    mRender[13].material.SetColor("_TintColor",new Color(1,0,0,1));
					mycontrol.UIControl.changeColor();
				}
				else if (ps == PropState.leftlose) {
					disableGather();
					disableLine();
					myAnimation.Play ("rightlose");
				    for (int i = 1;i < 7;i ++){
						mRender[i].material.SetColor("_Color",new Color(1,0,0,1));
					}
				    mRender[0].material.SetColor("_TintColor",new Color(1,0,0,1));
					mycontrol.UIControl.changeColor();
				}
				else if (ps == PropState.wait) {
					myAnimation["separate"].speed = -1;  
					myAnimation["separate"].time = 0;  
					myAnimation.Play();  
					for(int i = 1;i < 13;i ++){
						mRender[i].material.SetColor("_Color",new Color(0.6f,0.6f,0.6f,0));
					}
					mRender[0].material.SetColor("_TintColor",new Color(0.124f,0.99f,0.38f,0.5f));
				    mRender[13].material.SetColor("_TintColor",new Color(0.124f,0.99f,0.38f,0.5f));
				}
				else if (ps == PropState.disappear) {
					disableGather();
					disableLine();
				}
				state = ps;
			}
			
			public PropState getState(){
				return state;
			}
			
			public void setPosition(Vector3 ve){
				mobject.localPosition = ve;
			}
			
			public Vector3 getPosition(){
				return mobject.localPosition;
			}
			
			public Vector3 getLineRightPosition(){
				return mobject.Find("position").position;
			}
			
			public Vector3 getLineRightRotation(){
				return mobject.Find("position").eulerAngles;
			}
			
			public void setRotation(Vector3 ve){
				mobject.localEulerAngles = ve;
			}
			
			public Vector3 getRotation(){
				return mobject.localEulerAngles;
			}
			
			public void setScale(Vector3 ve){
				mobject.localScale = ve;
			}
			
			public Vector3 getScale(){
				return mobject.localScale;
			}
			
			/// <summary>
			/// Each call takes a new effect from PropXffect and places it at the prop's local
			/// position.
			/// </summary>
			public void activeGather() {
				gather = mycontrol.PropXffect.ReleaseEffect("gather");
				gather.transform.localPosition = getPosition();
				gather.Active();
			}
			
			public void disableGather() {
				if ( gather != null) {
					gather.StopSmoothly (0.3f);
				}
			}
			
			public void activeLine() {
				myAnimation.Play ("separateloop");
				line = mycontrol.PropXffect.ReleaseEffect("line");
				line.transform.localPosition = getLineRightPosition();
				line.transform.localEulerAngles = getLineRightRotation();
				line.Active();
			}
			
			public void disableLine() {
				if ( line != null) {
					line.StopSmoothly(0.3f);
				}
			}
			
			public void activeBomb() {
				bomb = mycontrol.PropXffect.ReleaseEffect("bomb");
				bomb.transform.localPosition = getPosition();
				bomb.Active();
			}
			
			/// <summary>
			/// Unlike the other effects, startPar is fetched once and reused on later rounds.
			/// </summary>
			public void activeStart() {
				if (start == null) {
					start = mycontrol.PropXffect.ReleaseEffect("startPar");
				}
				start.transform.localPosition = getPosition();
				start.Active();
			}
			
			/// <summary>
			/// The speed goes back to 1 because the wait state leaves this clip at -1.
			/// </summary>
			public void PlaySeparate(){
				myAnimation["separate"].speed = 1f; 
				setState(PropState.separate);
				myAnimation.Play("separate");
				txstart.Play();
			}
			
			public void activepian(bool b){
				mRender[0].gameObject.SetActive(b);
				mRender[13].gameObject.SetActive(b);
			}
			
			/// <summary>
			/// Replaces the material on renderers 1–12. When switching to the Soft Edge Unlit
			/// shader from Self-Illumin/Diffuse, the old _Color is carried over, so colours such as
			/// the red loss tint survive the swap.
			/// </summary>
			public void setshader(Material mt){
				for(int i = 1;i < 13;i ++){
					if(mt.shader.name.Equals("Transparent/Cutout/Soft Edge Unlit") && (mRender[i].material.shader.name.Equals("Self-Illumin/Diffuse"))){
						Color tempcolor = mRender[i].material.GetColor("_Color");
						mRender[i].material = mt;
						mRender[i].material.SetColor("_Color",tempcolor);
					}else{
						mRender[i].material = mt;
					}
				}
			}
			
			public void setstartcolor(){
				for(int i = 1;i < 13;i ++){
						mRender[i].material.SetColor("_Color",new Color(0.6f,0.6f,0.6f,0));
				}
				mRender[0].material.SetColor("_TintColor",new Color(0.124f,0.99f,0.38f,0.5f));
				mRender[13].material.SetColor("_TintColor",new Color(0.124f,0.99f,0.38f,0.5f));
			}
			
			/// <summary>
			/// Copies each side renderer's _Color with the new alpha into _TintColor, and sets the
			/// pian parts to green at half that alpha, so alpha 1 gives 0.5.
			/// </summary>
			public void setAlpha(float alpha){
				for(int i = 1;i < 13;i ++){
					Color tempcolor = mRender[i].material.GetColor("_Color");
					tempcolor.a = alpha;
					mRender[i].material.SetColor("_TintColor",tempcolor);
				}
				mRender[0].material.SetColor("_TintColor",new Color(0.124f,0.99f,0.38f,alpha/2));
				mRender[13].material.SetColor("_TintColor",new Color(0.124f,0.99f,0.38f,alpha/2));
			}
			
			public bool IsPlaying(){
				return myAnimation.isPlaying;
			}
			
			private PropState state = PropState.wait;
			private Transform mobject;
			
			private XffectComponent gather;
			private XffectComponent line;
			private XffectComponent bomb;
			private XffectComponent start;
			
			
			
			private Equilibrium_control mycontrol;
			
			private Renderer[] mRender = new Renderer[14];
			
			private Animation myAnimation;
			
			private float noShakeTime;
	        
			ParticleSystem txstart,txshanzuo,txshanyou;
			
			/// <summary>
			/// Update increases this while the prop's central area reads zero; setState(shake)
			/// resets it.
			/// </summary>
			public float getNoShakeTime(){
				return noShakeTime;
			}
            
	        
			public void setNoShakeTime(float temp){
				noShakeTime = temp;
			}
			
			public void addNoShakeTime(float temp){
				noShakeTime += temp;
			}
			
		}
	}
}
