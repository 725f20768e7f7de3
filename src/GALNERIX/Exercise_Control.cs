/*
 * Runs a webcam-scored exercise session in Unity: a coach model plays queued animation clips while
 * the player's motion, read from five camera shake areas, is graded, timed and turned into a score
 * and a calorie count. myStart enters the play state, which schedules startGame 1.5 s later to
 * build the shake areas, queue the opening relax clips, start the music and create the coach
 * render texture. Each Update then steps the clip queue through changeToNextAnimation, whose phase
 * code nextanimesign carries the session from warm-up through alternating aerobic sets and
 * body-area sets to cool-down stretches and the report state. AnimationAdd fills three queues in
 * step (clips, display labels and total durations), and the first clip of each action takes one
 * label and one duration, so every action must add exactly one of each. Scoring, calories,
 * countdown, progress bar and music fades all advance inside Update, and only while the state is
 * gametime.
 */
using System;
using System.Collections;
using UnityEngine;


namespace GALNERIX
{
	public partial class Exercise_Control : MonoBehaviour
	{
		//音乐
		public AudioClip[] Exercise_sounds;
		
		//	使用哪一个
		int  teacher_flag=1;//老师的编号
		/// <summary>
		/// Index into Exercise_sounds for the background clip. startGame picks 0–4, and the music
		/// swap in Update picks 0–4 for fast tracks or slow_sound_flag plus 5 for slow ones, so the
		/// array needs at least six clips once the slow branch runs.
		/// </summary>
		int Exercise_sound_index=0;
		/// <summary>
		/// Last fast track picked by the music swap; the next fast pick is built from it so it
		/// never repeats this index.
		/// </summary>
		int  fast_sound_flag=0;
		/// <summary>
		/// Offset added to 5 to pick a slow track, used once cardsIndex is 3 or more.
		/// </summary>
		int slow_sound_flag=0;
		bool Exercise_sound_flag=false;
		
		//	游戏状态
		public enum GameState{
			/// <summary>
			/// Starting state. change_game_state treats every state except pause as a fresh start
			/// when gametime is requested, so going from none to gametime starts the session.
			/// </summary>
			none,
			help, //帮助页面
			adjust_left,  //左侧调试界面
			adjust_change, //切换界面
			adjust_right, //右侧调试界面
			/// <summary>
			/// The only state in which Update runs its body, so clip switching, scoring, calories,
			/// the countdown, the progress bar and music fades advance only here.
			/// </summary>
			gametime, //游戏进行界面
			pause, //暂停界面
			/// <summary>
			/// Final state: change_game_state writes score and calories, hands control to
			/// FitnessResult and releases the coach render texture.
			/// </summary>
			report    //结算界面
		}
		
		/// <summary>
		/// Current screen state. It is set only through change_game_state, which also reads it to
		/// tell a resume from a fresh start.
		/// </summary>
		GameState gameState=GameState.none;
		Transform  myscene;
		/// <summary>
		/// Tempo selector for the music swap in Update: below 3 picks fast clips, 3 or more picks
		/// slow ones. It starts at 0 and is set to 5 when the cool-down begins.
		/// </summary>
		int cardsIndex;
		Renderer cameraRender;
		/// <summary>
		/// Animation component of the coach model, found in setRelationship. Every clip name queued
		/// by AnimationAdd must exist on it, because clip lengths are read as female[name].length
		/// when no fixed length is given.
		/// </summary>
		Animation female;		
		public ChooseBody chooseBody;
		
        //	动作数组
        private int[] actions_reshen={15,103,147,97,17,60,118,68};
        /// <summary>
        /// Each actions_ array, including the warm-up list above used in phase 0, holds
        /// AnimationAdd case ids. changeToNextAnimation picks one at random and rerolls while it
        /// equals currentanimeno, so each list needs at least two distinct ids for the reroll to
        /// end.
        /// </summary>
        private int[] actions_youyang={122,67,100,14,16,96,136,117,69,65,95,146,102,62,116,66,34,18,114,78,113,135,115,57,54};
        /// <summary>
        /// Aerobic lists: phase 1 draws from list a and phase 2 from list b, and the two phases
        /// alternate action by action.
        /// </summary>
        private int[] actions_youyang_a={67,14,16,96,117        ,65,95,146,102,62,116,78,57};
          private int[] actions_youyang_b={122,100     ,136 ,69   ,66,34,18,114,113,135,115,54};
          
          /// <summary>
          /// Body-area lists picked by the mode code from readfile: the tens digit picks the area
          /// and the units digit the list. For example code 12 ("TS") reads actions_fubu_s and code
          /// 73 ("LT") reads actions_leg_t.
          /// </summary>
          private int[] actions_fubu_b={70,55,46,120,121,43};
            private int[] actions_fubu_s={90,43,55,93,91,83,86,105, 80,35,27};
          
          private int[] actions_arm_b={26,23,25,20,44,42};
            private int[] actions_arm_s={55,52,53,109,101,37,38,80,84,28,132,105,43};
            
            private int[] actions_jian_s={43,41,138,137,52,19,38,82,92,55,109,110,101,36};
            private int[] actions_jian_t={12,27,31,127,6,104,29,141,75,73,130,48,139};
            
            private int[] actions_tun_b={70,121,43,45};
              private int[] actions_tun_s={ 21,49,2,70,79,51,87};
              private int[] actions_tun_t={86,27,73,139,63,130,127,5,141,31,29,125,72,3,48,6,112,77};
            
              private int[] actions_xiong_b={1,46,70,55};
              private int[] actions_xiong_s={55,43,53,109,10,101,38,134,89,94,35,110};
            
              private int[] actions_back_s={55,43,90,33,35,94,81,12};
            
            /// <summary>
            /// Id 6 appears twice here, so it is drawn twice as often as any other id in this list.
            /// </summary>
            private int[] actions_back_t={88,85,6,77,141,73,4,6,127,29,72,31,130,98,106};
            
              private int[] actions_leg_b={121,21,55,43,40};
              private int[] actions_leg_s={1,21,49,70,119,46,134,28,83,123};
              
              private int[] actions_leg_t={105,28,35,33,130,9,59,31,72,106,139,124,29,143,126,133,125,30,8,63,112};
		
		/// <summary>
		/// Action ids treated as seated, filled by setsitanime. changeToNextAnimation checks both
		/// the finished action and the next one against it to choose a sit, stand-to-sit,
		/// sit-to-stand or standing rest clip between them.
		/// </summary>
		System.Collections.ArrayList sitanimations=new System.Collections.ArrayList();
		
		/// <summary>
		/// Guards the end-of-action sound: cleared when the sound plays and set again by
		/// clearmusiccd six seconds later, so it fires once near the end of each action.
		/// </summary>
		private bool endmusicflag=true;
		
		//标记
		private bool istime=true;
		
		/// <summary>
		/// Id of the action most recently queued by AnimationAdd. The second half of a mirrored
		/// pair sets it to the first half's id, so the no-repeat rerolls treat a pair as one
		/// action.
		/// </summary>
		private int currentanimeno=-1;
		/// <summary>
		/// Phase code read by changeToNextAnimation whenever the clip queue runs dry: -2 opening
		/// warm-up, 0 random warm-up, 1 and 2 alternating aerobic lists, -1 one rest and back to 1,
		/// 11–73 body-area codes from readfile, 90 and 91 cool-down stretches, 99 report.
		/// </summary>
		private int nextanimesign=-2;
		
		/// <summary>
		/// Clip currently playing. Its count decides whether and how Update scores the player, its
		/// calorie rate feeds the calorie total, and when it is a closing relax its nextanimeno
		/// makes the next pick the mirror side.
		/// </summary>
		private AnimationItem nowAnimationItem;
		/// <summary>
		/// Set once AnimationAdd queues its first sequence; until then Update does not step the
		/// clip queue or score anything.
		/// </summary>
		private bool female_flag=false;
		/// <summary>
		/// Left hand, right hand, left foot and right foot bones of the coach, in that order,
		/// matching shake areas 0–3 and righttimes slots 0–3.
		/// </summary>
		private Transform[] femaleBone=new Transform[4];
		/// <summary>
		/// Previous-frame bone positions used to get bone speed. change_game_state resets them to
		/// the current pose so the first comparison after a state change does not see a jump from
		/// an old position.
		/// </summary>
		private Vector3[] femaleBoneold=new Vector3[4];
		private bool[] femaleBoneismoving=new bool[4];
		/// <summary>
		/// World-space point mapped to image pixel (0,0) when Update turns bone positions into
		/// shake-area rectangles at 250 pixels per unit.
		/// </summary>
		private Vector3 femalezero=new Vector3(-5.58f,1.35f,0f);
		/// <summary>
		/// femaleStartTime and tempTime give the start and the planned length of the current clip;
		/// Update starts the next crossfade once Time.time plus the next clip's blend time passes
		/// their sum.
		/// </summary>
		private float femaleStartTime;
		private float tempTime;
		
		/// <summary>
		/// Next threshold, in counted seconds, for the phase clock in Update: 180 ends the warm-up,
		/// and each later pass moves it on by 900 or 9999 depending on the phase at that moment.
		/// </summary>
		private int lasttimesign=180;
		
		/// <summary>
		/// Pending AnimationItem clips. AnimationAdd refills it only when changeToNextAnimation
		/// finds it empty, and one item is removed per clip switch.
		/// </summary>
		private Queue femaleQueue=new Queue();
		
		private AnimationItem tempItem;
		/// <summary>
		/// Running expected length of the sequence being built in AnimationAdd; reset to 0 at each
		/// call and enqueued into animateAllTime at its end.
		/// </summary>
		private float tempAnimationTime;
		
		//换Mp3
		private int ChangeMusicFlag;	//1为换音乐
		/// <summary>
		/// Seconds into the current music fade. ChangeMusicFlag 1 fades out over 0.3 s, swaps the
		/// clip and sets 2, which fades in over 0.3 s and returns to 0.
		/// </summary>
		private float ChangeMusicTime=0;
		
		/// <summary>
		/// Width and height in image pixels of shake areas 0–3: the hand areas are 120×120 and the
		/// foot areas 180×150.
		/// </summary>
		private int[] shakeareasizex={120,120,180,180};
		private int[] shakeareasizey={120,120,150,150};
		/// <summary>
		/// Seconds of counted play, summed from deltaTime only while timingFlag is set; the phase
		/// thresholds and tozhuantime are compared against it rather than against Time.time.
		/// </summary>
		private float lasttime=0;
		
		//动作名
		private Queue chineseName=new Queue();
		/// <summary>
		/// chineseName and animateAllTime hold one entry per queued action, added in AnimationAdd
		/// and removed together when that action's first clip starts, so both must match the number
		/// of isFirst clips queued.
		/// </summary>
		private Queue animateAllTime=new Queue();
		
		//提示用UI
		private UILabel activeName;
		
		//界面
		private Transform MainUI;
		/// <summary>
		/// Parent of the four countdown digit sprites: minute tens, minute units, second tens,
		/// second units.
		/// </summary>
		private GameObject timeBg;
		private UISprite[] timeNum=new UISprite[4];
		/// <summary>
		/// Completion readout: completeNum 0–2 are digits and completeNum 3 is moved to sit after
		/// however many digits setCompleteValue shows.
		/// </summary>
		private UISprite completeBg;
		private UISprite[] completeNum=new UISprite[4];
		private UISprite progressBg;
		private UISprite progressLight;
		private UISprite progressArrow;
		/// <summary>
		/// progressSprite's width and progressPanel's clip region are resized together by
		/// setProgressValue to draw the bar fill.
		/// </summary>
		private UISprite progressSprite;
		private UIPanel progressPanel;
		/// <summary>
		/// Set by initCam to the scene object named main2, which it hides if found.
		/// </summary>
		public GameObject __ui; 

		/// <summary>
		/// soundctrl plays spoken cues such as action names and status words and follows the voice
		/// setting; soundctrl2 plays effect sounds such as hit sounds and the end-of-action sound
		/// and follows the sound-effect setting.
		/// </summary>
		public soundcontrol soundctrl;
		public soundcontrol soundctrl2;
		
		/// <summary>
		/// progressTime is the bar's fill length in seconds for the current action and
		/// progressStartTime when filling or draining began; progressFlag is 1 while filling, -1
		/// during the 0.5 s drain and 0 when idle.
		/// </summary>
		private float progressTime;
		private float progressStartTime;
		private int progressFlag=0;
		/// <summary>
		/// CompleteValue is the accuracy percentage from good and bad judgements; nowcompletevalue
		/// eases toward it for display.
		/// </summary>
		private float CompleteValue=0;
		private float nowcompletevalue=0;
		/// <summary>
		/// Session length in seconds; startGame overwrites this value with Loading.mGametime × 60
		/// before the countdown is drawn.
		/// </summary>
		private float ProgramTime=3000;
		private float ProgramStartTime;
		/// <summary>
		/// Set when the first non-relax action starts and cleared when the countdown ends; it gates
		/// lasttime, the phase clock, the screenshots and the countdown display.
		/// </summary>
		private bool timingFlag=false;
		private float timingPauseTime;
		
		//	卡路里相关
		public GameObject calulianime;
		public UILabel caluliui;
		/// <summary>
		/// Calories, added as rate × seconds / 3600 while the player moves. calulicount counts how
		/// many times the display has switched to calories, one per 5-unit step.
		/// </summary>
		private float caluli=0;
		private int calulicount=0;
		
