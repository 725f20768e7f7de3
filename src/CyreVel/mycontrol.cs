/*
 * Runs a round. gamestart resets the score and level, starts the blue-ball spawner and every red
 * ball, and creates the first wave. Update then creates a new wave every 14 s, plays timed prompts
 * and checks for pause. Each wave picks how many red balls move and which paths (1–12) they
 * follow, shows every hint at once, and 1.5 s later hides all red balls, configures the chosen
 * ones and starts them. call_result ends the round.
 */
using UnityEngine;
using CYVATO;
using Refactoring;
namespace CyreVel
{
    public class mycontrol : MonoBehaviour
    {
        public GameObject mycamera;
        public GameObject effectcamera;
        public soundControl soundcontrol;
        public Refactoring.uiControl uicontrol;
        public GameObject blueball;
        public GameObject[] redball;
        public GameObject redhint;
        public int score;
        public int hit_count;
        public int difficulty;//0简单1普通2困难
        private float start_time;
        private float piece_time;
        public bool start_flag;
        private int ball_count;
        private int level;//各种模式
        private int gamelevel;//级别显示
        private bool help_f;
        private bool help_ff;
        /// <summary>
        /// path1–path3 keep the latest wave's choices in fields because the set-up methods read
        /// them 1.5 s later through Invoke.
        /// </summary>
        private int path1;
        private int path2;
        private int path3;
        private void redball_unappear()
        {
            for (int i = 0; i < redball.Length; i++)
            {
                redball[i].GetComponent<Redball_control>().eff.SetActive(false);
                // Every ball in the array is parked at (-100, -100) and deactivated, whatever
                // ball_count is.
                redball[i].transform.localPosition = new Vector3(-100f, -100, redball[i].transform.localPosition.z);
                redball[i].SetActive(false);
            }
        }
        private void hint_appear(int p)
        {
            // Maps a path index to its start corner: 1–6 left, 7–12 right, odd top, even bottom.
            // For example, p = 3 gives slot 0 (upper-left) and p = 8 gives slot 3 (lower-right).
            int pos;
            if (p < 7)
            {
                if (p % 2 == 0)
                    pos = 1;
                else
                    pos = 0;
            }
            else if (p % 2 == 0)
                pos = 3;
            else
                pos = 2;
            GameObject gg = Instantiate(redhint);
            gg.transform.parent = blueball.transform.parent;
            gg.transform.localPosition = Ball_configure.redhint[pos];
            soundcontrol.playEffectSound(2);//红球生成音效
        }
        public void score_minus()
        {
            int penalty;
            if (difficulty == 0)
                penalty = 52;
            else if (difficulty == 1)
                penalty = 60;
            else
                penalty = 70;
            // Below 10000 the score never drops under the current level's floor, 1000*(gamelevel -
            // 1). For example, with gamelevel 3, a score of 2030 and a penalty of 60, 1970 is
            // under 2000, so the score becomes 2000. A score already at the floor is left
            // unchanged and sends no UI update.
            if (score < 10000)
            {
                if (score > 1000 * (gamelevel - 1))
                {
                    if (score - penalty >= 1000 * (gamelevel - 1))
                        score -= penalty;
                    else
                        score = 1000 * (gamelevel - 1);
                    uicontrol.changeScore(score);
                    uicontrol.changeFillAmount((float)(score % 1000) / 1000);
                }
            }
            else
            {
                if (score - penalty > 10000)
                    score -= penalty;
                else
                    score = 10000;
                uicontrol.changeScore(score);
            }

        }
        public void score_plus()
        {
            int points;
            if (difficulty == 0)
                points = 47;
            else if (difficulty == 1)
                points = 54;
            else
                points = 60;
            score += points;
            uicontrol.changeScore(score);
            if (score < 10000)
            {
                // Points per hit are under 1000, so one call gains at most one level. For example,
                // gamelevel 1, score 990 and +54 give 1044, so gamelevel becomes 2, a photo is
                // added and the bar is cleared instead of showing 0.044.
                if (score >= 1000 * gamelevel)
                {
                    gamelevel++;
                    if (gamelevel == 2 || gamelevel == 5 || gamelevel == 8)
                        uicontrol.addPhoto();
                    if (gamelevel <= 10)
                    {
                        uicontrol.ClearFillAmount();
                        uicontrol.call_level_point();
                    }
                }
                else
                {
                    uicontrol.changeFillAmount((float)(score % 1000) / 1000);
                }
            }
            else
            {
                uicontrol.changeFillAmount(1f);
            }
            // Only a score that lands exactly on a multiple of 2000 triggers this; stepping past
            // one does not.
            if (score % 2000 == 0)
            {
                if (!soundcontrol.AtGameAudioSource.isPlaying)
                    soundcontrol.playAtGameSound(6);//分数音效
            }
        }
        private void updatetime()
        {
            // Time.time is scaled, so time paused at timeScale 0 does not count toward these
            // thresholds. Each flag clears on its first passing check even if the source was busy,
            // so each prompt is tried once per round.
            if (Time.time - start_time > 300 && help_f)
            {
                if (!soundcontrol.AtGameAudioSource.isPlaying)
                    soundcontrol.playAtGameSound(7);//时间音效
                help_f = false;
            }
            if (Time.time - start_time > 10 && help_ff)
            {
                if (!soundcontrol.AtGameAudioSource.isPlaying)
                    soundcontrol.playAtGameSound(0);//时间音效
                help_ff = false;
            }
        }
        private void eff_appear()
        {
            for (int i = 0; i < ball_count; i++)
            {
                redball[i].GetComponent<Redball_control>().eff.GetComponent<ParticleSystem>().Clear();
                redball[i].GetComponent<Redball_control>().eff.SetActive(true);
            }
        }
        private void redball_start()
        {
            for (int i = 0; i < ball_count; i++)
            {
                redball[i].SetActive(true);
                redball[i].GetComponent<Redball_control>().start_move();
            }
            Invoke("eff_appear", 0.4f);
        }
        private void mode1set()
        {
            // Reads level when the delayed call runs. redball_create sets level after calling
            // mode1, which is still before this fires.
            if (level == 1)
            {
                redball[0].GetComponent<Redball_control>().mode(path1, 1, 0);
            }
            else if (level == 2)
            {
                redball[0].GetComponent<Redball_control>().mode(path1, 1, 1);
            }
            else if (level == 3)
            {
                redball[0].GetComponent<Redball_control>().mode(path1, 1, 2);
            }
            else if (level == 10)
            {
                redball[0].GetComponent<Redball_control>().mode(path1, 10, 0);
            }
            else if (level == 11)
            {
                redball[0].GetComponent<Redball_control>().mode(path1, 11, 0);
            }
        }
        private void mode1()
        {
            path1 = Random.Range(1, 13);
            hint_appear(path1);
            // All three steps share the 1.5 s delay, so the hints stay on screen while the
            // previous wave is still moving.
            Invoke("redball_unappear", 1.5f);
            Invoke("mode1set", 1.5f);
            Invoke("redball_start", 1.5f);
        }
        private void mode2set()
        {
            if (level == 2)
            {
                redball[0].GetComponent<Redball_control>().mode(path1, 2, 0);
                redball[1].GetComponent<Redball_control>().mode(path2, 2, 1);
            }
            else
            {
                redball[0].GetComponent<Redball_control>().mode(path1, 2, 0);
                redball[1].GetComponent<Redball_control>().mode(path2, 2, 2);
            }
        }
        private void mode2()
        {
            // r1 and r2 are two different values from {1, 3, 5}, so the two balls get different
            // zigzag widths. The second draw puts one ball on each side in the same start row: rr
            // 0 or 1 puts path1 on the left and path2 on the right, 2 or 3 swaps the sides, and an
            // odd rr uses the bottom row. For example, rr = 1 gives r1 = 3 and r2 = 5; a second
            // draw of 2 then gives path1 = 9 and path2 = 5.
            int rr = Random.Range(0, 3);
            int r1 = rr * 2 + 1;
            int r2 = (rr + 1) % 3 * 2 + 1;
            rr = Random.Range(0, 4);
            if (rr == 0 || rr == 1)
            {
                path1 = r1 + rr;
                path2 = r2 + rr + 6;
            }
            else
            {
                path1 = r1 + rr + 4;
                path2 = r2 + rr - 2;
            }
            hint_appear(path1);
            hint_appear(path2);
            Invoke("redball_unappear", 1.5f);
            Invoke("mode2set", 1.5f);
            Invoke("redball_start", 1.5f);
        }
        private void mode3set()
        {
            redball[0].GetComponent<Redball_control>().mode(path1, 3, 2);
            redball[1].GetComponent<Redball_control>().mode(path2, 3, 0);
            redball[2].GetComponent<Redball_control>().mode(path3, 3, 0);
        }
        private void mode3()
        {
            // path3 and path1 are drawn as mode2 draws path1 and path2. path2 takes path1's width
            // and path3's side but the opposite row, so the three hints land on three different
            // corners. For example, two zero draws give path3 = 1, path1 = 9 and path2 = 4, which
            // are upper-left, upper-right and lower-left.
            int rr = Random.Range(0, 3);
            int r1 = rr * 2 + 1;
            int r2 = (rr + 1) % 3 * 2 + 1;
            rr = Random.Range(0, 4);
            if (rr == 0 || rr == 1)
            {
                path3 = r1 + rr;
                path1 = r2 + rr + 6;
                if (rr == 0)
                    path2 = r2 + 1;
                else
                    path2 = r2;
            }
            else
            {
                path3 = r1 + rr + 4;
                path1 = r2 + rr - 2;
                if (rr == 2)
                    path2 = r2 + 7;
                else
                    path2 = r2 + 6;
            }
            hint_appear(path1);
            hint_appear(path2);
            hint_appear(path3);
            Invoke("redball_unappear", 1.5f);
            Invoke("mode3set", 1.5f);
            Invoke("redball_start", 1.5f);
        }
        private void redball_create()
        {
            // Some branches call a mode before setting ball_count and level, which works because
            // both are only read in the Invoke callbacks. ball_count must equal the number of
            // balls the mode configures, since redball_start and eff_appear only touch that many.
            float xx = Time.time - start_time;
            if (difficulty == 0)
            {
                mode1();
                ball_count = 1;
                if (xx < 300)
                    level = 10;
                else
                    level = 11;

            }
            else if (difficulty == 1)
            {
                if (xx < 300)
                {
                    level = 1;
                    mode1();
                    ball_count = 1;
                }
                else
                {
                    level = 2;
                    int pick = Random.Range(0, 2);
                    if (pick == 0)
                    {
                        mode1();
                        ball_count = 1;
                    }
                    else
                    {
                        mode2();
                        ball_count = 2;
                    }
                }
            }
            else if (difficulty == 2)
            {
                // Difficulty 2 has three stages: one ball before 120 s, one or two with even odds
                // until 420 s, then one, two or three with equal odds.
                if (xx < 120)
                {
                    level = 1;
                    mode1();
                    ball_count = 1;
                }
                else if (xx < 420)
                {
                    level = 2;
                    int pick = Random.Range(0, 2);
                    if (pick == 0)
                    {
                        mode1();
                        ball_count = 1;
                    }
                    else
                    {
                        mode2();
                        ball_count = 2;
                    }
                }
                else
                {
                    level = 3;
                    int pick = Random.Range(0, 3);
                    if (pick == 0)
                    {
                        mode1();
                        ball_count = 1;
                    }
                    else if (pick == 1)
                    {
                        mode2();
                        ball_count = 2;
                    }
                    else
                    {
                        mode3();
                        ball_count = 3;
                    }
                }
            }
        }
        public void StartHelp()
        {
            this.soundcontrol.PlayBeforeGameAudio();
            mycamera.SetActive(false);
            effectcamera.SetActive(false);
        }
        public void Call_Game()
        {
            this.soundcontrol.playback2();
            gamestart();
            effectcamera.SetActive(true);
        }
        public void call_adjust()
        {
            uicontrol.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
            mycamera.SetActive(true);
        }
        public void gamestart()
        {
            // Overwrites difficulty with 1 every round.
            difficulty = 1;
            score = 0;
            start_time = Time.time;
            piece_time = Time.time;
            blueball.GetComponent<Blueball_control>().blue_ball_start();

            for (int i = 0; i < redball.Length; i++)
            {
                redball[i].GetComponent<Redball_control>().red_ball_start();
            }
            // Hides every red ball before the first wave's hints appear. start_time is already
            // set, so this wave sees about 0 s elapsed.
            redball_unappear();
            redball_create();
            help_f = true;
            help_ff = true;
            uicontrol.timingStart();
            gamelevel = 1;
            uicontrol.call_level_point();
            start_flag = true;
        }
        public void After_Pause()
        {
            // Update stops checking callPause while start_flag is false, so play resumes only
            // through this method.
            Time.timeScale = 1;
            start_flag = true;
        }
        public void call_result()
        {
            // Cancels pending Invokes on this component, such as a wave set-up still waiting out
            // its 1.5 s.
            CancelInvoke();
            redball_unappear();
            blueball.SetActive(false);
            start_flag = false;
        }
        // Use this for initialization
        void Start()
        {
            start_flag = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (start_flag)
            {
                updatetime();
                // Each wave comes 14 s after the previous one was created.
                if (Time.time - piece_time > 14f)
                {
                    piece_time = Time.time;
                    redball_create();
                }
                if (uicontrol.callPause())
                {
                    Time.timeScale = 0;
                    start_flag = false;
                }

            }

        }
    }
}
