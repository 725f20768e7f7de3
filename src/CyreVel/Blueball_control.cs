/*
 * Spawns one blue-ball target at a time at a random corner, wires it to the shared objects, and
 * spawns the next one 1.5 s after that ball calls createnew. blue_ball_start must run first,
 * because it fills the corner table and sets pos to -1. Update tries one voice prompt when a ball
 * has gone 5 s without a new spawn.
 */
using UnityEngine;
using CYVATO;
namespace CyreVel
{
    public class Blueball_control : MonoBehaviour
    {
        public GameObject control;
        public soundControl soundcontrol;
        public GameObject pool_eff;
        public GameObject blue_ball_p;
        private GameObject blueball;
        private Vector3[] pos_start;
        public int pos;
        private bool start;
        private float start_time;
        private float newball_time;
        private bool help_f;
        private void pos_setting()
        {
            pos_start = new Vector3[] { new Vector3(-4.6f, 23f, 0), new Vector3(-4.6f, 16.5f, 0), new Vector3(4.6f, 23f, 0), new Vector3(4.6f, 16.5f, 0) };
        }

        /// <summary>
        /// Random.Range(0, 4) returns 0–3. Redrawing until the value differs from pos means two
        /// balls in a row never share a corner, and pos = -1 accepts the first draw.
        /// </summary>
        private void choose_pos()
        {
            int p;
            while (true)
            {
                p = Random.Range(0, 4);
                if (p != pos)
                    break;
            }
            pos = p;
            blueball = Instantiate(blue_ball_p);
            blueball.transform.parent = transform;
            blueball.transform.localPosition = pos_start[pos];
            blueball.GetComponent<Blueball_self_control>().control = control;
            blueball.GetComponent<Blueball_self_control>().blueball_control = this.gameObject;
            blueball.GetComponent<Blueball_self_control>().pool_eff = pool_eff;
            newball_time = Time.time;
            // Arms the one-time prompt in Update for this ball.
            help_f = true;
        }
        public void createnew()
        {
            Invoke("choose_pos", 1.5f);
        }
        public void blue_ball_start()
        {
            pos_setting();
            pos = -1;
            control.GetComponent<mycontrol>().hit_count = 0;
            Invoke("choose_pos", 1f);
            start = true;
        }
        // Use this for initialization
        void Start()
        {
            start = false;
        }

        // Update is called once per frame
        void Update()
        {
            if (start && Time.time - start_time > 0.7f && control.GetComponent<mycontrol>().start_flag && help_f && Time.time - newball_time > 5)
            {
                if (!soundcontrol.AtGameAudioSource.isPlaying)
                {
                    // Random.Range(1, 3) picks clip 1 or 2. help_f is cleared even when the source
                    // was busy, so each ball gets one attempt.
                    soundcontrol.playAtGameSound(Random.Range(1, 3));
                }
                help_f = false;
            }
        }
    }
}