		/// <summary>
		/// Bone speed, in world units per second, below which a coach bone counts as still.
		/// </summary>
		private const float Mindistance=0.05f;
		
		//	检测相关
		private const float checktime=2.5f;
		/// <summary>
		/// Scoring window and its cut-offs in seconds: every 2.5 s of a scored clip is judged, a
		/// limb that lagged more than 2.25 s (2.5 − 0.25) is a miss and one that lagged less than
		/// 0.75 s (2.5 − 1.75) is perfect. 0.25 s is also the motion threshold for the full-frame
		/// area.
		/// </summary>
		private const float perfecttime=1.75f;
		private const float misstime=0.25f;
		
		//	新版手动检测界面
		public UISprite shakestatusui;
		//	位移相关
		private int movestatus=0;
		/// <summary>
		/// checkdeltatime counts toward the next 2.5 s judgement. newactioncd is a grace period,
		/// set to 5 s when an action starts, during which bad results are neither counted nor
		/// shown.
		/// </summary>
		private float checkdeltatime=0;
		private float newactioncd=0;
		
		//卡路里、时间表现
		private bool istimetokaluli=false;
		/// <summary>
		/// istimetokaluli and iskalulitotime each run a two-second crossfade between the countdown
		/// and the calorie label, timed from kalulitime.
		/// </summary>
		private bool iskalulitotime=false;
		private float kalulitime=0;
		public UISprite maohao;
		
		//	举双手状态
		private int handstatus=0;
		/// <summary>
		/// handstatus and footstatus hold the last judgement for the hand pair and the foot pair: 1
		/// perfect, 0 partial, -1 missed.
		/// </summary>
		private int footstatus=0;
		/// <summary>
		/// Toggles between 0 and 1 across scoring good results, so the praise cue, sprite and sound
		/// play on every other one.
		/// </summary>
		private int goodsoundcount=0;
		
		//	特效相关
		public ParticleSystem[] texiao;
		/// <summary>
		/// Ring effects indexed through the shuffled cards array. The shuffle can put any value
		/// from 0 to 14 into the slots read, so this needs at least 15 entries.
		/// </summary>
		public ParticleSystem[] texiaoquan;
		public ParticleSystem texiaostatusdui;
		public ParticleSystem texiaostatuscuo;
		public GameObject texiaojdt;
		/// <summary>
		/// goodcount is the effect streak level 0–4, raised by playtexiao and reset by stoptexiao.
		/// badcount counts bad results since the last good one; more than 2 shows njlquad.
		/// </summary>
		private int goodcount=0;		
		private int badcount=0;
		
		//	截图相关
		private int autophotoFlag=0;
		
		//	准确率
		private int zhunquelvcuo=0;
		/// <summary>
		/// Session counts of good (dui) and bad (cuo) judgements, the inputs to CompleteValue.
		/// </summary>
		private int zhunquelvdui=0;
		
		/// <summary>
		/// Seconds per window. Slots 0–3 add time while a coach limb moves but its shake area reads
		/// 0; slot 4 adds time while the full-frame area reads nonzero. All slots are cleared after
		/// each judgement.
		/// </summary>
		private float[] righttimes=new float[5];
		
		//转向相关
		private float tozhuantime=9999;
		
		//	教练相关
		public GameObject[] camerass;
		/// <summary>
		/// njlcamera renders the coach into a texture shown on both njlquad and coachQuad;
		/// startGame creates that texture and the report state destroys it.
		/// </summary>
		public Camera njlcamera;
		public GameObject njlquad;
		public GameObject coachQuad;
		
		/// <summary>
		/// Index deck for ring effects. Reshuffle permutes only slots 0–14, so the last entry stays
		/// 15.
		/// </summary>
		private int[] cards={0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15};
		/// <summary>
		/// Action to play after the current transition clip, or -99 for none. changeToNextAnimation
		/// checks it before every phase branch, so a pending id wins over the phase code.
		/// </summary>
		private int nextanimeno=-99;
		
		/// <summary>
		/// Mode code from readfile that becomes nextanimesign when the switch to body-area sets
		/// happens.
		/// </summary>
		private int zhuanxiangsign;
		
		//是否换音乐点
		private bool needchangemusic=false;
		
		void Start()
		{
			// setRelationship must run before anything uses female, femaleBone or the UI sprites;
			// setsitanime fills the seated list used when choosing transition clips.
			setRelationship();	//设置与外界的联系
			setsitanime();
		}
		
		/// <summary>
		/// Shows the webcam image on the scene board by giving its renderer the webcam material
		/// from TortaLinManager, then hides the object named main2 if found. cameraRender is looked
		/// up in setRelationship, so this only works after Start.
		/// </summary>
		public void initCam()
		{
			TortaLinCamera camera = TortaLinManager.instance.webCamera;
			cameraRender.material = camera.cameraMaterial;
			cameraRender.enabled = true;

			__ui = GameObject.Find("main2");
			if (__ui) {
				__ui.SetActive(false);
			}

		}
		
		/// <summary>
		/// Fills sitanimations with boxed ints. ArrayList.Contains compares with Equals, so a
		/// lookup with an int action id matches the boxed value. It runs once from Start; a second
		/// call would add duplicates without changing any lookup.
		/// </summary>
		void setsitanime(){
			//设置所有坐下动作
			sitanimations.Add(4);
			sitanimations.Add(5);
			sitanimations.Add(8);
			sitanimations.Add(10);
			sitanimations.Add(11);
			sitanimations.Add(12);
			sitanimations.Add(13);
			sitanimations.Add(21);
			sitanimations.Add(22);
			sitanimations.Add(27);
			sitanimations.Add(28);
			sitanimations.Add(29);
			sitanimations.Add(30);
			sitanimations.Add(33);
			sitanimations.Add(35);
			sitanimations.Add(36);
			sitanimations.Add(48);
			sitanimations.Add(51);
			sitanimations.Add(52);
			sitanimations.Add(53);
			sitanimations.Add(59);
			sitanimations.Add(63);
			sitanimations.Add(64);
			sitanimations.Add(75);
			sitanimations.Add(76);
			sitanimations.Add(77);
			sitanimations.Add(79);
			sitanimations.Add(80);
			sitanimations.Add(81);
			sitanimations.Add(82);
			sitanimations.Add(83);
			sitanimations.Add(84);
			sitanimations.Add(85);
			sitanimations.Add(86);
			sitanimations.Add(87);
			sitanimations.Add(88);
			sitanimations.Add(89);
			sitanimations.Add(90);
			sitanimations.Add(91);
			sitanimations.Add(92);
			sitanimations.Add(93);
			sitanimations.Add(94);
			sitanimations.Add(104);
			sitanimations.Add(105);
			sitanimations.Add(111);
			sitanimations.Add(112);
			sitanimations.Add(119);
			sitanimations.Add(120);
			sitanimations.Add(121);
			sitanimations.Add(123);
			sitanimations.Add(129);
			sitanimations.Add(132);
			sitanimations.Add(133);
			sitanimations.Add(134);
			sitanimations.Add(137);
			sitanimations.Add(138);
		}
		
		/// <summary>
		/// Named as the resume message given to FitnessPause in change_game_state. Since gameState
		/// is still pause at that point, change_game_state takes the resume branch instead of
		/// restarting the session.
		/// </summary>
		void OnResume(){
			change_game_state(GameState.gametime);
		}
		
		public void doPause() {
			change_game_state(GameState.pause);
		}
		
		/// <summary>
		/// Starts the session: with gameState not yet pause, change_game_state shows the coach and
		/// schedules startGame.
		/// </summary>
		public void myStart() {
			change_game_state(GameState.gametime);
		}
		
		/// <summary>
		/// Switches screen state. Entering gametime from anything but pause is a fresh start; from
		/// pause it resumes the AudioSource and reapplies the music, voice and effect volumes.
		/// pause and report return early; every other path, gametime included, stores the state and
		/// snapshots the four bone positions.
		/// </summary>
		void change_game_state(GameState gg)
		{
			if(gg == GameState.gametime) {
				// Fresh start: the time cue plays now and the session itself begins 1.5 s later in
				// startGame.
				if(gameState != GameState.pause) {
					female.gameObject.SetActive(true);
					
					soundctrl.playtimesound();
					
					Invoke("startGame",1.5f);
				}
				else {
					// Resume: the music paused in the pause branch continues, and volumes are set
					// again from the global sound switches, which may have changed while paused.
					GetComponent<AudioSource>().Play();
					if(CYVATO.soundControl.enableBGM){
						GetComponent<AudioSource>().volume=1;
					}else{
						GetComponent<AudioSource>().volume=0;
					}
					if(CYVATO.soundControl.enableVoice){
						soundctrl.setvolumn(1);
					}else{
						soundctrl.setvolumn(0);
					}
					if(CYVATO.soundControl.enableSE){
						soundctrl2.setvolumn(1);
					}else{
						soundctrl2.setvolumn(0);
					}
				}
				
			}
			else if(gg == GameState.pause){
				// Skipped when the shared pause is already active, so pressing Escape again does
				// not register or pause a second time.
				if(!FitnessPause.instance.IsPause()) {
					// The pause screen is given this object and the OnResume method name to return
					// through.
					FitnessPause.onResume = gameObject;
					FitnessPause.onResumeMessage = "OnResume";

					FitnessGameLogical.instance.Pause();
					gameState = gg;
					GetComponent<AudioSource>().Pause();
				}
				return;
			}
			else if(gg == GameState.report){
				// Score is 110 × the accuracy percentage, floored; for example CompleteValue 70
				// gives 7700. Calories are floored to whole units.
				FitnessGameLogical.instance.gameScore = (int)Mathf.FloorToInt(110 * CompleteValue);
				FitnessGameLogical.instance.gameCalorie = Mathf.FloorToInt(caluli);
				
				gameState = gg;
				
				FitnessResult.commitFinishTarget = this.gameObject;
				FitnessResult.message = "GoNextGame";
				
				FitnessGaming.instance.GameEnd();

				// Detaches and destroys the coach render texture created in startGame, clearing
				// the quad's texture first so it no longer refers to it.
				RenderTexture tex = njlcamera.targetTexture;
				njlcamera.targetTexture = null;
				njlquad.GetComponent<Renderer>().material.mainTexture = null;
				Destroy(tex);
				return;
			}
			gameState = gg;
			//保存关节位置
			for(int i=0;i<4;i++)
			{
				// Snapshot so the next speed check in Update measures from the pose held at this
				// state change.
				femaleBoneold[i]=femaleBone[i].position;
				femaleBoneismoving[i]=false;
			}
		}
		
		//判断是否移动
		private float getdistance(Vector3 a,Vector3 b)
		{
			// Euclidean distance between the two points, the same value Vector3.Distance returns.
			return Mathf.Sqrt((a.x-b.x)*(a.x-b.x)+(a.y-b.y)*(a.y-b.y)+(a.z-b.z)*(a.z-b.z));
		}
		
