using UnityEngine;
namespace CyreVel
{
    public class plane2camera : MonoBehaviour
    {
        public GameObject mycamera;
        // Use this for initialization
        void Start()
        {
            // Turns the plane toward the camera once at start; it does not follow later camera
            // moves.
            transform.LookAt(mycamera.transform);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
