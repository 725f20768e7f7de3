/*
 * Destroys its own game object stime seconds after Start, so short-lived spawned objects remove
 * themselves.
 */
using UnityEngine;

namespace CYVATO
{
    public class DeleteParticle : MonoBehaviour
    {
        public float stime;

        private float ntime;
        
        void Start()
        {
            ntime = Time.time;

            Invoke("DestroySelf", stime);
        }

        void DestroySelf()
        {
            Destroy(gameObject);            //删除自己物体
        }
    }
}