		void Update()
		{
			if(gameState==GameState.gametime)
			{
				// For the first second the four digits and the colon fade out, during the second
				// second the calorie label fades in, then the flag clears. The block below is the
				// mirror image.
				if(istimetokaluli)
				{
					float i=Time.time-kalulitime;
					if(i<1)
					{
						timeNum[0].alpha=1-i;
						timeNum[1].alpha=1-i;
						timeNum[2].alpha=1-i;
						timeNum[3].alpha=1-i;
						maohao.alpha=1-i;
					}else if(i<2)
					{
						caluliui.alpha=i-1;
					}else
					{
						istimetokaluli=false;
					}
				}
				if(iskalulitotime)
				{
					float i=Time.time-kalulitime;
					if(i<1)
					{
						caluliui.alpha=1-i;
					}else if(i<2)
					{
						timeNum[0].alpha=i-1;
						timeNum[1].alpha=i-1;
						timeNum[2].alpha=i-1;
						timeNum[3].alpha=i-1;
						maohao.alpha=i-1;
					}else
					{
						iskalulitotime=false;
					}
				}
				
				// Escape goes through the same pause path as doPause.
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					change_game_state(GameState.pause);
				}
				
				//计时开始
				if(timingFlag)
				{
					// Phase clock. At 180 s the warm-up ends: aerobic phase 1 starts, the next
					// threshold becomes 900 and a music change is requested. Passing a threshold
					// while in phase 1 inserts one rest (-1), moves the threshold 900 s on and
					// requests a music change. Passing it in any other phase moves it 9999 s away.
					lasttime+=Time.deltaTime;
					if(lasttime>lasttimesign){
						if(lasttimesign==180){
							lasttimesign+=720;
							nextanimesign=1;
							needchangemusic=true;
							//热身完
						}else if(nextanimesign==1){
							lasttimesign+=900;
							nextanimesign=-1;
							needchangemusic=true;
							//低强度完
						}else {
							lasttimesign+=9999;
							//高强度完
						}
					}
					// Switch to body-area sets: once lasttime passes tozhuantime during aerobic
					// phase 1, the mode code becomes the phase and any pending follow-up action is
					// dropped. With no valid mode code tozhuantime keeps its starting value of
					// 9999.
					if(lasttime>tozhuantime&&nextanimesign==1){
						lasttimesign+=900;
						nextanimesign=zhuanxiangsign;
						nextanimeno=-99;
					}
					// Three automatic screenshots, 50, 100 and 150 s after timing started, one
					// each, stepped by autophotoFlag 0 → 1 → 2 → 3.
					if(Time.time>ProgramStartTime+50&&autophotoFlag==0)
					{
						FitnessGameLogical.instance.ScreenShot();
						autophotoFlag=1;
					}
					else if(Time.time>ProgramStartTime+100&&autophotoFlag==1)
					{
						autophotoFlag=2;
						FitnessGameLogical.instance.ScreenShot();
					}
					else if(Time.time>ProgramStartTime+150&&autophotoFlag==2)
					{
						FitnessGameLogical.instance.ScreenShot();
						autophotoFlag=3;
					}
					// Countdown. Remaining seconds go to the digits; when time runs out the timing
					// stops and phase 90 makes the next empty queue start the cool-down, so the
					// current action still plays out first.
					if(Time.time<ProgramStartTime+ProgramTime)
					{
						setTimeValue((ProgramTime+ProgramStartTime-Time.time));
					}
					else
					{
						timingFlag=false;
						nextanimesign=90;
					}
				}
				
				if(female_flag)
				{
					// Advance when the clip has stopped, or early by the next clip's blend time.
					// For example, a clip with tempTime 6 s started at 10 s, followed by a clip
					// with 0.5 s blend, switches once Time.time passes 15.5 s. With an empty queue
					// the peek returns a default item with blend 0.5.
					if(!female.isPlaying)
					{
						changeToNextAnimation(nextanimesign);
					}
					else if(Time.time+femaleQueuePeek().getBlendTime()>tempTime+femaleStartTime)
					{
						changeToNextAnimation(nextanimesign);
					}
					else
					{
						// The grace timer only counts down on frames without a clip switch.
						newactioncd-=Time.deltaTime;
						// End-of-action cue: when less than 3.5 s of the progress bar remains, for
						// example at 26.5 s of a 30 s bar, the end sound plays once, the bar
						// effect animation runs 3 s later, and the guard is re-armed after 6 s.
						if (progressTime-(Time.time-progressStartTime)<3.5f&&endmusicflag)
						{
							endmusicflag=false;
							//播音效
							soundctrl2.playendsound();
							Invoke("playjdttexiao",3);
							Invoke("clearmusiccd",6);
						}
	
					//	检测双手检测
						if(nowAnimationItem.getCount()!=0)
						{
							// Scoring runs only for clips whose count is not 0. Start, end and
							// most relax clips are set to 0, holds to -1, and repeating clips keep
							// the default 4.
							checkdeltatime+=Time.deltaTime;
							
							// For each limb, speed is the distance moved since the last frame over
							// deltaTime. For example 0.002 units in 0.02 s is 0.1 units/s, above
							// 0.05, so the bone counts as moving.
							for(int i=0;i<4;++i)
							{
								Vector3 old=femaleBone[i].position;
								if((getdistance(femaleBone[i].position,femaleBoneold[i]))/Time.deltaTime<Mindistance)
								{
									femaleBoneismoving[i]=false;
								}else
								{
									femaleBoneismoving[i]=true;
								}
								femaleBoneold[i]=femaleBone[i].position;
								
						//		改区域
								float tempx=(old.x-femalezero.x)*250;
								float tempy=(femalezero.y-old.y)*250;
								TortaLinManager.instance.webCamera.shakeAreas[i].position = new Rect(tempx-75,tempy-75,shakeareasizex[i],shakeareasizey[i]);

							}
							// A limb adds lag only while the coach's bone moves and its shake area
							// reads 0, so a larger righttimes value means the player followed that
							// limb less.
							for(int j=0;j<4;++j)
							{	
								if(femaleBoneismoving[j]==true&&TortaLinManager.instance.webCamera.shakeAreas[j].shake==0)
								{
									righttimes[j]+=Time.deltaTime;
								}
							}
							
							// Area 4 still covers the whole 640×480 frame, so this measures motion
							// anywhere; calories are only added while it reads nonzero.
							if(TortaLinManager.instance.webCamera.shakeAreas[4].shake!=0)
							{
								righttimes[4]+=Time.deltaTime;
								
								//计卡路里
								caluli+=Time.deltaTime*nowAnimationItem.getcaluli()/3600;
								caluliui.text="卡 "+Mathf.FloorToInt(caluli).ToString()+"."+(Mathf.FloorToInt(caluli*10)%10).ToString();
								// Every 5 calories the display swaps. At 4.5 it shows calories and
								// calulicount becomes 1, at 5.5 it goes back to the time, then
								// again at 9.5 and 10.5, and so on.
								if(istime&&caluli>calulicount*5+4.5f)
								{
									istime=false;
									calulicount++;
									kalulitime=Time.time;
									istimetokaluli=true;
								}
								if(!istime&&caluli>calulicount*5+0.5f)
								{
									istime=true;
									kalulitime=Time.time;
									iskalulitotime=true;
								}							
							}
							// One judgement per 2.5 s window.
							if(checkdeltatime>=checktime)
							{
								//手脚检测
								if(checktime-righttimes[0]<misstime&&checktime-righttimes[1]<misstime)
								{
									handstatus=-1;
								}
								else if(checktime-righttimes[0]>perfecttime&&checktime-righttimes[1]>perfecttime)
								{
									handstatus=1;
								}
								else
								{
									handstatus=0;
								}
								if(checktime-righttimes[2]<misstime&&checktime-righttimes[3]<misstime)
								{
									footstatus=-1;
								}
								else if(checktime-righttimes[2]>perfecttime&&checktime-righttimes[3]>perfecttime)
								{
									footstatus=1;
								}
								else
								{
									footstatus=0;
								}


								//检测数据工具体状态
								if(nowAnimationItem.getCount()==-1)//计时无穷次
								{
									// Hold clips (count -1) are judged only on stillness: more
									// than 0.25 s of full-frame motion in the window is a bad
									// "steady" result (movestatus 5); otherwise the result is
									// good.
									if(righttimes[4]>misstime)
									{
										// Bad results are ignored during the first 5 s of an
										// action. A new kind of bad result plays its voice cue,
										// sprite, in-animation and error effect; the same kind
										// again only flashes the sprite.
										if(newactioncd<0)
										{
											badcount++;
											stoptexiao();
											
											if(movestatus!=5)
											{
												soundctrl.playyinxiaoname(8);
												shakestatusui.spriteName="st-steady";
												shakestatusui.gameObject.GetComponent<Animation>().Play("status-in");
												texiaostatuscuo.Play();
												soundctrl2.playtexiaosound(0);
											}
											else
											{
												shakestatusui.gameObject.GetComponent<Animation>().Play("status-flash");
											}
											movestatus=5;
											zhunquelvcuo++;
										}
									}
									else
									{
										// A good result right after a shown bad one only plays the
										// out-animation and clears movestatus, without counting.
										// The next good result scores, plays effects and counts
										// toward accuracy.
										badcount=0;
										if (movestatus>0)
										{
											shakestatusui.gameObject.GetComponent<Animation>().Play("status-out");
											movestatus=0;
										}
										else
										{
											playtexiao();
											// goodsoundcount alternates, so the random
											// "pretty"/"perfect" cue, sprite and sound play on
											// every other scoring good result.
											if(goodsoundcount==0)
											{
												int tempi=UnityEngine.Random.Range(0,2);
												string[] tempids={"st-pretty","st-perfect"};
												soundctrl.playyinxiaoname(tempi+6);
												shakestatusui.spriteName=tempids[tempi];
												shakestatusui.gameObject.GetComponent<Animation>().Play("status-inout");
												texiaostatusdui.Play();
												soundctrl2.playtexiaosound(1);
												goodsoundcount++;
											}
											else
											{
												goodsoundcount=0;
											}
											movestatus=-1;
											zhunquelvdui++;
										}
									}
								}
								else if(righttimes[4]<misstime)
								{
									// Repeating clips: less than 0.25 s of any motion in the
									// window is a "move" result (movestatus 1).
									if(newactioncd<0)
									{
										badcount++;
										stoptexiao();
										
										if(movestatus!=1)
										{
											soundctrl.playyinxiaoname(0);
											shakestatusui.spriteName="st-move";
											shakestatusui.gameObject.GetComponent<Animation>().Play("status-in");
											texiaostatuscuo.Play();
											soundctrl2.playtexiaosound(0);
										}
										else
										{
											shakestatusui.gameObject.GetComponent<Animation>().Play("status-flash");
										}
										movestatus=1;
										zhunquelvcuo++;
									}
								}
								else if(handstatus<1&&footstatus<1)
								{
									// Neither hands nor feet perfect: "both" result (movestatus
									// 2).
									if(newactioncd<0)
									{
										badcount++;
										stoptexiao();
										
										if(movestatus!=2)
										{
											soundctrl.playyinxiaoname(1);
											shakestatusui.spriteName="st-both";
											shakestatusui.gameObject.GetComponent<Animation>().Play("status-in");
											texiaostatuscuo.Play();
											soundctrl2.playtexiaosound(0);
										}
										else
										{
											shakestatusui.gameObject.GetComponent<Animation>().Play("status-flash");
										}
										movestatus=2;
										zhunquelvcuo++;
									}
								}
								else if(handstatus==-1)
								{
									// Only reached with perfect feet, so handstatus -1 here means
									// the hands missed while the feet followed: "hand" result
									// (movestatus 3).
									if(newactioncd<0)
									{
										badcount++;
										stoptexiao();
										
										if(movestatus!=3)
										{
											soundctrl.playyinxiaoname(2);
											shakestatusui.spriteName="st-hand";
											shakestatusui.gameObject.GetComponent<Animation>().Play("status-in");
											texiaostatuscuo.Play();
											soundctrl2.playtexiaosound(0);
										}
										else
										{
											shakestatusui.gameObject.GetComponent<Animation>().Play("status-flash");
										}
										movestatus=3;
										zhunquelvcuo++;
									}
								}
								else if(footstatus<1)
								{
									// Only reached with perfect hands and feet at 0 or -1: "foot"
									// result (movestatus 4).
									if(newactioncd<0)
									{
										badcount++;
										stoptexiao();
										
										if(movestatus!=4)
										{
											soundctrl.playyinxiaoname(3);
											shakestatusui.spriteName="st-foot";
											shakestatusui.gameObject.GetComponent<Animation>().Play("status-in");
											texiaostatuscuo.Play();
											soundctrl2.playtexiaosound(0);
										}
										else
										{
											shakestatusui.gameObject.GetComponent<Animation>().Play("status-flash");
										}
										movestatus=4;
										zhunquelvcuo++;
									}
								}
								else if (handstatus==1&&footstatus==1)
								{
									// Both pairs perfect: good result with the "pretty"/"perfect"
									// set, voice cues 6 and 7.
									badcount=0;
									if (movestatus>0)
									{
										shakestatusui.gameObject.GetComponent<Animation>().Play("status-out");
										movestatus=0;
									}
									else
									{
										playtexiao();
										if(goodsoundcount==0)
										{
											int tempi=UnityEngine.Random.Range(0,2);
											string[] tempids={"st-pretty","st-perfect"};
											soundctrl.playyinxiaoname(tempi+6);
											shakestatusui.spriteName=tempids[tempi];
											shakestatusui.gameObject.GetComponent<Animation>().Play("status-inout");
											texiaostatusdui.Play();
											soundctrl2.playtexiaosound(1);
											goodsoundcount++;
										}
										else
										{
											goodsoundcount=0;
										}
										movestatus=-1;
										zhunquelvdui++;
									}
								}
								else
								{
									// The remaining case, hands partial and feet perfect: good
									// result with the milder "good"/"verygood" set, voice cues 4
									// and 5.
									badcount=0;
									if (movestatus>0)
									{
										shakestatusui.gameObject.GetComponent<Animation>().Play("status-out");
										movestatus=0;
									}
									else
									{
										playtexiao();
										if(goodsoundcount==0)
										{
											int tempi=UnityEngine.Random.Range(0,2);
											string[] tempids={"st-good","st-verygood"};
											soundctrl.playyinxiaoname(tempi+4);
											shakestatusui.spriteName=tempids[tempi];
											shakestatusui.gameObject.GetComponent<Animation>().Play("status-inout");
											texiaostatusdui.Play();
											soundctrl2.playtexiaosound(1);
											goodsoundcount++;
										}
										else
										{
											goodsoundcount=0;
										}
										movestatus=-1;
										zhunquelvdui++;
									}
								}							
								
								// Start a fresh window. More than two bad results since the last
								// good one show the coach quad, and resetting badcount hides it at
								// the next judgement.
								checkdeltatime=0;
								for(int i=0;i<righttimes.Length;++i)
								{
									righttimes[i]=0;
								}
								if(badcount>2)
								{
									njlquad.SetActive(true);
								}
								else
								{
									njlquad.SetActive(false);
								}
							}
							if(zhunquelvdui+zhunquelvcuo>0)
							{
								// Integer division happens before the float is stored: 7 good and
								// 3 bad give 70, 2 good and 1 bad give 66. The shown value closes
								// deltaTime's share of the gap each frame and is rounded up for
								// display.
								CompleteValue=zhunquelvdui*100/(zhunquelvdui+zhunquelvcuo);
								if(nowcompletevalue!=CompleteValue)
								{
									nowcompletevalue+=(CompleteValue-nowcompletevalue)*Time.deltaTime;
									setCompleteValue(Mathf.CeilToInt(nowcompletevalue));
								}
							}
						}
					}
				}
				// The bar fills over progressTime, then drains from full to empty over 0.5 s, then
				// stays idle until the next action's first clip sets the flag back to 1.
				if(progressFlag==1)
				{
					if(Time.time-progressStartTime<progressTime)
					{
						setProgressValue((Time.time-progressStartTime)/progressTime);
					}
					else
					{
						setProgressValue(1);
						progressFlag=-1;
						progressStartTime=Time.time;
					}
				}
				else if(progressFlag==-1)
				{
					if(Time.time-progressStartTime<0.5f)
					{
						setProgressValue(1-(Time.time-progressStartTime)/0.5f);
					}
					else
					{
						progressFlag=0;
						setProgressValue(0);
					}
				}
				
				// Music swap, only with music enabled: fade out over 0.3 s, pick and restart a
				// clip, then fade in over 0.3 s through flag 2. With music off the flag stays
				// pending.
				if(ChangeMusicFlag==1&&CYVATO.soundControl.enableBGM)
				{
					ChangeMusicTime=ChangeMusicTime+Time.deltaTime;
					if(ChangeMusicTime>0.3f)
					{
						GetComponent<AudioSource>().volume=0;
						if(cardsIndex<3)
						{
							// The fast pick adds 1–4 to the last fast index, modulo 5, so it
							// always changes; for example 3 plus 4 gives 2.
							fast_sound_flag=(fast_sound_flag+UnityEngine.Random.Range(1,5))%5;
							Exercise_sound_index=fast_sound_flag;
						}
						else
						{
							slow_sound_flag=UnityEngine.Random.Range(0,1);//随机0-1
							Exercise_sound_index=(slow_sound_flag+5);
						}
						GetComponent<AudioSource>().clip=Exercise_sounds[Exercise_sound_index];
						GetComponent<AudioSource>().Play();
						ChangeMusicFlag=2;
						ChangeMusicTime=0;
					}
					else
					{
						GetComponent<AudioSource>().volume=1-ChangeMusicTime/0.3f;
					}
				}
				else if(ChangeMusicFlag==2&&CYVATO.soundControl.enableBGM)
				{
					ChangeMusicTime=ChangeMusicTime+Time.deltaTime;
					if(ChangeMusicTime>0.3f)
					{
						GetComponent<AudioSource>().volume=1;
						ChangeMusicFlag=0;
						ChangeMusicTime=0;
					}
					else
					{
						GetComponent<AudioSource>().volume=ChangeMusicTime/0.3f;
					}
				}				
			}
		}
		
