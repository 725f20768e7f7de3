/*
 * Drives a results screen built from UI sprites. Pressing Return calls call_result, which hides
 * the score digits, plays the gameUI exit animation, and splits score and play time into digits
 * and a grade sprite. Update then treats resultFlag as a small state machine. Once the exit
 * animation stops, it restarts the clock, grows the progress line, reveals four points, and spins
 * each score and time digit in staggered windows before settling it on its real value and showing
 * the panel with the quit button. Space starts a separate light sweep driven by levelPointFlag and
 * two animations. Start must run first, since every later step uses the objects it caches.
 */
using UnityEngine;

namespace CYVATO{
    public class uitest : MonoBehaviour {
        Transform result;       //获取result
        Transform board;        //获取board
        /// <summary>
        /// Filled from board children "1" to "5". Index 4 holds the ones digit and index 0 the
        /// highest, so score digit i is drawn in slot 4 - i.
        /// </summary>
        UISprite[] scorenumberSprite = new UISprite[5];        //总分数的数字
        /// <summary>
        /// Filled from "a1" to "a4" and laid out as minute tens, minute ones, second tens, second
        /// ones.
        /// </summary>
        UISprite[] timeNumberSprite = new UISprite[4];         //总时间的数字
        GameObject[] pointGameobject = new GameObject[4];      //每个点
        /// <summary>
        /// The 5 here is replaced by change_to_result_number before any roll reads it.
        /// </summary>
        int numberCount = 5;        //数字的个数
        /// <summary>
        /// Highest score digit whose spin has started. Each new value triggers one repositioning of
        /// the visible digits.
        /// </summary>
        int numberIndex = -1;       //当前数字的索引
        /// <summary>
        /// Reveals go strictly 0, 1, 2, 3, because each width threshold also checks this value.
        /// </summary>
        int pointIndex = -1;        //当前点的下标                

        /// <summary>
        /// Holds the grade sprites and the quit button. It is hidden during the roll and shown when
        /// the roll ends.
        /// </summary>
        GameObject abc;
        GameObject resultButton;
        /// <summary>
        /// Assigned only by call_result.
        /// </summary>
        GameObject gameUI;
        UISprite resultLine;        //结果进度条
        float numberNeedTime = 1.0f;      //数字旋转转动一次所需要的时间
        /// <summary>
        /// Digit i starts at 0.3 * i seconds, so the fifth score digit spins from 1.2 s to 2.2 s.
        /// </summary>
        float numberSpaceTime = 0.3f;     //相邻的两个数字启动的间隔时间
        /// <summary>
        /// With a 1.0 s window at 50 steps per second, each digit cycles through 0 to 9 five times
        /// before it settles.
        /// </summary>
        float numberchangeSpeed = 50.0f;      //数字变化的速度
        int resultFlag = 0;               //结算页面的标志 1：开始2：执行0：结束
        /// <summary>
        /// Set when call_result runs and set again when the exit animation ends. All roll timings
        /// count from the second value.
        /// </summary>
        float resultStartTime = 0.0f;     //结算开始的时间

        /// <summary>
        /// Digits are stored ones first, so 12345 becomes 5, 4, 3, 2, 1.
        /// </summary>
        int[] resultScore = new int[5];     //存数字的数组
        /// <summary>
        /// 21 minutes 34 seconds is stored as 2, 1, 3, 4.
        /// </summary>
        int[] resultTime = new int[4];      //存时间的数组
        /// <summary>
        /// Highest digit index already given its final value, so each final value is written on the
        /// first frame after its window rather than every frame.
        /// </summary>
        int scoreLastIndex = -1;            //用于记录数字是否停止
        int timeLastIndex = -1;

        /// <summary>
        /// Read only when call_result runs, so changing it mid-roll does not change the digits
        /// being shown.
        /// </summary>
        public int score = 12345;     //总分 最终放在uitest脚本中
        public int timingMinutes = 21; //总分钟  最终放在uitest脚本中
        public int timingSeconds = 34;  //总秒  最终放在uitest脚本中

