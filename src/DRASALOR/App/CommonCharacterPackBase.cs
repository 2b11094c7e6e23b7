/*
 * Runs a character's pack-then-assemble flow: the pack clip plays forward and back until it hands
 * over to an assembly stage, where parts are dragged onto same-named pieces under a "replace"
 * child. OnStart finds the "replace" and "drag" children, collects trigger-based or ray-based drag
 * items according to m_IsUseTrigger, and wires the pack clip's start and end events. HandleEvent
 * routes string messages to the drag and pack steps. Each drag item reports a match with message
 * 6038, which PackFinish counts down in m_DragAttr until the closing scale tween opens the
 * achievement panel. ResetCharacter restores the drag state for another round.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// Subclasses inherit the whole flow and can override the virtual steps. The Drag* helpers come
    /// in one overload per item type, so each call site picks its overload by the array it passes.
    /// </summary>
    public abstract class CommonCharacterPackBase : CommonCharacterBase
    {
        /// <summary>
        /// Chooses which item array OnStart fills and which overloads every later drag call uses.
        /// Only the chosen array is filled; the other stays unassigned.
        /// </summary>
        [Tooltip("拖拽检测是否使用触发器")]
        [SerializeField, Foldout("Pack Params", true)]
        protected bool m_IsUseTrigger = true;
        /// <summary>
        /// When set, drags go through the overloads that also take m_NeedHideOtherArr and
        /// m_PackFinishName, so dragging a listed item swaps the visibility of items that are
        /// already finished.
        /// </summary>
        [Tooltip("是否拖拽某一项时隐藏其它")]
        [SerializeField]
        protected bool m_IsHideOtherOnDrag;
        /// <summary>
        /// Compared against the dragged item's name; only a drag of a listed name triggers the swap
        /// on finished items.
        /// </summary>
        [Tooltip("需要隐藏其它的拖拽项名字")]
        [SerializeField]
        protected string[] m_NeedHideOtherArr;

        /// <summary>
        /// Holds the drag countdown and the pack clip's speed, direction flag and replay count.
        /// Init runs in both OnStart and ResetCharacter before these values are used.
        /// </summary>
        [SerializeField]
        protected CommonDragItemAttr m_DragAttr = new CommonDragItemAttr();

        /// <summary>
        /// Found as the child "replace" in OnStart. Its children are the pieces that drag items
        /// match by name, and it is shown only during assembly.
        /// </summary>
        protected Transform m_Replace;
        /// <summary>
        /// Found as the child "drag"; the drag item arrays are collected from it. It is shown and
        /// hidden together with m_Replace.
        /// </summary>
        protected Transform m_Drag;

        /// <summary>
        /// Only one of these two arrays is filled, by OnStart, according to m_IsUseTrigger.
        /// </summary>
        protected DragItemByTrigger[] m_TriggerDragItems;
        protected DragItemByRay[] m_RayDragItems;
        /// <summary>
        /// Names reported through PackFinish, each stored once. The hide-other overloads use it to
        /// tell which items are done, and ResetCharacter clears it.
        /// </summary>
        protected List<string> m_PackFinishName = new List<string>();

        #region Character Event
        /// <summary>
        /// Clears finished names and the countdown state and returns each drag item to its start
        /// state through InitItem. It then hides both the replace and drag roots, so the character
        /// can be packed again.
        /// </summary>
        protected override void ResetCharacter()
        {
            m_PackFinishName.Clear();
            m_DragAttr.Init();

            if (m_IsUseTrigger)
            {
                DragInit(m_TriggerDragItems);
            }
            else
            {
                DragInit(m_RayDragItems);
            }

            SetObjActive(m_Replace, false);
            SetObjActive(m_Drag, false);
        }
        #endregion

        #region Application Event 
        /// <summary>
        /// Registers the same seven message IDs that HandleEvent switches on, so an ID added to one
        /// list also belongs in the other.
        /// </summary>
        protected override void OnAwake()
        {
            Bind(6022,
                6023,
                6039,
                6038,
                6029,
                6031,
                6030);
        }

        /// <summary>
        /// Messages 6022, 6023 and 6038 carry the item name in a MsgString, and the cast throws if
        /// another message type arrives with those IDs.
        /// </summary>
        protected override void HandleEvent(ushort msgId, MsgBase msg)
        {
            switch (msgId)
            {
                case 6022:
                    StartDrag(((MsgString)msg).Value);
                    break;
                case 6023:
                    EndDrag(((MsgString)msg).Value);
                    break;
                case 6039:
                    PackStart();
                    break;
                case 6038:
                    PackFinish(((MsgString)msg).Value);
                    break;
                case 6029:
                    FastPackAnim();
                    break;
                // 6031 sets the pack clip's speed to zero; 6030 resumes it through PlayPackAnim in
                // whichever direction IsPalyBackRun records.
                case 6031:
                    SetAnimSpeed("pack", 0);
                    break;
                case 6030:
                    PlayPackAnim();
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Switches from packing to assembly. The pack clip stops, the character model is hidden in
        /// favour of the replace and drag roots, and the assemble panel replaces the pack panel.
        /// PackFinishCallBack repeats the same steps when the loop ends by itself.
        /// </summary>
        protected virtual void PackStart()
        {
            StopAnim("pack");

            SetObjActive(m_Character, false);
            SetObjActive(m_Replace, true);
            SetObjActive(m_Drag, true);

            OpenUIView(UIPanelName.AssemblePanel);
            CloseUIView(UIPanelName.PackPanel);
        }

        /// <summary>
        /// Starts the pack clip forward at PackAnimSpeed; from here the end and start callbacks
        /// keep it running back and forth.
        /// </summary>
        protected override void ClickPack()
        {
            PlayAnim("pack", m_DragAttr.PackAnimSpeed);
        }

        /// <summary>
        /// Picks one of four DragEnd overloads from the two flags. With hiding enabled, the swap on
        /// finished items is undone before the named item ends its drag.
        /// </summary>
        protected virtual void EndDrag(string name)
        {
            if (m_IsHideOtherOnDrag)
            {
                if (m_IsUseTrigger)
                {
                    DragEnd(m_TriggerDragItems, m_NeedHideOtherArr, m_PackFinishName, name);
                }
                else
                {
                    DragEnd(m_RayDragItems, m_NeedHideOtherArr, m_PackFinishName, name);
                }
                return;
            }

            if (m_IsUseTrigger)
            {
                DragEnd(m_TriggerDragItems, name);
            }
            else
            {
                DragEnd(m_RayDragItems, name);
            }
        }

        /// <summary>
        /// Mirror of EndDrag. With hiding enabled, a listed name first hides finished items and
        /// shows their replace pieces. Then the named item is activated and starts its drag.
        /// </summary>
        protected virtual void StartDrag(string name)
        {
            if (m_IsHideOtherOnDrag)
            {
                if (m_IsUseTrigger)
                {
                    DragStart(m_TriggerDragItems, m_NeedHideOtherArr, m_PackFinishName, name);
                }
                else
                {
                    DragStart(m_RayDragItems, m_NeedHideOtherArr, m_PackFinishName, name);
                }
                return;
            }

            if (m_IsUseTrigger)
            {
                DragStart(m_TriggerDragItems, name);
            }
            else
            {
                DragStart(m_RayDragItems, name);
            }
        }

        /// <summary>
        /// Runs once per 6038 message. DragCount drops on every call, while a name is stored only
        /// once, and the finish tween starts when the count reaches zero or below. For example, a
        /// DragCount of 3 after Init needs three messages, and a repeated name still counts each
        /// time.
        /// </summary>
        protected virtual void PackFinish(string name)
        {
            m_DragAttr.DragCount--;
            if (!m_PackFinishName.Contains(name))
            {
                m_PackFinishName.Add(name);
            }
            if (m_DragAttr.DragCount <= 0)
            {
                PackFinishHandler(m_DragAttr);
            }
        }

        /// <summary>
        /// Cuts the pack loop short. If GetAnimTime for the clip is under 0.1, assembly starts at
        /// once. Otherwise the direction flag is set and the replay count is zeroed before the clip
        /// plays backward at the base fast speed, so the next PackFinishCallBack takes its
        /// hand-over branch instead of replaying.
        /// </summary>
        protected virtual void FastPackAnim()
        {
            if (GetAnimTime("pack") < 0.1f)
            {
                PackStart();
                return;
            }

            m_DragAttr.IsPalyBackRun = true;
            m_DragAttr.PackAnimPlayCount = 0;
            PlayAnim("pack", -m_BaseAttr.FastAnimSpeed);
        }

        /// <summary>
        /// Resumes at the pack speed, negated when IsPalyBackRun says the clip was running
        /// backward. This is how 6030 continues after the pause set by 6031.
        /// </summary>
        protected virtual void PlayPackAnim()
        {
            PlayAnim("pack", m_DragAttr.IsPalyBackRun ? -m_DragAttr.PackAnimSpeed : m_DragAttr.PackAnimSpeed);
        }

        #region 注册动画事件
        /// <summary>
        /// Order matters here. The children must be found before items are collected from m_Drag
        /// and given m_Replace, and m_DragAttr is initialised before the animation callbacks can
        /// read it. Both roots stay hidden until PackStart.
        /// </summary>
        protected override void OnStart()
        {
            m_Replace = GetAssignChild("replace");
            m_Drag = GetAssignChild("drag");

            m_DragAttr.Init();
            if (m_IsUseTrigger)
            {
                m_TriggerDragItems = this.GetLinealChildT<DragItemByTrigger>(m_Drag);
                DragOnStart(m_TriggerDragItems, m_Replace);
            }
            else
            {
                m_RayDragItems = this.GetLinealChildT<DragItemByRay>(m_Drag);
                DragOnStart(m_RayDragItems, m_Replace);
            }

            // Together these make the pack clip ping-pong: reaching the end plays it backward, and
            // reaching the start either replays it forward or hands over to assembly.
            AddAnimStartEvent("pack", PackFinishCallBack);
            AddAnimEndEvent("pack", PlayPackAnimBackCallBack);

            SetObjActive(m_Replace, false);
            SetObjActive(m_Drag, false);
        }

        /// <summary>
        /// Ends the loop only when the clip came back while running backward and no replays remain.
        /// Otherwise it clears the flag, uses up one replay and plays forward again. Example:
        /// arriving backward with PackAnimPlayCount 1 replays the clip and leaves 0. The end
        /// callback then sets the flag again, and the next arrival with 0 switches to assembly.
        /// </summary>
        protected virtual void PackFinishCallBack()
        {
            if (m_DragAttr.IsPalyBackRun && m_DragAttr.PackAnimPlayCount <= 0)
            {
                StopAnim("pack");

                SetObjActive(m_Character, false);
                SetObjActive(m_Replace, true);
                SetObjActive(m_Drag, true);

                OpenUIView(UIPanelName.AssemblePanel);
                CloseUIView(UIPanelName.PackPanel);
            }
            else
            {
                m_DragAttr.IsPalyBackRun = false;
                m_DragAttr.PackAnimPlayCount--;
                PlayAnim("pack", m_DragAttr.PackAnimSpeed);
            }
        }

        /// <summary>
        /// Sets the backward flag before playing, so PackFinishCallBack and PlayPackAnim can tell
        /// which way the clip is running.
        /// </summary>
        protected virtual void PlayPackAnimBackCallBack()
        {
            m_DragAttr.IsPalyBackRun = true;
            PlayAnimBackRun("pack", -m_DragAttr.PackAnimSpeed);
        }

        /// <summary>
        /// Scales this object from its current local scale by DragFinishScaleMaxFactor, then by
        /// DragFinishScaleMinFactor, each step over DragFinishScaleDuration. The callback sits at
        /// twice that duration, the end of both steps. With a duration of 0.3, the achievement
        /// panel opens and the object deactivates at 0.6 seconds. PackFinish ignores the returned
        /// sequence.
        /// </summary>
        protected virtual Sequence PackFinishHandler(CommonDragItemAttr dragAttr)
        {
            Vector3 originalScale = this.Transform.localScale;

            return DOTween.Sequence()
                .Append(DOScale(originalScale * dragAttr.DragFinishScaleMaxFactor, dragAttr.DragFinishScaleDuration))
                .Append(DOScale(originalScale * dragAttr.DragFinishScaleMinFactor, dragAttr.DragFinishScaleDuration))
                .InsertCallback(dragAttr.DragFinishScaleDuration * 2, () =>
                {
                    OpenUIView(UIPanelName.AchievementPanel);
                    SetActive(false);
                });
        }

        #endregion

        #region Base Drag Control
        /// <summary>
        /// 基本拖拽全量
        /// </summary>
        /// <param name="items"></param>
        protected void DragOnStart(DragItemByRay[] items, Transform replace)
        {
            // Each ray item records its start position and finds its replace counterpart; nothing
            // happens without a replace transform.
            if (!items.IsNullOrEmpty() && replace)
            {
                for (int i = 0, len = items.Length; i < len; i++)
                {
                    items[i].OnStart(replace);
                }
            }
        }

        /// <summary>
        /// Runs InitItem on every ray item; called from ResetCharacter.
        /// </summary>
        protected void DragInit(DragItemByRay[] items)
        {
            if (!items.IsNullOrEmpty())
            {
                for (int i = 0, len = items.Length; i < len; i++)
                {
                    items[i].InitItem();
                }
            }
        }

        /// <summary>
        /// Ends the drag of every ray item whose GameObject name equals name. Unlike the trigger
        /// overload, the loop does not stop at the first match.
        /// </summary>
        protected void DragEnd(DragItemByRay[] items, string name)
        {
            if (!items.IsNullOrEmpty())
            {
                for (int i = 0, len = items.Length; i < len; i++)
                {
                    if (name == items[i].name)
                    {
                        items[i].DragEnd();
                    }
                }
            }
        }

        protected void DragStart(DragItemByRay[] items, string name)
        {
            if (!items.IsNullOrEmpty())
            {
                for (int i = 0, len = items.Length; i < len; i++)
                {
                    if (name == items[i].name)
                    {
                        SetObjActive(items[i], true);
                        items[i].DragStart();
                    }
                }
            }
        }

        /// <summary>
        /// When the dragged name is in checkArr, finished items (names in packFinishName) get their
        /// own object shown and their replace piece hidden again, undoing DragStart's swap. Then
        /// the named item ends its drag and the loop stops.
        /// </summary>
        protected void DragEnd(DragItemByRay[] items, string[] checkArr, List<string> packFinishName, string name)
        {
            if (!items.IsNullOrEmpty())
            {
                for (int i = 0, itemCount = items.Length; i < itemCount; i++)
                {
                    if (checkArr.Contain(name))
                    {
                        for (int j = 0; j < itemCount; j++)
                        {
                            DragItemByRay item = items[j];
                            if (packFinishName.Contains(item.name))
                            {
                                SetObjActive(item.GameObject, true);
                                SetObjActive(item.MeshObj, false);
                            }
                        }
                    }
                    if (name == items[i].name)
                    {
                        items[i].DragEnd();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For a listed name, finished items show their replace piece and hide their own object
        /// while the drag runs. The named item is then activated and started, with no break, so any
        /// later item of that name starts too.
        /// </summary>
        protected void DragStart(DragItemByRay[] items, string[] checkArr, List<string> packFinishName, string name)
        {
            if (!items.IsNullOrEmpty())
            {
                for (int i = 0, itemCount = items.Length; i < itemCount; i++)
                {
                    if (checkArr.Contain(name))
                    {
                        for (int j = 0; j < itemCount; j++)
                        {
                            DragItemByRay item = items[j];
                            if (packFinishName.Contains(item.name))
                            {
                                SetObjActive(item.MeshObj, true);
                                SetObjActive(item.GameObject, false);
                            }
                        }
                    }
                    if (name == items[i].name)
                    {
                        SetObjActive(items[i], true);
                        items[i].DragStart();
                    }
                }
            }
        }

        /// <summary>
        /// The trigger helpers follow the ray ones; this one needs a replace transform to do
        /// anything.
        /// </summary>
        protected void DragOnStart(DragItemByTrigger[] items, Transform replace)
        {
            if (!items.IsNullOrEmpty() && replace)
            {
                for (int i = 0, len = items.Length; i < len; i++)
                {
                    items[i].OnStart(replace);
                }
            }
        }

        protected void DragInit(DragItemByTrigger[] items)
        {
            if (!items.IsNullOrEmpty())
            {
                for (int i = 0, len = items.Length; i < len; i++)
                {
                    items[i].InitItem();
                }
            }
        }

        /// <summary>
        /// Stops at the first trigger item with this name.
        /// </summary>
        protected void DragEnd(DragItemByTrigger[] items, string name)
        {
            if (!items.IsNullOrEmpty())
            {
                for (int i = 0, len = items.Length; i < len; i++)
                {
                    if (name == items[i].name)
                    {
                        items[i].DragEnd();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Activates and starts only the first trigger item with this name.
        /// </summary>
        protected void DragStart(DragItemByTrigger[] items, string name)
        {
            if (!items.IsNullOrEmpty())
            {
                for (int i = 0, len = items.Length; i < len; i++)
                {
                    if (name == items[i].name)
                    {
                        SetObjActive(items[i], true);
                        items[i].DragStart();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same restore of finished items as the ray overload, then the first matching item ends
        /// its drag.
        /// </summary>
        protected void DragEnd(DragItemByTrigger[] items, string[] checkArr, List<string> packFinishName, string name)
        {
            if (!items.IsNullOrEmpty())
            {
                for (int i = 0, itemCount = items.Length; i < itemCount; i++)
                {
                    if (checkArr.Contain(name))
                    {
                        for (int j = 0; j < itemCount; j++)
                        {
                            DragItemByTrigger item = items[j];
                            if (packFinishName.Contains(item.name))
                            {
                                SetObjActive(item.GameObject, true);
                                SetObjActive(item.MeshObj, false);
                            }
                        }
                    }
                    if (name == items[i].name)
                    {
                        items[i].DragEnd();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same swap as the ray overload for listed names; every trigger item with the name is
        /// started.
        /// </summary>
        protected void DragStart(DragItemByTrigger[] items, string[] checkArr, List<string> packFinishName, string name)
        {
            if (!items.IsNullOrEmpty())
            {
                for (int i = 0, itemCount = items.Length; i < itemCount; i++)
                {
                    if (checkArr.Contain(name))
                    {
                        for (int j = 0; j < itemCount; j++)
                        {
                            DragItemByTrigger item = items[j];
                            if (packFinishName.Contains(item.name))
                            {
                                SetObjActive(item.MeshObj, true);
                                SetObjActive(item.GameObject, false);
                            }
                        }
                    }
                    if (name == items[i].name)
                    {
                        SetObjActive(items[i], true);
                        items[i].DragStart();
                    }
                }
            }
        }
        #endregion
    }
}
