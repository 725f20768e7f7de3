/*
 * Drives a car along a sequence of iTween paths, moving it in short bursts whose speed comes from
 * the step count the webcam reports for one shake area. It scores the player for keeping the car
 * near a guide line that advances along the same path. Each frame, Update runs motion (DoMyRun),
 * step reading (DoMyShake) and guide-line advance (DoMyLine) according to three flags, which
 * pausing saves and restores. When a path is finished, a chain of timed checks in Update and
 * iTween completion callbacks plays end effects, updates level counters and UI, fades the car out
 * and back in, and loads the next path index. State changes go through ChangeGameState, which
 * starts the first path when leaving adjust and freezes Time.timeScale on pause.
 */
using UnityEngine;
using Refactoring;
using Xft;

namespace CYVATO
{
    public class control : MonoBehaviour
    {
        public Renderer CameraRenderer;         //中间背景图
        public Camera useCamera;                //使用的摄像机

        public Transform backline;              //车当前的车印
        public Transform frontline;             //车下一个的车印

        public ParticleSystem[] myparticle;     //进度条中光滤镜效果

        public XffectCache EffectPool;          //特效池

        public Texture[] tyretexture;           //车的车胎纹理
        public GameObject headtexture;          //车的头纹理

        public Transform[] TyreEndParticle;     //一个关卡结束后得分显示

        public uiControl uicontrol;             //UI界面
        public soundControl soundcontrol;       //声音

        /// <summary>
        /// Deceleration used when the car slows after a burst; at the default 5, a speed of 0.3
        /// drops to zero in 0.06 s.
        /// </summary>
        public float MathA = 5;                 //加速度值 总路径长度/（总时间*总时间）*0.5

        /// <summary>
        /// Base speed: a step reading scales it by a factor from 0.33 to 1 to get the burst's
        /// target speed, and acceleration is fixed at ten times this value.
        /// </summary>
        public float velocity = 0.3f;           //匀速运动速度值 行驶时间*0.3 = 值

        public float LineSpeed = 1.5f;          //（提示线）出现的速度

        public float LeadTime = 1;              //车印后出现的提示线间隔

        /// <summary>
        /// Any non-zero value makes Update call DoMyRun; pausing stores it in LastMathFlag and
        /// zeroes it.
        /// </summary>
        private int MathFlag;                   //1--由匀速变为加速  2--由加速变为匀速  0--以上都不是
        private bool WebCameraFlag;             //是否判断歩频
        private bool LineFlag;                  //是否开始提示线出现
        private int LastMathFlag;               //暂停之前的MathFlag值
        private bool LastWebcameraFlag;
        private bool LastLineFlag;

        private bool IfCanShake;                //是否可判断歩频（进入下一关时，只有车运行停止后，才停止判断歩频）
        private bool IfParticleEnd;             //是否结束车前加速的粒子效果
        private bool IfParticleStart;           //是否开始车前加速的粒子效果（完成后出现一系列粒子效果）

        /// <summary>
        /// Speed at the start of the current phase; the phase's distance is measured from
        /// MidPercent using this as the initial speed.
        /// </summary>
        private float MathVelocity;             //一段时间结束后的速度
        /// <summary>
        /// Car progress as a fraction of PathLength, clamped to at most 1 and never past
        /// backlinePercent.
        /// </summary>
        private float PathPercent;              //当前的路线百分比
        private float MidPercent;               //属性设置前，保存的路线百分比
        private float StartTime;                //属性设置前，保存的时间计数器
        private float CanMoveTime;              //从属性设置起，可进行当前运动的时间
        private float LineStartTime;            //提示线出现起始时间
        /// <summary>
        /// DoMyRun never moves the car past this fraction, so the back guide line caps the car's
        /// progress.
        /// </summary>
        private float backlinePercent;          //后提示线路线百分比
        private float frontlinePercent;         //前提示线路线百分比

        /// <summary>
        /// World length of the current path; distances are divided by it to become path fractions.
        /// </summary>
        private float PathLength;               //路径总长度
        private float particleTime;              //加速的粒子效果

        private float targetvelocity;           //目标速度
        private int NowShake;                   //当前歩频值
        private int PathIndex;                  //路线代号

        private TortaLinCamera mc;             //步频环

        private TrailRenderer backtrail;        //后提示线
        private TrailRenderer fronttrail;       //前提示线

        /// <summary>
        /// During conversion, width and height first hold the far x and y edges and only become
        /// sizes at the end of ChangetoCameraPosition.
        /// </summary>
        private Rect shakearea = new Rect(0, 0, 50, 50);    //判断歩频区域  
        private Rect shakearea1 = new Rect(0, 0, 50, 50);
        private Rect shakearea2 = new Rect(0, 0, 50, 50);

