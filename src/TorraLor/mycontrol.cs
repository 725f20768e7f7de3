/*
 * Runs one session of a timed target-hitting exercise. After a start call, it picks a spawn mode
 * from the elapsed time, queues encoded spawn positions, and creates either a single hand target
 * or a group of balls at a fixed interval. While start_flag is set, Update drives the session each
 * frame: checkmode refreshes the mode and timings, choose_create takes the next code from
 * choosenpos (tochoose refills it when empty), and createball or createhand builds the objects.
 * Each spawned object gets this GameObject as its control, and score_plus and score_minus move the
 * score, the level and the UI bar. Queued voice indices are played one clip at a time, and several
 * delayed steps are scheduled through Invoke by method name.
 */
using UnityEngine;
using System.Collections.Generic;
using CYVATO;

namespace TorraLor {
    /// <summary>
    /// Keeps all per-session state in fields; gamestart is the only place they are reset, so a new
    /// field that must start fresh each session needs a reset line there as well.
    /// </summary>
    public class mycontrol : MonoBehaviour {
        //--------------------------------------------------------
        public GameObject ball_p;
        /// <summary>
        /// Prefab cloned by createhand; clones must carry a handcontrol component, which is
        /// configured and then restarted.
        /// </summary>
        public GameObject hand_p;
        /// <summary>
        /// Prefab cloned once per ball group in choose_create; it must carry a ballgroup component,
        /// whose balls list collects each ball of the group.
        /// </summary>
        public GameObject ballgroup_p;
        /// <summary>
        /// StartHelp turns both cameras off, call_adjust turns mycamera back on, and Call_Game
        /// turns effectcamera on when the game starts.
        /// </summary>
        public GameObject mycamera, effectcamera;
        /// <summary>
        /// Used for the pre-game audio, the playback2 call at game start, and the in-game voice
        /// queue, whose playing state gates update_speak.
        /// </summary>
        public soundControl soundcontrol;
        /// <summary>
        /// Receives every score, fill-bar, level, photo, timing and pause call; Update polls its
        /// callPause each frame.
        /// </summary>
        public Refactoring.uiControl uicontrol;
        //--------------------------------------------------------

        public bool start_flag;
        /// <summary>
        /// The only assignment is in gamestart, which sets 1, so after a game starts the middle set
        /// of timing tables and score values is used.
        /// </summary>
        private int difficulty;//0,1,2 是初中高3个难度
        private int score;//当前得分
        private int gamelevel;//当前游戏等级 从1级开始
        private int min;//记录当前分钟 第5分钟 第8分钟播放语音
        /// <summary>
        /// FIFO of clip indices for soundcontrol.playAtGameSound: start_voice adds 0, score_plus
        /// adds 5, and everyminute adds 6 and 7. It is public, so other code can enqueue too.
        /// </summary>
        public Queue<int> speak = new Queue<int>();//语音队列
        public int hit_count;//击中次数

        /// <summary>
        /// Rewritten every frame by checkmode from elapsed time; its value selects both the
        /// position pattern in tochoose and the stay and interval values.
        /// </summary>
        private int mode;//当前出球模式
        private int index;
        /// <summary>
        /// Set at gamestart and again in start_point, 0.5 s later; checkmode and everyminute
        /// measure elapsed time from it.
        /// </summary>
        private float start_time;//开始时间
        private float last_time;//距离开始增加了多久
        private float appear_time;//前后刺激出现的间隔时间
        /// <summary>
        /// Lifetime in seconds handed to each spawned ball or hand as time_stay.
        /// </summary>
        private float stay_time;//每个球停留的时间
        /// <summary>
        /// Only modes 3 and 15 assign this and stay_time2; in other modes they keep whatever values
        /// they last had, and only those two modes read them.
        /// </summary>
        private float appear_time2;//用于3、15模式中的间隔时间
        private float stay_time2;//用于3、15模式中的停留时间
        /// <summary>
        /// Time.time of the most recent timed spawn; Update spawns again once the gap since this
        /// moment exceeds the current interval.
        /// </summary>
        private float piece_start;//上一次出球的时间
        public bool hit_wrong;//一轮中是否打到不正确的位置

        /// <summary>
        /// One flag each for levels 2, 5 and 8, so each of those levels triggers at most one photo
        /// per game.
        /// </summary>
        private bool[] photo_flag = new bool[3];//存一下3个关卡拍照的标志
        /// <summary>
        /// Holds encoded spawn codes: code / 10 is the group (bmode) used to index
        /// ball_config.ball_pos, and code % 10 is the point within it. Codes 100 to 103 decode to
        /// bmode 10 and become hands. One tochoose call fills it with a whole pattern.
        /// </summary>
        private Queue<int> choosenpos = new Queue<int>();//选择出现的球的位置
        /// <summary>
        /// Plays at most one queued clip, and only while the in-game audio source is idle, so clips
        /// never cut each other off and play in the order they were queued.
        /// </summary>
        private void update_speak() {
            if(speak.Count != 0 && (!this.soundcontrol.AtGameAudioSource.isPlaying)) {
                this.soundcontrol.playAtGameSound(speak.Dequeue());
            }
        }

        //每一分钟检查一次语音播报
        private void everyminute() {
            // Elapsed seconds since start_time; because Time.time stops while timeScale is 0,
            // paused time is not counted here.
            float temp = Time.time - start_time;
            // min starts at 1 and goes up by one each time the elapsed time passes min * 60 s. For
            // example, at 301 s with min at 5, clip 6 is queued and min becomes 6, so each
            // announcement fires once.
            if(temp > min * 60) {
                if(min == 5)
                    speak.Enqueue(6);//第五分钟
                else if(min == 8)
                    speak.Enqueue(7);//第八分钟
                // Incrementing after the check keeps the next threshold a full minute later; at
                // most one boundary is handled per frame.
                min++;
            }
        }

