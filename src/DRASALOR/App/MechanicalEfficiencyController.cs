/*
 * Drives a scene character through three modes chosen by buttons: an introduction, a four-step
 * concept walkthrough moved by the left and right buttons, and an operate mode where two events
 * raise or lower a counter. The shared counter _Count feeds Cal, which writes force, work and
 * efficiency figures to text meshes, and FaMa, which shows one fama object fewer than the count.
 * Only the operate panel's Jia and Jian controls, switched at the ends, keep _Count between 1 and
 * 4. InitCharacter, called when each mode starts, resets the counter and texts to the count of 1,
 * closes the operate panel and hides the props.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 机械效率控制器
    /// </summary>
    public class MechanicalEfficiencyController : PhysicsCharacterBase
    {
        public GameObject hualun, heiban;
        public GameObject kuai, man;
        public GameObject jisuan;
        public GameObject[] fama;
        [Foldout("计算", true)]
        public TextMesh you, zong, youJi, zongJi, youJiUp, zongJiDown, jieguo;
        /// <summary>
        /// Looked up in OnStart; every use is null-checked, so without it the controller still runs
        /// but nothing disables Jia or Jian.
        /// </summary>
        private MechanicalEfficiencyOperatePanel _OperatePanel;
        [Foldout("MechanicalEfficiency Params", true)]
        public float characterCharacter = 1;
        /// <summary>
        /// Starts at 1; raised by EvvetoIEvent and lowered by EvvetoIIEvent, with no clamp in this
        /// class.
        /// </summary>
        private int _Count = 1;

        /// <summary>
        /// In concept mode the left button steps back; its step 3 runs InitCharacter before step4,
        /// which also closes the operate panel and resets the counter, while the right button's
        /// step 3 only plays the animation.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: ClickIntroduce(); break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(kuai, false);
                            SetObjActive(man, false);
                            SetObjActive(heiban, true);
                            SetObjActive(hualun, true);
                            SetObjActive(m_Desk, true);
                            PlayAnim("step1", 0.5f, PlayMode.StopAll);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 1: PlayAnim("step2", 0.5f, PlayMode.StopAll); break;
                        case 2: PlayAnim("step3", 0.5f, PlayMode.StopAll); break;
                        case 3:
                            InitCharacter();
                            SetObjActive(heiban, true);
                            SetObjActive(m_Desk, true);
                            SetObjActive(hualun, true);
                            PlayAnim("step4", 0.5f, PlayMode.StopAll);
                            break;
                        default: break;
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Concept steps play step1 to step4 forward, with step 0 rebuilding the step-1 scene; in
        /// App state the right button enters operate mode.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(kuai, false);
                            SetObjActive(man, false);
                            SetObjActive(heiban, true);
                            SetObjActive(hualun, true);
                            SetObjActive(m_Desk, true);
                            PlayAnim("step1", 0.5f, PlayMode.StopAll);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 1: PlayAnim("step2", 0.5f, PlayMode.StopAll); break;
                        case 2: PlayAnim("step3", 0.5f, PlayMode.StopAll); break;
                        case 3: PlayAnim("step4", 0.5f, PlayMode.StopAll); break;
                        default: break;
                    }
                    break;
                case BtnState.App: ClickApp(); break;
                default: break;
            }
        }

        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            if (_OperatePanel)
                _OperatePanel.ClosePanel();
            // Setting the count to 1 and calling Cal(1) restores the first case: 0.5N useful,
            // 0.46N total and 0.025/0.046×100 ≈ 54.3%; fama is hidden directly, as FaMa(1) would
            // do.
            _Count = 1;
            Cal(1);
            SetObjActive(kuai, false);
            SetObjActive(man, false);
            SetObjActive(heiban, false);
            SetObjActive(hualun, false);
            SetObjActive(jisuan, false);
            SetObjActive(m_Desk, false);
            SetObjsActive(fama, false);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(kuai, true);
            SetObjActive(man, true);
            PlayAnim("zheng", 1, PlayMode.StopAll);
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(heiban, true);
            SetObjActive(m_Desk, true);
            SetObjActive(hualun, true);
            PlayAnim("step1", 0.5f, PlayMode.StopAll);
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(m_Desk, true);
            SetObjActive(hualun, true);
            SetObjActive(jisuan, true);
            SetObjActive(heiban, true);
            PlayAnim("caozuo", 0.5f, PlayMode.StopAll);
            // The operate panel opens only when the show tween completes; the ?. skips this when
            // DOShowCharacter returns null.
            DOShowCharacter(1f, 0.5f)?.OnComplete(() =>
            {
                if (_OperatePanel)
                    _OperatePanel.OpenPanel();
            });
        }


        /// <summary>
        /// At 4 the Jia control is disabled while Jian is always re-enabled, which keeps _Count
        /// from exceeding 4; caozuo is reset and replayed so each change restarts the animation.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            ++_Count;
            Cal(_Count);
            FaMa(_Count);
            if (_OperatePanel)
            {
                if (_Count == 4)
                    _OperatePanel.DisableJia();
                else _OperatePanel.EnableJia();
                _OperatePanel.EnableJian();
            }
            ResetAnim("caozuo");
            PlayAnim("caozuo", 0.5f, PlayMode.StopAll);
        }

        /// <summary>
        /// At 1 the Jian control is disabled while Jia is always re-enabled, which keeps _Count
        /// from going below 1.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            --_Count;
            Cal(_Count);
            FaMa(_Count);
            if (_OperatePanel)
            {
                if (_Count == 1)
                    _OperatePanel.DisableJian();
                else _OperatePanel.EnableJian();
                _OperatePanel.EnableJia();
            }
            ResetAnim("caozuo");
            PlayAnim("caozuo", 0.5f, PlayMode.StopAll);
        }

        protected override void OpenAnim()
        {
            PlayAnim("zheng", 1, PlayMode.StopSameLayer);
            base.OpenAnim();
        }


        #region Internal
        protected override void OnStart()
        {
            _OperatePanel = this.GetUIViewT<MechanicalEfficiencyOperatePanel>(UIPanelName.OperatePanel);
            SetObjActive(heiban, false);
            SetObjActive(hualun, false);
            SetObjActive(jisuan, false);
            SetObjActive(m_Desk, false);
            SetObjsActive(fama, false);
        }

        /// <summary>
        /// Shows the first count−1 objects: for count 3, indices 0 and 1 pass i ≤ 1 and show, and
        /// the rest hide; for count 1 none show.
        /// </summary>
        private void FaMa(int count)
        {
            if (!fama.IsNullOrEmpty())
            {
                for (int i = 0; i < fama.Length; i++)
                {
                    if (i <= count - 2)
                        SetObjActive(fama[i], true);
                    else SetObjActive(fama[i], false);
                }
            }
        }

        /// <summary>
        /// Useful force is 0.5 per count and total force comes from a fixed table for counts 1–4;
        /// work multiplies them by 0.05 and 0.1, and their ratio gives the percentage. Count 2:
        /// 1.0×0.05 = 0.05, 0.7×0.1 = 0.07, 0.05/0.07×100 ≈ 71.43, shown as "71.4%".
        /// </summary>
        private void Cal(int count)
        {
            float w_you = count * 0.5f; // 有用功
            float w_zong = 0;  // 总功
            switch (count)
            {
                case 1:
                    w_zong = 0.46f;
                    break;
                case 2:
                    w_zong = 0.7f;
                    break;
                case 3:
                    w_zong = 0.85f;
                    break;
                case 4:
                    w_zong = 1.1f;
                    break;
            }
            float jW_you = w_you * 0.05f; // 有用焦耳数
            float jW_zong = w_zong * 0.1f; // 总焦耳数
            float resoult = (jW_you / jW_zong) * 100;
            if (you)
                you.text = w_you + "N";
            if (zong)
                zong.text = w_zong + "N";
            // The same value goes to both youJi and youJiUp, and only when both exist; zongJi and
            // zongJiDown below follow the same rule.
            if (youJi && youJiUp)
                youJiUp.text = youJi.text = jW_you + "J";
            if (zongJi && zongJiDown)
                zongJiDown.text = zongJi.text = jW_zong + "J";
            // "f1" keeps one decimal place; count 4 gives 0.1/0.11×100 ≈ 90.9%.
            if (jieguo)
                jieguo.text = resoult.ToString("f1") + "%";
        }
        #endregion
    }
}
