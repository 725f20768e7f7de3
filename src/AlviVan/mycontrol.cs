/*
 * Runs one play session: gamestart resets score and level, and 2 s later start_point spawns bell A
 * at (0,20) and a B bell, linked both ways. Each scored B goes through recreate_b, which adds 100
 * points and, after level_num hits, raises the level, returns A to the centre and respawns B after
 * a delay. A B that reaches A goes through recreate, which deducts points and spawns a new A, B
 * and C set. From level 4, C bells are spawned beside each B and again every 2*move_time seconds
 * in FixedUpdate, and level 11 ends the game through call_result.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace AlviVan
{
    public class mycontrol : MonoBehaviour
    {
        //產生鈴鐺
        public GameObject balla_p;
        public GameObject ballb_p;
        public GameObject ballc_p;
        public GameObject mycamera;
        public GameObject effectcamera;
        
        //攝影機，音樂
        public CYVATO.soundControl soundcontrol;

        //ui
        public Refactoring.uiControl uicontrol;


        /// <summary>
        /// Gates FixedUpdate here and in every bell script; cleared on pause and at the result.
        /// </summary>
        public bool start_flag;  //遊戲開始
        /// <summary>
        /// Hits in a row since the last miss, used to pick voice lines.
        /// </summary>
        public int count_hit;    //撞到的次数
        /// <summary>
        /// Misses since the last praise line; score_minus raises it and score_plus clears it.
        /// </summary>
        private int count_wrong;
        /// <summary>
        /// level starts at 1 and ends the game at 11; hitsum counts scored B bells in the current
        /// level; score climbs 100 per B within a 1000-point band per level; level_num is the
        /// number of hits needed per level.
        /// </summary>
        private int level, hitsum, score, level_num;
        /// <summary>
        /// Static, so they are shared by all instances, and gamestart does not reset them.
        /// </summary>
        public static float hitBall, totalBall;   //拿到的鈴鐺、鈴鐺總數


        /// <summary>
        /// First-in first-out queue of voice clip ids, drained one at a time by update_speak.
        /// </summary>
        public Queue<int> speak = new Queue<int>();//要播報的語音(編號)
        /// <summary>
        /// c_piece is the time of the last C spawn, or -1 while none should be spawned; move_time
        /// is handed to new B and C bells as all_time.
        /// </summary>
        private float c_piece, move_time; //移動時間
        private GameObject balla, ballb;     //目前有在動鈴鐺
        /// <summary>
        /// Encoded as side*10+row by createballb, so lastb/10 is the side.
        /// </summary>
        private int lastb;     //上一個鈴鐺出現位置    

        /// <summary>
        /// One flag per photo level (2, 5 and 8), so each of those levels takes at most one photo
        /// per game.
        /// </summary>
        private bool[] photo_flag = new bool[3];
        private void takephoto()
        {
            uicontrol.addPhoto();
        }


        // 播報聲音
        private void update_speak()
        {
            // A clip starts only once the source has finished, so queued lines never overlap.
            if (speak.Count != 0 && !soundcontrol.AtGameAudioSource.isPlaying)
            {
                soundcontrol.playAtGameSound(speak.Dequeue());
            }
        }
        
        //得分
        public void score_plus()
        {
            //計分
            int onescore = 1000 / level_num;
            // With level_num at 10, each B is worth 100 points.
            hitsum++;
            score += onescore;
            uicontrol.changeScore(score);
            // The fill shows progress within the band, and an exact multiple of 1000 shows full
            // rather than empty: 1300 gives 0.3 and 2000 gives 1.
            if(score % 1000 != 0)
                uicontrol.changeFillAmount(((float)(score % 1000)) / 1000);
            else
                uicontrol.changeFillAmount(1f);
            //播報
            count_hit++;
            // Every second hit in a row after one or more misses queues clip 0 and clears the miss
            // count.
            if(count_hit % 2 == 0 && count_wrong!=0)
                {
                    speak.Enqueue(0);
                count_wrong = 0;
                }
            // Every third hit in a row queues one of clips 4, 5 or 6.
            if (count_hit % 3 == 0)
            {
                int ran = UnityEngine.Random.Range(0, 3);
                if (ran == 0)
                    speak.Enqueue(4);
                else if (ran == 1)
                    speak.Enqueue(5);
                else
                    speak.Enqueue(6);
            }

            //照相
            if(level == 2|| level == 5|| level == 8)
            {
                int i;
                if (level == 2)
                    i = 0;
                else if (level == 5)
                    i = 1;
                else
                    i = 2;
                // Level 2 starts at 1000, so its sixth B (1600, remainder 600) is the first above
                // 500 and takes the photo 0.3 s later.
                if(score % 1000 > 500 && photo_flag[i] == false)
                {
                    photo_flag[i] = true;
                    Invoke("takephoto", 0.3f);
                }
            }
        }
        //扣分
        public void score_minus()
        {
            uicontrol.changeColor();

            int onescore = 1000 / level_num;
            // Points never fall below the current level's floor: at level 3 a score of 2000 stays,
            // while 2300 drops to 2200 and hitsum drops by one.
            if (score - onescore >= 1000 * (level - 1))
            {
                score -= onescore;
                hitsum--;
                uicontrol.changeScore(score);
                uicontrol.changeFillAmount(((float)(score % 1000)) / 1000);
            }
            // Any miss breaks the streak.
            count_hit = 0;
            count_wrong++;
        }
        //产生铃铛a
        private void createballa()
        {
            balla = Instantiate(balla_p) as GameObject;
            balla.transform.parent = transform.parent;
            balla.transform.localPosition = new Vector3(0, 20, 0);
            balla.GetComponent<balla_control>().control = this.gameObject;
        }
        //产生铃铛b
        private void createballb()
        {          
            totalBall++;
            ballb = Instantiate(ballb_p) as GameObject;
            ballb.transform.parent = transform.parent;
            int ran, d = 0;
            float xb, yb;
            do
            {
                ran = UnityEngine.Random.Range(0, 2);
                if (ran == 0)
                    xb = 7.3f;
                else
                    xb = -7.3f;
                d = ran * 10;
                ran = UnityEngine.Random.Range(0, 4);
                if (ran == 0)
                    yb = 4.5f;
                else if (ran == 1)
                    yb = 2.5f;
                else if (ran == 2)
                    yb = 0;
                else
                    yb = -2f;
                d += ran;
            } while (d / 10 == lastb / 10);
            lastb = d;
            ballb.transform.localPosition = new Vector3(xb, 20 + yb, 0);

            float ballb_angle;
            // Tilt by row, mirrored for the other side: side 0 row 0 gets 15 degrees and side 1
            // row 0 gets -15.
            if(lastb/10 == 0)
            {
                if (lastb % 10 == 0)
                    ballb_angle = 15;
                else if (lastb % 10 == 1)
                    ballb_angle = 10;
                else if (lastb % 10 == 2)
                    ballb_angle = 0;
                else
                    ballb_angle = -15;
            }
            else
            {
                if (lastb % 10 == 0)
                    ballb_angle = -15;
                else if (lastb % 10 == 1)
                    ballb_angle = -10;
                else if (lastb % 10 == 2)
                    ballb_angle = 0;
                else
                    ballb_angle = 15;
            }
            ballb.transform.localEulerAngles = new Vector3(0, 0, ballb_angle);

            ballb.GetComponent<ballb_control>().control = this.gameObject;
            // stpos is the spawn point, which limits B's push-backs.
            ballb.GetComponent<ballb_control>().stpos = ballb.transform.localPosition;
            ballb.GetComponent<ballb_control>().all_time = move_time;

            // Hits needed grow with level: 1-2 at levels 1-2, 1-3 at level 3, 2-4 at levels 4-5,
            // 2-5 at level 6 and 2-6 from level 7 on, since Random.Range's integer upper bound is
            // exclusive.
            int hit_time = 1;            
            if (level == 1 || level == 2)
            {
                ran = UnityEngine.Random.Range(0, 2);
                if (ran == 0)
                    hit_time = 1;
                else
                    hit_time = 2;
            }
            else if (level == 3)
            {
                ran = UnityEngine.Random.Range(0, 3);
                if (ran == 0)
                    hit_time = 1;
                else if (ran == 1)
                    hit_time = 2;
                else
                    hit_time = 3;
            }
            else if (level == 4 || level == 5)
            {
                ran = UnityEngine.Random.Range(0, 3);
                if (ran == 0)
                    hit_time = 2;
                else if (ran == 1)
                    hit_time = 3;
                else
                    hit_time = 4;
            }
            else if (level == 6)
            {
                ran = UnityEngine.Random.Range(0, 4);
                if (ran == 0)
                    hit_time = 2;
                else if (ran == 1)
                    hit_time = 3;
                else if (ran == 2)
                    hit_time = 4;
                else
                    hit_time = 5;
            }
            else
            {
                ran = UnityEngine.Random.Range(0, 5);
                if (ran == 0)
                    hit_time = 2;
                else if (ran == 1)
                    hit_time = 3;
                else if (ran == 2)
                    hit_time = 4;
                else if (ran == 3)
                    hit_time = 5;
                else
                    hit_time = 6;
            }
            ballb.GetComponent<ballb_control>().hit_time = hit_time;           
        }
        //產生鈴鐺
        private void newb()
        {
            // Links the new B to the current A both ways; A's ballb is replaced, so A starts
            // chasing the new one.
            createballb();
            ballb.GetComponent<ballb_control>().balla = balla;
            balla.GetComponent<balla_control>().ballb = ballb;
        }
        private void newc()
        {
            // Above level 6, two C bells start on the side opposite B, at x 8 or -8 and heights 17
            // and 24.5.
            if (level > 6)
            {
                GameObject ballc1, ballc2;
                ballc1 = Instantiate(ballc_p) as GameObject;
                ballc1.transform.parent = transform.parent;
                ballc1.GetComponent<ballc_control>().control = this.gameObject;
                ballc1.GetComponent<ballc_control>().balla = balla;
                ballc1.GetComponent<ballc_control>().all_time = move_time;
                ballc2 = Instantiate(ballc_p) as GameObject;
                ballc2.transform.parent = transform.parent;
                ballc2.GetComponent<ballc_control>().control = this.gameObject;
                ballc2.GetComponent<ballc_control>().balla = balla;
                ballc2.GetComponent<ballc_control>().all_time = move_time;
                Vector3 cpos1, cpos2;
                if (ballb.GetComponent<ballb_control>().stpos.x > 0)
                {
                    cpos1 = new Vector3(-8, 17, 0);
                    cpos2 = new Vector3(-8, 20 + 4.5f, 0);
                    ballc1.transform.localPosition = cpos1;
                    ballc2.transform.localPosition = cpos2;
                }
                else
                {
                    cpos1 = new Vector3(8, 17, 0);
                    cpos2 = new Vector3(8, 20 + 4.5f, 0);
                    ballc1.transform.localPosition = cpos1;
                    ballc2.transform.localPosition = cpos2;
                }
                // Stored on B so that they are removed along with it.
                ballb.GetComponent<ballb_control>().ballc1 = ballc1;
                ballb.GetComponent<ballb_control>().ballc2 = ballc2;
                c_piece = Time.time;
            }
            else if (level > 3)
            {
                GameObject ballc;               
                ballc = Instantiate(ballc_p) as GameObject;
                ballc.transform.parent = transform.parent;
                ballc.GetComponent<ballc_control>().control = this.gameObject;
                ballc.GetComponent<ballc_control>().balla = balla;
                ballc.GetComponent<ballc_control>().all_time = move_time;

                int ran = UnityEngine.Random.Range(0, 2);
                float xc = -1 * ballb.GetComponent<ballb_control>().stpos.x;
                float yc;
                if (ran == 0)
                    yc = ballb.GetComponent<ballb_control>().stpos.y;
                else
                    yc = -1 * (ballb.GetComponent<ballb_control>().stpos.y - 20) + 20;
                ballc.transform.localPosition = new Vector3(xc, yc, 0);
                // B keeps only the latest C in ballc1.
                ballb.GetComponent<ballb_control>().ballc1 = ballc;
                // Restart the periodic C timer that FixedUpdate checks.
                c_piece = Time.time;

            }
        }
        //產生鈴鐺a
        public void recreate()
        {
            // Called from B after it reaches A: half the time it queues clip 7, then deducts
            // points and spawns a fresh A with its B and C, the old A having already destroyed
            // itself.
            int ran = UnityEngine.Random.Range(0, 2);
            if(ran == 0)
                speak.Enqueue(7);
            score_minus();
            createballa();
            newb();
           
            newc();
        }
        //產生鈴鐺b
        public void recreate_b()
        {
            // Called by B on its last hit, before B destroys itself.
            hitBall++;
            score_plus();
            //關卡
            if (hitsum >= level_num)
            {
                level++;
                // The score snaps to the new band's floor, such as 2000 on reaching level 3.
                score = (level - 1) * 1000;
                uicontrol.changeScore(score);
                // Level 11 is not set up here; FixedUpdate ends the game instead.
                if (level < 11)
                {
                    
                    if (level == 1)
                            uicontrol.call_level_point();
                    else
                    {
                        uicontrol.ClearFillAmount();
                        uicontrol.call_level_point();
                    }

                    //播報
                    if (level == 2 || level == 5 || level == 7)
                        speak.Enqueue(1);
                    else if (level == 4 || level == 9)
                        speak.Enqueue(2);
                    else if (level == 6)
                        speak.Enqueue(3);

                    // B and C bells move faster from level 9 on.
                    if (level < 9)
                        move_time = 1.5f;
                    else
                        move_time = 1.0f; 
                    hitsum = 0;

                    // A returns to the centre while the new B waits 3 s; c_piece at -1 holds off
                    // periodic C spawns until newc at 3.5 s sets it.
                    balla.GetComponent<balla_control>().backtozero();
                    Invoke("newb", 3f);
                    if (level > 3)
                    {
                        c_piece = -1f;
                        Invoke("newc", 3.5f);
                    }
                }
            }
            else
            {
                // Within a level, the next B and C appear at once.
                newb();
                newc();
            }
        }
        
        public void StartHelp()
        {
            soundcontrol.PlayBeforeGameAudio();
            mycamera.SetActive(false);
            effectcamera.SetActive(false);
        }
        // 遊戲開始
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
        //暫停後
        public void After_Pause()
        {         
            // Undoes the pause set in FixedUpdate.
            Time.timeScale = 1;
            start_flag = true;
        }
        //執行結算
        public void call_result()
        {
            start_flag = false;
            // CancelInvoke drops any pending newb, newc, start_point or takephoto, so nothing
            // spawns after the result.
            CancelInvoke();
            if (ballb != null)
                ballb.GetComponent<ballb_control>().destroy();
            if (balla != null)
                Destroy(balla);
        }
        void start_point()
        {
            // Invoked 2 s after gamestart; the bells are linked here because createballb on its
            // own does not link them.
            start_flag = true;
            createballa();
            createballb();
            balla.GetComponent<balla_control>().ballb = ballb;
            ballb.GetComponent<ballb_control>().balla = balla;
        }
        //遊戲開始
        private void gamestart()
        {
            level = 1;
            hitsum = 0;
            score = 0;
            move_time = 1.5f;
            c_piece = -1;
            // -1 makes the first B land at x -7.3, as traced in createballb.
            lastb = -1;
            count_hit = count_wrong = 0;
            level_num = 10;
            for (int i = 0; i < 3; i++)
                photo_flag[i] = false;

            uicontrol.timingStart();

            uicontrol.call_level_point();

            Invoke("start_point", 2f);
        }

        // Use this for initialization
        void Start()
        {

        }

        void FixedUpdate()
        {
            if (start_flag)
            {
                if (level < 11)
                {
                    update_speak();
                    if (level > 3)
                    {
                        // Periodic C spawns from level 4 need a B present and c_piece not at -1.
                        if ((Time.time - c_piece) > (move_time * 2) && c_piece != -1 && ballb != null)
                        {
                            newc();
                        }
                    }
                }
                else
                {
                    // call_result clears start_flag, so this branch runs only once.
                    call_result();
                    uicontrol.call_result();
                    uicontrol.timingPause();
                }

                
                // Pause is polled on every tick; a zero timeScale halts FixedUpdate and Invoke
                // timers until After_Pause.
                if (uicontrol.callPause())
                {
                    Time.timeScale = 0f;
                    start_flag = false;
                }
                
            }
        }
    }
}
