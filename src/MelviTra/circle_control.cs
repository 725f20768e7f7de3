/*
 * Fades the alpha of a wheel light's _TintColor in when the active bag closest to its swing limit
 * nears it, and out when that bag swings away. status cycles through "w", "2y", "y" and "2w".
 * checkdis runs only in the settled "w" and "y" states and starts a fade, and FixedUpdate runs
 * each fade for turn_time before settling. Bags are read by index, with 0 and 2 as upward swings
 * and 1 and 3 as downward ones, matching bag_control.ind.
 */
using UnityEngine;

namespace MelviTra
{
    public class circle_control : MonoBehaviour
    {
        public GameObject[] bags;//循環包選擇 哪一個包最靠近感測範圍來確定
        public GameObject light;//車輪燈
        public string status;
        //用於亮度變色
        private float ty_piece;
        /// <summary>
        /// Start times of the current fade-in and fade-out, set when checkdis begins a fade.
        /// </summary>
        private float tw_piece;
        private float turn_time;

        private void turnyellow()
        {
            // Alpha rises linearly over turn_time, so 0.1 s into a 0.2 s fade gives 0.5; the
            // tint's RGB is kept unchanged.
            float a = (Time.time - ty_piece) / turn_time;
            Color tem = new Color(light.GetComponent<Renderer>().material.GetColor("_TintColor").r,
                light.GetComponent<Renderer>().material.GetColor("_TintColor").g,
                light.GetComponent<Renderer>().material.GetColor("_TintColor").b, a);
            light.GetComponent<Renderer>().material.SetColor("_TintColor", tem);

        }
        private void turnwhite()
        {
            // Mirror of turnyellow: 0.1 s into the fade gives 1 - 0.5 = 0.5.
            float a = 1f-(Time.time - tw_piece) / turn_time;
            Color tem = new Color(light.GetComponent<Renderer>().material.GetColor("_TintColor").r,
                light.GetComponent<Renderer>().material.GetColor("_TintColor").g,
                light.GetComponent<Renderer>().material.GetColor("_TintColor").b,a);
            light.GetComponent<Renderer>().material.SetColor("_TintColor", tem);

        }
        /// <summary>
        /// The distance to the limit is 80 - x for bags 0 and 2, and x - 280 for bags 1 and 3,
        /// where a reading of 0 counts as 360 so a bag at rest is far away. Bags in "wait" are
        /// skipped; if all are, tem stays -1 and nothing changes.
        /// </summary>
        private void checkdis()//判斷哪一個包最靠近感測範圍 再切換下次進行感測
        {
            int tem = -1;
            float tem2 = 360;
            for (int i = 0; i < bags.Length; i++)
            {
                if (bags[i].GetComponent<bag_control>().status != "wait")
                {
                    if (i == 0 || i == 2)
                    {
                        if (80 - bags[i].transform.localEulerAngles.x < tem2)
                        {
                            tem = i;
                            tem2 = 80 - bags[i].transform.localEulerAngles.x;
                        }
                    }
                    else
                    {
                        float t;
                        if (bags[i].transform.localEulerAngles.x <= 0)
                            t = 360;
                        else
                            t = bags[i].transform.localEulerAngles.x;
                        if (t - 280 < tem2)
                        {
                            tem = i;
                            tem2 = t - 280;
                        }
                    }
                }
            }
            if (tem == 0 || tem == 2)
            {
                // The gap between 78 and 75 keeps small movements near the limit from toggling the
                // light.
                if (bags[tem].transform.localEulerAngles.x > 78 && status.CompareTo("w") == 0)
                {
                    status = "2y";
                    ty_piece = Time.time;
                }
                else if (bags[tem].transform.localEulerAngles.x < 75 && status.CompareTo("y") == 0)
                {
                    status = "2w";
                    tw_piece = Time.time;
                }
            }
            else if (tem == 1 || tem == 3)
            {
                // For downward bags, the light turns on only while x is between 278 and 285, and
                // turns off once x falls below 275.
                if (bags[tem].transform.localEulerAngles.x > 278)
                {
                    if (bags[tem].transform.localEulerAngles.x < 285 && status.CompareTo("w") == 0)
                    {
                        status = "2y";
                        ty_piece = Time.time;
                    }
                }
                else if (bags[tem].transform.localEulerAngles.x < 275 && status.CompareTo("y") == 0)
                {
                    status = "2w";
                    tw_piece = Time.time;
                }
            }
        }
        // Start is called before the first frame update
        void Start()
        {
            status = "w";
            turn_time = 0.2f;
        }

        void FixedUpdate()
        {
            if (status == "2w")
            {
                if ((Time.time - tw_piece) < turn_time)
                { turnwhite(); }
                else
                { status = "w"; }
            }
            else if (status == "2y")
            {
                if ((Time.time - ty_piece) < turn_time)
                { turnyellow(); }
                else
                { status = "y"; }
            }
            else
            {
                checkdis();
            }
        }
    }
}
