/*
 * Drives a voltmeter lesson scene with an introduction, a six-step concept walkthrough paged by
 * the left and right buttons, and an experiment. Concept steps set the TextMesh reading, toggle
 * the xijie prop and the AnimPanel, and play step clips with PlayMode.StopAll, so each step clip
 * replaces whatever was playing. In the experiment, the end of the "open" clip turns the lamp on
 * and plays "dianliu" and "dong", and closing stops everything before playing "close" and "luo".
 * InitCharacter is the shared reset that every mode entry runs first.
 */
using DG.Tweening;
using HighlightPlus;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class KnowVoltmeterController : PhysicsCharacterBase
    {
        #region ==================== KnowVoltmeter Params =======================
        [Foldout("KnowVoltmeter Params", true)]
        public GameObject xijie;
        public HighlightEffect kaiguanEffect;
        public Light deng;
        public TextMesh text;
        #endregion

        /// <summary>
        /// The left button steps back. Its cases mirror the right path but restore what the later
        /// step changed; for example, step 1 shows xijie again because step 2 hid it.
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
                            if (text)
                                text.text = "0.1V";
                            CloseUIView(UIPanelName.AnimPanel);
                            OpenUIView(UIPanelName.AnimPanel);
                            PlayAnim("step1", 1, PlayMode.StopAll);
                            break;
                        case 1:
                            if (text)
                                text.text = "0.5V";
                            SetObjActive(xijie, true);
                            OpenUIView(UIPanelName.AnimPanel);
                            PlayAnim("step2", 1, PlayMode.StopAll);
                            break;
                        case 2:
                            SetObjActive(xijie, false);
                            CloseUIView(UIPanelName.AnimPanel);
                            PlayAnim("step3", 1, PlayMode.StopAll);
                            break;
                        case 3:
                            // Both paths play "step4" with 0.3 as the second argument, where every
                            // other step passes 1.
                            PlayAnim("step4", 0.3f, PlayMode.StopAll);
                            break;
                        case 4:
                            PlayAnim("step5", 1, PlayMode.StopAll);
                            break;
                        case 5:
                            // The last step first resets everything, including the reading and
                            // xijie, and then plays step6.
                            InitCharacter();
                            PlayAnim("step6", 1, PlayMode.StopAll);
                            break;
                    }
                    break;
            }

        }
        /// <summary>
        /// The right button steps forward from the state the previous step left behind. In App mode
        /// it enters the experiment.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            if (text)
                                text.text = "0.1V";
                            OpenUIView(UIPanelName.AnimPanel);
                            PlayAnim("step1", 1, PlayMode.StopAll);
                            break;
                        case 1:
                            CloseUIView(UIPanelName.AnimPanel);

                            OpenUIView(UIPanelName.AnimPanel);
                            if (text)
                                text.text = "0.5V";
                            PlayAnim("step2", 1, PlayMode.StopAll);
                            break;
                        case 2:
                            SetObjActive(xijie, false);
                            CloseUIView(UIPanelName.AnimPanel);
                            // The reading is cleared when entering step 2 going forward; the left
                            // path leaves the text as it was.
                            if (text)
                                text.text = "";

                            PlayAnim("step3", 1, PlayMode.StopAll);
                            break;
                        case 3:
                            SetObjActive(xijie, true);
                            PlayAnim("step4", 0.3f, PlayMode.StopAll);
                            break;
                        case 4:
                            PlayAnim("step5", 1, PlayMode.StopAll);
                            break;
                        case 5:
                            PlayAnim("step6", 1, PlayMode.StopAll);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Shared reset: highlight and lamp off, xijie shown, reading cleared, both panels closed
        /// and the animation back to idle.
        /// </summary>
        public override void InitCharacter()
        {
            SetMonoEnabled(kaiguanEffect, false);
            SetMonoEnabled(deng, false);

            SetObjActive(xijie, true);

            if (text)
                text.text = "";

            CloseUIView(UIPanelName.OperatePanel);
            CloseUIView(UIPanelName.AnimPanel);
            StopAllAnim();
            ResetAllAnim();
            PlayAnim("idle", 0, PlayMode.StopSameLayer);

        }
        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("normal", 1, PlayMode.StopSameLayer);
        }
        protected override void ClickConcept()
        {
            InitCharacter();

            if (text)
                text.text = "0.1V";


            OpenUIView(UIPanelName.AnimPanel);
            PlayAnim("step1", 1, PlayMode.StopAll);
        }
        /// <summary>
        /// Resets, then opens OperatePanel straight away, with no scale-in tween to wait for.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            StopAllAnim();
            ResetAnim("idle");
            OpenUIView(UIPanelName.OperatePanel);
        }

        protected override void ClickBtnI(bool b)
        {
            SetMonoEnabled(kaiguanEffect, b);
        }
        /// <summary>
        /// Everything is stopped first, so the "dianliu" and "dong" clips started by Open end
        /// before "close" and "luo" play.
        /// </summary>
        protected override void ClickClose()
        {
            SetMonoEnabled(deng, false);

            StopAllAnim();
            PlayAnim("close");
            PlayAnim("luo");
        }
        protected override void ClickOpen()
        {
            PlayAnim("open", 1.0f);
        }

        /// <summary>
        /// Plays "normal" before running the base class's own OpenAnim.
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim("normal", 1.0f);

            base.OpenAnim();
        }


        protected override void OnStart()
        {
            // "open"/"close" go on layer 1 and "dong"/"luo" on layer 2, so clips on different
            // layers can run at the same time.
            SetAnimLayer("open", 1);
            SetAnimLayer("close", 1);

            SetAnimLayer("dong", 2);
            SetAnimLayer("luo", 2);

            // Only "open" gets an end handler in this scene.
            AddAnimEndEvent("open", Open);

            if (text)
                text.text = "";

            SetMonoEnabled(kaiguanEffect, false);
            SetMonoEnabled(deng, false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }

        /// <summary>
        /// Runs when "open" ends: it turns the lamp on, then starts "dianliu" and "dong".
        /// </summary>
        private void Open()
        {
            SetMonoEnabled(deng, true);

            PlayAnim("dianliu");
            PlayAnim("dong");
        }
    }
}