        public enum GameState { help, adjust, gametime, pause, report };
        //help           帮助界面
        //adjust        调整界面
        //gametime      游戏开玩时
        //pause         中途暂停
        //report        总结页面
        private GameState gameState = GameState.report; //当前游戏状态

        private enum ParticleState { none, soso, right, level };
        //none      效果结束
        //soso      酷炫：一般
        //right     酷炫：+1
        //level     酷炫：+2

        private ParticleState particleState;

        private XffectComponent eft;            //车前迎面效果

        private float tyrechangetime;
        /// <summary>
        /// True while the off-line tyre texture is shown, so the texture is swapped only when the
        /// on/off-line state changes rather than every frame.
        /// </summary>
        private bool tyrechangeflag;

        public int currLevel;                   //当前关卡中级序号，便于统计
        public int currLevelPath;               //当前中级关卡中小图序号，便于统计

        /// <summary>
        /// Instantaneous speed written by DoMyRun; ChangeTyreStatus starts each new phase from it,
        /// so repeated step readings continue from the current speed instead of from zero.
        /// </summary>
        private float midvelocity;              //用于中途加速减速时的速度变化
        //用于统计数据///
        private int lastshake;
        private float score;
        private int realtimeFlag;
        private float realtimeStartTime;
        private bool relaxFlag;
        private float relaxTime;

        /// <summary>
        /// Set at the start of each path and cleared once the encouragement clip plays, so the clip
        /// is heard at most once per path.
        /// </summary>
        private bool PlayGoodSound;             //是否播放不错的歩伐语音
        /// <summary>
        /// Seconds the car has stayed on the line without a break; reset to zero whenever it leaves
        /// the line.
        /// </summary>
        private float GoodSoundNeedTime;

        //各种状态的设置
        //游戏开始
        public void StartHelp()
        {
            // Resets the level counters and score for a new session before switching to help,
            // which ChangeGameState only records with no extra setup.
            currLevel = 0;
            currLevelPath = 0;
            score = 0f;
            soundcontrol.PlayBeforeGameAudio();
            ChangeGameState(GameState.help);
        }



        //进入游戏调整阶段
        public void call_adjust()
        {

            ChangeGameState(GameState.adjust);
        }

        //游戏暂停
        public void After_Pause()
        {
            // Resuming uses the same gametime request as starting; ChangeGameState tells the two
            // apart by the current state.
            ChangeGameState(GameState.gametime);
        }

        public void Call_Game()
        {
            ChangeGameState(GameState.gametime);
        }

        //游戏结束
        public void call_result()
        {
            ChangeGameState(GameState.report);
        }

        void Start()
        {
            // Trail components are cached once; ChangeToNextPath and BeforeLevelParticle set their
            // lifetime to keep or clear the drawn trail.
            backtrail = (TrailRenderer)backline.GetComponent("TrailRenderer");
            fronttrail = (TrailRenderer)frontline.GetComponent("TrailRenderer");
        }

