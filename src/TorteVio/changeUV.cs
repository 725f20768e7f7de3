/*
 * Scrolls the renderer's main texture by setting its offset from the offsetX and offsetY curves,
 * evaluated at the number of seconds the effect has run. pause and run stop and resume that clock,
 * and clear stops it and rewinds it to zero.
 */
using UnityEngine;

namespace TorteVio
{
    public class changeUV : MonoBehaviour
    {
        Material myMaterial;

        public AnimationCurve offsetX = AnimationCurve.Linear(0, 0, 1, 0);

        public AnimationCurve offsetY = AnimationCurve.Linear(0, 0, 1, 0);

        public bool PlayOnEnable = true;

        private float timeX = 0;
        private float timeY = 0;
        /// <summary>
        /// Set true in Start only when PlayOnEnable is set; otherwise run must be called.
        /// </summary>
        private bool canRun;




        // Use this for initialization
        void Start()
        {
            // Renderer.material gives this object its own material instance, so other renderers
            // sharing the material are not changed.
            myMaterial = GetComponent<Renderer>().material;
            if (PlayOnEnable)
            {
                canRun = true;
                timeX = 0;
                timeY = 0;
            }

        }

        // Update is called once per frame
        void Update()
        {
            if (canRun)
            {
                timeX += Time.deltaTime;
                timeY += Time.deltaTime;

                myMaterial.mainTextureOffset = new Vector2(offsetX.Evaluate(timeX), offsetY.Evaluate(timeY));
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
            timeY = 0;
        }
    }
}
