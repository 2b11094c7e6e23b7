/*
 * Moves one piece with the pointer while it is dragged and tells JTSPlaneController each frame
 * whether the pointer is over a slot and whether that slot's type matches. BeginDrag and EndDrag
 * arrive through JTSDragUI's delegates. A finished piece no longer moves, and an unfinished one is
 * hidden again when the drop is not accepted. Model rotation is turned off during the drag and
 * back on after it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZENNOTIA
{
    public partial class JTSDrag : MonoBehaviour
    {
        //每块部件的当前是否已经对上
        public bool isFinish;
        public JTSPlaneType typeIndex;
        public Transform bujian;
        public JTSOnTrageer One;
        private Vector3[] Beyuanzhi = new Vector3[9];

        private bool isDrag;

        protected Vector3 CalMousePos()
        {
            Transform camTransform = Camera.main.transform;
            // Depth of bujian along the camera's view axis, which keeps the piece at that depth;
            // when bujian is 5 units in front, the piece is placed 5 units deep under the pointer.
            float dist = Vector3.Dot(bujian.position - camTransform.position, camTransform.forward);
            return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist));
        }

        void Update()
        {
            if (isDrag)
            {
                transform.position = CalMousePos();
                //射线检测
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                Debug.DrawRay(ray.origin, ray.direction, Color.red);

                // A hit on a same-type slot sends (true, true), a hit on another type sends
                // (false, true), and a miss sends (true, false). One keeps the last slot hit and
                // is not cleared on a miss.
                if (Physics.Raycast(ray, out RaycastHit hit1, int.MaxValue, 1 << LayerMask.NameToLayer("layername")))
                {
                    One = hit1.collider.GetComponent<JTSOnTrageer>();
                    if (One.thisType == typeIndex)
                    {
                        JTSPlaneController.Instance.ChangedColor(true, true,typeIndex);
                    }
                    else
                    {
                        JTSPlaneController.Instance.ChangedColor(false, true, typeIndex);
                    }
                }
                else
                {
                    JTSPlaneController.Instance.ChangedColor(true, false, typeIndex);
                }
            }
        }

        public void BeginDrag(JTSPlaneType type)
        {
            // JTSDragUI calls this for every piece on the handle and on every pointer move. Only
            // the piece of the selected type reacts, and its position is re-set on each call.
            if (type!=typeIndex)
            {
                return;
            }            
            if (!isFinish)
            {
                isDrag = true;
                Beyuanzhi[(int)typeIndex-1] = Vector3.zero;
                transform.position = CalMousePos();
                gameObject.SetActive(true);
            }
            JTMondelManager.Instance.RtateMain(false);
        }
        public void EndDrag()
        {
            if (!isFinish)
            {
                isDrag = false;
                if (One!=null)
                {
                    // Uses the last slot the ray hit; the controller's answer decides whether the
                    // piece stays placed.
                    isFinish = JTSPlaneController.Instance.OnEndDragChangedColor(One.thisType);
                }
            }
            if (!isFinish)//失败了
            {
                JTSPlaneController.Instance.ChangedColor(true, false, typeIndex);
                gameObject.SetActive(false);
                Beyuanzhi[(int)typeIndex - 1] = Vector3.zero;
            }
            JTMondelManager.Instance.RtateMain(true);
        }
    }
}
