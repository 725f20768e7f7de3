/*
 * Controls two launcher circles and fires balls from whichever is open. l_status and r_status
 * track whether the left and right circles are open. updatecircle opens them by level, and
 * backcircle closes or reopens one side, playing the matching animation clip only when its flag
 * changes. createball takes a ball from the pool, places it at the chosen side and calls its
 * restart to launch it.
 */
using UnityEngine;

namespace ValnoLia
{
    public class circle_control : MonoBehaviour
    {
        public GameObject left_c;
        public GameObject right_c;
        public GameObject pool_ball;
        public GameObject pool_eff2;
        bool l_status;
        bool r_status;
        


        /// <summary>
        /// i values 0 and 1 play 收回 on the left or right circle and clear its flag, while 2 and 3
        /// play 张开 and set it. A request that matches the current state does nothing.
        /// </summary>
        public void backcircle(int i)
        {
            if (i == 0 && l_status)
            {
                left_c.GetComponent<Animation>().Play("收回");
                l_status = false;
            }
            else if (i == 1 && r_status)
            {
                right_c.GetComponent<Animation>().Play("收回");
                r_status = false;
            }
            else if (i == 2 && !l_status)
            {
                left_c.GetComponent<Animation>().Play("张开");
                l_status = true;
            }
            else if (i == 3 && !r_status)
            {
                right_c.GetComponent<Animation>().Play("张开");
                r_status = true;
            }
        }

        /// <summary>
        /// Level 1 opens the left circle, level 2 the right, and any other level both; the flags
        /// are set without checking their previous values.
        /// </summary>
        public void updatecircle(int level)
        {
            if(level == 1)
            {
                left_c.GetComponent<Animation>().Play("张开");
                l_status = true;
            }
            else if(level == 2)
            {
                right_c.GetComponent<Animation>().Play("张开");
                r_status = true;
            }
            else
            {
                left_c.GetComponent<Animation>().Play("张开");
                right_c.GetComponent<Animation>().Play("张开");
                l_status = true;
                r_status = true;
            }
        }

        public void createball(GameObject control)
        {
            // The side is random when both circles are open and the open one otherwise. With
            // neither open, r stays −1, the ball keeps its (100, 100, 100) spawn position, and
            // ball_control treats towards −1 as a push toward +x.
            int r = -1;
            if(l_status && r_status)
            {
                r = Random.Range(0, 2);
            }
            else if(l_status)
            {
                r = 0;
            }
            else if(r_status)
            {
                r = 1;
            }
            PoolGameObject k = pool_ball.GetComponent<GameObjectPool>().Alloc(transform.parent, new Vector3(100, 100, 100));
            GameObject b = k.gameObject;
            if(r == 0)
            {
                b.transform.localPosition = new Vector3(-3.32f, 13.6f, 2.3f);
            }
            else if(r == 1)
            {
                b.transform.localPosition = new Vector3(3.32f, 13.6f, 2.3f);
            }
            // These fields are set before restart so that the ball's FixedUpdate finds its
            // controller.
            b.GetComponent<ball_control>().control = control;
            b.GetComponent<ball_control>().towards = r;
            b.GetComponent<ball_control>().pool_eff2 = pool_eff2;
            b.GetComponent<ball_control>().restart();
        }
        // Use this for initialization
        void Start()
        {
            l_status = false;
            r_status = false;
        }

        // Update is called once per frame
        void Update()
        {

        }

    }
}
