/*
 * Runs one ball in an ordered hit sequence. `restart` registers a webcam shake area for the ball,
 * fades it in, and staggers its start by `point`. `wakeup` follows, then `light_app`, which opens
 * a timed window. During that window, `Update` treats a shake as a hit and compares `point` with
 * the group's `now` to decide whether the hit was in order, then scores and queues speech through
 * `mycontrol`. After the window, `Update` fades the ball out, and `disappear` unregisters the area
 * and destroys the ball. The ball holding the last point also destroys the group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorraLor
{
    public class ballcontrol : MonoBehaviour
    {
        /// <summary>
        /// Must carry a `ballgroup`, which holds the order state shared by the balls.
        /// </summary>
        public GameObject group;
        public int mode;
        /// <summary>
        /// This ball's place in the hit order. `Update` compares it with `ballgroup.now`, and
        /// `restart` uses it to stagger timing.
        /// </summary>
        public int index;
        public int point;
        /// <summary>
        /// Hits count only while less than `time_stay` - 0.5 seconds have passed since `light_app`.
        /// For example, a value of 3 gives a 2.5-second window.
        /// </summary>
        public float time_stay;

        public GameObject ani;
        public GameObject light;
        public GameObject[] surfaces;
        public GameObject[] ball_in;
        public Material m_diff;
        public Material m_diff_red;
        public Material m_outside;
        public Material m_outside_wrong;

        public GameObject eff_bomb;
        public GameObject eff_wrong;

        public GameObject control;
        /// <summary>
        /// Added to the camera's list in `restart` and removed in `disappear`. `Update` reads its
        /// `shake` value.
        /// </summary>
        private TortaLinCamera.ShakeArea sa;

        float start_time;
        /// <summary>
        /// Gates the whole of `Update`. It is true only from `light_app` until the window times out
        /// or `disappear` runs.
        /// </summary>
        private bool f;

        /// <summary>
        /// Set to "blue", "black" or "red". Only "red" changes the fade-out material.
        /// </summary>
        string status;
        /// <summary>
        /// True while the ball is lit and hittable. `ballgroup.wrong_order` reads it to find
        /// earlier balls that are still lit.
        /// </summary>
        public bool enshake;

        /// <summary>
        /// Called by name through `Invoke`, so renaming this method silently breaks the timing
        /// chain.
        /// </summary>
        private void light_app()
        {
            light.SetActive(true);
            start_time = Time.time;
            f = true;
            enshake = true;
        }

        private void wakeup()
        {
            for (int i = 0; i < surfaces.Length; i++)
            {
                surfaces[i].gameObject.GetComponent<Renderer>().material = m_outside;
            }
            // Plays the first clip at normal speed and queues the looping clip after it.
            ani.GetComponent<Animation>().Play("开始变身");
            ani.GetComponent<Animation>()["开始变身"].speed = 1.0f;
            ani.GetComponent<Animation>().PlayQueued("变身抖动循环");
            Invoke("light_app", 0.5f);
        }

        /// <summary>
        /// The entry point that starts the ball. Its `Invoke` chain is `wakeup` after 0.5 + 0.1 ×
        /// `point` seconds, then `light_app` 0.5 seconds later.
        /// </summary>
        public void restart()
        {
            //此处统一设置合法区域
            sa = new TortaLinCamera.ShakeArea();
            // Worked example: a world x of -6 maps to 0, 0 maps to 295, and 6 maps to 590.
            float x = ((this.transform.position.x + 6.0f) / 12.0f) * 590;
            // Worked example: a world y of 20 maps to 215, and 24 maps to 0.
            float y = ((4 - (this.transform.position.y - 20.0f)) / 8.0f) * 430;
            sa.position = new Rect(x, y, 50, 50);
            TortaLinManager.instance.webCamera.shakeAreas.Add(sa);

            ani.GetComponent<Animation>().Play("开始变身");
            status = "blue";
            // Speed 0 holds the clip on its first frame until `wakeup` sets the speed to 1.
            ani.GetComponent<Animation>()["开始变身"].speed = 0.0f;
            for (int i = 0; i < surfaces.Length; i++)
            {

                surfaces[i].gameObject.GetComponent<Renderer>().material = m_diff;
                surfaces[i].gameObject.GetComponent<Renderer>().material.color = new Color(m_diff.color.r, m_diff.color.g, m_diff.color.b, 0f);

                // Component index 0 does the fade-in and index 1 does the fade-out, so the order
                // of components on each surface matters.
                surfaces[i].GetComponents<changeALPHA_once>()[0].enabled = true;
                surfaces[i].GetComponents<changeALPHA_once>()[0].clear();
                surfaces[i].GetComponents<changeALPHA_once>()[0].runonce();
            }
            // Staggers the balls: point 0 wakes after 0.5 seconds and point 3 after 0.8 seconds.
            Invoke("wakeup", 0.5f + 0.1f * point);
        }

        void disappear()
        {
            TortaLinManager.instance.webCamera.shakeAreas.Remove(sa);
            f = false;
            enshake = false;
            light.SetActive(false);
            // The ball with the last point destroys the group. With a capability of 4, that is
            // point 3.
            if (point == group.GetComponent<ballgroup>().capability - 1)
            {
                Destroy(group);
            }
            Destroy(this.gameObject);

        }

        /// <summary>
        /// Called from `ballgroup.wrong_order`. Clearing `enshake` makes the ball unhittable and
        /// skips the unhit clip at timeout, and "red" switches the fade-out material to
        /// `m_diff_red`.
        /// </summary>
        public void turnred()
        {
            for (int i = 0; i < surfaces.Length; i++)
            {
                surfaces[i].gameObject.GetComponent<Renderer>().material = m_outside_wrong;
            }
            for (int i = 0; i < ball_in.Length; i ++)
            {
                ball_in[i].gameObject.GetComponent<Renderer>().material = m_outside_wrong;
            }
            ani.GetComponent<Animation>().Play("循环中被错误击打结束");
            eff_wrong.SetActive(true);
            enshake = false;
            light.SetActive(false);
            status = "red";
        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (f)
            {
                if (Time.time - start_time < time_stay - 0.5f)
                {
                    // Clearing `enshake` below means each ball registers at most one hit.
                    if (sa.shake > 2 && enshake && control.GetComponent<mycontrol>().start_flag)
                    {
                        // Read before the increment below, so `x` is the point the group expected.
                        int x = group.GetComponent<ballgroup>().now;
                        ani.GetComponent<Animation>().Play("循环中被正确击打");

                        for (int i = 0; i < ball_in.Length; i++)
                        {
                            ball_in[i].GetComponent<changeALPHA_once>().enabled = true;
                            ball_in[i].GetComponent<changeALPHA_once>().clear();
                            ball_in[i].GetComponent<changeALPHA_once>().runonce();
                        }

                        for (int i = 0; i < surfaces.Length; i++)
                        {
                            surfaces[i].gameObject.GetComponent<Renderer>().material = m_diff;
                            surfaces[i].gameObject.GetComponent<Renderer>().material.color = new Color(m_diff.color.r, m_diff.color.g, m_diff.color.b, 1f);
                        }
                        eff_bomb.SetActive(true);
                        if (point == x)
                        {
                            control.GetComponent<mycontrol>().soundcontrol.playEffectSound(0);
                            group.GetComponent<ballgroup>().now += 1;
                            // The group scores once, when `getpoint` goes from 0 to 1. A group
                            // already penalised has `getpoint` of -1 and never scores.
                            if (group.GetComponent<ballgroup>().now == group.GetComponent<ballgroup>().capability && group.GetComponent<ballgroup>().getpoint == 0)
                            {
                                control.GetComponent<mycontrol>().score_plus();
                                group.GetComponent<ballgroup>().getpoint = 1;
                                control.GetComponent<mycontrol>().hit_count += 1;
                                // After a wrong hit, the next even `hit_count` queues 4 and clears
                                // the flag. Otherwise, every fourth completed group queues 1, 2 or
                                // 3, because the integer `Random.Range` excludes its maximum.
                                if (control.GetComponent<mycontrol>().hit_wrong && control.GetComponent<mycontrol>().hit_count % 2 == 0)
                                {
                                    control.GetComponent<mycontrol>().speak.Enqueue(4);
                                    control.GetComponent<mycontrol>().hit_wrong = false;
                                }
                                else if (control.GetComponent<mycontrol>().hit_count % 4 == 0)
                                {
                                    int tmp = Random.Range(0, 3);
                                    control.GetComponent<mycontrol>().speak.Enqueue(1 + tmp);
                                }


                            }
                        }
                        else
                        {
                            control.GetComponent<mycontrol>().soundcontrol.playEffectSound(2);
                            // Queues 8 half the time, and never when it is already queued.
                            if (!control.GetComponent<mycontrol>().speak.Contains(8)){
                                int tmp = Random.Range(0, 2);
                                if( tmp == 0)
                                    control.GetComponent<mycontrol>().speak.Enqueue(8);
                            }

                            // Skips the expected point ahead past this ball. Earlier balls that
                            // are still lit turn red.
                            group.GetComponent<ballgroup>().now = point + 1;
                            group.GetComponent<ballgroup>().wrong_order(point);
                            // The penalty applies once per group.
                            if (group.GetComponent<ballgroup>().getpoint != -1)
                            {
                                control.GetComponent<mycontrol>().score_minus();
                                group.GetComponent<ballgroup>().getpoint = -1;
                                control.GetComponent<mycontrol>().hit_wrong = true;
                                control.GetComponent<mycontrol>().hit_count = 0;
                            }
                        }
                        light.SetActive(false);
                        enshake = false;
                        status = "black";
                    }
                }
                else
                {
                    // Clearing `f` makes this timeout branch run only once.
                    f = false;
                    // `enshake` is still true only when the ball was neither hit nor turned red.
                    if (enshake)
                    {
                        ani.GetComponent<Animation>().Play("循环中没被击打消失");
                    }
                    for (int i = 0; i < surfaces.Length; i++)
                    {
                        if (status.CompareTo("red") == 0)
                        {
                            surfaces[i].gameObject.GetComponent<Renderer>().material = m_diff_red;
                        }
                        else
                        {
                            surfaces[i].gameObject.GetComponent<Renderer>().material = m_diff;
                        }
                        surfaces[i].GetComponents<changeALPHA_once>()[1].enabled = true;
                        surfaces[i].GetComponents<changeALPHA_once>()[1].clear();
                        surfaces[i].GetComponents<changeALPHA_once>()[1].runonce();
                    }
                    Invoke("disappear", 0.5f);
                }
            }

        }
    }
}