        void Update()
        {
            if (MathFlag != 0)          //车是否为运动状态中，决定是否进行DoMyRun()
            {
                DoMyRun();
            }

            //按ESC暂停
            if (Input.GetKeyDown(KeyCode.Escape) && IfCanShake && gameState == GameState.gametime && realtimeFlag == 0)
            {
                // IfCanShake is false until the front line starts and throughout the end-of-path
                // sequence, so Escape cannot pause during those times.
                ChangeGameState(GameState.pause);
            }

            if (WebCameraFlag)      //是否判断歩频，决定是否进行DoMyShake()
            {
                DoMyShake();
            }
            if (LineFlag)           //是否画提示线，决定是否进行DoMyLine()
            {
                DoMyLine();
            }

            //结束时粒子效果停止后，两秒后车出现笑脸并换到下一段路线且车还原到最初状态
            if (relaxFlag && Time.time > relaxTime + 2f)
            {
                // Two seconds after relaxFlag is set (on game start or after the level check), the
                // car gets TyreEndParticle[1] and fades back to its colour over 0.6 s, after which
                // iTween starts the guide lines through ChangeToNextPath.
                relaxFlag = false;
                ChangeParticle(ParticleState.soso);
                Transform tmp = Instantiate(TyreEndParticle[1]);
                tmp.parent = transform;
                tmp.localPosition = new Vector3(0, 0, 0);
                // The completion callback is a method name given as a string, so renaming
                // ChangeToNextPath breaks it without a compile error.
                iTween.ColorTo(this.gameObject, iTween.Hash("color", new Color(1f / 255 * 180, 1f / 255 * 180, 1f / 255 * 180, 255f / 255), "namedcolorvalue", "_Color", "time", 0.6f, "oncompletetarget", this.gameObject, "oncomplete", "ChangeToNextPath", "includechildren", false));
                iTween.ColorTo(headtexture, iTween.Hash("color", new Color(255f / 255, 255f / 255, 255f / 255, 255f / 255), "namedcolorvalue", "_Color", "time", 0.6f, "includechildren", false));
            }
            //车前加速粒子效果停止后，检查是否到了下一阶段，如果到了则在UI界面中添加显示
            if (IfParticleEnd && !eft.IsPlaying)
            {
                // Runs once after the bloody_cyclone effect from playParticle1 stops, because
                // IfParticleEnd is cleared below. Each of the first three paths raises currLevel;
                // after that, a level takes two paths. For example, with currLevel 3,
                // currLevelPath reaching 2 gives level 4 and resets the path count.
                bool lvup = false;
                currLevelPath++;
                if (currLevel < 3)
                {
                    currLevel++;
                    lvup = true;
                }
                else if (currLevelPath == 2)
                {
                    currLevel++;
                    lvup = true;
                }

                if (lvup)
                {
                    uicontrol.ClearFillAmount();
                    uicontrol.call_level_point();
                    currLevelPath = 0;
                }

                relaxFlag = true;
                relaxTime = Time.time;
                IfParticleEnd = false;
                // Frees assets and memory between paths, during the two-second wait before the
                // next path starts.
                Resources.UnloadUnusedAssets();
                System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Default);
                System.GC.Collect();
            }
            //车冲到终点出现一系列效果后的1秒开始车回到起点下一段路线的开始点
            if (IfParticleStart && Time.time > particleTime + 1f)
            {
                // One second after the car reaches the end, this either finishes the game or
                // starts the level effect.
                playParticle1();
                IfParticleStart = false;
            }
        }

        private void ChangeShakeArea0()  //计算上摄影机中车的识别区域
        {
            // x and y get the car's left and upper edges in screen pixels (±20), while width and
            // height temporarily hold the opposite edges.
            Vector3 pos = useCamera.WorldToScreenPoint(transform.position);
            shakearea.x = pos.x - 20;
            shakearea.width = pos.x + 20;
            shakearea.y = pos.y + 20;
            shakearea.height = pos.y - 20;

            ChangetoCameraPosition();
        }

        private void ChangeTyrePostion()            //根据提供的百分比改变车的位置，并得到现实应该面对的方向
        {
            // Position and heading are both sampled from the same path at the current fraction.
            transform.localPosition = iTween.PointOnPath(mypath.GetPath(PathIndex), PathPercent);

            if (PathPercent < 0.95f)
            {
                // Faces a point 5% further along the path.
                transform.LookAt(iTween.PointOnPath(mypath.GetPath(PathIndex), PathPercent + 0.05f));
            }
            else               //超过95%，则取当前点的后一点百分比，计算需朝方向
            {
                // Near the end there is no point 5% ahead, so the point 5% behind is mirrored
                // through the car: a current position of (10,0,0) with (9,0,0) behind gives a look
                // target of (11,0,0).
                Vector3 tmp = iTween.PointOnPath(mypath.GetPath(PathIndex), PathPercent - 0.05f);
                Vector3 tmp1 = transform.localPosition;
                tmp = new Vector3(tmp1.x * 2 - tmp.x, tmp1.y * 2 - tmp.y, tmp1.z * 2 - tmp.z);
                transform.LookAt(tmp);
            }

            ChangeShakeArea0();
        }

        private void ChangeTyreStatus(float additive)       //车的速度改变程序
        {
            // DoMyShake always passes a factor between 0.33 and 1, so with velocity 0.3 the target
            // ranges from about 0.1 to 0.3.
            targetvelocity = velocity * additive;                   //得到目标速度

            MathVelocity = midvelocity;

            // Speeding up: DoMyRun accelerates at 10*velocity, so reaching the target takes
            // (target-current)/(10*velocity); from 0 to 0.3 with velocity 0.3 that is 0.1 s.
            if (targetvelocity > MathVelocity)                      //匀速-->加速
            {
                MathFlag = 1;
                CanMoveTime = (targetvelocity - MathVelocity) / velocity * 0.1f;
            }
            else if (MathVelocity > 0)                              //加速-->匀速
            {
                // Target is not faster than the current speed: decelerate from the current speed
                // at MathA until stopped.
                MathFlag = 2;
                CanMoveTime = MathVelocity / MathA;
            }
            else
            {
                // Already stopped and no faster target: MathFlag keeps its value and the phase has
                // zero length.
                CanMoveTime = 0;
            }

            // Every call restarts the phase timer from the current fraction, so each frame with a
            // positive step count begins a fresh burst from where the car is.
            StartTime = Time.time;      //3个初始参数赋值
            MidPercent = PathPercent;
        }



