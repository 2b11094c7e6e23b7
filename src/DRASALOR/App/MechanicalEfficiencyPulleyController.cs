/*
 * Runs a pulley-block efficiency scene: it switches groups of scene objects and animations for the
 * introduce, concept and app modes, and in app mode turns slider drags into computed results for a
 * block count of 2, 3 or 4 held in _Count. The operate panel forwards slider pointer-down, value
 * changes and pointer-up to Down, Slider and Up. Down stores check's local y, Slider scrubs the
 * cao animation for the current count, and Up measures how far check moved and writes a row of
 * values to the show panel. EvvetoIEvent and EvvetoIIEvent step _Count up or down and gate the
 * operate panel's Jia and Jian buttons.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DRASALOR.Core;
using UnityEngine.Animations;

namespace DRASALOR.App
{
    public class MechanicalEfficiencyPulleyController : PhysicsCharacterBase
    {
        [Foldout("MechanicalEfficiencyPulley Params", true)]
        public float characterScale = 1;

        public GameObject heiban, shuju, gongshi, hualunzu, teijia, xijei, xijei1, xijei2;
        [Foldout("黑板", true)]
        public GameObject shuji1;
        public GameObject shuji2, shuji3, xiaoliu, jisuan;

        public Transform check;
        [Foldout("实验", true)]
        public FloatRange r = new FloatRange(0.03947086f, 0.01456496f);
        public Canvas canvas;
        /// <summary>
        /// Picks the cao2/cao3/cao4 animation and the result row. InitCharacter resets it to 2, and
        /// the two Evveto handlers move it by one.
        /// </summary>
        int _Count = 2;
        /// <summary>
        /// Local y of check at the last Down, shown Up or count change; Up measures travel from it.
        /// </summary>
        float _PosRecord;
        MechanicalEfficiencyPulleyOperatePanel _OperatePanel;
        MechanicalEfficiencyPulleyShowPanel _ShowPanel;
        PhysicsGuidePanel _GuidePanel;

        /// <summary>
        /// Scrubs the cao animation matching _Count to normalized time f. A count outside 2 to 4
        /// matches no case, so nothing moves.
        /// </summary>
        public void Slider(float f)
        {
            switch(_Count)
            {
                case 2:
                    SetAnimNormalizedTime("cao2", f);
                    break;
                case 3:
                    SetAnimNormalizedTime("cao3", f);
                    break;
                case 4:
                    SetAnimNormalizedTime("cao4", f);
                    break;
            }
        }

        public void Up(PointerEventData e)
        {
            if(check)
            {
                // Travel is taken as an absolute value, so dragging either way gives a positive f.
                // It is divided by r.Range and multiplied by 6.
                float f = Mathf.Abs(_PosRecord - check.localPosition.y) / r.Range * 6;

                // With no travel, nothing is shown and _PosRecord is kept. An f of 0 would also
                // make the last value 0 divided by 0.
                if (!Mathf.Approximately(f, 0))
                {
                    if(_ShowPanel)
                    {
                        // Each row gives the count, a fixed value, f, a first term
                        // 0.01·f·0.5·count, a fixed text, 0.03·f, a count-dependent multiple of f,
                        // and the first term divided by that multiple times 100. Because f cancels
                        // in that last value, count 2 gives 55.56, count 3 gives 71.43 and count 4
                        // gives 83.33. For f = 3 and count 2 the strings are 2, 1, 3.0, 0.030,
                        // 0.6, 0.09, 0.054, 55.56.
                        switch(_Count)
                        {
                            case 2:
                                _ShowPanel.SetString("2", 1f.ToString(), f.ToString("f1"), (0.01f * f * 0.5f * 2).ToString("f3"), "0.6", (0.03 * f).ToString("f2"), (0.018f * f).ToString("f3"), (0.01f * f * 0.5f * 2 / (0.018f * f) * 100).ToString("f2"));
                                break;
                            case 3:
                                _ShowPanel.SetString("3", 1.5f.ToString(), f.ToString("f1"), (0.01f * f * 0.5f * 3).ToString("f3"), "0.7", (0.03 * f).ToString("f2"), (0.021f * f).ToString("f3"), (0.01f * f * 0.5f * 3 / (0.021f * f) * 100).ToString("f2"));
                                break;
                            case 4:
                                _ShowPanel.SetString("4", 2f.ToString(), f.ToString("f1"), (0.01f * f * 0.5f * 4).ToString("f3"), "0.8", (0.03 * f).ToString("f2"), (0.024f * f).ToString("f3"), (0.01f * f * 0.5f * 4 / (0.024f * f) * 100).ToString("f2"));
                                break;
                        }
                    }

                    // The baseline moves only after a change is shown, so the next drag is
                    // measured from here.
                    _PosRecord = check.localPosition.y;
                }
            }

            // Runs on every pointer-up, even without check, and pairs with the disable in Down.
            EnableSwipeAndPinch();
        }

        public void Down(PointerEventData e)
        {
            // Disables swipe and pinch for the drag, restarts the current count's cao animation
            // from time 0, records check's y as the travel baseline and closes the guide panel.
            DisableSwipeAndPinch();

            switch(_Count)
            {
               case 2:
                    PlayAnim("cao2", 0, PlayMode.StopAll);
                    break;
               case 3:
                    PlayAnim("cao3", 0, PlayMode.StopAll);
                    break;
               case 4:
                    PlayAnim("cao4", 0, PlayMode.StopAll);
                    break;
            }

            if(check)
            {
                _PosRecord = check.localPosition.y;
            }

            if(_GuidePanel)
            {
                _GuidePanel.ClosePanel();
            }
        }

        /// <summary>
        /// Walks the concept sequence by progress: each case shows and hides the objects for that
        /// step and plays its animation. Introduce restarts the introduction instead.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch(btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch(progress)
                    {
                        case 0:
                            SetObjActive(shuju, false);
                            SetObjActive(jisuan, false);
                            SetObjActive(hualunzu, false);
                            SetObjActive(xijei, true);
                            SetObjActive(heiban, true);
                            SetObjActive(gongshi, true);
                            SetObjActive(xiaoliu, true);
                            SetObjActive(teijia, true);

                            PlayAnim("tiejia", 1, PlayMode.StopAll);

                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(heiban, false);
                            SetObjActive(xijei, false);

                            PlayAnim("zuzhuang", 0.5f, PlayMode.StopAll);
                            break;
                        case 2:
                            SetObjActive(shuji3, false);
                            SetObjActive(shuji2, false);
                            SetObjActive(shuji1, true);

                            PlayAnim("gou2", 0.5f, PlayMode.StopAll);
                            break;
                        case 3:
                            SetObjActive(shuji3, false);
                            SetObjActive(shuji2, true);
                            SetObjActive(shuji1, true);

                            PlayAnim("gou3", 0.5f, PlayMode.StopAll);
                            break;
                        case 4:
                            SetObjActive(gongshi, false);
                            SetObjActive(xijei, true);
                            SetObjActive(heiban, true);
                            SetObjActive(shuju, true);
                            SetObjActive(shuji3, true);
                            SetObjActive(shuji2, true);
                            SetObjActive(shuji1, true);

                            PlayAnim("gou4", 0.5f, PlayMode.StopAll);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Each progress case shows and hides the objects for that concept step and plays its
        /// animation. Progress 5 returns to the normal animation, and App starts app mode.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch(btnState)
            {
                case BtnState.Concept:
                    switch(progress)
                    {
                        case 0:
                            SetObjActive(shuju, false);
                            SetObjActive(jisuan, false);
                            SetObjActive(hualunzu, false);
                            SetObjActive(xijei, true);
                            SetObjActive(heiban, true);
                            SetObjActive(gongshi, true);
                            SetObjActive(xiaoliu, true);
                            SetObjActive(teijia, true);

                            PlayAnim("tiejia", 1, PlayMode.StopAll);

                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(heiban, false);
                            SetObjActive(xijei, false);
                            SetObjActive(teijia, false);
                            SetObjActive(hualunzu, true);

                            PlayAnim("zuzhuang", 0.5f, PlayMode.StopAll);
                            break;
                        case 2:
                            SetObjActive(gongshi, false);
                            SetObjActive(shuji2, false);
                            SetObjActive(shuji3, false);
                            SetObjActive(xijei, true);
                            SetObjActive(heiban, true);
                            SetObjActive(shuju, true);
                            SetObjActive(shuji1, true);

                            PlayAnim("gou2", 0.5f, PlayMode.StopAll);
                            break;
                        case 3:
                            SetObjActive(shuji3, false);
                            SetObjActive(shuji2, true);
                            SetObjActive(shuji1, true);

                            PlayAnim("gou3", 0.5f, PlayMode.StopAll);
                            break;
                        case 4:
                            SetObjActive(shuji3, true);
                            SetObjActive(shuji2, true);
                            SetObjActive(shuji1, true);

                            PlayAnim("gou4", 0.5f, PlayMode.StopAll);
                            break;
                        case 5:
                            SetObjActive(shuji3, true);
                            SetObjActive(shuji2, true);
                            SetObjActive(shuji1, true);

                            PlayAnim("normal", 0.5f, PlayMode.StopAll);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Common reset run by each of the three modes. It kills the character tween, sets _Count
        /// back to 2, closes the operate and guide panels, hides the canvas and every scene object
        /// field, and replays idle from time 0.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            _Count = 2;

            if(_OperatePanel)
            {
                _OperatePanel.ClosePanel();
            }

            if(_GuidePanel)
            {
                _GuidePanel.ClosePanel();
            }

            SetObjActive(canvas, false);
            SetObjActive(heiban, false);
            SetObjActive(shuju, false);
            SetObjActive(gongshi, false);
            SetObjActive(hualunzu, false);
            SetObjActive(teijia, false);
            SetObjActive(xijei, false);
            SetObjActive(xijei1, false);
            SetObjActive(xijei2, false);
            SetObjActive(shuji1, false);
            SetObjActive(shuji2, false);
            SetObjActive(shuji3, false);
            SetObjActive(xiaoliu, false);
            SetObjActive(jisuan, false);

            ResetAnim("idle");
            PlayAnim("idle", 0f, PlayMode.StopAll);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();

            SetObjActive(hualunzu, true);
            SetObjActive(heiban, true);
            SetObjActive(gongshi, true);
            SetObjActive(jisuan, true);

            PlayAnim("normal", 0.5f, PlayMode.StopAll);
            DOShowCharacter(characterScale, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();

            SetObjActive(xijei, true);
            SetObjActive(heiban, true);
            SetObjActive(gongshi, true);
            SetObjActive(xiaoliu, true);
            SetObjActive(teijia, true);

            PlayAnim("tiejia", 1, PlayMode.StopAll);

            DOShowCharacter(characterScale, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();

            SetObjActive(teijia, true);
            SetObjActive(xijei1, true);
            SetObjActive(xijei2, true);
            SetObjActive(hualunzu, true);

            // The canvas and both panels appear only once the show tween completes. If no tween is
            // returned, the method stops and they stay hidden from the InitCharacter reset.
            var tweener = DOShowCharacter(characterScale, 0.5f);

            if(tweener == null)
            {
                return;
            }

            tweener.OnComplete(() =>
            {
                SetObjActive(canvas, true);

                if(_GuidePanel)
                {
                    _GuidePanel.OpenPanel();
                }

                if(_OperatePanel)
                {
                    _OperatePanel.OpenPanel();
                }
            });
        }

        protected override void EvvetoIEvent(MsgBase msg)
        {
            // _Count is not clamped here. In this code the 2 to 4 range is held by the operate
            // panel disabling Jia at 4 and Jian at 2.
            _Count++;

            // The cao animation for the new count is reset and the buttons are gated only when the
            // operate panel exists. The travel baseline is refreshed either way, so the next Up
            // measures from check's current position.
            if(_OperatePanel)
            {
                switch(_Count)
                {
                    case 2:
                        ResetAnim("cao2");
                        break;
                    case 3:
                        ResetAnim("cao3");
                        break;
                    case 4:
                        ResetAnim("cao4");
                        break;
                }

                if(_Count == 4)
                {
                    _OperatePanel.DisableJia();
                }
                else
                {
                    _OperatePanel.EnableJia();
                }

                _OperatePanel.EnableJian();
            }

            if(check)
            {
                _PosRecord = check.localPosition.y;
            }
        }

        protected override void EvvetoIIEvent(MsgBase msg)
        {
            // Mirror of EvvetoIEvent: Jian is disabled at 2 and enabled otherwise, and Jia is
            // always re-enabled since the count has just dropped below 4.
            _Count--;

            if(_OperatePanel)
            {
                switch(_Count)
                {
                    case 2:
                        ResetAnim("cao2");
                        break;
                    case 3:
                        ResetAnim("cao3");
                        break;
                    case 4:
                        ResetAnim("cao4");
                        break;
                }

                if(_Count == 2)
                {
                    _OperatePanel.DisableJian();
                }
                else
                {
                    _OperatePanel.EnableJian();
                }

                _OperatePanel.EnableJia();
            }

            if(check)
            {
                _PosRecord = check.localPosition.y;
            }
        }

        protected override void OpenAnim()
        {
            // The canvas renders through the current camera, set before the open animation runs.
            if(canvas)
            {
                canvas.worldCamera = CurrentCam;
            }

            PlayAnim("normal", 0.5f, PlayMode.StopAll);
            base.OpenAnim();
        }

        /// <summary>
        /// Looks up the operate, show and guide panels by name, then hides the canvas and most
        /// scene groups. heiban, gongshi, hualunzu and jisuan are left as placed in the scene.
        /// </summary>
        protected override void OnStart()
        {
            _OperatePanel = this.GetUIViewT<MechanicalEfficiencyPulleyOperatePanel>(UIPanelName.OperatePanel);
            _ShowPanel = this.GetUIViewT<MechanicalEfficiencyPulleyShowPanel>(UIPanelName.ShowPanel);
            _GuidePanel = this.GetUIViewT<PhysicsGuidePanel>(UIPanelName.GuidePanel);

            SetObjActive(canvas, false);
            SetObjActive(shuju, false);
            SetObjActive(teijia, false);
            SetObjActive(xijei, false);
            SetObjActive(xijei1, false);
            SetObjActive(xijei2, false);
            SetObjActive(shuji1, false);
            SetObjActive(shuji2, false);
            SetObjActive(shuji3, false);
            SetObjActive(xiaoliu, false);
        }
    }
}
