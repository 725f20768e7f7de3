/*
 * Runs one timed session of a ball game on a 6×6 grid of cells numbered 0–35, where row = cell / 6
 * and column = cell % 6, rows 0–2 form the upper half and rows 3–5 the lower half. Once start_flag
 * is set, FixedUpdate drives everything. Whenever the queue of planned cells is empty, checkmode
 * picks a spawn pattern and timings from the elapsed time. createball then plans that pattern into
 * next_ball and all_ball and spawns one step of it through createblue and createred. Score and
 * level changes are pushed to uicontrol, and voice clips are queued in speak and played one at a
 * time. gamestart must run first, and start_point sets start_flag half a second after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static TortaLinCamera;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ICSharpCode.SharpZipLib.Zip;
using SimpleSQL;
using System;
using CYVATO;
using Refactoring;
namespace BellaTec
{
    public class mycontrol : MonoBehaviour
    {
        public GameObject pool_blue;
        public GameObject pool_red;
        public GameObject blue_ball;
        public GameObject red_ball;
        public GameObject other;
        public GameObject mycamera;
        public GameObject effectcamera;
        public soundControl soundcontrol;
        /// <summary>
        /// Clip indices waiting to be played; update_speak plays them in order, starting one only
        /// when the in-game audio source is idle.
        /// </summary>
        public Queue<int> speak = new Queue<int>();
        public Refactoring.uiControl uicontrol;
        /// <summary>
        /// Gates the whole FixedUpdate loop; start_point and After_Pause set it, while the pause
        /// check and call_result clear it.
        /// </summary>
        public bool start_flag;
        public float hit_blue;
        /// <summary>
        /// Static, so every instance shares it; FixedUpdate refreshes it from hit_blue on each
        /// fixed step, even while the game is stopped.
        /// </summary>
        public static float hitBall;
        /// <summary>
        /// Static count of createball calls, not of balls: a mode 2 call spawns two balls and some
        /// mode 4 or 5 calls spawn three or six. gamestart resets neither this nor hitBall.
        /// </summary>
        public static float totalBall;
        public int hit_red;
        /// <summary>
        /// Running score; score_minus never lets it fall below the floor of the level already
        /// reached.
        /// </summary>
        int score;
        /// <summary>
        /// Starts at 1; level n spans scores from 1000*(n-1) up to 1000*n.
        /// </summary>
        int gamelevel;
        /// <summary>
        /// Selects the point values and the timing table; gamestart sets it to 1.
        /// </summary>
        int difficulty;
        /// <summary>
        /// Seconds since start_time, recomputed only when checkmode picks a new pattern.
        /// </summary>
        float last_time;
        float start_time;
        /// <summary>
        /// Time of the last createball call; the next spawn waits create_time seconds from here.
        /// </summary>
        float piece_start;
        /// <summary>
        /// Passed to each new ball as its stay_time.
        /// </summary>
        float keep_time;
        float create_time;
        /// <summary>
        /// Current spawn pattern, 1 to 5; it is -1 until checkmode first runs.
        /// </summary>
        int mode;
        /// <summary>
        /// Cells planned but not yet spawned. checkmode switches mode only when this is empty, so a
        /// pattern always finishes before the next one begins.
        /// </summary>
        Queue<int> next_ball = new Queue<int>();
        /// <summary>
        /// Every cell planned by createball; the generation loops retry until their cells are
        /// absent from this list.
        /// </summary>
        public List<int> all_ball = new List<int>();
        /// <summary>
        /// One counter per grid cell; gamestart appends 36 zeros.
        /// </summary>
        public List<int> touch_ball = new List<int>();
        /// <summary>
        /// Step counters for the multi-call patterns of modes 4 and 5: set to 1 after the first
        /// batch, then incremented on each later call.
        /// </summary>
        int m4_c;
        int m5_c;
        /// <summary>
        /// The next whole minute that everyminute waits for; starts at 1.
        /// </summary>
        int min;
        /// <summary>
        /// Dequeues only while nothing is playing, so queued clips never cut each other off; at
        /// most one clip starts per fixed step.
        /// </summary>
        void update_speak()
        {
            if (speak.Count != 0 && !soundcontrol.AtGameAudioSource.isPlaying)
            {
                soundcontrol.playAtGameSound(speak.Dequeue());
            }
        }
        /// <summary>
        /// The penalty is 60 at difficulty 1 and 54 otherwise.
        /// </summary>
        public void score_minus()
        {
            int minus;
            if (difficulty == 1)
                minus = 60;
            else
                minus = 54;
            // Below 10000 the level bar is in use, so the fill amount is refreshed as well; from
            // 10000 up only the number changes.
            if (score < 10000)
            {
                // Example: at gamelevel 3 with score 2030, a penalty of 60 gives 1970, which is
                // below the floor of 2000, so the score is set to 2000. When the score already
                // sits on the floor nothing happens and the UI is not refreshed.
                if(score>1000*(gamelevel-1))
                {
                    if (score - minus >= 1000 * (gamelevel - 1))
                        score -= minus;
                    else
                        score = 1000 * (gamelevel - 1);
                    uicontrol.changeScore(score);
                    // The fill is the position inside the current thousand: 2000 gives 0 and 2450
                    // gives 0.45.
                    uicontrol.changeFillAmount((score % 1000) / 1000.0f);
                }
            }
            else
            {
                // From 10000 up the floor is 10000, whatever the level.
                if (score - minus > 10000)
                    score -= minus;
                else
                    score = 10000;
                uicontrol.changeScore(score);
            }
        }
        /// <summary>
        /// Adds 44, 30 or 27 points for difficulty 0, 1 or any other value, then either raises the
        /// level or updates the progress bar.
        /// </summary>
        public void score_plus()
        {
            int points;
            if (difficulty == 0)
                points = 44;
            else if (difficulty == 1)
                points = 30;
            else
                points = 27;
            score += points;
            uicontrol.changeScore(score);
            if (score < 10000)
            {
                // Crossing the next thousand raises the level by one. Since each call adds fewer
                // than 1000 points, one step per call is enough. Example: at difficulty 1, 990 +
                // 30 = 1020 ≥ 1000, so gamelevel goes from 1 to 2.
                if (score >= 1000 * gamelevel)
                {
                    gamelevel++;
                    // A photo is added only on reaching levels 2, 3 and 8.
                    if (gamelevel == 2 || gamelevel == 3 || gamelevel == 8)
                        uicontrol.addPhoto();
                    if (gamelevel <= 10)
                    {
                        uicontrol.ClearFillAmount();
                        uicontrol.call_level_point();
                    }
                }
                else
                {
                    uicontrol.changeFillAmount((score % 1000) / 1000.0f);
                }
            }
            else
            {
                // At 10000 and above the bar stays full.
                uicontrol.changeFillAmount(1);
            }
            // Voice 5 is queued only when the new score lands exactly on a multiple of 2000.
            if (score % 2000 == 0)
                speak.Enqueue(5);
        }
        /// <summary>
        /// Spawns the blue prefab as a sibling of this object, at the cell's position from
        /// Game_configure.ball_pos. It hands the ball its cell, its display time, the pattern mode,
        /// this controller and the blue effect pool; color 0 marks it as blue.
        /// </summary>
        void createblue(int pos, int mode)
        {
            GameObject blue;
            blue = (GameObject)Instantiate(blue_ball);
            blue.transform.parent = this.gameObject.transform.parent;
            blue.transform.localPosition = Game_configure.ball_pos[pos];
            blue.GetComponent<Ball_control>().pos = pos;
            // keep_time is read at spawn time, so a later checkmode change does not alter balls
            // already on screen.
            blue.GetComponent<Ball_control>().stay_time = keep_time;
            blue.GetComponent<Ball_control>().mode = mode;
            blue.GetComponent<Ball_control>().control = this.gameObject;
            blue.GetComponent<Ball_control>().color = 0;
            blue.GetComponent<Ball_control>().pool_eff = pool_blue;
        }
        /// <summary>
        /// Works like createblue but uses the red prefab, color 1, the red effect pool and always
        /// mode 0.
        /// </summary>
        void createred(int pos)
        {
            GameObject red;
            red = (GameObject)Instantiate(red_ball);
            red.transform.parent = this.gameObject.transform.parent;
            red.transform.localPosition = Game_configure.ball_pos[pos];
            red.GetComponent<Ball_control>().pos = pos;
            red.GetComponent<Ball_control>().stay_time = keep_time;
            red.GetComponent<Ball_control>().mode = 0;
            red.GetComponent<Ball_control>().control = this.gameObject;
            red.GetComponent<Ball_control>().color = 1;
            red.GetComponent<Ball_control>().pool_eff = pool_red;
        }
        /// <summary>
        /// Returns true when at least one left, right, up or down neighbour of cell is not in
        /// all_ball. Up and down are limited to rows rowmin..rowmax so the neighbour stays in the
        /// same half. Example: cell 14 (row 2, column 2) with bounds 0..2 checks 13, 15 and 8, but
        /// not 20.
        /// </summary>
        private bool has_free_neighbour(int cell, int rowmin, int rowmax)
        {
            int row = cell / 6;
            if (cell % 6 > 0 && !all_ball.Contains(cell - 1))
                return true;
            if (cell % 6 < 5 && !all_ball.Contains(cell + 1))
                return true;
            if (row > rowmin && !all_ball.Contains(cell - 6))
                return true;
            if (row < rowmax && !all_ball.Contains(cell + 6))
                return true;
            return false;
        }
        /// <summary>
        /// Each call performs one step of the current mode's pattern. When next_ball is empty it
        /// first plans the whole pattern, reserves its cells in all_ball and spawns the first step;
        /// later calls only dequeue. Upper cells come from rows 0–2 and lower cells from rows 3–5:
        /// rows 1 and 4 are picked half the time, rows 0 and 5 a fifth of the time and rows 2 and 3
        /// three tenths.
        /// </summary>
        void createball()
        {
            totalBall++;
            int pos;
            int rand;
            if (mode == 1)
            {
                // Mode 1 plans two blue cells, one in each half, in the same column or in the
                // mirrored column 5 - c, and spawns one per call. Example: upper row 1, lower row
                // 4 and column 2, mirrored, give cells 8 and 27.
                if (next_ball.Count == 0 || next_ball == null)
                {
                    int pos1;
                    int pos2;
                    while (true)
                    {
                        rand = UnityEngine.Random.Range(0, 10);
                        int rand_r;
                        if(rand < 2)
                        {
                            rand_r = 0;
                        }
                        else if(rand < 7)
                        {
                            rand_r = 1;
                        }
                        else
                        {
                            rand_r = 2;
                        }
                        rand = UnityEngine.Random.Range(0, 10);
                        int rand_r_down;
                        if (rand < 2)
                        {
                            rand_r_down = 5;
                        }
                        else if (rand < 7)
                        {
                            rand_r_down = 4;
                        }
                        else
                        {
                            rand_r_down = 3;
                        }
                        int rand_c = UnityEngine.Random.Range(0, 6);
                        rand = UnityEngine.Random.Range(0, 2);
                        if (rand == 0)
                        {
                            pos1 = rand_r * 6 + rand_c;
                            pos2 = rand_r_down * 6 + rand_c;
                        }
                        else
                        {
                            pos1 = rand_r * 6 + rand_c;
                            pos2 = rand_r_down * 6 + 5 - rand_c;
                        }
                        // Retries until neither cell is already reserved.
                        if (!all_ball.Contains(pos1) && !all_ball.Contains(pos2))
                            break;
                    }
                    next_ball.Enqueue(pos1);
                    next_ball.Enqueue(pos2);
                    all_ball.Add(pos1);
                    all_ball.Add(pos2);
                    createblue(next_ball.Dequeue(), 0);
                }
                else
                {
                    createblue(next_ball.Dequeue(), 0);
                }
            }
            else if (mode == 2)
            {
                // Mode 2 plans an edge cell (column 0 or 5) and its inward neighbour (column 1 or
                // 4) in an upper row, then a second such pair in a lower row. Each call spawns a
                // blue ball on an edge cell and a red one beside it, so two calls use up all four
                // cells.
                if (next_ball.Count == 0 || next_ball == null)
                {
                    int hpos1;
                    int hpos2;
                    int rpos1;
                    int rpos2;
                    while (true)
                    {
                        rand = UnityEngine.Random.Range(0, 10);
                        int rand_r;
                        if (rand < 2)
                        {
                            rand_r = 0;
                        }
                        else if (rand < 7)
                        {
                            rand_r = 1;
                        }
                        else
                        {
                            rand_r = 2;
                        }
                        rand = UnityEngine.Random.Range(0, 2);
                        if(rand == 0)
                        {
                            hpos1 = rand_r * 6;
                            rpos1 = rand_r * 6 + 1;
                        }
                        else
                        {
                            hpos1 = rand_r * 6 + 5;
                            rpos1 = rand_r * 6 + 4;
                        }
                        if (!all_ball.Contains(hpos1) && !all_ball.Contains(rpos1))
                            break;
                    }
                    next_ball.Enqueue(hpos1);
                    all_ball.Add(hpos1);
                    next_ball.Enqueue(rpos1);
                    all_ball.Add(rpos1);
                    while (true)
                    {
                        rand = UnityEngine.Random.Range(0, 10);
                        int rand_r;
                        if (rand < 2)
                        {
                            rand_r = 5;
                        }
                        else if (rand < 7)
                        {
                            rand_r = 4;
                        }
                        else
                        {
                            rand_r = 3;
                        }
                        rand = UnityEngine.Random.Range(0, 2);
                        if (rand == 0)
                        {
                            hpos2 = rand_r * 6;
                            rpos2 = rand_r * 6 + 1;
                        }
                        else
                        {
                            hpos2 = rand_r * 6 + 5;
                            rpos2 = rand_r * 6 + 4;
                        }
                        if (!all_ball.Contains(hpos2) && !all_ball.Contains(rpos2))
                            break;
                    }
                    next_ball.Enqueue(hpos2);
                    all_ball.Add(hpos2);
                    next_ball.Enqueue(rpos2);
                    all_ball.Add(rpos2);
                    // The queue alternates edge and inner cells, so dequeuing blue before red
                    // keeps the blue ball on the edge.
                    createblue(next_ball.Dequeue(), 0);
                    createred(next_ball.Dequeue());
                }
                else
                {
                    createblue(next_ball.Dequeue(), 0);
                    createred(next_ball.Dequeue());
                }
            }
            else if (mode == 3)
            {
                // Mode 3 plans, in each half, a random cell plus one of its four neighbours inside
                // the same half. Each call then spawns blue on the first cell and red on its
                // neighbour.
                if (next_ball.Count == 0 || next_ball == null)
                {
                    int hpos1;
                    int hpos2;
                    int hpos1_n;
                    int hpos2_n;
                    int rand_r1;
                    int rand_r2;
                    while(true)
                    {
                        rand = UnityEngine.Random.Range(0, 10);
                        if (rand < 2)
                        {
                            rand_r1 = 0;
                        }
                        else if (rand < 7)
                        {
                            rand_r1 = 1;
                        }
                        else
                        {
                            rand_r1 = 2;
                        }
                        rand = UnityEngine.Random.Range(0, 6);
                        hpos1 = rand_r1 * 6 + rand;
                        if (!all_ball.Contains(hpos1) )
                        {
                            bool isok_1 = true;
                            // The cell must have a free neighbour in rows 0–2 so the neighbour
                            // loop below can end. Cell 5 also needs cell 4 free, because that loop
                            // refuses 11 as its neighbour and leaves 4 as the only choice.
                            if ((hpos1 == 5 && all_ball.Contains(4)) || !has_free_neighbour(hpos1, 0, 2))
                            {
                                isok_1 = false;
                            }
                            if (isok_1)
                                break;
                        }
                    }
                    next_ball.Enqueue(hpos1);
                    all_ball.Add(hpos1);
                    while (true)
                    {
                        rand = UnityEngine.Random.Range(0, 4);
                        // -1 marks a direction that leaves the grid or half; the break test
                        // rejects it, so the loop draws another direction.
                        hpos1_n = -1;
                        if (rand == 0)
                        {
                            if (hpos1 % 6 > 0)
                                hpos1_n = hpos1 - 1;
                        }
                        else if (rand == 1)
                        {
                            if (hpos1 % 6 < 5)
                                hpos1_n = hpos1 + 1;
                        }
                        else if (rand == 2)
                        {
                            if (rand_r1 > 0)
                                hpos1_n = hpos1 - 6;
                        }
                        else
                        {
                            if (rand_r1 < 2)
                                hpos1_n = hpos1 + 6;
                        }
                        bool isok = true;
                        if (hpos1 == 5 && hpos1_n == 11)
                        {
                            isok = false;
                        }
                        if (!all_ball.Contains(hpos1_n) && hpos1_n >= 0 && isok)
                            break;
                    }
                    next_ball.Enqueue(hpos1_n);
                    all_ball.Add(hpos1_n);
                    while (true)
                    {
                        rand = UnityEngine.Random.Range(0, 10);
                        if (rand < 2)
                        {
                            rand_r2 = 5;
                        }
                        else if (rand < 7)
                        {
                            rand_r2 = 4;
                        }
                        else
                        {
                            rand_r2 = 3;
                        }
                        rand = UnityEngine.Random.Range(0, 6);
                        hpos2 = rand_r2 * 6 + rand;
                        if (!all_ball.Contains(hpos2))
                        {
                            bool isok2 = true;
                            // The same rule mirrored for the lower half: cell 35 needs 34 free,
                            // since 29 is refused below.
                            if (( hpos2 == 35 && all_ball.Contains(34)) || !has_free_neighbour(hpos2, 3, 5))
                            {
                                isok2 = false;
                            }
                            if (isok2)
                                break;
                        }
                    }
                    next_ball.Enqueue(hpos2);
                    all_ball.Add(hpos2);
                    while (true)
                    {
                        rand = UnityEngine.Random.Range(0, 4);
                        hpos2_n = -1;
                        if (rand == 0)
                        {
                            if (hpos2 % 6 > 0)
                                hpos2_n = hpos2 - 1;
                        }
                        else if (rand == 1)
                        {
                            if (hpos2 % 6 < 5)
                                hpos2_n = hpos2 + 1;
                        }
                        else if (rand == 2)
                        {
                            if (rand_r2 > 3)
                                hpos2_n = hpos2 - 6;
                        }
                        else
                        {
                            if (rand_r2 < 5)
                                hpos2_n = hpos2 + 6;
                        }
                        bool isok = true;
                        if (hpos2 == 35 && hpos2_n == 29)
                        {
                            isok = false;
                        }
                        if (!all_ball.Contains(hpos2_n) && hpos2_n >= 0 && isok)
                            break;
                    }
                    next_ball.Enqueue(hpos2_n);
                    all_ball.Add(hpos2_n);
                    createblue(next_ball.Dequeue(), 0);
                    createred(next_ball.Dequeue());
                }
                else
                {
                    createblue(next_ball.Dequeue(), 0);
                    createred(next_ball.Dequeue());
                }
            }
            else if (mode == 4)
            {
                // Mode 4 plans a vertical line, using column w in rows 0–2 and column x in rows
                // 3–5, plus a mirrored pair in rows 1 and 4: eight cells in total.
                if (next_ball.Count == 0 || next_ball == null)
                {
                    int k;
                    int w;
                    int x;
                    List<int> col = new List<int>();
                    // col collects each distinct column already used by reserved cells.
                    for (k = 0; k < all_ball.Count; k++)
                    {
                        if (!col.Contains(all_ball[k] % 6))
                            col.Add(all_ball[k] % 6);
                    }
                    while (true)
                    {
                        rand = UnityEngine.Random.Range(0, 6);
                        w = rand;
                        // With more than two used columns the line stays straight (x = w) and only
                        // w must be free. Otherwise it bends to the mirror column and both columns
                        // must be free. Example: w = 1 gives x = 4 and cells 1, 7, 13, 22, 28, 34.
                        if (col.Count > 2)
                        {
                            x = w;
                            if (!col.Contains(w))
                                break;
                        }
                        else
                        {
                            x = 5 - w;
                            if (!col.Contains(w) && !col.Contains(x))
                                break;
                        }
                    }
                    for (k = 0; k < 6; k++)
                    {
                        if (k < 3)
                        {
                            next_ball.Enqueue(6 * k + w);
                            all_ball.Add(6 * k + w);
                        }
                        else
                        {
                            next_ball.Enqueue(6 * k + x);
                            all_ball.Add(6 * k + x);
                        }
                    }
                    // The extra pair is column rand in row 1 (6 + rand) and column 5 - rand in row
                    // 4 (29 - rand); both must be unreserved.
                    while (true)
                    {
                        rand = UnityEngine.Random.Range(0, 6);
                        if (!all_ball.Contains(6 + rand) && !all_ball.Contains(24 + 5 - rand))
                            break;
                    }
                    next_ball.Enqueue(6 + rand);
                    next_ball.Enqueue(24 + 5 - rand);
                    all_ball.Add(6 + rand);
                    all_ball.Add(24 + 5 - rand);
                    // The first step spawns the three upper line cells with ball mode 2, and the
                    // next call (m4_c 1) spawns the three lower ones. The two calls after that
                    // (m4_c 2 and 3) spawn one extra ball each in mode 0, which empties the queue
                    // so the following call plans again.
                    for (k = 0; k < 3; k++)
                    {
                        createblue(next_ball.Dequeue(), 2);
                    }
                    this.m4_c = 1;
                }
                else if (this.m4_c == 1)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        createblue(next_ball.Dequeue(), 2);
                    }
                    this.m4_c++;
                }
                else if (this.m4_c == 2 || this.m4_c == 3)
                {
                    createblue(next_ball.Dequeue(), 0);
                    this.m4_c++;
                }
            }
            else if (mode == 5)
            {
                // Mode 5 fills one whole upper row and one whole lower row, neither holding a
                // reserved cell, plus a mirrored pair in other rows: 14 cells in total.
                if (next_ball.Count == 0 || next_ball == null)
                {
                    int rowup;
                    int rowdown;
                    int k;
                    while (true)
                    {
                        rand = UnityEngine.Random.Range(0, 10);
                        if (rand < 2)
                        {
                            rowup = 0;
                        }
                        else if (rand < 7)
                        {
                            rowup = 1;
                        }
                        else
                        {
                            rowup = 2;
                        }
                        rand = UnityEngine.Random.Range(0, 10);
                        if (rand < 2)
                        {
                            rowdown = 5;
                        }
                        else if (rand < 7)
                        {
                            rowdown = 4;
                        }
                        else
                        {
                            rowdown = 3;
                        }
                        // The scan reaches all_ball.Count only when no reserved cell lies in rowup
                        // or rowdown; any match restarts the row draw.
                        for (k = 0; k < all_ball.Count; k++)
                        {
                            if (all_ball[k] / 6 == rowdown || all_ball[k] / 6 == rowup)
                                break;
                        }
                        if (k == all_ball.Count)
                            break;
                    }
                    for (k = 0; k < 6; k++)
                    {
                        next_ball.Enqueue(6 * rowup + k);
                        all_ball.Add(6 * rowup + k);
                    }
                    for (k = 0; k < 6; k++)
                    {
                        next_ball.Enqueue(6 * rowdown + k);
                        all_ball.Add(6 * rowdown + k);
                    }
                    int pos1;
                    // pos1 and pos2 are row numbers here: an upper row other than rowup and a
                    // lower row other than rowdown.
                    while (true)
                    {
                        pos1 = UnityEngine.Random.Range(0, 3);
                        if (pos1 != rowup)
                            break;
                    }
                    int pos2;
                    while (true)
                    {
                        pos2 = UnityEngine.Random.Range(3, 6);
                        if (pos2 != rowdown)
                            break;
                    }
                    rand = UnityEngine.Random.Range(0, 6);
                    // The columns are mirrored: column rand above and column 5 - rand below.
                    next_ball.Enqueue(pos1 * 6 + rand);
                    next_ball.Enqueue(pos2 * 6 + 5 - rand);
                    all_ball.Add(pos1 * 6 + rand);
                    all_ball.Add(pos2 * 6 + 5 - rand);
                    // Six mode 1 blue balls for the upper row are spawned now and six for the
                    // lower row on the next call (m5_c 1). After that, the two extra cells are
                    // spawned one per call in mode 0.
                    for (k = 0; k < 6; k++)
                    {
                        createblue(next_ball.Dequeue(), 1);
                    }
                    this.m5_c = 1;
                }
                else if (this.m5_c == 1)
                {
                    for (int k = 0; k < 6; k++)
                    {
                        createblue(next_ball.Dequeue(), 1);
                    }
                    this.m5_c++;
                }
                else if (this.m5_c == 2 || this.m5_c == 3)
                {
                    createblue(next_ball.Dequeue(), 0);
                    this.m5_c++;
                }
            }
        }
        /// <summary>
        /// Runs every fixed step but acts only when next_ball is empty, that is, between patterns.
        /// It measures the seconds since start_time and looks them up in the time table for the
        /// current difficulty. From that it sets mode, create_time (seconds between createball
        /// calls) and keep_time (how long each ball is given). Each difficulty branch first sets
        /// its default timings, which slots without their own timings keep.
        /// </summary>
        void checkmode()
        {
            if (next_ball.Count == 0 || next_ball == null)
            {
                int rand;
                last_time = Time.time - start_time;
                // Example for difficulty 0: at 50 s the slot below 55 gives mode 4 with the
                // defaults of 4 s and 6 s, and at 100 s it gives mode 1 with 2.5 s and 5 s.
                if(difficulty == 0)
                {
                    create_time = 4f;
                    keep_time = 6f;
                    if (last_time < 45)
                    {
                        mode = 1;
                        create_time = 3f;
                    }
                    else if (last_time < 55)
                    {
                        mode = 4;
                    }
                    else if (last_time < 110)
                    {
                        mode = 1;
                        create_time = 2.5f;
                        keep_time = 5f;
                    }
                    else if (last_time < 120)
                    {
                        mode = 1;
                        create_time = 3f;
                        keep_time = 6f;
                    }
                    else if (last_time < 140)
                    {
                        mode = 5;
                    }
                    else if (last_time < 210)
                    {
                        mode = 1;
                        create_time = 3f;
                        keep_time = 6f;
                    }
                    else if (last_time < 220)
                    {
                        mode = 4;
                    }
                    else if (last_time < 230)
                    {
                        mode = 5;
                    }
                    else if (last_time < 260)
                    {
                        mode = 1;
                        create_time = 2.5f;
                        keep_time = 5f;
                    }
                    else if (last_time < 280)
                    {
                        mode = 5;
                    }
                    else if (last_time < 310)
                    {
                        mode = 1;
                        create_time = 2.5f;
                        keep_time = 5f;
                    }
                    else if (last_time < 360)
                    {
                        // Between 310 and 360 s each new pattern is mode 4 or mode 1 with equal
                        // chance.
                        rand = UnityEngine.Random.Range(0, 2);
                        if (rand == 0)
                            mode = 4;
                        else
                            mode = 1;
                        create_time = 2.5f;
                        keep_time = 5f;
                    }
                    else if (last_time < 390)
                    {
                        mode = 1;
                        create_time = 3f;
                        keep_time = 6f;
                    }
                    else if (last_time < 408)
                    {
                        mode = 1;
                        create_time = 2.5f;
                        keep_time = 5f;
                    }
                    else if (last_time < 418)
                    {
                        mode = 5;
                    }
                    else if (last_time < 436)
                    {
                        mode = 1;
                        create_time = 2.5f;
                        keep_time = 5f;
                    }
                    else if (last_time < 446)
                    {
                        mode = 4;
                    }
                    else if (last_time < 560)
                    {
                        mode = 1;
                        create_time = 2.5f;
                        keep_time = 5f;
                    }
                    else
                    {
                        mode = 1;
                        create_time = 3f;
                        keep_time = 6f;
                    }
                }
                else if (difficulty == 2)
                {
                    // Difficulty 2 defaults to 1.5 s and 3 s and drops to 1 s and 2 s in some mode
                    // 1 slots; it also brings in modes 2 and 3.
                    create_time = 1.5f;
                    keep_time = 3f;
                    if (last_time < 45)
                    {
                        mode = 1;
                    }
                    else if (last_time < 55)
                    {
                        mode = 4;
                    }
                    else if (last_time < 110)
                    {
                        mode = 1;
                        create_time = 1f;
                        keep_time = 2f;
                    }
                    else if (last_time < 120)
                    {
                        mode = 1;
                    }
                    else if (last_time < 140)
                    {
                        mode = 5;
                    }
                    else if (last_time < 165)
                    {
                        mode = 1;
                    }
                    else if (last_time < 210)
                    {
                        mode = 1;
                        create_time = 1f;
                        keep_time = 2f;
                    }
                    else if (last_time < 220)
                    {
                        mode = 4;
                    }
                    else if (last_time < 230)
                    {
                        mode = 5;
                    }
                    else if (last_time < 260)
                    {
                        mode = 2;
                    }
                    else if (last_time < 280)
                    {
                        mode = 5;
                    }
                    else if (last_time < 310)
                    {
                        mode = 2;
                    }
                    else if (last_time < 360)
                    {
                        rand = UnityEngine.Random.Range(0, 2);
                        if (rand == 0)
                            mode = 4;
                        else
                            mode = 2;
                    }
                    else if (last_time < 390)
                    {
                        mode = 1;
                    }
                    else if (last_time < 408)
                    {
                        mode = 3;
                    }
                    else if (last_time < 418)
                    {
                        mode = 5;
                    }
                    else if (last_time < 436)
                    {
                        mode = 3;
                    }
                    else if (last_time < 446)
                    {
                        mode = 4;
                    }
                    else if (last_time < 480)
                    {
                        mode = 1;
                        create_time = 1f;
                        keep_time = 2f;
                    }
                    else if (last_time < 492)
                    {
                        mode = 3;
                    }
                    else if (last_time < 502)
                    {
                        mode = 4;
                    }
                    else if (last_time < 514)
                    {
                        mode = 3;
                    }
                    else if (last_time < 524)
                    {
                        mode = 5;
                    }
                    else if (last_time < 536)
                    {
                        mode = 3;
                    }
                    else if (last_time < 546)
                    {
                        mode = 4;
                    }
                    else
                    {
                        mode = 1;
                        create_time = 1.5f;
                        keep_time = 3f;
                    }
                }
                else if (difficulty == 1)
                {
                    // Difficulty 1, the value gamestart sets, follows the same slots as difficulty
                    // 2 with slower timings: 2 s and 4 s by default, and 1.2 s and 2.4 s in the
                    // faster mode 1 slots.
                    create_time = 2f;
                    keep_time = 4f;
                    if (last_time < 45)
                    {
                        mode = 1;
                    }
                    else if (last_time < 55)
                    {
                        mode = 4;
                    }
                    else if (last_time < 110)
                    {
                        mode = 1;
                        create_time = 1.2f;
                        keep_time = 2.4f;
                    }
                    else if (last_time < 120)
                    {
                        mode = 1;
                    }
                    else if (last_time < 140)
                    {
                        mode = 5;
                    }
                    else if (last_time < 165)
                    {
                        mode = 1;
                    }
                    else if (last_time < 210)
                    {
                        mode = 1;
                        create_time = 1.2f;
                        keep_time = 2.4f;
                    }
                    else if (last_time < 220)
                    {
                        mode = 4;
                    }
                    else if (last_time < 230)
                    {
                        mode = 5;
                    }
                    else if (last_time < 260)
                    {
                        mode = 2;
                    }
                    else if (last_time < 280)
                    {
                        mode = 5;
                    }
                    else if (last_time < 310)
                    {
                        mode = 2;
                    }
                    else if (last_time < 360)
                    {
                        rand = UnityEngine.Random.Range(0, 2);
                        if (rand == 0)
                            mode = 4;
                        else
                            mode = 2;
                    }
                    else if (last_time < 390)
                    {
                        mode = 1;
                    }
                    else if (last_time < 408)
                    {
                        mode = 3;
                    }
                    else if (last_time < 418)
                    {
                        mode = 5;
                    }
                    else if (last_time < 436)
                    {
                        mode = 3;
                    }
                    else if (last_time < 446)
                    {
                        mode = 4;
                    }
                    else if (last_time < 480)
                    {
                        mode = 1;
                        create_time = 1.2f;
                        keep_time = 2.4f;
                    }
                    else if (last_time < 492)
                    {
                        mode = 3;
                    }
                    else if (last_time < 502)
                    {
                        mode = 4;
                    }
                    else if (last_time < 514)
                    {
                        mode = 3;
                    }
                    else if (last_time < 524)
                    {
                        mode = 5;
                    }
                    else if (last_time < 536)
                    {
                        mode = 3;
                    }
                    else if (last_time < 546)
                    {
                        mode = 4;
                    }
                    else
                    {
                        // Beyond 546 s the timings switch to 1.5 s and 3 s, faster than this
                        // difficulty's defaults.
                        mode = 1;
                        create_time = 1.5f;
                        keep_time = 3f;
                    }
                }
            }
            
        }
        
        /// <summary>
        /// Plays the pre-game audio and turns both cameras off.
        /// </summary>
        public void StartHelp()
        {
            soundcontrol.PlayBeforeGameAudio();
            mycamera.SetActive(false);
            effectcamera.SetActive(false);
        }
        /// <summary>
        /// Starts a session: it switches the audio, runs gamestart, then enables the effect camera.
        /// </summary>
        public void Call_Game()
        {
            soundcontrol.playback2();
            gamestart();
            effectcamera.SetActive(true);
        }
        public void call_adjust()
        {
            uicontrol.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
        }


        /// <summary>
        /// Invoked 0.5 s after gamestart. start_time and piece_start are taken here, so elapsed
        /// time and the delay before the first createball count from this moment.
        /// </summary>
        void start_point()
        {
            start_flag = true;
            start_time = Time.time;
            piece_start = Time.time;
        }
        /// <summary>
        /// Invoked 20 s after gamestart; queues voice 0.
        /// </summary>
        void start_voice()
        {
            speak.Enqueue(0);
        }
        /// <summary>
        /// Each time the elapsed seconds pass min*60, min advances once; voice 6 is queued as 5
        /// minutes pass and voice 7 as 8 minutes pass. Example: at 301 s min is 5, so clip 6 is
        /// queued and min becomes 6.
        /// </summary>
        void everyminute()
        {
            float current = Time.time - start_time;
            if (current > min*60)
            {
                if (min == 5)
                    speak.Enqueue(6);
                else if (min == 8)
                    speak.Enqueue(7);
                min += 1;
            }
        }
        /// <summary>
        /// Resets the scoring and timing state for a new session. start_flag stays false until
        /// start_point runs, so FixedUpdate does nothing for the first half second.
        /// </summary>
        public void gamestart()
        {
            score = 0;
            gamelevel = 1;
            difficulty = 1;
            Game_configure.addsa();
            // createball has no branch for -1; checkmode sets a real mode on its first call while
            // next_ball is empty.
            mode = -1;
            min = 1;
            hit_red = 0;
            hit_blue = 0;
            for (int i = 0; i < 36; i++)
            {
                touch_ball.Add(0);
            }
            other.SetActive(true);
            uicontrol.timingStart();
            uicontrol.call_level_point();
            Invoke("start_point", 0.5f);
            Invoke("start_voice", 20f);
        }
        /// <summary>
        /// Undoes the pause set in FixedUpdate. Unity runs no fixed steps at time scale 0, so this
        /// must be called from outside to resume.
        /// </summary>
        public void After_Pause()
        {
            Time.timeScale = 1;
            start_flag = true;
        }
        /// <summary>
        /// Stops the game loop and hides other.
        /// </summary>
        public void call_result()
        {
            start_flag = false;
            other.SetActive(false);
        }
        // Use this for initialization
        void Start()
        {
            start_flag = false;
        }

        /// <summary>
        /// The order within each step is: checkmode first so that createball uses the current mode
        /// and timings, then the minute voice cues, then the audio queue, then a spawn once
        /// create_time seconds have passed since the last one.
        /// </summary>
        void FixedUpdate()
        {
            hitBall = hit_blue * 2;
            if (start_flag)
            {
                checkmode();
                everyminute();
                update_speak();
                if (Time.time - piece_start > create_time)
                {
                    createball();
                    // Reset after each spawn, so spawns happen once per create_time interval
                    // rather than on every step once the interval has passed.
                    piece_start = Time.time;
                }
                // When uicontrol reports a pause, time is frozen and the loop is stopped;
                // After_Pause restores both.
                if (uicontrol.callPause())
                {
                    Time.timeScale = 0;
                    start_flag = false;
                }

            }

        }
        

    }
}