        //分数扣分
        public void score_minus() {
            //血条先变红
            uicontrol.changeColor();
            // Difficulty 0 never loses points; only the UI colour change above happens.
            if(difficulty != 0) {
                // Penalty size per difficulty: 47 at difficulty 1, 42 at difficulty 2. These match
                // the gains score_plus uses for the same difficulties.
                int temp;
                if(difficulty == 1)
                    temp = 47;
                else
                    temp = 42;
                //各级不同难度扣分不同
                if(score < 10000) {
                    // Below 10000, the score never drops under its level's floor, 1000 *
                    // (gamelevel - 1). Example: level 3 with score 2030 at difficulty 1 gives 2030
                    // - 47 = 1983, which is under 2000, so the score is set to 2000. A score
                    // already at the floor is left alone with no UI update.
                    if(score > 1000 * (gamelevel - 1)) {
                        //不低于当前等级的下限
                        if(score - temp >= 1000 * (gamelevel - 1))
                            score -= temp;
                        else
                            score = 1000 * (gamelevel - 1);
                        // The fill bar shows progress within the current thousand; in the example
                        // above, 2000 % 1000 gives an empty bar.
                        uicontrol.changeScore(score);
                        uicontrol.changeFillAmount((float)(score % 1000) / 1000.0f);
                    }
                } else {
                    //分数超过10000时不低于10000
                    if(score - temp > 10000)
                        score -= temp;
                    else
                        score = 10000;
                    // Above 10000 the level and fill bar are not touched, only the number; 10000
                    // acts as a hard floor. For example, 10030 - 47 would land under it, so the
                    // score becomes 10000.
                    uicontrol.changeScore(score);
                }
            }
        }

        //拍照
        private void takephoto() {
            // Invoked by name from score_plus after a short delay, so renaming this method breaks
            // that Invoke silently.
            uicontrol.addPhoto();
        }

        //增加得分
        public void score_plus() {
            // Points per hit are 59, 47 or 42 for difficulty 0, 1 or 2.
            int temp;
            if(difficulty == 0) {
                temp = 59;
            } else if(difficulty == 1) {
                temp = 47;
            } else
                temp = 42;
            // The score is updated and shown before the level check, so the UI always sees the new
            // total first.
            score += temp;
            uicontrol.changeScore(score);
            // Level-up is checked only below 10000. Since each gain is under 1000, at most one
            // level boundary can be crossed per call. Example at difficulty 1: 980 + 47 = 1027,
            // which is at least 1000 * 1, so gamelevel goes from 1 to 2.
            if(score < 10000) {
                // On a level-up, the fill bar is cleared instead of being set to the remainder, so
                // the 27 points past 1000 in the example are not shown until the next hit.
                if(score >= 1000 * gamelevel) {
                    //升级
                    gamelevel++;
                    if(gamelevel <= 10) {
                        //只涨到10
                        uicontrol.ClearFillAmount();
                        uicontrol.call_level_point();
                    }
                } else {
                    //更新经验条
                    uicontrol.changeFillAmount((float)(score % 1000) / 1000.0f);
                }
            } else {
                //经验条填满
                uicontrol.changeFillAmount(1.0f);
            }
            // Fires only when the score lands exactly on a multiple of 2000, not when it passes
            // one. With steps of 47, for example, 1974 + 47 = 2021 skips it.
            if(score % 2000 == 0) {
                //播放第5条语音
                speak.Enqueue(5);
            }

            // Photos tie to levels 2, 5 and 8 through photo_flag slots 0, 1 and 2.
            if(gamelevel == 2 || gamelevel == 5 || gamelevel == 8) {
                //如果是2，5，8级
                int temp2;
                if(gamelevel == 2) {
                    temp2 = 0;
                } else if(gamelevel == 5) {
                    temp2 = 1;
                } else
                    temp2 = 2;
                // Triggers once the score is more than halfway through the current thousand. For
                // example, at level 5 a score of 4512 gives 512 > 500, so flag 1 is set and
                // takephoto runs 0.4 s later. The flag blocks any repeat for that level.
                if(score % 1000 > 500 && !photo_flag[temp2]) {
                    photo_flag[temp2] = true;
                    //到达50%拍照  分数超过当前等级的1/2时执行拍照
                    Invoke("takephoto", 0.4f);
                }
            }
        }