        private void InitTyreData()         //初始化（刷新）更改车及车印的位置及面向方向
        {
            // Puts the car and both guide-line markers at the path start with zero speed;
            // PathIndex and PathLength must already be set for the new path.
            MathFlag = 0;
            MathVelocity = 0;
            targetvelocity = 0;
            PathPercent = 0f;
            MidPercent = 0f;

            transform.localPosition = iTween.PointOnPath(mypath.GetPath(PathIndex), PathPercent);
            backline.localPosition = iTween.PointOnPath(mypath.GetPath(PathIndex), PathPercent);
            frontline.localPosition = iTween.PointOnPath(mypath.GetPath(PathIndex), PathPercent);

            if (PathPercent < 0.95f)
            {
                transform.LookAt(iTween.PointOnPath(mypath.GetPath(PathIndex), PathPercent + 0.05f));
            }
            else               //超过95%，则取当前点的后一点百分比，计算需朝方向
            {
                Vector3 tmp = iTween.PointOnPath(mypath.GetPath(PathIndex), PathPercent - 0.05f);
                Vector3 tmp1 = transform.localPosition;
                tmp = new Vector3(tmp1.x * 2 - tmp.x, tmp1.y * 2 - tmp.y, tmp1.z * 2 - tmp.z);
                transform.LookAt(tmp);
            }

            // Resetting these lets DoMyLine advance both lines again, since it stops updating a
            // line once its fraction equals 1.
            backlinePercent = 0;       //两个提示线进度初始化
            frontlinePercent = 0;

            ChangeShakeArea0();

            // Restores the on-line tyre texture for the new path.
            GetComponent<Renderer>().material.mainTexture = tyretexture[0];
        }

        //通过打开摄像机切换歩频或关闭摄像机关闭歩频
        private void CameraSwitch(bool type)
        {
            // Opening the camera also shows its texture on the background renderer; closing leaves
            // the last texture in place.
            if (type)
            {
                TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_OPEN;
                CameraRenderer.material.mainTexture = TortaLinManager.instance.webCamera.cameraTexture;

            }
            else
            {
                TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_CLOSE;
            }

        }

        private void ShakeSwitch(bool type)
        {
            if (type)
            {
                WebCameraFlag = true;
            }
            else
            {
                WebCameraFlag = false;
            }
        }



        private void ChangetoCameraPosition()           //将屏幕空间坐标对于摄像机空间坐标，将识别区域设置到正确
        {
            // Flips y from Unity screen space (origin bottom-left) to a top-left origin; the far
            // edge stored in height is flipped too.
            shakearea.y = Screen.height - shakearea.y;
            shakearea.height = Screen.height - shakearea.height;

            // Each edge is re-expressed relative to the screen centre and scaled by h2 and w2 into
            // a 640 by 480 range, so an x at the screen centre maps to 320.
            float h2 = Screen.height / 480.0f * 640 * 1.57f / 1.68f;
            float w2 = Screen.height * 1.57f / 1.68f;
            float w1 = 0;
            float h1 = 0;
            if (shakearea.x > Screen.width / 2)
            {
                w1 = h2 / 2 + (shakearea.x - Screen.width / 2);
            }
            else
            {
                w1 = h2 / 2 - (Screen.width / 2 - shakearea.x);
            }
            h1 = shakearea.y - Screen.height * 0.11f / 1.68f;


            shakearea.x = w1 / h2 * 640;
            shakearea.y = h1 / w2 * 480;

            if (shakearea.width > Screen.width / 2)
            {
                w1 = h2 / 2 + (shakearea.width - Screen.width / 2);
            }
            else
            {
                w1 = h2 / 2 - (Screen.width / 2 - shakearea.width);
            }
            h1 = shakearea.height - Screen.height * 0.11f / 1.68f;


            shakearea.width = w1 / h2 * 640;
            shakearea.height = h1 / w2 * 480;

            // Only here are the far edges turned into width and height.
            shakearea.width = shakearea.width - shakearea.x;
            shakearea.height = shakearea.height - shakearea.y;

            // The webcam's first shake area is placed by a linear map of the car's world x and z
            // with a fixed 66 by 66 size; for example, world x of -8.15 maps to column 0.
            TortaLinManager.instance.webCamera.shakeAreas[0].position = new Rect(Mathf.FloorToInt(((this.transform.position.x + 8.15f) / 18.2f) * 640), Mathf.FloorToInt(((5.35f - this.transform.position.z) / 18.2f) * 640), 66, 66);
        }

