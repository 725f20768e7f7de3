/*
 * Sets the rotation angle of one effect node each frame by one of four methods: a curve over
 * elapsed time, a fixed or random angular speed, or a curve over normalized time with once, loop
 * or ping-pong wrapping. The speed is read from the owner on the first Update after construction
 * or Reset, and Reset also sets the angle back to zero.
 */
using UnityEngine;



namespace Xft
{
    public class RotateAffector : Affector
    {
        //旋转类型
        protected RSTYPE RType;

        //旋转因子
        protected float Delta;

        /// <summary>
        /// IsFirst defers reading the owner's settings to the first Update, so each Reset draws a
        /// new random speed.
        /// </summary>
        protected bool IsFirst = true;

        public RotateAffector(RSTYPE type, EffectNode node)
            : base(node, AFFECTORTYPE.RotateAffector)
        {
            this.RType = type;
        }

        public RotateAffector(float delta, EffectNode node)
            : base(node, AFFECTORTYPE.RotateAffector)
        {
            this.RType = RSTYPE.SIMPLE;
            this.Delta = delta;
        }

        public override void Reset()
        {
            IsFirst = true;
            Node.RotateAngle = 0;
        }

        public override void Update(float deltaTime)
        {
            if (IsFirst)
            {
                if (RType == RSTYPE.RANDOM)
                {
                    Delta = Random.Range(Node.Owner.RotateSpeedMin, Node.Owner.RotateSpeedMax);
                }
                else
                {
                    // Every type other than RANDOM takes Delta from the owner's DeltaRot, which
                    // replaces any value given to the float constructor.
                    Delta = Node.Owner.DeltaRot;
                }

                IsFirst = false;
            }

            float t = Node.GetElapsedTime();
            if (RType == RSTYPE.CURVE)
            {
                // The curve is evaluated at elapsed seconds, and the angle is truncated to an
                // integer.
                Node.RotateAngle = (int)Node.Owner.RotateCurve.Evaluate(t);
            }
            else if (RType == RSTYPE.SIMPLE)
            {
                // Delta is a speed per second: 90 with a 0.02 s frame adds 1.8 to the angle.
                float tmp = Node.RotateAngle + Delta * deltaTime;
                Node.RotateAngle = tmp;
            }
            else if (RType == RSTYPE.RANDOM)
            {
                Node.RotateAngle = Node.RotateAngle + Delta * deltaTime;
            }
            else//CURVE01
            {
                //计算出来最大时间模式
                float et = Node.Owner.RotateCurveTime;
                // A negative RotateCurveTime makes the node's lifetime the curve length.
                if (et < 0)
                {
                    et = Node.GetLifeTime();
                }
                float mt = t / et;

                //判定模式
                if (mt > 1)
                {
                    if (Node.Owner.RotateCurveWrap == WRAP_TYPE.ONCE)
                    {
                        mt = 1;
                    }
                    else if (Node.Owner.RotateCurveWrap == WRAP_TYPE.LOOP)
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
                        // Ping-pong example: mt 1.3 has ceiling 2, which is even, giving 0.7 on
                        // the way down; mt 2.3 has ceiling 3, which is odd, giving 0.3 on the way
                        // up.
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

                // The 0 to 1 curve value is multiplied by RotateCurveMaxValue and truncated to an
                // integer.
                Node.RotateAngle = (int)(Node.Owner.RotateCurve01.Evaluate(mt) * Node.Owner.RotateCurveMaxValue);
            }

        }
    }
}
