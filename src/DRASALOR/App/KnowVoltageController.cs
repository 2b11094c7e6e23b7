/*
 * Drives a voltage lesson scene in three modes: an introduction that pops the character in over a
 * floor prop, a four-step concept walkthrough paged by the left and right buttons, and an
 * interactive experiment. Every mode entry calls InitCharacter first, so each mode starts with
 * props hidden, the idle animation playing and a battery count of one. In the experiment, the two
 * count events move _DianChiCount between 1 and 4. Each change swaps which dianchi object is
 * visible and tells KnowVoltageOperatePanel which of its two count buttons to enable. The end of
 * the "open" clip lights the lamp with a brightness chosen from that count, and the end of the
 * "close" clip sends message 3027 to the panel.
 */
using DG.Tweening;
using HighlightPlus;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class KnowVoltageController : PhysicsCharacterBase
    {
        #region ==================== 角色 =======================
        [Foldout("角色", true)]
        public GameObject dixing;
        public GameObject heiban;
        public GameObject xijei;
        public GameObject shiyan1, shiyan2;
        public GameObject chi;

        public GameObject dianchi1, dianchi2,dianchi3,dianchi4;
        #endregion

        #region ==================== 灯光 =======================
        [Foldout("灯光", true)]
        public Light deng;
        #endregion

        #region ==================== 发光 =======================
        [Foldout("发光", true)]
        public HighlightEffect kaiguan;
        public HighlightEffect dianyuan;
        #endregion

        [Foldout("KnowVoltage Params", true)]
        public float characterScale = 1f;

        /// <summary>
        /// Looked up once in OnStart. Every use is null-checked, so the count events still swap
        /// batteries when no panel is found.
        /// </summary>
        private KnowVoltageOperatePanel _OperatePanel;

        /// <summary>
        /// Number of batteries shown in the experiment, kept between 1 and 4 by the shown events; 1
        /// means dianchi1 is visible. Open reads it to set the lamp brightness, and InitCharacter
        /// sets it back to 1.
        /// </summary>
        private int _DianChiCount = 1;

        /// <summary>
        /// The left button steps backward through the concept walkthrough. Each case undoes what
        /// the later step set up: it stops that step's coroutine, swaps the props back and replays
        /// the clip for this step. In Introduce mode it reloads the intro.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:    // 介绍
                    ClickIntroduce();
                    break;
                case BtnState.Concept:      // 概念
                    switch (progress)
                    {
                        case 0:
                            // Step2 was started by string name, which is what lets
                            // StopCoroutine(string) stop it. Without this, stepping back from step
                            // 2 early would still fire the delayed "dian" clip over step 1.
                            StopCoroutine("Step2");
                            SetObjActive(chi, false);
                            SetObjActive(shiyan1, true);
                            PlayAnim("step1", 1, PlayMode.StopSameLayer);
                            DOShowCharacter(characterScale, 0.5f);
                            break;
                        case 1:
                            // Going back from step 3 to step 2 cancels Step3's delayed "dian2" and
                            // restarts Step2, so "dian" follows the replayed step2 clip again.
                            StopCoroutine("Step3");
                            StartCoroutine("Step2");
                            SetObjActive(shiyan1, false);
                            SetObjActive(chi, true);
                            PlayAnim("step2", 1, PlayMode.StopSameLayer);
                            DOShowCharacter(characterScale, 0.5f);
                            break;
                        case 2:
                            StartCoroutine("Step3");
                            SetObjActive(chi, false);
                            SetObjActive(xijei, false);
                            SetObjActive(heiban, false);
                            SetObjActive(shiyan1, true);
                            PlayAnim("step3", 1, PlayMode.StopSameLayer);
                            DOShowCharacter(characterScale, 0.5f);
                            break;
                        // The last concept state is rebuilt from a full reset: InitCharacter hides
                        // everything and plays idle, then only the final props are shown again.
                        case 3:
                            InitCharacter();
                            SetObjActive(chi, true);
                            SetObjActive(xijei, true);
                            SetObjActive(heiban, true);
                            SetObjActive(m_Desk, true);

                            DOShowCharacter(characterScale, 0.5f);
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// The right button steps forward. Unlike the left path, each case assumes the previous
        /// step's props are already in place and changes only what differs; for example, step 1
        /// hides shiyan1 and shows chi. In App mode it enters the experiment.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:      // 概念
                    switch (progress)
                    {
                        case 0:
                            // Sets up the same props as ClickConcept, but without calling
                            // InitCharacter first.
                            SetObjActive(ShadowPlane, true);
                            SetObjActive(dixing, false);
                            SetObjActive(m_Desk, true);
                            SetObjActive(shiyan1, true);
                            PlayAnim("step1", 1, PlayMode.StopSameLayer);
                            DOShowCharacter(characterScale, 0.5f);
                            break;
                        case 1:
                            SetObjActive(shiyan1, false);
                            SetObjActive(chi, true);
                            PlayAnim("step2", 1, PlayMode.StopSameLayer);
                            StartCoroutine("Step2");
                            DOShowCharacter(characterScale, 0.5f);
                            break;
                        case 2:
                            // Step2 may still be waiting to play "dian". Stopping it keeps that
                            // clip from overriding the step3 clip that starts now.
                            StopCoroutine("Step2");
                            StartCoroutine("Step3");
                            SetObjActive(chi, false);
                            SetObjActive(shiyan1, true);
                            PlayAnim("step3", 1, PlayMode.StopSameLayer);
                            DOShowCharacter(characterScale, 0.5f);
                            break;
                        case 3:
                            // The last step has no follow-up clip, so any pending Step3 is
                            // cancelled and the character goes back to idle.
                            StopCoroutine("Step3");
                            SetObjActive(shiyan1, false);

                            SetObjActive(chi, true);
                            SetObjActive(xijei, true);
                            SetObjActive(heiban, true);

                            PlayAnim("idle", 1, PlayMode.StopSameLayer);
                            DOShowCharacter(characterScale, 0.5f);
                            break;
                    }
                    break;
                case BtnState.App:      // 实验
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Waits for the full length of the "step2" clip, then plays "dian" so the follow-up starts
        /// as step2 ends. For example, with a 3 s step2 clip, "dian" starts 3 s after the coroutine
        /// does.
        /// </summary>
        private System.Collections.IEnumerator Step2()
        {
            yield return new WaitForSeconds(GetAnimLength("step2"));
            PlayAnim("dian", 1, PlayMode.StopSameLayer);
        }

        private System.Collections.IEnumerator Step3()
        {
            yield return new WaitForSeconds(GetAnimLength("step3"));
            PlayAnim("dian2", 1, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// Shared reset run at the start of every mode. It cancels delayed clips and character
        /// tweens, resets the battery count and the lamp, clears both highlights, hides all props,
        /// closes the operate panel and returns the animation to idle.
        /// </summary>
        public override void InitCharacter()
        {
            StopCoroutine("Step2");
            StopCoroutine("Step3");

            DOKill(m_Character);

            // Matches the button pair that KnowVoltageOperatePanel.InitPanel sets (_Jia
            // interactable, _Jian not), which is also the pair EvvetoIIEvent sets for a count of
            // 1.
            _DianChiCount = 1;

            // Unity's overloaded bool test on the Light skips an unassigned or destroyed
            // reference, here and in Open.
            if (deng)
                deng.intensity = 5;

            SetMonoEnabled(kaiguan, false);
            SetMonoEnabled(dianyuan, false);
            SetMonoEnabled(deng, false);

            SetObjActive(heiban, false);
            SetObjActive(dixing, false);
            SetObjActive(shiyan1, false);
            SetObjActive(shiyan2, false);
            SetObjActive(m_Desk, false);
            SetObjActive(xijei, false);
            SetObjActive(chi, false);
            SetObjActive(dianchi1, false);
            SetObjActive(dianchi2, false);
            SetObjActive(dianchi3, false);
            SetObjActive(dianchi4, false);
            SetObjActive(ShadowPlane, false);

            CloseUIView(UIPanelName.OperatePanel);
            StopAllAnim();
            ResetAllAnim();
            ResetAnim("idle");
            PlayAnim("idle", 0, PlayMode.StopSameLayer);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();

            SetObjActive(dixing, true);
            // Setting the scale to zero and then tweening to characterScale over 0.4 s with
            // OutBack pops the character in. The ?. skips SetEase when DOScale returns no tween.
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack);
        }

        protected override void ClickConcept()
        {
            InitCharacter();

            SetObjActive(m_Desk, true);
            SetObjActive(shiyan1, true);
            SetObjActive(ShadowPlane, true);
            PlayAnim("step1", 1, PlayMode.StopSameLayer);

            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Entry into the experiment. It resets, shows dianchi1 to match the count of 1, and opens
        /// the operate panel only in the tween's OnComplete, so the controls appear after the 0.4 s
        /// scale-in finishes.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            StopAllAnim();
            ResetAnim("open");

            SetObjActive(dianchi1, true);
            SetObjActive(m_Desk, true);
            SetObjActive(shiyan2, true);
            SetObjActive(ShadowPlane, true);

            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void ClickOpen()
        {
            PlayAnim("open", 1f);
        }
        /// <summary>
        /// Turns the lamp off at once and stops "liu" before playing "close". When "close" ends,
        /// Close sends 3027 to the panel.
        /// </summary>
        protected override void ClickClose()
        {
            SetMonoEnabled(deng, false);

            StopAnim("liu");
            PlayAnim("close", 1f);
        }

        /// <summary>
        /// Turns the kaiguan highlight on or off and always clears dianyuan, so at most one of the
        /// two highlights is lit; ClickBtnII does the mirror image.
        /// </summary>
        protected override void ClickBtnI(bool b)
        {
            SetMonoEnabled(kaiguan, b);

            SetMonoEnabled(dianyuan, false);
        }

        protected override void ClickBtnII(bool b)
        {
            SetMonoEnabled(kaiguan, false);
            SetMonoEnabled(dianyuan, b);
        }

        /// <summary>
        /// Adds a battery: it increments the count, shows only the matching dianchi object and
        /// updates the panel's buttons. For example, at a count of 3 the call makes 4, shows
        /// dianchi4 and disables _Jia while _Jian stays enabled. A resulting count outside 2–4
        /// changes only the number.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            _DianChiCount++;

            switch (_DianChiCount)
            {
                case 2:
                    SetObjActive(dianchi3, false);
                    SetObjActive(dianchi4, false);
                    SetObjActive(dianchi1, false);
                    SetObjActive(dianchi2, true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.EnableJia();
                        _OperatePanel.EnableJian();
                    }
                    break;
                case 3:
                    SetObjActive(dianchi2, false);
                    SetObjActive(dianchi4, false);
                    SetObjActive(dianchi1, false);
                    SetObjActive(dianchi3, true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.EnableJia();
                        _OperatePanel.EnableJian();
                    }
                    break;
                case 4:
                    SetObjActive(dianchi2, false);
                    SetObjActive(dianchi3, false);
                    SetObjActive(dianchi1, false);
                    SetObjActive(dianchi4, true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.DisableJia();
                        _OperatePanel.EnableJian();
                    }
                    break;
            }
        }
        /// <summary>
        /// Removes a battery using the mirror logic. For example, at a count of 2 the call makes 1,
        /// shows dianchi1, enables _Jia and disables _Jian. A resulting count outside 1–3 changes
        /// only the number.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            _DianChiCount--;

            switch (_DianChiCount)
            {
                case 1:
                    SetObjActive(dianchi2, false);
                    SetObjActive(dianchi3, false);
                    SetObjActive(dianchi4, false);
                    SetObjActive(dianchi1, true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.EnableJia();
                        _OperatePanel.DisableJian();
                    }
                    break;
                case 2:
                    SetObjActive(dianchi3, false);
                    SetObjActive(dianchi4, false);
                    SetObjActive(dianchi1, false);
                    SetObjActive(dianchi2, true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.EnableJia();
                        _OperatePanel.EnableJian();
                    }
                    break;
                case 3:
                    SetObjActive(dianchi2, false);
                    SetObjActive(dianchi4, false);
                    SetObjActive(dianchi1, false);
                    SetObjActive(dianchi3, true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.EnableJia();
                        _OperatePanel.EnableJian();
                    }
                    break;
            }
        }

        /// <summary>
        /// Registers the clip layers and end callbacks once, then hides the props. dianchi1 and
        /// dixing keep their scene state until InitCharacter hides them.
        /// </summary>
        protected override void OnStart()
        {
            _OperatePanel = this.GetUIViewT<KnowVoltageOperatePanel>(UIPanelName.OperatePanel);

            // Placing "liu" on layer 1 and "open"/"close" on layer 2 keeps a
            // PlayMode.StopSameLayer call on one layer from stopping the clip on the other.
            SetAnimLayer("liu", 1);
            SetAnimLayer("open", 2);
            SetAnimLayer("close", 2);

            // Open and Close run when these clips end. Destroy removes the handlers with
            // RemoveAnimAllEvent.
            AddAnimEndEvent("open", Open);
            AddAnimEndEvent("close", Close);

            SetMonoEnabled(kaiguan, false);
            SetMonoEnabled(dianyuan, false);
            SetMonoEnabled(deng, false);

            SetObjActive(heiban, false);
            SetObjActive(shiyan1, false);
            SetObjActive(shiyan2, false);
            SetObjActive(m_Desk, false);
            SetObjActive(xijei, false);
            SetObjActive(chi, false);
            SetObjActive(dianchi2, false);
            SetObjActive(dianchi3, false);
            SetObjActive(dianchi4, false);
            SetObjActive(ShadowPlane, false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }

        /// <summary>
        /// Runs at the end of "open". It turns the lamp on, plays "liu" and sets brightness from
        /// the battery count: 1→5, 2→20, 3→45, 4→60, so two batteries give an intensity of 20. Any
        /// other count keeps the previous intensity.
        /// </summary>
        private void Open()
        {
            SetMonoEnabled(deng, true);

            PlayAnim("liu", 1);

            switch (_DianChiCount)
            {
                case 2:
                    if (deng)
                        deng.intensity = 20;
                    break;
                case 3:
                    if (deng)
                        deng.intensity = 45;
                    break;
                case 1:
                    if (deng)
                        deng.intensity = 5;
                    break;
                case 4:
                    if (deng)
                        deng.intensity = 60;
                    break;
            }
        }

        /// <summary>
        /// Runs at the end of "close". KnowVoltageOperatePanel handles 3027 by showing its Btn2
        /// group again, which its open and close buttons had hidden.
        /// </summary>
        private void Close()
        {
            SendMsg(3027);
        }
    }
}