        private void DoMyShake()        //车在加速路段时的判断程序
        {
            lastshake = NowShake;                   //保存上一歩频值
            NowShake = TortaLinManager.instance.webCamera.shakeAreas[0].shake;     //获取歩频值
            // A zero reading leaves the current phase running, so the car coasts to a stop.
            // Readings above 15 give full speed, below 5 a third, and in between a proportional
            // factor; for example, 9 steps gives 0.6.
            if (NowShake > 0)
            {
                if (NowShake > 15)                  //快脚步
                {
                    ChangeTyreStatus(1f);
                }
                else if (NowShake < 5)              //慢脚步
                {
                    ChangeTyreStatus(0.33f);
                }
                else                                //一般脚步
                {
                    float add = NowShake / 15.0f;
                    ChangeTyreStatus(add);
                }

            }

            //判断前路程中的人是否是踩在白线内
            if (PathPercent != 1f || frontlinePercent != 1f)
            {
                Vector3 tmp = frontline.localPosition;
                Vector3 tmp1 = transform.localPosition;
                // Horizontal (x,z) distance between the car and the front line; 1.89 or less
                // counts as on the line. The else branch below runs only once both the car and the
                // front line reach fraction 1.
                float len = Mathf.Sqrt(((tmp.x - tmp1.x) * (tmp.x - tmp1.x)) + ((tmp.z - tmp1.z) * (tmp.z - tmp1.z)));
                if (len <= 1.89f)           //踩在白线内
                {
                    if (tyrechangeflag)
                    {
                        tyrechangeflag = false;

                        GetComponent<Renderer>().material.mainTexture = tyretexture[0];
                    }

                    if (particleState != ParticleState.right)
                        ChangeParticle(ParticleState.right);

                    // Scoring stops once the front line reaches the end, even if the car is still
                    // catching up; at 32 points per second, 3 s on the line adds 96.
                    if (frontlinePercent != 1f)
                    {
                        score += Time.deltaTime * 32;

                        if (PlayGoodSound)
                        {
                            // The clip plays after more than 3 s of unbroken time on the line,
                            // since leaving the line resets this counter.
                            GoodSoundNeedTime += Time.deltaTime;
                            if (GoodSoundNeedTime > 3f)
                            {
                                soundcontrol.playTogetherLong();
                                PlayGoodSound = false;
                            }
                        }

                        uicontrol.changeScore((int)score);
                    }
                }
                else                        //没有踩在白线内
                {
                    if (!tyrechangeflag)
                    {
                        tyrechangeflag = true;
                        GetComponent<Renderer>().material.mainTexture = tyretexture[1];
                    }

                    GoodSoundNeedTime = 0f;

                    if (particleState != ParticleState.soso)
                        ChangeParticle(ParticleState.soso);
                    
                }
            }
            else                        //车已经开到终点（将车移动的下一段路线中），并执行路线收尾工作
            {
                // AfterLevelParticle turns step reading off, so this finishing branch runs once
                // per path.
                Transform tmp = Instantiate(TyreEndParticle[0]);
                tmp.parent = transform;
                tmp.localPosition = new Vector3(0, 0, 0);
                AfterLevelParticle();
                soundcontrol.playEffectSound(0);
                uicontrol.addPhoto();
            }
        }

