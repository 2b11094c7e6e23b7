/*
 * Runs a staged demonstration scene. The button overrides receive a BtnState and a progress index,
 * and each case sets which scene objects are shown, which animations play and which section of the
 * operate panel is visible. Introduce grows the character in and, 16 seconds after the grow ends,
 * swaps weibolu for chatou and opens the tag panel. App shows the drag setup, whose triggers send
 * DragStart, DragEnd and Match messages that HandleEvent turns into light and animation changes.
 * InitCharacter is the shared reset that each mode entry calls first, and it relies on OnStart
 * having already looked up _OperatePanel and _Trigger.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class ConductorsAndInsulatorsController : PhysicsCharacterBase
    {
        /// <summary>
        /// Target uniform scale for the DOScale tweens and DOShowCharacter calls that make the
        /// character appear.
        /// </summary>
        [Foldout("ConductorsAndInsulators Params", true)]
        public float characterScale = 1;

        /// <summary>
        /// Switched on for Introduce and by a "shimo" or "tong" match, and switched off on reset or
        /// when that same matched item is picked up again.
        /// </summary>
        public Light deng;

        [Foldout("角色", true)]
        public GameObject chatou;

        /// <summary>
        /// Shown during Introduce until End hides it and shows chatou in its place.
        /// </summary>
        public GameObject weibolu;
        public GameObject shiyan;
        public GameObject weiguan;

        /// <summary>
        /// Name from the most recent Match message, cleared on reset. DragStart compares against it
        /// to detect that the matched item is being dragged away.
        /// </summary>
        private string _Name;
        /// <summary>
        /// The "drag" child, which holds the drag triggers and the "check" target. It is active
        /// only in App mode.
        /// </summary>
        private Transform _CaoZuo;

        private ConductorsAndInsulatorsOperatePanel _OperatePanel;
        private ConductorsAndInsulatorsDragTrigger[] _Trigger;

        /// <summary>
        /// The Concept cases rebuild the state of a step from the step after it. For example, case
        /// 2 hides weiguan and shows shiyan, reversing what ClickBtnRight turns on at progress 3.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            if (_OperatePanel) _OperatePanel.ShowDaoTi();
                            PlayAnim("step1", 1, PlayMode.StopAll);
                            break;
                        case 1:
                            if (_OperatePanel) _OperatePanel.ShowJueYuanTi();
                            PlayAnim("step2", 1, PlayMode.StopAll);
                            break;
                        case 2:
                            if (_OperatePanel) _OperatePanel.HideAll();
                            SetObjActive(weiguan, false);
                            SetObjActive(shiyan, true);
                            PlayAnim("step3", 0.5f, PlayMode.StopAll);
                            DOShowCharacter(characterScale, 0.5f, true);
                            break;
                        case 3:
                            // InitCharacter closes the operate panel, so it has to run before the
                            // panel is reopened below.
                            InitCharacter();
                            if (_OperatePanel)
                            {
                                _OperatePanel.OpenPanel();
                                _OperatePanel.ShowZhuanHuan();
                            }

                            SetObjActive(weiguan, true);
                            PlayAnim("left", 1, PlayMode.StopAll);
                            // This call passes no PlayMode.StopAll, unlike the "left" call before
                            // it. OnStart put "left" and "right" on separate layers 1 and 2.
                            PlayAnim("right", 1);
                            DOShowCharacter(characterScale, 0.5f, true);
                            break;
                    }

                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // Stops a pending End from Introduce, so that it cannot later show
                            // chatou or open the tag panel over this step. The lines that follow
                            // also hide what Introduce left visible.
                            StopCoroutine("End");
                            SetObjActive(chatou, false);
                            SetObjActive(weibolu, false);
                            SetObjActive(shiyan, true);
                            CloseUIView(UIPanelName.TagPanel);
                            if (_OperatePanel)
                            {
                                _OperatePanel.OpenPanel();
                                _OperatePanel.ShowDaoTi();
                            }

                            PlayAnim("step1", 1, PlayMode.StopAll);
                            DOShowCharacter(characterScale, 0.5f, true);

                            break;
                        case 1:
                            if (_OperatePanel) _OperatePanel.ShowJueYuanTi();
                            PlayAnim("step2", 1, PlayMode.StopAll);
                            break;
                        case 2:
                            if (_OperatePanel) _OperatePanel.HideAll();
                            PlayAnim("step3", 0.5f, PlayMode.StopAll);
                            break;
                        case 3:
                            if (_OperatePanel) _OperatePanel.ShowZhuanHuan();
                            SetObjActive(shiyan, false);
                            SetObjActive(weiguan, true);
                            PlayAnim("left", 1, PlayMode.StopAll);
                            PlayAnim("right", 1);
                            DOShowCharacter(characterScale, 0.5f, true);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Returns the scene to a blank state: stops End, kills tweens on m_Character, hides every
        /// prop, clears _Name, closes both panels, resets each drag trigger and drops the
        /// animations back to idle.
        /// </summary>
        public override void InitCharacter()
        {
            StopCoroutine("End");
            DOKill(m_Character);
            SetObjActive(deng, false);
            SetObjActive(chatou, false);
            SetObjActive(weibolu, false);
            SetObjActive(shiyan, false);
            SetObjActive(weiguan, false);
            SetObjActive(_CaoZuo, false);
            _Name = string.Empty;
            CloseUIView(UIPanelName.TagPanel);
            if (_OperatePanel) _OperatePanel.ClosePanel();
            if (!_Trigger.IsNullOrEmpty())
            {
                for (int i = 0; i < _Trigger.Length; i++)
                {
                    _Trigger[i].Init();
                }
            }

            StopAllAnim();
            ResetAllAnim();
            PlayAnim("idle", 0);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(weibolu, true);
            SetObjActive(deng, true);
            // Starting at zero scale makes the tween grow the character from nothing to
            // characterScale over 0.4 s with an InOutBack ease.
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f).SetEase(Ease.InOutBack).OnComplete(() =>
            {
                PlayAnim("normal", 1);
                // Started by name so that StopCoroutine("End") in InitCharacter and ClickBtnRight
                // can stop it. Because this runs in OnComplete, the 16 s count begins only after
                // the grow finishes.
                StartCoroutine("End");
            });
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            if (_OperatePanel)
            {
                _OperatePanel.OpenPanel();
                _OperatePanel.ShowDaoTi();
            }

            SetObjActive(shiyan, true);
            PlayAnim("step1", 1, PlayMode.StopAll);
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f).SetEase(Ease.InOutBack);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(_CaoZuo, true);
            SetObjActive(shiyan, true);
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f).SetEase(Ease.InOutBack).OnComplete(() =>
            {
                // The panel opens only once the character has reached full scale.
                if (_OperatePanel)
                {
                    _OperatePanel.OpenPanel();
                    _OperatePanel.ShowCaoZuo();
                }
            });
        }

        protected override void OpenAnim()
        {
            PlayAnim("normal", 1);
            // OpenAnim starts the same 16 s End timer as Introduce, and InitCharacter cancels it.
            StartCoroutine("End");
            base.OpenAnim();
        }

        System.Collections.IEnumerator End()
        {
            // WaitForSeconds counts scaled time, so a changed Time.timeScale stretches or shrinks
            // this delay.
            yield return new WaitForSeconds(16);
            SetObjActive(weibolu, false);
            SetObjActive(chatou, true);
            OpenUIView(UIPanelName.TagPanel);
        }

        protected override void OnAwake()
        {
            // CheckEnter and CheckExit, which the triggers also send, are not in this list.
            Bind(new ushort[] { MessageID.ConductorsAndInsulatorsMatch, MessageID.ConductorsAndInsulatorsDragStart, MessageID.ConductorsAndInsulatorsDragEnd });
        }

        protected override void HandleEvent(ushort msgId, MsgBase msg)
        {
            switch (msgId)
            {
                case MessageID.ConductorsAndInsulatorsDragStart:
                    // Swipe and pinch stay off for the whole drag and are turned back on in the
                    // DragEnd case.
                    DisableSwipeAndPinch();
                    if (msg is MsgString _name)
                    {
                        if (_OperatePanel) _OperatePanel.HideDaoTi(_name.Value);
                        // Picking up the item that last matched undoes its effect. For example,
                        // after "tong" matched, dragging tong again turns deng off and plays
                        // "jue".
                        if (_Name == _name.Value)
                        {
                            SetObjActive(deng, false);
                            PlayAnim("jue", 1, PlayMode.StopAll);
                        }
                    }

                    break;
                case MessageID.ConductorsAndInsulatorsDragEnd:
                    EnableSwipeAndPinch();
                    // Restores the label that HideDaoTi hid when the drag started.
                    if (_OperatePanel) _OperatePanel.ShowAllDaoTi();
                    break;
                case MessageID.ConductorsAndInsulatorsMatch:
                    if (msg is MsgString name)
                    {
                        // Any matched name is recorded here, but only "shimo" and "tong" turn on
                        // deng and play "dao".
                        _Name = name.Value;
                        switch (name.Value)
                        {
                            case "shimo":
                            case "tong":
                                SetObjActive(deng, true);
                                PlayAnim("dao", 1, PlayMode.StopAll);
                                break;
                        }
                    }

                    break;
            }
        }

        protected override void OnStart()
        {
            // Each trigger is given the "check" child and the full trigger array, and filters
            // itself out of that array by name.
            _OperatePanel = GetUIViewT<ConductorsAndInsulatorsOperatePanel>(UIPanelName.OperatePanel);
            _CaoZuo = GetAssignChild("drag");
            SetAnimLayer("left", 1);
            SetAnimLayer("right", 2);
            if (_CaoZuo)
            {
                var check = _CaoZuo.GetAssignChild("check");
                _Trigger = GetLinealChildT<ConductorsAndInsulatorsDragTrigger>(_CaoZuo);
                if (!_Trigger.IsNullOrEmpty())
                {
                    for (int i = 0; i < _Trigger.Length; i++)
                    {
                        _Trigger[i].OnStart(check, _Trigger);
                    }
                }
            }

            // Everything starts hidden; the Click methods show only what their mode needs.
            SetObjActive(deng, false);
            SetObjActive(_CaoZuo, false);
            SetObjActive(chatou, false);
            SetObjActive(shiyan, false);
            SetObjActive(weiguan, false);
        }
    }
}
