/*
 * Runs a game session: it starts and ends play, steps through ten levels, activates bags for each
 * level, and holds the shared score, voice queue and hit/miss counters that bag_control updates
 * through it. gamestart shuffles four difficulty choices and schedules newlevel. newlevel queues
 * the level's bags in choose_bags, and each Invoke of activebag moves one into active_bags and
 * restarts it. FixedUpdate starts the next level once no bag is active or queued, and shows the
 * result after level 10.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MelviTra
{
    public class mycontrol : MonoBehaviour
    {
        public GameObject allthings;//遊戲內的所有遊戲器件
        public GameObject[] bags;//四個 指的0是左包,1是右包,2是前包,3是後包
        public GameObject mycamera;
        public GameObject effectcamera;
        public CYVATO.soundControl soundcontrol;
        public Refactoring.uiControl uicontrol;
        /// <summary>
        /// Voice clip indices queued by this class and by bag_control; update_speak plays them in
        /// order.
        /// </summary>
        public Queue<int> speak = new Queue<int>();

        public bool start_flag;//遊戲是否開始
        public int level;//關卡
        private int score;//關卡的得分
        public int hit_count;//用於鼓勵打對包次數
        public int wrong_count;//用於打錯時的鼓勵次數
        private bool[] photo_flag = new bool[3];//拍照用到的標記 3關1拍 l=2,level=5,level=8
        public List<int> active_bags = new List<int>();//標記有啟用哪一個包
        private Queue<int> choose_bags = new Queue<int>();//選擇接下來要啟用哪一個包
        private List<int> actseq = new List<int>();//啟用順序是包0~3 隨機選取 0代表最簡單

        private void takephoto()//拍照用到
        {
            uicontrol.addPhoto();
        }
        /// <summary>
        /// Plays at most one queued clip per step, and only while the in-game audio source is idle,
        /// so queued clips do not cut each other off.
        /// </summary>
        private void update_speak()//用於控制語音
        {
            if(speak.Count!=0&& !this.soundcontrol.AtGameAudioSource.isPlaying)
            {
                this.soundcontrol.playAtGameSound(speak.Dequeue());
            }
        }



        public void StartHelp()//按下StartHelp的時候
        {
            this.soundcontrol.PlayBeforeGameAudio();//開始播放說明
            mycamera.SetActive(false); //關側view
            effectcamera.SetActive(false); //關效果view
        }
        public void Call_Game()//關掉說明background
        {
            this.soundcontrol.playback2();//播放back2背景音 別說明的

            gamestart();//遊戲開始
            effectcamera.SetActive(true);//開啟效果照相機
        }
        public void call_adjust()//進入括約調整
        {
            uicontrol.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
            mycamera.SetActive(true);

        }
        public void After_Pause()//暫停
        {
            Time.timeScale = 1f;
            start_flag = true;

        }
        /// <summary>
        /// CancelInvoke drops any pending newlevel, activebag and takephoto calls on this
        /// component.
        /// </summary>
        public void call_result()//遊戲結束 遊戲器件 主要因為要show人別的不需要關掉
        {
            CancelInvoke();
            start_flag = false;
            allthings.SetActive(false);
        }
        /// <summary>
        /// per is truncated to int, so 16.5 adds 16. The fill bar shows progress within the current
        /// 1000, so 2350 gives 0.35, and an exact multiple shows the bar full rather than empty.
        /// </summary>
        public void score_plus(float per)
        {
            score = score + (int)per;//得好分數 改變UI中的分數
            uicontrol.changeScore(score);
            if (score % 1000 != 0)
            {
                uicontrol.changeFillAmount(((float)(score % 1000) / 1000f));
            }
            else
            {
                uicontrol.changeFillAmount(1f);
            }
            if (level == 2 || level == 5 || level == 8)//拍照功能啟用的章節
            {
                int ind;
                if (level == 2)
                { ind = 0; }
                else if (level == 5)
                { ind = 1; }
                else//if level == 8
                { ind = 2; }
                // One photo per game at each of levels 2, 5 and 8, taken when progress in the
                // level first passes 500; photo_flag is cleared only in gamestart.
                if (score % 1000 > 500 && !photo_flag[ind])//達到分數
                {
                    photo_flag[ind] = true;
                    Invoke("takephoto", 0.2f);//拍照
                }
            }
        }//外部call得分
        public void score_minus(float per)
        {
            soundcontrol.playEffectSound(2);
            score = score - (int)per;//得錯分數 改變UI中的分數
            uicontrol.changeScore(score);
            // Unlike score_plus, an exact multiple of 1000 shows the bar empty.
            uicontrol.changeFillAmount((float)(score % 1000) / 1000f);

        }//同上
        /// <summary>
        /// Activates one queued bag per call. The per-hit score is 50 for levels 1-4 (one bag), 25
        /// for 5-8 (two) and 16.5 for 9-10 (three); since each bag finishes at 20 × per_score, that
        /// makes 1000, 1000 and 990 points. restart does not read per_score, so setting it
        /// afterwards takes effect.
        /// </summary>
        private void activebag()//外部call啟用 第幾個包
        {
            if (choose_bags.Count != 0)
            {
                int i = choose_bags.Dequeue();
                active_bags.Add(i);
                bags[i].GetComponent<bag_control>().restart();
                float s;
                if (level < 5)
                { s = 50; }
                else if (level < 9)
                { s = 25f; }
                else
                { s = 16.5f; }
                bags[i].GetComponent<bag_control>().per_score = s;
                bags[i].GetComponent<bag_control>().control = this.gameObject;

            }
        }//內部啟用亂數選中的包
        /// <summary>
        /// Draws random values until all four of 0..3 are present, giving a random order; levels
        /// 1-4 and levels 5-8 each use this order once.
        /// </summary>
        private void createactseq()//產生發生順序
        {
            int tem;
            int j = 0;
            actseq.Clear();
            while (true)
            {
                tem = Random.Range(0, 4);
                if (!actseq.Contains(tem))
                {
                    actseq.Add(tem);
                    j++;
                }

                if (j == 4)
                { break; }
            }
        }//進入遊戲後立即call產生包的順序
        private void newlevel()
        { 
            level++;//控制流程 且關卡依外部所需 制定critical分數
            // Each level starts from a base of 1000 per earlier level, so any points above or
            // below that base from the previous level do not carry over.
            score = (level - 1) * 1000;
            uicontrol.changeScore(score);
            if (level < 11)
            {
                if (level == 1)
                {
                    uicontrol.call_level_point();
                }
                else
                {
                    uicontrol.ClearFillAmount();
                    uicontrol.call_level_point();
                }
                choose_bags.Clear();
                active_bags.Clear();
                //切換difficulty
                if (level < 5)//第一難度
                {
                    // Levels 1-4 use one bag each, in actseq order. Levels 5-8 map the same order
                    // to pairs of bags. Levels 9 and 10 use bags 0 and 2 plus bag 1 or bag 3.
                    choose_bags.Enqueue(actseq[level - 1]);
                }
                else if (level < 9)//中等難度
                {
                    int i = actseq[level - 5];
                    if (i == 0)
                    {
                        choose_bags.Enqueue(0);
                        choose_bags.Enqueue(1);
                    }
                    else if (i == 1)
                    {
                        choose_bags.Enqueue(0);
                        choose_bags.Enqueue(2);
                    }
                    else if (i == 2)
                    {
                        choose_bags.Enqueue(1);
                        choose_bags.Enqueue(3);
                    }
                    else
                    {
                        choose_bags.Enqueue(2);
                        choose_bags.Enqueue(3);
                    }
                }
                else//第三難度
                {
                    choose_bags.Enqueue(0);
                    choose_bags.Enqueue(2);
                    if (level == 9)
                        choose_bags.Enqueue(1);
                    else
                        choose_bags.Enqueue(3);
                }

                // Activations are spaced 0.5 s apart. choose_bags stays non-empty until the last
                // one runs, which keeps FixedUpdate from starting another level before the bags
                // appear.
                Invoke("activebag", 0.5f);
                if (level > 8)
                {
                    Invoke("activebag", 1f);
                    Invoke("activebag", 1.5f);
                }
                else if (level > 4)
                {
                    Invoke("activebag", 1f);
                }

                //再控制
                if (level == 2 || level == 4 || level == 7)
                {
                    speak.Enqueue(1);
                }
                else if (level == 5 || level == 9)
                {
                    speak.Enqueue(2);
                }
                else if (level == 6)
                {
                    speak.Enqueue(3);
                }

            }
        }//switch到下個命令
        void gamestart()
        {
            // Clears old webcam shake areas before bags register new ones. The first level starts
            // after 1 s, and level 0 holds FixedUpdate back until then.
            TortaLinManager.instance.webCamera.shakeAreas.Clear();
            allthings.SetActive(true);
            level = 0;
            score = 0;
            wrong_count = 0;
            hit_count = 0;
            for (int i = 0; i < photo_flag.Length; i++)
            {
                photo_flag[i] = false;
            }
            createactseq();
            Invoke("newlevel", 1f);
            uicontrol.timingStart();
            start_flag = true;
        }//game start的動作

        // Start is called before the first frame update
        void Start()
        {
            allthings.SetActive(false);
        }

        void FixedUpdate()
        {
            if (start_flag)
            {
                if (level < 11)
                {
                    update_speak();
                    if (level != 0)
                    {
                        if(active_bags.Count==0&&choose_bags.Count==0)
                        {
                            newlevel();
                        }
                    }
                }
                else
                {
                    // At level 11, newlevel only sets the score and UI, so the result is shown
                    // here. call_result clears start_flag, so this runs once.
                    call_result();
                    uicontrol.call_result();
                    uicontrol.timingPause();
                }
                // Pausing stops time and clears start_flag; After_Pause restores both.
                if (uicontrol.callPause())
                {
                    Time.timeScale = 0f;
                    start_flag = false;
                }
            }
        }
    }
}