        //等级光线部分的代码
        UIPanel levelPointLight;        //等级光线
        /// <summary>
        /// The sweep moves x from -136 to at least 170.
        /// </summary>
        Vector2 levelPointVect = new Vector2(-136, 0);      //光线偏移值
        /// <summary>
        /// At 300 units per second, the 306-unit sweep takes about one second.
        /// </summary>
        public float levelPointRate = 300;               //光线的移动速度
        GameObject levelpoint;           //等级特效
        int levelPointFlag = 0;          //等级特效变化的标志，1：开始等级运动，2：执行等级运动，3：结束等级运动,0：啥都不做
        // Use this for initialization
        void Start () {
            //结果显示界面的内容
            result = GameObject.Find("result").transform;

            board = GameObject.Find("board").transform;
            // One loop fills both arrays: time sprites only while i is below 4, score sprites for
            // all five.
            for (int i = 0; i < 5; i++) {        //赋值数字
                if (i < 4) {
                    timeNumberSprite[i] = (UISprite)board.Find("a" + (i + 1)).GetComponent("UISprite");
                }
                scorenumberSprite[i] = (UISprite)board.Find("" + (i + 1)).GetComponent("UISprite");
            }
            resultLine = (UISprite)result.Find("result1").Find("line").GetComponent("UISprite");
            for (int i = 0; i< 4; i++) {        //赋值点
                pointGameobject[i] = result.Find("result1").Find("point" + (i + 1)).gameObject;
            }
            abc = result.Find("result1").Find("Child").gameObject;
            resultButton = abc.transform.Find("button").gameObject;    //赋值结算界面的按钮
            // A click on the button reaches MyButtonOnClick, which quits the application.
            UIEventListener.Get(resultButton).onClick += MyButtonOnClick;        //关联点中button按钮的事件

            //等级特效
            levelPointLight = (UIPanel)GameObject.Find("levelPointLight").GetComponent("UIPanel");
            levelpoint = GameObject.Find("levelpoint");
        }

        void MyButtonOnClick(GameObject gb) {
            if (gb == resultButton) {
                Application.Quit();
            }

        }

        //结算页面
        public void call_result() {
            // Must be set before Update's resultFlag 1 branch reads gameUI's animation.
            gameUI = GameObject.Find("gameUI");        //关闭GameUI界面
            // All score digits start hidden. Update shows them one at a time as each spin begins.
            scorenumberSprite[4].gameObject.SetActive(false);
            scorenumberSprite[3].gameObject.SetActive(false);
            scorenumberSprite[2].gameObject.SetActive(false);
            scorenumberSprite[1].gameObject.SetActive(false);
            scorenumberSprite[0].gameObject.SetActive(false);

            gameUI.GetComponent<Animation>().Play("call_result 1");               //开始gameUI撤退的动画
            // This start time is provisional, because Update resets it when the exit animation
            // ends.
            resultStartTime = Time.time;
            resultFlag = 1;
            // Resetting these lets another Return press replay the reveals and settling from the
            // start.
            numberIndex = -1;             //初始化索引部分
            scoreLastIndex = -1;
            timeLastIndex = -1;
            pointIndex = -1;

            // Fills resultScore, numberCount and resultTime, which the rolling phase reads.
            change_to_result_number();      //将得分转换为数字的显示

            // 228 is the bar's starting width, and Update grows it to 633.
            resultLine.width = 228;        //进度条
            for (int i = 0; i < 4; i++) {   //点的部分不显示，开始执行
                pointGameobject[i].SetActive(false);
            }
            abc.SetActive(false);
        }

