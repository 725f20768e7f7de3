using UnityEngine;
namespace CyreVel
{
    /// <summary>
    /// Warning marker that removes itself after time seconds.
    /// </summary>
    public class redhint_control : MonoBehaviour
    {
        public float time;
        float start;
        private void OnEnable()
        {
            // The timer is taken on enable, so re-enabling the marker starts a new countdown.
            start = Time.time;
        }
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (Time.time - start >= time)
                Destroy(gameObject);
        }
    }
}