        private void DoMyRun()          //车的匀速加速运动程序
        {
            // Accelerating phase: speed is v0 + 10*velocity*t, and distance is its integral, v0*t
            // + 5*velocity*t².
            if (MathFlag == 1)                                     //匀速-->加速
            {
                if (Time.time < StartTime + CanMoveTime)           //还在加速中
                {
                    float toMoveTime = Time.time - StartTime;      //加速运行时间
                    midvelocity = MathVelocity + 10 * velocity * toMoveTime;         //计算当前加速度时运动所需速度
                    PathPercent = MidPercent + (MathVelocity * toMoveTime + 5 * velocity * toMoveTime * toMoveTime) / PathLength;//计算路线百分比
                    // Past the end or past the back line, the car is clamped there and motion
                    // stops with speed zeroed, so the next step starts from rest.
                    if (PathPercent > 1)                            //超过路线总长
                    {
                        PathPercent = 1;
                        MidPercent = PathPercent;
                        MathVelocity = 0;
                        midvelocity = 0;
                        MathFlag = 0;
                    }
                    else if (PathPercent > backlinePercent)         //超过白线
                    {
                        MidPercent = backlinePercent;
                        if (MidPercent > 1)
                        {
                            MidPercent = 1;
                        }
                        PathPercent = MidPercent;
                        MathVelocity = 0;
                        midvelocity = 0;
                        MathFlag = 0;
                    }

                    ChangeTyrePostion();                            //得到最后的结果，移动车至识别到的位置
                }
                else                                                //加速运动的过程要结束，需匀速运动
                {
                    // Acceleration time is over: the position at exactly CanMoveTime is used, so
                    // frames that overshoot the phase add no extra distance.
                    PathPercent = MidPercent + (MathVelocity * CanMoveTime + 5 * velocity * CanMoveTime * CanMoveTime) / PathLength;
                    MathVelocity = targetvelocity;
                    midvelocity = MathVelocity;
                    if (PathPercent > 1)
                    {
                        PathPercent = 1;
                        MidPercent = PathPercent;
                        MathVelocity = 0;
                        midvelocity = 0;
                        MathFlag = 0;
                    }
                    else if (PathPercent > backlinePercent)
                    {
                        MidPercent = backlinePercent;
                        if (MidPercent > 1)
                        {
                            MidPercent = 1;
                        }
                        PathPercent = MidPercent;
                        MathVelocity = 0;
                        midvelocity = 0;
                        MathFlag = 0;
                    }
                    else
                    {
                        // Target speed reached; switch to deceleration. For example, 0.3 at MathA
                        // 5 lasts 0.06 s and covers 0.3*0.06 - 0.5*5*0.06² = 0.009 units.
                        MathFlag = 2;
                        MidPercent = PathPercent;
                        StartTime = Time.time;
                        CanMoveTime = MathVelocity / (MathA);
                    }
                }
            }
            else if (MathFlag == 2)                                 //加速-->匀速
            {
                // Deceleration: distance is v*t - 0.5*MathA*t², capped at t = CanMoveTime, where
                // speed reaches zero.
                if (Time.time > StartTime + CanMoveTime)            //加速过程马上完成
                {
                    MidPercent = MidPercent + (MathVelocity * CanMoveTime - 0.5f * MathA * CanMoveTime * CanMoveTime) / PathLength;
                    if (MidPercent > 1)                            //超过路线总长
                    {
                        MidPercent = 1;
                    }
                    PathPercent = MidPercent;
                    ChangeTyrePostion();
                    MathVelocity = 0;
                    midvelocity = 0;
                    midvelocity = MathVelocity;
                    MathFlag = 0;
                }
                else
                {
                    float toMoveTime = Time.time - StartTime;
                    midvelocity = MathVelocity - MathA * toMoveTime;
                    PathPercent = MidPercent + (MathVelocity * toMoveTime - 0.5f * MathA * toMoveTime * toMoveTime) / PathLength;
                    if (PathPercent > 1)                            //超过路线总长
                    {
                        PathPercent = 1;
                        MidPercent = 1;
                        MathVelocity = 0;
                        midvelocity = 0;
                        MathFlag = 0;
                    }
                    else if (PathPercent > backlinePercent)         //超过白线
                    {
                        MidPercent = backlinePercent;
                        if (MidPercent > 1)
                        {
                            MidPercent = 1;
                        }
                        PathPercent = MidPercent;
                        ChangeTyrePostion();
                        MathVelocity = 0;
                        MathFlag = 0;
                        midvelocity = 0;
                    }
                    ChangeTyrePostion();
                }
            }

            //可以在此处通过当前路径长度来判断UI界面中改变关卡的显示百分比
            if (!IfParticleStart && !IfParticleEnd)
            {
                // The progress bar is left alone during the end-of-path effects. The first three
                // levels are one path each, while later levels span two paths; for example,
                // currLevelPath 1 at 40% shows 0.5 + 0.2 = 0.7.
                if (currLevel < 3)
                {
                    uicontrol.changeFillAmount(PathPercent);
                }
                else
                {
                    uicontrol.changeFillAmount(currLevelPath * 0.5f + PathPercent * 0.5f);
                }
            }

        }

