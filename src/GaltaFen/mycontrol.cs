/*
 * Runs the level loop of one game. gamestart resets the counters and sets start_flag, and while
 * start_flag holds, Update waits two seconds after ball_count reaches zero, then calls
 * level_start, which tops up the score, advances level and takes that level's balls from the pool,
 * configured from level_set. addscore and minscore change the static score and the UI fill bar.
 * When level reaches 11 the run ends through call_result, and a pause request from uicontrol sets
 * Time.timeScale to 0 until After_Pause.
 */
using System;
using UnityEngine;
using Random = System.Random;

namespace GaltaFen
{
    public class mycontrol : MonoBehaviour
    {
        #region panel
        //所有物体的根目录，方便进行pool的管理
        public GameObject root;
        //小球的材料集合
        public Material[] ball_outside;
        //*************  Control  **************
        public CYVATO.soundControl soundcontrol;
        public Refactoring.uiControl uicontrol;
        public GameObject mycamera;
        public GameObject effectcamera;
        public GameObject camera_board;
        //pool 池
        public GameObject pool_ball,pool_boom,pool_red,pool_yellow;
        #endregion
        #region value
        public static bool[] pos_f;         //ball生成的位置标记
		/// <summary>
		/// level_start sets this to the level's ball count; Update starts the next level only after
		/// it is back at 0.
		/// </summary>
		public static int ball_count;		//小球计数
		private GameObject[] ball;			//小球实例

		public int level;					//关卡计数
		public static int score;			//观众得分
        private int game_time; 				//游戏计时  3分钟=180秒
        private int last_time;              //游戏计时剩余时间
		private bool[] photo_flag = new bool[3];		//拍照标记集

		public bool start_flag;				//游戏开始标记
		private float countdown;			//2秒倒计时
		private bool count_f;				//倒计时标记
        #endregion
        #region time_controller
        private void updatetime()
        {
            last_time = (int) (game_time - Time.time);
        }
		#endregion

		#region score_controller

        private void takephoto()
        {
            uicontrol.addPhoto();

        }
		#endregion

        
        #region level_controller
        /// <summary>
        /// Below the level target of 1000 * level, the bar shows the part of the current thousand,
        /// so at level 2 a score of 1500 fills it to 0.5; at or above the target it stays full.
        /// </summary>
        public void addscore(int s)
        {
            score += s;
            uicontrol.changeScore(score);
            if(score < 1000 * level)
                uicontrol.changeFillAmount(score % 1000 / (float)1000);
            else
                uicontrol.changeFillAmount(1);

            // Levels 2, 5 and 8 each allow one photo, tracked by photo_flag indexes 0, 1 and 2.
            if (level == 2 || level == 5 || level == 8)
            {
                int id=0;
                if (level == 2)
                    id =0;
                else if(level==5)
                    id = 1;
                else if(level == 8)
                    id = 2;

                if (score % 1000 > 500 && photo_flag[id]==false)
                {
                    //拍照 1000分中 500的时候拍照比较合适
                    photo_flag[id] = true;
                    // Invoke looks the method up by its name, so renaming takephoto breaks this
                    // call.
                    Invoke("takephoto",0.25f);
                }
                
            }
            
        }

        public void minscore(int s)
        {
            // The score may not drop below the floor of 1000 * (level - 1): at level 3 with 2100
            // points, a penalty of 200 would give 1900 < 2000 and is skipped, but the UI is still
            // refreshed.
            if (score - s >= 1000 * (level-1))
                score = score - s;
            uicontrol.changeScore(score);
            uicontrol.changeFillAmount(score % 1000 / (float)1000);
        }
		