        //球的出现方式
        //根据已进行的时间确定出球模式、停留时间和间隔时间
        private void checkmode() {
            // Recomputed every frame from start_time. The chain of else-ifs compares this value
            // against running sums of segment lengths, so each added term is the length in seconds
            // of the mode that follows it.
            last_time = Time.time - start_time;
            // Beginner schedule: the segments add up to 592 s, and after that mode 24 stays in
            // effect. Modes 23 to 26 appear only here.
            if(difficulty == 0) {
                if(last_time < 60.0f)
                    mode = 1;
                else if(last_time < (60.0f + 30.0f))
                    mode = 23;
                else if(last_time < (60.0f + 30.0f + 36.0f))
                    mode = 24;
                else if(last_time < (60.0f + 30.0f + 36.0f + 20.0f))
                    mode = 4;
                else if(last_time < (60.0f + 30.0f + 36.0f + 20.0f + 32.0f))
                    mode = 5;
                else if(last_time < (60.0f + 30.0f + 36.0f + 20.0f + 32.0f + 30.0f))
                    mode = 6;
                else if(last_time < (60.0f + 30.0f + 36.0f + 20.0f + 32.0f + 30.0f + 56.0f))
                    mode = 8;
                else if(last_time < (60.0f + 30.0f + 36.0f + 20.0f + 32.0f + 30.0f + 56.0f + 56.0f))
                    mode = 25;
                else if(last_time < (60.0f + 30.0f + 36.0f + 20.0f + 32.0f + 30.0f + 56.0f + 56.0f + 32.0f))
                    mode = 8;
                else if(last_time < (60.0f + 30.0f + 36.0f + 20.0f + 32.0f + 30.0f + 56.0f + 56.0f + 32.0f + 40.0f))
                    mode = 26;
                else if(last_time < (60.0f + 30.0f + 36.0f + 20.0f + 32.0f + 30.0f + 56.0f + 56.0f + 32.0f + 40.0f + 56.0f))
                    mode = 8;
                else if(last_time < (60.0f + 30.0f + 36.0f + 20.0f + 32.0f + 30.0f + 56.0f + 56.0f + 32.0f + 40.0f + 56.0f + 30.0f))
                    mode = 19;
                else if(last_time < (60.0f + 30.0f + 36.0f + 20.0f + 32.0f + 30.0f + 56.0f + 56.0f + 32.0f + 40.0f + 56.0f + 30.0f + 84.0f))
                    mode = 22;
                else if(last_time < (60.0f + 30.0f + 36.0f + 20.0f + 32.0f + 30.0f + 56.0f + 56.0f + 32.0f + 40.0f + 56.0f + 30.0f + 84.0f + 30.0f))
                    mode = 15;
                else
                    mode = 24;
                //每个模式的停留时间
                stay_time = 6.0f;
                // Defaults of 6 s stay and, below, 4 s interval are set first, and the listed
                // modes override them. Because of this, unlisted modes in this table never inherit
                // old values.
                if(mode == 5 || mode == 8) {
                    stay_time = 5.0f;
                } else if(mode == 24 || mode == 25 || mode == 19) {
                    stay_time = 4.0f;
                } else if(mode == 22) {
                    stay_time = 3.5f;
                } else if(mode == 15) {
                    // Mode 15 uses the second pair of values for part of each pattern; see the
                    // interval switch in Update and the stay switch in createball.
                    stay_time = 4.0f;
                    stay_time2 = 3.5f;
                }

                appear_time = 4.0f;
                if(mode == 1 || mode == 4 || mode == 6 || mode == 23 || mode == 26) {
                    appear_time = 5.0f;
                } else if(mode == 22 || mode == 19) {
                    appear_time = 3.0f;
                } else if(mode == 15) {
                    appear_time = 3.0f;
                    appear_time2 = 3.0f;
                }


            } else if(difficulty == 1) {
                // Middle schedule, the one gamestart selects. The segments add up to 576 s, after
                // which mode 18 holds. Example: at 80 s, 72 ≤ 80 < 108 gives mode 3, with stay 4/2
                // s and interval 4/2 s.
                if(last_time < 48.0f)
                    mode = 1;
                else if(last_time < (48.0f + 24.0f))
                    mode = 2;
                else if(last_time < (48.0f + 24.0f + 36.0f))
                    mode = 3;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f))
                    mode = 4;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f))
                    mode = 5;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f))
                    mode = 6;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f + 8.0f))
                    mode = 7;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f + 8.0f + 42.0f))
                    mode = 8;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f + 8.0f + 42.0f + 32.0f))
                    mode = 9;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f + 8.0f + 42.0f + 32.0f + 24.0f))
                    mode = 10;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f + 8.0f + 42.0f + 32.0f + 24.0f + 32.0f))
                    mode = 11;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f + 8.0f + 42.0f + 32.0f + 24.0f + 32.0f + 42.0f))
                    mode = 12;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f + 8.0f + 42.0f + 32.0f + 24.0f + 32.0f + 42.0f + 30.0f))
                    mode = 13;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f + 8.0f + 42.0f + 32.0f + 24.0f + 32.0f + 42.0f + 30.0f + 84.0f))
                    mode = 14;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f + 8.0f + 42.0f + 32.0f + 24.0f + 32.0f + 42.0f + 30.0f + 84.0f + 30.0f))
                    mode = 15;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f + 8.0f + 42.0f + 32.0f + 24.0f + 32.0f + 42.0f + 30.0f + 84.0f + 30.0f + 40.0f))
                    mode = 16;
                else if(last_time < (48.0f + 24.0f + 36.0f + 16.0f + 24.0f + 24.0f + 8.0f + 42.0f + 32.0f + 24.0f + 32.0f + 42.0f + 30.0f + 84.0f + 30.0f + 40.0f + 40.0f))
                    mode = 17;
                else
                    mode = 18;
                // This table and the interval table below have no default, but between them every
                // mode 1 to 18 is listed, so each mode gets its own values.
                if(mode == 1 || mode == 2 || mode == 4 || mode == 6 || mode == 11)
                    stay_time = 5.0f;
                else if(mode == 5 || mode == 8 || mode == 10 || mode == 12 || mode == 13)
                    stay_time = 4.0f;
                else if(mode == 7 || mode == 9 || mode == 16 || mode == 17 || mode == 18)
                    stay_time = 3.0f;
                else if(mode == 14)
                    stay_time = 3.5f;
                else if(mode == 3) {
                    // In mode 3, createhand gives the four hand targets the shorter stay_time2,
                    // while the two balls keep stay_time.
                    stay_time = 4.0f;
                    stay_time2 = 2.0f;
                } else if(mode == 15) {
                    stay_time = 4.0f;
                    stay_time2 = 2.5f;
                }
                // The interval tables mirror the stay tables, except that mode 14 waits 3 s
                // between spawns while staying 3.5 s, so consecutive targets overlap.
                if(mode == 1 || mode == 2 || mode == 4 || mode == 6 || mode == 11)
                    appear_time = 4.0f;
                else if(mode == 5 || mode == 8 || mode == 10 || mode == 12 || mode == 13 || mode == 14)
                    appear_time = 3.0f;
                else if(mode == 7 || mode == 9 || mode == 16 || mode == 17 || mode == 18)
                    appear_time = 2.0f;
                else if(mode == 3) {
                    appear_time = 4.0f;
                    appear_time2 = 2.0f;
                } else if(mode == 15) {
                    appear_time = 3.0f;
                    appear_time2 = 2.0f;
                }

            } else if(difficulty == 2) {
                // Advanced schedule in half-second steps. The segments add up to 560.5 s, after
                // which mode 21 holds. Example: at 140 s, 137.5 ≤ 140 < 145.5 gives mode 7, with 2
                // s stay and 1.5 s interval.
                if(last_time < 38.5f)
                    mode = 1;
                else if(last_time < (38.5f + 21.0f))
                    mode = 2;
                else if(last_time < (38.5f + 21.0f + 27.5f))
                    mode = 3;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f))
                    mode = 4;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f))
                    mode = 5;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f))
                    mode = 6;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f))
                    mode = 7;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f))
                    mode = 8;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f))
                    mode = 9;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f + 15.5f))
                    mode = 10;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f + 15.5f + 26.5f))
                    mode = 11;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f + 15.5f + 26.5f + 30.0f))
                    mode = 12;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f + 15.5f + 26.5f + 30.0f + 59.0f))
                    mode = 13;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f + 15.5f + 26.5f + 30.0f + 59.0f + 57.0f))
                    mode = 14;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f + 15.5f + 26.5f + 30.0f + 59.0f + 57.0f + 29.0f))
                    mode = 15;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f + 15.5f + 26.5f + 30.0f + 59.0f + 57.0f + 29.0f + 31.5f))
                    mode = 16;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f + 15.5f + 26.5f + 30.0f + 59.0f + 57.0f + 29.0f + 31.5f + 30.0f))
                    mode = 17;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f + 15.5f + 26.5f + 30.0f + 59.0f + 57.0f + 29.0f + 31.5f + 30.0f + 9.0f))
                    mode = 18;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f + 15.5f + 26.5f + 30.0f + 59.0f + 57.0f + 29.0f + 31.5f + 30.0f + 9.0f + 22.5f))
                    mode = 19;
                else if(last_time < (38.5f + 21.0f + 27.5f + 13.5f + 17.5f + 19.5f + 8f + 27.5f + 28.5f + 15.5f + 26.5f + 30.0f + 59.0f + 57.0f + 29.0f + 31.5f + 30.0f + 9.0f + 22.5f + 49.0f))
                    mode = 20;
                else
                    mode = 21;
                // Every mode 1 to 21 appears in exactly one branch of this stay table and of the
                // interval table below, so no mode keeps stale values.
                if(mode == 1 || mode == 2 || mode == 4 || mode == 6 || mode == 11)
                    stay_time = 4.5f;
                else if(mode == 13 || mode == 19)
                    stay_time = 4.0f;
                else if(mode == 5 || mode == 8 || mode == 10 || mode == 12)
                    stay_time = 3.0f;
                else if(mode == 14 || mode == 16 || mode == 17 || mode == 18 || mode == 20 || mode == 21)
                    stay_time = 2.5f;
                else if(mode == 7 || mode == 9)
                    stay_time = 2.0f;
                else if(mode == 3) {
                    stay_time = 4.0f;
                    stay_time2 = 2.0f;
                } else if(mode == 15) {
                    stay_time = 4.0f;
                    stay_time2 = 2.5f;
                }
                if(mode == 1 || mode == 2 || mode == 4 || mode == 6 || mode == 11)
                    appear_time = 3.5f;
                else if(mode == 13 || mode == 19)
                    appear_time = 3.0f;
                else if(mode == 5 || mode == 8 || mode == 10 || mode == 12 || mode == 14 || mode == 20 || mode == 21)
                    appear_time = 2.0f;
                else if(mode == 7 || mode == 9 || mode == 16 || mode == 17 || mode == 18)
                    appear_time = 1.5f;
                else if(mode == 3) {
                    appear_time = 3.0f;
                    appear_time2 = 1.5f;
                } else if(mode == 15) {
                    appear_time = 3.0f;
                    appear_time2 = 2.0f;
                }
            }
        }
        /// <summary>
        /// Fills choosenpos with one full pattern for the current mode, in spawn order.
        /// Random.Range with int bounds excludes its upper bound, so Range(0, 2) returns 0 or 1.
        /// Modes with no branch here, such as 0, enqueue nothing.
        /// </summary>
        private void tochoose() {
            //决定本轮出现球的位置  确定出现的位置，并加入加入队列choosenpos
            if(mode == 1) {//第1种
                // Range(0, 5) gives 0 to 4: values 0 and 1 (40%) pick a pair from group 0, and
                // values 2 to 4 (60%) pick a pair from group 2.
                int rand = Random.Range(0, 5);
                if(rand < 2) {
                    rand = Random.Range(0, 2);
                    if(rand == 0) {
                        choosenpos.Enqueue(0);
                        choosenpos.Enqueue(1);
                    } else {
                        choosenpos.Enqueue(2);
                        choosenpos.Enqueue(3);
                    }
                } else {
                    rand = Random.Range(0, 2);
                    if(rand == 0) {
                        choosenpos.Enqueue(20);
                        choosenpos.Enqueue(21);
                    } else {
                        choosenpos.Enqueue(22);
                        choosenpos.Enqueue(23);
                    }
                }
            } else if(mode == 2) {
                // An even choice between a hand pair (100/101 or 102/103) and a ball pair from
                // group 2.
                int rand = Random.Range(0, 2);
                if(rand > 0) {
                    rand = Random.Range(0, 2);
                    if(rand == 0) {
                        choosenpos.Enqueue(100);
                        choosenpos.Enqueue(101);
                    } else {
                        choosenpos.Enqueue(102);
                        choosenpos.Enqueue(103);
                    }
                } else {
                    rand = Random.Range(0, 2);
                    if(rand == 0) {
                        choosenpos.Enqueue(20);
                        choosenpos.Enqueue(21);
                    } else {
                        choosenpos.Enqueue(22);
                        choosenpos.Enqueue(23);
                    }
                }
            } else if(mode == 3) {
                // Six spawns of the form ball, hand, hand, ball, hand, hand. Update uses the
                // shorter appear_time2 before each of the four hands and before the next pattern.
                int rand = Random.Range(0, 2);
                if(rand > 0) {
                    choosenpos.Enqueue(30);
                    choosenpos.Enqueue(101);
                    choosenpos.Enqueue(102);
                    choosenpos.Enqueue(31);
                    choosenpos.Enqueue(100);
                    choosenpos.Enqueue(103);
                } else {
                    choosenpos.Enqueue(32);
                    choosenpos.Enqueue(101);
                    choosenpos.Enqueue(102);
                    choosenpos.Enqueue(33);
                    choosenpos.Enqueue(100);
                    choosenpos.Enqueue(103);
                }
            } else if(mode == 4) {
                // Both halves of group 7 are always queued; only the order of the two halves is
                // random.
                int rand = Random.Range(0, 2);
                if(rand > 0) {
                    choosenpos.Enqueue(70);
                    choosenpos.Enqueue(71);
                    choosenpos.Enqueue(72);
                    choosenpos.Enqueue(73);
                } else {
                    choosenpos.Enqueue(72);
                    choosenpos.Enqueue(73);
                    choosenpos.Enqueue(70);
                    choosenpos.Enqueue(71);
                }
            } else if(mode == 5) {
                // Fixed order: all four points of group 2, then all four of group 0, with no
                // randomness.
                choosenpos.Enqueue(20);
                choosenpos.Enqueue(21);
                choosenpos.Enqueue(22);
                choosenpos.Enqueue(23);
                choosenpos.Enqueue(0);
                choosenpos.Enqueue(1);
                choosenpos.Enqueue(2);
                choosenpos.Enqueue(3);
            } else if(mode == 6) {
                choosenpos.Enqueue(90);
                choosenpos.Enqueue(91);
                choosenpos.Enqueue(92);
                choosenpos.Enqueue(93);
                choosenpos.Enqueue(80);
                choosenpos.Enqueue(81);
            } else if(mode == 7) {
                choosenpos.Enqueue(100);
                choosenpos.Enqueue(103);
                choosenpos.Enqueue(102);
                choosenpos.Enqueue(101);
            } else if(mode == 8) {
                // Spawns points 0, r, 2 and m_r in turn, each taken at random from group 0 or
                // group 2 (code 20 + point). r and m_r are 1 and 3 in a random order, so all four
                // points appear exactly once per pattern.
                int rand = Random.Range(0, 2);
                if(rand > 0)
                    choosenpos.Enqueue(0);
                else
                    choosenpos.Enqueue(20);
                int r, m_r;
                rand = Random.Range(0, 2);
                if(rand > 0) {
                    r = 1;
                    m_r = 3;
                } else {
                    r = 3;
                    m_r = 1;
                }
                rand = Random.Range(0, 2);
                if(rand > 0)
                    choosenpos.Enqueue(r);
                else
                    choosenpos.Enqueue(20 + r);
                rand = Random.Range(0, 2);
                if(rand > 0)
                    choosenpos.Enqueue(2);
                else
                    choosenpos.Enqueue(22);
                rand = Random.Range(0, 2);
                if(rand > 0)
                    choosenpos.Enqueue(m_r);
                else
                    choosenpos.Enqueue(20 + m_r);
            } else if(mode == 9) {
                // Two pairs: a group 1 target at point 0 or 2 followed by one at 1 or 3, then the
                // same shape drawn from the hand codes.
                int rand = Random.Range(0, 2);
                if(rand > 0) {
                    choosenpos.Enqueue(10);
                    int rand_2 = Random.Range(0, 2);
                    if(rand_2 > 0)
                        choosenpos.Enqueue(11);
                    else
                        choosenpos.Enqueue(13);
                } else {
                    choosenpos.Enqueue(12);
                    int rand_2 = Random.Range(0, 2);
                    if(rand_2 > 0)
                        choosenpos.Enqueue(11);
                    else
                        choosenpos.Enqueue(13);
                }
                rand = Random.Range(0, 2);
                if(rand > 0) {
                    choosenpos.Enqueue(100);
                    int rand_2 = Random.Range(0, 2);
                    if(rand_2 > 0)
                        choosenpos.Enqueue(101);
                    else
                        choosenpos.Enqueue(103);
                } else {
                    choosenpos.Enqueue(102);
                    int rand_2 = Random.Range(0, 2);
                    if(rand_2 > 0)
                        choosenpos.Enqueue(101);
                    else
                        choosenpos.Enqueue(103);
                }
            } else if(mode == 10 || mode == 12) {
                // Same pair choice as the 40/60 split in mode 1, but with even odds between group
                // 0 and group 2.
                int rand = Random.Range(0, 2);
                if(rand > 0) {
                    int rand_2 = Random.Range(0, 2);
                    if(rand_2 > 0) {
                        choosenpos.Enqueue(0);
                        choosenpos.Enqueue(1);
                    } else {
                        choosenpos.Enqueue(2);
                        choosenpos.Enqueue(3);
                    }
                } else {
                    int rand_2 = Random.Range(0, 2);
                    if(rand_2 > 0) {
                        choosenpos.Enqueue(20);
                        choosenpos.Enqueue(21);
                    } else {
                        choosenpos.Enqueue(22);
                        choosenpos.Enqueue(23);
                    }
                }
            } else if(mode == 11) {
                int rand = Random.Range(0, 2);
                if(rand > 0) {
                    choosenpos.Enqueue(70);
                    choosenpos.Enqueue(71);
                } else {
                    choosenpos.Enqueue(72);
                    choosenpos.Enqueue(73);
                }
                rand = Random.Range(0, 2);
                if(rand > 0) {
                    choosenpos.Enqueue(100);
                    choosenpos.Enqueue(101);
                } else {
                    choosenpos.Enqueue(102);
                    choosenpos.Enqueue(103);
                }
            } else if(mode == 13) {
                // Range(0, 10) splits into bands: 0 to 2 (30%) a group 7 pair, 3 to 4 (20%) the
                // group 8 pair, 5 to 7 (30%) a group 9 pair, and 8 to 9 (20%) all four hands.
                int rand = Random.Range(0, 10);
                if(rand < 3) {
                    rand = Random.Range(0, 2);
                    if(rand > 0) {
                        choosenpos.Enqueue(70);
                        choosenpos.Enqueue(71);
                    } else {
                        choosenpos.Enqueue(72);
                        choosenpos.Enqueue(73);
                    }
                } else if(rand < 5) {
                    choosenpos.Enqueue(80);
                    choosenpos.Enqueue(81);
                } else if(rand < 8) {
                    rand = Random.Range(0, 2);
                    if(rand > 0) {
                        choosenpos.Enqueue(90);
                        choosenpos.Enqueue(91);
                    } else {
                        choosenpos.Enqueue(92);
                        choosenpos.Enqueue(93);
                    }
                } else {
                    choosenpos.Enqueue(100);
                    choosenpos.Enqueue(103);
                    choosenpos.Enqueue(102);
                    choosenpos.Enqueue(101);
                }
            } else if(mode == 14) {
                // A fixed twelve-spawn pattern: groups 4 and 5, then all four hands.
                choosenpos.Enqueue(40);
                choosenpos.Enqueue(41);
                choosenpos.Enqueue(42);
                choosenpos.Enqueue(43);
                choosenpos.Enqueue(50);
                choosenpos.Enqueue(51);
                choosenpos.Enqueue(52);
                choosenpos.Enqueue(53);
                choosenpos.Enqueue(100);
                choosenpos.Enqueue(101);
                choosenpos.Enqueue(102);
                choosenpos.Enqueue(103);
            } else if(mode == 15) {
                // Six fixed ball spawns that mix groups 7 and 2. Group 2 codes get stay_time2 in
                // createball, and Update switches the interval to appear_time2 at the same queue
                // counts as in mode 3.
                choosenpos.Enqueue(70);
                choosenpos.Enqueue(23);
                choosenpos.Enqueue(20);
                choosenpos.Enqueue(73);
                choosenpos.Enqueue(20);
                choosenpos.Enqueue(23);
            } else if(mode == 16) {
                // Each group always starts from point 0 and then runs clockwise or
                // counter-clockwise through points 1 to 3 at random, judging by the two orders
                // used.
                int rand = Random.Range(0, 2);
                if(rand > 0) {
                    choosenpos.Enqueue(30);
                    choosenpos.Enqueue(31);
                    choosenpos.Enqueue(32);
                    choosenpos.Enqueue(33);
                } else {
                    choosenpos.Enqueue(30);
                    choosenpos.Enqueue(33);
                    choosenpos.Enqueue(32);
                    choosenpos.Enqueue(31);
                }
                rand = Random.Range(0, 2);
                if(rand > 0) {
                    choosenpos.Enqueue(40);
                    choosenpos.Enqueue(41);
                    choosenpos.Enqueue(42);
                    choosenpos.Enqueue(43);
                } else {
                    choosenpos.Enqueue(40);
                    choosenpos.Enqueue(43);
                    choosenpos.Enqueue(42);
                    choosenpos.Enqueue(41);
                }
            } else if(mode == 17) {
                // The second order interleaves groups 1 and 5 instead of running each group
                // through in turn.
                int rand = Random.Range(0, 2);
                if(rand > 0) {
                    choosenpos.Enqueue(10);
                    choosenpos.Enqueue(13);
                    choosenpos.Enqueue(12);
                    choosenpos.Enqueue(11);
                    choosenpos.Enqueue(50);
                    choosenpos.Enqueue(53);
                    choosenpos.Enqueue(52);
                    choosenpos.Enqueue(51);
                } else {
                    choosenpos.Enqueue(10);
                    choosenpos.Enqueue(53);
                    choosenpos.Enqueue(52);
                    choosenpos.Enqueue(11);
                    choosenpos.Enqueue(12);
                    choosenpos.Enqueue(51);
                    choosenpos.Enqueue(50);
                    choosenpos.Enqueue(13);
                }
            } else if(mode == 18) {
                choosenpos.Enqueue(100);
                choosenpos.Enqueue(101);
                choosenpos.Enqueue(60);
                choosenpos.Enqueue(61);
                choosenpos.Enqueue(102);
                choosenpos.Enqueue(103);
            } else if(mode == 19) {
                choosenpos.Enqueue(70);
                choosenpos.Enqueue(71);
                choosenpos.Enqueue(72);
                choosenpos.Enqueue(73);
                choosenpos.Enqueue(80);
                choosenpos.Enqueue(81);
                choosenpos.Enqueue(90);
                choosenpos.Enqueue(91);
            } else if(mode == 20) {
                // A fixed 24-spawn pattern across groups 4, 3, 0, 5 and 6. At one spawn per
                // interval it is the longest pattern before a refill.
                choosenpos.Enqueue(42);
                choosenpos.Enqueue(41);
                choosenpos.Enqueue(40);
                choosenpos.Enqueue(43);
                choosenpos.Enqueue(30);
                choosenpos.Enqueue(31);
                choosenpos.Enqueue(32);
                choosenpos.Enqueue(33);
                choosenpos.Enqueue(40);
                choosenpos.Enqueue(3);
                choosenpos.Enqueue(2);
                choosenpos.Enqueue(41);

                choosenpos.Enqueue(42);
                choosenpos.Enqueue(1);
                choosenpos.Enqueue(0);
                choosenpos.Enqueue(43);
                choosenpos.Enqueue(52);
                choosenpos.Enqueue(51);
                choosenpos.Enqueue(50);
                choosenpos.Enqueue(53);
                choosenpos.Enqueue(62);
                choosenpos.Enqueue(63);
                choosenpos.Enqueue(60);
                choosenpos.Enqueue(61);
            } else if(mode == 21) {
                // Draws two different slots from 0 to 4 by retrying until pos2 differs from pos1.
                // The loop ends with probability 1 because four of the five values are accepted on
                // each try.
                int pos1 = Random.Range(0, 5);
                int pos2;
                while(true) {
                    pos2 = Random.Range(0, 5);
                    if(pos2 != pos1)
                        break;
                }
                int temp1, temp2;
                // Maps the slot index to a group multiplier: 0, 3, 4, 5 or 10. Slot 4 gives 10, so
                // its codes come out as hands.
                if(pos1 == 0)
                    temp1 = 0;
                else if(pos1 == 1)
                    temp1 = 3;
                else if(pos1 == 2)
                    temp1 = 4;
                else if(pos1 == 3)
                    temp1 = 5;
                else
                    temp1 = 10;
                if(pos2 == 0)
                    temp2 = 0;
                else if(pos2 == 1)
                    temp2 = 3;
                else if(pos2 == 2)
                    temp2 = 4;
                else if(pos2 == 3)
                    temp2 = 5;
                else
                    temp2 = 10;
                // Interleaves the two chosen groups. For example, pos1 = 1 and pos2 = 4 give temp1
                // = 3 and temp2 = 10, which enqueue 30, 102, 101, 33, 32, 31, 100, 103.
                choosenpos.Enqueue(temp1 * 10);
                choosenpos.Enqueue(temp2 * 10 + 2);
                choosenpos.Enqueue(temp2 * 10 + 1);
                choosenpos.Enqueue(temp1 * 10 + 3);
                choosenpos.Enqueue(temp1 * 10 + 2);
                choosenpos.Enqueue(temp1 * 10 + 1);
                choosenpos.Enqueue(temp2 * 10);
                choosenpos.Enqueue(temp2 * 10 + 3);
            } else if(mode == 22) {
                // Same construction as mode 8, but choosing between groups 4 and 5 for each of
                // points 0, r, 2 and m_r.
                int rand = Random.Range(0, 2);
                if(rand > 0)
                    choosenpos.Enqueue(40);
                else
                    choosenpos.Enqueue(50);
                int r, m_r;
                rand = Random.Range(0, 2);
                if(rand > 0) {
                    r = 1;
                    m_r = 3;
                } else {
                    r = 3;
                    m_r = 1;
                }
                rand = Random.Range(0, 2);
                if(rand > 0)
                    choosenpos.Enqueue(40 + r);
                else
                    choosenpos.Enqueue(50 + r);
                rand = Random.Range(0, 2);
                if(rand > 0)
                    choosenpos.Enqueue(42);
                else
                    choosenpos.Enqueue(52);
                rand = Random.Range(0, 2);
                if(rand > 0)
                    choosenpos.Enqueue(40 + m_r);
                else
                    choosenpos.Enqueue(50 + m_r);
            } else if(mode == 23) {
                // Modes 23 to 26 each choose one pair from a single group: 2, 3, 1 or 7.
                int rand = Random.Range(0, 2);
                if(rand == 0) {
                    choosenpos.Enqueue(20);
                    choosenpos.Enqueue(21);
                } else {
                    choosenpos.Enqueue(22);
                    choosenpos.Enqueue(23);
                }
            } else if(mode == 24) {
                int rand = Random.Range(0, 2);
                if(rand == 0) {
                    choosenpos.Enqueue(30);
                    choosenpos.Enqueue(31);
                } else {
                    choosenpos.Enqueue(32);
                    choosenpos.Enqueue(33);
                }
            } else if(mode == 25) {
                int rand = Random.Range(0, 2);
                if(rand == 0) {
                    choosenpos.Enqueue(10);
                    choosenpos.Enqueue(11);
                } else {
                    choosenpos.Enqueue(12);
                    choosenpos.Enqueue(13);
                }
            } else if(mode == 26) {
                int rand = Random.Range(0, 2);
                if(rand == 0) {
                    choosenpos.Enqueue(70);
                    choosenpos.Enqueue(71);
                } else {
                    choosenpos.Enqueue(72);
                    choosenpos.Enqueue(73);
                }
            }
        }
        /// <summary>
        /// Builds one hand target under this object's parent. The position scales the configured x
        /// by 7.13 / 9.5 and y by 4.76 / 7, then adds 20 to y. index must be a valid slot of
        /// ball_config.hand_pos, which choose_create guarantees only within 0 to 9.
        /// </summary>
        private void createhand(int index) {
            //创建表示刺激的球
            GameObject temp = Object.Instantiate(hand_p) as GameObject;
            // Parenting to this object's parent before setting localPosition makes the position
            // relative to the same parent that ball groups use.
            temp.transform.parent = transform.parent;
            temp.transform.localPosition = new Vector3((float)ball_config.hand_pos[index].x / 9.5f * 7.13f,
                (float)ball_config.hand_pos[index].y / 7.0f * 4.76f + 20.0f, 0.0f);
            // Only mode 3 shortens hand lifetimes. In mode 15 no codes decode to hands, and other
            // modes use the normal stay_time.
            if(mode == 3)
                temp.GetComponent<handcontrol>().time_stay = stay_time2;
            else
                temp.GetComponent<handcontrol>().time_stay = stay_time;
            temp.GetComponent<handcontrol>().control = gameObject;
            // restart runs after time_stay and control are assigned, so it sees this session's
            // values.
            temp.GetComponent<handcontrol>().restart();
        }
        /// <summary>
        /// Builds one ball of a group. index and point address
        /// ball_config.ball_pos[bmode][index][point], and the ball is added to the group's balls
        /// list before restart.
        /// </summary>
        private void createball(int bmode, int index, int point, GameObject group, int rot) {
            GameObject temp = Object.Instantiate(ball_p) as GameObject;
            // Same parent as hands and groups; the position uses different x and y factors from
            // the hand layout (5.5 / 9.5 and 4.5 / 7.0) with the same 20 offset.
            temp.transform.parent = transform.parent;
            //第一个是位置
            temp.transform.localPosition = new Vector3((float)ball_config.ball_pos[bmode][index][point].x / 9.5f * 5.5f,
                (float)ball_config.ball_pos[bmode][index][point].y / 7.0f * 4.5f + 20.0f, -4.0f + 0.5f * point);
            // Every ball in a group shares the rotation that choose_create worked out from the
            // path's endpoints.
            temp.transform.localEulerAngles = new Vector3(0, 0, rot);
            temp.GetComponent<ballcontrol>().mode = bmode;
            temp.GetComponent<ballcontrol>().index = index;
            temp.GetComponent<ballcontrol>().point = point;
            temp.GetComponent<ballcontrol>().group = group;
            temp.GetComponent<ballcontrol>().control = gameObject;
            // The group's balls list fills in point order, matching capability, which was set to
            // the path length before this loop.
            group.GetComponent<ballgroup>().balls.Add(temp);
            // bmode here is the ball's group. Only group 2 balls in mode 15 get the shorter stay;
            // the mode 15 balls from group 7 keep stay_time.
            if(mode == 15 && bmode == 2)
                temp.GetComponent<ballcontrol>().time_stay = stay_time2;
            else
                temp.GetComponent<ballcontrol>().time_stay = stay_time;
            // Called last so the ball starts with all of mode, index, point, group, control and
            // time_stay already set.
            temp.GetComponent<ballcontrol>().restart();
        }
        /// <summary>
        /// Spawns exactly one queued code per call, refilling the queue first if it is empty. If
        /// tochoose adds nothing for the current mode, Dequeue throws on the empty queue.
        /// </summary>
        private void choose_create() {
            if(choosenpos.Count == 0) {
                //选择出现的球的位置
                tochoose();
            }
            int temppos = choosenpos.Dequeue();
            // Example: code 73 gives bmode 7 and point 3, a group of balls; code 102 gives bmode
            // 10 and point 2, which becomes hand slot 2.
            int bmode = temppos / 10;
            int point = temppos % 10;
            if(bmode > 9)//模式大于9 就是用刺激的球
                createhand(point);
            else {
                //创建的是打球
                //创建一组小球的父物体，用于控制这组小球
                GameObject bg = Object.Instantiate(ballgroup_p) as GameObject;
                bg.transform.parent = transform.parent;
                bg.GetComponent<ballgroup>().now = 0;
                bg.GetComponent<ballgroup>().capability = ball_config.ball_pos[bmode][point].Count;

                int turn;
                // The orientation comes from the first and last points of the path, so each path
                // list must have at least one entry.
                float x1 = ball_config.ball_pos[bmode][point][0].x;
                float y1 = ball_config.ball_pos[bmode][point][0].y;
                float x2 = ball_config.ball_pos[bmode][point][ball_config.ball_pos[bmode][point].Count - 1].x;
                float y2 = ball_config.ball_pos[bmode][point][ball_config.ball_pos[bmode][point].Count - 1].y;
                // Horizontal paths get ±90 depending on direction; for example, first x = -3 and
                // last x = 3 on the same y give 90. Otherwise, starting higher gives 0 and
                // starting lower gives 180, with fixed angles for group 4.
                if(y1 == y2) {
                    if(x1 > x2)
                        turn = -90;
                    else
                        turn = 90;
                } else if(y1 > y2) {
                    if(bmode == 4) {
                        if(point == 0)
                            turn = -20;
                        else
                            turn = 37;
                    } else
                        turn = 0;
                } else {
                    if(bmode == 4) {
                        if(point == 2)
                            turn = -138;
                        else
                            turn = 138;
                    } else
                        turn = 180;
                }
                // One ball per path point, created in order, so point also sets the depth z = -4 +
                // 0.5 * point (point 0 at -4, point 3 at -2.5).
                for(int i = 0; i < ball_config.ball_pos[bmode][point].Count; i++) {
                    //被选择的位置  创建小球
                    createball(bmode, point, i, bg, turn);
                }
            }
        }

        /// <summary>
        /// Plays the pre-game audio and hides both cameras; the game itself begins only through
        /// Call_Game.
        /// </summary>
        public void StartHelp() {
            this.soundcontrol.PlayBeforeGameAudio();
            mycamera.SetActive(false); effectcamera.SetActive(false);
        }
        /// <summary>
        /// Order here: playback2, then gamestart resets the state and schedules the start, then
        /// effectcamera is turned on.
        /// </summary>
        public void Call_Game() {
            this.soundcontrol.playback2();
            gamestart(); effectcamera.SetActive(true);
        }
        /// <summary>
        /// Runs 0.5 s after gamestart through Invoke. It restarts the clock so that elapsed time
        /// counts from the first spawn, sets the mode, and spawns immediately instead of waiting a
        /// full interval.
        /// </summary>
        private void start_point() {
            start_flag = true;
            start_time = Time.time;
            piece_start = Time.time;
            checkmode();
            choose_create();
        }
        /// <summary>
        /// Invoked 20 s after gamestart; it only queues clip 0, and update_speak plays it once the
        /// audio source is free.
        /// </summary>
        private void start_voice() {
            speak.Enqueue(0);
        }
        /// <summary>
        /// Switches the UI to the left adjustment state and re-enables the main camera that
        /// StartHelp turned off.
        /// </summary>
        public void call_adjust() {
            //调整画面
            uicontrol.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
            mycamera.SetActive(true);
        }
        /// <summary>
        /// Undoes the pause set in Update. Restoring timeScale lets Time.time advance again, so
        /// schedules resume where they stopped.
        /// </summary>
        public void After_Pause() {
            Time.timeScale = 1.0f;
            start_flag = true;
        }
        /// <summary>
        /// Clearing the flag stops every per-frame step in Update: spawning, mode changes, minute
        /// checks and voice playback. Objects already spawned are left as they are.
        /// </summary>
        public void call_result() {
            //停止游戏流程
            start_flag = false;
        }
        /// <summary>
        /// Resets all session state except mode and the timing values, which checkmode recomputes
        /// on its first call. Invoke refers to start_point and start_voice by name, so those
        /// methods must keep these names.
        /// </summary>
        private void gamestart() {
            difficulty = 1;
            score = 0;
            gamelevel = 1;
            min = 1;
            hit_count = 0;
            hit_wrong = false;
            // Clearing the photo flags lets levels 2, 5 and 8 take their photos again in a new
            // game.
            for(int i = 0; i < 3; i++)
                photo_flag[i] = false;
            start_time = Time.time;
            piece_start = Time.time;
            // Clearing the queue stops leftovers from an earlier session from spawning before the
            // first new pattern.
            choosenpos.Clear();
            uicontrol.timingStart();
            uicontrol.call_level_point();
            Invoke("start_point", 0.5f);
            Invoke("start_voice", 20.0f);
        }

        void Start() {
        }


        /// <summary>
        /// Each frame while running, the order is mode, minute check, voice, spawn timing, then the
        /// pause poll. A pause therefore takes effect after this frame's spawn decision.
        /// </summary>
        void Update() {
            if(start_flag) {
                checkmode();//先确定发球或是刺激的模式
                everyminute();//小游戏计时器
                update_speak();//播放语音
                float appeartime = appear_time;
                // In modes 3 and 15, the count left after the last dequeue picks the interval. In
                // mode 3, counts 4, 3, 1 and 0 precede the three hand targets that follow another
                // spawn and the next pattern, so those gaps use appear_time2, while counts 5 and 2
                // precede a hand after a ball and the second ball, so those gaps use appear_time.
                if(mode == 3 || mode == 15) {
                    if(choosenpos.Count == 4 || choosenpos.Count == 3 || choosenpos.Count == 1 || choosenpos.Count == 0)
                        appeartime = appear_time2;
                }
                if(piece_start < appeartime && choosenpos.Count == 0) {
                    choose_create();
                }
                // When the gap since the last spawn exceeds the interval, one more code is spawned
                // and the timer restarts from now. At difficulty 1, mode 1, this means one spawn
                // roughly every 4 s.
                if(Time.time - piece_start > appeartime) {//小间隔
                    choose_create();
                    piece_start = Time.time;
                }

                // When the UI reports a pause request, time is frozen and the loop stops;
                // After_Pause is the counterpart that undoes both changes.
                if(uicontrol.callPause()) {
                    Debug.Log("===========================================");
                    Time.timeScale = 0.0f;
                    //对话框显示时暂停游戏过程
                    start_flag = false;

                }
            }
        }
    }
}
