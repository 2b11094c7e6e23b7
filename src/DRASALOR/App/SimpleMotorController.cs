/*
 * Runs a staged display of three scene pieces (the children "daoxian" and "dianji", plus the
 * character) through introduce, concept and app modes, driven by the base class's button
 * callbacks. ClickIntroduce, ClickConcept and ClickApp each call InitCharacter first, which kills
 * tweens, stops coroutines, closes panels, disables highlights and resets animations. Each then
 * shows one piece and pops it in from zero scale with an OutBack tween. Alpha forwards its value
 * to the "dianji/zhijia" mesh material, and tweens fade it from 255 toward the alpha field. In app
 * mode, the _IsZhen and _IsN flags set by the switches decide, when the "open" clip ends, which
 * tip and follow-up clip play. OnStart must run before any handler, because it resolves every
 * child reference they use.
 */
using DG.Tweening;
using HighlightPlus;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;

namespace DRASALOR.App
{
    public class SimpleMotorController : PhysicsCharacterBase
    {
        /// <summary>
        /// alpha is the end value of the Alpha fades, and the three scales are the sizes the pop-in
        /// tweens reach from zero.
        /// </summary>
        [Foldout("SimpleMotor Params", true)]
        public float alpha = 125f;
        public float characterScale = 0.8f;
        public float daoXianScale = 1.8f;
        public float dianJiScale = 0.8f;

        /// <summary>
        /// Both flags are set only by SwitchPower and SwitchNS, cleared by InitCharacter, and
        /// compared in Open.
        /// </summary>
        private bool _IsZhen;
        private bool _IsN;
        private float _Alpha;
        private Transform _DianJi;
        private Transform _DaoXian;
        private MeshRenderer _DianJiMesh;
        /// <summary>
        /// Kept so that InitCharacter and right-button step 0 can kill a fade that is still
        /// running.
        /// </summary>
        private Tweener _AlphaTweener;

        private HighlightEffect _DuanYuanEffect;
        private HighlightEffect _CiTieEffect;
        private HighlightEffect _KaiGuanEffect;

