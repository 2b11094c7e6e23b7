using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace DRASALOR.EVVETO
{
    /// <summary>
    /// Caliper drag of the length lesson (as MeasureDrag for the ruler): released over the slot
    /// "pos" it snaps in and sets enterPos, which stops LengthController's marker matching;
    /// released anywhere else it goes back to firstPos.
    /// </summary>
    public class LengthDrag : DRASALOR.Core.ApplicationBase
    {
        public Transform currentObj;  //拖拽时碰到的槽位
        public QuickDrag q;
        public Transform firstPos;
        public Transform parents;
        public static bool enterPos; //卡尺是否已放入槽位

        private void Start()
        {
            q.onDragEnd.AddListener(endDrag);
        }

        private void endDrag(Gesture arg0)
        {
            if (currentObj != null)
            {
                transform.parent = currentObj;
                transform.position = currentObj.position;
                transform.localRotation = Quaternion.identity;
                enterPos = true;
                q.enabled = false;
            }
            else
            {
                transform.position = firstPos.position;
                transform.parent = parents;
            }
        }

        public void repick()
        {
            currentObj = null;
            transform.parent = parents;
            transform.position = firstPos.position;
            enterPos = false;
            q.enabled = true;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.name == "pos")
            {
                currentObj = other.transform;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.name == "pos")
            {
                currentObj = null;
            }
        }
    }
}
