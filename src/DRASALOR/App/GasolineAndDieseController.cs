/*
 * Controls the engine model in three modes. Introduce loops the Zhuan cycle, Concept steps through
 * single clips by a progress index, and App lets four flags choose which qy clip YunXing plays.
 * Every mode entry goes through InitCharacter first. InitCharacter stops coroutines, tweens and
 * animations, clears the flags, hides xijie and closes the three panels. ClickBtnLeft and
 * ClickBtnRight map the same progress index to a Concept step, but they differ in how they toggle
 * xijie.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
using static DRASALOR.Core.AnimationEx;
using static DRASALOR.Core.GameObjectEx;

#pragma warning disable 0618

namespace DRASALOR.App
{
    /// <summary>
    ///     汽油柴油机
    /// </summary>
    public partial class GasolineAndDieseController : PhysicsCharacterBase
    {
        /// <summary>
        /// Hidden in OnStart and InitCharacter, and shown by some Concept steps.
        /// </summary>
        [Foldout("对象", true)] public GameObject xijie;

        /// <summary>
        /// These flags are set through T1 to T4 and read only by YunXing. InitCharacter clears
        /// them.
        /// </summary>
        private bool _T1;
        private bool _T2;
        private bool _T3;
        private bool _T4;

        public void T1(bool isOn)
        {
            _T1 = isOn;
        }

        public void T2(bool isOn)
        {
            _T2 = isOn;
        }

        public void T3(bool isOn)
        {
            _T3 = isOn;
        }

        public void T4(bool isOn)
        {
            _T4 = isOn;
        }

        /// <summary>
        /// Four flag combinations start a clip. Only T1 on gives qyxiqi with tip 0. Only T4 on
        /// gives qyyasuo with tip 1. Only T3 on gives qyzuogong with tip 2. T2 and T4 on together
        /// give qypaiqi with tip 3. Any other combination, such as T1 with T4 or no flag at all,
        /// only opens tip 4 and leaves Btn1 as it was.
        /// </summary>
        public void YunXing()
        {
            if (_T1 && !_T2 && !_T3 && !_T4)
            {
                ResetAnim("qyxiqireset");
                PlayAnim("qyxiqi", 0.2f);
                OpenUIView(UIPanelName.TipPanel, 0);
                // Show() with no argument passes false, so Btn1 is hidden until the clip-end
                // callback registered in OnStart shows it again.
                if (_OperatePanel)
                    _OperatePanel.Show();
            }
            else if (!_T1 && !_T2 && !_T3 && _T4)
            {
                ResetAnim("qyyasuoreset");
                PlayAnim("qyyasuo", 0.2f);

                OpenUIView(UIPanelName.TipPanel, 1);
                if (_OperatePanel)
                    _OperatePanel.Show();
            }
            else if (!_T1 && !_T2 && _T3 && !_T4)
            {
                ResetAnim("qyzuogongreset");
                PlayAnim("qyzuogong", 0.2f);
                
                OpenUIView(UIPanelName.TipPanel, 2);
                if (_OperatePanel)
                    _OperatePanel.Show();
            }
            else if (!_T1 && _T2 && !_T3 && _T4)
            {
                ResetAnim("qypaiqireset");
                PlayAnim("qypaiqi", 0.2f);
                OpenUIView(UIPanelName.TipPanel, 3);
                if (_OperatePanel)
                    _OperatePanel.Show();
            }
            else
            {
                OpenUIView(UIPanelName.TipPanel, 4);
            }
        }
    }

    /// <summary>
    ///     汽油柴油机方法集
    /// </summary>
    public partial class GasolineAndDieseController
    {
        /// <summary>
        /// Handles Introduce and Concept progress 0 to 5; other states and other progress values do
        /// nothing.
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

                            // Stopping coroutines first ends a running Zhuan loop, which would
                            // otherwise replace jeigou with its own clips after _Time.
                            StopAllCoroutines();
                            StopAllAnim();
                            PlayAnim("jeigou");
                            SwitchTagSeq(2);
                            break;
                        case 1:
                            StopAllAnim();
                            StartCoroutine("Zhuan");
                            SwitchTagSeq(0);
                            break;
                        case 2:

                            // Zhuan is stopped before the single xiqi clip plays, so the loop
                            // cannot take over after the wait.
                            StopAllCoroutines();
                            SetObjActive(xijie, false);
                            SwitchTagSeq(3);
                            StopAllAnim();
                            ResetAnim("xiqireset");
                            PlayAnim("xiqi", 0.1f);
                            break;
                        case 3:
                            StopAllAnim();
                            ResetAnim("yasuoreset");
                            PlayAnim("yasuo", 0.1f);
                            break;
                        case 4:
                            SetObjActive(xijie, true);
                            StopAllAnim();
                            ResetAnim("zuogongreset");
                            PlayAnim("zuogong", 0.1f);
                            break;
                        case 5:
                            // InitCharacter closes the tag panel and hides xijie, so the tag panel
                            // is reopened right after it.
                            InitCharacter();
                            OpenUIView(UIPanelName.TagPanel);
                            ResetAnim("paiqireset");
                            PlayAnim("paiqi", 0.1f);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Matches ClickBtnLeft for progress 0 to 2. At steps 3 to 5 it shows xijie at 3 and hides
        /// it at 5, and the App state goes to ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            StopAllCoroutines();
                            StopAllAnim();
                            PlayAnim("jeigou");
                            SwitchTagSeq(2);
                            break;
                        case 1:
                            StopAllAnim();
                            StartCoroutine("Zhuan");
                            SwitchTagSeq(0);
                            break;
                        case 2:
                            StopAllCoroutines();
                            SwitchTagSeq(3);
                            StopAllAnim();
                            ResetAnim("xiqireset");
                            PlayAnim("xiqi", 0.1f);
                            break;
                        case 3:

                            SwitchTagSeq(0);
                            StopAllAnim();
                            ResetAnim("yasuoreset");
                            PlayAnim("yasuo", 0.1f);
                            SetObjActive(xijie, true);
                            break;
                        case 4:
                            StopAllAnim();
                            ResetAnim("zuogongreset");
                            PlayAnim("zuogong", 0.1f);


                            break;
                        case 5:
                            SetObjActive(xijie, false);
                            StopAllAnim();
                            ResetAnim("paiqireset");

                            PlayAnim("paiqi", 0.1f);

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
            // Kills tweens targeting m_Character, so a show tween still running from the previous
            // mode stops.
            m_Character.DOKill();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            SetObjActive(xijie, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TagPanel, UIPanelName.TipPanel);
            StopAllAnim();
        }

        protected override void ClickIntroduce()
        {
            // Starts from a clean state, then starts the Zhuan loop, which runs until
            // InitCharacter or a Concept step stops the coroutines.
            InitCharacter();
            StartCoroutine("Zhuan");
            OpenUIView(UIPanelName.TagPanel);
            SwitchTagSeq(1);

            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("jeigou");
            OpenUIView(UIPanelName.TagPanel);
            SwitchTagSeq(2);


            DOShowCharacter();
        }

        protected override void ClickApp()
        {
            InitCharacter();
            
            ResetAnim("idle");
            // InitCharacter has closed the operate panel, and it is opened again only after the
            // show tween completes.
            DOShowCharacter().OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }
    }
}
