/*
 * Moves the A bell toward its linked B bell in short legs, re-aiming each leg every fresh_time
 * seconds and only moving while A stays inside a radius-d circle around (0,20). FixedUpdate runs a
 * three-state machine kept in status. In "move", A steps toward B and checks for pickup. In
 * "back", it follows the push-back leg that the B script sets through hitback. In "back20", it
 * returns to (0,20) after backtozero. When B comes within 0.1, A plays the pickup effect, calls
 * takein on B and destroys itself, while rotate tilts mx and B as they draw near.
 */
using System;
using UnityEngine;


namespace AlviVan
{
    public class balla_control : MonoBehaviour
    {
        //铃铛A控制
        public GameObject control;   //游戏控制
        /// <summary>
        /// Every path, tilt and pickup check reads this, and the move and back states are skipped
        /// while it is null.
        /// </summary>
        public GameObject ballb;     //连结铃铛
        public GameObject eff_takein;//特效：取铃铛
        public GameObject eff_takeinsmall;
        /// <summary>
        /// Tilted by rotate, and reset to zero by backtozero and at the end of back20.
        /// </summary>
        public GameObject mx; 
        /// <summary>
        /// One of "move", "back" or "back20"; it is first set in Start, so FixedUpdate relies on
        /// Start having run.
        /// </summary>
        private string status;       //铃铛状态

        /// <summary>
        /// Two-point leg followed through iTween.PointOnPath; replaced by updatepath, hitback and
        /// backtozero.
        /// </summary>
        private Vector3[] path;      //移动路线
        private float fresh_time;    //铃铛更新位置频率
        private float back_time;     //铃铛归位时间
        /// <summary>
        /// Set to 1 in Start; it is both the length of each leg toward B and the radius of the
        /// circle around (0,20) that A may not leave.
        /// </summary>
        private float d;             //铃铛A半径
        private float hit_cd, hit_cd_piece;//碰撞冻结时间
        /// <summary>
        /// time_piece marks the start of the current move leg and back_time_piece the start of the
        /// return to (0,20); hit_cd_piece does the same for the push-back.
        /// </summary>
        private float time_piece, back_time_piece;  //移动计时用

        /// <summary>
        /// Called when a C bell reaches A: plays effect sound 3 and spawns the small effect at A,
        /// 0.94 nearer on z, without removing A.
        /// </summary>
        public void takeinsmall()
        {
            control.GetComponent<mycontrol>().soundcontrol.playEffectSound(3);

            GameObject eff;
            eff = Instantiate(eff_takeinsmall);
            eff.transform.parent = transform.parent;
            eff.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z-0.94f);
        }
        //旋转
        private void rotate()
        {
            float xa, ya, xb, yb;
            xa = transform.localPosition.x;
            ya = transform.localPosition.y;
            xb = ballb.transform.localPosition.x;
            yb = ballb.transform.localPosition.y;

            // The tilt grows linearly once B is within 6.5 units: at distance 3.25 the factor
            // (6.5-3.25)/6.5 is 0.5, giving 15 degrees about x and 22.5 about y, with signs taken
            // from the side B lies on.
            float distance = Mathf.Sqrt(Mathf.Pow(xa - xb, 2) + Mathf.Pow(ya - yb, 2));
            float dx, dy;
            float distemp = 6.5f;
            if (distance < distemp)
            {
                if (xa - xb > 0)
                    dx = 1;
                else if (xa - xb < 0)
                    dx = -1;
                else
                    dx = 0;
                if (ya - yb > 0)
                    dy = 1;
                else if (ya - yb < 0)
                    dy = -1;
                else
                    dy = 0;

                mx.transform.localEulerAngles = new Vector3((distemp-distance) * 30 * dy / distemp, (distemp-distance) * 45 * dx / distemp, 0);
                // B gets the same x tilt but the opposite y tilt, and keeps its own z angle, which
                // createballb set from its spawn row.
                ballb.transform.localEulerAngles = new Vector3((distemp-distance) * 30 * dy / distemp, -1 * (distemp-distance) * 45 * dx / distemp, ballb.transform.localEulerAngles.z);
            }
            else
            {
                // Beyond 6.5 units both are levelled again.
                mx.transform.localEulerAngles = Vector3.zero;
                ballb.transform.localEulerAngles = new Vector3(0, 0, ballb.transform.localEulerAngles.z);
            }
        }
        //重新取得要走的路线
        private void updatepath()
        {
            Vector3[] tmppath = { transform.localPosition, ballb.transform.localPosition };
            float all_distance = Mathf.Sqrt(Mathf.Pow(tmppath[1].x - tmppath[0].x, 2) + Mathf.Pow(tmppath[1].y - tmppath[0].y, 2));

            // The fraction d/all_distance puts the leg's end d units from A along the line to B;
            // with B 4 units away that is 0.25 of the way.
            Vector3 newpos = iTween.PointOnPath(tmppath, d / all_distance);
            path = new Vector3[] { transform.localPosition, newpos };
        }
        //固定时间更新位置
        private void posfresh()
        {
            // Progress is the time since the leg began over fresh_time, so each leg is walked in
            // 0.5 s before updatepath aims a new one.
            Vector3 newpos = iTween.PointOnPath(path, (Time.time - time_piece) / fresh_time);

            // A only moves while the new point lies within d of (0,20); otherwise it holds still,
            // which keeps it near the centre.
            if (Mathf.Sqrt(Mathf.Pow(newpos.x, 2) + Mathf.Pow((newpos.y - 20), 2)) < d)
            {
                transform.localPosition = new Vector3(newpos.x, newpos.y, 0);
            }
            rotate();
        }
        //碰撞冻结时间
        private void posfresh2()
        {
            // Same circle check as posfresh, but timed over the push-back cooldown hit_cd copied
            // from B.
            Vector3 newpos = iTween.PointOnPath(path, (Time.time - hit_cd_piece) / hit_cd);

            if (Mathf.Sqrt(Mathf.Pow(newpos.x, 2) + Mathf.Pow((newpos.y - 20), 2)) < d)
            {
                transform.localPosition = new Vector3(newpos.x, newpos.y, 0);
            }
            rotate();
        }
        //碰撞后拉回来
        private void posfresh3()
        {
            // There is no circle check here, so A can reach (0,20) from wherever it stands.
            float timepercent = (Time.time - back_time_piece) / back_time;
            Vector3 newpos = iTween.PointOnPath(path, timepercent);
            transform.localPosition = new Vector3(newpos.x, newpos.y, 0);
        }

