/*
 * Heat-machine controller that switches among its che, jiujing, zhengqiji and neiranji parts
 * across Introduce, Concept and App modes. Each mode entry calls InitCharacter first.
 * InitCharacter stops coroutines and tweens, stops animations on both the character and reJiAnim,
 * and hides every part and the UI object. Either button selects Concept steps by progress 0 to 3,
 * and steps 2 and 3 start the Zhuan loop on reJiAnim. App mode shows UI after the show tween, and
 * OnApp runs the app1 then app2 sequence.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using static DRASALOR.Core.AnimationEx;

#pragma warning disable 0618

namespace DRASALOR.App
{
    /// <summary>
    ///     热机
    /// </summary>
    public partial class HeatMachineController : PhysicsCharacterBase
    {
        [Foldout("对象", true)] public GameObject che;
        public GameObject jiujing;
        public GameObject zhengqiji;
        public GameObject neiranji;
        public GameObject tu;
        public GameObject UI;

        /// <summary>
        /// Separate Animation driven by Zhuan; if it is left unassigned, Zhuan does nothing.
        /// </summary>
        public Animation reJiAnim;


        /// <summary>
        ///     APP演示
        /// </summary>
        public void OnApp()
        {
            // Plays app1 with the same 0.2 factor the App coroutine divides by, so app2 and tip 1
            // follow once app1 has run through.
            PlayAnim("app1", 0.2f);
            OpenUIView(UIPanelName.TipPanel,0);
            StartCoroutine(nameof(App));
            // UI stays hidden while the demo runs; in this class, only ClickApp's tween completion
            // shows it again.
            SetObjActive(UI,false);
            
        }
    }

    /// <summary>
    ///     热机方法集
    /// </summary>
    public partial class HeatMachineController
    {
        /// <summary>
        /// Handles Introduce and Concept progress 0 to 3; any other progress does nothing.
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
                            SetObjActive(tu, false);
                            SetObjActive(zhengqiji, false);
                            SetObjActive(jiujing, true);
                            PlayAnim("jiujing", 0.2f);
                            DOShowCharacter(0.333f, 0.5f, true);
                            break;
                        case 1:
                            // Stops a Zhuan loop that step 2 may have started before the zhengqiji
                            // view is shown.
                            StopAllCoroutines();
                            SetObjActive(neiranji, false);
                            SetObjActive(zhengqiji, true);
                            SetObjActive(tu, true);
                            PlayAnim("zheng", 0.5f);
                            DOShowCharacter(0.333f, 0.5f, true);
                            break;
                        case 2:
                            // Stopping coroutines first keeps a second Zhuan loop from running
                            // alongside an earlier one. Both animation sets are stopped before
                            // nei1 is reset.
                            StopAllCoroutines();
                            StopAllAnim();
                            StopAllAnim(reJiAnim);
                            ResetAnim("nei1");
                            StartCoroutine(nameof(Zhuan));
                            DOShowCharacter(0.333f, 0.5f, true);
                            break;
                        case 3:
                            
                            // InitCharacter hides every part and stops everything, so neiranji is
                            // shown again and Zhuan is restarted afterwards.
                            InitCharacter();
                            SetObjActive(neiranji, true);
                            ResetAnim("nei2");
                            StartCoroutine(nameof(Zhuan));

                            DOShowCharacter(0.333f, 0.5f, true);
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
                            // Each right step hides what the previous step showed: che at 0,
                            // jiujing at 1, and tu and zhengqiji at 2.
                            SetObjActive(che, false);
                            SetObjActive(jiujing, true);
                            PlayAnim("jiujing", 0.2f);
                            DOShowCharacter(0.333f, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(jiujing, false);
                            SetObjActive(zhengqiji, true);
                            SetObjActive(tu, true);
                            PlayAnim("zheng", 0.5f);
                            DOShowCharacter(0.333f, 0.5f, true);
                            break;
                        case 2:
                            StopAllCoroutines();
                            SetObjActive(tu, false);
                            SetObjActive(zhengqiji, false);
                            SetObjActive(neiranji, true);
                            StopAllAnim();
                            StopAllAnim(reJiAnim);
                            ResetAnim("nei1");
                            StartCoroutine(nameof(Zhuan));
                            DOShowCharacter(0.333f, 0.5f, true);
                            break;
                        case 3:
                            StopAllCoroutines();
                            StopAllAnim();
                            StopAllAnim(reJiAnim);
                            ResetAnim("nei2");
                            StartCoroutine(nameof(Zhuan));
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
            SetObjActive(che, false);
            SetObjActive(jiujing, false);
            SetObjActive(zhengqiji, false);
            SetObjActive(neiranji, false);
            SetObjActive(tu, false);
            SetObjActive(UI, false);
            // Only the tip panel is closed here.
            CloseUIView(UIPanelName.TipPanel);
            StopAllAnim();
            StopAllAnim(reJiAnim);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(che, true);
            PlayAnim("che");
            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(jiujing, true);

            PlayAnim("jiujing", 0.2f);
            DOShowCharacter();
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(jiujing, true);
            ResetAnim("idle");
            // UI becomes visible only once the show tween completes.
            DOShowCharacter().OnComplete(() => { SetObjActive(UI, true); });
        }
    }
}
