/*
 * Steps through an ammeter scene. Concept steps 0 to 5 set the meter reading text, show or hide
 * xijie and AnimPanel, and play the step animations; App opens the operate panel. ClickBtnI
 * toggles the kaiguanEffect highlight. ClickOpen plays "open", whose end event, registered in
 * OnStart, calls Open to light deng and start "dianliu" and "dong". ClickClose turns deng off and
 * plays "close" and "luo", and Destroy removes the animation events.
 */
using DRASALOR.Core;
using HighlightPlus;
using UnityEngine;

namespace DRASALOR.App
{
    public class KnowAmmeterController : PhysicsCharacterBase
    {
        [Foldout("KnowAmmeter Params", true)]
        public GameObject xijie;

        public HighlightEffect kaiguanEffect;

        public Light deng;


        /// <summary>
        /// Checked for null before each write, so the scene still steps through without a text
        /// object assigned.
        /// </summary>
        public TextMesh text;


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
                            if (text) text.text = "0.02A";
                            // AnimPanel is closed before it is reopened, so a panel that is
                            // already open goes through a fresh open.
                            CloseUIView(UIPanelName.AnimPanel);
                            OpenUIView(UIPanelName.AnimPanel);
                            PlayAnim("step1", 1, PlayMode.StopAll);
                            break;
                        case 1:
                            if (text) text.text = "0.1A";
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
                            PlayAnim("step4", 0.3f, PlayMode.StopAll);
                            break;
                        case 4:
                            PlayAnim("step5", 1, PlayMode.StopAll);
                            break;
                        case 5:
                            // Step 6 begins from a full reset, which also blanks the text, shows
                            // xijie and closes both panels.
                            InitCharacter();
                            PlayAnim("step6", 1, PlayMode.StopAll);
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
                            if (text) text.text = "0.02A";
                            OpenUIView(UIPanelName.AnimPanel);
                            PlayAnim("step1", 1, PlayMode.StopAll);
                            break;
                        case 1:
                            CloseUIView(UIPanelName.AnimPanel);
                            OpenUIView(UIPanelName.AnimPanel);
                            if (text) text.text = "0.1A";
                            PlayAnim("step2", 1, PlayMode.StopAll);
                            break;
                        case 2:
                            SetObjActive(xijie, false);
                            CloseUIView(UIPanelName.AnimPanel);
                            // Going forward into step 3 blanks the reading; the matching
                            // ClickBtnLeft case leaves it as it was.
                            if (text) text.text = "";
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
        /// Shared reset: highlight and deng off, xijie visible, reading blank, both panels closed,
        /// animations back to idle.
        /// </summary>
        public override void InitCharacter()
        {
            SetMonoEnabled(kaiguanEffect, false);
            SetMonoEnabled(deng, false);
            SetObjActive(xijie, true);
            if (text) text.text = "";
            CloseUIView(UIPanelName.OperatePanel);
            CloseUIView(UIPanelName.AnimPanel);
            StopAllAnim();
            ResetAllAnim();
            PlayAnim("idle", 0);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("normal", 1);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            if (text) text.text = "0.02A";
            OpenUIView(UIPanelName.AnimPanel);
            PlayAnim("step1", 1, PlayMode.StopAll);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            StopAllAnim();
            ResetAnim("idle");
            OpenUIView(UIPanelName.OperatePanel);
        }

        protected override void ClickBtnI(bool b)
        {
            // The flag passed in directly switches the highlight on or off.
            SetMonoEnabled(kaiguanEffect, b);
        }

        protected override void ClickClose()
        {
            SetMonoEnabled(deng, false);
            // StopAllAnim cuts off "dianliu" and "dong" from Open before "close" and "luo" start.
            StopAllAnim();
            PlayAnim("close", 1);
            PlayAnim("luo", 1);
        }

        protected override void ClickOpen()
        {
            PlayAnim("open", 1);
        }

        protected override void OpenAnim()
        {
            PlayAnim("normal", 1);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            // "open" and "close" share layer 1, and "dong" and "luo" share layer 2.
            SetAnimLayer("open", 1);
            SetAnimLayer("close", 1);
            SetAnimLayer("dong", 2);
            SetAnimLayer("luo", 2);
            // deng lights only when the "open" animation ends, not when it starts.
            AddAnimEndEvent("open", Open);
            if (text) text.text = "";
            SetMonoEnabled(kaiguanEffect, false);
            SetMonoEnabled(deng, false);
        }

        private void Open()
        {
            SetMonoEnabled(deng, true);
            PlayAnim("dianliu", 1);
            PlayAnim("dong", 1);
        }

        protected override void Destroy()
        {
            // Drops the "open" end callback registered in OnStart.
            RemoveAnimAllEvent();
        }
    }
}
