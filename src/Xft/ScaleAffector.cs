/*
 * Sets the x and y scale of one effect node each frame by one of four methods: curves over elapsed
 * time, curves over normalized time with once, loop or ping-pong wrapping, or a fixed or random
 * speed added per second. The speeds are read from the owner on the first Update after
 * construction or Reset, and Reset puts the scale back to one.
 */
using UnityEngine;



namespace Xft
{
    public class ScaleAffector : Affector
    {
        //刷新类型
        protected RSTYPE SType;

        //因子
        protected float DeltaX, DeltaY;

        /// <summary>
        /// IsFirst defers reading the owner's settings to the first Update, so each Reset draws new
        /// random speeds.
        /// </summary>
        protected bool IsFirst = true;

        public ScaleAffector(RSTYPE type, EffectNode node)
            : base(node, AFFECTORTYPE.ScaleAffector)
        {
            this.SType = type;
        }

        public ScaleAffector(float x, float y, EffectNode node)
            : base(node, AFFECTORTYPE.ScaleAffector)
        {
            this.SType = RSTYPE.SIMPLE;
            this.DeltaX = x; this.DeltaY = y;
        }




        public override void Reset()
        {
            IsFirst = true;
            Node.Scale = Vector3.one;
        }

        public override void Update(float deltaTime)
        {
            if (IsFirst)//得到随机因子
            {
                if (SType == RSTYPE.RANDOM)
                {
                    // DeltaScaleX and DeltaScaleY are the lower bounds of the random ranges and
                    // the fixed speeds for the other types, so values given to the float
                    // constructor are replaced on the first update.
                    DeltaX = Random.Range(Node.Owner.DeltaScaleX, Node.Owner.DeltaScaleXMax);
                    DeltaY = Random.Range(Node.Owner.DeltaScaleY, Node.Owner.DeltaScaleYMax);
                }
                else
                {
                    DeltaX = Node.Owner.DeltaScaleX;
                    DeltaY = Node.Owner.DeltaScaleY;
                }

                IsFirst = false;
            }


            float time = Node.GetElapsedTime();
            if (SType == RSTYPE.CURVE)
            {
                // With UseSameScaleCurve, the x curve drives both axes so the node scales
                // uniformly.
                if (Node.Owner.UseSameScaleCurve)
                {
                    float v = Node.Owner.ScaleXCurve.Evaluate(time);
                    Node.Scale.x = v; Node.Scale.y = v;
                }
                else
                {
                    Node.Scale.x = Node.Owner.ScaleXCurve.Evaluate(time);
                    Node.Scale.y = Node.Owner.ScaleYCurve.Evaluate(time);
                }
            }
            else if (SType == RSTYPE.RANDOM)
            {
                float x = Node.Scale.x + DeltaX * deltaTime;
                float y = Node.Scale.y + DeltaY * deltaTime;
                // Random speeds apply only while the result stays positive; a step that would
                // reach zero or below leaves that axis unchanged.
                if (x > 0)
                    Node.Scale.x = x;
                if (y > 0)
                    Node.Scale.y = y;
            }
            else if (SType == RSTYPE.CURVE01)
            {
                //计算出来最大时间模式
                float et = Node.Owner.ScaleCurveTime;
                // A negative ScaleCurveTime makes the node's lifetime the curve length, so mt runs
                // from 0 to 1 over the node's life.
                if (et < 0)
                {
                    et = Node.GetLifeTime();
                }
                float mt = time / et;

                //判定模式
                if (mt > 1)
                {
                    if (Node.Owner.ScaleWrapMode == WRAP_TYPE.ONCE)
                    {
                        mt = 1;
                    }
                    else if (Node.Owner.ScaleWrapMode == WRAP_TYPE.LOOP)
                    {
                        //循环
                        int l1 = Mathf.FloorToInt(mt);
                        mt = mt - l1;
                    }
                    else//PINGPONG
                    {
                        //来回
                        int l1 = Mathf.CeilToInt(mt);
                        int l2 = Mathf.FloorToInt(mt);
                        // Ping-pong makes mt in (1,2] run from 1 down to 0 and mt in (2,3] from 0
                        // back up to 1; for example, 1.25 gives 0.75 and 2.25 gives 0.25.
                        if (l1 % 2 == 0)
                        {
                            mt = l1 - mt;
                        }
                        else
                        {
                            mt = mt - l2;
                        }

                    }
                }


                // Uniform scaling uses the x curve and MaxScaleCalue for both axes; otherwise y
                // uses its own curve and MaxScaleValueY.
                if (Node.Owner.UseSameScaleCurve)
                {
                    float v = Node.Owner.ScaleXCurveNew.Evaluate(mt);
                    v *= Node.Owner.MaxScaleCalue;
                    Node.Scale.x = v; Node.Scale.y = v;
                }
                else
                {
                    Node.Scale.x = Node.Owner.ScaleXCurveNew.Evaluate(mt) * Node.Owner.MaxScaleCalue;
                    Node.Scale.y = Node.Owner.ScaleYCurveNew.Evaluate(mt) * Node.Owner.MaxScaleValueY;
                }
            }
            else if (SType == RSTYPE.SIMPLE)
            {
                float x = Node.Scale.x + DeltaX * deltaTime;
                float y = Node.Scale.y + DeltaY * deltaTime;
                // A step is kept only if it does not change the sign. With x at 0.1, DeltaX -5 and
                // a 0.03 s frame, the result -0.05 is rejected, and an axis at exactly zero never
                // changes.
                if (x * Node.Scale.x > 0)
                    Node.Scale.x = x;
                if (y * Node.Scale.y > 0)
                    Node.Scale.y = y;
            }
        }

    }
}
