/*
 * Spins the object about its local z axis at speed degrees per second, independent of frame rate.
 */
using UnityEngine;

namespace SuperScrollView
{
    public class RotateScript : MonoBehaviour
    {
        public float speed = 1;
        void Update()
        {
            Vector3 ea = gameObject.transform.localEulerAngles;
            // For example, speed 90 at 60 frames per second adds 1.5 degrees each frame.
            ea.z += speed * Time.deltaTime;
            gameObject.transform.localEulerAngles = ea;
        }
    }

}
