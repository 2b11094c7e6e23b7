/*
 * Drives a two-object demo: m_Character for the Introduce and App modes, and the "test" child with
 * its own Animation for the Concept mode. Each mode entry runs InitCharacter to stop running
 * tweens and reset the shared state, shows one object and scales it in from zero with an OutBack
 * ease. In Concept mode the left and right buttons use progress to step the test animations
 * through step1 to step3, and fade a mesh through the Alpha property. OnStart must run first,
 * because it finds every child reference and registers the animation end events. Those end events
 * send 3028 and 3027 back to the panel, and the "open" end event rotates _Zhen according to
 * _IsZheng.
 */
using DG.Tweening;
using HighlightPlus;
using UnityEngine;
using DRASALOR;
using DRASALOR.Core;
using DRASALOR.App;

namespace DRASALOR.App
{
    public class MagneticFieldOfCurrentController : PhysicsCharacterBase
    {
        /// <summary>
        /// The target alpha for the fade that left case 3 and right case 3 start. The fade in left
        /// case 2 and the reset in InitCharacter use 255 instead.
        /// </summary>
        [Foldout("MagneticFieldOfCurrent Params", true)]
        public float alpha = 125;
        public float characterScale = 1.5f;
        public float testScale = 1f;
        private float _Alpha = 0;
        /// <summary>
        /// Every write through this property is pushed to _XianQuanMesh, so tweening Alpha with
        /// DOTween.To animates that renderer's colour on each tween update.
        /// </summary>
        public float Alpha
        {
            get
            {
                return _Alpha;
            }
            set
            {
                _Alpha = value;
                SetSharedMaterialColor(_XianQuanMesh, _Alpha);
            }
        }
        /// <summary>
        /// Chooses the _Zhen rotation and the spin animation when "open" ends. SwitchPower sets it,
        /// and InitCharacter resets it to true.
        /// </summary>
        private bool _IsZheng = true;
        private Transform _Test;
        private Transform _Zhen;
        private Animation _TestAnim;
        private MeshRenderer _XianQuanMesh;
        /// <summary>
        /// Kept so that each new fade can kill the previous one first. Without this, two tweens
        /// could write Alpha on the same frame.
        /// </summary>
        private Tweener _AlphaTweener;
        private HighlightEffect _KaiGuanEffect;
        private HighlightEffect _DianYuanEffect;
        /// <summary>
        /// Restores the Concept state for the given progress. Case 2 plays step2 with 0 and then
        /// sets its normalized time to 1, which leaves step2 at its last frame under step3. OnStart
        /// puts step3 on layer 1.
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
                            ResetAllAnim(_TestAnim);
                            PlayAnim(_TestAnim, "step1");
                            break;
                        case 1:
                            // Case 1 snaps Alpha to 255 after killing the fade, so the mesh shows
                            // at full value while step2 restarts.
                            _AlphaTweener?.Kill();
                            Alpha = 255;
                            ResetAnim(_TestAnim, "step2");
                            PlayAnim(_TestAnim, "step2", 0.45f, PlayMode.StopAll);
                            break;
                        case 2:
                            _AlphaTweener?.Kill();
                            _AlphaTweener = DOTween.To(() => Alpha, (a) => Alpha = a, 255, 0.4f);
                            PlayAnim(_TestAnim, "step2", 0, PlayMode.StopAll);
                            SetAnimNormalizedTime(_TestAnim, "step2", 1);
                            PlayAnim(_TestAnim, "step3");
                            break;
                        // Rebuilds the case 3 state from scratch. It closes the panel, clears both
                        // highlights, swaps m_Character for _Test with a scale-in, and fades Alpha
                        // toward alpha.
                        case 3:
                            _AlphaTweener?.Kill();
                            PlayAnim(_TestAnim, "step3");
                            CloseUIView(UIPanelName.OperatePanel);
                            SetMonoEnabled(_KaiGuanEffect, false);
                            SetMonoEnabled(_DianYuanEffect, false);
                            SetObjActive(m_Character, false);
                            SetObjActive(_Test, true);
                            SetScale(_Test, Vector3.zero);
                            DOScale(_Test, testScale, 0.4f, 0).SetEase(Ease.OutBack);
                            _AlphaTweener = DOTween.To(() => Alpha, (a) => Alpha = a, alpha, 0.4f);
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Advances the Concept state for the given progress. In case 0, DOKill on m_Character
        /// comes before hiding it, so its scale tween cannot keep running on the hidden object.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            DOKill(m_Character);
                            SetObjActive(m_Character, false);
                            SetObjActive(_Test, true);
                            SetScale(_Test, Vector3.zero);
                            DOScale(_Test, testScale, 0.4f, 0).SetEase(Ease.OutBack);
                            ResetAllAnim(_TestAnim);
                            PlayAnim(_TestAnim, "step1");
                            break;
                        case 1:
                            // Ends any scale-in still running on _Test and fixes its scale at one
                            // before step2 plays.
                            DOKill(_Test);
                            SetScale(_Test, Vector3.one);
                            PlayAnim(_TestAnim, "step2", 0.45f, PlayMode.StopSameLayer);
                            break;
                        case 2:
                            ResetAnim(_TestAnim, "step2");
                            PlayAnim(_TestAnim, "step2", 0, PlayMode.StopAll);
                            SetAnimNormalizedTime(_TestAnim, "step2", 1);
                            PlayAnim(_TestAnim, "step3");
                            break;
                        case 3:
                            _AlphaTweener?.Kill();
                            _AlphaTweener = DOTween.To(() => Alpha, (a) => Alpha = a, alpha, 0.4f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Kills every tween on m_Character, _Test and _Zhen, and the alpha fade, before resetting
        /// values. Otherwise a tween still running could overwrite the reset values afterwards.
        /// </summary>
        public override void InitCharacter()
        {
            _IsZheng = true;
            DOKill(m_Character);
            DOKill(_Test);
            DOKill(_Zhen);
            _AlphaTweener?.Kill();
            _AlphaTweener = null;
            Alpha = 255;
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_DianYuanEffect, false);
            CloseUIView(UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(m_Character, true);
            SetObjActive(_Test, false);
            PlayAnim("idle", 1, PlayMode.StopAll);
            PlayAnim("normal");
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f, 0).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Hides m_Character and shows _Test at step1, then scales _Test in from zero.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(m_Character, false);
            SetObjActive(_Test, true);
            ResetAllAnim(_TestAnim);
            PlayAnim(_TestAnim, "step1", 1, PlayMode.StopAll);
            SetScale(_Test, Vector3.zero);
            DOScale(_Test, testScale, 0.4f, 0).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// The OperatePanel opens only in the OnComplete of the scale-in, so it appears after the
        /// character has finished growing.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(_Test, false);
            SetObjActive(m_Character, true);
            PlayAnim("idle", 1, PlayMode.StopAll);
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f, 0).SetEase(Ease.OutBack).OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// The bool is stored as the direction flag; true plays "zhen", false plays "fu".
        /// </summary>
        protected override void SwitchPower(bool b)
        {
            _IsZheng = b;
            PlayAnim(b ? "zhen" : "fu");
        }