        //检查是否取得铃铛
        private void checktakein()
        {
            float xa, ya, xb, yb;
            xa = transform.localPosition.x;
            ya = transform.localPosition.y;
            xb = ballb.transform.localPosition.x;
            yb = ballb.transform.localPosition.y;

            float distance = Mathf.Sqrt(Mathf.Pow(xa - xb, 2) + Mathf.Pow(ya - yb, 2));
            // Pickup needs B within 0.1 units and B's script still enabled.
            if (distance <= 0.1 && ballb != null && ballb.GetComponent<ballb_control>().enabled)
            {
                control.GetComponent<mycontrol>().soundcontrol.playEffectSound(3);
                // takein on B schedules B's own removal, after which mycontrol spawns a fresh A
                // and B.
                ballb.GetComponent<ballb_control>().takein();
                GameObject eff;
                eff = Instantiate(eff_takein);
                eff.transform.parent = transform.parent;
                eff.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 0.94f);
                // A removes itself here; mycontrol.recreate creates its replacement.
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Called by B when it is struck: builds a leg that pushes A half of d away from B, along
        /// the line from B to A. With A at (0,20) and B at (3,24), the unit direction is
        /// (-0.6,-0.8), so the leg ends at (-0.3,19.6).
        /// </summary>
        public void hitback()
        {
            float xa, ya, xb, yb;
            xa = transform.localPosition.x;
            ya = transform.localPosition.y;
            xb = ballb.transform.localPosition.x;
            yb = ballb.transform.localPosition.y;


            float dx, dy;
            float dxtemp = Mathf.Abs(xa - xb);
            float dytemp = Mathf.Abs(ya - yb);
            float distance = Mathf.Sqrt(Mathf.Pow(dxtemp, 2) + Mathf.Pow(dytemp, 2));
            dx = dxtemp / distance;
            dy = dytemp / distance;
            int dix, diy;
            // When the coordinates are equal the sign is -1, but the matching component is then
            // zero, so it adds nothing.
            if (xa > xb)
                dix = 1;
            else
                dix = -1;
            if (ya > yb)
                diy = 1;
            else
                diy = -1;

            Vector3 bpos = new Vector3(xa + (d / 2) * dx * dix, ya + (d / 2) * dy * diy, 0);

            path = new Vector3[2] { transform.localPosition, bpos };
            hit_cd_piece = Time.time;
            // A stays in "back" for B's hit_cd, which B's Start sets to 0.25 s.
            hit_cd = ballb.GetComponent<ballb_control>().hit_cd;
            status = "back";
        }
        //铃铛归位
        public void backtozero()
        {
            // Called by mycontrol on a level-up: sends A back to (0,20) over back_time and levels
            // mx at once.
            path = new Vector3[2] { transform.localPosition, new Vector3(0, 20, 0) };
            status = "back20";
            back_time_piece = Time.time;
            mx.transform.localEulerAngles = Vector3.zero;
        }
        // Use this for initialization
        void Start()
        {
            // d, fresh_time and back_time are fixed here, and the first leg is aimed at B
            // immediately, so ballb must already be assigned when Start runs.
            d = 1f;
            fresh_time = 0.5f;
            back_time = 0.5f;
            time_piece = Time.time;
            updatepath();
            status = "move";
        }

        void FixedUpdate()
        {
            // Nothing moves until mycontrol sets start_flag, and a pause clears it.
            if (control.GetComponent<mycontrol>().start_flag)
            {
                if (status.CompareTo("move") == 0 && ballb != null)
                {
                    // Re-aim every fresh_time seconds and restart the leg clock.
                    if ((Time.time - time_piece) > fresh_time)
                    {
                        updatepath();
                        time_piece = Time.time;
                    }
                    posfresh();

                    checktakein();
                }
                else if (status.CompareTo("back") == 0 && ballb != null)
                {
                    // The switch back to move happens before posfresh2, so the last back step
                    // still runs on this tick.
                    if ((Time.time - hit_cd_piece) > hit_cd)
                    {
                        status = "move";
                    }
                    posfresh2();
                }
                else if (status.CompareTo("back20") == 0)
                {
                    // After back_time, mx is levelled again and chasing resumes.
                    if ((Time.time - back_time_piece) > back_time)
                    {
                        mx.transform.localEulerAngles = Vector3.zero;
                        status = "move";
                    }
                    posfresh3();
                }
            }
        }
    }
}
