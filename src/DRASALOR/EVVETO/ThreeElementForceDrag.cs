/*
 * Snaps a dragged piece into a matching slot or sends it back. Start hooks endDrag to q's drag-end
 * event. OnTriggerEnter and OnTriggerExit keep currentObj on an overlapped collider named "liPos"
 * and turn its highlight on and off. When the drag ends, endDrag compares names. A match parents
 * the piece to the slot and locks the piece, force2 and the slot. A mismatch or no slot returns
 * the piece to firstPos. repick undoes a placement.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using HighlightPlus;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.EVVETO
{
    public class ThreeElementForceDrag : ApplicationBase
    {
        /// <summary>
        /// The slot under the piece. The trigger callbacks below set and clear it, so it is null
        /// when the piece is released over empty space.
        /// </summary>
        public Transform currentObj;
        public QuickDrag q;
        public Transform parents;
        public Transform force1;
        public Transform force2;
        public Transform firstPos;
        private Vector3 first;
        public Transform liTip, endTip;
        public Transform f1Pos;
        public Transform f2Pos;
        public Transform liPos;

        private void Start()
        {
            q.onDragEnd.AddListener(endDrag);

            first = transform.position;
        }


        //重新选取组件
        public void repick()
        {
            // repick puts force1 and force2 back under parents at f1Pos and f2Pos and lets them be
            // dragged again. It re-enables the slot's collider so triggers fire again, and hides
            // liPos.
            currentObj = null;

            force1.parent = parents;
            force2.parent = parents;

            force1.position = f1Pos.position;
            force2.position = f2Pos.position;

            force1.GetComponent<BoxCollider>().enabled=true;
            force1.GetComponent<QuickDrag>().enabled=true;

            force2.GetComponent<BoxCollider>().enabled = true;
            force2.GetComponent<QuickDrag>().enabled = true;

            liPos.GetComponent<BoxCollider>().enabled = true;
            SetObjActive(liPos, false);
        }

        private void endDrag(Gesture arg0)
        {
            if(currentObj)
            {
                if (transform.name == currentObj.name)
                {
                    // Parenting comes first so that the zero local rotation below is relative to
                    // the slot and the piece takes the slot's orientation.
                    transform.parent = currentObj;
                    DOMove(currentObj.position, 0, 0);
                    DOLocalRotate(new Vector3(0, 0, 0), 0);
                    currentObj.GetComponent<BoxCollider>().enabled = false;
                    currentObj.GetComponent<HighlightEffect>().enabled = false;
                    transform.GetComponent<QuickDrag>().enabled = false;
                    transform.GetComponent<BoxCollider>().enabled = false;
                    force2.GetComponent<BoxCollider>().enabled = false;
                    force2.GetComponent<QuickDrag>().enabled = false;

                    SetObjActive(endTip, true);
                }
                else if (transform.name != currentObj.name)
                {
                    // Wrong piece: it goes back to firstPos and liTip is shown as a hint.
                    transform.position = firstPos.position;
                    transform.parent = parents;
                    SetObjActive(liTip, true);
                }
               
            }
            else
            {
                // Released over nothing: it goes back without a tip.
                transform.position = firstPos.position;
                transform.parent = parents;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if(other.name== "liPos")
            {
                currentObj = other.transform;
                liPos.GetComponent<HighlightEffect>().enabled = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.name == "liPos")
            {
                currentObj = null;
                liPos.GetComponent<HighlightEffect>().enabled = false;
            }
        }
    }
}
