/*
 * Runs a prism-features lesson: an introduction, a concept sequence stepping through anim1..anim8
 * with the tag panel kept in step through SwitchTagBack/SwitchTagSeq, and an app stage that plays
 * clips picked by a two-axis index. Up/Down and Left/Right move _Index1 and _Index2 and build the
 * clip name "_Index1_Index2", which ResetAnim then plays. ClickApp resets both indices to the clip
 * "0_4" before any of these moves.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class PrismStructuralFeaturesIController1 : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject anim8;
        public GameObject app;

        [Foldout("App", true)]
        public MIIToggle toggle;

        /// <summary>
        /// _Index1 ranges 0..3 and _Index2 ranges 0..8; each wraps around at both ends.
        /// </summary>
        int _Index1;
        int _Index2 = 4;
        /// <summary>
        /// Up moves _Index1 forward, wrapping 3 → 0. From the start state, Up asks ResetAnim for
        /// "1_4".
        /// </summary>
        public void Up()
        {
            _Index1++;
            if (_Index1 > 3)
            {
                _Index1 = 0;
            }
            ResetAnim(_Index1 + "_" + _Index2);
        }

        /// <summary>
        /// Down moves _Index1 back, wrapping 0 → 3. From the start state, it gives "3_4".
        /// </summary>
        public void Down()
        {
            _Index1--;
            if (_Index1 < 0)
            {
                _Index1 = 3;
            }
            ResetAnim(_Index1 + "_" + _Index2);
        }

        /// <summary>
        /// Left moves _Index2 back, wrapping 0 → 8. For example, "2_0" becomes "2_8".
        /// </summary>
        public void Left()
        {
            _Index2--;
            if (_Index2 < 0)
            {
                _Index2 = 8;
            }
            ResetAnim(_Index1 + "_" + _Index2);
        }

        /// <summary>
        /// Right moves _Index2 forward, wrapping 8 → 0, so "1_8" becomes "1_0".
        /// </summary>
        public void Right()
        {
            _Index2++;
            if (_Index2 > 8)
            {
                _Index2 = 0;
            }
            ResetAnim(_Index1 + "_" + _Index2);
        }
        /// <summary>
        /// Going back with progress k hides anim(k+3) and shows anim(k+2), matching the forward
        /// mapping in ClickBtnRight.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Runs before any step branch, so the tag panel steps back for every backward
                    // Concept click.
                    SwitchTagBack();
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim3, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1, 0.5f, true);
                      
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                     
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                     
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                        
                            break;
                        case 4:
                            SetObjActive(anim7, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 5:
                            SetObjActive(anim8, false);
                            SetObjActive(anim7, true);
                            DOShowCharacter(1, 0.5f, true);

                            break;
                        case 6:
                            // The final step has no later animation to hide, so the whole
                            // character is reset before anim8 is shown.
                            InitCharacter();
                            SetObjActive(anim8, true);
                            DOShowCharacter(1, 0.5f, true);

                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Going forward with progress k hides anim(k+1) and shows anim(k+2); SwitchTagSeq runs
        /// first so the tags advance in step.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq();
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1, 0.5f, true);
                    
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                      
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                   
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                      
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(1, 0.5f, true);

                            break;
                        case 5:
                            SetObjActive(anim6, false);
                            SetObjActive(anim7, true);
                            DOShowCharacter(1, 0.5f, true);

                            break;
                        case 6:
                            SetObjActive(anim7, false);
                            SetObjActive(anim8, true);
                            DOShowCharacter(1, 0.5f, true);

                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Resets without stopping coroutines and closes only the operate panel. The trailing
        /// SwitchTagSeq call runs on every reset.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel);
            SwitchTagSeq();
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// Sets the indices to 0 and 4 before the first move, so the first Up/Down/Left/Right
        /// builds its name from "0_4".
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _Index1 = 0;
            _Index2 = 4;
            toggle.Init();
            SetObjActive(app, true);
            // This literal must match the indices set just above; otherwise the first move would
            // jump away from the clip shown.
            ResetAnim("0_4");
            DOShowCharacter(1, 0.5f)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Opens the tag panel once the opening animation finishes.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Caches the app root's Animation component and hides every animation object except anim1,
        /// plus the app root.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(app, false);
        }
    }
}
