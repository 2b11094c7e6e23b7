/*
 * While enabled, applies the inspector value g as global gravity every frame, and restores -9.81
 * on disable or destroy. During a drag the body's Y position is frozen; on release it is unfrozen
 * and lifted if it sits too low.
 */
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.EVVETO
{
    public class GravitydiqiuDrag : ApplicationBase
    {

        public Transform currentObj;

        public HedgehogTeam.EasyTouch.QuickDrag q;//获取QD组件
        public float g;

        private void Start()
        {
            Physics.gravity = new Vector3(0, -9.81f, 0);
            q.onDragEnd.AddListener(endDrag);
            q.onDragStart.AddListener(startDrag);
        }
      

        private void startDrag(HedgehogTeam.EasyTouch.Gesture arg0)
        {      
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
        }

        private void endDrag(HedgehogTeam.EasyTouch.Gesture arg0)
        {         
            // The complement sets every flag except FreezePositionY, so after release only Y
            // movement stays free; X and Z position and all rotations are frozen.
            GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezePositionY;
           // Below 0.012995 the body is lifted to a height of 0.2.
           if (transform.position.y < 0.012995f)
            {
                transform.position = new Vector3(transform.position.x, 0.2f, transform.position.z);
            }
        }
        private void Update()
        {
        
            // Physics.gravity is shared, so this and GravityDrag.Update both overwrite it every
            // frame.
            Physics.gravity = new Vector3(0, g, 0);
        }
        private void OnDisable()
        {

            Physics.gravity = new Vector3(0, -9.81f, 0);
        }
        private void OnDestroy()
        {
            Physics.gravity = new Vector3(0, -9.81f, 0);
        }

    }
}
