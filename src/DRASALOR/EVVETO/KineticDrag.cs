/*
 * Handles dragging parts of a scene onto targets, driven by QuickDrag drag events and by trigger
 * contacts. The same script runs on several objects and picks its role from the GameObject's name:
 * "da" and "xiao" are dropped on h1 to h3, and "zt" is dropped on "zhuti". OnTriggerEnter and
 * OnTriggerExit keep the target under the object in currentObj and switch its highlight on or off.
 * When the drag ends, endDrag either parents the object to that target or sends it back to
 * firstPos under parents. A "zt" drop sets iszhuti on daD and xiaoD; only then does a "da" or
 * "xiao" drop play a clip on anima, and repick undoes all of this.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.EVVETO
{
    public class KineticDrag : ApplicationBase
    {
        /// <summary>
        /// Copied from transform.name when a drag starts; endDrag branches on it, and repick sets
        /// it back to null.
        /// </summary>
        public string currName;
        public Transform anima;
        /// <summary>
        /// The target this object overlaps right now. OnTriggerEnter sets it, and OnTriggerExit or
        /// repick clears it.
        /// </summary>
        public Transform currentObj;
        public Transform da;
        public Transform xiao;
        public Transform zhuti;
        public Transform dapos;
        public Transform xiaopos;
        public Transform zhutipos;
        public QuickDrag q;
        public Transform parents;
        /// <summary>
        /// Set on daD and xiaoD by a successful "zt" drop. A "da" or "xiao" drop plays an animation
        /// only while this is true.
        /// </summary>
        public bool iszhuti;
        /// <summary>
        /// Start overwrites this with the object's starting position, so every failed drop returns
        /// the object to where it began.
        /// </summary>
        public Transform firstPos;
        public Transform tip;

        /// <summary>
        /// The KineticDrag instances whose iszhuti flag this object sets or clears; it does not use
        /// its own flag for this.
        /// </summary>
        public KineticDrag daD;
        public KineticDrag xiaoD;
        public Transform h1;
        public Transform h2;
        public Transform h3;
        public Transform h4;
        public Transform obj;
        // Start is called before the first frame update
        void Start()
        {
            // Subscribing here ties both handlers to this object's own QuickDrag, q.
            q.onDragEnd.AddListener(endDrag);
            q.onDragStart.AddListener(remName);
            firstPos.position = transform.position;
        }
        void remName(Gesture r)
        {
            currName = transform.name;
        }
        /// <summary>
        /// Moves da, xiao and zhuti back to their saved positions under parents and clears the
        /// iszhuti flags. It turns zhuti's dragging and collider back on and removes the highlight
        /// from h1 to h4. KineticEnergyController calls it after each drop clip ends and on every
        /// mode change.
        /// </summary>
        public void repick()
        {
            da.position = dapos.position;
            da.parent = parents;
            xiao.position = xiaopos.position;
            xiao.parent = parents;
            zhuti.position = zhutipos.position;
            zhuti.parent = parents;
            daD.iszhuti = false;
            xiaoD.iszhuti = false;
            zhuti.GetComponent<QuickDrag>().enabled = true;
            zhuti.GetComponent<BoxCollider>().enabled = true;
            currentObj = null;
            h1.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            h2.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            h3.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            h4.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            // zhuti's own KineticDrag is also cleared, so a stale target or name on it cannot
            // carry into the next round.
            zhuti.GetComponent<KineticDrag>().currentObj = null;
            zhuti.GetComponent<KineticDrag>().currName = null;
            currName = null;
            iszhuti = false;
        }
        void endDrag(Gesture r)
        {
            if (currName.Equals("da") || currName.Equals("xiao"))
            {
                // The object stays on the target only if it is over one and iszhuti is set.
                // Otherwise it goes back, even if it was over a target.
                if (currentObj != null&&iszhuti==true)
                {
                    transform.parent =currentObj;
                    DOMove(currentObj.position, 0, 0);
                    DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast, 0);
                    currentObj.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                    #region 碰撞情况
                    // Name and target together choose one of six clips. For example, "da" on h2
                    // plays "_Kinetbig2", and "xiao" on h3 plays "_Kinetsmall3".
                    if (currentObj.name.Equals("h1")&&currName.Equals("da")&&iszhuti==true)
                    {
                        anima.GetComponent<Animation>().Play("_Kinetbig1");
                    }
                    else if (currentObj.name.Equals("h2") && currName.Equals("da") && iszhuti == true)
                    {
                        anima.GetComponent<Animation>().Play("_Kinetbig2");
                    }
                    else if (currentObj.name.Equals("h3") && currName.Equals("da") && iszhuti == true)
                    {
                        anima.GetComponent<Animation>().Play("_Kinetbig3");
                    }
                    else if (currentObj.name.Equals("h1") && currName.Equals("xiao") && iszhuti == true)
                    {
                        anima.GetComponent<Animation>().Play("_Kinetsmall1");
                    }
                    else if (currentObj.name.Equals("h2") && currName.Equals("xiao") && iszhuti == true)
                    {
                        anima.GetComponent<Animation>().Play("_Kinetsmall2");
                    }
                    else if (currentObj.name.Equals("h3") && currName.Equals("xiao") && iszhuti == true)
                    {
                        anima.GetComponent<Animation>().Play("_Kinetsmall3");
                    }
                    #endregion
                }
                else
                {
                    // If iszhuti is not set yet, the drop fails and the object goes back, and tip
                    // is also passed to SetObjActive with true.
                    if (iszhuti==false)
                    {
                        currentObj = null;
                        transform.position = firstPos.position;
                        transform.parent = parents;
                        SetObjActive(tip,true);
                    }
                    else
                    {
                        currentObj = null;
                        transform.position = firstPos.position;
                        transform.parent = parents;
                    }
                }
            }
            else if (currName.Equals("zt"))
            {
                // Without a target, "zt" goes back to firstPos. With "zhuti" as the target, it
                // unlocks da and xiao and then locks zhuti against further drags.
                if (currentObj!=null)
                {
                    if (currentObj.name.Equals("zhuti"))
                    {
                        daD.iszhuti = true;
                        xiaoD.iszhuti = true;
                        da.GetComponent<QuickDrag>().enabled = true;
                        da.GetComponent<BoxCollider>().enabled = true;
                        xiao.GetComponent<BoxCollider>().enabled = true;
                        xiao.GetComponent<QuickDrag>().enabled = true;
                        transform.parent =currentObj;
                        DOMove(currentObj.position, 0, 0);
                        DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast, 0);
                        currentObj.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                        zhuti.GetComponent<QuickDrag>().enabled = false;
                        zhuti.GetComponent<BoxCollider>().enabled = false;
                    }
                }
                else
                {
                    transform.position = firstPos.position;
                    transform.parent = parents;
                }
            }
        }

        /// <summary>
        /// Only targets that suit this object's role are taken. If several are entered, the one
        /// entered last becomes currentObj.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (transform.name.Equals("da") || transform.name.Equals("xiao"))
            {
                if (other.name.Equals("h1") || other.name.Equals("h2") || other.name.Equals("h3"))
                {
                    currentObj = other.transform;
                    other.GetComponent<HighlightPlus.HighlightEffect>().enabled = true;
                }
            }
            else if (transform.name.Equals("zt"))
            {
                if (other.name.Equals("zhuti"))
                {
                    currentObj = other.transform;
                    other.GetComponent<HighlightPlus.HighlightEffect>().enabled = true;
                }
            }
        }
        /// <summary>
        /// Leaving any valid target clears currentObj, even if the object still overlaps another
        /// target it entered earlier.
        /// </summary>
        private void OnTriggerExit(Collider other)
        {
            if (transform.name.Equals("da") || transform.name.Equals("xiao"))
            {
                if (other.name.Equals("h1") || other.name.Equals("h2") || other.name.Equals("h3"))
                {
                    currentObj = null;
                    other.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                }
            }
            else if (transform.name.Equals("zt"))
            {
                if (other.name.Equals("zhuti"))
                {
                    currentObj = null;
                    other.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                }
            }
        }
    }
}
