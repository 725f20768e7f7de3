/*
 * Holds the order state shared by a group of balls. `now` is the next point expected, `capability`
 * is the number of points, and `getpoint` is 0 while unscored, 1 once scored and -1 once
 * penalised.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorraLor
{
    public class ballgroup : MonoBehaviour
    {
        public int now = 0;
        public int capability = 0;
        public int getpoint = 0;

        public List<GameObject> balls = new List<GameObject>();

        /// <summary>
        /// Expects `balls` to be indexed by point. It turns red each ball before `end` that is
        /// still lit.
        /// </summary>
        public void wrong_order(int end)
        {
            for (int i = 0; i < end; i++)
            {
                if (balls[i].GetComponent<ballcontrol>().enshake)
                {
                    balls[i].GetComponent<ballcontrol>().turnred();
                }
            }
        }

        // Use this for initialization
        void Start()
        {
            getpoint = 0;
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
