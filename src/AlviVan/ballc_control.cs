/*
 * Drives a C bell that flies straight from its spawn to (0,20) over all_time seconds while a
 * 25-by-25 rectangle in TortaLinCamera's shakeAreas follows it. If it comes within 0.68 of bell A,
 * mycontrol.score_minus costs the player points and A shows its small effect. An avgShake above 5
 * instead knocks it off toward the side of the screen it is on and removes it 2 s later. mycontrol
 * spawns these from level 4 on and links them to the current A and B.
 */
using System;
using UnityEngine;

namespace AlviVan
{
    public class ballc_control : MonoBehaviour
    {
        //铃铛C控制
        public GameObject balla;     //连结铃铛
        public GameObject control;   //游戏控制
        public GameObject eff_hit;   //撞击铃铛A特效

        /// <summary>
        /// Set from mycontrol's move_time, which is 1.5 or 1.0 s.
        /// </summary>
        public float all_time;       //直走几秒穿过框框
        private TortaLinCamera.ShakeArea sa;
        private Vector3[] path;      //移动路径
        private float time_piece;    //移动计时
        /// <summary>
        /// True while flying at A; false once struck, which switches to the 0.25 s knock-off leg.
        /// </summary>
        private bool enab;

        //更新偵測範圍
        private void updateshakearea(int f)
        {
            if (f == 1)
            {
                sa = new TortaLinCamera.ShakeArea();
                TortaLinManager.instance.webCamera.shakeAreas.Add(sa);
            }
            // x from -6.6 to 6.6 maps to 0 to 615; y is flipped about 20, so 24.9 maps to 0 and
            // 15.1 to 455.
            float xratio = (transform.localPosition.x + 6.6f) / 13.2f * 615 *1;
            float yratio = (4.9f - (transform.localPosition.y - 20f)) / 9.8f * 455 *1;
            sa.position = new Rect(xratio, yratio, 25, 25);
        }
        //检测是否撞倒铃铛a
        private void checka()
        {
            if (balla == null)
                destroy();
            else
            {
                float xa, ya, xb, yb;
                xb = transform.localPosition.x;
                yb = transform.localPosition.y;
                xa = balla.transform.localPosition.x;
                ya = balla.transform.localPosition.y;

                float distance = Mathf.Sqrt(Mathf.Pow(xa - xb, 2) + Mathf.Pow(ya - yb, 2));
                // Within 0.68 units counts as touching A, and half the time it also queues voice
                // clip 8.
                if (distance <= 0.68)
                {
                    int ran = UnityEngine.Random.Range(0, 2);
                    if(ran == 0)
                        control.GetComponent<mycontrol>().speak.Enqueue(8);

                    // score_minus deducts only if the score stays at or above the current level's
                    // floor.
                    control.GetComponent<mycontrol>().score_minus();
                    balla.GetComponent<balla_control>().takeinsmall();
                    destroy();
                }
            }
        }

        public void destroy()
        {
            // The camera area is removed together with the bell.
            TortaLinManager.instance.webCamera.shakeAreas.Remove(sa);
            Destroy(gameObject);
        }

        // Use this for initialization
        void Start()
        {
            updateshakearea(1);
            // The path targets the fixed point (0,20), where mycontrol spawns A, not A's live
            // position.
            path = new Vector3[2] { transform.localPosition, new Vector3(0, 20, 0) };
            time_piece = Time.time;
            enab = true;
        }

        void FixedUpdate()
        {

            if (control.GetComponent<mycontrol>().start_flag)
            {
                if (enab)
                {
                    // Progress is the time since spawn over all_time, so the bell reaches (0,20)
                    // after all_time seconds.
                    Vector3 newpos = iTween.PointOnPath(path, (Time.time - time_piece) / all_time);
                    transform.localPosition = new Vector3(newpos.x, newpos.y, 0);

                    updateshakearea(0);

                    // The touch check runs before the hit check on each tick.
                    checka();
                    //被打到
                    if (sa.avgShake > 5)
                    {
                        control.GetComponent<mycontrol>().soundcontrol.playEffectSound(2);

                        GameObject eff;
                        eff = Instantiate(eff_hit);
                        eff.transform.parent = transform.parent;
                        eff.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 0.94f);
                        // The trail turns on only once the bell is knocked off.
                        GetComponent<TrailRenderer>().enabled = true;
                        //轨迹

                        if (transform.localPosition.x > 0)
                        {
                            int ranx = UnityEngine.Random.Range(0, 2);
                            if (ranx == 0)
                                path = new Vector3[2] { transform.localPosition, new Vector3(8.5f, 26, 0) };
                            else
                                path = new Vector3[2] { transform.localPosition, new Vector3(8.5f, 14, 0) };
                        }
                        else
                        {
                            int ranx = UnityEngine.Random.Range(0, 2);
                            if (ranx == 0)
                                path = new Vector3[2] { transform.localPosition, new Vector3(-8.5f, 26, 0) };
                            else
                                path = new Vector3[2] { transform.localPosition, new Vector3(-8.5f, 14, 0) };
                        }
                        // Removal is scheduled, and time_piece is restarted so the knock-off leg
                        // starts now.
                        Invoke("destroy", 2.0f);

                        time_piece = Time.time;
                        enab = false;
                    }
                }
                else
                {
                    Vector3 newpos = iTween.PointOnPath(path, (Time.time - time_piece) / 0.25f);
                    transform.localPosition = new Vector3(newpos.x, newpos.y, 0);
                }
            }
        }
    }
}