        /// <summary>
        /// Setting this property is the tween target: each step of a DOTween.To fade writes through
        /// here into the mesh material.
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
                SetSharedMaterialColor(_DianJiMesh, _Alpha);
            }
        }


        /// <summary>
        /// Left button rebuilds the scene for the given concept step. Steps 1 to 3 restart idle on
        /// layer 0 and then play that step's clip on layer 1. Step 3 stops "Step4" by name; this
        /// works only because Step4 is started through the string overload.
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
                            SetObjActive(m_Character, false);
                            SetObjActive(_DaoXian, true);
                            SetScale(_DaoXian, Vector3.zero);
                            DOScale(_DaoXian, daoXianScale, 0.4f).SetEase(Ease.OutBack);
                            break;

                        case 1:
                            PlayAnim("idle", 0, PlayMode.StopAll);
                            PlayAnim("step1", 1, PlayMode.StopSameLayer);
                            break;

                        case 2:
                            PlayAnim("idle", 0, PlayMode.StopAll);
                            PlayAnim("step2", 1, PlayMode.StopSameLayer);
                            break;

                        case 3:
                            StopCoroutine("Step4");
                            PlayAnim("idle", 0, PlayMode.StopAll);
                            PlayAnim("step3", 1, PlayMode.StopSameLayer);
                            break;

                        case 4:
                            // InitCharacter stops all coroutines, so the Step4 started below is
                            // the only one running.
                            InitCharacter();
                            PlayAnim("o", 1, PlayMode.StopSameLayer);
                            StartCoroutine("Step4");
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Right button advances the concept steps. Each step closes the tag panel left from the
        /// step before.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // The fade must be killed before Alpha is forced to 255. Otherwise a
                            // running tween would keep writing over it.
                            _AlphaTweener?.Kill();
                            Alpha = 255;
                            CloseUIView(UIPanelName.TagPanel);
                            SetObjActive(_DianJi, false);
                            SetObjActive(_DaoXian, true);
                            SetScale(_DaoXian, Vector3.zero);
                            DOScale(_DaoXian, daoXianScale, 0.4f).SetEase(Ease.OutBack);
                            break;

                        case 1:
                            CloseUIView(UIPanelName.TagPanel);
                            SetObjActive(_DaoXian, false);
                            SetObjActive(m_Character, true);
                            PlayAnim("idle", 0, PlayMode.StopAll);
                            SetScale(m_Character, Vector3.zero);
                            // step1 waits for the pop-in to finish, so the clip starts on a fully
                            // scaled character.
                            DOScale(m_Character, characterScale, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
                            {
                                PlayAnim("step1", 1, PlayMode.StopSameLayer);
                            });
                            break;

                        case 2:
                            CloseUIView(UIPanelName.TagPanel);
                            // Kills a step 1 pop-in that may still be running, then fixes the
                            // scale directly, so step2 is not left at a partial size.
                            DOKill(m_Character);
                            SetScale(m_Character, new Vector3(0.8f, 0.8f, 0.8f));
                            PlayAnim("idle", 0, PlayMode.StopAll);
                            PlayAnim("step2", 1, PlayMode.StopSameLayer);
                            break;

                        case 3:
                            CloseUIView(UIPanelName.TagPanel);
                            PlayAnim("idle", 0, PlayMode.StopAll);
                            PlayAnim("step3", 1, PlayMode.StopSameLayer);
                            break;

                        case 4:
                            CloseUIView(UIPanelName.TagPanel);
                            PlayAnim("idle", 0, PlayMode.StopAll);
                            PlayAnim("o", 1, PlayMode.StopSameLayer);
                            StartCoroutine("Step4");
                            break;
                    }
                    break;

                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Clears every piece of running state before any mode is rebuilt. Coroutines and tweens
        /// are stopped first, so a pending OnComplete, delayed SendMsg or fade cannot act after the
        /// reset.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            DOKill(_DaoXian);
            DOKill(_DianJi);
            _AlphaTweener?.Kill();
            _AlphaTweener = null;
            _IsN = false;
            _IsZhen = false;
            Alpha = 255f;
            CloseUIView(UIPanelName.TagPanel);
            CloseUIView(UIPanelName.OperatePanel);
            CloseUIView(UIPanelName.TipPanel);
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_DuanYuanEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
            ResetAllAnim();
            PlayAnim("idle", 0, PlayMode.StopAll);
        }

        #region 按钮event
        /// <summary>
        /// Shows only the "dianji" piece and the tag panel. After the 0.4 s pop-in, Alpha fades
        /// out.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(_DaoXian, false);
            SetObjActive(m_Character, false);
            SetObjActive(_DianJi, true);
            SetScale(_DianJi, Vector3.zero);
            OpenUIView(UIPanelName.TagPanel);
            DOScale(_DianJi, dianJiScale, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // Worked example: InitCharacter has just set Alpha to 255, so with the default
                // alpha of 125 the value falls from 255 to 125 over 0.4 s.
                _AlphaTweener = DOTween.To(() => Alpha, (a) => { Alpha = a; }, alpha, 0.4f);
            });
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(_DianJi, false);
            SetObjActive(m_Character, false);
            SetObjActive(_DaoXian, true);
            SetScale(_DaoXian, Vector3.zero);
            DOScale(_DaoXian, daoXianScale, 0.4f).SetEase(Ease.OutBack);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(_DianJi, false);
            SetObjActive(_DaoXian, false);
            SetObjActive(m_Character, true);
            SetScale(m_Character, Vector3.zero);
            // The operate panel opens only after the character reaches full scale.
            DOScale(m_Character, characterScale, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// Records the chosen side, plays its clip, and restarts the ActiveUI wait.
        /// StopAllCoroutines also cancels Step4 and any earlier wait, so only the latest switch
        /// sends 3028.
        /// </summary>
        protected override void SwitchPower(bool b)
        {
            if (b)
            {
                _IsZhen = true;
                PlayAnim("zhen", 1, PlayMode.StopSameLayer);
                StopAllCoroutines();
                StartCoroutine(ActiveUI("zhen"));
            }
            else
            {
                _IsZhen = false;
                PlayAnim("fu", 1, PlayMode.StopSameLayer);
                StopAllCoroutines();
                StartCoroutine(ActiveUI("fu"));
            }
        }

        /// <summary>
        /// The "close" state is reset first so that "open" can play. When "open" ends, the event
        /// registered in OnStart calls Open.
        /// </summary>
        protected override void ClickOpen()
        {
            ResetAnim("close");
            PlayAnim("open", 1, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// Stops both spin clips and any pending coroutine before playing "close". When "close"
        /// ends, Close sends its messages.
        /// </summary>
        protected override void ClickClose()
        {
            StopAnim("zhenzhuan");
            StopAnim("fanzhuan");
            StopAllCoroutines();
            ResetAnim("open");
            PlayAnim("close", 1, PlayMode.StopSameLayer);
        }

        protected override void SwitchNS(bool b)
        {
            if (b)
            {
                _IsN = true;
                PlayAnim("n", 1, PlayMode.StopSameLayer);
                StopAllCoroutines();
                StartCoroutine(ActiveUI("n"));
            }
            else
            {
                _IsN = false;
                PlayAnim("s", 1, PlayMode.StopSameLayer);
                StopAllCoroutines();
                StartCoroutine(ActiveUI("s"));
            }
        }

        /// <summary>
        /// The three highlight buttons share one pattern: each turns the other two effects off and
        /// sets its own to b, so at most one highlight is on at a time.
        /// </summary>
        protected override void ClickBtnI(bool b)
        {
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_DuanYuanEffect, false);
            SetMonoEnabled(_KaiGuanEffect, b);
        }

        protected override void ClickBtnII(bool b)
        {
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_DuanYuanEffect, b);
        }

        protected override void ClickBtnIII(bool b)
        {
            SetMonoEnabled(_DuanYuanEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_CiTieEffect, b);
        }

        /// <summary>
        /// Same fade as in ClickIntroduce, except that it starts from whatever Alpha holds now.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            _AlphaTweener = DOTween.To(() => Alpha, (a) => { Alpha = a; }, alpha, 0.4f);
            OpenUIView(UIPanelName.TagPanel);
        }
        #endregion

        #region 系统event
        /// <summary>
        /// Resolves the child transforms, the renderer and the highlight components by path, and
        /// assigns the animation layers. It then links the end of "open" to Open and the end of
        /// "close" to Close.
        /// </summary>
        protected override void OnStart()
        {
            _DaoXian = GetAssignChild("daoxian");
            _DianJi = GetAssignChild("dianji");
            _DianJiMesh = this.FindChildT<MeshRenderer>("dianji/zhijia");
            _DuanYuanEffect = this.FindChildT<HighlightEffect>("character/dianchihe");
            _CiTieEffect = this.FindChildT<HighlightEffect>("character/fadianji_leixing_1/citie");
            _KaiGuanEffect = this.FindChildT<HighlightEffect>("character/danzhakaiguan");
            SetAnimLayer("open", 1);
            SetAnimLayer("close", 1);
            SetAnimLayer("zhen", 2);
            SetAnimLayer("fu", 2);
            SetAnimLayer("n", 3);
            SetAnimLayer("s", 3);
            SetAnimLayer("zhenzhuan", 4);
            SetAnimLayer("fanzhuan", 4);
            AddAnimEndEvent("close", Close);
            AddAnimEndEvent("open", Open);
            PlayAnim("idle", 0, PlayMode.StopAll);
            // Pushes the current _Alpha into the material once at startup.
            SetMaterialColor(_DianJiMesh, _Alpha);
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_DuanYuanEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
            SetObjActive(m_Character, false);
            SetObjActive(_DaoXian, false);
        }

        /// <summary>
        /// Removes the end events that OnStart registered.
        /// </summary>
        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
        #endregion

        #region 工具
        /// <summary>
        /// When both flags match (both true or both false), tip 0 and "zhenzhuan" play; otherwise
        /// tip 1 and "fanzhuan" play. Example: power on with S chosen gives true and false, which
        /// differ, so "fanzhuan" plays.
        /// </summary>
        private void Open()
        {
            if ((_IsZhen && _IsN) || (!_IsZhen && !_IsN))
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                PlayAnim("zhenzhuan", 1, PlayMode.StopSameLayer);
            }
            else
            {
                OpenUIView(UIPanelName.TipPanel, 1);
                PlayAnim("fanzhuan", 1, PlayMode.StopSameLayer);
            }
        }

        /// <summary>
        /// Called when the "close" clip ends; it sends two message codes in this order.
        /// </summary>
        private void Close()
        {
            SendMsg(3027);
            SendMsg(3029);
        }

        /// <summary>
        /// Waits for the named clip's length, then sends 3028. A later switch or ClickClose that
        /// stops coroutines cancels it.
        /// </summary>
        private IEnumerator ActiveUI(string animName)
        {
            yield return new WaitForSeconds(GetAnimLength(animName));
            SendMsg(3028);
        }

        /// <summary>
        /// Waits for the length of the "open" clip, then plays "zhuan" on layer 1 after the "o"
        /// clip started by the concept step.
        /// </summary>
        private IEnumerator Step4()
        {
            yield return new WaitForSeconds(GetAnimLength("open"));
            PlayAnim("zhuan", 1, PlayMode.StopSameLayer);
        }
        #endregion
    }
}