		/// <summary>
		/// Plays the progress-bar effect animation; invoked 3 s after the end sound.
		/// </summary>
		private void playjdttexiao()
		{
			texiaojdt.GetComponent<Animation>().Play();
		}
		//清空教练结束音乐是否播放过cd
		void clearmusiccd()
		{
			// Re-arms the end sound; invoked 6 s after it played.
			endmusicflag=true;
		}
		
		/// <summary>
		/// Maps the two-letter mode in FitnessGameLogical.exerciseMode to a code whose tens digit
		/// picks a body-area group and whose units digit picks its list (1, 2 or 3). Any other
		/// string gives -1, which startGame treats as no switch to body-area sets.
		/// </summary>
		private int readfile()
		{
			string LL=string.Empty;
			LL=FitnessGameLogical.exerciseMode;//得到编号LL
			print(LL);
			if(LL.Equals("TB"))
			{
				return 11;
			}else if(LL.Equals("TS"))
			{
				return 12;
			}else if(LL.Equals("SS"))
			{
				return 22;
			}else if(LL.Equals("ST"))
			{
				return 23;
			}else if(LL.Equals("GB"))
			{
				return 31;
			}else if(LL.Equals("GS"))
			{
				return 32;
			}else if(LL.Equals("GT"))
			{
				return 33;
			}else if(LL.Equals("AB"))
			{
				return 41;
			}else if(LL.Equals("AS"))
			{
				return 42;
			}else if(LL.Equals("CB"))
			{
				return 51;
			}else if(LL.Equals("CS"))
			{
				return 52;
			}else if(LL.Equals("BS"))
			{
				return 62;
			}else if(LL.Equals("BT"))
			{
				return 63;
			}else if(LL.Equals("LB"))
			{
				return 71;
			}else if(LL.Equals("LS"))
			{
				return 72;
			}else if(LL.Equals("LT"))
			{
				return 73;
			}
			return -1;
		}
		
		/// <summary>
		/// Hides the coach camera and quad until startGame. goodcount is set to 1 first because
		/// stoptexiao acts only when it is nonzero; this forces every effect to stop and leaves
		/// goodcount at 0.
		/// </summary>
		void Awake()
		{
			njlcamera.gameObject.SetActive(false);
			coachQuad.gameObject.SetActive(false);
			goodcount=1;
			stoptexiao();
		}
		
		void startGame(){
			
			//		初始化动作
			TortaLinManager.instance.webCamera.shakeAreas.Clear();
			TortaLinCamera.ShakeArea[] shakeAreas = new TortaLinCamera.ShakeArea[5];
			for (int i = 0; i < 5; i++) {
				shakeAreas[i]=new TortaLinCamera.ShakeArea();
				shakeAreas[i].position = new Rect(0,0,640,480);
				TortaLinManager.instance.webCamera.shakeAreas.Add(shakeAreas[i]);
			}
			
			// Queue the opening relax pair; setting female_flag here lets Update start stepping
			// the queue.
			if(teacher_flag==1)
			{
				AnimationAdd(-1);
			}
			
			// tozhuantime puts the switch to body-area sets a share of the way through the time
			// after warm-up: 75% for codes ending in 1, 35% otherwise. With 20 minutes (1200 s)
			// that is 180 + 1020 × 0.75 = 945 s, or 180 + 1020 × 0.35 = 537 s.
			ProgramTime=Loading.mGametime*60;
			int bb=readfile();
			if(bb!=-1)
			{
				if(bb%10==1)
				{
					tozhuantime=180+(ProgramTime-180)*0.75f;
				}
				else
				{
					tozhuantime=180+(ProgramTime-180)*0.35f;
				}
				zhuanxiangsign=bb;
			}
			// Show the full time and the starting completion value before the first tick.
			setTimeValue(ProgramTime);
			setCompleteValue((int)(CompleteValue+0.5f));
			
			// The first track is one of the five fast clips, set to loop.
			Exercise_sound_index=UnityEngine.Random.Range(0,5);
			
			GetComponent<AudioSource>().clip=Exercise_sounds[Exercise_sound_index];
			GetComponent<AudioSource>().loop=true;
			GetComponent<AudioSource>().Play();
			
			Exercise_sound_flag=true;
			
			// The coach camera renders at 4:3 into a 1280×960 texture, or 640×480 on iPhone, with
			// a 16-bit depth buffer, and both quads show that texture.
			njlcamera.gameObject.SetActive(true);
			njlcamera.aspect=1.333f;
			float scalevalue=2;
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				scalevalue=1;
			}
			njlcamera.targetTexture=new RenderTexture(Mathf.FloorToInt(640*scalevalue),Mathf.FloorToInt(480*scalevalue),16,RenderTextureFormat.ARGB32);
			njlcamera.targetTexture.name="njlcamera.targetTexture";
			njlquad.GetComponent<Renderer>().material.mainTexture=njlcamera.targetTexture;
			
			coachQuad.gameObject.SetActive(true);
			coachQuad.GetComponent<Renderer>().material.mainTexture=njlcamera.targetTexture;
			
