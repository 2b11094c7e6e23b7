/*
 * Lays the cards found under the "drag" child into the slots under the "replace" child. Start
 * finds both and sizes the slot array to the number of slots. Each FinishDrag message carries a
 * card name: Place records that card at its slot's index, then the FinishDrag hook runs, and once
 * no slot is empty FinishAllDrag runs. While a card is being dragged, swipe and pinch are turned
 * off, and they come back when the drag ends. InitCharacter empties the slots and hides cards and
 * slots, and ClickApp shows them again.
 */
using System.Text;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 自由拖拽角色基类：the application step lays cards ("drag" children) into slots
    /// ("replace" children) in any order; m_PhysicsDragItems holds the card in each slot, and
    /// GetDragOrder reads their match names in slot order for the lesson to check.
    /// </summary>
    public abstract class PhysicsFreedomDragCharacterBase : PhysicsCharacterBase
    {
        protected Transform m_Replace;
        protected Transform m_Drag;
        protected PhysicsDragItemByTrigger[] m_TriggerDragItems;
        /// <summary>
        /// 槽位中的拖拽项（按槽位顺序）
        /// </summary>
        protected PhysicsDragItemByTrigger[] m_PhysicsDragItems = new PhysicsDragItemByTrigger[0];
        /// <summary>
        /// Reads the slots from last to first in GetDragOrder.
        /// </summary>
        protected bool m_IsDescending;

        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            m_CharacterPRS?.ResetPRS();
            m_IsDescending = false;
            m_TriggerDragItems.ForEach((i, p) => p.Init());
            // Nulls each entry in place, so the array keeps the length Start gave it from the
            // replace children.
            for (int i = 0; i < m_PhysicsDragItems.Length; i++)
                m_PhysicsDragItems[i] = null;
            SetObjActive(m_Replace, false);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Character, true);
        }

        /// <summary>
        /// The application step: the cards and slots come out, the model stays.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(m_Replace, true);
            SetObjActive(m_Drag, true);
        }

        /// <summary>
        /// Runs after Place has recorded the card and before the check for all slots filled, so an
        /// override already sees the new card in m_PhysicsDragItems.
        /// </summary>
        protected virtual void FinishDrag(string name) { }

        protected virtual void FinishAllDrag() { }

        /// <summary>
        /// Match names of the cards in slot order, e.g. "p=miv"; empty slots add nothing.
        /// </summary>
        protected string GetDragOrder()
        {
            StringBuilder sb = new StringBuilder();
            int len = m_PhysicsDragItems.Length;
            for (int i = 0; i < len; i++)
            {
                // With three slots in descending mode, i = 0, 1, 2 reads indices 2, 1, 0.
                PhysicsDragItemByTrigger item = m_PhysicsDragItems[m_IsDescending ? len - 1 - i : i];
                if (item) sb.Append(item.matchName);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Adds the offset to each card's current local y, so a second call raises the cards again
        /// rather than setting a fixed height.
        /// </summary>
        protected void ShowDrag(float y = 0.03f) => m_TriggerDragItems.ForEach((i, p) =>
            p.Transform.SetLocalPositionY(p.Transform.localPosition.y + y));

        protected override void OnAwake() => Bind(MsgIdAppUI.StartDrag, MsgIdAppUI.EndDrag, MsgIdAppUI.FinishDrag);

        protected override void HandleEvent(ushort msgId, MsgBase msg)
        {
            switch (msgId)
            {
                case MsgIdAppUI.StartDrag:
                    DisableSwipeAndPinch();
                    break;
                case MsgIdAppUI.EndDrag:
                    EnableSwipeAndPinch();
                    break;
                case MsgIdAppUI.FinishDrag:
                    if (msg is MsgString m)
                    {
                        Place(m.Value);
                        FinishDrag(m.Value);
                        // The length check keeps a scene with no slots from counting as complete.
                        // IndexOf finding no null means every slot holds a card, and any later
                        // FinishDrag while they stay filled calls FinishAllDrag again.
                        if (m_PhysicsDragItems.Length > 0 && System.Array.IndexOf(m_PhysicsDragItems, null) < 0)
                            FinishAllDrag();
                    }
                    break;
            }
        }

        private void Place(string name)
        {
            for (int i = 0; i < m_TriggerDragItems.Length; i++)
            {
                PhysicsDragItemByTrigger item = m_TriggerDragItems[i];
                if (item && item.name == name && item.Slot)
                {
                    // A slot's index is its position among its siblings, so the child order under
                    // replace sets the order GetDragOrder reads. An index past the array end is
                    // ignored.
                    int index = item.Slot.GetSiblingIndex();
                    if (index < m_PhysicsDragItems.Length)
                        m_PhysicsDragItems[index] = item;
                }
            }
        }

        protected override void Start()
        {
            m_Replace = GetAssignChild("replace");
            m_Drag = GetAssignChild("drag");
            // Falls back to an empty array when no cards are found, so this loop and
            // InitCharacter's loop run zero times.
            m_TriggerDragItems = this.GetLinealChildT<PhysicsDragItemByTrigger>(m_Drag, false) ?? new PhysicsDragItemByTrigger[0];
            for (int i = 0; i < m_TriggerDragItems.Length; i++)
                m_TriggerDragItems[i].OnStart(m_Replace, m_TriggerDragItems);
            // With no replace child there are zero slots, and the FinishAllDrag check can never
            // pass.
            m_PhysicsDragItems = new PhysicsDragItemByTrigger[m_Replace ? m_Replace.childCount : 0];
            SetObjActive(m_Replace, false);
            SetObjActive(m_Drag, false);
            base.Start();
        }
    }
}