		private void level_start()
        {
            // Raises a short score to the finished level's target. Level 4 pays 6 hits × 166 =
            // 996, so 3996 is set to 4000 here.
            if (level > 0 && level * 1000 - score > 0)
            {
                score = level * 1000;
                uicontrol.changeScore(score);
            }
            // At level 10 this is skipped, so no level marker is shown after the last level.
            if (level < 10)
            {
                //这里表示开启一关
                if(level>0)
                    uicontrol.ClearFillAmount();
                //呼叫开始关卡
                uicontrol.call_level_point();
                
            }

	        level = level + 1;
            // When level reaches 11, no balls are made and ball_count stays 0; Update then sees
            // level >= 11 and ends the game.
            if (level < 11)
            {
                //这里开启一关的小球
                if (level == 4 || level == 6)
                {
                    soundcontrol.playAtGameSound(11);
                }else if(level == 5)
                {
                    soundcontrol.playAtGameSound(12);
                }
                
                
                
	            ball = new GameObject[ball_configure.level_set[level - 1].ball_num];
                ball_count = ball_configure.level_set[level - 1].ball_num;
                TortaLinManager.instance.webCamera.shakeAreas.Clear();
                
                int sum = 0;		    //小球的总打击数
                for (int i=0; i<ball_count; ++i)
                    sum += ball_configure.level_set[level - 1].hit_num[i];
	            for (int i = 0; i < ball_count; ++i)
	            {
                    
                    PoolGameObject poolGameObject = pool_ball.GetComponent<GameObjectPool>().Alloc (root.transform, transform.localPosition);

                    ball [i]=poolGameObject.gameObject;
                    
                   
                    ball[i].GetComponent<ball>().hit_time = ball_configure.level_set[level - 1].hit_num[i];
				    ball[i].GetComponent<ball>().f_time = ball_configure.level_set[level - 1].f_time;
				    ball[i].GetComponent<ball>().x_time = ball_configure.level_set[level - 1].x_time;
				    // Integer division: hits {3, 4} give 1000 / 7 = 142 points per hit, 994 in
				    // all.
				    ball[i].GetComponent<ball>().score_per_hit = 1000 / sum;			    //这里的计算方法直接导致了每关要达成的分数都是1000
				    ball[i].GetComponent<ball>().control = gameObject;
				    ball[i].GetComponent<ball>().z_plus = i;
                    
                    ball[i].GetComponent<ball>().pool_boom = pool_boom;
                    ball[i].GetComponent<ball>().pool_red = pool_red;
                    ball[i].GetComponent<ball>().pool_yellow = pool_yellow;
                    ball[i].GetComponent<ball>().root = root;
                    ball[i].GetComponent<ball>().restart();
                    int index;
                    // Levels 1 to 3 use ball_outside[0], 4 to 6 use [1] and 7 to 10 use [2], so
                    // the array needs at least three materials.
                    if (level < 4)
                        index = 0;
                    else if (level < 7)
                        index = 1;
                    else
                        index = 2;
                    ball[i].GetComponent<ball>().outside.GetComponent<Renderer>().material = ball_outside[index];
		        }
		    
	        }
        }

        public void camerashake_l()
        {
            // The clip names "1", "2" and "3" must exist on camera_board's Animation component.
            camera_board.GetComponent<Animation>().Play("1");
        }

        public void camerashake_r()
        {
            camera_board.GetComponent<Animation>().Play("2");
        }

        public void camerashake_m()
        {
            camera_board.GetComponent<Animation>().Play("3");
        }

		#endregion
        
        #region call_back
        public void StartHelp()
        {
            soundcontrol.PlayBeforeGameAudio();
            
            mycamera.SetActive(false);
            
            effectcamera.SetActive(false);
            
        }
    
        public void Call_Game()
        {
            soundcontrol.playback2();
            gamestart();
            effectcamera.SetActive(true);
        }
        
        public void call_adjust()
        {
            uicontrol.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
            mycamera.SetActive(true);
        }
        
        // 新游戏开始
        public void gamestart()
        {
            // Level 0, ball_count 0 and count_f true make Update start the two-second wait at
            // once, so level 1 begins about two seconds after this call.
            level = 0;          //初始化计数
            score = 0;
            game_time = 180;    //游戏时间  3分钟
            last_time = game_time;
            ball_count = 0;     //小球计数
            pos_f = new bool[10];
            for (int i = 0; i < 10; ++i)
                pos_f[i] = false;
            for (int i = 0; i < 3; ++i)
                photo_flag[i] = false;
            count_f = true;     //倒计时开启

            start_flag = true;
            
            // 时间计次开始
            uicontrol.timingStart();
        }
		
		public void After_Pause()
		{
            Time.timeScale = 1;
		    start_flag = true;
		}

		public void call_result()
		{
            //清空剩余的小球
            if(ball!=null)
                for (int i = 0; i < ball.Length; ++i)
                    Destroy(ball[i]);

            // The balls are destroyed rather than returned to the pool; clearing start_flag stops
            // Update's loop.
            start_flag = false;
        }

        #endregion
        // Use this for initialization
        void Start()
        {
            start_flag = false;
        }
	
        // Update is called once per frame
        void Update()
        {
            if (start_flag == true)
            {
	    
                if (level < 11)
                {
                    updatetime();
                    if (ball_count == 0 && count_f==true)//玩家还有两秒清理场地
                    {
                        // Taken once, because count_f is cleared on the same frame.
                        countdown = Time.time;
                        count_f = false;
                    }

                    if (Time.time - countdown > 2 && ball_count == 0 && count_f == false)
                    {
                        level_start();
                        count_f = true;
                    }
                }


                // This runs in the same frame in which level_start moves level to 11, and
                // call_result clears start_flag, so it runs only once.
                if (level >= 11)
                {
                    call_result();
                    uicontrol.call_result();
                    //暂停计次
                    uicontrol.timingPause();
                }

               

                if (uicontrol.callPause())
                {
                    // Time.time stops advancing while the time scale is 0; After_Pause sets it
                    // back to 1 and sets start_flag again.
                    Time.timeScale = 0;
                    start_flag = false;
                }
            }

        }
        

    }
}
