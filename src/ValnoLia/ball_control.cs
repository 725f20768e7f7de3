/*
 * Drives one pooled ball launched by circle_control. restart sends the ball upward, registers a
 * camera shake area and schedules the ball's release 2 s later. On each fixed step the shake area
 * follows the ball, and after the first second a shake level above 2 pushes the ball sideways once
 * and spawns an effect. The first collision with one of six named wall pieces clears that piece
 * through the controller's wall_control. A ball released without any such hit resets the walls and
 * changes a UI color instead.
 */
using System.Collections.Generic;
using UnityEngine;
using static TortaLinCamera;

namespace ValnoLia
{
    public class ball_control : MonoBehaviour
    {
        public GameObject control;
        public int towards;
        public GameObject pool_eff2;
        /// <summary>
        /// Set by the first counted wall hit; later collisions are ignored.
        /// </summary>
        bool hit_f;
        /// <summary>
        /// Ensures the shake push happens only once per launch.
        /// </summary>
        bool hit_count;
        float start_time;
        /// <summary>
        /// This ball's entry in the camera's shake area list; replaced on each restart and removed
        /// on release.
        /// </summary>
        TortaLinCamera.ShakeArea sa;
        void OnCollisionEnter(Collision collision)
        {
            if (!hit_f)
            {
                string hit_parent_n;
                // Walls are matched by the name of the collided object's parent, through a fixed
                // map to indices 0–5. Any other name returns without setting hit_f, so a later
                // wall hit still counts.
                hit_parent_n = collision.transform.parent.name;
                int Level;
                Level = control.GetComponent<mycontrol>().level;
                if (hit_parent_n.CompareTo("big_l") == 0)
                {
                    control.GetComponent<mycontrol>().wall.GetComponent<wall_control>().clear1wall(0);
                }
                else if (hit_parent_n.CompareTo("big_r") == 0)
                {
                    control.GetComponent<mycontrol>().wall.GetComponent<wall_control>().clear1wall(1);
                }
                else if (hit_parent_n.CompareTo("small_l1") == 0)
                {
                    control.GetComponent<mycontrol>().wall.GetComponent<wall_control>().clear1wall(2);
                }
                else if (hit_parent_n.CompareTo("small_l2") == 0)
                {
                    control.GetComponent<mycontrol>().wall.GetComponent<wall_control>().clear1wall(3);
                }
                else if (hit_parent_n.CompareTo("small_r1") == 0)
                {
                    control.GetComponent<mycontrol>().wall.GetComponent<wall_control>().clear1wall(4);
                }
                else if (hit_parent_n.CompareTo("small_r2") == 0)
                {
                    control.GetComponent<mycontrol>().wall.GetComponent<wall_control>().clear1wall(5);
                }
                else
                {
                    return;
                }
                hit_f = true;
            }
        }

        
        void destroy_itself()
        {
            // The penalty applies only while the game runs and no wall was hit; the shake area is
            // removed and the ball is returned to its pool in every case.
            if(control.GetComponent<mycontrol>().start_flag)
            {
                if (!hit_f)
                {
                    control.GetComponent<mycontrol>().wall.GetComponent<wall_control>().reset1wall();
                    control.GetComponent<mycontrol>().uicontrol.changeColor();
                }
            }
            TortaLinManager.instance.webCamera.shakeAreas.Remove(sa);
            GetComponent<PoolGameObject>().ReleaseObject();
        }

        void updateshakearea(int f)
        {
            if(f == 1)
            {
                sa = new ShakeArea();
                TortaLinManager.instance.webCamera.shakeAreas.Add(sa);
            }
            
            // Maps local x from −6.9..6.9 to 0..600 and local y from 24.9..15.1 to 0..440, with y
            // flipped. A ball at (0, 20) lands at (300, 220), and the 40×40 rect starts from that
            // corner.
            float x = ((transform.localPosition.x + 6.9f) / 13.8f) * 600;
            float y = ((4.9f - (transform.localPosition.y - 20)) / 9.8f) * 440;
            Rect newarea = new Rect(x, y, 40, 40);
            sa.position = newarea;
        }
        void checkshake()
        {
            if(sa.shake > 2 && !hit_count)
            {
                hit_count = true;
                // towards 0 pushes toward −x, and any other value pushes toward +x.
                if (towards == 0)
                {
                    GetComponent<Rigidbody>().AddForce(-1500, 0, 0);
                }
                else
                {
                    GetComponent<Rigidbody>().AddForce(1500, 0, 0);
                }
                PoolGameObject k = pool_eff2.GetComponent<GameObjectPool>().Alloc(transform.parent, transform.localPosition);
            }
        }
        public void restart()
        {
            // Upward launch speed. restart must run after allocation and before FixedUpdate, since
            // it creates sa.
            GetComponent<Rigidbody>().velocity = new Vector3(0, 23, 0);
            Invoke("destroy_itself", 2f);
            hit_f = false;
            hit_count = false;
            updateshakearea(1);
            start_time = Time.time;
        }
        void Start()
        {
        }

        void FixedUpdate()
        {
            if(control.GetComponent<mycontrol>().start_flag)
            {
                updateshakearea(0);
                // Shake is ignored for the first second after launch.
                if (Time.time - start_time > 1f)
                {
                    checkshake();
                }
            }
        } 

    }
}