        //将具体得分展示出来
        void change_to_result_number() {
            int temp = score;
            // Each pass peels off the lowest digit, so numberCount ends as the digit count: 12345
            // takes five passes.
            numberCount = 0;
            for (;temp != 0; temp /= 10) {
                resultScore[numberCount++] = temp % 10;
            }
            // A score of 0 skips the loop, so a single 0 digit is stored to keep one digit
            // rolling.
            if (numberCount == 0) {
                resultScore[numberCount++] = 0;
            }
            //分钟和秒
            resultTime[0] = timingMinutes / 10;
            resultTime[1] = timingMinutes % 10;
            resultTime[2] = timingSeconds / 10;
            resultTime[3] = timingSeconds % 10;

            // Each of the three grade sprites has a child "Sprite" that shows "score-+", shows
            // "score--", or is hidden.
            UISprite hierarchy = (UISprite)abc.transform.Find("hierarchy").GetComponent("UISprite");
            UISprite h0 = (UISprite)hierarchy.transform.Find("Sprite").GetComponent("UISprite");
            UISprite hierarchy1 = (UISprite)abc.transform.Find("hierarchy1").GetComponent("UISprite");
            UISprite h1 = (UISprite)hierarchy1.transform.Find("Sprite").GetComponent("UISprite");
            UISprite hierarchy2 = (UISprite)abc.transform.Find("hierarchy2").GetComponent("UISprite");
            UISprite h2 = (UISprite)hierarchy2.transform.Find("Sprite").GetComponent("UISprite");

            // Thresholds are checked from the top with strict >, so a boundary value falls to the
            // lower band. Exactly 9000 gets score-A with score--.
            if (score > 10000) {
                hierarchy.spriteName = "score-Sb";
                hierarchy1.spriteName = "score-Sb";
                hierarchy2.spriteName = "score-Sb";
                //关闭部分
                h0.enabled = false;
                h1.enabled = false;
                h2.enabled = false;

            }
            else if (score > 9000) {
                hierarchy.spriteName = "score-A";
                hierarchy1.spriteName = "score-A";
                hierarchy2.spriteName = "score-A";
                //关闭部分
                h0.gameObject.SetActive(false);
                h1.gameObject.SetActive(false);
                h2.gameObject.SetActive(false);


            }
            else if (score > 8000) {
                hierarchy.spriteName = "score-A";
                hierarchy1.spriteName = "score-A";
                hierarchy2.spriteName = "score-A";
                //显示部分
                h0.gameObject.SetActive(true);
                h1.gameObject.SetActive(true);
                h2.gameObject.SetActive(true);
                h0.spriteName = "score--";
                h1.spriteName = "score--";
                h2.spriteName = "score--";
            }
            else if (score > 7000) {
                hierarchy.spriteName = "score-B";
                hierarchy1.spriteName = "score-B";
                hierarchy2.spriteName = "score-B";
                //显示部分
                h0.gameObject.SetActive(true);
                h1.gameObject.SetActive(true);
                h2.gameObject.SetActive(true);
                h0.spriteName = "score-+";
                h1.spriteName = "score-+";
                h2.spriteName = "score-+";
            }
            else if (score > 6000) {
                hierarchy.spriteName = "score-B";
                hierarchy1.spriteName = "score-B";
                hierarchy2.spriteName = "score-B";
                //关闭部分
                h0.gameObject.SetActive(false);
                h1.gameObject.SetActive(false);
                h2.gameObject.SetActive(false);
            }
            else if (score > 5000) {
                hierarchy.spriteName = "score-B";
                hierarchy1.spriteName = "score-B";
                hierarchy2.spriteName = "score-B";
                //显示部分
                h0.gameObject.SetActive(true);
                h1.gameObject.SetActive(true);
                h2.gameObject.SetActive(true);
                h0.spriteName = "score--";
                h1.spriteName = "score--";
                h2.spriteName = "score--";
            }
            else if (score > 4000) {
                hierarchy.spriteName = "score-C";
                hierarchy1.spriteName = "score-C";
                hierarchy2.spriteName = "score-C";
                //显示部分
                h0.gameObject.SetActive(true);
                h1.gameObject.SetActive(true);
                h2.gameObject.SetActive(true);
                h0.spriteName = "score-+";
                h1.spriteName = "score-+";
                h2.spriteName = "score-+";
            }
            else if (score > 3000) {
                hierarchy.spriteName = "score-C";
                hierarchy1.spriteName = "score-C";
                hierarchy2.spriteName = "score-C";
                //关闭部分
                h0.gameObject.SetActive(false);
                h1.gameObject.SetActive(false);
                h2.gameObject.SetActive(false);
            }
            else{
                hierarchy.spriteName = "score-C";
                hierarchy1.spriteName = "score-C";
                hierarchy2.spriteName = "score-C";
                //显示部分
                h0.gameObject.SetActive(true);
                h1.gameObject.SetActive(true);
                h2.gameObject.SetActive(true);
                h0.spriteName = "score--";
                h1.spriteName = "score--";
                h2.spriteName = "score--";
            }

        }
        /// <summary>
        /// Runs three independent parts each frame: the light sweep states, key input, and the
        /// result roll.
        /// </summary>
        void Update() {
            // Phase 1 waits until the levelpoint intro animation stops before the sweep begins.
            if (levelPointFlag == 1) {
                if (!levelpoint.GetComponent<Animation>().isPlaying) {
                    levelPointFlag = 2;
                }
            }
            else if (levelPointFlag == 2) {
                // Moving by frame time keeps the speed independent of frame rate. The last step
                // can overshoot 170 slightly.
                if (levelPointVect.x < 170) {
                    levelPointVect.x += Time.deltaTime * levelPointRate;
                    levelPointLight.clipOffset = levelPointVect;
                }
                else {
                    levelPointFlag = 3;
                    // Phase 3 waits for this end animation before returning to 0.
                    levelpoint.GetComponent<Animation>().Play("levelpointEnd");
                }
            }
            else if (levelPointFlag == 3) {
                if (!levelpoint.GetComponent<Animation>().isPlaying) {
                    levelPointFlag = 0;
                }
            }
            // Return restarts the result sequence even mid-roll, since call_result resets every
            // index.
            if (Input.GetKeyDown(KeyCode.Return)) {
                call_result();
            }
            else if (Input.GetKeyDown(KeyCode.Space)) {
                levelPointFlag = 1;
                // Resets the sweep to its start and restores the "all" child's scale before
                // replaying the intro.
                levelPointVect.x = -136;
                levelPointLight.clipOffset = levelPointVect;
                levelpoint.transform.Find("all").localScale = new Vector3(1.0f, 1.0f, 1.0f);
                levelpoint.GetComponent<Animation>().Play("levelpoint");
            }
            // resultFlag is tested first, so gameUI is read only after call_result has assigned
            // it.
            if (resultFlag == 1 && !gameUI.GetComponent<Animation>().isPlaying) {
                resultFlag = 2;
                // Restarting the clock here makes all spin and bar timings count from the end of
                // the exit animation.
                resultStartTime = Time.time;
            }
            if (resultFlag == 2) {      //执行阶段
                // The roll ends after the later of two windows: the last score digit's, at 0.3 *
                // (numberCount - 1) + 1.0 s, and the last time digit's, at 1.9 s. Five score
                // digits end at 2.2 s; three end at 1.9 s.
                int temp = 0;
                //对数字进行操作
                if (Time.time > resultStartTime + numberSpaceTime * (numberCount - 1) + numberNeedTime && Time.time > resultStartTime + numberSpaceTime * 3 + numberNeedTime) {
                    //将数字全部显示出来
                    if (numberCount > 4) {
                        // The loops below write a final value only on a frame after its window,
                        // and the finishing frame skips them. So the digit whose window ends last
                        // is set here; with five digits, that is only the top score digit.
                        scorenumberSprite[0].spriteName = "score-0" + resultScore[4];
                    }
                    else if (numberCount == 4) {
                        // With four score digits, both last windows end at 1.9 s, so the top score
                        // digit and the minute tens digit are both set.
                        scorenumberSprite[1].spriteName = "score-0" + resultScore[3];
                        timeNumberSprite[0].spriteName = "score-0" + resultTime[0];
                    }
                    else {
                        // With fewer than four score digits, the 1.9 s time window ends last, so
                        // only the minute tens digit is set.
                        timeNumberSprite[0].spriteName = "score-0" + resultTime[0];
                    }
                    resultFlag = 0;        //结束
                    //打开结算页面的button部分
                    UISprite tSprit = (UISprite)(abc.transform.Find("button").GetComponent("UISprite"));
                    // The button appears at 0.039 alpha when abc becomes active.
                    tSprit.alpha = 0.039f;
                    abc.SetActive(true);
                }
                else {      //结算页面正在执行
                    //改变进度条
                    if (Time.time < resultStartTime + 1.9f) {
                        // Linear growth from 228 to 633 over 1.9 s: at 0.95 s the width is
                        // (int)(0.5 * 405 + 228) = 430. After 1.9 s the width keeps its last
                        // value.
                        resultLine.width = (int)((Time.time - resultStartTime) / 1.9f * (633 - 228) + 228);
                        // Width is at least 228 here, so the first point appears on the first
                        // rolling frame. Later points follow at 315, 440 and 557, at most one per
                        // frame.
                        if (resultLine.width >= 228 && pointIndex == -1) {
                            pointGameobject[++pointIndex].SetActive(true);
                            UISprite tempSprite = (UISprite)pointGameobject[pointIndex].GetComponent("UISprite");
                            tempSprite.alpha = 0.039f;
                        }
                        else if (resultLine.width >= 315 && pointIndex == 0) {
                            pointGameobject[++pointIndex].SetActive(true);
                            UISprite tempSprite = (UISprite)pointGameobject[pointIndex].GetComponent("UISprite");
                            tempSprite.alpha = 0.039f;
                        }
                        else if (resultLine.width >= 440 && pointIndex == 1) {
                            pointGameobject[++pointIndex].SetActive(true);
                            UISprite tempSprite = (UISprite)pointGameobject[pointIndex].GetComponent("UISprite");
                            tempSprite.alpha = 0.039f;
                        }
                        else if (resultLine.width >= 557 && pointIndex == 2) {
                            pointGameobject[++pointIndex].SetActive(true);
                            // The last point plays datealpha, with datebreath queued to follow it.
                            pointGameobject[pointIndex].GetComponent<Animation>().Play("datealpha");
                            pointGameobject[pointIndex].GetComponent<Animation>().PlayQueued("datebreath");
                            UISprite tempSprite = (UISprite)pointGameobject[pointIndex].GetComponent("UISprite");
                            tempSprite.alpha = 0.039f;
                        }
                    }
                    // Time digits roll right to left: i = 0 drives the seconds ones sprite at
                    // index 3.
                    for (int i = 0; i < 4; i++) {
                        if (Time.time >= numberSpaceTime * i + resultStartTime && Time.time <= numberSpaceTime * i + resultStartTime + numberNeedTime) {
                            // Elapsed seconds times 50, keeping the last digit: 0.46 s into the
                            // window gives 23, shown as 3.
                            temp = (int)((Time.time - numberSpaceTime * i - resultStartTime) * numberchangeSpeed);
                            temp %= 10;
                            timeNumberSprite[3 - i].spriteName = "score-0" + temp;
                        }
                        else if (Time.time > numberSpaceTime * i + resultStartTime + numberNeedTime && i > timeLastIndex) {
                            //表示此数字已经停止，取用得到的数值
                            timeLastIndex = i;
                            // Windows end in index order, so raising timeLastIndex to i writes
                            // each final digit once.
                            timeNumberSprite[3 - i].spriteName = "score-0" + resultTime[3 - i];
                        }
                    }
                    // Score digits use the same staggered windows. Digit i, ones first, is shown
                    // in sprite 4 - i.
                    for (int i = 0; i < numberCount; i++) {
                        if (Time.time >= numberSpaceTime * i + resultStartTime && Time.time <= numberSpaceTime * i + resultStartTime + numberNeedTime) {
                            //改变位置
                            if (i > numberIndex) {
                                // On the first frame of each new window, the visible digits shift
                                // so the number stays centred near x = 82. Each added digit moves
                                // the earlier ones right by 8 and sits 16 left of its neighbour;
                                // three digits sit at 98, 82, 66.
                                numberIndex = i;
                                if (numberIndex == 0) {
                                    scorenumberSprite[4].transform.localPosition = new Vector3(82, 22, 0);
                                    scorenumberSprite[4].gameObject.SetActive(true);
                                }
                                else if (numberIndex == 1) {
                                    scorenumberSprite[4].transform.localPosition = new Vector3(90, 22, 0);
                                    scorenumberSprite[3].transform.localPosition = new Vector3(74, 22, 0);
                                    scorenumberSprite[3].gameObject.SetActive(true);
                                }
                                else if (numberIndex == 2) {
                                    scorenumberSprite[4].transform.localPosition = new Vector3(98, 22, 0);
                                    scorenumberSprite[3].transform.localPosition = new Vector3(82, 22, 0);
                                    scorenumberSprite[2].transform.localPosition = new Vector3(66, 22, 0);
                                    scorenumberSprite[2].gameObject.SetActive(true);
                                }
                                else if (numberIndex == 3) {
                                    scorenumberSprite[4].transform.localPosition = new Vector3(106, 22, 0);
                                    scorenumberSprite[3].transform.localPosition = new Vector3(90, 22, 0);
                                    scorenumberSprite[2].transform.localPosition = new Vector3(74, 22, 0);
                                    scorenumberSprite[1].transform.localPosition = new Vector3(58, 22, 0);
                                    scorenumberSprite[1].gameObject.SetActive(true);
                                }
                                else if (numberIndex == 4) {
                                    scorenumberSprite[4].transform.localPosition = new Vector3(114, 22, 0);
                                    scorenumberSprite[3].transform.localPosition = new Vector3(98, 22, 0);
                                    scorenumberSprite[2].transform.localPosition = new Vector3(82, 22, 0);
                                    scorenumberSprite[1].transform.localPosition = new Vector3(66, 22, 0);
                                    scorenumberSprite[0].transform.localPosition = new Vector3(50, 22, 0);
                                    scorenumberSprite[0].gameObject.SetActive(true);
                                }
                            }
                            temp = (int)((Time.time - numberSpaceTime * i - resultStartTime) * numberchangeSpeed);
                            temp %= 10;
                            scorenumberSprite[4 - i].spriteName = "score-0" + temp;
                        }
                        else if (Time.time > numberSpaceTime * i + resultStartTime + numberNeedTime && i > scoreLastIndex) {
                            //表示此数字已经停止，取用得到的数值
                            scoreLastIndex = i;
                            // resultScore and the loop index are both ones first, so
                            // resultScore[i] belongs in slot 4 - i.
                            scorenumberSprite[4 - i].spriteName = "score-0" + resultScore[i];
                        }
                    }

                }
            }
        }
    }
}
