/*
 * Lets a piece be dropped on the jiantouPos target only after obj has been turned to face forward.
 * Update watches obj's rotation and, once it matches, hides the menu and enables obj's drag.
 * Trigger callbacks store the target in currentObj, and endDrag attaches the piece and shows the
 * force markers and tip. repick, called by the controller, puts obj back and locks dragging again.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using HighlightPlus;
using DRASALOR.EVVETO;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class ThreeElementDrag : DRASALOR.Core.ApplicationBase
    {
        public Transform currentObj;
        public QuickDrag q;
        public Transform parents, liPos, force1, force2, firstPos;
        private Vector3 first;
        public Transform fangxiangTip, liTip, endTip;
        public Transform obj; //可旋转拖动的物体
        public Button btn_choose;
        public Transform fangxiangPos;
        public Transform bg;
        /// <summary>
        /// Set once a drop succeeds so Update stops unlocking the drag; repick clears it.
        /// </summary>
        private bool isdrag;

        void Start()
        {
            q.onDragEnd.AddListener(endDrag);
            first= this.transform.position;
        }

        public void repick()
        {
            // Locks obj's drag; Update unlocks it whenever obj faces forward and no drop has
            // happened.
            obj.GetComponent<QuickDrag>().enabled = false;
            obj.position = firstPos.position;
            obj.parent = parents;
            if (currentObj != null)
            {
                currentObj.GetComponent<BoxCollider>().enabled = true;
                currentObj = null;
            }
            SetObjActive(liPos, false);
            isdrag = false;
            obj.GetComponent<BoxCollider>().enabled = true;
            SetObjActive(fangxiangPos, false);
        }

        void Update()
        {
            //转到正确方向后允许拖动
            if ((obj.localRotation == Quaternion.Euler(0, 0, 0) || obj.localRotation == Quaternion.Euler(0, 360, 0)) &&
                !isdrag)
            {
                SetObjActive(fangxiangPos, true);
                SetObjActive(bg, false);
                SetObjActive(btn_choose, false);
                obj.GetComponent<QuickDrag>().enabled = true;
            }
        }

        //这是EasyTouch的拖放函数
        private void endDrag(Gesture arg0)
        {
            //成功拖放
            if (currentObj != null)
            {
                // Attaches the piece to the target and snaps it there; turning off the target
                // collider blocks a second entry, and repick turns it back on.
                this.transform.parent = currentObj;
                this.DOMove(currentObj.position, 0, 0);
                this.DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast);
                currentObj.GetComponent<BoxCollider>().enabled = false;
                currentObj.GetComponent<HighlightEffect>().enabled = false;

                obj.GetComponent<QuickDrag>().enabled = false;
                obj.GetComponent<BoxCollider>().enabled = false;
                SetObjActive(fangxiangTip, true);
                SetObjActive(liPos, true);
                SetObjActive(force1, true);
                isdrag = true;
                SetObjActive(force2, true);
            }
            else
            {
                // Missed drop: the piece returns to firstPos.
                this.transform.position = firstPos.position;
                this.transform.parent = parents;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Only jiantouPos counts; leaving it clears currentObj, so a drop elsewhere is
            // rejected.
            if (other.name == "jiantouPos")
            {
                currentObj = other.transform;
                other.GetComponent<HighlightEffect>().enabled = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.name == "jiantouPos")
            {
                currentObj = null;
                other.GetComponent<HighlightEffect>().enabled = false;
            }
        }
    }
}
