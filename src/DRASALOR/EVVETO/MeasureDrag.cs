/*
 * Lets one of three ruler objects, told apart by their GameObject names "15", "20" and "30", be
 * dragged with EasyTouch's QuickDrag onto a target collider named "pos" or "pos2". While the ruler
 * overlaps a target, the trigger callbacks keep that target in currentObj. The drag-end handler
 * then either parents the ruler to the target and reveals the result UI, or sends it back to
 * firstPos. repick undoes all of this. The "30" ruler can also be turned in 10-degree steps by two
 * buttons, and Update watches its angle to show the success marker.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using HighlightPlus;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class MeasureDrag : DRASALOR.Core.ApplicationBase
    {
        public HighlightEffect[] hs;   //每个模型上的未选中效果
        public Transform currentObj;  //射线检测到的会触发碰撞的物体
        public QuickDrag q;
        public Transform firstPos;
        public Transform parents;
        /// <summary>
        /// Static, so one flag is shared by every MeasureDrag instance; endDrag sets it and repick
        /// clears it.
        /// </summary>
        public static bool enterPos; //物体是否进入了碰撞体,一旦进入不可以开启whileDrag方法
        public Transform tiping;
        public Transform endejielun;
        public Transform kong;
        public Transform needText;
        public Transform panel;
        public Button choose;
        public Button btn_left;
        public Button btn_right;
        public Transform mytip;
        public Transform appRuler;
        /// <summary>
        /// Captured in Start and used by OnEnable and repick to return appRuler to the position the
        /// scene gave it.
        /// </summary>
        private Vector3 appRulerStartPos;
        public float _mytime;
        public Transform pos1; // 选择失败的提示位置
        public Transform pos; // 选择成功的提示位置
        public Transform[] lastApp;
        public Transform ruler15;
        public Transform ruler20;//防止连续拖拽
        private bool rulerStartCaptured;

        private void Start()
        {
            appRulerStartPos = appRuler.localPosition;
            rulerStartCaptured = true;
            q.onDragEnd.AddListener(endDrag);
            q.onDragStart.AddListener(startDrag);
            choose.onClick.AddListener(showPanel);
            // Only the instance named "30" wires the rotate buttons; the other two leave them
            // without listeners.
            if (transform.name == "30")
            {
                btn_left.onClick.AddListener(left);
                btn_right.onClick.AddListener(right);
            }
        }

        private void OnEnable()
        {
            SetMonosEnabled(hs, true);
            // Every enable resets the ruler to 30 degrees about Y, the same angle repick uses, so
            // the Update checks start from a known value.
            appRuler.localEulerAngles = new Vector3(0, 30, 0);
            // OnEnable runs before Start the first time the object is enabled, so without this
            // flag appRuler would be moved to a position not yet captured.
            if (rulerStartCaptured)
                appRuler.localPosition = appRulerStartPos;
        }

        /// <summary>
        /// Both result markers are hidden before each turn, so a marker shown at one angle does not
        /// stay visible after the ruler turns away.
        /// </summary>
        private void right()
        {
            SetObjActive(pos, false);
            SetObjActive(pos1, false);
            appRuler.Rotate(new Vector3(0, 10, 0));
        }

        private void left()
        {
            SetObjActive(pos1, false);
            SetObjActive(pos, false);
            appRuler.Rotate(new Vector3(0, -10, 0));
        }

        private void showPanel()
        {
            SetObjActive(panel, true);
        }

        /// <summary>
        /// The "15" and "20" rulers are put back at firstPos and show mytip as soon as a drag
        /// starts. The "30" ruler instead locks the other two by turning off their QuickDrag and
        /// BoxCollider until repick turns them back on.
        /// </summary>
        private void startDrag(Gesture arg0)   //4
        {
            if (transform.name == "15" || transform.name == "20")
            {
                SetObjActive(mytip, true);
                transform.position = firstPos.position;
            }

            if (transform.name == "30")
            {
                ruler15.GetComponent<QuickDrag>().enabled = false;
                ruler15.GetComponent<BoxCollider>().enabled = false;
                ruler20.GetComponent<QuickDrag>().enabled = false;
                ruler20.GetComponent<BoxCollider>().enabled = false;
                SetObjActive(choose, true);
            }
        }

        private void endDrag(Gesture arg0)  //5
        {
            // currentObj is non-null only between OnTriggerEnter finding a target and
            // OnTriggerExit clearing it, so a release anywhere else takes the else branch.
            if (currentObj != null)
            {
                SetObjActive(panel, false);
                SetObjActive(choose, false);
                // Parenting to the target first makes the ruler follow it. The zero-second move
                // and rotation calls place it at the target with no rotation. Turning off its own
                // QuickDrag and collider then blocks another drag and further trigger events until
                // repick.
                transform.parent = currentObj;
                DOMove(currentObj.position, 0f);
                DOLocalRotate(new Vector3(0, 0, 0), 0f);
                enterPos = true;
                SetObjActive(tiping, true);
                SetObjActive(panel, false);
                SetObjActive(kong, false);
                SetObjActive(endejielun, true);
                SetObjActive(needText, true);
                transform.GetComponent<QuickDrag>().enabled = false;
                transform.GetComponent<BoxCollider>().enabled = false;
                SetObjsActive(lastApp, true);
                SetObjActive(choose, false);
                SetObjActive(panel, false);
            }
            else
            {
                transform.position = firstPos.position; //防止物体无法回到原位，而进入另一个物体
                // Restoring the original parent undoes any earlier parenting to a target.
                transform.parent = parents;
            }
        }

        /// <summary>
        /// Puts the scene back to its state before any drag. It re-enables the highlights and all
        /// three rulers' drag and colliders, forgets the target, reparents to parents and hides
        /// every result element. It then restores appRuler's start position and 30-degree angle.
        /// The controllers call this on each change of mode.
        /// </summary>
        public void repick()
        {
            SetMonosEnabled(hs, true);
            //各个物体重置
            ruler15.GetComponent<QuickDrag>().enabled = true;
            ruler15.GetComponent<BoxCollider>().enabled = true;
            ruler20.GetComponent<QuickDrag>().enabled = true;
            ruler20.GetComponent<BoxCollider>().enabled = true;
            SetObjsActive(lastApp, false);
            currentObj = null;
            transform.parent = parents;
            enterPos = false;
            transform.GetComponent<QuickDrag>().enabled = true;
            transform.GetComponent<BoxCollider>().enabled = true;
            SetObjActive(kong, true);
            SetObjActive(mytip, false);
            SetObjActive(tiping, false);
            SetObjActive(needText, false);
            SetObjActive(endejielun, false);
            SetObjActive(panel, false);
            SetObjActive(choose, false);
            appRuler.localPosition = appRulerStartPos;
            appRuler.localEulerAngles = new Vector3(0, 30, 0);
        }

        private void Update()
        {
            // Unity's Quaternion == compares with a small tolerance, so the 10-degree steps match
            // these angles. Starting from 30 degrees, six right presses reach 90 and twelve left
            // presses reach -90. While the angle holds, each frame shows pos and hides choose and
            // the panel.
            if (appRuler.localRotation == Quaternion.Euler(0, 90, 0) || appRuler.localRotation == Quaternion.Euler(0, 270, 0))
            {
                SetObjActive(pos, true);
                SetObjActive(choose, false);
                SetObjActive(panel, false);
            }
            if (appRuler.localRotation == Quaternion.Euler(0, -90, 0) || appRuler.localRotation == Quaternion.Euler(0, -270, 0))
            {
                SetObjActive(pos, true);
                SetObjActive(choose, false);
                SetObjActive(panel, false);
            }
        }

        /// <summary>
        /// Any collider named "pos" or "pos2" becomes the drop target and switches the idle
        /// highlights off. Unity raises this event only if one of the two objects has a trigger
        /// collider and a Rigidbody is involved.
        /// </summary>
        private void OnTriggerEnter(Collider other)  //31
        {
            if (other.name == "pos" || other.name == "pos2")
            {
                SetMonosEnabled(hs, false);
                currentObj = other.transform;
            }
        }

        /// <summary>
        /// Leaving the target clears it, so a release after this sends the ruler back to firstPos.
        /// </summary>
        private void OnTriggerExit(Collider other)  //32
        {
            if (other.name == "pos" || other.name == "pos2")
            {
                SetMonosEnabled(hs, true);
                currentObj = null;
            }
        }
    }
}
