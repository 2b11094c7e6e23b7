/*
 * Drives a scene through Introduce, Concept and App states, with the Concept state stepping
 * through clips step1 to step6 via left and right buttons. ClickIntroduce, ClickConcept and
 * ClickApp each start from InitCharacter, which hides the objects, clears the drag flags, closes
 * TipPanel and stops clips. App plays the app clip. The end callback registered in OnStart then
 * hides ren and opens the drag area, where FinishDrag checks two rows of three items and
 * FinishAllDrag reports the result.
 */
using UnityEngine;

using DRASALOR.Core;

namespace DRASALOR.App {
    public class KnowWorkController : PhysicsFreedomDragCharacterBase {
        [Foldout("对象", true)]
        public GameObject heiban1;
        public GameObject heiban2;
        public GameObject heiban3;
        public GameObject heiban;
        public GameObject che, ren;

        /// <summary>
        /// _R1 and _R2 hold whether each row currently matches. _FR1 and _FR2 keep SwitchExtendTxt
        /// from firing twice for a row until InitCharacter clears them.
        /// </summary>
        private bool _R1, _R2, _FR1, _FR2;

        /************************自定义函数*******************/
        protected override void ClickBtnLeft(BtnState btnState, int progress) {
            switch (btnState) {
            case BtnState.Introduce:
                ClickIntroduce();
                break;
            case BtnState.Concept:
                switch (progress) {
                case 0:
                    ResetAnim("resetstep1");
                    PlayAnim("step1", 0.45f);
                    break;
                case 1:
                    ResetAnim("resetstep2");
                    PlayAnim("step2", 0.35f);
                    break;
                case 2:
                    // Unlike every other step, step3 gets no ResetAnim call first.
                    PlayAnim("step3", 0.15f);
                    break;
                case 3:
                    // Going back to step 4 hides heiban and heiban1, which the forward case 4
                    // switched on.
                    SetObjActive(heiban, false);
                    SetObjActive(heiban1, false);
                    ResetAnim("resetstep4");
                    PlayAnim("step4", 0.5f);
                    break;
                case 4:
                    SetObjActive(heiban2, false);
                    SetObjActive(heiban1);
                    ResetAnim("resetstep5");
                    PlayAnim("step5", 0.35f);
                    break;
                case 5:
                    // Case 5 rebuilds from InitCharacter, which also resets the drag flags, then
                    // shows exactly the objects step6 needs.
                    InitCharacter();
                    SetObjActive(ren);
                    SetObjActive(heiban);
                    SetObjActive(heiban2);
                    ResetAnim("resetstep6");
                    PlayAnim("step6", 0.3f);
                    DOShowCharacter();
                    break;
                }
                break;
            }
        }

        /// <summary>
        /// Stepping forward adds to the current scene. Progress 0 swaps che from Introduce for ren,
        /// heiban and heiban1 come in at 4, and heiban2 at 5. The App state starts the drag
        /// exercise.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress) {
            switch (btnState) {
            case BtnState.Concept:
                switch (progress) {
                case 0:
                    SetObjActive(che, false);
                    SetObjActive(ren);
                    ResetAnim("resetstep1");
                    PlayAnim("step1", 0.45f);
                    DOShowCharacter();
                    break;
                case 1:
                    ResetAnim("resetstep2");
                    PlayAnim("step2", 0.35f);
                    break;
                case 2:
                    PlayAnim("step3", 0.15f);
                    break;
                case 3:
                    ResetAnim("resetstep4");
                    PlayAnim("step4", 0.5f);
                    break;
                case 4:
                    SetObjActive(heiban);
                    SetObjActive(heiban1);
                    ResetAnim("resetstep5");
                    PlayAnim("step5", 0.35f);
                    break;
                case 5:
                    SetObjActive(heiban2);
                    ResetAnim("resetstep6");
                    PlayAnim("step6", 0.3f);
                    break;
                }
                break;
            case BtnState.App:
                ClickApp();
                break;
            }
        }

        /// <summary>
        /// The base reset runs first. che is hidden here too, so leaving Introduce clears it.
        /// </summary>
        public override void InitCharacter() {
            base.InitCharacter();
            _R1 = false; _R2 = false; _FR1 = false; _FR2 = false;
            // 初始化对象
            SetObjActive(heiban1, false);
            SetObjActive(heiban2, false);
            SetObjActive(heiban3, false);
            SetObjActive(heiban, false);
            SetObjActive(ren, false);
            SetObjActive(che, false);
            CloseUIView(UIPanelName.TipPanel);
            StopAllAnim();
        }

        protected override void ClickIntroduce() {
            InitCharacter();
            SetObjActive(che);
            // normal is played with no reset clip and the default second argument.
            PlayAnim("normal");
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept() {
            InitCharacter();
            SetObjActive(ren);
            ResetAnim("resetstep1");
            PlayAnim("step1", 0.45f);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// The drag area is not opened here; it appears only when the app clip ends, through the
        /// callback OnStart registers.
        /// </summary>
        protected override void ClickApp() {
            InitCharacter();
            SetObjActive(heiban);
            SetObjActive(heiban3);
            SetObjActive(ren);
            ResetAnim("resetapp");
            PlayAnim("app");
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void OpenAnim() {
            PlayAnim("normal");
            base.OpenAnim();
        }

        /// <summary>
        /// Each row is the matchName of three items, 0 to 2 and 3 to 5, so at least six items are
        /// needed. For example, matchNames 3, 0, 0 give "300" and set _R1, and the second row must
        /// give "000".
        /// </summary>
        protected override void FinishDrag(string name) {
            string str1 = m_PhysicsDragItems[0].matchName + m_PhysicsDragItems[1].matchName + m_PhysicsDragItems[2].matchName;
            string str2 = m_PhysicsDragItems[3].matchName + m_PhysicsDragItems[4].matchName + m_PhysicsDragItems[5].matchName;
            _R1 = str1 == "300";
            _R2 = str2 == "000";
            if (_R1 && !_FR1) {
                _FR1 = true;
                SwitchExtendTxt(0);
            }
            if (_R2 && !_FR2) {
                _FR2 = true;
                SwitchExtendTxt(1);
            }
        }

        /// <summary>
        /// TipSuccessPanel gets 0 only when both rows are right, otherwise 1.
        /// </summary>
        protected override void FinishAllDrag() {
            OpenUIView(UIPanelName.TipSuccessPanel, _R1 && _R2 ? 0 : 1);
        }

        protected override void OnStart() {
            // 初始化对象
            m_Animation.AddClipEndCallback("app", () => {
                SetObjActive(ren, false);
                SetObjActive(m_Drag);
                ShowDrag();
            });
            SetObjActive(heiban1, false);
            SetObjActive(heiban2, false);
            SetObjActive(heiban3, false);
            SetObjActive(heiban, false);
            SetObjActive(ren, false);
        }

        protected override void Destroy() {
            RemoveAnimAllEvent("step5");
        }
    }
}
