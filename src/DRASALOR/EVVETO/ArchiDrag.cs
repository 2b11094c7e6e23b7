/*
 * Lets the user drag a piece onto a trigger named "repl" and drop it there. Trigger enter and exit
 * keep currentObj pointing at the target the piece is over, and highlight that target. When a
 * QuickDrag drag ends over a target, the piece attaches to it and locks in place, only the third
 * option stays usable, message 3008 is sent and "_archiyst1" plays. A drop anywhere else sends the
 * piece back to firstPos. repick undoes the locking and is called by ArchimedesController whenever
 * a stage restarts.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    /// <summary>
    /// 阿基米德道具拖拽
    /// </summary>
    public class ArchiDrag : ApplicationBase
    {
        [Foldout("Evveto")]
        public Transform anima;
        public Transform currentObj;
        public Transform hand;
        public Transform other;
        /// <summary>
        /// Drag component whose onDragEnd is hooked to endDrag in Start.
        /// </summary>
        public QuickDrag q;
        public Transform parents;

        private MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int> ();
        public DrainLiquidController a;
        public ArchimedesController b;

        public Transform firstPos;
        /// <summary>
        /// World position recorded in Start.
        /// </summary>
        private Vector3 first;

        public Button btn_first;//最初自定义检测当方块在水槽附近
        public Button btn_1;//放砝码的
        public Button btn_2;//放石头的
        public Button btn_3;//放水量杯的

        public Transform xuanzhong1;
        public Transform xuanzhong2;
        public Transform xuanzhong3;

        public Text te1;
        public Text te2;
        public Text te3;

        public Transform obj;

        /// <summary>
        /// 重新开始游戏
        /// </summary>
        public void repick()
        {
            // Re-enables dragging and both colliders and moves obj back under parents at firstPos.
            // Clearing currentObj means a drop made before any new trigger enter counts as a miss.
            obj.GetComponent<QuickDrag>().enabled = true;
            obj.position = firstPos.position;
            obj.parent = parents;
            currentObj = null;
            obj.GetComponent<BoxCollider>().enabled = true;
            other.GetComponent<BoxCollider>().enabled = true;
            // Turns off the highlight that OnTriggerEnter may have left on the target.
            other.GetComponent<HighlightEffect>().enabled = false;
        }

        /// <summary>
        /// 拖拽完成放至对应水槽中
        /// </summary>
        /// <param name="arg0"></param>
        void endDrag(Gesture arg0)
        {
            // currentObj is non-null only between OnTriggerEnter and OnTriggerExit of a "repl"
            // collider, so a drop counts only if the piece is released while still overlapping the
            // target.
            if (currentObj != null)
            {
                // Parents to the target before moving so the piece keeps following it afterwards.
                transform.parent = currentObj;
                DOMove(currentObj.position, 0);
                DOLocalRotate(new Vector3(0, 0, 0), 0);
                currentObj.GetComponent<BoxCollider>().enabled = false;
                currentObj.GetComponent<HighlightEffect>().enabled = false;
                // Dragging and the colliders stay off until repick turns them back on, so a placed
                // piece can't be picked up again.
                obj.GetComponent<QuickDrag>().enabled = false;
                obj.GetComponent<BoxCollider>().enabled = false;
                // Message id 3008 with Concept and progress 2; ArchimedesController sends the same
                // id with progress 0 and 1.
                SendParamMsg<BtnState, int>(_MsgP, 3008, BtnState.Concept,2);

                SetObjActive(btn_first, false);
                btn_1.interactable = false;
                btn_2.interactable = false;
                btn_3.interactable = true;
                SetObjActive(xuanzhong1, false);
                SetObjActive(xuanzhong2, false);
                // 171/255 (about 0.67) on each channel greys out the first two labels; only te3
                // stays white, matching btn_3 being the only interactable button.
                te1.color = new Color(171f/255f, 171f / 255f, 171f / 255f);
                te2.color = new Color(171f / 255f, 171f / 255f, 171f / 255f);

                te3.color = Color.white;
                anima.GetComponent<Animation>().Play("_archiyst1");
            }
            else
            {
                // Missed drop: the piece returns to its start point under parents.
                transform.position = firstPos.position;
                transform.parent = parents;
            }
        }
        void Start()
        {
            q.onDragEnd.AddListener(endDrag);
            first = transform.position;
        }
        private void OnTriggerEnter(Collider other)
        {
            // Only a collider named exactly "repl" counts as a drop target.
            if (other.name == "repl")
            {
                currentObj = other.transform;
                other.GetComponent<HighlightEffect>().enabled = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.name == "repl")
            {
                currentObj = null;
                other.GetComponent<HighlightEffect>().enabled = false;
            }
        }
    }
}
