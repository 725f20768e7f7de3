/*
 * Drives a B bell, which chases bell A at a steady speed from its spawn point stpos while a
 * 70-by-70 rectangle in TortaLinCamera's shakeAreas list follows it. When that area's avgShake
 * exceeds 5 outside the hit_cd cooldown, hitback pushes B back toward stpos for hit_during
 * seconds, nudges A away and counts the hit. After hit_time hits, mycontrol.recreate_b scores it,
 * and B then removes itself and its C bells. If B reaches A instead, A calls takein, which freezes
 * B and, 0.35 s later, has mycontrol.recreate respawn the set.
 */
using System;
using UnityEngine;

namespace AlviVan
{
    public class ballb_control : MonoBehaviour
    {
        //铃铛B控制
        public GameObject balla, ballc1, ballc2;    //铃铛A,C
        public GameObject control;   //游戏控制
        public float all_time;   //每趟游完时间
        /// <summary>
        /// Number of hits that scores this B, chosen by level in createballb.
        /// </summary>
        public int hit_time;     //几次撞击后取得铃铛
        /// <summary>
        /// Spawn point; push-backs head toward it and never pass it.
        /// </summary>
        public Vector3 stpos;    //对应取得铃铛的地方

        public GameObject eff_hit1; //撞击特效
        public GameObject eff_hit2; //取得铃铛特效
        public GameObject eff_takein; //铃铛完成特效
        public GameObject eff_glow;
        public GameObject[] eff_r;
        public GameObject[] eff_r_pos;

        /// <summary>
        /// Registered in Start and moved with B; destroy takes it out of the camera list.
        /// </summary>
        private TortaLinCamera.ShakeArea sa;
        private string status;       //铃铛状态
        private Vector3[] path, back_path;    //移动路径
        private float fresh_piece;   //更新时间
        private float time_piece;    //移动计时用
        /// <summary>
        /// Public so that A can copy it as its own push-back time.
        /// </summary>
        public float hit_cd;         //碰撞冻结
        private float hit_cd_piece;
        private float hit_during;    //碰撞移动时间
        /// <summary>
        /// Cleared by takein to stop all movement and hit checks while the pickup effect plays.
        /// </summary>
        private bool enable_f;
        private int hit_sum;
        //终结铃铛
        private void destroyself()
        {
            control.GetComponent<mycontrol>().recreate();
            destroy();
        }
        public void destroy()
        {
            // The area leaves the camera list together with B, and the C bells go with it.
            TortaLinManager.instance.webCamera.shakeAreas.Remove(sa);
            Destroy(gameObject);
            if(ballc1  != null)
                ballc1.GetComponent<ballc_control>().destroy();
            if (ballc2 != null)
                ballc2.GetComponent<ballc_control>().destroy();
        }
        //碰到特效
        public void takein()
        {
            GameObject eff;
            eff = Instantiate(eff_takein);
            eff.transform.parent = transform.parent;
            eff.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 0.94f);
            Invoke("destroyself",0.35f);
            enable_f = false;
        }
        //更新偵測範圍
        private void updateshakearea(int f)
        {
            if (f == 1)
            {
                sa = new TortaLinCamera.ShakeArea();
                TortaLinManager.instance.webCamera.shakeAreas.Add(sa);
            }
            // Linear map of local x: -6.1 gives 0 and 6.1 gives 570; y is flipped about 20, so
            // 24.3 gives 0 and 15.7 gives 410.
            float xratio = (transform.localPosition.x + 6.1f) / 12.2f * 570 *1;
            float yratio = (4.3f - (transform.localPosition.y - 20f)) / 8.6f * 410 *1;
            sa.position = new Rect(xratio, yratio, 70, 70);
        }
        //按固定速度更新位置
        private void posfresh()
        {
            // The path is rebuilt toward A's current position on every step, so B homes on A even
            // while A moves.
            path = new Vector3[2] { transform.localPosition, balla.transform.localPosition };
            Vector3 newpos = new Vector3();
            float distemp = Mathf.Sqrt(Mathf.Pow(path[1].x - path[0].x, 2) + Mathf.Pow(path[1].y - path[0].y, 2));
            // Scaling the leg time by distance makes each step a fixed length of
            // 16*fresh_piece/all_time, which is about 0.107 units when fresh_piece is 0.01 and
            // all_time is 1.5.
            float alltime = distemp * all_time / 16;
           
            newpos = iTween.PointOnPath(path, fresh_piece / alltime);

            transform.localPosition = new Vector3(newpos.x, newpos.y, 0);
        }
        //被碰撞到的位置更新
        private void posfresh2()
        {
            Vector3 newpos = new Vector3();
            //移动loading
            newpos = iTween.PointOnPath(back_path, (Time.time - hit_cd_piece) / hit_during);
            transform.localPosition = new Vector3(newpos.x, newpos.y, 0);
        }
        //被碰撞位置计算
        private void hitback()
        {
            Vector3[] tmppath = { transform.localPosition, stpos };
            float dertime = Mathf.Sqrt(Mathf.Pow(tmppath[1].x - tmppath[0].x, 2) + Mathf.Pow(tmppath[1].y - tmppath[0].y, 2));
            Vector3 newpos = new Vector3();

            float all_distance;
            // The knockback is 1 or 0.5 units, picked at random.
            int ran = UnityEngine.Random.Range(0, 2);
            if(ran == 0)
                all_distance = 1f;
            else
                all_distance = 0.5f;
            // If stpos is nearer than that, B stops at stpos: 0.6 units from stpos, a 1-unit knock
            // ends at stpos and a 0.5-unit one at 0.5/0.6 of the way.
            if (all_distance < dertime)
                newpos = iTween.PointOnPath(tmppath, all_distance / dertime);
            else
                newpos = stpos;

            back_path = new Vector3[2] { transform.localPosition, newpos };
            // A is pushed away from B at the same moment.
            balla.GetComponent<balla_control>().hitback();
            hit_sum++;
            if (hit_sum >= hit_time)
            {
                control.GetComponent<mycontrol>().soundcontrol.playEffectSound(1);
                GameObject eff;
                eff = Instantiate(eff_hit2);
                eff.transform.parent = transform.parent;
                eff.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 0.94f);
                // recreate_b runs before destroy, so the next B and C are linked to A first;
                // destroy then removes only this B's own C bells.
                control.GetComponent<mycontrol>().recreate_b();
                destroy();
            }
            else
            {
                GameObject ef;
                ef = Instantiate(eff_glow);
                ef.transform.parent = transform.parent;
                ef.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 0.978f);


