/*
 * Runs a timed ball-spawning round. Once started, each frame it picks a spawn pattern from elapsed
 * time and difficulty, and whenever appear_time seconds pass it fires that pattern, creating blue
 * target balls and red wrong balls from prefabs. A pattern pushes start-position indices into the
 * path and redpath queues, spawns its first ball at once and schedules the rest with Invoke. Each
 * createblue or createred call dequeues one index, so every pattern enqueues exactly as many
 * entries of each colour as it spawns. Balls report back through score_plus and score_minus, which
 * keep score, level and the UI fill bar in step, while voice-line ids queued in speak are played
 * one clip at a time. gamestart must run first; start_point, invoked half a second later, sets
 * start_flag and the clocks that Update reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CYVATO;

namespace CyviTia{
/// <summary>
/// Ties spawning, scoring, voice prompts and camera switching to one component; balls receive this
/// GameObject as their control, so it must stay alive for as long as any ball exists.
/// </summary>
public class mycontrol : MonoBehaviour
{
    public GameObject blue_ball;  //蓝色小球的物体
    public GameObject red_ball;   //红色小球的物体
    public GameObject pool_eff_blue;  //蓝色小球爆炸效果物体
    public GameObject pool_eff_red;   //红色小球爆炸效果物体
    public GameObject mycamera;       //主相机
	public GameObject effectcamera;   //特效相机
    public soundControl soundcontrol;
	public Refactoring.uiControl uicontrol;
    public bool start_flag;           //游戏开始为true
    /// <summary>
    /// The four static counters are shared by every instance and read outside this class. They are
    /// only ever incremented or overwritten here, and gamestart leaves them unchanged.
    /// </summary>
    public static float hitBall;      //射中的球数
    public static float totalBall;    //产生的蓝球总数
    public static float wrongHitBall; //射中的错误小球的数量
    public static float totalRedBall; //产生的红球总数
    public int hit_blue;          //碰撞到砸中的小球数量
    public int hit_red;           //碰撞到错误目标的小球数量
    private int difficulty;  //难度有三种0，1，2
    private int score;       //得分
    private int gamelevel;   //关卡
    private float start_time;  //小球开始时的时间
    /// <summary>
    /// Holds voice-line ids waiting to be played. update_speak plays one only when the at-game
    /// audio source is silent, so a burst of ids plays back in sequence rather than overlapping.
    /// </summary>
    public Queue<int> speak = new Queue<int>();  //说话内容的队列
    /// <summary>
    /// Scratch value for seconds since start_time, rewritten by checkmode and by both create
    /// methods before they read it.
    /// </summary>
    private float last_time;
    /// <summary>
    /// Pattern id from 1 to 39 that createball fires next; checkmode overwrites it every frame
    /// while start_flag is true, so setting it from outside has no lasting effect.
    /// </summary>
    public int mode;   //模式
    /// <summary>
    /// Passed to each spawned ball as whole_time. It is set per mode in checkmode, for example 2.5
    /// for modes 3, 5 and 8 at difficulty 1.
    /// </summary>
    private float fly_time;
    /// <summary>
    /// Minimum number of seconds between two createball calls, compared in Update against Time.time
    /// minus piece_start.
    /// </summary>
    private float appear_time;
    /// <summary>
    /// FIFO of start-position indices for blue balls, filled by createball and emptied one entry
    /// per createblue. Delayed spawns dequeue when their Invoke fires, so indices are consumed in
    /// the order they were enqueued across patterns.
    /// </summary>
    private Queue<int> path = new Queue<int>();    //蓝球途径路径
    private Queue<int> redpath = new Queue<int>(); //红球途径路径
    /// <summary>
    /// Counts createball calls. Its parity picks between two sets of indices, so consecutive
    /// patterns alternate sides.
    /// </summary>
    private int create_count;
    /// <summary>
    /// Next whole minute that everyminute waits for; gamestart sets it to 1.
    /// </summary>
    private int min;
    private int route;
    /// <summary>
    /// Time.time of the last pattern spawn, reset in Update after each createball, so spacing is
    /// measured from the previous spawn and not from the round start.
    /// </summary>
    private float piece_start;

    /// <summary>
    /// Spawns one blue ball at the index taken from the front of path. path must not be empty,
    /// because Queue.Dequeue throws InvalidOperationException when it is.
    /// </summary>
    private void createblue()   //创建蓝球并且激活
    {
        totalBall+=1;
        // Dequeuing here, and not when the pattern is built, is what lets Invoke-delayed calls
        // pick up the indices enqueued for them earlier.
        int i = path.Dequeue();
        GameObject g = Instantiate(blue_ball) as GameObject;
        // The ball is placed under this object's parent, so startpos is read as a position local
        // to that shared parent.
        g.transform.parent = this.gameObject.transform.parent;
        g.transform.localPosition = ball_configure.startpos[i];
        g.GetComponent<ball>().path = i;   //给小球的path参数赋值
        g.GetComponent<ball>().whole_time = fly_time;  //给小球fly_time赋值
        g.GetComponent<ball>().color = 0;  //要产生的是蓝色小球
        g.GetComponent<ball>().control = this.gameObject;  //设定小球的控制主体
        g.GetComponent<ball>().ball_effect = pool_eff_blue; //给予小球产生的爆炸效果参数
        // The ball's animation clip depends on seconds since start_time, in bands that end at 120,
        // 240, 360, 480 and 540. For example, 250 s falls in the third band.
        last_time = Time.time - start_time;
        if (last_time < 120)
        {
            g.GetComponent<ball>().ani = "yidong_02";
        }
        else if (last_time < 240)
        {
            g.GetComponent<ball>().ani = "xuanzhuan_zuoyou45";
        }
        else if (last_time < 360)
        {
            g.GetComponent<ball>().ani = "xuanzhuan_shangxia360";
        }
        else if (last_time < 480)
        {
            g.GetComponent<ball>().ani = "xuanzhuan_zuoyou180";
        }
        else if (last_time < 540)
        {
            g.GetComponent<ball>().ani = "yidong_02";
        }
        else
        {
            g.GetComponent<ball>().ani = "xuanzhuan_zuoyou45";
        }
    }
    /// <summary>
    /// Red counterpart of createblue: it draws its index from redpath, sets color 1 and uses the
    /// red explosion effect, but uses the same fly_time and the same animation bands.
    /// </summary>
    private void createred()   //创建红球并激活
    {
        totalRedBall += 1;
        int i = redpath.Dequeue();
        GameObject g = Instantiate(red_ball) as GameObject;
        g.transform.parent = this.gameObject.transform.parent;
        g.transform.localPosition = ball_configure.startpos[i];
        g.GetComponent<ball>().path = i;   //给小球的path参数赋值
        g.GetComponent<ball>().whole_time = fly_time;  //给小球fly_time赋值
        g.GetComponent<ball>().color = 1;  //要产生的是红色小球
        g.GetComponent<ball>().control = this.gameObject;  //设定小球的控制主体
        g.GetComponent<ball>().ball_effect = pool_eff_red; //给予小球产生的爆炸效果参数
        last_time = Time.time - start_time;
        if (last_time < 120)
        {
            g.GetComponent<ball>().ani = "yidong_02";
        }
        else if (last_time < 240)
        {
            g.GetComponent<ball>().ani = "xuanzhuan_zuoyou45";
        }
        else if (last_time < 360)
        {
            g.GetComponent<ball>().ani = "xuanzhuan_shangxia360";
        }
        else if (last_time < 480)
        {
            g.GetComponent<ball>().ani = "xuanzhuan_zuoyou180";
        }
        else if (last_time < 540)
        {
            g.GetComponent<ball>().ani = "yidong_02";
        }
        else
        {
            g.GetComponent<ball>().ani = "xuanzhuan_zuoyou45";
        }
    }

    /// <summary>
    /// Fires the pattern for the current mode. Every branch enqueues its start indices, spawns the
    /// first ball immediately and schedules the remaining spawns with Invoke by method name.
    /// Renaming createblue or createred breaks those calls without a compile error. In the branches
    /// that alternate, each index v used on odd counts becomes 8 − v, so 1↔7, 2↔6, 3↔5 and 4 stays
    /// 4. A mode outside 1–39 spawns nothing but still advances create_count.
    /// </summary>
    private void createball()
    {
        // Mode 1 on an even count sends a blue ball from 1 and then a red ball from 2, one second
        // later, or half a second later at difficulty 2. On an odd count it uses 7 and 6.
        if (mode == 1)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 1;
                b = 2;
            }
            else
            {
                a = 7;
                b = 6;
            }
            path.Enqueue(a);
            redpath.Enqueue(b);
            createblue();
            // Modes 1, 6, 7, 9, 11, 12, 16, 18, 20, 21, 23, 24, 25 and 28 shorten their delays at
            // difficulty 2. Every other mode uses the same timing at any difficulty.
            if (difficulty == 2)
                Invoke("createred",0.5f);
            else
                Invoke("createred", 1f);
           
        }
        else if (mode == 2)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 2;
                b = 2;
            }
            else
            {
                a = 6;
                b = 6;
            }
            path.Enqueue(a);
            redpath.Enqueue(b);
            createblue();
            Invoke("createred", 0.6f);

        }
        else if (mode == 3)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 2;
                b = 2;
            }
            else
            {
                a = 6;
                b = 6;
            }
            path.Enqueue(a);
            redpath.Enqueue(b);
            // Mode 3 reverses the order: the red ball leads and the blue one follows 0.5 s later.
            createred();
            Invoke("createblue",0.5f);
        }
        else if (mode == 4)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 1;
                b = 2;
            }
            else
            {
                a = 7;
                b = 6;
            }
            path.Enqueue(a);
            redpath.Enqueue(b);
            createblue();
            Invoke("createred", 0.6f);
        }
        else if (mode == 5)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 2;
                b = 2;
            }
            else
            {
                a = 6;
                b = 6;
            }
            path.Enqueue(a);
            redpath.Enqueue(b);
            createblue();
            Invoke("createred", 0.5f);
        }
        else if (mode == 6)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 1;
                b = 1;
            }
            else
            {
                a = 7;
                b = 7;
            }
            path.Enqueue(a);
            redpath.Enqueue(b);
            createred();
            if (difficulty == 2)
                Invoke("createblue",0.5f);
            else
                Invoke("createblue", 0.6f);
        }
        else if (mode == 7)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 1;
                b = 1;
            }
            else
            {
                a = 7;
                b = 7;
            }
            path.Enqueue(a);
            redpath.Enqueue(b);
            createblue();
            if (difficulty == 2)
                Invoke("createred", 0.5f);
            else
                Invoke("createred", 0.6f);
        }
        else if (mode == 8)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 2;
                b = 2;
            }
            else
            {
                a = 6;
                b = 6;
            }
            path.Enqueue(a);
            redpath.Enqueue(b);
            createblue();
            Invoke("createred", 0.8f);
        }
        else if (mode == 9)
        {
            // Patterns from mode 9 on spawn four or more balls. Here path receives a and b and
            // redpath receives c and d, and the two blue and two red spawns then take them in that
            // order.
            int a;
            int b;
            int c;
            int d;
            if ((create_count % 2) == 0)
            {
                a = 1;
                c = 2;
                b = 1;
                d = 1;
            }
            else
            {
                a = 7;
                c = 6;
                b = 7;
                d = 7;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            createblue();
            if (difficulty == 2)
            {
                Invoke("createred", 0.8f);
                Invoke("createblue", 1.4f);
                Invoke("createred", 2f);
            }
            else
            {
                 Invoke("createred", 1f);
                Invoke("createblue", 1.6f);
                Invoke("createred", 2.2f);
            }

        }

        else if (mode == 10)
        {
            int a;
            int b;
            int c;
            int d;
            if ((create_count % 2) == 0)
            {
                a = 5;
                c = 5;
                b = 1;
                d = 1;
            }
            else
            {
                a = 3;
                c = 3;
                b = 7;
                d = 7;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            createred();
            Invoke("createblue",0.6f);
            Invoke("createred",1.2f);
            Invoke("createblue",1.8f);
            
        }
        else if (mode == 11)
        {
            int a;
            int b;
            int c;
            int d;
            if ((create_count % 2) == 0)
            {
                a = 1;
                c = 3;
                b = 2;
                d = 2;
            }
            else
            {
                a = 7;
                c = 5;
                b = 6;
                d = 6;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            createblue();
		if(difficulty==2){
            Invoke("createred", 0.8f);
            Invoke("createblue",1.4f);
            Invoke("createred",2f);
		}
		else{
			 Invoke("createred", 1f);
            Invoke("createblue",1.6f);
            Invoke("createred",2.2f);
		}
        }
        else if (mode == 12)
        {
            int a;
            int b;
            int c;
            int d;
            if ((create_count % 2) == 0)
            {
                a = 1;
                c = 1;
                b = 5;
                d = 5;
            }
            else
            {
                a = 7;
                c = 7;
                b = 3;
                d = 3;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            // Two immediate createred calls take both redpath entries at once, so the two red
            // balls appear in the same frame from indices c and d.
            createred();
            createred();
            if (difficulty == 2)
            {
                Invoke("createblue", 0.7f);
                Invoke("createblue", 1.4f);
            }
            else
            {
                Invoke("createblue", 0.8f);
                Invoke("createblue", 1.6f);
            }
        
        }
        else if (mode == 13)
        {
            int a;
            int b;
            int c;
            int d;
            if ((create_count % 2) == 0)
            {
                a = 5;
                c = 5;
                b = 1;
                d = 1;
            }
            else
            {
                a = 3;
                c = 3;
                b = 7;
                d = 7;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            createred();
            Invoke("createblue", 0.6f);
            Invoke("createred", 0.6f);
            Invoke("createblue", 1.2f);
        }
        else if (mode == 14)
        {
            int a;
            int b;
            int c;
            int d;
            if ((create_count % 2) == 0)
            {
                a = 1;
                c = 2;
                b = 1;
                d = 2;
            }
            else
            {
                a = 7;
                c = 6;
                b = 7;
                d = 6;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            createblue();
            Invoke("createred", 0.6f);
            Invoke("createblue", 1.2f);
            Invoke("createred", 1.8f);
        }
        else if (mode == 15)
        {
            int a;
            int b;
            int c;
            int d;
            if ((create_count % 2) == 0)
            {
                a = 1;
                c = 2;
                b = 2;
                d = 1;
            }
            else
            {
                a = 7;
                c = 6;
                b = 6;
                d = 7;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            createblue();
            Invoke("createred", 0.6f);
            Invoke("createblue", 1.2f);
            Invoke("createred", 1.8f);
        }
        else if (mode == 16)
        {
            int a;
            int b;
            int c;
            int d;
            if ((create_count % 2) == 0)
            {
                a = 1;
                c = 2;
                b = 1;
                d = 2;
            }
            else
            {
                a = 7;
                c = 6;
                b = 7;
                d = 6;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            createblue();
		if(difficulty==2){
            Invoke("createred", 0.6f);
            Invoke("createblue", 1.4f);
            Invoke("createred", 2f);
		}
		else{
			Invoke("createred", 0.6f);
            Invoke("createblue", 1.6f);
            Invoke("createred", 2.2f);
		}
        }
        else if (mode == 17)
        {
            int a;
            int b;
            int c;
            int d;
            if ((create_count % 2) == 0)
            {
                a = 1;
                c = 2;
                b = 1;
                d = 2;
            }
            else
            {
                a = 7;
                c = 6;
                b = 7;
                d = 6;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            createblue();
            Invoke("createred", 0.6f);
            Invoke("createblue", 1.8f);
            Invoke("createred", 2.4f);
        }
        else if (mode == 18)
        {
            int a;
            int b;
            int c;
            int d;
            int e;
            if ((create_count % 2) == 0)
            {
                a = 6;
                c = 5;
                e = 4;
                d = 4;
                b = 1;
            }
            else
            {
                a = 2;
                c = 3;
                e = 4;
                d = 4;
                b = 7;
            }
            // Mode 18 queues d and b for blue and a, c and e for red. The two immediate reds use a
            // and c, and the 0.4 s red uses e.
            path.Enqueue(d);
            path.Enqueue(b);
            redpath.Enqueue(a);
            redpath.Enqueue(c);
            redpath.Enqueue(e);
            createred();
            createred();
            if (difficulty == 2)
            {
                Invoke("createred", 0.4f);
                Invoke("createblue", 1f);
                Invoke("createblue", 1.4f);
            }
            else
            {
                Invoke("createred", 0.4f);
                Invoke("createblue", 0.8f);
                Invoke("createblue", 1.6f);
            
            }
        }
        else if (mode == 19)
        {
            // Mode 19 has no parity split and always uses the same indices. Its last spawn comes
            // 2.4 s after the first, and checkmode gives it an appear_time of 5 s at difficulty 1
            // or 4.5 s at difficulty 2, so the next pattern starts after all six spawns.
            int a;
            int b;
            int c = 2;
            int d = 1;
            int e = 6;
            int f = 7;
            a = 2;
            b = 6;
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            redpath.Enqueue(e);
            redpath.Enqueue(f);
            createred();
            Invoke("createblue", 0.6f);
            Invoke("createred", 0.9f);
            Invoke("createred", 1.5f);
            Invoke("createblue",2.1f);
            Invoke("createred",2.4f);
        }
        else if (mode == 20)
        {
            int a;
            int b;
            int c;
            int d;
            int e;
            if ((create_count % 2) == 0)
            {
                c = 6;
                d = 5;
                e = 4;
                a = 4;
                b = 4;
            }
            else
            {
                c = 2;
                d = 3;
                e = 4;
                a = 4;
                b = 4;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            redpath.Enqueue(e);
            createred();
            createred();
            if (difficulty == 2)
            {
                Invoke("createblue", 0.3f);
                Invoke("createred", 0.8f);
                Invoke("createblue", 1.3f);
            }
            else
            {
                Invoke("createblue", 0.3f);
                Invoke("createred", 0.9f);
                Invoke("createblue", 1.5f);
            }
        }
        else if (mode == 21)
        {
            int a;
            int b;
            int c;
            int d;
            if ((create_count % 2) == 0)
            {
                a = 1;
                d = 2;
                b = 1;
                c = 1;
            }
            else
            {
                a = 7;
                d = 6;
                b = 7;
                c = 7;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(d);
            redpath.Enqueue(c);
            createblue();
		if(difficulty==2){
            Invoke("createred", 0.6f);
            Invoke("createblue",1.4f);
            Invoke("createred",2f);
		}
		else{
			 Invoke("createred", 0.6f);
            Invoke("createblue",1.6f);
            Invoke("createred",2.2f);
		}
        }
        else if (mode == 22)
        {
            int a;
            int b;
            int c;
            int d;
            int e;
            if ((create_count % 2) == 0)
            {
                d = 1;
                e = 2;
                a = 2;
                c = 1;
                b = 3;
            }
            else
            {
                d = 7;
                e = 6;
                a = 6;
                c = 7;
                b = 5;
            }
            // Blue indices go in as c then b and red ones as d, e, a, so the variable letters do
            // not follow enqueue order; the queue order is what sets each ball's start.
            path.Enqueue(c);
            path.Enqueue(b);
            redpath.Enqueue(d);
            redpath.Enqueue(e);
            redpath.Enqueue(a);
            createblue();
            Invoke("createred",0.6f);
            // Two Invokes share one delay, so both red balls appear together and each takes the
            // next redpath entry.
            Invoke("createred",0.6f);
            Invoke("createred",1.6f);
            Invoke("createblue",1.6f);
        
        }
        else if (mode == 23)
        {
            int a;
            int b;
            int c;
            int d;
            int e;
            if ((create_count % 2) == 0)
            {
                d = 1;
                e = 1;
                a = 2;
                c = 1;
                b = 1;
            }
            else
            {
                d = 7;
                e = 7;
                a = 6;
                c = 7;
                b = 7;
            }
            path.Enqueue(c);
            path.Enqueue(b);
            redpath.Enqueue(d);
            redpath.Enqueue(e);
            redpath.Enqueue(a);
            createblue();
            if (difficulty == 2)
            {
                Invoke("createred", 0.5f);
                Invoke("createblue", 1.3f);
                Invoke("createred", 1.8f);
                Invoke("createred", 1.8f);
            }
            else
            {
                Invoke("createred", 0.6f);
                Invoke("createblue", 1.4f);
                Invoke("createred", 2f);
                Invoke("createred", 2f);
            }
        }
        else if (mode == 24)
        {
            int a;
            int b;
            int c;
            int d;
            int e;
            if ((create_count % 2) == 0)
            {
                d = 2;
                e = 3;
                a = 4;
                c = 1;
                b = 3;
            }
            else
            {
                d = 6;
                e = 5;
                a = 4;
                c = 7;
                b = 5;
            }
            path.Enqueue(c);
            path.Enqueue(b);
            redpath.Enqueue(d);
            redpath.Enqueue(e);
            redpath.Enqueue(a);
            createblue();
            if (difficulty == 2)
            {
                Invoke("createred", 0.6f);
                Invoke("createred", 0.8f);
                Invoke("createblue", 1.2f);
                Invoke("createred", 1.8f);
            }
            else
            {
                Invoke("createred", 0.6f);
                Invoke("createred", 0.9f);
                Invoke("createblue", 1.2f);
                Invoke("createred", 1.8f);
            }
        }
        else if (mode == 25)
        {
            int a;
            int b;
            int c;
            int d;
            int e;
            int f;
            if ((create_count % 2) == 0)
            {
                e = 1;
                f = 1;
                a = 1;
                d = 2;
                c = 1;
                b = 1;
            }
            else
            {
                e = 7;
                f = 7;
                a = 7;
                d = 6;
                c = 7;
                b = 7;
            }
            path.Enqueue(b);
            path.Enqueue(c);
            redpath.Enqueue(e);
            redpath.Enqueue(f);
            redpath.Enqueue(a);
            redpath.Enqueue(d);
            createred();
            if (difficulty == 2)
            {
                Invoke("createblue", 0.4f);
                Invoke("createred", 0.9f);
                Invoke("createblue", 1.7f);
                Invoke("createred", 2.2f);
                Invoke("createred", 2.2f);
            }
            else
            {
                Invoke("createblue", 0.3f);
                Invoke("createred", 0.9f);
                Invoke("createblue", 1.7f);
                Invoke("createred", 2.3f);
                Invoke("createred", 2.3f);
            }
        }
        else if (mode == 26)
        {
            int a;
            int b;
            int c;
            int d;
            int e;
            int f;
            if ((create_count % 2) == 0)
            {
                c = 1;
                d = 2;
                e = 3;
                f = 7;
                a = 3;
                b = 7;
            }
            else
            {
                c = 7;
                d = 6;
                e = 5;
                f = 1;
                a = 5;
                b = 1;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            redpath.Enqueue(e);
            redpath.Enqueue(f);
            createred();
            createred();
            Invoke("createblue", 0.3f);
            Invoke("createred", 0.9f);
            Invoke("createblue", 1.5f);
            Invoke("createred", 2.1f);
        }
        else if (mode == 27)
        {
            int a;
            int b;
            int c;
            int d;
            int e;
            int f;
            if ((create_count % 2) == 0)
            {
                c = 2;
                d = 1;
                e = 2;
                f = 3;
                a = 1;
                b = 2;
            }
            else
            {
                c = 6;
                d = 7;
                e = 6;
                f = 5;
                a = 7;
                b = 6;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(c);
            redpath.Enqueue(d);
            redpath.Enqueue(e);
            redpath.Enqueue(f);
            createblue();
            Invoke("createred", 0.6f);
            Invoke("createred", 0.9f);
            Invoke("createblue", 0.9f);
            Invoke("createred", 1.5f);
            Invoke("createred", 2.1f);
        }
        else if (mode == 28)
        {
            int a;
            int b;
            int c;
            int d;
            int e;
            if ((create_count % 2) == 0)
            {
                d = 2;
                e = 2;
                c = 3;
                a = 1;
                b = 2;
            }
            else
            {
                d = 6;
                e = 6;
                c = 5;
                a = 7;
                b = 6;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            redpath.Enqueue(d);
            redpath.Enqueue(e);
            redpath.Enqueue(c);
            createblue();
            if (difficulty == 2)
            {
                Invoke("createred", 0.5f);
                Invoke("createred", 0.7f);
                Invoke("createblue", 1.1f);
                Invoke("createred", 1.6f);
            }
            else
            {
                Invoke("createred", 0.6f);
                Invoke("createred", 0.9f);
                Invoke("createblue", 1.2f);
                Invoke("createred", 1.8f);
            }
        }
        else if (mode == 29)
        {
            // Modes 29–39 belong to the easy schedule and spawn only blue balls, so redpath is not
            // touched.
            int a;
            if ((create_count % 2) == 0)
            {
                a = 1;
            }
            else
            {
                a = 7;
            }
            path.Enqueue(a);
            createblue();
        }
        else if (mode == 30)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 1;
                b = 1;
            }
            else
            {
                a = 7;
                b = 7;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            createblue();
            Invoke("createblue", 1f);
        }
        else if (mode == 31)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 2;
                b = 2;
            }
            else
            {
                a = 6;
                b = 6;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            createblue();
            Invoke("createblue", 1f);
        }
        else if (mode == 32)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 1;
                b = 2;
            }
            else
            {
                a = 7;
                b = 6;
            }
            // Mode 32 spawns the red ball first, from b, and half a second later the blue ball,
            // from a.
            path.Enqueue(a);
            redpath.Enqueue(b);
            createred();
            Invoke("createblue", 0.5f);
        }
        else if (mode == 33)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 2;
                b = 1;
            }
            else
            {
                a = 6;
                b = 7;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            createblue();
            Invoke("createblue", 1f);
        }
        else if (mode == 34)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 1;
                b = 5;
            }
            else
            {
                a = 7;
                b = 3;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            createblue();
            Invoke("createblue", 2f);
        }
        else if (mode == 35)
        {
            int a;
            int b;
            if ((create_count % 2) == 0)
            {
                a = 1;
                b = 6;
            }
            else
            {
                a = 7;
                b = 2;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            createblue();
            Invoke("createblue", 2f);
        }
        else if (mode == 36)
        {
            int a;
            int b;
            int c;
            if ((create_count % 2) == 0)
            {
                a = 3;
                b = 2;
                c = 1;
            }
            else
            {
                a = 5;
                b = 6;
                c = 7;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            path.Enqueue(c);
            createblue();
            Invoke("createblue",1f);
            Invoke("createblue",2f);
        }
        else if (mode == 37)
        {
            int a;
            int b;
            int c;
            if ((create_count % 2) == 0)
            {
                a = 2;
                b = 1;
                c = 5;
            }
            else
            {
                a = 6;
                b = 7;
                c = 3;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            path.Enqueue(c);
            createblue();
            Invoke("createblue",1f);
            Invoke("createblue",2.5f);
        }
        else if (mode == 38)
        {
            int a;
            int b;
            int c;
            if ((create_count % 2) == 0)
            {
                a = 3;
                b = 1;
                c = 4;
            }
            else
            {
                a = 5;
                b = 7;
                c = 4;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            path.Enqueue(c);
            createblue();
            Invoke("createblue", 1f);
            Invoke("createblue",2.5f);
        }
        else if (mode == 39)
        {
            int a;
            int b;
            int c;
            if ((create_count % 2) == 0)
            {
                a = 2;
                b = 4;
                c = 1;
            }
            else
            {
                a = 6;
                b = 4;
                c = 7;
            }
            path.Enqueue(a);
            path.Enqueue(b);
            path.Enqueue(c);
            createblue();
            Invoke("createblue", 1f);
            Invoke("createblue", 2f);
        }
        // Incremented after the pattern is queued, so the first pattern of a round, with
        // create_count 0 from gamestart, uses the even-count indices.
        create_count++;
    }

    /// <summary>
    /// Maps seconds since start_time and difficulty to mode, fly_time and appear_time. It runs
    /// every frame from Update, so a change takes effect on the next spawn without any other state.
    /// For example, at 100 s on difficulty 1 the time falls below 105, giving mode 5 with fly_time
    /// 2.5 and appear_time 2.5.
    /// </summary>
    private void checkmode() //检测游戏模式
    {
        last_time = Time.time - start_time;
        if (difficulty == 0)   //简单模式
        {
            // Easy schedule: one mode per 60-second band, from 29 up to 39 after 540 s.
            if (last_time < 60)
                mode = 29;
            else if (last_time < 120)
                mode = 31;
            else if (last_time < 180)
                mode = 30;
            else if (last_time < 240)
                mode = 33;
            else if (last_time < 300)
                mode = 34;
            else if (last_time < 360)
                mode = 35;
            else if (last_time < 420)
                mode = 36;
            else if (last_time < 480)
                mode = 37;
            else if (last_time < 540)
                mode = 38;
            else
                mode = 39;
            // fly_time and appear_time are first set to defaults and then overridden for specific
            // modes. Mode 29 spawns every 3 s, while the three-ball modes 37 and 38, whose last
            // spawn comes 2.5 s in, get 4.5 s.
            fly_time = 3;
            appear_time = 4;
            if (mode == 29)
                appear_time = 3;
            else if (mode == 37 || mode == 38)
                appear_time = 4.5f;
        }
        else if (difficulty == 1)   //一般难度
        {
            // Normal schedule uses 15-second bands up to 120 s and 20-second bands after that.
            // Modes repeat, for example 4 at 45–60 s and 75–90 s and 22 at 440–460 s and 520–540
            // s, and mode 28 holds from 580 s onward.
            if (last_time < 30)
            {
                mode = 1;
            }
            else if (last_time < 45)
            {
                mode = 2;
            }
            else if (last_time < 60)
            {
                mode = 4;
            }
            else if (last_time < 75)
            {
                mode = 3;
            }
            else if (last_time < 90)
            {
                mode = 4;
            }
            else if (last_time < 105)
            {
                mode = 5;
            }
            else if (last_time < 120)
            {
                mode = 3;
            }
            else if (last_time < 140)
            {
                mode = 6;
            }
            else if (last_time < 160)
            {
                mode = 7;
            }
            else if (last_time < 180)
            {
                mode = 8;
            }
            else if (last_time < 200)
            {
                mode = 9;
            }
            else if (last_time < 220)
            {
                mode = 10;
            }
            else if (last_time < 240)
            {
                mode = 11;
            }
            else if (last_time < 260)
            {
                mode = 12;
            }
            else if (last_time < 280)
            {
                mode = 13;
            }
            else if (last_time < 300)
            {
                mode = 14;
            }
            else if (last_time < 320)
            {
                mode = 15;
            }
            else if (last_time < 340)
            {
                mode = 16;
            }
            else if (last_time < 360)
            {
                mode = 17;
            }
            else if (last_time < 380)
            {
                mode = 18;
            }
            else if (last_time < 400)
            {
                mode = 19;
            }
            else if (last_time < 420)
            {
                mode = 20;
            }
            else if (last_time < 440)
            {
                mode = 21;
            }
            else if (last_time < 460)
            {
                mode = 22;
            }
            else if (last_time < 480)
            {
                mode = 23;
            }
            else if (last_time < 500)
            {
                mode = 24;
            }
            else if (last_time < 520)
            {
                mode = 25;
            }
            else if (last_time < 540)
            {
                mode = 22;
            }
		else if(last_time<560){
			mode=26;
		}
		else if(last_time<580){
			mode=27;
		}
		else{
			mode=28;
		}
			fly_time=3;
			if(mode==3||mode==5||mode==8)
				fly_time=2.5f;
			appear_time=4;
			// Two-ball modes 1, 2 and 4 spawn every 3 s and the faster 2.5 s group covers modes 3,
			// 5, 6, 7 and 8. Modes 17, 19, 25, 26 and 27, whose spawns stretch past 2 s, get 5 s.
			if (mode == 1 || mode == 2 || mode == 4)
				appear_time = 3;
			else if (mode == 3 || mode == 5 || mode == 6 || mode == 7 || mode == 8)
				appear_time = 2.5f;
			else if (mode == 17 || mode == 19 || mode == 25 || mode == 26 || mode == 27)
				appear_time = 5;
        }
        ///////////////////困难模式/////////////////////////
        else if (difficulty == 2)
        {
            // Hard schedule: bands of roughly 14 to 21 seconds that run through the same
            // multi-ball modes as normal, with mode 32 at 120–140 s, ending in mode 28 from 578 s
            // onward.
            if (last_time < 30)
            {
                mode = 4;
            }
            else if (last_time < 46)
            {
                mode = 7;
            }
            else if (last_time < 60)
            {
                mode = 1;
            }
            else if (last_time < 76)
            {
                mode = 6;
            }
            else if (last_time < 90)
            {
                mode = 1;
            }
            else if (last_time < 120)
            {
                mode = 6;
            }
            else if (last_time < 140)
            {
                mode = 32;
            }
            else if (last_time < 160)
            {
                mode = 7;
            }
            else if (last_time < 180)
            {
                mode = 6;
            }
            else if (last_time < 201)
            {
                mode = 9;
            }
            else if (last_time < 222)
            {
                mode = 10;
            }
            else if (last_time < 243)
            {
                mode = 11;
            }
            else if (last_time < 264)
            {
                mode = 12;
            }
            else if (last_time < 285)
            {
                mode = 13;
            }
            else if (last_time < 306)
            {
                mode = 14;
            }
            else if (last_time < 320)
            {
                mode = 15;
            }
            else if (last_time < 341)
            {
                mode = 16;
            }
            else if (last_time < 359)
            {
                mode = 17;
            }
            else if (last_time < 380)
            {
                mode = 18;
            }
            else if (last_time < 398)
            {
                mode = 19;
            }
            else if (last_time < 419)
            {
                mode = 20;
            }
            else if (last_time < 440)
            {
                mode = 21;
            }
            else if (last_time < 461)
            {
                mode = 22;
            }
            else if (last_time < 482)
            {
                mode = 23;
            }
            else if (last_time < 503)
            {
                mode = 24;
            }
            else if (last_time < 521)
            {
                mode = 25;
            }
            else if (last_time < 542)
            {
                mode = 22;
            }
            else if (last_time < 560)
            {
                mode = 26;
            }
            else if (last_time < 578)
            {
                mode = 27;
            }
            else
            {
                mode = 28;
            }
            // At this difficulty, modes 1, 4, 6, 7 and 32 get fly_time 2 and all other modes 2.5.
            // appear_time is 3.5 except 4.5 for modes 17, 19, 25, 26 and 27, so for the fast group
            // it stays 3.5.
            fly_time = 2.5f;
            if (mode == 1 || mode == 4 || mode == 6 || mode == 7 || mode == 32)
                fly_time = 2;
            appear_time = 3.5f;
            if (mode == 1 || mode == 4 || mode == 6 || mode == 7 || mode == 32)
                fly_time = 2;
            else if (mode == 17 || mode == 19 || mode == 25 || mode == 26 || mode == 27)
                appear_time = 4.5f;
        }
    }

    /// <summary>
    /// Subtracts points for hitting a wrong ball without ever dropping below the start of the
    /// current level. Below 10000 the floor is 1000 × (gamelevel − 1); at 10000 and above the floor
    /// is 10000. For example, at difficulty 1 with gamelevel 3 and score 2020, 2020 − 38 = 1982 is
    /// under 2000, so the score becomes 2000.
    /// </summary>
    public void score_minus()  //击中错误目标减分
    {
        // The penalty equals the reward that score_plus gives at the same difficulty: 27, 38 or
        // 41.
        int reduce_amount;

        if (difficulty == 1)   //一般难度
        {
            reduce_amount = 38;
        }
        else if (difficulty == 0)  //简单难度
        {
            reduce_amount = 27;
        }
        else  //困难
        {
            reduce_amount = 41;
        }
        if (score < 10000)
        {
            // A score already at its level floor is left alone and the UI is not refreshed, so
            // repeated wrong hits at, say, 2000 on level 3 change nothing.
            if (score > 1000 * (gamelevel - 1))
            {
                if ((score - reduce_amount) >= 1000 * (gamelevel - 1))
                {
                    score -= reduce_amount;
                }
                else
                {
                    score = 1000 * (gamelevel - 1);
                }
                uicontrol.changeScore(score);
                // The fill bar shows progress within the current thousand; for example, 2470 gives
                // 0.47.
                uicontrol.changeFillAmount((float)(score % 1000) / 1000f);
            }
        }
        else
        {
            // Above 10000 the score only falls while it stays above 10000; for example, 10020 − 38
            // = 9982 is clamped back to 10000. The fill bar is not updated on this path.
            if (score - reduce_amount > 10000)
            {
                score -= reduce_amount;
            }
            else
            {
                score = 10000;
            }
            uicontrol.changeScore(score);
        }
    }

    /// <summary>
    /// Counts a good hit in the static hitBall, adds 27, 38 or 41 by difficulty and refreshes the
    /// score text. It then either advances the level or updates the fill bar. Because one step is
    /// at most 41, one call crosses at most one thousand boundary.
    /// </summary>
    public void score_plus() //击中目标加分
    {
        int plus_amount;
        hitBall++;
        if (difficulty == 1)
        {
            plus_amount = 38;
        }
        else if (difficulty == 0)
        {
            plus_amount = 27;
        }
        else
        {
            plus_amount = 41;
        }
        score += plus_amount;
        uicontrol.changeScore(score);
        if (score < 10000)
        {
            // Crossing 1000 × gamelevel raises the level by one. For example, at difficulty 1, 988
            // + 38 = 1026 ≥ 1000 moves gamelevel to 2. The bar is then cleared instead of being
            // set to 0.026.
            if (score >= 1000 * gamelevel)
            {
                gamelevel += 1;

                // Reaching levels 2, 5 and 8 also calls uicontrol.addPhoto.
                if (gamelevel == 2 || gamelevel == 5 || gamelevel == 8)
                {
                    uicontrol.addPhoto();
                }

                if (gamelevel <= 10)
                {
                    uicontrol.ClearFillAmount();
                    uicontrol.call_level_point();
                }
            }
            else
            {
                uicontrol.changeFillAmount((float)(score % 1000) / 1000f);
            }
        }
        else
        {
            // From 10000 upward levels no longer change and the bar stays full.
            uicontrol.changeFillAmount(1f);
        }
        if (score%2000==0)
        {
            speak.Enqueue(5);
        }


    }
    /// <summary>
    /// Plays the pre-game audio and turns off both cameras.
    /// </summary>
    public void StartHelp()
    {
        soundcontrol.PlayBeforeGameAudio();
        mycamera.SetActive(false);
		effectcamera.SetActive(false);
    }
    /// <summary>
    /// Starts the round: plays the game audio, resets state through gamestart and turns the effect
    /// camera back on.
    /// </summary>
    public void Call_Game()
    {  
        soundcontrol.playback2();
        gamestart();
		effectcamera.SetActive(true);
    }
    /// <summary>
    /// Switches the UI to its adjustleft state and re-enables the main camera that StartHelp turned
    /// off.
    /// </summary>
    public void call_adjust()
    {
        uicontrol.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
        mycamera.SetActive(true);
    }

    /// <summary>
    /// Plays at most one queued line per frame and only while the at-game source is silent, leaving
    /// the rest in the queue for later frames.
    /// </summary>
    private void update_speak()
    {
        if (speak.Count != 0)
        {
            if(!soundcontrol.AtGameAudioSource.isPlaying)
                soundcontrol.playAtGameSound(speak.Dequeue());
        }
    }

    /// <summary>
    /// Run by Invoke from gamestart. Setting start_flag here, after start_time and piece_start,
    /// means Update never measures elapsed time against stale clocks, and the first pattern fires
    /// once appear_time has passed.
    /// </summary>
    private void start_point()
    {
        start_flag = true;
        start_time = Time.time;
        piece_start = Time.time;
    }
    private void start_voice()
    {
        speak.Enqueue(0);
    }

    private void everyminute()
    {
        float a = Time.time - start_time;
        if(a>min*60)
        {
            if(min==5)
            {
                speak.Enqueue(6);
            }
            else if(min==8)
            {
                speak.Enqueue(7);
            }
            min += 1;
        }
    }


    /// <summary>
    /// Resets score, level, pattern parity and the minute counter, then starts the UI timer and
    /// delays start_point by 0.5 s and the opening voice by 20 s. The queues and static counters
    /// are left as they are.
    /// </summary>
    public void gamestart()   //游戏开始
    {
        score = 0;
        gamelevel = 1;
        create_count = 0;
        // Difficulty is fixed at 1 here, so the normal schedule and the 38-point steps apply to
        // every round started through this method.
        difficulty = 1;
        min = 1;
        uicontrol.timingStart();
        uicontrol.call_level_point();
        Invoke("start_point",0.5f);
        Invoke("start_voice",20f);
    }

    /// <summary>
    /// Undoes the pause from Update. Because Time.time and Invoke delays both follow the time
    /// scale, elapsed round time and pending spawns resume where they stopped.
    /// </summary>
    public void After_Pause()  //开始继续
    {
        Time.timeScale = 1;
        start_flag = true;
    }

    /// <summary>
    /// CancelInvoke drops every pending Invoke on this component, including delayed spawns and
    /// start_voice. Indices those spawns had queued remain in path and redpath.
    /// </summary>
    public void call_result()   //调用结算
    {
        CancelInvoke();
        start_flag = false;
    }

	// Use this for initialization
	void Start () {
        // Keeps Update idle until gamestart leads to start_point.
        start_flag = false;
	}
	
	// Update is called once per frame
	void Update () {
        // Copies hit_red into the static wrongHitBall every frame, even before the round starts.
        wrongHitBall=hit_red;
	    if(start_flag)
        {
            checkmode();
            everyminute();
            update_speak();
            // Spawns the next pattern once more than appear_time seconds have passed since the
            // previous one. checkmode has already run this frame, so the comparison uses the
            // current mode's interval.
            if(Time.time-piece_start>appear_time)
            {
                createball();
                piece_start = Time.time;
            }

            // When the UI reports a pause, the time scale drops to 0, which freezes Time.time and
            // pending Invokes, and start_flag stops this block until After_Pause.
            if(uicontrol.callPause())
            {
                Time.timeScale = 0;
                start_flag = false;
            }

        }
	
	}
}
}
