/*
 * Drags an item with the mouse. Pressing its collider starts a drag and sends 6022 with id. Each
 * frame while dragging, the item moves to CalMousePos computed against matchObj. Release sends
 * 6023 only if the drag is still active.
 */
using UnityEngine;
using DRASALOR.Core;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 鼠标拖拽子物体
    /// </summary>
    public class LegacyDragItemByMouse : LegacyApplicationBase
    {
        /// <summary>
        /// 物体id
        /// </summary>
        [Tooltip("物体id")]
        public int id;

        /// <summary>
        /// 匹配的物体
        /// </summary>
        [Tooltip("匹配的物体")]
        public Transform matchObj;

        private bool _IsCanDrag;

        public void Init()
        {
            // Clearing the flag mid-drag stops the per-frame moves and suppresses the 6023 message
            // on the next release.
            _IsCanDrag = false;
        }

        /// <summary>
        /// 切换匹配物体
        /// </summary>
        public void SwtichMatchObj(Transform tran)
        {
            // A null argument is ignored, so the current match object is kept.
            if (tran)
            {
                matchObj = tran;
            }
        }

        void Start()
        {
            m_MsgI = new LegacyMsgInt();
        }

        private void OnMouseDown()
        {
            _IsCanDrag = true;
            if (matchObj)
            {
                SetPos(CalMousePos(matchObj.transform));
            }
            SendIntMsg(6022, id);
        }

        private void OnMouseUp()
        {
            if (_IsCanDrag)
            {
                SendIntMsg(6023, id);
            }
            _IsCanDrag = false;
        }

        void Update()
        {
            if (_IsCanDrag)
            {
                if (matchObj)
                {
                    SetPos(CalMousePos(matchObj.transform));
                }
            }
        }
    }
}
