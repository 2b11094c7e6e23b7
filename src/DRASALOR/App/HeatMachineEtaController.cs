/*
 * Heat-machine 4.1 controller with Introduce, Concept and App modes over its neiranji, zhengqiji,
 * tu and huo parts. Each mode entry calls InitCharacter first. InitCharacter stops coroutines,
 * tweens and both animation sets, hides every part and the F1 to F3 objects, clears their flags
 * and resets the tag sequence to -1. Either button reaches Concept steps 0 to 3. Step 2 starts the
 * Zhuan loop on reJiAnim, and the left step 3 starts it too. App mode plays the app clip, which
 * HandleEvent pauses and resumes.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

#pragma warning disable 0618

namespace DRASALOR.App
{
    public partial class HeatMachineEtaController : PhysicsCharacterBase
    {
        [Foldout("对象", true)] public GameObject neiranji;
        public GameObject zhengqiji;
        public GameObject tu;
        public GameObject huo;
        /// <summary>
        /// HandleEvent shows these for messages "1" to "3", at most one at a time.
        /// </summary>
        public GameObject F1;
        public GameObject F2;
        public GameObject F3;

        public Animation reJiAnim;
    }

    /// <summary>
    ///     热机 4.1 内部功能
    /// </summary>
    public partial class HeatMachineEtaController
    {
        /// <summary>
        /// States other than Introduce and Concept, and progress outside 0 to 3, do nothing.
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
                            StopAllAnim();
                            PlayAnim("zheng", 0.35f);
                            break;
                        case 1:
                            // Stopping coroutines and reJiAnim ends the step 2 Zhuan loop before
                            // the zhengqiji view returns.
                            StopAllCoroutines();
                            SetObjActive(neiranji, false);
                            SetObjActive(zhengqiji, true);
                            StopAllAnim();
                            StopAllAnim(reJiAnim);
                            PlayAnim("zheng2", 0.35f);
                            // Left steps move the tag with SwitchTagBack, while right steps use
                            // SwitchTagSeq.
                            SwitchTagBack(-1);
                            DOShowCharacter(0.333f, 0.5f, true);
                            break;
                        case 2:
                            StopAllCoroutines();
                            SetObjActive(tu, false);
                            SetObjActive(zhengqiji, false);
                            SetObjActive(neiranji, true);
                            StopAllAnim();
                            StopAllAnim(reJiAnim);
                            ResetAnim("zheng4");
                            SwitchTagBack(5);
                            // The StopAllCoroutines call above keeps this from becoming a second
                            // Zhuan loop.
                            StartCoroutine(nameof(Zhuan));
                            DOShowCharacter(0.333f, 0.5f, true);
                            break;
                        case 3:
                            // InitCharacter resets everything, including the tag sequence to -1,
                            // before all three parts are shown together.
                            InitCharacter();
                            
                            SetObjActive(neiranji, true);
                            SetObjActive(tu, true);
                            SetObjActive(zhengqiji, true);
                            // zheng3 and tu start together; tu runs on layer 1, as set in OnStart.
                            PlayAnim("zheng3", 0.35f);
                            PlayAnim("tu", 0.35f);
                            StartCoroutine(nameof(Zhuan));
                            DOShowCharacter(0.333f, 0.5f, true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Handles Concept progress 0 to 3 and the App state.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // Hides the huo left visible by Introduce and shows zhengqiji for step
                            // 0.
                            SetObjActive(huo, false);
                            SetObjActive(zhengqiji, true);
                            StopAllAnim();
                            PlayAnim("zheng", 0.35f);
                            DOShowCharacter(0.333f, 0.5f, true);
                            break;
                        case 1:
                            StopAllAnim();
                            PlayAnim("zheng2", 0.35f);

                            break;
                        case 2:
                            StopAllCoroutines();
                            SetObjActive(zhengqiji, false);
                            SetObjActive(neiranji, true);
                            StopAllAnim();
                            StopAllAnim(reJiAnim);
                            ResetAnim("zheng4");
                            SwitchTagSeq(5);
                            StartCoroutine(nameof(Zhuan));
                            DOShowCharacter(0.333f, 0.5f, true);
                            break;
                        case 3:
                            StopAllCoroutines();
                            SetObjActive(tu, true);
                            SetObjActive(zhengqiji, true);
                            StopAllAnim();
                            StopAllAnim(reJiAnim);
                            PlayAnim("zheng3", 0.35f);
                            PlayAnim("tu", 0.35f);
                            // The right-hand step 3 resets the tag sequence to -1 and, unlike the
                            // left step 3, does not start Zhuan.
                            SwitchTagSeq(-1);
                            DOShowCharacter(0.333f, 0.5f, true);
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
            StopAllCoroutines();
            m_Character.DOKill();
            SetObjActive(neiranji, false);
            SetObjActive(zhengqiji, false);
            SetObjActive(tu, false);
            SetObjActive(huo, false);
            SetObjActive(F1, false);
            SetObjActive(F2, false);
            SetObjActive(F3, false);
            _F1 = false;
            _F2 = false;
            _F3 = false;
            SwitchTagSeq(-1);
            StopAllAnim();
            StopAllAnim(reJiAnim);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(huo, true);

            PlayAnim("huo", 0.35f);
            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            
            SetObjActive(zhengqiji, true);
            PlayAnim("zheng", 0.35f);
            DOShowCharacter();
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(zhengqiji, true);

            // This is the same play call HandleEvent uses to resume app. InitCharacter has already
            // cleared the F flags, so the first message of "1", "2" or "3" opens its object.
            PlayAnim("app", 0.25f);
            DOShowCharacter();
        }
    }
}