        /// <summary>
        /// The two highlights are exclusive: this always turns off _DianYuanEffect and sets only
        /// _KaiGuanEffect to b.
        /// </summary>
        protected override void ClickBtnI(bool b)
        {
            SetMonoEnabled(_DianYuanEffect, false);
            SetMonoEnabled(_KaiGuanEffect, b);
        }

        /// <summary>
        /// This mirrors ClickBtnI: it always turns off _KaiGuanEffect and sets only _DianYuanEffect
        /// to b.
        /// </summary>
        protected override void ClickBtnII(bool b)
        {
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_DianYuanEffect, b);
        }

        protected override void ClickOpen()
        {
            PlayAnim("open");
        }

        /// <summary>
        /// Stops both spin loops and turns _Zhen to Y 90. That is halfway between the Y 0 and Y 180
        /// poses that the "open" end event uses.
        /// </summary>
        protected override void ClickClose()
        {
            StopAnim("zhenzhuan");
            StopAnim("fuzhuan");
            PlayAnim("close");
            DOKill(_Zhen);
            DOLocalRotate(_Zhen, new Vector3(0, 90, 0), 0.4f, 0).SetEase(Ease.OutBack);
        }

        protected override void OpenAnim()
        {
            PlayAnim("normal");
            base.OpenAnim();
        }

        /// <summary>
        /// _TestAnim is read only if "test" was found. Alpha is set to 255 after _XianQuanMesh is
        /// looked up, so the setter has a renderer to write to.
        /// </summary>
        protected override void OnStart()
        {
            _Test = GetAssignChild("test");
            _Zhen = FindChild("character/xiaocizheng_3/zheng");
            _XianQuanMesh = this.FindChildT<MeshRenderer>("test/luoxianguan/luoxianguan_xianquan_2");
            _KaiGuanEffect = this.FindChildT<HighlightEffect>("character/kaiguan");
            _DianYuanEffect = this.FindChildT<HighlightEffect>("character/dianyuan");
            if (_Test)
            {
                _TestAnim = _Test.GetComponent<Animation>();
            }
            Alpha = 255;

            // Puts open and close on layer 2, zhen and fu on layer 3, and step3 on layer 1 of the
            // test Animation, so these clips play above the base animations.
            SetAnimLayer("open", 2);
            SetAnimLayer("close", 2);
            SetAnimLayer("zhen", 3);
            SetAnimLayer("fu", 3);
            SetAnimLayer(_TestAnim, "step3", 1);

            // The ends of "zhen" and "fu" both send 3028, which the panel uses to show Btn1 again.
            AddAnimEndEvent("zhen", () =>
            {
                SendMsg(3028);
            });
            AddAnimEndEvent("fu", () =>
            {
                SendMsg(3028);
            });
            AddAnimEndEvent("close", () =>
            {
                SendMsg(3027);
            });
            // Turns _Zhen to Y 0 and plays "zhenzhuan" when _IsZheng is true. Otherwise it turns
            // _Zhen to Y 180 and plays "fuzhuan".
            AddAnimEndEvent("open", () =>
            {
                if (_IsZheng)
                {
                    DOKill(_Zhen);
                    DOLocalRotate(_Zhen, Vector3.zero, 0.4f, 0).SetEase(Ease.OutBack);
                    PlayAnim("zhenzhuan");
                }
                else
                {
                    DOKill(_Zhen);
                    DOLocalRotate(_Zhen, new Vector3(0, 180, 0), 0.4f, 0).SetEase(Ease.OutBack);
                    PlayAnim("fuzhuan");
                }
            });
            // Starts with both highlights off and _Test hidden, the same state that ClickIntroduce
            // shows.
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_DianYuanEffect, false);
            SetObjActive(_Test, false);
        }

        /// <summary>
        /// Removes the end events that OnStart registered.
        /// </summary>
        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
    }
}
