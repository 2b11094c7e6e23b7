/*
 * Throws a dragged rigidbody according to the mouse movement at release. Update samples the mouse
 * axes only between drag start and drag end; endDrag turns the last sample into a velocity and
 * clamps the height. From the second drag on, startDrag sets a velocity opposite to the previous
 * throw. record() makes the next drag count as the first again.
 */
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.EVVETO
{
    public class GravityDrag : ApplicationBase
    {
        private bool firstDrag=true;

         public Transform currentObj;

        public HedgehogTeam.EasyTouch.QuickDrag q;//获取QD组件

        public float x;
        public float y;

        public float endx;
        public float endy;
        bool endD = false;
        // Start is called before the first frame update
        void Start()
        {
            q.onDragEnd.AddListener(endDrag);
            q.onDragStart.AddListener(startDrag);
        }

        public void record()
        {
            endD = false;
            firstDrag = true;
        }

        private void startDrag(HedgehogTeam.EasyTouch.Gesture arg0)
        {
            endD = true;
            if (!firstDrag)
            {
                // Opposes the last throw: for example, a release with endx 5 and endy 2 gave
                // (0.5,0.2,0), so this sets (-0.5,-0.2,0).
                GetComponent<Rigidbody>().velocity = new Vector3(-endx, -endy, 0) * 0.1f;
               
            }
        }

        private void endDrag(HedgehogTeam.EasyTouch.Gesture arg0)
        {
            endx = x;
            endy = y;
            // Uses the axis values sampled in the last frame before release, scaled by 0.1.
            GetComponent<Rigidbody>().velocity = new Vector3(x, y, 0) * 0.1f;
            firstDrag = false;
            // A height above 0.2 or below 0.012995 is snapped to 0.2.
            if(transform.position.y>0.2f)
            {
                transform.position = new Vector3(transform.position.x, 0.2f, transform.position.z);
            }
            else if (transform.position.y <0.012995f)
              {
                transform.position = new Vector3(transform.position.x, 0.2f, transform.position.z);
            }
            endD = false;
        }
        private void Update()
        {
            if (endD)
            {
                x = Input.GetAxis("Mouse X");
                y = Input.GetAxis("Mouse Y");
            }
            // Physics.gravity is global, so this writes -9.81 for every rigidbody in the scene
            // each frame.
            Physics.gravity = new Vector3(0, -9.81f, 0);
        }
        private void OnCollisionEnter(Collision collision)
        {
            // Hitting an object named qiang stops the body.
            if (collision.gameObject.name == "qiang")
            {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
            }
        }

    }
}
