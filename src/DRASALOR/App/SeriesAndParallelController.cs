/*
 * Steps a scene through numbered Concept stages and separate Introduce and App modes, showing or
 * hiding object groups and playing animations for each. Left and right clicks both bring the scene
 * to the state of the stage given by progress. In App mode, three switch animations run on their
 * own layers. Their end events set the _IsS flags, and lights l1 and l2 plus the matching object
 * arrays turn on only once S0 and S1 or S2 are all open. The Close methods clear the flags and
 * effects at once. A coroutine swaps two material pairs every second.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using DRASALOR.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{

    /// <summary>
    /// 串联并联
    /// </summary>
    public class SeriesAndParallelController : PhysicsCharacterBase
    {

        #region Param

        /// <summary>
        /// The target scale for DOShowCharacter and for the grow-in tweens.
        /// </summary>
        [Foldout("SeriesAndParallel Params", true)]
        public float characterScale = 1.1f;

        [Foldout("电路图", true)]
        public GameObject benzi;
        public GameObject chuanlian;
        public GameObject binglian;
        public GameObject chuanbinglian;

        [Foldout("角色", true)]
        public GameObject binglianObj;
        public GameObject chuanlianObj;
        public GameObject chuanbinglianObj;
        public GameObject zhuozi;

        /// <summary>
        /// dianliuS0 is shown whenever either branch completes, while dianliuS1 and dianliuS2
        /// belong to one branch each.
        /// </summary>
        [Foldout("电流", true)]
        public GameObject[] dianliuS0;
        public GameObject[] dianliuS1;
        public GameObject[] dianliuS2;

        /// <summary>
        /// l1 lights on the S0+S1 branch and l2 on the S0+S2 branch.
        /// </summary>
        [Foldout("灯光", true)]
        public Light l1;
        public Light l2;

        /// <summary>
        /// Highlights chosen exclusively by ClickBtnI, ClickBtnII and ClickBtnIII.
        /// </summary>
        [Foldout("发光", true)]
        public HighlightPlus.HighlightEffect s0;
        public HighlightPlus.HighlightEffect s1;
        public HighlightPlus.HighlightEffect s2;


        /// <summary>
        /// Used by SetMat, which gives every renderer in huangM or hongM a two-slot array of a
        /// colour material followed by lambert.
        /// </summary>
        [Foldout("guang", true)]
        public Material lambert;
        public Material huangN;
        public Material hongN;
        public Material huangR;
        public Material hongR;
        public MeshRenderer[] huangM;
        public MeshRenderer[] hongM;

        #endregion


        #region PrivateVar

        /// <summary>
        /// Set true only by the open-animation end callbacks, and cleared by the Close methods and
        /// InitCharacter.
        /// </summary>
        private bool _IsS0;
        private bool _IsS1;
        private bool _IsS2;

        #endregion


        #region PublicFunc

        /// <summary>
        /// Only plays the animation; flags and effects change in _OpenS0 when it ends, so nothing
        /// lights before the motion finishes.
        /// </summary>
        public void OpenS0()
        {
            PlayAnim("openS0");
        }
        public void OpenS1()
        {
            PlayAnim("openS1");
        }
        public void OpenS2()
        {
            PlayAnim("openS2");
        }

        /// <summary>
        /// S0 is common to both branches, so closing it turns off both lights and all three arrays.
        /// The S1 and S2 flags survive, so reopening S0 restores whatever branches are still open.
        /// </summary>
        public void CloseS0()
        {
            _IsS0 = false;
            SetMonoEnabled(l1, false);
            SetMonoEnabled(l2, false);
            SetObjsActive(dianliuS0, false);
            SetObjsActive(dianliuS1, false);
            SetObjsActive(dianliuS2, false);
            PlayAnim("closeS0");
        }
        /// <summary>
        /// dianliuS0 is hidden only if S2 is closed. For example, with S0, S1 and S2 all open,
        /// closing S1 leaves dianliuS0, dianliuS2 and l2 on.
        /// </summary>
        public void CloseS1()
        {
            _IsS1 = false;
            SetMonoEnabled(l1, false);
            SetObjsActive(dianliuS1, false);
            if (!_IsS2)
            {
                SetObjsActive(dianliuS0, false);
            }
            PlayAnim("closeS1");
        }
        /// <summary>
        /// Mirror of CloseS1, keeping dianliuS0 visible while S1 is still open.
        /// </summary>
        public void CloseS2()
        {
            _IsS2 = false;
            SetMonoEnabled(l2, false);
            SetObjsActive(dianliuS2, false);
            if (!_IsS1)
            {
                SetObjsActive(dianliuS0, false);
            }
            PlayAnim("closeS2");
        }

        #endregion


        #region OverideFunc

        /// <summary>
        /// Each case rebuilds the state that the right-hand handler's case with the same number
        /// produces, undoing only what the following stage added. Case 2, for example, shows the
        /// binglian pair and reopens TagPanel, which is the state right cases 1 and 2 leave behind.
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
                            SetObjActive(binglian, false);
                            SetObjActive(binglianObj, false);
                            SetObjActive(chuanlian, true);
                            SetObjActive(chuanlianObj, true);
                            DOShowCharacter(characterScale, 0.5f);
                            PlayAnim("step1");
                            break;
                        case 1:
                            CloseUIView(UIPanelName.TagPanel);
                            break;
                        case 2:
                            SetObjActive(chuanlian, false);
                            SetObjActive(chuanlianObj, false);
                            SetObjActive(binglian, true);
                            SetObjActive(binglianObj, true);
                            DOShowCharacter(characterScale, 0.5f);
                            PlayAnim("step2");
                            OpenUIView(UIPanelName.TagPanel);
                            break;
                        case 3:
                            SetObjActive(chuanbinglian, false);
                            SetObjActive(chuanbinglianObj, false);
                            SetObjActive(chuanlian, true);
                            SetObjActive(chuanlianObj, true);
                            DOShowCharacter(characterScale, 0.5f);
                            PlayAnim("step3");
                            break;
                        // Unlike the other cases, stage 4 starts from a full reset and plays step4
                        // with PlayMode.StopAll instead of undoing a single step.
                        case 4:
                            InitCharacter();
                            SetObjActive(chuanlianObj, false);
                            SetObjActive(m_Desk, true);
                            SetObjActive(benzi, true);
                            SetObjActive(chuanbinglian, true);
                            SetObjActive(chuanbinglianObj, true);
                            DOShowCharacter(characterScale, 0.5f);
                            PlayAnim("step4", 1, PlayMode.StopAll);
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
                            // Stops the Yin loop started by ClickIntroduce or OpenAnimEnd and
                            // hides zhuozi before entering stage 0.
                            StopAllCoroutines();
                            SetObjActive(zhuozi, false);
                            SetObjActive(benzi, true);
                            SetObjActive(chuanlian, true);
                            SetObjActive(chuanlianObj, true);
                            SetObjActive(m_Desk, true);
                            DOShowCharacter(characterScale, 0.5f);
                            PlayAnim("step1");
                            break;
                        case 1:
                            SetObjActive(chuanlian, false);
                            SetObjActive(chuanlianObj, false);
                            SetObjActive(binglian, true);
                            SetObjActive(binglianObj, true);
                            DOShowCharacter(characterScale, 0.5f);
                            PlayAnim("step2");
                            break;
                        case 2:
                            OpenUIView(UIPanelName.TagPanel);
                            break;
                        case 3:
                            // Closes the TagPanel opened at stage 2 before swapping to the
                            // chuanlian pair.
                            CloseUIView(UIPanelName.TagPanel);
                            SetObjActive(binglian, false);
                            SetObjActive(binglianObj, false);
                            SetObjActive(chuanlian, true);
                            SetObjActive(chuanlianObj, true);
                            DOShowCharacter(characterScale, 0.5f);
                            PlayAnim("step3");
                            break;
                        case 4:
                            SetObjActive(chuanlian, false);
                            SetObjActive(chuanlianObj, false);
                            SetObjActive(chuanbinglian, true);
                            SetObjActive(chuanbinglianObj, true);
                            DOShowCharacter(characterScale, 0.5f);
                            PlayAnim("step4");
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Full reset shared by every mode entry. Coroutines and tweens on m_Character stop first,
        /// so a pending material swap or scale tween cannot land after the reset. Flags, objects,
        /// lights, highlights and panels are cleared, then animations are stopped and reset before
        /// idle plays on layer 0.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            _IsS0 = false;
            _IsS1 = false;
            _IsS2 = false;
            SetObjActive(benzi, false);
            SetObjActive(chuanlian, false);
            SetObjActive(binglian, false);
            SetObjActive(chuanbinglian, false);
            SetObjActive(binglianObj, false);
            SetObjActive(chuanlianObj, false);
            SetObjActive(chuanbinglianObj, false);
            SetObjActive(zhuozi, false);
            SetObjActive(m_Desk, false);
            // The current objects start hidden, matching the false calls elsewhere.
            SetObjsActive(dianliuS0, false);
            SetObjsActive(dianliuS1, false);
            SetObjsActive(dianliuS2, false);
            SetMonoEnabled(l1, false);
            SetMonoEnabled(l2, false);
            SetMonoEnabled(s0, false);
            SetMonoEnabled(s1, false);
            SetMonoEnabled(s2, false);
            CloseUIView(UIPanelName.OperatePanel);
            CloseUIView(UIPanelName.TagPanel);
            CloseUIView(UIPanelName.TipPanel);
            StopAllAnim();
            ResetAllAnim();
            PlayAnim("idle", 0);
        }

        /// <summary>
        /// Starts Yin from the huangN and hongN baseline, then grows the character from zero to
        /// characterScale over 0.4 s with an OutBack ease.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            StopAnim("idle");
            SetObjActive(benzi, false);
            SetObjActive(chuanlian, false);
            SetObjActive(chuanlianObj, false);
            SetObjActive(zhuozi, true);
            SetMat(huangN, hongN);
            // Started by name, so the StopAllCoroutines calls in InitCharacter and the right-click
            // stage 0 end it.
            StartCoroutine("Yin");
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(zhuozi, false);
            SetObjActive(m_Desk, true);
            SetObjActive(benzi, true);
            SetObjActive(chuanlian, true);
            SetObjActive(chuanlianObj, true);
            DOKill(m_Character);
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack);
            PlayAnim("step1");
        }

        /// <summary>
        /// OperatePanel opens from the tween's OnComplete, only after the grow-in finishes. If
        /// DOScale returns null, the null-conditional skips both SetEase and OnComplete.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjsActive(dianliuS0, false);
            SetObjsActive(dianliuS1, false);
            SetObjsActive(dianliuS2, false);
            SetObjActive(chuanlianObj, false);
            SetObjActive(m_Desk, true);
            SetObjActive(benzi, true);
            SetObjActive(chuanbinglian, true);
            SetObjActive(chuanbinglianObj, true);
            DOKill(m_Character);
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
            PlayAnim("dianliu");
        }

        /// <summary>
        /// Each of the three handlers disables the other two highlights, so at most one is on, and
        /// passing false leaves all three off.
        /// </summary>
        protected override void ClickBtnI(bool b)
        {
            SetMonoEnabled(s0, b);
            SetMonoEnabled(s1, false);
            SetMonoEnabled(s2, false);
        }
        protected override void ClickBtnII(bool b)
        {
            SetMonoEnabled(s0, false);
            SetMonoEnabled(s1, b);
            SetMonoEnabled(s2, false);
        }
        protected override void ClickBtnIII(bool b)
        {
            SetMonoEnabled(s0, false);
            SetMonoEnabled(s1, false);
            SetMonoEnabled(s2, b);
        }


        /// <summary>
        /// Restarts the material loop when the opening animation ends.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            StartCoroutine("Yin");
        }

        #endregion

        #region Func

        /// <summary>
        /// Putting each switch's open and close clips on their own layers (1–3) lets them play
        /// alongside idle on layer 0 and alongside each other. End events are registered only for
        /// the open clips, because closing takes effect at once in the Close methods.
        /// </summary>
        protected override void OnStart()
        {
            SetMat(huangN, hongN);
            SetAnimLayer("openS0", 1);
            SetAnimLayer("closeS0", 1);
            SetAnimLayer("openS1", 2);
            SetAnimLayer("closeS1", 2);
            SetAnimLayer("openS2", 3);
            SetAnimLayer("closeS2", 3);
            AddAnimEndEvent("openS0", _OpenS0);
            AddAnimEndEvent("openS1", _OpenS1);
            AddAnimEndEvent("openS2", _OpenS2);
            SetMonoEnabled(s0, false);
            SetMonoEnabled(s1, false);
            SetMonoEnabled(s2, false);
            SetObjActive(benzi, false);
            SetObjActive(chuanlian, false);
            SetObjActive(binglian, false);
            SetObjActive(chuanbinglian, false);
            SetObjActive(binglianObj, false);
            SetObjActive(chuanlianObj, false);
            SetObjActive(chuanbinglianObj, false);

            SetObjActive(m_Desk, false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }

        /// <summary>
        /// Replaces the whole sharedMaterials array on each renderer, with the colour material in
        /// slot 0 and lambert in slot 1.
        /// </summary>
        void SetMat(Material yellow, Material red)
        {
            for (int i = 0; i < huangM.Length; i++)
            {
                huangM[i].sharedMaterials = new Material[2] { yellow, lambert };
            }
            for (int i = 0; i < hongM.Length; i++)
            {
                hongM[i].sharedMaterials = new Material[2] { red, lambert };
            }
        }


        /// <summary>
        /// Loops until stopped. It waits 1 s and applies huangR with hongN, then waits 1 s and
        /// applies huangN with hongR, so each colour lights in turn over a 2-second cycle.
        /// </summary>
        IEnumerator Yin()
        {
            while (true)
            {
                yield return new WaitForSeconds(1);
                SetMat(huangR, hongN);
                yield return new WaitForSeconds(1);
                SetMat(huangN, hongR);
            }
        }


        /// <summary>
        /// Records S2 as open either way, but lights the branch only if S0 is already open;
        /// otherwise _OpenS0 lights it later.
        /// </summary>
        void _OpenS2()
        {
            _IsS2 = true;
            if (_IsS0)
            {
                SetObjsActive(dianliuS2);
                SetObjsActive(dianliuS0);
                SetMonoEnabled(l2, true);
                OpenUIView(UIPanelName.TipPanel, 2);
            }
        }

        void _OpenS1()
        {
            _IsS1 = true;
            if (_IsS0)
            {
                SetObjsActive(dianliuS1);
                SetObjsActive(dianliuS0);
                SetMonoEnabled(l1, true);
                OpenUIView(UIPanelName.TipPanel, 1);
            }
        }

        /// <summary>
        /// Checks each branch separately and shows tip 0 only when both are open. For example, if
        /// S1 finishes opening first, _OpenS1 does nothing because S0 is still closed. When S0 then
        /// finishes, this shows dianliuS0, dianliuS1 and l1, and shows no tip while S2 is closed.
        /// </summary>
        void _OpenS0()
        {
            _IsS0 = true;
            if (_IsS1)
            {
                SetObjsActive(dianliuS0);
                SetObjsActive(dianliuS1);
                SetMonoEnabled(l1, true);
            }
            if (_IsS2)
            {
                SetObjsActive(dianliuS0);
                SetObjsActive(dianliuS2);
                SetMonoEnabled(l2, true);
            }
            if (_IsS1 && _IsS2)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
        }



        #endregion

    }
}
