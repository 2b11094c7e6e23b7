/*
 * Drives a scene of animated objects through Introduce, Concept and App states. In the Concept
 * state, the left and right buttons step through it with a progress index, and cases 0 to 5 are
 * handled. ClickIntroduce, ClickConcept and ClickApp each start from InitCharacter, which hides
 * every object, clears the four drag flags, closes TipPanel and stops all clips. In the App state
 * the drag area opens at once. FinishDrag then re-checks two rows of matched items, and
 * FinishAllDrag reports whether both rows were right.
 */
using DG.Tweening;
using UnityEngine;

using DRASALOR.Core;

namespace DRASALOR.App {
    public class KnowPowerController : PhysicsFreedomDragCharacterBase {
        [Foldout("对象", true)]
        public GameObject heiban1;
        public GameObject heiban2;
        public GameObject heiban3;
        public GameObject heiban4;
        public GameObject heiban5;
        public GameObject heiban;
        public GameObject ren, kuang, huan;

        /// <summary>
        /// _R1 and _R2 hold whether the first and second row of drag items currently match an
        /// accepted string. _FR1 and _FR2 record that the extra text for that row was already
        /// switched, so it happens once until InitCharacter clears them.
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
                    PlayAnim("step1", 0.5f);
                    break;
                case 1:
                    SetObjActive(heiban1, false);
                    ResetAnim("resetstep2");
                    PlayAnim("step2", 0.5f);
                    break;
                case 2:
                    SetObjActive(heiban2, false);
                    SetObjActive(heiban1);
                    ResetAnim("resetstep3");
                    PlayAnim("step3", 1f);
                    break;
                // Going back to step 3 hides kuang and heiban3 from step 4 and brings back heiban2
                // and ren, which the forward step 4 had hidden.
                case 3:
                    SetObjActive(kuang, false);
                    SetObjActive(heiban3, false);
                    SetObjActive(heiban2);
                    SetObjActive(ren);
                    ResetAnim("resetstep4");
                    PlayAnim("step4", 0.2f);
                    break;
                // StopAllAnim halts every clip, so this step only switches objects and plays
                // nothing.
                case 4:
                    SetObjActive(huan, false);
                    SetObjActive(heiban4, false);
                    SetObjActive(heiban3);
                    SetObjActive(kuang);
                    StopAllAnim();
                    DOShowCharacter();
                    break;
                // Case 5 rebuilds from a blank scene through InitCharacter instead of hiding
                // objects one by one, which also clears the drag flags and closes TipPanel. It
                // then shows heiban, heiban4 and huan and plays the huan clip.
                case 5:
                    InitCharacter();
                    SetObjActive(heiban);
                    SetObjActive(heiban4);
                    SetObjActive(huan);
                    PlayAnim("huan", 0.5f);
                    DOShowCharacter();
                    break;
                }
                break;
            }
        }

        /// <summary>
        /// Stepping forward: each Concept case adds or swaps objects on top of the previous step's
        /// state, building on the scene ClickConcept set up. The App state starts the drag exercise
        /// instead.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress) {
            switch (btnState) {
            case BtnState.Concept:
                switch (progress) {
                case 0:
                    SetObjActive(heiban);
                    ResetAnim("resetstep1");
                    PlayAnim("step1", 0.5f);
                    break;
                case 1:
                    ResetAnim("resetstep2");
                    PlayAnim("step2", 0.5f);
                    break;
                case 2:
                    SetObjActive(heiban1);
                    ResetAnim("resetstep3");
                    PlayAnim("step3", 1f);
                    break;
                case 3:
                    SetObjActive(heiban1, false);
                    SetObjActive(heiban2);
                    ResetAnim("resetstep4");
                    PlayAnim("step4", 0.2f);
                    break;
                // Step 4 trades ren and heiban2 for heiban3 and kuang and stops all clips, before
                // step 5 swaps those for heiban4 and huan.
                case 4:
                    SetObjActive(ren, false);
                    SetObjActive(heiban2, false);
                    SetObjActive(heiban3);
                    SetObjActive(kuang);
                    StopAllAnim();
                    DOShowCharacter();
                    break;
                case 5:
                    SetObjActive(kuang, false);
                    SetObjActive(heiban3, false);
                    SetObjActive(heiban4);
                    SetObjActive(huan);
                    PlayAnim("huan", 0.5f);
                    DOShowCharacter();
                    break;
                }
                break;
            case BtnState.App:
                ClickApp();
                break;
            }
        }

        /// <summary>
        /// The base reset runs first. The flags are then cleared so a new drag session can raise
        /// the extra text again and recompute success.
        /// </summary>
        public override void InitCharacter() {
            base.InitCharacter();
            _R1 = false; _R2 = false; _FR1 = false; _FR2 = false;
            // 初始化对象
            SetObjActive(heiban1, false);
            SetObjActive(heiban2, false);
            SetObjActive(heiban3, false);
            SetObjActive(heiban4, false);
            SetObjActive(heiban5, false);
            SetObjActive(heiban, false);
            SetObjActive(ren, false);
            SetObjActive(kuang, false);
            SetObjActive(huan, false);
            // Closing TipPanel and stopping clips here means every state switch drops leftover
            // tips and animations.
            CloseUIView(UIPanelName.TipPanel);
            StopAllAnim();
        }
        protected override void ClickIntroduce() {
            InitCharacter();
            SetObjActive(ren);
            ResetAnim("resetnormal");
            PlayAnim("normal", 0.5f);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept() {
            InitCharacter();
            SetObjActive(ren);
            SetObjActive(heiban);
            ResetAnim("resetstep1");
            PlayAnim("step1", 0.5f);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// Unlike the other states, m_Drag is switched on and ShowDrag is called right away,
        /// alongside heiban and heiban5.
        /// </summary>
        protected override void ClickApp() {
            InitCharacter();
            SetObjActive(heiban);
            SetObjActive(heiban5);
            SetObjActive(m_Drag);
            ShowDrag();
        }

        /// <summary>
        /// The normal clip is reset and started before base.OpenAnim runs.
        /// </summary>
        protected override void OpenAnim() {
            ResetAnim("resetnormal");
            PlayAnim("normal", 0.5f);
            base.OpenAnim();
        }

        /// <summary>
        /// Each row is rebuilt from the matchName of items 0 to 4 and 5 to 9, so the list must hold
        /// at least ten items. For example, matchNames w, =, f, ., s give "w=f.s" and set _R1; the
        /// order with s and f swapped is also accepted. Each row's extra text is switched on only
        /// the first time that row becomes right.
        /// </summary>
        protected override void FinishDrag(string name) {
            string str1 = m_PhysicsDragItems[0].matchName + m_PhysicsDragItems[1].matchName + m_PhysicsDragItems[2].matchName + m_PhysicsDragItems[3].matchName + m_PhysicsDragItems[4].matchName;
            string str2 = m_PhysicsDragItems[5].matchName + m_PhysicsDragItems[6].matchName + m_PhysicsDragItems[7].matchName + m_PhysicsDragItems[8].matchName + m_PhysicsDragItems[9].matchName;
            _R1 = (str1 == "w=f.s" || str1 == "w=s.f");
            _R2 = str2 == "p=w/t";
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
        /// TipSuccessPanel gets 0 only when both rows are right at the end, otherwise 1.
        /// </summary>
        protected override void FinishAllDrag() {
            OpenUIView(UIPanelName.TipSuccessPanel, _R1 && _R2 ? 0 : 1);
        }

        /// <summary>
        /// Hides the objects at start-up without clearing flags, closing panels or stopping clips
        /// as InitCharacter does, and leaves ren as it is.
        /// </summary>
        protected override void OnStart() {
            // 初始化对象
            SetObjActive(heiban1, false);
            SetObjActive(heiban2, false);
            SetObjActive(heiban3, false);
            SetObjActive(heiban4, false);
            SetObjActive(heiban5, false);
            SetObjActive(heiban, false);
            SetObjActive(kuang, false);
            SetObjActive(huan, false);
        }
    }
}
