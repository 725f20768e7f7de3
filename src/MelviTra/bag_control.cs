/*
 * Drives one punching bag that swings out toward its limit while webcam shake areas over two body
 * positions watch for a player's hit. FixedUpdate runs a small state machine on status. restart
 * switches it from "wait" to "rotate". A detected shake during "rotate" calls hit and switches to
 * "back". After hit_cd the bag returns to "rotate", or, once all five lights are off, end returns
 * it to "wait". Each hit or miss changes both this bag's own score and the shared total on the
 * mycontrol component in control. A bag that reaches its limit unhit is penalised by wrong, which
 * can pass the penalty on to another active bag.
 */
using UnityEngine;

namespace MelviTra
{
    public class bag_control : MonoBehaviour
    {
        public GameObject[] lights;//是個包的燈泡 有左,右分腦袋,胸口和身體
        public GameObject[] sapos;//用於設置shake是在哪一個身體部位上
        /// <summary>
        /// Must equal this bag's index in mycontrol.bags: activebag adds that index to active_bags,
        /// end removes ind, and wrong and circle_control index bags by it. Bags 0 and 2 swing by
        /// raising localEulerAngles.x toward 80; bags 1 and 3 swing by lowering it toward 280.
        /// </summary>
        public int ind;//0是左包,1是右包,2是前包,3是後包   進行旋轉判斷所使用的 靠向上還是朝向下
        public GameObject[] eff_hit;//打擊時出現的特效
        public GameObject eff_arc;//出現包的時候 旁邊出現的電弧
        /// <summary>
        /// Set by mycontrol.activebag for each level. One light is worth four times this value, so
        /// the bag finishes at 20 times it; for example, 50 gives 200 per light and 1000 in all.
        /// </summary>
        public float per_score;//打中一下的得分多少 5個綠燈的全亮得分
        /// <summary>
        /// The object holding mycontrol, assigned in activebag right after restart; every score,
        /// voice and UI call of this class goes through it.
        /// </summary>
        public GameObject control;

        /// <summary>
        /// Created in restart and removed in end. They must exist before FixedUpdate leaves "wait",
        /// because it reads their avgShake.
        /// </summary>
        private TortaLinCamera.ShakeArea sa1;//用於shake偵測的shakearea
        private TortaLinCamera.ShakeArea sa2;//用於shake偵測的shakearea
        private float ro_piece;//旋轉的時間計算 間格
        private float ro_cd;//旋轉的流逝時間
        private float hit_piece;//打中一下後的流動時間
        private float hit_cd;//打中後的計算時間
        private float back_piece;//向後轉的流動時間
        private float back_cd;//向後退的計算時間
        private float wrong_piece;//打到沒打中的時候 間格時間
        private float wrong_cd;//打到沒打中的時候 計算時間
        private float score;//包的分數 完成包後分數歸零
        private bool finish;//標記是否完成
        /// <summary>
        /// Index of the bag that takes this bag's penalties while its own score is zero; -1 means
        /// none is chosen, and restart resets it to -1.
        /// </summary>
        private int nextbag;//標記下次扣分的包
        public string status;//是胡可以進行碰撞判斷.rotate,back,wait

