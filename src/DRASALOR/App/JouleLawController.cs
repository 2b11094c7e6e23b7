/*
 * Runs a scene through introduce, concept and app modes by toggling scene objects, UI panels and
 * animation clips. Each mode entry (ClickIntroduce, ClickConcept, ClickApp) first calls
 * InitCharacter, which stops coroutines, hides the listed objects, closes panels and resets to the
 * idle clip, then shows its own subset. In concept mode the left and right buttons select numbered
 * progress steps; steps 1–3 play the open clip and start a coroutine that waits that clip's length
 * before playing follow-up clips. In app mode a float message scrubs the hua and biao clips by
 * normalized time.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.App
{
    public class JouleLawController : PhysicsCharacterBase
    {
        #region 参数
        //操作区
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // The left button handles only Introduce and Concept; any other state does nothing.
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Progress 0 re-enters concept mode through ClickConcept; steps 1–4 each set
                    // the visibility of the objects they use themselves.
                    switch (progress)
                    {
                        case 0:
                            ClickConcept();
                            break;
                        case 1:
                            // Cancels any pending _5F or _10F so a clip from another step cannot
                            // fire after this step's open clip.
                            StopAllCoroutines();
                            ResetAnim("idle");
                            PlayAnim("open");
                            SetObjActive(_10, true);
                            SetObjActive(_5, false);
                            SetObjsActive(_5E, false);
                            // Started by string name, which must match the iterator method's name
                            // exactly.
                            StartCoroutine("_10F");
                            break;
                        case 2:
                            StopAllCoroutines();
                            SetObjActive(heiban, false);
                            SetObjActive(_10, false);
                            SetObjActive(_5, true);
                            SetObjsActive(_5E, true);
                            ResetAnim("idle");
                            PlayAnim("open");
                            StartCoroutine("_5F");
                            break;
                        case 3:
                            StopAllCoroutines();
                            SetObjActive(_10, false);
                            SetObjActive(_5, true);
                            SetObjsActive(_5E, true);
                            SetObjActive(dianlu, false);
                            SetObjActive(shiyan, true);
                            SetObjActive(heiban, true);
                            SetObjsActive(gongsi, false);
                            ResetAnim("idle");
                            PlayAnim("open");
                            DOShowCharacter(1, 0.5f, true);
                            StartCoroutine("_5F");
                            break;
                        case 4:
                            // Left step 4 resets everything through InitCharacter, which also
                            // closes TagPanel, before showing dianlu, heiban and gongsi.
                            InitCharacter();
                            SetObjActive(dianlu, true);
                            SetObjActive(heiban, true);
                            SetObjsActive(gongsi, true);
                            PlayAnim(lu, "lu");
                            DOShowCharacter(1, 0.5f, true);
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
                            ClickConcept();
                            break;
                        case 1:
                            // Closes TagPanel, which ClickConcept opened at progress 0.
                            CloseUIView(UIPanelName.TagPanel);
                            ResetAnim("idle");
                            PlayAnim("open");
                            StartCoroutine("_10F");
                            break;
                        case 2:
                            StopAllCoroutines();
                            SetObjActive(_10, false);
                            SetObjActive(_5, true);
                            SetObjsActive(_5E, true);
                            ResetAnim("idle");
                            PlayAnim("open");
                            StartCoroutine("_5F");
                            break;
                        case 3:
                            StopAllCoroutines();
                            SetObjActive(_10, false);
                            SetObjActive(_5, true);
                            SetObjsActive(_5E, true);
                            SetObjActive(heiban, true);
                            SetObjsActive(gongsi, false);
                            ResetAnim("idle");
                            PlayAnim("open");
                            StartCoroutine("_5F");
                            break;
                        case 4:
                            // Right step 4 skips InitCharacter, so objects left by step 3 such as
                            // _5 and heiban keep their state.
                            SetObjActive(shiyan, false);
                            SetObjActive(dianlu, true);
                            SetObjsActive(gongsi, true);
                            PlayAnim(lu, "lu");
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        public override void InitCharacter()
        {
            // Hides every object and closes both panels that any mode shows, so each mode entry
            // starts from the same baseline.
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(miaobiao, false);
            SetObjActive(shiyan, false);
            SetObjActive(dianlu, false);
            SetObjActive(canvas, false);
            SetObjActive(_5, false);
            SetObjActive(_10, false);
            SetObjActive(heiban, false);
            SetObjsActive(_5E, false);
            SetObjsActive(gongsi, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TagPanel);
            StopAllAnim();
            ResetAnim("idle");
        }
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(dianlu, true);
            PlayAnim(lu, "lu");
            PlayAnim(lu, "bian");
            // Because of ?., canvas is shown only when DOShowCharacter returns a tween; with null
            // the callback is never attached.
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() =>
            {
                SetObjActive(canvas, true);
            });
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(shiyan, true);
            SetObjActive(_10, true);

            OpenUIView(UIPanelName.TagPanel);
            DOShowCharacter(1, 0.5f, false);
        }
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(shiyan, true);
            SetObjActive(_10, true);
            SetObjActive(miaobiao, true);
            // The open clip and App coroutine wait until the show tween completes.
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() =>
            {
                PlayAnim("open");
                StartCoroutine("App");
            });
        }
        private IEnumerator _5F()
        {
            // Waits for the open clip's length so 5 and liu start once open has played out.
            yield return new WaitForSeconds(GetAnimLength("open"));
            PlayAnim("5");
            PlayAnim("liu");
        }
        private IEnumerator _10F()
        {
            yield return new WaitForSeconds(GetAnimLength("open"));
            PlayAnim("10");
            PlayAnim("liu");
        }
        private IEnumerator App()
        {
            // OperatePanel opens only after the open clip has finished.
            yield return new WaitForSeconds(GetAnimLength("open"));
            OpenUIView(UIPanelName.OperatePanel);
            PlayAnim("liu");
            // The second argument is presumably a start point for "hua" and "biao"; EvvetoIEvent
            // then scrubs these two clips from the timer value.
            PlayAnim("hua", 0);
            PlayAnim(biao, "biao", 0);
        }
        protected override void OpenAnim()
        {
            // Shows canvas and starts lu's two clips before the base open animation.
            SetObjActive(canvas, true);
            PlayAnim(lu, "lu");
            PlayAnim(lu, "bian");

            base.OpenAnim();
        }
        protected override void EvvetoIEvent(MsgBase msg)
        {
            // Non-MsgFloat messages are ignored; one value drives both hua and biao, so the two
            // clips stay at the same normalized position.
            MsgFloat msgFloat = msg as MsgFloat;
            if (msgFloat != null)
            {
                SetAnimNormalizedTime("hua", msgFloat.Value);
                SetAnimNormalizedTime(biao, "biao", msgFloat.Value);
            }
        }
        [Foldout("对象",true)]
        public GameObject miaobiao, shiyan, dianlu, canvas;
        [Foldout("电阻", true)]
        public GameObject _5, _10;
        public GameObject[] _5E;
        [Foldout("黑板", true)]
        public GameObject heiban;
        public GameObject[] gongsi;
        [Foldout("Evveto", true)]
        public Animation lu, biao;
        #endregion

        #region 生命周期
        protected override void OnStart()
        {
            // liu, hua and bian go on layers above 0, where Unity's Animation component blends
            // them with lower-layer clips instead of replacing those.
            SetAnimLayer("liu", 1); //流表
            SetAnimLayer("hua", 2); //光标
            SetAnimLayer(lu, "bian", 1);
            // Hides the same objects as InitCharacter except dianlu, which keeps its scene state
            // at start.
            SetObjActive(miaobiao, false);
            SetObjActive(shiyan, false);
            SetObjActive(canvas, false);
            SetObjActive(_5, false);
            SetObjActive(_10, false);
            SetObjActive(heiban, false);
            SetObjsActive(_5E, false);
            SetObjsActive(gongsi, false);
        }
        #endregion
    }
}
