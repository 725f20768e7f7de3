/*
 * Drives one pooled ball through a cycle of string-coded states that Update polls each frame,
 * reacting to motion values read from a webcam shake rectangle that follows the ball on screen.
 * restart claims a free slot in the static mycontrol.pos_f occupancy array shared by every ball,
 * places the ball and registers its rectangle, and this must happen before Update reads that
 * rectangle. A touch while floating ("y_f") adds score. It then either removes the ball once
 * hit_time hits are reached, or shrinks it away, moves it to a new slot and sends it along a path
 * from ball_configure. A touch during that flight ("r_x") costs score and adds one required hit,
 * and when the flight ends the ball plays its shrink animation and floats again.
 */
using UnityEngine;

namespace GaltaFen
{
    public class ball : MonoBehaviour
    {
        public GameObject control;
        public GameObject outside;
        public GameObject ani_0;
        public GameObject ani_1;
        public GameObject[] mater;
        public Material[] ball_m;
        public GameObject root;
        public GameObject pool_boom;
        public GameObject pool_red;
        public GameObject pool_yellow;
        public GameObject xffect1;
        public GameObject xffect2;


        /// <summary>
        /// Hits needed in the floating state before the ball is removed; each hit during flight
        /// raises it by one.
        /// </summary>
        public int hit_time;
        /// <summary>
        /// Seconds a flight lasts; also the divisor that turns elapsed time into the 0 to 1 path
        /// fraction.
        /// </summary>
        public float x_time;
        public float f_time;
        /// <summary>
        /// Added to the score for a floating hit and subtracted for a hit during flight.
        /// </summary>
        public int score_per_hit;

        /// <summary>
        /// Added to the base z of 5 in every local position this ball takes.
        /// </summary>
        public int z_plus;


        /// <summary>
        /// Floating hits counted since restart; compared against hit_time in touch.
        /// </summary>
        private int hit;
        /// <summary>
        /// Current state; Update and touch compare it by exact string, so a new state needs
        /// matching checks in both.
        /// </summary>
        public string status;
        private int index;
        /// <summary>
        /// Area 1 to 4 of the current slot, as given by checkarea; it picks the candidate slots,
        /// the rotation and the camera shake side.
        /// </summary>
        private int area;
        /// <summary>
        /// Slot index 0 to 9 into mycontrol.pos_f and ball_configure.start_pos that this ball
        /// currently holds.
        /// </summary>
        private int point;

        /// <summary>
        /// Waypoints for the current flight, fed to iTween.PointOnPath.
        /// </summary>
        private Vector3[] path;

        private float x_start;
        private float f_start;

        /// <summary>
        /// Set by a hit during flight so only one penalty applies per flight; cleared on each frame
        /// the ball floats.
        /// </summary>
        private bool hit_wrong_f = false;
        /// <summary>
        /// Webcam rectangle created in updateshakearea; null until restart has called it with f
        /// equal to 1.
        /// </summary>
        private TortaLinCamera.ShakeArea sa;

        /// <summary>
        /// Groups slots into areas: 0 to 2 give 1, 3 to 5 give 2, 6 and 7 give 3, and 8 or more
        /// give 4, so slot 7 is area 3.
        /// </summary>
        public int checkarea(int i)
        {
            if (i < 3)
                return 1;
            else
                if (i < 6)
                    return 2;
                else
                    if (i < 8)
                        return 3;
                    else
                        return 4;
        }