        private void DoMyLine()             //提示线移动程序
        {
            // Once a line's fraction is exactly 1, it stops updating until InitTyreData resets it.
            if (backlinePercent != 1)
            {
                // The back line moves LineSpeed world units per second from LineStartTime; with
                // LineSpeed 1.5 on a 30-unit path, it reaches the end after 20 s.
                backlinePercent = (Time.time - LineStartTime) * LineSpeed / PathLength;
                if (backlinePercent > 1)
                {
                    backlinePercent = 1;
                }
                backline.localPosition = iTween.PointOnPath(mypath.GetPath(PathIndex), backlinePercent);
            }
            // The front line starts LeadTime seconds later at the same speed. Its start also turns
            // on step reading for the path, so the car cannot move before then.
            if (frontlinePercent != 1 && Time.time - LineStartTime >= LeadTime)
            {
                if (!IfCanShake)
                {
                    IfCanShake = true;
                    ShakeSwitch(true);
                }
                frontlinePercent = (Time.time - LeadTime - LineStartTime) * LineSpeed / PathLength;
                if (frontlinePercent > 1)
                {
                    frontlinePercent = 1;
                }
                frontline.localPosition = iTween.PointOnPath(mypath.GetPath(PathIndex), frontlinePercent);
            }
        }

        public void ChangeGameState(GameState gs)       //游戏界面状态转换，应该主要用于暂停界面
        {
            // A request for the state already in effect does nothing.
            if (gameState != gs)
            {
                if (gameState == GameState.gametime && gs == GameState.pause) //从游戏时状态到暂停
                {
                    // If the UI returns false, the state is still recorded as pause, but motion,
                    // lines, step reading and time scale are left as they were.
                    if (uicontrol.callPause())      //先调用UI界面中判断是否是从一段路切换到下一段即是否需调出暂停界面
                    {
                        LastMathFlag = MathFlag;    //保存运行状态
                        LastWebcameraFlag = WebCameraFlag;
                        LastLineFlag = LineFlag;

                        MathFlag = 0;               //车暂时运动为0
                        WebCameraFlag = false;
                        LineFlag = false;

                        // With time scale 0, Time.time stops advancing, so StartTime,
                        // LineStartTime and the other timers keep their offsets and motion resumes
                        // where it stopped.
                        Time.timeScale = 0;         //游戏模型都动画替换为0

                    }
                    else        //切换到下一段路时直接跳过状态改变
                    {
                        gameState = gs;
                        return;
                    }
                }
                else if (gameState == GameState.pause && gs == GameState.gametime)//恢复游戏的调用
                {
                    // Motion and lines are restored only if they were running before the pause,
                    // while step reading is switched on regardless of its earlier value.
                    if (LastMathFlag != 0)
                    {
                        MathFlag = LastMathFlag;
                    }

                    WebCameraFlag = true;

                    if (LastLineFlag)
                    {
                        LineFlag = true;

                    }
                    print("return");
                    soundcontrol.playBgSound(1);
                    Time.timeScale = 1;

                }
                else if (gameState != GameState.pause && gs == GameState.gametime) //游戏开始执行/切换进下一段路
                {
                    // Reached from any state other than pause, including help and report; only a
                    // transition from adjust starts the first path.
                    soundcontrol.playback2();
                    uicontrol.timingStart();        //统计中开始计时

                    if (gameState == GameState.adjust)      //开始游戏，初始化部分数据
                    {
                        // relaxFlag makes Update begin the first path two seconds later, using the
                        // same fade-in as later paths.
                        relaxFlag = true;
                        relaxTime = Time.time;

                        uicontrol.call_level_point();

                        ShakeSwitch(false);
                        IfCanShake = false;
                        LineFlag = false;

                        // Paths run from 1 to 17, and playParticle1 ends the game after path 17.
                        PathIndex = 1;        //进入第一个路段

                        PathLength = iTween.PathLength(mypath.GetPath(PathIndex));      //得到切换到的路线长度
                        InitTyreData();     //切换到下一段路
                    }

                }
                else if (gs == GameState.report)    //结束游戏
                {
                    soundcontrol.stopBgSound();

                }
                else if(gs ==GameState.adjust)
                {
                    uicontrol.ChangeUIState(uiControl.UIState.adjustleft);
                }
                gameState = gs;
            }
        }

