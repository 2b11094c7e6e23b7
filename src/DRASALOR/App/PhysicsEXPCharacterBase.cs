/*
 * Adds a drag-and-drop stage to the physics character: draggable items under a "drag" child, with
 * a "replace" child, both hidden until used. Start prepares every item with the replace transform
 * and the full item list before the base Start hides the character. Drag messages turn gestures
 * off while dragging and count down finished drags. When the count reaches zero the character is
 * shown again, the operate panel opens and FinishAllDrag runs.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// Holds the configured number of drags and a live counter that Init resets to that number.
    /// </summary>
    [System.Serializable]
    public class PhysicsDragItemAttr
    {
        [SerializeField,Tooltip("可拖拽总数")]
        private int _DragItemCount = 3;

        public int DragItemCount => _DragItemCount;

        public int DragCount { get; set; }

        public void Init()=>DragCount = _DragItemCount;
    }

    public abstract class PhysicsEXPCharacterBase : PhysicsCharacterBase
    {
        protected Transform m_Replace;
        protected Transform m_Drag;
        protected PhysicsDragItemByTrigger[] m_TriggerDragItems;

        [SerializeField, Foldout("Ex Params", true)]
        protected PhysicsDragItemAttr m_DragAttr = new PhysicsDragItemAttr();

        //初始化配置
        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            m_CharacterPRS?.ResetPRS();
            m_DragAttr?.Init();
            // Every drag item is reset along with the counter, so a restart begins from the full
            // count.
            m_TriggerDragItems.ForEach((i,p)=>p.Init());            
            SetObjActive(m_Replace, false);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Character, true);
        }

        #region Callback
        /// <summary>
        /// These five ids reach HandleEvent through the base ProcessEvent default case.
        /// </summary>
        protected override void OnAwake()=> Bind(MsgIdAppUI.StartDrag, MsgIdAppUI.EndDrag, MsgIdAppUI.FinishDrag,
            MsgIdAppUI.PackTriggerEnter, MsgIdAppUI.PackTriggerExit);

        protected override void HandleEvent(ushort msgId, MsgBase msg)
        {
            switch (msgId)
            {
                case MsgIdAppUI.StartDrag:
                    // Gestures are turned off during a drag so touches move the item rather than
                    // rotating or scaling the character.
                    DisableSwipeAndPinch();
                    if (msg is MsgString mDrag)
                        StartDrag(mDrag.Value);
                    break;
                case MsgIdAppUI.EndDrag:
                    EnableSwipeAndPinch();
                    if (msg is MsgString mDragEnd)
                        EndDrag(mDragEnd.Value);
                    break;
                case MsgIdAppUI.FinishDrag:
                    if (msg is MsgString mFinishDrag)
                        FinishDrag(mFinishDrag.Value);
                    // The count drops even if the payload is not a string. With a count of 3, the
                    // third FinishDrag reaches 0 and ends the stage.
                    if (m_DragAttr!=null&& --m_DragAttr.DragCount <= 0)
                    {
                        SetObjActive(m_Replace, false);
                        SetObjActive(m_Drag, false);
                        SetObjActive(m_Character, true);
                        OpenUIView(UIPanelName.OperatePanel);
                        FinishAllDrag();
                    }
                    break;
                case MsgIdAppUI.PackTriggerEnter:
                    if (msg is MsgString mPackEnter)
                        PackTriggerEnter(mPackEnter.Value);
                    break;
                case MsgIdAppUI.PackTriggerExit:
                    if (msg is MsgString mPackExit)
                        PackTriggerExit(mPackExit.Value);
                    break;
            }
        }

        protected virtual void StartDrag(string name){}

        protected virtual void EndDrag(string name){}

        protected virtual void PackTriggerEnter(string name){}

        protected virtual void PackTriggerExit(string name){}

        protected virtual void FinishDrag(string name){}

        protected virtual void FinishAllDrag(){}

        #endregion             

        #region Sth

        /// <summary>
        /// Adds the offset to each item's current local y, so repeated calls keep raising the
        /// items.
        /// </summary>
        protected void ShowDrag(float y = 0.03f)=>m_TriggerDragItems.ForEach((i, p) =>
            p.Transform.SetLocalPositionY(p.Transform.localPosition.y + y));

        #endregion

        #region UnityCallback
        protected override void Start()
        {
            // The counter is reset before base.Start runs OnStart, so subclasses see the full
            // count.
            m_DragAttr?.Init();
            m_Replace = GetAssignChild("replace");
            m_Drag = GetAssignChild("drag");
            m_TriggerDragItems = this.GetLinealChildT<PhysicsDragItemByTrigger>(m_Drag, false);
            if (!m_TriggerDragItems.IsNullOrEmpty())
            {
                var len = m_TriggerDragItems.Length;
                for (int i = 0; i < len; i++)
                    m_TriggerDragItems[i].OnStart(m_Replace, m_TriggerDragItems);
            }
            SetObjActive(m_Replace, false);
            SetObjActive(m_Drag, false);
            base.Start();
        }
        #endregion

    }
}