        /// <summary>
        /// Moves the ball to a free slot, staying in its area 80 percent of the time and otherwise
        /// jumping to the paired area, 1 with 4 and 2 with 3; rand values 0 and 1 out of 0 to 9
        /// switch. Any area value other than 1, 2 or 4 is treated as 3. Its own slot is still
        /// marked taken while searching, so it never picks its current slot, and the loop ends only
        /// once a candidate slot is free.
        /// </summary>
        public void choosepos()
        {
            int random_point, random_area;

            while (true)
            {
                if (area == 1)
                {
                    int rand = Random.Range(0, 10);
                    if (rand < 2)
                    {
                        random_area = 4;
                        random_point = Random.Range(8, 10);
                    }
                    else
                    {
                        random_area = 1;
                        random_point = Random.Range(0, 3);
                    }
                }
                else
                    if (area == 4)
                    {
                        int rand = Random.Range(0, 10);
                        if (rand < 2)
                        {
                            random_area = 1;
                            random_point = Random.Range(0, 3);
                        }
                        else
                        {
                            random_area = 4;
                            random_point = Random.Range(8, 10);
                        }
                    }
                    else
                        if (area == 2)
                        {
                            int rand = Random.Range(0, 10);
                            if (rand < 2)
                            {
                                random_area = 3;
                                random_point = Random.Range(6, 8);
                            }
                            else
                            {
                                random_area = 2;
                                random_point = Random.Range(3, 6);
                            }
                        }
                        else
                        {
                            int rand = Random.Range(0, 10);
                            if (rand < 2)
                            {
                                random_area = 2;
                                random_point = Random.Range(3, 6);
                            }
                            else
                            {
                                random_area = 3;
                                random_point = Random.Range(6, 8);
                            }
                        }



                // Retry the whole draw, area included, until the slot is unoccupied.
                if (mycontrol.pos_f[random_point] == false)
                    break;
                else
                    continue;
            }

            area = random_area;

            // Release the old slot before claiming the new one so each ball holds exactly one
            // slot.
            mycontrol.pos_f[point] = false;

            point = random_point;

            mycontrol.pos_f[point] = true;
        }
        /// <summary>
        /// Picks a free destination slot from a letter list for the current area, each letter
        /// mapping to a slot by its offset from 'a', then updates slot, area and rotation and
        /// returns configured waypoints. i selects the path row, while index, the position within
        /// the letter list and not the slot number, selects the column; for area 1, index 2 is 'f',
        /// slot 5, giving path[i][2].
        /// </summary>
        public Vector3[] choosepath(int i)
        {

            int rp;
            int index;

            string s;
            
            // Areas 3 and 4 share the same candidate list, slots 0 to 5.
            if (area == 1)
                s = "defghij";
            else
                if (area == 2)
                    s = "abcghij";
                else
                    if (area == 3)
                        s = "abcdef";
                    else
                        s = "abcdef";

            while (true)
            {
                index = Random.Range(0, s.Length);

                rp = s[index] - 'a';
                if (mycontrol.pos_f[rp] == false)
                    break;
                else
                    continue;
            }

            // Same release-then-claim order as in choosepos.
            mycontrol.pos_f[point] = false;

            point = rp;

            mycontrol.pos_f[point] = true;

            area = checkarea(point);

            rotateball();

            return ball_configure.path[i][index];
        }
        /// <summary>
        /// Maps the ball's world position into a 590 by 430 space with y flipped: x from -7.75 to
        /// 7.75 becomes 0 to 590, and y from 5.6 down to -5.6 becomes 0 to 430, so the world origin
        /// lands at 295, 215, where a 50 by 50 rectangle starts. With f equal to 1 a new area is
        /// created and added to the webcam list; any other f only moves the existing one.
        /// </summary>
        public void updateshakearea(int i, int f)
        {
            if (f == 1)
            {
                sa = new TortaLinCamera.ShakeArea();
                float x = (ani_0.transform.position.x + 7.75f) / 15.5f * 590;
                float y = ((5.6f - ani_0.transform.position.y) / 11.2f) * 430;
                sa.position = new Rect(x, y, 50, 50);


                TortaLinManager.instance.webCamera.shakeAreas.Add(sa);
            }
            else
            {
                float x = (ani_0.transform.position.x + 7.75f) / 15.5f * 590;
                float y = ((5.6f - ani_0.transform.position.y) / 11.2f) * 430;
                sa.position = new Rect(x, y, 50, 50);
            }
        }
        /// <summary>
        /// Handles a detected hit according to state; in any state other than "y_f" or "r_x" it
        /// does nothing.
        /// </summary>
        public void touch()
        {
            if (status.CompareTo("y_f") == 0)
            {
                // A voice clip 0 to 5 starts only when the at-game source is idle, so clips do not
                // overlap.
                if (control.GetComponent<mycontrol>().soundcontrol.AtGameAudioSource.GetComponent<AudioSource>().isPlaying == false)
                {
                    int index = Random.Range(0, 6);
                    control.GetComponent<mycontrol>().soundcontrol.playAtGameSound(index);
                }
                control.GetComponent<mycontrol>().soundcontrol.playEffectSound(0);
                hit++;
                if (hit < hit_time)
                {

                    // Plays the shrink animation backwards at five times speed; Update waits for
                    // it to stop before relocating the ball through action1.
                    ani_1.GetComponent<Animation>()["收缩"].speed = -5f;
                    ani_1.GetComponent<Animation>().Play("收缩");

                    PoolGameObject msg1 = pool_yellow.GetComponent<GameObjectPool>().Alloc(root.transform, transform.localPosition);
                    status = "r_z_o";
                    for (int i = 0; i < mater.Length; i++)
                        mater[i].GetComponent<Renderer>().material = ball_m[1];
                }
                else
                {
                    // Final hit: free the slot and count the ball out before it goes back to its
                    // pool.
                    mycontrol.pos_f[point] = false;
                    mycontrol.ball_count--;

                    control.GetComponent<mycontrol>().soundcontrol.playEffectSound(3);
                    PoolGameObject msg = pool_boom.GetComponent<GameObjectPool>().Alloc(root.transform, transform.localPosition);

                    xffect1.GetComponent<Xft.XffectComponent>().Reset();
                    xffect2.GetComponent<Xft.XffectComponent>().Reset();


                    transform.position = new Vector3(100000,100000,100000);
                    GetComponent<PoolGameObject>().ReleaseObject();
                }
                // Runs after both branches, so the removing hit also scores.
                control.GetComponent<mycontrol>().addscore(score_per_hit);
            }
            else
                if (status.CompareTo("r_x") == 0)
                {
                    // A hit during flight picks a voice clip 6 to 10 instead, flashes the UI
                    // colour and costs score_per_hit.
                    if (control.GetComponent<mycontrol>().soundcontrol.AtGameAudioSource.GetComponent<AudioSource>().isPlaying == false)
                    {
                        int index = Random.Range(6, 11);
                        control.GetComponent<mycontrol>().soundcontrol.playAtGameSound(index);
                    }
                    control.GetComponent<mycontrol>().uicontrol.changeColor();
                    control.GetComponent<mycontrol>().soundcontrol.playEffectSound(2);

                    PoolGameObject msg = pool_red.GetComponent<GameObjectPool>().Alloc(root.transform, transform.localPosition);
                    // Each penalty makes the ball need one more floating hit before removal.
                    hit_time++;

                    control.GetComponent<mycontrol>().minscore(score_per_hit);
                    hit_wrong_f = true;
                }
        }