			// Unloads unused assets and forces a full garbage collection once setup has allocated
			// its objects.
			Resources.UnloadUnusedAssets();
			GC.Collect(GC.MaxGeneration, GCCollectionMode.Default);
			GC.Collect();
		}
		
		void femaleQueueClear()
		{
			femaleQueue.Clear();
		}
		
		/// <summary>
		/// Enqueues a clip and adds its expected length to tempAnimationTime: allTime if given,
		/// otherwise repeats × clip length, minus the blend time for every clip after the first,
		/// since it overlaps the one before. Example: a 2 s start, a loop of 15 × 1.2 s and a 3 s
		/// relax give 2 + 17.5 + 2.5 = 22 s.
		/// </summary>
		void femaleQueueAdd(AnimationItem ii)
		{
			femaleQueue.Enqueue(ii);
			float tempt=ii.getAllTime();
			if(tempt==-1)
			{	
				tempt=ii.getTime()*female[ii.getName()].length;
			}
			if(!ii.getIsFirst())
			{
				tempt-=ii.getBlendTime();
			}
			tempAnimationTime+=tempt;
		}
		
		AnimationItem femaleQueueOut()
		{
			return (AnimationItem)femaleQueue.Dequeue();
		}
		
		/// <summary>
		/// Returns the next clip without removing it, or a new default item with blend 0.5 when the
		/// queue is empty, so Update can always read a blend time.
		/// </summary>
		AnimationItem femaleQueuePeek()
		{
			if(!femaleQueueIsNull())
			{
				return (AnimationItem)femaleQueue.Peek();
			}
			return new AnimationItem("test",true,1);
		}
		
		bool femaleQueueIsNull()
		{
			if(femaleQueue.Count!=0)
				return false;
			return true;
		}
		
		//播放特效
		void playtexiao()
		{
			// Effects grow with the streak: levels 0–3 play the texiao at that index, level 4
			// plays a random one of 4–7; then goodcount rings play at shuffled indices. The first
			// good result plays texiao[0] and no rings, the fifth plays a random burst with four
			// rings.
			if(goodcount>=4)
			{
				int tempi=UnityEngine.Random.Range(4,8);
				texiao[tempi].Play();
			}
			else
			{
				texiao[goodcount].Play();
			}
			
			Reshuffle();
			for (int i=0;i<goodcount;i++)
				texiaoquan[cards[i]].Play();
			goodcount++;
			if(goodcount>4)
			{
				goodcount=4;
			}
		}
		
		//洗牌算法
		void Reshuffle()
		{
			// Fisher–Yates over slots 0–14: each step swaps slot 14 − j with a random slot from 0
			// to 14 − j, so the first goodcount entries are distinct ring indices.
			System.Random rd = new System.Random();
			int i,temp;
			for (int j = 0; j <15; j++) {
				
				i=rd.Next(0,15-j);
				temp=cards[i];
				cards[i]=cards[14-j];
				cards[14-j]=temp;
			}
		}
		
		//停止特效
		void stoptexiao()
		{
			// Does nothing when the streak is already 0, so repeated bad results do not stop
			// effects again; otherwise it stops every effect and ring and resets the streak.
			if(goodcount!=0)
			{
				goodcount=0;
				for(int i=0;i<texiao.Length;++i)
				{
					texiao[i].Stop();
				}
				for(int j=0;j<texiaoquan.Length;++j)
				{
					texiaoquan[j].Stop();
				}
			}
		}

		/**
		 * 动作序列
		 */
		private void AnimationAdd(int index)
		{
			// Builds one action as a clip sequence. The first clip is marked isFirst, later clips
			// overlap by their blend time, and the last is a relax or sitrelax whose optional
			// seventh argument names the mirror-side action to chain next. setcaluli sets the
			// calorie rate only on the item it is called on, and Update reads it from the playing
			// clip.
			currentanimeno=index;

			tempAnimationTime=0;
			switch(index)
			{
			// Opening: an 8 s and a 3 s relax, unscored and shown with the ready label.
			// nextanimesign is still -2, so the warm-up starts when these end.
			case -1:
				tempItem = new AnimationItem("relax",true,1,0.5f,0.5f,8).setCount(0);
				tempItem.setnextanimeno(-1);
				tempItem.setIsFirst(true);
				tempItem.setCount(0);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("准备开始");
				break;
			// Rest inserted by phase -1: two stand clips, each followed by a 3 s relax, shown with
			// the rest label so effects and warnings clear.
			case 0:
				tempItem = new AnimationItem("stand3",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				femaleQueueAdd(new AnimationItem("stand5",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			// Mirrored pairs: the right side's closing relax carries the left side's id (here 2),
			// and the left-side case sets currentanimeno back to the right side's id.
			case 1://动作1：90度提腿
				tempItem = new AnimationItem("right leg extension 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("right leg extension 3 loop",true,15));
				femaleQueueAdd(new AnimationItem("right leg extension 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,2).setCount(0));
				chineseName.Enqueue("90度提腿 3 右");
				break;
			case 2:
				currentanimeno=1;
				tempItem = new AnimationItem("left leg extension 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("left leg extension 3 loop",true,15));
				femaleQueueAdd(new AnimationItem("left leg extension 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("90度提腿 3 左");
				break;
			case 3:
				tempItem = new AnimationItem("chair start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				// Count -1 makes the chair loop a hold, judged on stillness instead of motion.
				femaleQueueAdd(new AnimationItem("chair loop",true,35).setCount(-1));
				femaleQueueAdd(new AnimationItem("chair end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("半蹲式");
				break;
			case 4:
				tempItem = new AnimationItem("kneeling side plank start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("kneeling side plank rightloop",true,10));
				femaleQueueAdd(new AnimationItem("kneeling side plank guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling side plank leftloop",true,10));
				femaleQueueAdd(new AnimationItem("kneeling side plank end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("半跪挺身");
				break;
			case 5:
				tempItem = new AnimationItem("kneeling spinal balance start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("kneeling spinal balance rightloop",true,10));
				femaleQueueAdd(new AnimationItem("kneeling spinal balance guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling spinal balance leftloop",true,10));
				femaleQueueAdd(new AnimationItem("kneeling spinal balance end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("半虎式");
				break;
			case 6:
				tempItem = new AnimationItem("half moon right start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("half moon right loop",true,20).setCount(-1));
				femaleQueueAdd(new AnimationItem("half moon right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,7).setCount(0));
				
				chineseName.Enqueue("半月式 右");
				break;
			case 7:
				currentanimeno=6;
				tempItem = new AnimationItem("half moon left start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("half moon left loop",true,20).setCount(-1));
				femaleQueueAdd(new AnimationItem("half moon left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("半月式 左");
				break;
			case 8:
				tempItem = new AnimationItem("knees to chest start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("knees to chest loop",true,2));
				femaleQueueAdd(new AnimationItem("knees to chest end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("抱腿翻滚");
				break;
			case 9:
				tempItem = new AnimationItem("lateral flexion",true,3);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("侧臂拉伸");
				break;
			case 10:
				tempItem = new AnimationItem("side shoulder lift r 1 start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("side shoulder lift r 1 loop",true,6));
				femaleQueueAdd(new AnimationItem("side shoulder lift r 1 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3,11).setCount(0));
				chineseName.Enqueue("侧举肩膀 1 右");
				break;	
			case 11:
				currentanimeno=10;
				tempItem = new AnimationItem("side shoulder lift l 1 start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("side shoulder lift l 1 loop",true,6));
				femaleQueueAdd(new AnimationItem("side shoulder lift l 1 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("侧举肩膀 1 左");
				break;
			case 12:
				tempItem = new AnimationItem("side crunch r 4 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("side crunch r 4 loop",true,12));
				femaleQueueAdd(new AnimationItem("side crunch r 4 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3,13).setCount(0));
				chineseName.Enqueue("侧卷腹 4 右");
				break;
			case 13:
				currentanimeno=12;
				tempItem = new AnimationItem("side crunch l 4 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("side crunch l 4 loop",true,12));
				femaleQueueAdd(new AnimationItem("side crunch l 4 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("侧卷腹 4 左");
				break;
			case 14:
				// Ids such as 914 repeat an action once: the first run chains to 914, and 914 sets
				// currentanimeno back to 14.
				tempItem = new AnimationItem("step touch warmup",true,16);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,914).setCount(0));
				chineseName.Enqueue("侧踏步");
				break;
			case 914:
				currentanimeno=14;
				tempItem = new AnimationItem("step touch warmup",true,16);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("侧踏步");
				break;
			case 15:
				tempItem = new AnimationItem("step touch warmup",true,16);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("侧踏步热身");
				break;
			case 16:
				tempItem = new AnimationItem("side kick warmup",true,16);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("侧踢");
				break;
			case 17:
				tempItem = new AnimationItem("side kick warmup",true,16);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("侧踢热身");
				break;
			case 18:
				tempItem = new AnimationItem("side kick 2",true,16);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("侧踢跳");
				break;
			case 19:
				tempItem = new AnimationItem("lateral raise 1",true,10);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("侧提臂 1");
				break;
			case 20:
				tempItem = new AnimationItem("plie lateral raise 1 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("plie lateral raise 1 loop",true,12));
				femaleQueueAdd(new AnimationItem("plie lateral raise 1 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("侧提下蹲");
				break;
			case 21:
				tempItem = new AnimationItem("side abduction r 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("side abduction r 3 loop",true,12));
				femaleQueueAdd(new AnimationItem("side abduction r 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3,22));
				chineseName.Enqueue("侧卧提腿 3 右");
				break;
			case 22:
				currentanimeno=21;
				tempItem = new AnimationItem("side abduction l 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("side abduction l 3 loop",true,12));
				femaleQueueAdd(new AnimationItem("side abduction l 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("侧卧提腿 3 左");
				break;
			case 23:
				tempItem = new AnimationItem("rev lunge pul r 2 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("rev lunge pul r 2 loop",true,8));
				femaleQueueAdd(new AnimationItem("rev lunge pul r 2 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,24).setCount(0));
				chineseName.Enqueue("叉手弓步 2 右");
				break;
			case 24:
				currentanimeno=23;
				tempItem = new AnimationItem("rev lunge pul l 2 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("rev lunge pul l 2 loop",true,8));
				femaleQueueAdd(new AnimationItem("rev lunge pul l 2 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("叉手弓步 2 左");
				break;
			case 25:
				tempItem = new AnimationItem("squats pulse 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("squats pulse 3 loop",true,8));
				femaleQueueAdd(new AnimationItem("squats pulse 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("叉手下蹲 3");
				break;
			case 26:
				tempItem = new AnimationItem("plie squats 4 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("plie squats 4 loop",true,12));
				femaleQueueAdd(new AnimationItem("plie squats 4 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("叉手下蹲 4");
				break;
			case 27:
				tempItem = new AnimationItem("plank 4 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("plank 4 loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("plank 4 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("持久挺身 4");
				break;
			case 28:
				tempItem = new AnimationItem("plank 4 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("plank 4 loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("plank 4 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("持久挺身 5");
				break;
			case 29:
				tempItem = new AnimationItem("boat start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("boat loop",true,15).setCount(-1));
				femaleQueueAdd(new AnimationItem("boat end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("船式");
				break;
			case 30:
				tempItem = new AnimationItem("butterfly start",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("butterfly loop",true,35).setCount(-1));
				femaleQueueAdd(new AnimationItem("butterfly end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("打坐拉伸");
				break;
			case 31:
				tempItem = new AnimationItem("pyramid airplane right start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("pyramid airplane right loop",true,15).setCount(-1));
				femaleQueueAdd(new AnimationItem("pyramid airplane right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,32).setCount(0));
				chineseName.Enqueue("金字塔飞机式 右");
				break;
			case 32:
				currentanimeno=31;
				tempItem = new AnimationItem("pyramid airplane left start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("pyramid airplane left loop",true,15).setCount(-1));
				femaleQueueAdd(new AnimationItem("pyramid airplane left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("金字塔飞机式 左");
				break;
			case 33:
				tempItem = new AnimationItem("one legged plank 3 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("one legged plank 3 loop",true,8));
				femaleQueueAdd(new AnimationItem("one legged plank 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("单腿挺身 3");
				break;
			case 34:
				tempItem = new AnimationItem("hops",true,32);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,934).setCount(0));
				chineseName.Enqueue("踮脚尖");
				break;
			case 934:
				currentanimeno=34;
				tempItem = new AnimationItem("hops",true,32);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("踮脚尖");
				break;
			case 35:
				tempItem = new AnimationItem("side plank right 3 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("side plank right 3 loop",true,30).setCount(-1));
				femaleQueueAdd(new AnimationItem("side plank right 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3,36).setCount(0));
				chineseName.Enqueue("独臂挺身 3 右");
				break;	
			case 36:
				currentanimeno=35;
				tempItem = new AnimationItem("side plank left 3 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("side plank left 3 loop",true,30).setCount(-1));
				femaleQueueAdd(new AnimationItem("side plank left 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("独臂挺身 3 左");
				break;
			case 37:
				tempItem = new AnimationItem("shoulder press 2",true,8);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("独立举臂 2");
				break;
			case 38:
				tempItem = new AnimationItem("bicep curl 1",true,10);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,39).setCount(0));
				chineseName.Enqueue("独立提臂 1");
				break;
			case 39:
				currentanimeno=38;
				tempItem = new AnimationItem("bicep curl 2",true,10);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("独立提臂 2");
				break;
			case 40:
				tempItem = new AnimationItem("plie front raise 1 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("plie front raise 1 loop",true,8));
				femaleQueueAdd(new AnimationItem("plie front raise 1 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("蹲起互提手 1");
				break;
			case 41:
				tempItem = new AnimationItem("plie shoulder press 1 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("plie shoulder press 1 loop",true,8));
				femaleQueueAdd(new AnimationItem("plie shoulder press 1 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("蹲起举肩 1");
				break;
			case 42:
				tempItem = new AnimationItem("plie shoulder press 1 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("plie shoulder press 1 loop",true,12));
				femaleQueueAdd(new AnimationItem("plie shoulder press 1 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("蹲起举肩 2");
				break;
			case 43:
				tempItem = new AnimationItem("plie upright row 2 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("plie upright row 2 loop",true,8));
				femaleQueueAdd(new AnimationItem("plie upright row 2 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("蹲起拉手 2");
				break;
			case 44:
				tempItem = new AnimationItem("plie upright row 2 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("plie upright row 2 loop",true,16));
				femaleQueueAdd(new AnimationItem("plie upright row 2 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("蹲起拉手 5");
				break;
			case 45:
				tempItem = new AnimationItem("plie bicep curls start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("plie bicep curls loop",true,8));
				femaleQueueAdd(new AnimationItem("plie bicep curls end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("蹲起提臂");
				break;
			case 46:
				tempItem = new AnimationItem("dir lunges right start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("dir lunges right loop",true,8));
				femaleQueueAdd(new AnimationItem("dir lunges right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,47).setCount(0));
				chineseName.Enqueue("多方弓步 右");
				break;
			case 47:
				currentanimeno=46;
				tempItem = new AnimationItem("dir lunges left start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("dir lunges left loop",true,8));
				femaleQueueAdd(new AnimationItem("dir lunges left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("多方弓步 左");
				break;
			case 48:
				tempItem = new AnimationItem("crocodile start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("crocodile guodu1",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("crocodile loop",true,5));
				femaleQueueAdd(new AnimationItem("crocodile guodu2",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("crocodile guodu1",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("crocodile loop",true,5));
				femaleQueueAdd(new AnimationItem("crocodile guodu2",true,1).setCount(0));
				
				femaleQueueAdd(new AnimationItem("crocodile end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("鳄鱼式");
				break;
			case 49:
				tempItem = new AnimationItem("rev lunges r start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("rev lunges r loop",true,8));
				femaleQueueAdd(new AnimationItem("rev lunges r end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,50).setCount(0));
				chineseName.Enqueue("反复弓步蹲 右");
				break;
			case 50:
				currentanimeno=49;
				tempItem = new AnimationItem("rev lunges l start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("rev lunges l loop",true,8));
				femaleQueueAdd(new AnimationItem("rev lunges l end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("反复弓步蹲 左");
				break;
			case 51:
				tempItem = new AnimationItem("single leg kick 3 start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("single leg kick 3 loop",true,15));
				femaleQueueAdd(new AnimationItem("single leg kick 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("伏地提腿 3");
				break;
			case 52:
				tempItem = new AnimationItem("push up 4 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("push up 4 loop",true,12));
				femaleQueueAdd(new AnimationItem("push up 4 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("伏地挺身 4");
				break;
			case 53:
				tempItem = new AnimationItem("push up 4 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("push up 4 loop",true,12));
				femaleQueueAdd(new AnimationItem("push up 4 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("伏地挺身 5");
				break;
			case 54:
				tempItem = new AnimationItem("frog leaps",true,16);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("高跳");
				break;
			case 55:
				tempItem = new AnimationItem("squat lunge right leg",true,8);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,56).setCount(0));
				chineseName.Enqueue("弓步加蹲 右");
				break;
			case 56:
				currentanimeno=55;
				tempItem = new AnimationItem("squat lunge left leg",true,8);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("弓步加蹲 左");
				break;
			case 57:
				tempItem = new AnimationItem("karate kick right start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("karate kick right loop",true,8));
				femaleQueueAdd(new AnimationItem("karate kick right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,58).setCount(0));
				chineseName.Enqueue("功夫踢 右");
				break;
			case 58:
				currentanimeno=57;
				tempItem = new AnimationItem("karate kick left start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("karate kick left loop",true,8));
				femaleQueueAdd(new AnimationItem("karate kick left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("功夫踢 左");
				break;
			case 59:
				tempItem = new AnimationItem("child pose start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("child pose loop",true,35));
				femaleQueueAdd(new AnimationItem("child pose end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("跪拜式拉伸");
				break;
			case 60:
				tempItem = new AnimationItem("march warmup",true,16);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("行军步热身");
				break;
			case 62:
				tempItem = new AnimationItem("turn step",true,8);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("回转步");
				break;
			case 63:
				tempItem = new AnimationItem("seated twist right start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("seated twist right loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("seated twist right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3,64).setCount(0));
				chineseName.Enqueue("脊柱扭转式 右");
				break;
			case 64:
				currentanimeno=63;
				tempItem = new AnimationItem("seated twist left start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("seated twist left loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("seated twist left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("脊柱扭转式 左");
				break;
			case 65:
				tempItem = new AnimationItem("heel jacks",true,16);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("脚跟踏");
				break;
			case 66:
				tempItem = new AnimationItem("out out in in",true,32);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,966).setCount(0));
				chineseName.Enqueue("进出跳");
				break;
			case 966:
				currentanimeno=66;
				tempItem = new AnimationItem("out out in in",true,32);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("进出跳");
				break;
			case 67:
				tempItem = new AnimationItem("v step warmup",true,16);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("开合步");
				break;
			case 68:
				tempItem = new AnimationItem("v step warmup",true,16);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("开合步热身");
				break;
			case 69:
				tempItem = new AnimationItem("jump jacks",true,32);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("开合跳");
				break;
			case 70:
				tempItem = new AnimationItem("right leg extension pulse 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("right leg extension pulse 3 loop",true,8));
				femaleQueueAdd(new AnimationItem("right leg extension pulse 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,71).setCount(0));
				chineseName.Enqueue("快速提腿 3 右");
				break;
			case 71:
				currentanimeno=70;
				tempItem = new AnimationItem("left leg extension pulse 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("left leg extension pulse 3 loop",true,8));
				femaleQueueAdd(new AnimationItem("left leg extension pulse 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("快速提腿 3 左");
				break;
			case 72:
				tempItem = new AnimationItem("standing stradle splits start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("standing stradle splits loop",true,20).setCount(-1));
				femaleQueueAdd(new AnimationItem("standing stradle splits end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("喇叭狗式");
				break;
			case 73:
				tempItem = new AnimationItem("eagle right start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("eagle right loop",true,20).setCount(-1));
				femaleQueueAdd(new AnimationItem("eagle right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,74).setCount(0));
				chineseName.Enqueue("鸟王式 右");
				break;
			case 74:
				tempItem = new AnimationItem("eagle left start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("eagle left loop",true,20).setCount(-1));
				femaleQueueAdd(new AnimationItem("eagle left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("鸟王式 左");
				break;
			case 75:
				tempItem = new AnimationItem("pigeon right start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("pigeon right rightloop",true,10).setCount(-1));
				femaleQueueAdd(new AnimationItem("pigeon right guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("pigeon right leftloop",true,10).setCount(-1));
				femaleQueueAdd(new AnimationItem("pigeon right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3,76).setCount(0));
				chineseName.Enqueue("盘脚式 右");
				break;
			case 76:
				currentanimeno=75;
				tempItem = new AnimationItem("pigeon left start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("pigeon left rightloop",true,10).setCount(-1));
				femaleQueueAdd(new AnimationItem("pigeon left guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("pigeon left leftloop",true,10).setCount(-1));
				femaleQueueAdd(new AnimationItem("pigeon left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("盘脚式 左");
				break;
			case 77:
				tempItem = new AnimationItem("modified pigeon pose start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("modified pigeon pose rightloop",true,10).setCount(-1));
				femaleQueueAdd(new AnimationItem("modified pigeon pose guodu1",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("modified pigeon pose leftloop",true,10).setCount(-1));
				femaleQueueAdd(new AnimationItem("modified pigeon pose guodu2",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("modified pigeon pose rightloop2",true,10).setCount(-1));
				femaleQueueAdd(new AnimationItem("modified pigeon pose guodu3",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("modified pigeon pose leftloop2",true,10).setCount(-1));
				femaleQueueAdd(new AnimationItem("modified pigeon pose end",true,1).setCount(0));
				
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("盘腿拉伸");
				break;
			case 78:
				tempItem = new AnimationItem("shuffles",true,8);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,978).setCount(0));
				chineseName.Enqueue("螃蟹步");
				break;
			case 978:
				currentanimeno=78;
				tempItem = new AnimationItem("shuffles",true,8);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("螃蟹步");
				break;
			case 79:
				tempItem = new AnimationItem("saw 2 start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("saw 2 loop",true,10));
				femaleQueueAdd(new AnimationItem("saw 2 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("劈叉 1");
				break;
			case 80:
				tempItem = new AnimationItem("saw 2 start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("saw 2 loop",true,8));
				femaleQueueAdd(new AnimationItem("saw 2 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("劈叉 2");
				break;
			case 81:
				tempItem = new AnimationItem("saw 2 start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("saw 2 loop",true,10));
				femaleQueueAdd(new AnimationItem("saw 2 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("劈叉 3");
				break;
			case 82:
				tempItem = new AnimationItem("corkscrew 3 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("corkscrew 3 loop",true,10));
				femaleQueueAdd(new AnimationItem("corkscrew 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺摆腿 2");
				break;
			case 83:
				tempItem = new AnimationItem("corkscrew 3 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("corkscrew 3 loop",true,26));
				femaleQueueAdd(new AnimationItem("corkscrew 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺摆腿 3");
				break;
			case 84:
				tempItem = new AnimationItem("single leg stretch 3 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("single leg stretch 3 loop",true,12));
				femaleQueueAdd(new AnimationItem("single leg stretch 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺抱腿 3");
				break;
			case 85:
				tempItem = new AnimationItem("bicycle 3 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("bicycle 3 loop",true,12));
				femaleQueueAdd(new AnimationItem("bicycle 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺剪刀腿 2");
				break;
			case 86:
				tempItem = new AnimationItem("bicycle 3 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("bicycle 3 loop",true,12));
				femaleQueueAdd(new AnimationItem("bicycle 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺剪刀腿 3");
				break;
			case 87:
				tempItem = new AnimationItem("leg raise 1 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("leg raise 1 loop",true,8));
				femaleQueueAdd(new AnimationItem("leg raise 1 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺提腿 1");
				break;
			case 88:
				tempItem = new AnimationItem("leg raise 4 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("leg raise 4 loop",true,10));
				femaleQueueAdd(new AnimationItem("leg raise 4 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺提腿 2");
				break;
			case 89:
				tempItem = new AnimationItem("leg raise 1 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("leg raise 1 loop",true,12));
				femaleQueueAdd(new AnimationItem("leg raise 1 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺提腿 3");
				break;
			case 90:
				tempItem = new AnimationItem("leg raise 4 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("leg raise 4 loop",true,16));
				femaleQueueAdd(new AnimationItem("leg raise 4 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺提腿 4");
				break;
			case 91:
				tempItem = new AnimationItem("leg raise 4 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("leg raise 4 loop",true,16));
				femaleQueueAdd(new AnimationItem("leg raise 4 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺提腿 5");
				break;
			case 92:
				tempItem = new AnimationItem("superman 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("superman 3 loop",true,10));
				femaleQueueAdd(new AnimationItem("superman 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺训练 2");
				break;
			case 93:
				tempItem = new AnimationItem("superman 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("superman 3 loop",true,16));
				femaleQueueAdd(new AnimationItem("superman 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺训练 3");
				break;
			case 94:
				tempItem = new AnimationItem("swim 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("swim 3 loop",true,8));
				femaleQueueAdd(new AnimationItem("swim 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("平躺自由泳 3");
				break;
			case 95:
				tempItem = new AnimationItem("kick 2",true,16);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("前点");
				break;
			case 96:
				tempItem = new AnimationItem("skip up back",true,4);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("前后踢");
				break;
			case 97:
				tempItem = new AnimationItem("skip up back",true,4);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("前后踢热身");
				break;
			case 98:
				tempItem = new AnimationItem("extended angle right start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("extended angle right loop",true,15).setCount(-1));
				femaleQueueAdd(new AnimationItem("extended angle right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,99).setCount(0));
				chineseName.Enqueue("前后望天式 右");
				break;
			case 99:
				currentanimeno=98;
				tempItem = new AnimationItem("extended angle left start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("extended angle left loop",true,15).setCount(-1));
				femaleQueueAdd(new AnimationItem("extended angle left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("前后望天式 左");
				break;
			case 100:
				tempItem = new AnimationItem("fast stepup",true,32);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,9100).setCount(0));
				chineseName.Enqueue("前后原地跑");
				break;
			case 9100:
				currentanimeno=100;
				tempItem = new AnimationItem("fast stepup",true,32);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("前后原地跑");
				break;
			case 101:
				tempItem = new AnimationItem("front raise 1",true,8);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("前举臂 1");
				break;
			case 102:
				tempItem = new AnimationItem("kick warmup",true,16);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("前踢");
				break;
			case 103:
				tempItem = new AnimationItem("kick warmup",true,16);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("前踢热身");
				break;
			case 104:
				tempItem = new AnimationItem("bridge start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("bridge loop",true,5));
				femaleQueueAdd(new AnimationItem("bridge end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("桥式");
				break;
			case 105:
				tempItem = new AnimationItem("v ups start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("v ups loop",true,12));
				femaleQueueAdd(new AnimationItem("v ups end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("三角起坐");
				break;
			case 106:
				tempItem = new AnimationItem("warrior 2 right start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("triangle right start",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("triangle right loop",true,3).setCount(-1));
				femaleQueueAdd(new AnimationItem("triangle right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("warrior 2 right loop",true,6).setCount(-1));
				femaleQueueAdd(new AnimationItem("triangle right start",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("triangle right loop",true,3).setCount(-1));
				femaleQueueAdd(new AnimationItem("triangle right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("warrior 2 right loop",true,6).setCount(-1));
				tempItem = new AnimationItem("warrior 2 right end",true,1).setCount(0);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,107).setCount(0));
				chineseName.Enqueue("三角伸展式 右");
				break;
			case 107:
				currentanimeno=106;
				tempItem = new AnimationItem("warrior 2 left start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("triangle left start",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("triangle left loop",true,3).setCount(-1));
				femaleQueueAdd(new AnimationItem("triangle left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("warrior 2 left loop",true,6).setCount(-1));
				femaleQueueAdd(new AnimationItem("triangle left start",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("triangle left loop",true,3).setCount(-1));
				femaleQueueAdd(new AnimationItem("triangle left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("warrior 2 left loop",true,6).setCount(-1));
				tempItem = new AnimationItem("warrior 2 left end",true,1).setCount(0);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("三角伸展式 左");
				break;
			case 109:
				tempItem = new AnimationItem("upright row 1",true,8);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("上举拉手 1");
				break;
			case 110:
				tempItem = new AnimationItem("upright row 2",true,12);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("上举拉手 2");
				break;
			case 112:
				tempItem = new AnimationItem("half knot pose start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("half knot pose loop",true,1));
				femaleQueueAdd(new AnimationItem("half knot pose end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("伸手跪式拉伸");
				break;
			case 113:
				tempItem = new AnimationItem("squat jacks",true,8);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("深蹲跳");
				break;
			case 114:
				tempItem = new AnimationItem("double lunges",true,8);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,9114).setCount(0));
				chineseName.Enqueue("双弓步");
				break;
			case 9114:
				currentanimeno=114;
				tempItem = new AnimationItem("double lunges",true,8);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("双弓步");
				break;
			case 115:
				tempItem = new AnimationItem("double jacks",true,8);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("双开合跳");
				break;
			case 116:
				tempItem = new AnimationItem("double squats",true,2);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("双深蹲");
				break;
			case 117:
				tempItem = new AnimationItem("double step touch warmup",true,4);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("双踏步");
				break;
			case 118:
				tempItem = new AnimationItem("double step touch warmup",true,8);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("双踏步热身");
				break;
			case 119:
				tempItem = new AnimationItem("kneeling donkey extension pulse 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 rightloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 leftloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 leftend",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 rightstart",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 rightloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 leftloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("提腿跪式 2 快");
				break;
			case 120:
				tempItem = new AnimationItem("kneeling donkey extension 2 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 rightloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 leftloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 leftend",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 rightstart",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 rightloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 leftloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 leftend",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 rightstart",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 rightloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 leftloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension 2 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("提腿跪式 2 慢");
				break;
			case 121:
				tempItem = new AnimationItem("kneeling donkey extension pulse 3 start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 rightloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 leftloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 leftend",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 rightstart",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 rightloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 leftloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 leftend",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 rightstart",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 rightloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 leftloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 leftend",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 rightstart",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 rightloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 guodu",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 leftloop",true,8));
				femaleQueueAdd(new AnimationItem("kneeling donkey extension pulse 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("提腿跪式 3 快");
				break;
			case 122:
				tempItem = new AnimationItem("knees up",true,16);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("提膝盖");
				break;
			case 123:
				tempItem = new AnimationItem("plank twist 2 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("plank twist 2 loop",true,3));
				femaleQueueAdd(new AnimationItem("plank twist 2 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("挺身弯腿");
				break;
			case 124:
				tempItem = new AnimationItem("monkey start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("monkey loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("monkey end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("鸵鸟式");
				break;
			case 125:
				tempItem = new AnimationItem("sunflower start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("sunflower loop",true,6));
				femaleQueueAdd(new AnimationItem("sunflower end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("弯腰绽放");
				break;
			case 126:
				tempItem = new AnimationItem("five point star moon start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("five point star moon loop",true,5));
				femaleQueueAdd(new AnimationItem("five point star moon end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("五行星星式");
				break;
			case 127:
				tempItem = new AnimationItem("dance right start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("dance right loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("dance right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,128).setCount(0));
				chineseName.Enqueue("舞蹈式 右");
				break;
			case 128:
				currentanimeno=127;
				tempItem = new AnimationItem("dance left start",true,1).setCount(0);
				tempItem.setcaluli(1000);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("dance left loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("dance left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("舞蹈式 左");
				break;
			case 130:
				tempItem = new AnimationItem("crescent lunges right start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("crescent lunges right loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("crescent lunges right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,131).setCount(0));
				chineseName.Enqueue("新月式 右");
				break;
			case 131:
				currentanimeno=130;
				tempItem = new AnimationItem("crescent lunges left start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("crescent lunges left loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("crescent lunges left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("新月式 左");
				break;
			case 132:
				tempItem = new AnimationItem("crunches 5 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("crunches 5 loop",true,16));
				femaleQueueAdd(new AnimationItem("crunches 5 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("仰卧卷腹 5");
				break;
			case 133:
				tempItem = new AnimationItem("lying down final twist start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("lying down final twist loop",true,2));
				femaleQueueAdd(new AnimationItem("lying down final twist end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("仰卧扭动式拉伸");
				break;
			case 134:
				tempItem = new AnimationItem("seal 3 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("seal 3 loop",true,9));
				femaleQueueAdd(new AnimationItem("seal 3 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("摇摆式 3");
				break;
			case 135:
				tempItem = new AnimationItem("cross country",true,32);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("原地跨步");
				break;
			case 136:
				tempItem = new AnimationItem("jog in place",true,32);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("原地跑");
				break;
			case 137:
				tempItem = new AnimationItem("narrow pushup 1 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("narrow pushup 1 loop",true,12));
				femaleQueueAdd(new AnimationItem("narrow pushup 1 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("窄手伏地挺身 1");
				break;
			case 138:
				tempItem = new AnimationItem("narrow pushup 4 start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("narrow pushup 4 loop",true,12));
				femaleQueueAdd(new AnimationItem("narrow pushup 4 end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("窄手伏地挺身 4");
				break;
			case 139:
				tempItem = new AnimationItem("warrior 2 right start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("warrior 2 right loop",true,15).setCount(-1));
				femaleQueueAdd(new AnimationItem("warrior 2 right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,140).setCount(0));
				chineseName.Enqueue("战士二式 右");
				break;
			case 140:
				currentanimeno=139;
				tempItem = new AnimationItem("warrior 2 left start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("warrior 2 left loop",true,15).setCount(-1));
				femaleQueueAdd(new AnimationItem("warrior 2 left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("战士二式 左");
				break;
			case 141:
				tempItem = new AnimationItem("warrior 3 right start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("warrior 3 right loop",true,15).setCount(-1));
				femaleQueueAdd(new AnimationItem("warrior 3 right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,142).setCount(0));
				chineseName.Enqueue("战士三式 右");
				break;
			case 142:
				currentanimeno=141;
				tempItem = new AnimationItem("warrior 3 left start",true,1).setCount(0);
				tempItem.setcaluli(1500);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("warrior 3 left loop",true,15).setCount(-1));
				femaleQueueAdd(new AnimationItem("warrior 3 left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("战士三式 左");
				break;
			case 143:
				tempItem = new AnimationItem("warrior 1 right start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("warrior 1 right loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("warrior 1 right end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3,144).setCount(0));
				chineseName.Enqueue("战士一式 右");
				break;
			case 144:
				currentanimeno=143;
				tempItem = new AnimationItem("warrior 1 left start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("warrior 1 left loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("warrior 1 left end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("战士一式 左");
				break;
			case 145:
				tempItem = new AnimationItem("forward fold start",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("forward fold loop",true,25).setCount(-1));
				femaleQueueAdd(new AnimationItem("forward fold end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("直腿弯腰拉伸");
				break;
			case 146:
				tempItem = new AnimationItem("grapevine warmup",true,8);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("左右踏步");
				break;
			case 147:
				tempItem = new AnimationItem("grapevine warmup",true,8);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("左右踏步热身");
				break;
				
			// 701–711 are transition clips between actions, all shown with the rest label; 707
			// goes from standing to seated and 709 from seated to standing.
			case 701:
				tempItem = new AnimationItem("stand2",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 702:
				tempItem = new AnimationItem("stand3",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 703:
				tempItem = new AnimationItem("stand4",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 704:
				tempItem = new AnimationItem("stand5",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 705:
				tempItem = new AnimationItem("stand6",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 706:
				tempItem = new AnimationItem("stand7",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 707:
				tempItem = new AnimationItem("standtosit",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 709:
				tempItem = new AnimationItem("sittostand",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 711:
				tempItem = new AnimationItem("sit",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			// 801–810 are cool-down stretches; phases 90 and 91 pick from 801 to 808. Their clips
			// have count 0, so nothing is scored during the cool-down.
			case 801://蝴蝶拉伸
				tempItem = new AnimationItem("butterfly start",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("butterfly loop",true,10).setCount(0));
				femaleQueueAdd(new AnimationItem("butterfly end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 802://修正的栏杆拉伸
				tempItem = new AnimationItem("modified hurdler stretch start",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("modified hurdler stretch loop",true,2).setCount(0));
				femaleQueueAdd(new AnimationItem("modified hurdler stretch end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 803:
				tempItem = new AnimationItem("half knot pose start",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("half knot pose loop",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("half knot pose end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("休息");
				break;
			case 804:
				tempItem = new AnimationItem("lying down final twist start",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("lying down final twist loop",true,2).setCount(0));
				femaleQueueAdd(new AnimationItem("lying down final twist end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 805://跪式小腿拉伸
				tempItem = new AnimationItem("kneeling calf stretch start",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("kneeling calf stretch loop",true,5).setCount(0));
				femaleQueueAdd(new AnimationItem("kneeling calf stretch end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 806://Tricep拉伸
				tempItem = new AnimationItem("tricep stretch",true,2).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 807:
				tempItem = new AnimationItem("upper back stretch",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				
				chineseName.Enqueue("休息");
				break;
			case 808:
				tempItem = new AnimationItem("forward fold start",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("forward fold loop",true,5).setCount(0));
				femaleQueueAdd(new AnimationItem("forward fold end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("休息");
				break;
			case 809://童子姿势拉伸
				tempItem = new AnimationItem("child pose start",true,1).setCount(0);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("child pose loop",true,7).setCount(0));
				femaleQueueAdd(new AnimationItem("child pose end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("relax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("休息");
				break;
				
			case 810:
				tempItem = new AnimationItem("modified pigeon pose start",true,1).setCount(0);
				tempItem.setcaluli(600);
				tempItem.setIsFirst(true);
				femaleQueueAdd(tempItem);
				femaleQueueAdd(new AnimationItem("modified pigeon pose rightloop",true,10).setCount(0));
				femaleQueueAdd(new AnimationItem("modified pigeon pose guodu1",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("modified pigeon pose leftloop",true,10).setCount(0));
				femaleQueueAdd(new AnimationItem("modified pigeon pose guodu2",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("modified pigeon pose rightloop2",true,10).setCount(0));
				femaleQueueAdd(new AnimationItem("modified pigeon pose guodu3",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("modified pigeon pose leftloop2",true,10).setCount(0));
				femaleQueueAdd(new AnimationItem("modified pigeon pose end",true,1).setCount(0));
				femaleQueueAdd(new AnimationItem("sitrelax",true,1,0.5f,0.5f,3).setCount(0));
				chineseName.Enqueue("休息");
				break;
			// Unknown ids only print: nothing is enqueued, female_flag is left as it was and
			// currentanimeno keeps the unknown id.
			default:
				print("error animenum:"+index);
				return;
			}
			// Each action stores its total minus 1.5 s; changeToNextAnimation takes 1 s more for
			// the bar, so a 22 s action fills its bar in 19.5 s.
			tempAnimationTime-=1.5f;
			animateAllTime.Enqueue(tempAnimationTime);
			female_flag=true;
		}
		
		/// <summary>
		/// Looks up scene objects by fixed names and paths; a missing one makes the next chained
		/// Find fail with a null reference. The four bones are the left and right middle finger and
		/// middle toe joints, in the order used by shake areas 0–3.
		/// </summary>
		void setRelationship()
		{
			myscene=GameObject.Find("myscene").transform;
			female=myscene.Find("female").GetComponent<Animation>();
			cameraRender=myscene.Find("camera_bord").Find("game").GetComponent<Renderer>();
			
			MainUI=this.transform.Find("main2");
			timeBg=MainUI.Find("timeBg").Find("time").gameObject;
			for(int i=0;i<4;++i)
			{
				// The digit sprites are children named 1 to 4.
				timeNum[i]=timeBg.transform.Find((i+1)+"").GetComponent<UISprite>();
			}
			
			completeBg=MainUI.Find("completeBg").GetComponent<UISprite>();
			for(int i=0;i<4;++i)
			{
				completeNum[i]=completeBg.transform.Find((i+1)+"").GetComponent<UISprite>();
			}
			//元件控制
			progressBg=MainUI.Find("progressBg").GetComponent<UISprite>();
			activeName=progressBg.transform.Find("activeBg").Find("active").GetComponent<UILabel>();
			progressSprite=progressBg.transform.Find("progressBord").Find("progressSprite").GetComponent<UISprite>();
			progressPanel=progressSprite.transform.Find("Panel").GetComponent<UIPanel>();
			progressLight=progressPanel.transform.Find("light").GetComponent<UISprite>();
			progressArrow=progressPanel.transform.Find("arrow").GetComponent<UISprite>();
			
			femaleBone[0]=female.transform.Find("nv_JL:Root_M").Find("nv_JL:BackA_M").Find("nv_JL:BackB_M").Find("nv_JL:Chest_M").Find("nv_JL:Scapula_L").Find("nv_JL:Shoulder_L").Find("nv_JL:ShoulderPart1_L").Find("nv_JL:ShoulderPart2_L").Find("nv_JL:Elbow_L").Find("nv_JL:ElbowPart1_L").Find("nv_JL:ElbowPart2_L").Find("nv_JL:Wrist_L").Find("nv_JL:MiddleFinger1_L");
			femaleBone[1]=female.transform.Find("nv_JL:Root_M").Find("nv_JL:BackA_M").Find("nv_JL:BackB_M").Find("nv_JL:Chest_M").Find("nv_JL:Scapula_R").Find("nv_JL:Shoulder_R").Find("nv_JL:ShoulderPart1_R").Find("nv_JL:ShoulderPart2_R").Find("nv_JL:Elbow_R").Find("nv_JL:ElbowPart1_R").Find("nv_JL:ElbowPart2_R").Find("nv_JL:Wrist_R").Find("nv_JL:MiddleFinger1_R");
			femaleBone[2]=female.transform.Find("nv_JL:Root_M").Find("nv_JL:Hip_L").Find("nv_JL:HipPart1_L").Find("nv_JL:HipPart2_L").Find("nv_JL:Knee_L").Find("nv_JL:Ankle_L").Find("nv_JL:MiddleToe1_L");
			femaleBone[3]=female.transform.Find("nv_JL:Root_M").Find("nv_JL:Hip_R").Find("nv_JL:HipPart1_R").Find("nv_JL:HipPart2_R").Find("nv_JL:Knee_R").Find("nv_JL:Ankle_R").Find("nv_JL:MiddleToe1_R");
		}
		
		/// <summary>
		/// Called from Update when the current clip should end. If the queue is empty it first
		/// queues a new action chosen by phase i. It then dequeues and crossfades to the next clip,
		/// and when that clip starts an action it updates the label, the progress bar and the grace
		/// timer.
		/// </summary>
		void changeToNextAnimation(int i)
		{
			if(femaleQueueIsNull())	//队列空
			{
				// Start of the cool-down: switch to slow music, queue a random stretch from
				// 801–808, hide the camera objects and the main UI, and mute voice and effects.
				if(i==90){
					ChangeMusicFlag=1;
					cardsIndex=5;
					
					int ttti=UnityEngine.Random.Range(801,809);
					AnimationAdd(ttti);
					nextanimesign=91;
					
					//去掉两个摄像机
					for(int j=0;j<camerass.Length;++j)
					{
						camerass[j].SetActive(false);
					}
					MainUI.gameObject.SetActive(false);
					soundctrl.setvolumn(0);
					soundctrl2.setvolumn(0);
				}else if(i==91)
				{
					// Second stretch, rerolled until it differs from the first, then phase 99.
					int anime=currentanimeno;
					while(anime==currentanimeno)
						anime=UnityEngine.Random.Range(801,809);
					AnimationAdd(anime);
					nextanimesign=99;
				}else if(i==99)	//游戏结算
				{
					// Returns before dequeuing, so the last clip keeps playing into the report.
					change_game_state(GameState.report);
					return;
				}else{
					// A follow-up chosen during a transition runs next whatever the phase, and is
					// then cleared.
					if(nextanimeno!=-99)
					{
						AnimationAdd(nextanimeno);
						nextanimeno=-99;
					}else if (i==-1)
					{
						// Phase -1: one rest with a music change, then back to aerobic phase 1.
						ChangeMusicFlag=1;
						AnimationAdd(0);
						nextanimesign=1;
					}else if(i==-2)
					{
						// Phase -2 runs once, after the opening relax: the march warm-up (id 60),
						// then random warm-ups.
						AnimationAdd(60);
						nextanimesign=0;
					}else if (i==0)
					{
						// Warm-up: a random id from actions_reshen other than the current one; the
						// phase stays 0 until the 180 s threshold.
						int anime=currentanimeno;
						for (;anime==currentanimeno;)
							anime=actions_reshen[UnityEngine.Random.Range(0,actions_reshen.Length)];
						AnimationAdd(anime);
					}else if(i==1)
					{
						// Aerobic: the last clip's nextanimeno is checked first, so a right side
						// is followed by its left side; otherwise a fresh id comes from list a. A
						// music change requested by the phase clock is applied here, at an action
						// boundary.
						if(nowAnimationItem.getnextanimeno()==-1)
						{
							int anime=currentanimeno;
							for (;anime==currentanimeno;)
								anime=actions_youyang_a[UnityEngine.Random.Range(0,actions_youyang_a.Length)];
							AnimationAdd(anime);
						}
						else
						{
							AnimationAdd(nowAnimationItem.getnextanimeno());
						}
						if(needchangemusic){
							ChangeMusicFlag=1;
							needchangemusic=false;
						}
						nextanimesign=2;
					}else if(i==2)
					{
						if(nowAnimationItem.getnextanimeno()==-1)
						{
							int anime=currentanimeno;
							for (;anime==currentanimeno;)
								anime=actions_youyang_b[UnityEngine.Random.Range(0,actions_youyang_b.Length)];
							AnimationAdd(anime);
						}
						else
						{
							AnimationAdd(nowAnimationItem.getnextanimeno());
						}
						if(needchangemusic){
							ChangeMusicFlag=1;
							needchangemusic=false;
						}
						nextanimesign=1;
					}else if(i>10&&i<80)
					{
						// Body-area sets: pick the next action from the list for code i, or the
						// chained mirror side, then queue a transition clip instead of the action
						// and store the action in nextanimeno for the following call. now keeps
						// the finished action's id because AnimationAdd overwrites currentanimeno.
						int anime=currentanimeno;
						int now=anime;
						if(nowAnimationItem.getnextanimeno()==-1)
						{
							while (anime==currentanimeno)
								switch(i)
							{
								case 11:
									anime=actions_fubu_b[UnityEngine.Random.Range(0,actions_fubu_b.Length)];;break;
								case 12:
									anime=actions_fubu_s[UnityEngine.Random.Range(0,actions_fubu_s.Length)];;break;
								case 22:
									anime=actions_jian_s[UnityEngine.Random.Range(0,actions_jian_s.Length)];;break;
								case 23:
									anime=actions_jian_t[UnityEngine.Random.Range(0,actions_jian_t.Length)];;break;
								case 31:
									anime=actions_tun_b[UnityEngine.Random.Range(0,actions_tun_b.Length)];;break;
								case 32:
									anime=actions_tun_s[UnityEngine.Random.Range(0,actions_tun_s.Length)];;break;
								case 33:
									anime=actions_tun_t[UnityEngine.Random.Range(0,actions_tun_t.Length)];;break;
								case 41:
									anime=actions_arm_b[UnityEngine.Random.Range(0,actions_arm_b.Length)];;break;
								case 42:
									anime=actions_arm_s[UnityEngine.Random.Range(0,actions_arm_s.Length)];;break;
								case 51:
									anime=actions_xiong_b[UnityEngine.Random.Range(0,actions_xiong_b.Length)];;break;
								case 52:
									anime=actions_xiong_s[UnityEngine.Random.Range(0,actions_xiong_s.Length)];;break;
								case 62:
									anime=actions_back_s[UnityEngine.Random.Range(0,actions_back_s.Length)];;break;
								case 63:
									anime=actions_back_t[UnityEngine.Random.Range(0,actions_back_t.Length)];;break;
								case 71:
									anime=actions_leg_b[UnityEngine.Random.Range(0,actions_leg_b.Length)];;break;
								case 72:
									anime=actions_leg_s[UnityEngine.Random.Range(0,actions_leg_s.Length)];;break;
								case 73:
									anime=actions_leg_t[UnityEngine.Random.Range(0,actions_leg_t.Length)];;break;
								default:
									print("error nextanimesign: "+i);break;
							}
						}
						else
							anime=nowAnimationItem.getnextanimeno();
						// Seated to seated plays sit (711), seated to standing 709, standing to
						// seated 707, and standing to standing a random stand clip from 701–705.
						if(sitanimations.Contains(now))
						{
							if(sitanimations.Contains(anime))
							{
								AnimationAdd(711);
							}
							else
							{
								AnimationAdd(709);
							}
						}
						else if(sitanimations.Contains(anime))
						{
							AnimationAdd(707);
						}
						else
						{
							AnimationAdd(UnityEngine.Random.Range(701,706));
						}
						nextanimeno=anime;
						if(needchangemusic){
							ChangeMusicFlag=1;
							needchangemusic=false;
						}
					}
				}
			}
			
			// Start the next clip; queue order makes the first dequeue after AnimationAdd that
			// action's isFirst clip.
			nowAnimationItem=femaleQueueOut();
			//播音效
			if(!nowAnimationItem.getName().Equals("relax")&&nowAnimationItem.getIsFirst())
			{
				// Announce the action by id; the first such action also starts the countdown, so
				// the opening relax uses no session time.
				soundctrl.playactionname(currentanimeno);
				if(!timingFlag)
				{
					startTiming();
				}
			}
			femaleStartTime=Time.time;	//开始播放
			//过程播放
			female.CrossFade(nowAnimationItem.getName(),nowAnimationItem.getThroughtTime());
			
			// Planned length: the fixed allTime, or clip length × repeats. Update compares it with
			// the time since femaleStartTime.
			tempTime=nowAnimationItem.getAllTime();
			if(tempTime==-1)
			{
				tempTime=female.GetComponent<Animation>()[nowAnimationItem.getName()].length*nowAnimationItem.getTime();
			}
			//遍历显示
			if(nowAnimationItem.getIsFirst())
			{
				// Each action's first clip takes its queued label and total time. Rest labels
				// clear effects, the coach quad and any bad-result sprite.
				activeName.text=(string)chineseName.Dequeue();
				if(activeName.text.Equals("休息"))
				{
					stoptexiao();
					njlquad.SetActive(false);
					if (movestatus>0)
					{
						shakestatusui.gameObject.GetComponent<Animation>().Play("status-out");
						movestatus=0;
					}
				}
				// The bar fills over the action's stored total minus 1 s, and a new 5 s grace
				// period starts for bad results.
				progressTime=(float)animateAllTime.Dequeue()-1;
				progressStartTime=Time.time;
				progressFlag=1;
				newactioncd=5;
			}
			// Unloads unused assets and runs a full garbage collection at every clip switch, not
			// only at action starts.
			Resources.UnloadUnusedAssets();
			GC.Collect(GC.MaxGeneration, GCCollectionMode.Default);
			GC.Collect();
		}

		/// <summary>
		/// value 0–1 maps linearly onto the bar: sprite width 60 to 567, clip-region centre -254 to
		/// 1 and width 56 to 566, light x -668 to -175. At 0.5 the width is 313.
		/// </summary>
		void setProgressValue(float value)
		{
			progressSprite.width=(int)(60+507*value);
			progressPanel.baseClipRegion=new Vector4(-254f+255*value,-1,56+510*value,34);
			progressLight.transform.localPosition=new Vector3(-668+value*493,0,0);
		}
		
		/// <summary>
		/// Draws 0–100 with digit sprites named Word0 plus the digit, shifting the group for one,
		/// two or three digits; any value of 100 or more is drawn as 100. Example: 66 shows two
		/// sixes at x -40 and -7 with the fourth sprite at 31.
		/// </summary>
		void setCompleteValue(int value)
		{
			//判断
			if(value<10)
			{
				completeNum[0].enabled=false;
				completeNum[1].enabled=false;
				completeNum[2].enabled=true;
				
				completeNum[2].spriteName="Word0"+value;
				completeNum[2].transform.localPosition=new Vector3(-27,0,0);
				completeNum[3].transform.localPosition=new Vector3(11,0,0);
			}else if(value<100)
			{
				completeNum[0].enabled=false;
				completeNum[1].enabled=true;
				completeNum[2].enabled=true;
				
				completeNum[1].spriteName="Word0"+value/10;
				completeNum[2].spriteName="Word0"+value%10;
				completeNum[1].transform.localPosition=new Vector3(-40,0,0);
				completeNum[2].transform.localPosition=new Vector3(-7,0,0);
				completeNum[3].transform.localPosition=new Vector3(31,0,0);
			}else
			{
				completeNum[0].enabled=true;
				completeNum[1].enabled=true;
				completeNum[2].enabled=true;
				
				completeNum[0].spriteName="Word01";
				completeNum[1].spriteName="Word00";
				completeNum[2].spriteName="Word00";
				completeNum[0].transform.localPosition=new Vector3(-64,0,0);
				completeNum[1].transform.localPosition=new Vector3(-35,0,0);
				completeNum[2].transform.localPosition=new Vector3(-2,0,0);
				completeNum[3].transform.localPosition=new Vector3(38,0,0);
			}
		}
		
		/// <summary>
		/// Truncates to whole seconds and writes minutes and seconds into the four digit sprites;
		/// 754.6 gives 12 min 34 s, shown as 1, 2, 3, 4.
		/// </summary>
		void setTimeValue(float value)
		{
			//整数化分秒
			int alltime=(int)value;
			//分钟
			timeNum[0].spriteName="Word0"+alltime/60/10;
			timeNum[1].spriteName="Word0"+alltime/60%10;
			timeNum[2].spriteName="Word0"+alltime%60/10;
			timeNum[3].spriteName="Word0"+alltime%60%10;
		}
		
		/// <summary>
		/// Sets the countdown origin; changeToNextAnimation calls it when the first non-relax
		/// action starts and timing is not yet running.
		/// </summary>
		void startTiming()
		{
			timingFlag=true;
			ProgramStartTime=Time.time;
		}
		
		/// <summary>
		/// pauseTiming stops the clock and records the moment; continueTiming restarts it with
		/// ProgramStartTime set to the current time minus that recorded moment.
		/// </summary>
		void pauseTiming()
		{
			timingFlag=false;
			timingPauseTime=Time.time;
		}
		
		void continueTiming()
		{
			timingFlag=true;
			ProgramStartTime=Time.time-timingPauseTime;
		}
		
		
		
		/// <summary>
		/// One queued coach clip with its playback and scoring settings. The constructors differ
		/// only in how many of blend time, crossfade time, fixed length and follow-up id they take;
		/// count starts at 4, which means scored, and is changed through the chainable setCount.
		/// </summary>
		private class AnimationItem
		{
			private string name;
			private bool loop;
			/// <summary>
			/// Repeat multiplier applied to the clip length when allTime is -1.
			/// </summary>
			private int time;
			/// <summary>
			/// Overlap with the previous clip: subtracted from the expected length and used by
			/// Update as the early-switch margin.
			/// </summary>
			private float blendTime;
			/// <summary>
			/// Crossfade duration passed to Animation.CrossFade.
			/// </summary>
			private float throughTime;
			/// <summary>
			/// Fixed length in seconds, or -1 to use repeats × clip length.
			/// </summary>
			private float allTime;
			/// <summary>
			/// Marks the first clip of an action; that clip announces the action and takes its
			/// label and total time.
			/// </summary>
			private bool isFirst;
			/// <summary>
			/// 0 means unscored, -1 a hold judged on stillness, and any other value a clip judged
			/// on motion.
			/// </summary>
			private float count;
			/// <summary>
			/// Calorie rate per hour, read while this clip plays; 0 unless set.
			/// </summary>
			private int caluli;
			/// <summary>
			/// Action id to queue next instead of a random pick; -1 means none.
			/// </summary>
			private int nextanimeno=-1;
			
			/// <summary>
			/// Defaults: 0.5 s blend and crossfade, length from repeats, scored.
			/// </summary>
			public AnimationItem(string name,bool loop,int time)
			{
				this.name=name;
				this.loop=loop;
				this.time=time;
				this.blendTime=0.5f;
				this.throughTime=0.5f;
				this.allTime=-1;
				this.isFirst=false;
				this.count=4f;
			}
			
			/// <summary>
			/// Uses blendTime for both the overlap and the crossfade.
			/// </summary>
			public AnimationItem(string name,bool loop,int time,float blendTime)
			{
				this.name=name;
				this.loop=loop;
				this.time=time;
				this.blendTime=blendTime;
				this.throughTime=blendTime;
				this.allTime=-1;
				this.isFirst=false;
				this.count=4f;
			}
			
			public AnimationItem(string name,bool loop,int time,float blendTime,float throughTime)
			{
				this.name=name;
				this.loop=loop;
				this.time=time;
				this.blendTime=blendTime;
				this.throughTime=throughTime;
				this.allTime=-1;
				this.isFirst=false;
				this.count=4f;
			}
			
			public AnimationItem(string name,bool loop,int time,float blendTime,float throughTime,float allTime)
			{
				this.name=name;
				this.loop=loop;
				this.time=time;
				this.blendTime=blendTime;
				this.throughTime=throughTime;
				this.allTime=allTime;
				this.isFirst=false;
				this.count=4f;
			}
			
			public AnimationItem(string name,bool loop,int time,float blendTime,float throughTime,float allTime,int nextanimeno)
			{
				this.name=name;
				this.loop=loop;
				this.time=time;
				this.blendTime=blendTime;
				this.throughTime=throughTime;
				this.allTime=allTime;
				this.isFirst=false;
				this.count=4f;
				this.nextanimeno=nextanimeno;
			}

			public void setcaluli(int i)
			{
				this.caluli=i;
			}
			public int getcaluli()
			{
				return caluli;
			}
			public void setnextanimeno(int i)
			{
				this.nextanimeno=i;
			}
			public int getnextanimeno()
			{
				return this.nextanimeno;
			}
			public string getName()
			{
				return this.name;
			}
			
			public bool getLoop()
			{
				return this.loop;
			}
			
			public int getTime()
			{
				return this.time;
			}
			
			public float getBlendTime()
			{
				return this.blendTime;
			}
			
			public float getAllTime()
			{
				return this.allTime;
			}
			
			public float getThroughtTime()
			{
				return this.throughTime;
			}
			
			public bool getIsFirst()
			{
				return this.isFirst;
			}
			public void setIsFirst(bool oo)
			{
				this.isFirst=oo;
			}
			/// <summary>
			/// Returns the item itself so the call can be chained after new.
			/// </summary>
			public AnimationItem setCount(float count)
			{
				this.count=count;
				return this;
			}
			public float getCount()
			{
				return this.count;
			}
		}
	}
}