                control.GetComponent<mycontrol>().soundcontrol.playEffectSound(0);
                GameObject eff;           
                eff = Instantiate(eff_hit1);
                eff.transform.parent = transform.parent;
                eff.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 0.94f);
            }
        }

        // Use this for initialization
        void Start()
        {
            // Steps fire once more than 0.01 s has passed since the last one; hit_cd_piece starts
            // at spawn time, so B cannot be struck in its first 0.25 s.
            fresh_piece = 0.01f;
            time_piece = Time.time;
            updateshakearea(1);
            hit_cd_piece = Time.time;
            hit_cd = 0.25f;
            hit_during = 0.2f;
            status = "move";
            enable_f = true;
            hit_sum = 0;
        }

        void FixedUpdate()
        {
            // enable_f stays false after takein, so a B being picked up no longer moves or takes
            // hits.
            if (control.GetComponent<mycontrol>().start_flag && enable_f)
            {
                if (status.CompareTo("move") == 0)
                {
                    if ((Time.time - time_piece) > fresh_piece)
                    {
                        posfresh();
                        time_piece = Time.time;

                        updateshakearea(0);
                    }
                    // A hit needs avgShake above 5 and the cooldown elapsed since the last hit or
                    // spawn.
                    if (sa.avgShake > 5 && (Time.time - hit_cd_piece) > hit_cd)
                    {
                        hitback();
                        hit_cd_piece = Time.time;
                        status = "back";
                    }
                }
                else if (status.CompareTo("back") == 0)
                {
                    // B moves back only during the first hit_during (0.2 s) of the cooldown, then
                    // waits until hit_cd (0.25 s) before chasing again.
                    if (((Time.time - hit_cd_piece) < hit_during) && (Time.time - time_piece) > fresh_piece)
                    {
                        posfresh2();
                        time_piece = Time.time;

                        updateshakearea(0);
                    }

                    if ((Time.time - hit_cd_piece) > hit_cd)
                    {
                        status = "move";
                    }
                }
            }

        }
    }
}