        /// <summary>
        /// Runs once the hit shrink has stopped: it jumps to a new slot, plays the struck animation
        /// on ani_0 and enters "r_f", so Update starts the flight when that animation ends.
        /// </summary>
        public void action1()
        {

            choosepos();
            // Scales configured slot coordinates into local space, x by 7.8/9.5 and y by 6/7 plus
            // 20, so a slot at 9.5, 7 sits at 7.8, 26.
            transform.localPosition = new Vector3(ball_configure.start_pos[point].x / 9.5f * 7.8f,ball_configure.start_pos[point].y / 7f * 6 + 20,5+z_plus);
            ani_0.GetComponent<Animation>().Play("被击打");

            status = "r_f";
            f_start = Time.time;
        }
        /// <summary>
        /// Starts the flight: the spin animation begins at speed 0 for Update to ramp, and x_start
        /// anchors the flight timing.
        /// </summary>
        public void action2()
        {
            // point is read before choosepath reassigns it, so the path row comes from the slot
            // held before the move.
            path = choosepath(point);
            
            ani_0.GetComponent<Animation>()["旋转循环"].speed = 0f;
            ani_0.GetComponent<Animation>().Play("旋转循环");
            status = "r_x";
            x_start = Time.time;
        }
        /// <summary>
        /// Ends the flight at the slot choosepath picked: it plays the shrink animation forward,
        /// restores material 0 and enters "r_z_b", which Update turns back into floating when the
        /// animation stops.
        /// </summary>
        public void action3()
        {
            control.GetComponent<mycontrol>().soundcontrol.playEffectSound(1);
            ani_0.GetComponent<Animation>().Stop();

            ani_1.GetComponent<Animation>()["收缩"].speed = 1f;


            ani_1.GetComponent<Animation>().Play("收缩");
            status = "r_z_b";
            for (int i = 0; i < mater.Length; i++)
                mater[i].GetComponent<Renderer>().material = ball_m[0];
        }

