/*
 * Drives one spawned blue ball. It registers a screen rectangle with the webcam's shake detection,
 * and once that rectangle's shake value passes 2 it scores, plays sounds, runs its explosion
 * effects and asks Blueball_control for the next ball. It stays alive through its "hit" animation,
 * then unregisters and destroys itself. Blueball_control sets control, blueball_control and
 * pool_eff right after Instantiate, before Start or Update run.
 */
using System.Collections.Generic;
using UnityEngine;
using BellaTec;
namespace CyreVel
{
    public class Blueball_self_control : MonoBehaviour
    {
        public GameObject pool_eff;
        public GameObject effect_dz_all;
        public GameObject[] effect_dz;
        public GameObject[] effect_ball;
        public GameObject effect_guangyun;
        public GameObject ball_skin;
        public Material skin_change;
        public GameObject control;
        public GameObject blueball_control;
        public bool hit;
        private TortaLinCamera.ShakeArea sa;
        private Material skin_original;

        private void blue_changem(int i)
        {
            skin_original = ball_skin.GetComponent<Renderer>().material;
            ball_skin.GetComponent<Renderer>().material = skin_change;
            ball_skin.GetComponents<changeALPHA1>()[i].run();

        }
        public void boom()
        {
            effect_guangyun.GetComponent<Animation>().Play("maidong_baozha");
            effect_guangyun.GetComponent<changeALPHA1>().run();
            for (int i = 0; i < effect_dz.Length; i++)
            {
                effect_dz[i].GetComponent<Animation>().Play("TTQ_baozha01");
                effect_dz[i].GetComponent<changeALPHA1>().run();
            }
            for (int i = 0; i < effect_ball.Length; i++)
                effect_ball[i].GetComponents<changeALPHA1>()[0].run();
            PoolGameObject pge = pool_eff.GetComponent<GameObjectPool>().Alloc(transform.parent, transform.localPosition);
            blue_changem(0);
            gameObject.GetComponent<Animation>().Play("hit");
            // Set before createnew so that later frames skip scoring while the hit animation
            // plays, even if shake stays above 2.
            hit = true;
            blueball_control.GetComponent<Blueball_control>().createnew();
        }
        void Start()
        {
            hit = false;
            GetComponent<Animation>().Play("start");
            GetComponent<Animation>().PlayQueued("repeat");
            // Maps the local position to an 80×80 rectangle in a 560×400 space with y flipped. For
            // example, the corner (-4.6, 23) gives x = 1.7/12.6*560 ≈ 75.6 and y = 1.6/9.2*400 ≈
            // 69.6.
            float base_x = (transform.localPosition.x + 6.3f) / 12.6f * 560;
            float base_y = (4.6f - (transform.localPosition.y - 20f)) / 9.2f * 400;
            sa = new TortaLinCamera.ShakeArea();
            sa.position = new Rect(base_x, base_y, 80, 80);
            TortaLinManager.instance.webCamera.shakeAreas.Add(sa);
        }

        // Update is called once per frame
        void Update()
        {
            // Nothing here runs while the round is paused or stopped, so a ball neither scores nor
            // disappears then.
            if (control.GetComponent<mycontrol>().start_flag)
            {
                if (hit && !gameObject.GetComponent<Animation>().isPlaying)
                {
                    // The area is removed before Destroy so the camera stops testing a rectangle
                    // for a ball that no longer exists.
                    TortaLinManager.instance.webCamera.shakeAreas.Remove(sa);
                    Destroy(gameObject);
                }
                if (sa.shake > 2 && !hit)
                {
                    control.GetComponent<mycontrol>().score_plus();
                    control.GetComponent<mycontrol>().soundcontrol.playEffectSound(0);//打中音效
                    control.GetComponent<mycontrol>().hit_count++;
                    if (control.GetComponent<mycontrol>().hit_count % 3 == 0 && !control.GetComponent<mycontrol>().soundcontrol.AtGameAudioSource.isPlaying)
                        control.GetComponent<mycontrol>().soundcontrol.playAtGameSound(Random.Range(3, 6));
                    if (control.GetComponent<mycontrol>().hit_count % 5 == 0 && !control.GetComponent<mycontrol>().soundcontrol.AtGameAudioSource.isPlaying)
                        control.GetComponent<mycontrol>().soundcontrol.playAtGameSound(8);
                    boom();
                }
            }
        }
    }
}
