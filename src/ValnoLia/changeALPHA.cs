/*
 * Fades this renderer's _TintColor alpha along the offsetX curve while keeping its RGB. From one
 * second after Start, clear and run are invoked every second, which resets the curve time to 0 and
 * restarts it, so the curve replays each second. pause stops the fade until the next run.
 */
using UnityEngine;

namespace ValnoLia
{
    public class changeALPHA : MonoBehaviour
    {
        public AnimationCurve offsetX = AnimationCurve.Linear(0, 0, 1, 0);
        Material myMaterial;
        float timeX;
        public bool PlayOnEnable = true;
        bool canRun;

        // Use this for initialization
        void Start()
        {
            // Renderer.material gives this object its own material instance, so the fade does not
            // affect other objects that share the asset.
            myMaterial = GetComponent<Renderer>().material;
            if (PlayOnEnable)
            {
                canRun = true;
                timeX = 0;
            }
            InvokeRepeating("clear", 1, 1);
            InvokeRepeating("run", 1, 1);
        }

        void FixedUpdate()
        {
            if (canRun)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step, so timeX counts seconds
                // and the curve's time axis is in seconds.
                timeX += Time.deltaTime;
                Color curColor = new Color(myMaterial.GetColor("_TintColor").r, myMaterial.GetColor("_TintColor").g, myMaterial.GetColor("_TintColor").b, offsetX.Evaluate(timeX));
                myMaterial.SetColor("_TintColor", curColor);
            }
        }
        public void pause()
        {
            canRun = false;
        }
        public void run()
        {
            canRun = true;
        }
        public void clear()
        {
            canRun = false;
            timeX = 0;
        }
    }
}