        /// <summary>
        /// Sets a fixed tilt per area; any other area value leaves the rotation unchanged.
        /// </summary>
        private void rotateball()
        {
            if (area == 1)
                transform.eulerAngles = new Vector3(11, -30, 0);
            else
                if (area == 2)
                    transform.eulerAngles = new Vector3(11, 29, 0);
                else
                    if (area == 3)
                        transform.eulerAngles = new Vector3(-20, 29, 0);
                    else
                        if (area == 4)
                            transform.eulerAngles = new Vector3(-20, -30, 0);
        }
        /// <summary>
        /// Places the ball at a random free slot, registers a new shake area and starts floating
        /// with the hit count cleared. It must run before Update sees "y_f", because that branch
        /// reads sa.
        /// </summary>
        public void restart()
        {
            // Loops until a free slot is drawn, so at least one of the ten slots must be free.
            while (true)
            {
                point = Random.Range(0, 10);
                if (mycontrol.pos_f[point] == false)
                    break;
            }
            mycontrol.pos_f[point] = true;

            area = checkarea(point);

            rotateball();

            transform.localPosition = new Vector3(ball_configure.start_pos[point].x / 9.5f * 7.8f, ball_configure.start_pos[point].y / 7f * 6 + 20, 5+z_plus);

            updateshakearea(point, 1);

            status = "y_f";
            ani_0.GetComponent<Animation>().Play("漂浮");

            hit = 0;

            
        }


        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Nothing moves or reacts until mycontrol.start_flag is set.
            if (control.GetComponent<mycontrol>().start_flag)
            {
                if (status.CompareTo("y_f") == 0)
                {
                    updateshakearea(point, 0);

                    // Clearing here lets the next flight take one penalty again.
                    hit_wrong_f = false;
                    // Shake above 2 on the floating rectangle counts as a hit; areas 1 and 3 shake
                    // the camera right, and other areas shake it left.
                    if (sa.shake > 2)
                    {
                        touch();
                        if (area == 1 || area == 3)
                        {
                            control.GetComponent<mycontrol>().camerashake_r();
                        }
                        else
                        {
                            control.GetComponent<mycontrol>().camerashake_l();
                        }
                    }
                }

                if (status.CompareTo("r_z_o") == 0 && ani_1.GetComponent<Animation>().isPlaying == false)
                {
                    action1();
                }
                if (status.CompareTo("r_z_b") == 0)
                {
                    if (ani_1.GetComponent<Animation>().isPlaying == false)
                    {
                        status = "y_f";
                        ani_0.GetComponent<Animation>().Rewind();
                        ani_0.GetComponent<Animation>()["漂浮"].speed = 1;
                        ani_0.GetComponent<Animation>().Play("漂浮");
                    }
                }

                if (status.CompareTo("r_f") == 0 && ani_0.GetComponent<Animation>().isPlaying == false)
                {

                    action2();

                }

                if (status.CompareTo("r_x") == 0)
                {
                    if (Time.time - x_start > x_time)
                    {
                        action3();
                    }
                    else
                    {
                        Vector3 v3;
                        v3 = new Vector3();
                        // The fraction of flight elapsed, 0 at the start and 1 at x_time, picks
                        // the point on path.
                        v3 = iTween.PointOnPath(path, (Time.time - x_start) / x_time);

                        transform.localPosition = new Vector3(v3.x / 9.5f * 7.8f, v3.y / 7f * 6 + 20, 5+z_plus);

                        float val;
                        // Spin speed rises linearly from 0 at the start to 2 halfway and back to 0
                        // at the end; a quarter of the way in it is 1.
                        val = -Mathf.Abs(0.5f - (Time.time-x_start)/x_time) * 4 + 2;

                        ani_0.GetComponent<Animation>()["旋转循环"].speed = val;

                        updateshakearea(point, 0);

                        // During flight only average shake above 5 counts, at most once per
                        // flight, and not in the first half second.
                        if(sa.avgShake>5 && hit_wrong_f == false && Time.time-x_start>0.5f)
                        {
                            touch();
                            control.GetComponent<mycontrol>().camerashake_m();
                        }
                    }
                }


            }
        }
    }

}
