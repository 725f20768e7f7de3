/*
 * Scores how well the camera image follows the movement in a stream of pose frames, handling one
 * frame per ShakeCompere call. For each new timestamp it first decides whether any of five tracked
 * points moves faster than VTeacherMove. ComapareTeacherDataGetScore then asks the native camera
 * for motion ("shake") in three vertical strips and in 35 boxes, seven offsets around each point.
 * It turns these readings into a frame score from 0 to 100, or -100 when there is motion in the
 * wrong place. CalculateSum keeps a sliding window of frame scores, takes the best one per window
 * and accumulates the running and per-level averages read by GetSim and GetCurrentGrade.
 * ChangeCubeSize must run before scoring, because it loads the thresholds, the offsets and the
 * window size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VEShakeCompare : MonoBehaviour
{
    #region Values
    /// <summary>
    /// Running average of all counted window results; it is clamped at 0.
    /// </summary>
    private int _similar;
    private int _totalCount;
    private int _totalsim;
    /// <summary>
    /// The _currentTotal pair covers only the current level and is reset by GetCurrentGrade and
    /// ClearCurrentGrade.
    /// </summary>
    private int _currentTotalsim;
    private int _currentTotalCount;
    /// <summary>
    /// Timestamp of the last scored frame. It starts at 0, so a first frame with T equal to 0 is
    /// also skipped.
    /// </summary>
    private int recordTime;
    /// <summary>
    /// Indices into the frame's point array; these five points are the ones compared.
    /// </summary>
    private int[] _recordParts;
    public bool IsTest;//打印测试分数
    
    /// <summary>
    /// Half-width of the scoring window: the window holds 1 + 2 * intervel frame scores.
    /// </summary>
    private int intervel;
    
    private struct MyScore
    {
        public int Score;
        public bool isSkip;
    }
    //作弊嫌疑

    private int[][] allMaxShakes = new int[7][];
    /// <summary>
    /// Shake in the strip beyond the right edge, the strip beyond the left edge and the middle
    /// strip, in that order.
    /// </summary>
    private int[] leftRightShake = new int[3];
    private int[] MinusCounts = new int[7];
    private int[] PlusCounts = new int[7];
    private bool[] GSkip = new bool[7];
    private int[] sums = new int[7];
    private BoneVector2 leftCubePos = new BoneVector2(0,0);
    private BoneVector2 RightCubePos = new BoneVector2(0,0);
    public string ScoreContents;//当前分数
    #endregion
        
    #region Find最大值
        
    private int maxSums;//本帧的最大值分数
    private int maxSumsIndex;//本帧的通过哪个cube计算而来
    #endregion

    public string currentScoreContent;
    private bool allStays;
    public float currentScore;
    #region ShakeArea
    private List<ShakeAreaCube> shakeAreaCubes = new List<ShakeAreaCube>();
    private List<List<ShakeAreaCube>> allShakeAreaCubes =new List<List<ShakeAreaCube>>();
    private newBoneVector2  cubeSize;
    private newBoneVector2 cubeDistance;
    /// <summary>
    /// Seven offsets added to each tracked point; index 6 is never set and stays at (0, 0), so it
    /// checks the point itself.
    /// </summary>
    private newBoneVector2[] vector2s;
    #endregion
    
    #region totalSums
    /// <summary>
    /// Sliding window of frame scores; isSkip marks frames where the tracked points were still and
    /// no box counted.
    /// </summary>
    private List<MyScore> totalSums;

    #endregion
    
    #region TeacherMove

    public bool isTeachMove;
    /// <summary>
    /// Speed above which a point counts as moving, and shake limits for the image staying still or
    /// counting as moving; all three are loaded by ChangeCubeSize.
    /// </summary>
    private int VTeacherMove ;
    private int VStudentStay  ;
    private int VStudentMove ;
    
    #endregion

    #region 分数分布统计

    public string RealScoreTextStr;
    private MyScore currentMaxScore;

    #endregion


    /// <summary>
    /// True when the last window result was a skip frame; it is false while the window is filling.
    /// </summary>
    public bool isSkipLight;

    #region RectTransform

    public ShakeAreaCube ShakeAreaCubePrefab;
    public RectTransform CubeParent;
    public RectTransform AllParent;

    #endregion

    #region OnInit&OnUpdate&OnDestory

        private void Awake()
        {
            _recordParts = new int[] { 0, 4, 7, 11, 14 };
            if (IsTest || GameConfig.enableHighShowBox)
            {
                // The debug boxes are created when the setting will turn test mode on (Gaming sets
                // IsTest later): 7 offset groups × 5 points, then group 7 with the 3 border strips.
                // Otherwise these lists stay empty and every display path is guarded by IsTest.
                for(int i = 0; i < 7; i++)
                {
                    allShakeAreaCubes.Add(new List<ShakeAreaCube>());
                    foreach (var part in _recordParts)
                    {
                        ShakeAreaCube shakeAreaCube = Instantiate(ShakeAreaCubePrefab, CubeParent);
                        shakeAreaCube.gameObject.SetActive(true);
                        allShakeAreaCubes[i].Add(shakeAreaCube);
                    }
                }
                allShakeAreaCubes.Add(new List<ShakeAreaCube>());
                for (int i = 0; i < 3; i++)
                {
                    ShakeAreaCube shakeAreaCube = Instantiate(ShakeAreaCubePrefab, CubeParent);
                    shakeAreaCube.gameObject.SetActive(true);
                    allShakeAreaCubes[7].Add(shakeAreaCube);
                }
            }
            totalSums = new List<MyScore>();
        }

        public void ChangeCubeSize()
        {
            // Reloads the thresholds on each call, but the window is pre-filled only once: with
            // intervel 3 it gets three non-skip 100 entries, so the first window of 7 is full
            // after four scored frames.
            intervel = NewBoneDataManager.Instance.interval;
            VTeacherMove = NewBoneDataManager.Instance.VTeacherMove;
            VStudentStay = NewBoneDataManager.Instance.VStudentStay;
            VStudentMove = NewBoneDataManager.Instance.VStudentMove;
            foreach (var shakeAreaCubes in allShakeAreaCubes)
            {
                foreach (var cube in shakeAreaCubes)
                {
                    cube.MyRectTransform.sizeDelta = ToVector2(NewBoneDataManager.Instance.CubeSize);
                }
            }
            if (totalSums.Count == 0)
            {
                for (int i = 0; i < intervel; i++)
                {
                    MyScore myScore;
                    myScore = new MyScore();
                    myScore.Score = 100;
                    myScore.isSkip = false;
                    totalSums.Add(myScore);
                }
            }
            #region 更新数值数据

            cubeSize = NewBoneDataManager.Instance.CubeSize;
            cubeDistance = NewBoneDataManager.Instance.CubeDistanceV2;
            if (vector2s == null)
            {
                vector2s = new newBoneVector2[7];
                for (int i = 0; i < vector2s.Length; i++)
                {
                    vector2s[i] = new newBoneVector2(0,0);
                }
            }

            // Each offset is 0.4 of the cube size times the distance factor: a cube height of 100
            // with factor 1 puts group 0 at 40 above and group 1 at 40 below in y.
            vector2s[0].y = - cubeSize.y * 0.4f * cubeDistance.y;
            vector2s[1].y =   cubeSize.y * 0.4f * cubeDistance.y;
            vector2s[2].x =   cubeSize.x * 0.4f * cubeDistance.x;
            vector2s[2].y = - cubeSize.y * 0.4f * cubeDistance.y;
            vector2s[3].x = - cubeSize.x * 0.4f * cubeDistance.x;
            vector2s[3].y = - cubeSize.y * 0.4f * cubeDistance.y;
            vector2s[4].x =   cubeSize.x * 0.4f * cubeDistance.x;
            vector2s[4].y =   cubeSize.y * 0.4f * cubeDistance.y;
            vector2s[5].x = - cubeSize.x * 0.4f * cubeDistance.x;
            vector2s[5].y =   cubeSize.y * 0.4f * cubeDistance.y;
            #endregion
            
        }


        private void OnDestroy()
        {
            // Releases the arrays and lists when the object is destroyed; calls made after this
            // would find them null.
            vector2s = null;
            totalSums = null;
            allMaxShakes = null;
            leftRightShake = null;
            allShakeAreaCubes = null; 
        }

    #endregion
    
    #region 对比数据
    
        public void ShakeCompere(NewBoneData bodyData)
        {
            //数据为空，不做处理
            if (bodyData == null)
                return;

            //记录时间相同，说明当前帧判断过，不做处理
            if (recordTime == bodyData.T)
                return;

            //更新时间
            recordTime = bodyData.T;      
            currentScoreContent = string.Empty;
            ScoreContents = string.Empty;

            //数据初始化(清空)
            Array.Clear(allMaxShakes, 0, allMaxShakes.Length);
            Array.Clear(leftRightShake, 0, leftRightShake.Length);
            isTeachMove = false;
            var newPoints = bodyData.P;
            for(int i = 0; i < _recordParts.Length; i++)
            {
                // The frame counts as moving if any tracked point's S is above VTeacherMove.
                if (newPoints[_recordParts[i]].S > VTeacherMove)
                {
                    isTeachMove = true;
                    break;
                }
            }
            maxSums = ComapareTeacherDataGetScore(bodyData);
            if (IsTest)
            {
                ShowLeftAndRight(leftCubePos.x, RightCubePos.x, leftRightShake, 1, isTeachMove);
                ShowLeftAndRight(leftCubePos.x, RightCubePos.x, leftRightShake, 2, isTeachMove);
                ShowLeftAndRight(leftCubePos.x, RightCubePos.x, leftRightShake, 3 , isTeachMove);
                // A -100 result returns before the rows of allMaxShakes are rebuilt, so the
                // per-box display runs only for scored frames.
                if (maxSums != -100)
                {
                    for (int j = 0; j < 7; j++)
                    {
                        for(int i = 0; i< 5; i++)
                        {
                            //颜色初始化
                            allShakeAreaCubes[j][i].NumText.color = new Color(1, 1, 1, 1);
                            allShakeAreaCubes[j][i].MyImage.color = new Color(1, 1, 1, 0.3f);
                            //数值
                            allShakeAreaCubes[j][i].NumText.text =  allMaxShakes[j][i].ToString();
                            // Group 4's boxes also show each point's own speed.
                            allShakeAreaCubes[4][i].StrengthText.text = newPoints[_recordParts[i]].S.ToString();
                            allShakeAreaCubes[4][i].StrengthText.color = new Color(0, 0, 1, 1);
                            //位置
                            allShakeAreaCubes[j][i].MyRectTransform.anchoredPosition = ToVector2(newPoints[_recordParts[i]].P) + ToVector2(vector2s[j]);
                            //判断颜色
                            if (newPoints[_recordParts[i]].S <= VTeacherMove)
                            {
                                if (allMaxShakes[j][i] <= VStudentStay)
                                {
                                    allShakeAreaCubes[j][i].MyImage.color = new Color(0, 1, 0, 0.3f);
                                }
                                else
                                {
                                    allShakeAreaCubes[j][i].MyImage.color = new Color(1, 0, 0, 0.3f);
                                }
                            }
                            else
                            {
                                if (allMaxShakes[j][i] <= VStudentMove)
                                {
                                    allShakeAreaCubes[j][i].MyImage.color = new Color(1, 0, 0, 0.3f);
                                }
                                else
                                {
                                    allShakeAreaCubes[j][i].MyImage.color = new Color(0, 1, 0, 0.3f);
                                }
                            }

                        }
                    }
                    for(int i = 0; i < 5; i++)
                    {
                        // The numbers of the group that produced the score are shown in black.
                        allShakeAreaCubes[maxSumsIndex][i].NumText.color = Color.black;
                    }
                }
            }
            currentScoreContent = ScoreContents;
            currentScore = maxSums;
            // The score, including -100, enters the window together with the still flag set during
            // scoring.
            totalSums.Add(new MyScore() { isSkip = allStays, Score = maxSums});
            CalculateSum();
        }
        
        //与老师动作数据对比，取得分数
        /// <summary>
        /// 与老师动作数据对比，取得分数
        /// </summary>
        /// <param name="bodyData">老师数据信息</param>
        /// <returns>当前帧分数</returns>
        public int ComapareTeacherDataGetScore(NewBoneData bodyData)
        {
            int score = 0;
            //最大值记录
            maxSumsIndex = 0;

            //初始化数据
            Array.Clear(MinusCounts, 0, MinusCounts.Length);
            Array.Clear(PlusCounts, 0, PlusCounts.Length);
            Array.Clear(GSkip, 0, GSkip.Length);
            Array.Clear(sums, 0, sums.Length);

            Array.Clear(leftRightShake, 0 ,leftRightShake.Length);
            // The horizontal extent of the five points widened by one offset, in a 960 × 720
            // layout; minx starts at the far right and maxx at the far left.
            float minx = 960;
            float maxx = 0;
            #region 更新数值数据
            for (int i = 0; i < _recordParts.Length; i++)
            {
                if(bodyData.P[_recordParts[i]].P.x + cubeSize.x *0.4f * cubeDistance.x > maxx)
                {
                    maxx = bodyData.P[_recordParts[i]].P.x + cubeSize.x * 0.4f * cubeDistance.x;
                }
                if(bodyData.P[_recordParts[i]].P.x - cubeSize.x * 0.4f * cubeDistance.x < minx)
                {
                    minx = bodyData.P[_recordParts[i]].P.x - cubeSize.x * 0.4f * cubeDistance.x;
                }
            }

            // Despite their names, leftCubePos.x lies to the right of the body and RightCubePos.x
            // to its left. For points between x 300 and 500 with a cube width of 100 and factor 1,
            // maxx = 540 and minx = 260, giving 620 and 180.
            leftCubePos.x = maxx + cubeSize.x / 2  + 30;
            RightCubePos.x = minx - cubeSize.x / 2- 30;
            int leftShake = CompareBallsGetShake(leftCubePos.x, RightCubePos.x, 1 );
            int rightShake = CompareBallsGetShake(leftCubePos.x, RightCubePos.x, 2);
            int allYShake = CompareBallsGetShake(leftCubePos.x, RightCubePos.x, 3);
            leftRightShake[0] = leftShake;
            leftRightShake[1] = rightShake;
            leftRightShake[2] = allYShake;

            #endregion
            //左右作弊
            if(leftShake > VTeacherMove || rightShake > VTeacherMove)
            {
                score = -100; 
                ScoreContents = "当前分数:两边有shake 作弊嫌疑 ";
                currentScore = 0;
                return score;
            }
            // When no tracked point moves, motion in the middle strip above VStudentStay also
            // rejects the frame.
            if (!isTeachMove && allYShake > VStudentStay)
            {
                score = -100;
                ScoreContents = "老师不动，学生乱动 ";
                currentScore = 0;
                return score;
            }


            #region 计算
            for (int i = 0; i < vector2s.Length; i++)
            {
                allMaxShakes[i] = new int[5];
                for (int j = 0; j < _recordParts.Length; j++)
                {
                    int shake = 0;
                    shake = CompareBallsGetShake(bodyData, new PointBall()
                    {
                        BodyPart = _recordParts[j],
                        Pos = new BoneVector2(vector2s[i].x, vector2s[i].y)
                    });
                    allMaxShakes[i][j] = shake;
                    // A still point counts a minus only for shake above VStudentStay, and a still
                    // box counts nothing. A moving point counts a plus above VStudentMove and a
                    // minus otherwise.
                    if(bodyData.P[_recordParts[j]].S <= VTeacherMove)
                    {
                        if (shake > VStudentStay)
                        {
                            MinusCounts[i] += 1;
                        }
                    }
                    else
                    {
                        if (shake > VStudentMove)
                        {
                            PlusCounts[i] += 1;
                        }
                        else
                        {
                            MinusCounts[i] += 1;
                        }
                    }
                }
                if (PlusCounts[i] + MinusCounts[i] == 0)
                {
                    GSkip[i] = true;
                }
                else
                {
                    // Integer math maps the plus share onto 0–100: P 3 and M 2 gives 50*1/5+50 =
                    // 60, P 2 and M 1 gives 16+50 = 66, and P 0 and M 5 gives 0.
                    sums[i] = 50 * (PlusCounts[i] -MinusCounts[i])/( PlusCounts[i] + MinusCounts[i]) + 50;
                }
            }
            #endregion
            // When nothing moves, only groups with no counted box keep the score: if all seven are
            // skipped the frame scores 100 and is marked as a still frame; otherwise it scores 0,
            // reporting the first counted group.
            if (!isTeachMove)
            {
                bool allStay = true;
                int index = 0;
                for(int i = 0; i < GSkip.Length; i++)
                {
                    if (GSkip[i] == false)
                    {
                        allStay = false;
                        index = i;
                        break;
                    }
                }
                if (allStay)
                {
                    score = 100;
                    maxSumsIndex = 1;
                    ScoreContents = "当前帧判断  G" + maxSumsIndex + " PC " + PlusCounts[maxSumsIndex] + " MC " + MinusCounts[maxSumsIndex] + " Skip :" + allStay + "  Score: " + 0;
                }
                else
                {
                    score = 0;
                    maxSumsIndex = index;
                    ScoreContents = "当前帧判断  G" + maxSumsIndex + " PC " + PlusCounts[maxSumsIndex] + " MC " + MinusCounts[maxSumsIndex] + " Skip :" + allStay + "  Score: " + score;
                }
                
                allStays = allStay;
            }
            else
            {
                // When something moves, the best group wins; the first group holds ties, and a
                // skipped group keeps a sum of 0.
                score = sums[0];
                for(int i = 1; i < sums.Length; i++)
                {
                    if (score < sums[i])
                    {
                        score = sums[i];
                        maxSumsIndex = i;
                    }
                }
                ScoreContents = "当前帧判断  G" + maxSumsIndex + " PC " + PlusCounts[maxSumsIndex] + " MC " + MinusCounts[maxSumsIndex] + " Skip :" + false + "  Score: " + score; ;//记录当前分数 打印用

                allStays = false;
            }
            return score;
        }

    #endregion


    #region 计算总分
    /// <summary>
    /// 计算总分
    /// </summary>
    public void CalculateSum()
    {
        // Starts at -100 so any window entry can replace it; if the window is not full,
        // isSkipLight ends up false.
        currentMaxScore = new MyScore() { isSkip = false , Score = -100};//设置当前最大值 为 最小量
        //如果totalSums里的数据达到了 1 + 2 * intervel 个
        if (totalSums.Count == 1 + 2 * intervel)
        {
            _totalCount++;
            _currentTotalCount++;
            //先找到最大值
            int index = 0;
            // Takes the highest score, but among scores of 100 a non-skip entry wins over a skip
            // entry, so a window counts as still only if its only 100s come from still frames.
            for (int i = 0; i < totalSums.Count; i++)
            {
                if (totalSums[i].Score > currentMaxScore.Score)
                {
                    currentMaxScore = totalSums[i];
                    index = i;
                }
                if (totalSums[i].Score == 100)
                {
                    if (currentMaxScore.Score == 100)
                    {
                        if (totalSums[i].isSkip == false)//轻微的
                        {
                            currentMaxScore = totalSums[i];
                            index = i;
                        }
                    }
                    
                }
            }
            // A still-frame result undoes this window's count increase and adds 0, so still
            // stretches do not change the averages.
            if (currentMaxScore.isSkip)
            {
                _totalCount--;
                _currentTotalCount--;
                currentMaxScore.Score = 0;
            }
            //中间帧输出正确分数情况
            RealScoreTextStr = "当前帧实际得分 T:" + index + " Score:  " + currentMaxScore.Score + " isSkip: " + currentMaxScore.isSkip;
            //当有帧达到阈值之后，清除最前面的
            if (_totalCount < 0)
            {
                _totalCount = 0;
            }
            if (_currentTotalCount < 0)
            {
                _currentTotalCount = 0;
            }
            // Dropping the oldest entry keeps 2 * intervel entries, so the next frame fills the
            // window again and each frame after the warm-up produces one result.
            totalSums.RemoveAt(0);
            _totalsim += currentMaxScore.Score;
            _currentTotalsim += currentMaxScore.Score;

            if (_totalCount > 0)
                _similar = _totalsim / _totalCount;
            // A negative average, for example a total of 50 over 2 followed by -100 giving -50
            // over 3, resets both the average and the total to 0.
            if (_similar < 0)
            {
                _similar = 0;
                _totalsim = 0;
            }
        }
        else if (_totalCount  > 1 + 2 * intervel + 10)
        {
            _totalCount++;
            _currentTotalCount++;
            currentMaxScore.Score = 100;
            _totalsim += currentMaxScore.Score;
            _currentTotalsim += currentMaxScore.Score;

            if (_totalCount > 0)
                _similar = _totalsim / _totalCount;
            if (_similar < 0)
            {
                _similar = 0;
                _totalsim = 0;
            }
        }
        isSkipLight = currentMaxScore.isSkip;
    }

    #endregion

    #region union GetSim

        //获得当前关卡成绩
    /// <summary>
    /// 获得当前关卡成绩
    /// </summary>
    /// <returns></returns>
    public int GetCurrentGrade()
    {
        //再计算平均分数
        int score = 0;
        if (_currentTotalCount == 0)
        {
            score = 0;
        }
        else
        {
            // Integer average for the level: a total of 450 over 6 frames gives 75; the level
            // totals are then cleared.
            score = _currentTotalsim / _currentTotalCount;
        }
        ClearCurrentGrade();//再清空
        return score;
    }

    public void ClearCurrentGrade()
    {
        _currentTotalsim = 0;
        _currentTotalCount = 0;
    }

    #endregion 

    #region Sim


    public int GetSim()
    {
        return _similar;
    }

    public void ClearSim()
    {
        _similar = 0;
    }

    #endregion


    #region 通用
    //单个PointBall与单个老师对比
    /// <summary>
    /// 单个PointBall与单个老师对比
    /// </summary>
    /// <param name="studentBodyData"></param>
    /// <param name="pointBall"></param>
    public int CompareBallsGetShake (NewBoneData studentBodyData, PointBall pointBall)
    {
        int shake = 0;
        // The box side is scaled by 0.666 here and again below, ending near 0.444 of CubeSize: a
        // size of 90 gives (int)39.9 = 39.
        pointBall.Size = new BoneVector2(NewBoneDataManager.Instance.CubeSize.x, NewBoneDataManager.Instance.CubeSize.y);
        //镜像
        int screenWidth = 640;
        float scaleAll = 0.666f;
        pointBall.Size = new BoneVector2(pointBall.Size.x * scaleAll,pointBall.Size.y * scaleAll);

        // The 960-wide layout is scaled into 640 camera pixels and mirrored in x: a point at x 300
        // with no offset maps to 640 - 199.8 = 440.2.
        Vector2 v2 = ToV2(new BoneVector2(screenWidth - (studentBodyData.P[pointBall.BodyPart].P.x * scaleAll + pointBall.Pos.x * scaleAll), studentBodyData.P[pointBall.BodyPart].P.y * scaleAll + pointBall.Pos.y * scaleAll));
        NativeCamera.Size shakeSize = new NativeCamera.Size((int)(pointBall.Size.x * scaleAll), (int)(pointBall.Size.y * scaleAll));
        // The box is centred on the mapped point: 440 - 39/2 = 421.
        NativeCamera.Point point = new NativeCamera.Point((int)v2.x - shakeSize.w / 2 , (int)v2.y - shakeSize.h / 2 );
        shake = NativeCamera.Camera.shake(point, shakeSize);
        return shake;
    }

    //边界 Shake
    public int CompareBallsGetShake(float maxX, float minX, int cubeIndex)
    {
        int shake = 0;
        int screenWidth = 640;
        float scaleAll = 0.666f;
        BoneVector2 size;
        Vector2 v2;
        NativeCamera.Size shakeSize = new NativeCamera.Size();
        NativeCamera.Point point = new NativeCamera.Point();

        //左边
        if (cubeIndex == 1)
        {
             size = new BoneVector2(960 - maxX, 720);
             v2 = new Vector2(0, 0);
             shakeSize = new NativeCamera.Size((int)(size.x * scaleAll), (int)(size.y * scaleAll));
             point = new NativeCamera.Point(0 , 0);
        }
        //右边
        else if(cubeIndex == 2)
        {
             size = new BoneVector2(minX, 720);
             v2 = new Vector2(screenWidth - minX * scaleAll, 0);
             shakeSize = new NativeCamera.Size((int)(size.x * scaleAll), (int)(size.y * scaleAll));
             point = new NativeCamera.Point((int)v2.x, 0);
        }
        else if (cubeIndex == 3)
        {
            // The middle strip lies 20 units inside each edge: edges 620 and 180 give layout x 200
            // to 600, which is camera x 240 to about 506.
            size = new BoneVector2(maxX - minX - 40, 720);
            v2 = new Vector2(screenWidth - (maxX - 20) * scaleAll, 0);
            shakeSize = new NativeCamera.Size((int)(size.x * scaleAll), (int)(size.y * scaleAll));
            point = new NativeCamera.Point((int)v2.x, 0);
        }
        shake = NativeCamera.Camera.shake(point, shakeSize);
        return shake;
    }

    /// <summary>
    /// 显示左边和右边
    /// </summary>
    public void ShowLeftAndRight(float maxX, float minX, int[] shakes, int cubeIndex , bool isTmove)
    {
        int index = 0;
        Vector2 anchoredPosition = Vector2.zero;
        Vector2 size = Vector2.zero;
        if (cubeIndex == 1)
        {
            index = 0;
            anchoredPosition = new Vector2(maxX + (960 - maxX) / 2, 360);
            size = new Vector2(960 - maxX, 720);
        }
        else if (cubeIndex == 2)
        {
            index = 1;
             anchoredPosition = new Vector2(minX / 2, 360);
             size = new Vector2(minX, 720);
        }
        else if (cubeIndex == 3)
        {
            index = 2;
            anchoredPosition = new Vector2(minX + 20  + (maxX - minX - 40) / 2, 360);
            size = new Vector2(maxX - minX - 40, 720);
        }
        if (IsTest)
        {
            //颜色初始化
            allShakeAreaCubes[7][index].NumText.color = new Color(1, 1, 1, 1);
            //数值
            allShakeAreaCubes[7][index].NumText.text = shakes[index].ToString();
            //位置
            allShakeAreaCubes[7][index].MyRectTransform.anchoredPosition = anchoredPosition;
            allShakeAreaCubes[7][index].MyRectTransform.sizeDelta = size;
            if (index == 2)
            {
                // The middle strip turns red only under the same rule that rejects a frame: motion
                // above VStudentStay while nothing is moving.
                if (shakes[index] > VStudentStay && !isTmove)
                {
                    allShakeAreaCubes[7][index].MyImage.color = new Color(1, 0, 0, 0.3f);
                }
                else
                {
                    allShakeAreaCubes[7][index].MyImage.color = new Color(0.2f, 0.2f, 0.2f, 0.3f);
                }
            }
            else
            {
                if (shakes[index] > VTeacherMove)
                {
                    allShakeAreaCubes[7][index].MyImage.color = new Color(1, 0, 0, 0.3f);
                }
                else
                {
                    allShakeAreaCubes[7][index].MyImage.color = new Color(0, 1, 0, 0.3f);
                }
            }
        }
    }
    private Vector2 ToV2(BoneVector2 bv)
    {
        Vector2 v2 = new Vector2(bv.x, bv.y);
        return v2;
    }
    public Vector2 ToVector2(newBoneVector2 vector2)
    {
        return new Vector2(vector2.x, vector2.y);
    }
    #endregion
}