        /// <summary>
        /// Keeps the webcam shake area for sapos[index] over that object's screen position; with f
        /// == 1, a new area is created and registered first. Only indices 0 and 1 have areas; other
        /// indices only compute the coordinates.
        /// </summary>
        private void updateshakearea(int f, int index)
        {
            if (f == 1)
            {
                if (index == 0)
                {
                    sa1 = new TortaLinCamera.ShakeArea();
                    TortaLinManager.instance.webCamera.shakeAreas.Add(sa1);
                }
                else if (index == 1)
                {
                    sa2 = new TortaLinCamera.ShakeArea();
                    TortaLinManager.instance.webCamera.shakeAreas.Add(sa2);
                }
                else { }
            }
            // Maps world x from -6.23..6.23 onto 0..590 and world y from 4.5 down to -4.5 onto
            // 0..430, so y grows downward. For example, a point at (0, 0) gives (295, 215), which
            // becomes the top-left corner of a 50 by 50 area.
            float x = (((sapos[index].transform.position.x + 6.23f) / 12.46f) * 590f) * 1f;
            float y = (((4.5f - sapos[index].transform.position.y) / 9f) * 430f) * 1f;

            if (index == 0)
            {
                sa1.position = new Rect(x, y, 50f, 50f);
            }
            else if(index==1)
            {
                sa2.position = new Rect(x, y, 50f, 50f);
            }
            else { }
        }
        /// <summary>
        /// Feedback for a miss: it breaks the run of counted hits and queues an encouragement voice
        /// only if that voice is not already queued. The first miss after a reset sets wrong_count
        /// and has a 1 in 3 chance of voice 7; later misses have a 1 in 2 chance of voice 8. The UI
        /// colour change follows every miss.
        /// </summary>
        private void wrongact()
        {
            control.GetComponent<mycontrol>().hit_count = 0;
            if (control.GetComponent<mycontrol>().wrong_count != 0)
            {
                int random = Random.Range(0,2);
                if (random == 0&&!control.GetComponent<mycontrol>().speak.Contains(8))
                {
                    control.GetComponent<mycontrol>().speak.Enqueue(8);
                }
            }
            else
            {
                control.GetComponent<mycontrol>().wrong_count = 1;
                int random = Random.Range(0, 3);
                if (random == 0 && !control.GetComponent<mycontrol>().speak.Contains(7))
                {
                    control.GetComponent<mycontrol>().speak.Enqueue(7);
                }
            }
            control.GetComponent<mycontrol>().uicontrol.changeColor();
            
        }
        public void wrong()//使用外部方法 使特殊光波衝向包 進行扣分
        {
             // Takes one light's worth (4 × per_score) while this bag has more than that,
             // otherwise whatever is left. For example, with per_score 50 and score 150, all 150
             // is removed and score becomes 0.
             if (score - per_score * 4f > 0f)
             {
                 score = score - per_score * 4f;
                 control.GetComponent<mycontrol>().score_minus(per_score * 4f);
             }
             else if(score>0f)
             {
                 control.GetComponent<mycontrol>().score_minus(score);
                 score = 0;  
             }
             else 
             {
                // With nothing left here, the penalty goes to another active bag. The target is
                // kept across misses and is chosen again only when none is set, it is no longer
                // active, or it has been emptied. The choice is the active bag with the highest
                // score, or -1 if all are at zero.
                if (nextbag == -1|| !control.GetComponent<mycontrol>().active_bags.Contains(nextbag)||control.GetComponent<mycontrol>().bags[nextbag].GetComponent<bag_control>().score== 0f)
                 {

                    int tem0 = 0;
                    float tem = 0f;
                    for (int i = 0; i < control.GetComponent<mycontrol>().active_bags.Count; i++)
                    {
                        int tem1 = control.GetComponent<mycontrol>().active_bags[i];
                        float tem2 = control.GetComponent<mycontrol>().bags[tem1].GetComponent<bag_control>().score;
                        if (tem2 > tem)
                        {
                            tem = tem2;
                            tem0 = i;
                        }
                    }
                    if (tem != 0f)
                    {
                        nextbag = control.GetComponent<mycontrol>().active_bags[tem0];
 
                    }
                    else
                    {              
                        nextbag = -1;
                    }
                }
                // The target's own wrong takes the amount from its score and from the shared
                // total, then updates its lights. Because the target has a positive score, it does
                // not pass the penalty on again.
                if(nextbag!=-1)
                    control.GetComponent<mycontrol>().bags[nextbag].GetComponent<bag_control>().wrong();
            }
            // Runs after every branch so this bag's lights match the lowered score; lights turned
            // off earlier come back on.
            checklight();
        }//統一放這裡 call使放光波的碰撞 wrong()
        /// <summary>
        /// One swing step, called every ro_cd from FixedUpdate: it moves localEulerAngles.x 5
        /// degrees toward the limit while keeping this side's fixed y and z. At the limit, wrongact
        /// and wrong run at most once per wrong_cd, so an unhit bag keeps being penalised while it
        /// stays there.
        /// </summary>
        private void rotate()
        {//旋轉撞包
            if (ind == 0||ind == 2)
            {
                // For bags 0 and 2, 16 steps of 5 degrees take x from 0 to 80, where the swing
                // stops.
                if (this.transform.localEulerAngles.x < 80)
                {
                    if (ind == 0)
                    { this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x + 5f, -90f, 180f); }
                    else
                    { this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x + 5f, 90f,0f); }
                }
                else
                {
                    //出現錯誤 並記錄
                    if (Time.time - wrong_piece > wrong_cd)
                    {
                        wrongact();
                        wrong();
                        wrong_piece = Time.time;
                    }
                }
            }
            else
            {
                // Accepts a start at 0 and readings above 280, the range a downward swing passes
                // through when x is read back between 0 and 360.
                if (this.transform.localEulerAngles.x > 280 || this.transform.localEulerAngles.x <= 0.001f)
                {
                    if (ind == 1)
                    { this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x - 5f, -90f, 180f); }
                    else
                    { this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x - 5f, 90f, 0f); }
                }
                else if (this.transform.localEulerAngles.x < 0)
                {
                    if (ind == 1)
                    { this.transform.localEulerAngles = new Vector3(0, -90f, 180f); }
                    else
                    { this.transform.localEulerAngles = new Vector3(0, 90f, 0f); }
                }
                else
                {
                    //提出錯誤記錄
                    if (Time.time - wrong_piece > wrong_cd)
                    {
                        wrongact();
                        wrong();
                        wrong_piece = Time.time;
                    }
                }
            }
        }
        /// <summary>
        /// One step of the return swing after a hit, called every back_cd. It moves x 15 degrees
        /// back toward 0 and snaps to exactly 0 when the next step would pass it. For example, bag
        /// 1 from 290 goes 305, 320, 335, 350 and then 0, since 365 is out of range.
        /// </summary>
        private void back()
        {
            if (ind == 0||ind == 2)
            {
                if (this.transform.localEulerAngles.x - 15 >= 0)
                {
                    if (ind == 0)
                    { this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x - 15f, -90f, 180f); }
                    else
                    { this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x - 15f, 90f, 0f); }
                }
                else
                {
                    if (ind == 0)
                        this.transform.localEulerAngles = new Vector3(0, -90f, 180f);
                    else
                        this.transform.localEulerAngles = new Vector3(0, 90f, 0f);
                }
            }
            else
            {
                if (this.transform.localEulerAngles.x + 15 < 360&& this.transform.localEulerAngles.x+15>270)
                {
                    if(ind==1)
                    { this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x + 15f, -90f, 180f); }
                    else
                    { this.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x + 15f, 90f, 0f); }
                }
                else
                {
                    if (ind == 1)
                        this.transform.localEulerAngles = new Vector3(0,-90f, 180f);
                    else
                        this.transform.localEulerAngles = new Vector3(0, 90f, 0f);
                }
            }
        }

        /// <summary>
        /// Turns all lights on, then turns off lights[0] upward, one for each per reached. With
        /// per_score 25, per is 100, so a score of 250 leaves lights[0] and lights[1] off. Reaching
        /// five per sets finish, which FixedUpdate acts on after the return swing; lights needs at
        /// least five entries.
        /// </summary>
        private void checklight()
        {
            for (int i = 0; i < lights.Length; i++)
            { lights[i].SetActive(true); }
            float per = per_score * 4f;
            if (score >= per * 5)
            {
                lights[4].SetActive(false);
                finish = true;
            }
            if (score >= per * 4)
            {
                lights[3].SetActive(false);
            }
            if (score >= per * 3)
            {
                lights[2].SetActive(false);
            }
            if (score >= per * 2)
            {
                lights[1].SetActive(false);
            }
            if (score >= per)
            {
                lights[0].SetActive(false);
            }
        }
        /// <summary>
        /// p 0 is a weak hit worth per_score with sound 0; p 1 is a strong hit worth twice that,
        /// with sound 1 and a chance of an encouragement voice. Both then refresh the lights, spawn
        /// eff_hit[p] at the body point that shook, play the bag's animation and restart the back
        /// and hit timers.
        /// </summary>
        private void hit(int p)//撞包後產生效果
        {
            // Before the game starts, or while paused, nothing is scored, yet the caller still
            // switches the bag to "back".
            if (!control.GetComponent<mycontrol>().start_flag)
                return;
            if (p == 0)
            {

                score = score + per_score;
                control.GetComponent<mycontrol>().score_plus(per_score);
                control.GetComponent<mycontrol>().soundcontrol.playEffectSound(0);
            }
            else
            {
                float tem = score + per_score * 2;
                if (tem / (per_score * 4f) > score / (per_score * 4f))
                {
                    control.GetComponent<mycontrol>().hit_count++;
                }
                // Voice feedback comes on every third counted strong hit. Right after a miss
                // (wrong_count set), it queues voice 0 and clears wrong_count; otherwise it queues
                // one of voices 4 to 6, since Random.Range with ints excludes 7.
                if (control.GetComponent<mycontrol>().hit_count % 3 == 0)
                {
                    if (control.GetComponent<mycontrol>().wrong_count != 0)
                    {
                        if(!control.GetComponent<mycontrol>().speak.Contains(0))
                        control.GetComponent<mycontrol>().speak.Enqueue(0);
                        
                       control.GetComponent<mycontrol>().wrong_count = 0;
                       
                    }
                    else
                    {
                        int r = Random.Range(4,7);
                        if (!control.GetComponent<mycontrol>().speak.Contains(r))
                            control.GetComponent<mycontrol>().speak.Enqueue(r);
                    }
                }
                score = score + per_score * 2f;
                control.GetComponent<mycontrol>().score_plus(per_score * 2f);
                control.GetComponent<mycontrol>().soundcontrol.playEffectSound(1);
            }
            checklight();

            GameObject go;
            // The effect appears where the shake was seen: area 0 first, then area 1, and sapos[2]
            // when neither is above 5 at this moment.
            if (sa1.avgShake > 5)
                go = sapos[0];
            else if (sa2.avgShake > 5)
                go = sapos[1];
            else
                go = sapos[2];

            GameObject effect = (GameObject)Instantiate(eff_hit[p]);
            effect.transform.parent = go.transform.parent.transform.parent;
            // The body point's world position is used as a local position under its grandparent,
            // with z lowered by 0.94.
            effect.transform.localPosition = new Vector3(go.transform.position.x, go.transform.position.y, go.transform.position.z - 0.94f);
            GetComponent<Animation>().Play();

            hit_piece = Time.time;
            back_piece = Time.time;
        }
        /// <summary>
        /// Retires a finished bag. Status "wait" stops FixedUpdate from moving its shake areas,
        /// both areas are unregistered from the webcam, and ind leaves active_bags. Once every bag
        /// of a level is gone and none are queued, mycontrol starts the next level.
        /// </summary>
        private void end()//包完成消掉 外部再生成另一個 再等待
        {
            for (int i = 0; i < lights.Length; i++)
            { lights[i].SetActive(false); }

            status = "wait";
            eff_arc.SetActive(false);

            TortaLinManager.instance.webCamera.shakeAreas.Remove(sa1);
            TortaLinManager.instance.webCamera.shakeAreas.Remove(sa2);
            control.GetComponent<mycontrol>().active_bags.Remove(ind);
        }
        /// <summary>
        /// Called by mycontrol.activebag. It registers fresh shake areas and clears the score. It
        /// sets the timers: a rotate step every 0.02 s, a return step every 0.01 s, 0.5 s in
        /// "back", and at most one miss per second. wrong_piece of 0 lets a miss count as soon as
        /// the limit is reached.
        /// </summary>
        public void restart()//重新啟動這個包轉動
        {
            for (int i = 0; i < lights.Length; i++)
            { lights[i].SetActive(true); }
            eff_arc.SetActive(true);

            for (int i = 0; i < sapos.Length; i++)
            {
                updateshakearea(1, i);
            }
            ro_cd = 0.02f;
            hit_cd = 0.5f;
            back_cd = 0.01f;
            wrong_cd = 1f;
            score = 0;
            finish = false;
            ro_piece = Time.time;
            hit_piece = Time.time;
            wrong_piece = 0f;
            nextbag = -1;
            status = "rotate";
        }

        // Start is called before the first frame update
        void Start()
        {
            status = "wait";
        }

        /// <summary>
        /// Outside "wait", the shake areas follow their body points every step. In "rotate", a
        /// shake above 5 in either area counts only once the bag is more than 15 degrees out, and
        /// past 40 degrees it is a strong hit; a left bag at 45 gives hit(1), at 30 hit(0). In
        /// "back", the bag swings home.
        /// </summary>
        void FixedUpdate()
        {
            if(status.CompareTo("wait") != 0)
            {
                for (int i = 0; i < sapos.Length; i++)
                {
                    updateshakearea(0, i);
                }
            }
            
            if (status == "rotate")
            {
                if(Time.time-ro_piece>ro_cd)
                {
                    rotate();
                    ro_piece = Time.time;
                }
                if (sa1.avgShake > 5f|| sa2.avgShake >5)
                {
                    if (this.transform.localEulerAngles.x != 0f)
                    {
                        bool yes = false;
                        if (ind ==  0|| ind==2)
                        {
                            if (this.transform.localEulerAngles.x > 15f)
                            {
                                yes = true;
                            }
                        }
                        else
                        {
                            if (this.transform.localEulerAngles.x < 345f)
                            {
                                yes = true;
                            }
                        }
                        if (yes)
                        {
                            if (ind == 0|| ind==2)
                            {
                                if (this.transform.localEulerAngles.x > 40)
                                {
                                    hit(1);
                                }
                                else
                                {
                                    hit(0);
                                }
                            }
                            else
                            {
                                if (this.transform.localEulerAngles.x < 320)
                                {
                                    hit(1);
                                }
                                else
                                {
                                    hit(0);
                                }
                            }
                            status = "back";
                        }
                    }
                }
            }
            else if (status == "back")
            {
                if (Time.time - back_piece > back_cd)
                {
                    back();
                    back_piece = Time.time;
                }
                // The bag stays in "back" for hit_cd after the hit even if the return swing ended
                // earlier, and no hit is detected meanwhile, so one movement cannot score twice.
                if (Time.time - hit_piece > hit_cd)
                {
                    status = "rotate";
                    if (finish)
                    {
                        end();
                    }
                }
            }
        }
    }
}