        /// <summary>
        /// Any other requested state, including level, leaves the particle systems and
        /// particleState unchanged.
        /// </summary>
        void ChangeParticle(ParticleState ps)
        {
            if (ps == ParticleState.soso)
            {
                particleState = ps;
                myparticle[0].Stop();
                myparticle[1].Stop();
                myparticle[2].Stop();
            }
            else if (ps == ParticleState.right)
            {
                particleState = ps;
                myparticle[0].Play();
                myparticle[1].Play();
                myparticle[2].Play();
            }
            else if (ps == ParticleState.none)
            {
                particleState = ps;
                myparticle[0].Stop();
                myparticle[1].Stop();
                myparticle[2].Stop();
            }
        }
        #region 特效相关函数
        private void ChangeToNextPath()
        {
            // Makes the back line fully opaque white and the front line half-tinted, undoing the
            // fade to transparent at the end of the previous path.
            backline.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(1, 1, 1, 1));
            frontline.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
            LineStartTime = Time.time;
            LineFlag = true;
            // A very long trail lifetime keeps the whole drawn trail visible for the path;
            // BeforeLevelParticle sets it to 0 to clear it.
            backtrail.time = 99999f;
            fronttrail.time = 99999f;

            // One voice prompt plays on paths 1, 4, 10 and 16, and a different one on path 2.
            if (PathIndex == 1 || PathIndex == 4 || PathIndex == 10 || PathIndex == 16)
            {
                soundcontrol.playRelaxYourSelf();
            }
            else if (PathIndex == 2)
            {
                soundcontrol.playTouchLow();
            }

            PlayGoodSound = true;
            GoodSoundNeedTime = 0f;
        }

        /// <summary>
        /// Starts the end-of-path chain: Update calls playParticle1 one second later, and iTween
        /// calls BeforeLevelParticle by name once the car has faded out (1.3 s delay plus 0.3 s).
        /// </summary>
        private void AfterLevelParticle()                   //车到达一段路线的终点后的粒子效果
        {
            ShakeSwitch(false);
            IfCanShake = false;
            LineFlag = false;
            ReleasePooledEffect("cure");

            IfParticleStart = true;
            particleTime = Time.time;

            ChangeParticle(ParticleState.none);
            iTween.ColorTo(backline.gameObject, iTween.Hash("color", new Color(1, 1, 1, 1), "namedcolorvalue", "_TintColor", "time", 0.15f, "includechildren", false));
            iTween.ColorTo(backline.gameObject, iTween.Hash("color", new Color(1, 1, 1, 0), "namedcolorvalue", "_TintColor", "time", 0.15f, "delay", 0.5f, "includechildren", false));
            iTween.ColorTo(frontline.gameObject, iTween.Hash("color", new Color(1, 1, 1, 1), "namedcolorvalue", "_TintColor", "time", 0.15f, "includechildren", false));
            iTween.ColorTo(frontline.gameObject, iTween.Hash("color", new Color(1, 1, 1, 0), "namedcolorvalue", "_TintColor", "time", 0.3f, "delay", 0.5f, "includechildren", false));
            iTween.ColorTo(this.gameObject, iTween.Hash("color", new Color(1f / 255 * 180, 1f / 255 * 180, 1f / 255 * 180, 0f), "namedcolorvalue", "_Color", "time", 0.3f, "delay", 1.3f, "oncompletetarget", this.gameObject, "oncomplete", "BeforeLevelParticle", "includechildren", false));
            iTween.ColorTo(headtexture, iTween.Hash("color", new Color(255f / 255, 255f / 255, 255f / 255, 0f), "namedcolorvalue", "_Color", "time", 0.3f, "delay", 1.3f, "includechildren", false));
        }

        private void playParticle1()
        {
            // Path 17 is the last; the game goes to report instead of playing the level effect.
            if (PathIndex == 17)
            {
                ChangeGameState(GameState.report);
                uicontrol.call_result();
                uicontrol.timingPause();
            }
            else
            {
                // IfParticleEnd makes Update wait until this effect is no longer playing before
                // running the level check.
                ReleasePooledEffect("bloody_cyclone");
                IfParticleEnd = true;
            }
        }

        private void BeforeLevelParticle()                  //车下一段路线起始点的粒子效果
        {
            // Zero lifetime removes the old path's trail before the car and markers are moved to
            // the new start.
            backtrail.time = 0;
            fronttrail.time = 0;

            PathIndex++;

            // Wraps back to the first path after path 17.
            if (PathIndex == 18)
            {
                PathIndex = 1;
            }

            PathLength = iTween.PathLength(mypath.GetPath(PathIndex));      //得到下一段路线的长度
            InitTyreData();     //切换到下一段路
        }

        private void ReleasePooledEffect(string effectName)     //释放一个特效
        {
            // eft keeps the most recent effect so Update can check whether it is still playing.
            eft = EffectPool.GetEffect(effectName);
            eft.Active();
        }
        #endregion
    }
}
