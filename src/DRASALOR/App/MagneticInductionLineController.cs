/*
 * Drives a scene with a character model and a separate test model, and switches between them as
 * the Introduce, Concept and App states are entered. OnStart looks up the child transforms once.
 * It wraps two of them in TransformRecord objects so their starting pose can be restored later.
 * Each state entry first calls InitCharacter, which stops scale tweens, hides the test-only pieces
 * and restores the recorded poses. It then shows one model and pops it in from zero scale. Left
 * and right button handlers step Concept progress back and forth.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.App
{
    public class MagneticInductionLineController : PhysicsCharacterBase
    {
        /// <summary>
        /// Final uniform scale that the character tweens to when Introduce or Concept is entered,
        /// or when left Concept progress 3 restores it.
        /// </summary>
        [DRASALOR.Core.Foldout("MagneticInductionLine Params", true)]
        public float characterScale = 0.6f;
        /// <summary>
        /// Final uniform scale that the test model tweens to when App is entered.
        /// </summary>
        public float testScale = 1.6f;
        public Transform zhen;
        /// <summary>
        /// Start poses of test/cizhen and its polySurface1 child, recorded in OnStart; ResetPRS
        /// puts them back.
        /// </summary>
        DRASALOR.Core.TransformRecord _Zhen;
        DRASALOR.Core.TransformRecord _CiZhen;
        Transform _Test;
        Transform _CiChangQiang;
        /// <summary>
        /// Zeroes the local rotation of zhen; Unity's object check also skips an unassigned or
        /// destroyed transform.
        /// </summary>
        public void ResetZhen()
        {
            if (zhen)
            {
                zhen.localEulerAngles = Vector3.zero;
            }
        }
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Going back: progress 0 and 1 replay step2 and step3, and progress 2 hides
                    // the object that right progress 3 shows. Progress 3 leaves the App layout for
                    // the Concept step4 layout.
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step2");
                            break;
                        case 1:
                            PlayAnim("step3");
                            break;
                        case 2:
                            SetObjActive(_CiChangQiang, false);
                            break;
                        case 3:
                            _CiZhen?.ResetPRS();
                            _Zhen?.ResetPRS();
                            SetObjActive(_CiZhen?.Trans, false);
                            SetObjActive(_Test, false);
                            SetObjActive(m_Character, true);
                            SetObjActive(_CiChangQiang, true);
                            PlayAnim("step4");
                            // Starting from zero lets the OutBack ease pop the character up to
                            // characterScale over 0.4 seconds, with a brief overshoot.
                            SetScale(m_Character, Vector3.zero);
                            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack);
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
                            PlayAnim("step2");
                            break;
                        case 1:
                            PlayAnim("step3");
                            break;
                        case 2:
                            PlayAnim("step4");
                            break;
                        case 3:
                            // Forward mirror of left progress 2, which hides this same object.
                            SetObjActive(_CiChangQiang, true);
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
            // Stops scale tweens on both models so a pop-in started by the previous state does not
            // keep running into the new one.
            DOKill(m_Character,false);
            DOKill(_Test, false);
            SetObjActive(_CiZhen?.Trans, false);
            SetObjActive(_CiChangQiang, false);
            _CiZhen?.ResetPRS();
            _Zhen?.ResetPRS();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(_Test, false);
            SetObjActive(m_Character, true);
            PlayAnim("step2");
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(_Test, false);
            SetObjActive(m_Character, true);
            PlayAnim("step1");
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(m_Character, false);
            SetObjActive(_Test, true);
            SetScale(_Test, Vector3.zero);
            // The test piece is reset and shown only after the 0.4 second pop-in completes. If
            // DOScale returns null, the null-conditional chain skips OnComplete and the piece
            // stays hidden.
            DOScale(_Test, testScale, 0.4f)?.SetEase(Ease.OutBack)?.OnComplete(() =>
            {
                _CiZhen?.ResetPRS();
                _Zhen?.ResetPRS();
                SetObjActive(_CiZhen?.Trans, true);
            });
        }

        protected override void OpenAnim()
        {
            PlayAnim("step1");
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            // The records point inside the test model. Both the test model and the test piece
            // start hidden until ClickApp shows them.
            _Test = GetAssignChild("test");
            _CiChangQiang = FindChild("character/tiaoxongcitie/ci");
            _CiZhen =new DRASALOR.Core.TransformRecord(FindChild("test/cizhen"));
            _Zhen=new DRASALOR.Core.TransformRecord(FindChild("test/cizhen/polySurface1"));
            SetObjActive(_Test, false);
            SetObjActive(_CiZhen?.Trans, false);
        }
    }
}
