/*
 * Spawns a hand target that the player must wave at. restart turns the hand's world position into
 * two 80-pixel shake areas on the shared web camera, then wakeup starts the timer and animation
 * half a second later. Update counts frames where the two areas move apart; more than ten such
 * frames scores a point, while reaching time_stay deducts one. Either way, both areas are removed
 * and the object is destroyed half a second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace TorraLor
{
    public class handcontrol : MonoBehaviour
    {
        public GameObject hand_eff;//消失特效
        public float time_stay;//停留时间
        public GameObject[] surfaces;//图片数据组
        public Material m_diff;//漏网之鱼
        public Material m_outside;//触碰之后变成的图片

        public GameObject ani;
        public GameObject control;

        /// <summary>
        /// These stay null until restart runs. Update reads them only after wakeup sets f, and
        /// restart schedules wakeup after creating them.
        /// </summary>
        private TortaLinCamera.ShakeArea sa1, sa2;
        private float start_time;
        /// <summary>
        /// True only while the hand waits to be waved. It is cleared on success or timeout, so each
        /// hand resolves once.
        /// </summary>
        private bool f;
        private int count;

        //消失
        private void effclear()
        {
            disappear();
        }
        void disappear()
        {
            // Both areas are unregistered before destroying, so the camera stops sampling them.
            TortaLinManager.instance.webCamera.shakeAreas.Remove(sa1);
            TortaLinManager.instance.webCamera.shakeAreas.Remove(sa2);
            UnityEngine.Object.Destroy(gameObject);
        }
        void wakeup()
        {
            count = 0;
            f = true;
            start_time = Time.time;
            ani.GetComponent<Animation>().Play();
        }
        //一个restart 开启一个手掌
        public void restart()
        {
            float intervalX, intervalY, initialY;
            if (transform.position.y > 20) initialY = 4;
            else
                initialY = 5;
            if (transform.position.x > 0)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                intervalX = 10;
            }
            else
            {
                intervalX = 5;
            }
            sa1 = new TortaLinCamera.ShakeArea();
            // At x = 0 with intervalX 5, (0 + 5) / 10 * 560 = 280, plus 90 gives 370. So sa1 sits
            // 90 pixels right of sa2.
            float Xposition = (transform.position.x + intervalX) / (intervalX * 2) * 560 + 90;
            // At y = 20 with initialY 5, 5 / 10 * 400 = 200. A higher world y gives a smaller
            // pixel y.
            float Yposition = (initialY - (transform.position.y - 20)) / (initialY * 2) * 400;
            sa1.position = new Rect(Xposition, Yposition, 80, 80);
            TortaLinManager.instance.webCamera.shakeAreas.Add(sa1);
            sa1.useCenter = true;
            sa1.useDirection = true;


            sa2 = new TortaLinCamera.ShakeArea();
            Xposition = (transform.position.x + intervalX) / (intervalX * 2) * 560;
            Yposition = (initialY - (transform.position.y - 20)) / (initialY * 2) * 400;
            sa2.position = new Rect(Xposition, Yposition, 80, 80);
            TortaLinManager.instance.webCamera.shakeAreas.Add(sa2);
            sa2.useCenter = true;
            sa2.useDirection = true;
            Invoke("wakeup", 0.5f);
        }

        void Start()
        {
        }


        void Update()
        {
            if (f)
            {
                if ((Time.time - start_time) < time_stay)
                {
                    if (sa1.direction.x < 0 && sa2.direction.x > 0)
                    {
                        count++;
                    }

                    // This check runs before the reset below, so the frame that passes ten still
                    // succeeds.
                    if (count > 10)
                    {
                        control.GetComponent<mycontrol>().soundcontrol.playEffectSound(1);
                        GameObject temp1 = Instantiate(hand_eff);
                        temp1.transform.parent = transform.parent;
                        temp1.transform.localPosition = transform.localPosition;
                        Invoke("effclear", 0.5f);
                        control.GetComponent<mycontrol>().score_plus();
                        count = 0;
                        f = false;
                    }
                    // Stillness in either area restarts the count.
                    if (sa1.shake == 0 || sa2.shake == 0)
                    {
                        count = 0;
                    }
                }
                else
                {
                    f = false;
                    for (int i = 0; i < surfaces.Length; i++)
                    {
                        surfaces[i].gameObject.GetComponent<Renderer>().material = m_diff;
                        // Index 1 requires each surface to carry at least two changeALPHA_once
                        // components.
                        surfaces[i].GetComponents<changeALPHA_once>()[1].enabled = true;
                        surfaces[i].GetComponents<changeALPHA_once>()[1].clear();
                        surfaces[i].GetComponents<changeALPHA_once>()[1].runonce();
                    }//界面背景渐变
                    ani.GetComponent<Animation>().Stop();
                    control.GetComponent<mycontrol>().score_minus();
                    Invoke("disappear", 0.5f);
                }
            }
        }
    }
}
