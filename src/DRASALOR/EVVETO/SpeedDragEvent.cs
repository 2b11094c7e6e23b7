/*
 * Lets the user drag formula pieces onto five slots, snaps a dropped piece into the slot it
 * overlaps, and checks whether the filled slots form an accepted arrangement. Trigger callbacks
 * store the overlapped slot in currentObj. The EasyTouch drag-end handler reads currentObj to
 * attach the piece or send it back. Update checks the arrangement every frame. A wrong arrangement
 * or repick sets canBack on the sibling pieces, whose Update then calls back to restore every
 * piece and slot. The flag is cleared again once all five slots are empty.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using HighlightPlus;
using UnityEngine;

namespace DRASALOR.EVVETO
{
    public class SpeedDragEvent : DRASALOR.Core.ApplicationBase
    {
        /// <summary>
        /// Slot the piece overlaps right now, written by the trigger callbacks; null at drag end
        /// means the drop is rejected and the piece returns to firstPos.
        /// </summary>
        public Transform currentObj;
        public QuickDrag q;
        public Transform parents, R, dengyu, U, chu, I, firstPos;
        private Vector3 first;
        public Transform myTip, myTip1;

        public SpeedDragEvent r, u, i, dy, cu, cheng;
        public Transform selfV, selfS, selfT, selfdengyu, selfchengyi, selfchuyi; //自身的位置
        public Transform posv, poss, post, poschengyi, posdengyu, poschuyi; //初始位置
        public bool canBack; //能否按钮重置
        private bool zhengque;

        void Start()
        {
            // q must be assigned in the Inspector, or registering the drop handler throws here.
            q.onDragEnd.AddListener(endDrag);
            first= this.transform.position;
        }

        void Update()
        {
            chooseTrue();
            if (canBack)
            {
                // Runs every frame while the flag stays set, so the pieces are held at their home
                // positions until the check below clears it.
                back();
            }

            // back reparents every piece to parents and leaves all slots childless, so in the same
            // frame this clears canBack on the six referenced pieces and the reset stops.
            if (R.childCount == 0 && dengyu.childCount == 0 && U.childCount == 0 && chu.childCount == 0 &&
                I.childCount == 0)
            {
                canbacktrue(false);
            }
        }

        //这是EasyTouch的拖放函数
        private void endDrag(Gesture arg0)
        {
            //成功拖放
            if (currentObj != null)
            {
                // Parenting to the slot is what lets chooseTrue find this piece as the slot's
                // first child.
                this.transform.parent = currentObj;
                // Zero-duration tweens snap the piece to the slot position and an upright rotation
                // at once.
                this.DOMove(currentObj.position, 0, 0);
                this.DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast);
                // Turning off the slot collider and highlight stops other pieces from entering
                // this slot; back turns the collider on again.
                currentObj.GetComponent<BoxCollider>().enabled = false;
                currentObj.GetComponent<HighlightEffect>().enabled = false;

                this.GetComponent<QuickDrag>().enabled = false;
                this.GetComponent<BoxCollider>().enabled = false;
                // Slot names map to slot fields: v1 hides R, s1 hides U, t1 hides I, dengyu1 hides
                // dengyu, chuyi1 hides chu.
                if (currentObj.name == "v1")
                {
                    R.GetComponent<MeshRenderer>().enabled = false;
                }
                else if (currentObj.name == "s1")
                {
                    U.GetComponent<MeshRenderer>().enabled = false;
                }
                else if (currentObj.name == "t1")
                {
                    I.GetComponent<MeshRenderer>().enabled = false;
                }
                else if (currentObj.name == "dengyu1")
                {
                    dengyu.GetComponent<MeshRenderer>().enabled = false;
                }
                else if (currentObj.name == "chuyi1")
                {
                    chu.GetComponent<MeshRenderer>().enabled = false;
                }
            }
            else
            {
                // Rejected drop: the piece goes back to its start marker and the loose-piece
                // parent.
                this.transform.position = firstPos.position;
                this.transform.parent = parents;
            }
        }

        /// <summary>
        /// Starts a full reset: setting canBack here and on the siblings makes the next Update call
        /// back.
        /// </summary>
        public void repick()
        {
            zhengque = false;
            canBack = true;
            canbacktrue();
            SetObjActive(myTip, false);
            SetObjActive(myTip1, false);
            u.transform.parent = parents;
            i.transform.parent = parents;
            r.transform.parent = parents;
            chu.transform.parent = parents;
            dy.transform.parent = parents;
            cheng.transform.parent = parents;
        }


        /// <summary>
        /// Puts the six pieces on their pos markers and clears their currentObj, so a later drop
        /// cannot snap to an old slot. Re-enables their dragging and every slot's mesh and
        /// collider; slot highlights stay as they are.
        /// </summary>
        public void back()
        {
            SetObjActive(myTip, false);
            SetObjActive(myTip1, false);
            selfchengyi.position = poschengyi.position;
            selfchengyi.parent = parents;
            selfchuyi.position = poschuyi.position;
            selfchuyi.parent = parents;
            selfdengyu.position = posdengyu.position;
            selfdengyu.parent = parents;
            selfS.position = poss.position;
            selfS.parent = parents;
            selfT.position = post.position;
            selfT.parent = parents;
            selfV.position = posv.position;
            selfV.parent = parents;

            selfchengyi.GetComponent<SpeedDragEvent>().currentObj = null;
            selfchuyi.GetComponent<SpeedDragEvent>().currentObj = null;
            selfdengyu.GetComponent<SpeedDragEvent>().currentObj = null;
            selfS.GetComponent<SpeedDragEvent>().currentObj = null;
            selfT.GetComponent<SpeedDragEvent>().currentObj = null;
            selfV.GetComponent<SpeedDragEvent>().currentObj = null;

            selfV.GetComponent<QuickDrag>().enabled = true;
            selfV.GetComponent<BoxCollider>().enabled = true;
            selfT.GetComponent<QuickDrag>().enabled = true;
            selfT.GetComponent<BoxCollider>().enabled = true;
            selfS.GetComponent<QuickDrag>().enabled = true;
            selfS.GetComponent<BoxCollider>().enabled = true;
            selfdengyu.GetComponent<QuickDrag>().enabled = true;
            selfdengyu.GetComponent<BoxCollider>().enabled = true;
            selfchuyi.GetComponent<QuickDrag>().enabled = true;
            selfchuyi.GetComponent<BoxCollider>().enabled = true;
            selfchengyi.GetComponent<QuickDrag>().enabled = true;
            selfchengyi.GetComponent<BoxCollider>().enabled = true;

            R.GetComponent<MeshRenderer>().enabled = true;
            U.GetComponent<MeshRenderer>().enabled = true;
            I.GetComponent<MeshRenderer>().enabled = true;
            dengyu.GetComponent<MeshRenderer>().enabled = true;
            chu.GetComponent<MeshRenderer>().enabled = true;

            R.GetComponent<BoxCollider>().enabled = true;
            U.GetComponent<BoxCollider>().enabled = true;
            I.GetComponent<BoxCollider>().enabled = true;
            chu.GetComponent<BoxCollider>().enabled = true;
            dengyu.GetComponent<BoxCollider>().enabled = true;
        }

        /// <summary>
        /// Acts only when all five slots hold a piece. Example: R=v, dengyu=dengyu, U=s, chu=chuyi,
        /// I=t matches the first accepted arrangement and shows myTip. Any filled layout outside
        /// the four shows myTip1 and arms the reset on the siblings.
        /// </summary>
        public void chooseTrue()
        {
            if (R.childCount > 0 && dengyu.childCount > 0 && U.childCount > 0 && chu.childCount > 0 &&
                I.childCount > 0)
            {
                // The zhengque test applies to this arrangement only; the only write to zhengque
                // is the false set by repick.
                if (R.GetChild(0).name == "v" && dengyu.GetChild(0).name == "dengyu" &&
                    U.GetChild(0).name == "s" && chu.GetChild(0).name == "chuyi" && I.GetChild(0).name ==
                    "t" && zhengque == false)
                {
                    myTip.gameObject.SetActive(true);
                    return;
                }

                if (R.GetChild(0).name == "t" && dengyu.GetChild(0).name == "dengyu" &&
                    U.GetChild(0).name == "s" && chu.GetChild(0).name == "chuyi" && I.GetChild(0).name ==
                    "v")
                {
                    myTip.gameObject.SetActive(true);
                    return;
                }

                if (R.GetChild(0).name == "s" && dengyu.GetChild(0).name == "dengyu" &&
                    U.GetChild(0).name == "v" && chu.GetChild(0).name == "chengyi" && I.GetChild(0).name ==
                    "t")
                {
                    myTip.gameObject.SetActive(true);
                    return;
                }

                if (R.GetChild(0).name == "s" && dengyu.GetChild(0).name == "dengyu" &&
                    U.GetChild(0).name == "t" && chu.GetChild(0).name == "chengyi" && I.GetChild(0).name ==
                    "v")
                {
                    myTip.gameObject.SetActive(true);
                    return;
                }

                myTip1.gameObject.SetActive(true);
                canbacktrue();
            }
        }

        public void canbacktrue(bool a = true)
        {
            //设置各个拖动物体能否重置
            u.canBack = a;
            i.canBack = a;
            r.canBack = a;
            dy.canBack = a;
            cu.canBack = a;
            cheng.canBack = a;
        }

        /// <summary>
        /// Only the five slot names count. currentObj keeps the last slot entered, and leaving any
        /// of them clears it even while another is still overlapped.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.name == "v1" || other.name == "s1" || other.name == "t1" || other.name == "dengyu1" ||
                other.name == "chuyi1")
            {
                currentObj = other.transform;
                other.GetComponent<HighlightEffect>().enabled = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.name == "v1" || other.name == "s1" || other.name == "t1" || other.name == "dengyu1" ||
                other.name == "chuyi1")
            {
                currentObj = null;
                other.GetComponent<HighlightEffect>().enabled = false;
            }
        }
    }
}
