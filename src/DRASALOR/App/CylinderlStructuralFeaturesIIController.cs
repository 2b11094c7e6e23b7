/*
 * Runs a lesson on cylinder structure in three modes: an introduction, concept stages anim2–anim5
 * stepped by the buttons, and an app where a plus/minus toggle picks one of six clips and a
 * confirm plays it. _Index (0–5) is the state shared by Add, Sub, QueDing and R, and the clip name
 * is always "a" + (_Index + 1). Confirming hides the operate panel, plays the clip and starts R,
 * which later opens an animation panel and then resets the clip and restores the operate panel.
 * InitCharacter stops all coroutines, so leaving the app cancels a pending R.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class CylinderlStructuralFeaturesIIController:MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;

        public GameObject  anim2;
        public GameObject  anim3;
        public GameObject  anim4;
        public GameObject  anim5;
        public GameObject app;
        
        [Foldout("App", true)]
        
        public MIToggle toggle;
        /// <summary>
        /// Selected clip, kept in 0..5 by Add and Sub and reset to 0 by ClickApp.
        /// </summary>
        private int _Index;

        /// <summary>
        /// Decrements _Index and clamps it at 0. The plus button is re-enabled when leaving 5,
        /// before the decrement, and reaching 0 disables the minus button. For example, _Index 1
        /// becomes 0, minus is disabled and clip "a1" is reset.
        /// </summary>
        public void Sub()
        {
            if (_Index == 5)
            {
                toggle.EnableAddBtn();
            }
            
            _Index -= 1;
            if (_Index <= 0)
            {
                _Index = 0;
                toggle.DisableSubBtn();
            }
            
            StopAllAnim();
            ResetAnim("a"+(_Index+ 1));
            
        }

        /// <summary>
        /// Mirror of Sub: the minus button is re-enabled when leaving 0, and reaching 5 disables
        /// plus. For example, _Index 4 becomes 5 and clip "a6" is reset.
        /// </summary>
        public void Add()
        {
            if (_Index == 0)
            {
                toggle.EnableSubBtn();
            }
            
            _Index += 1;
            if (_Index >= 5)
            {
                _Index = 5;
                toggle.DisableAddBtn();
            }
            
            StopAllAnim();
            ResetAnim("a"+(_Index+ 1));
            

        }
        
        /// <summary>
        /// Plays the selected clip with 1f and closes the operate panel, so the panel is hidden
        /// while the clip plays; R reopens it later.
        /// </summary>
        public void QueDing()
        {
            StopAllAnim();
            PlayAnim("a"+(_Index+ 1), 1f);
            CloseUIView(UIPanelName.OperatePanel);
            StartCoroutine(nameof(R));
            
        }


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
                            SetObjActive(anim3,false);
                            SetObjActive(anim2,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        case 1:
                            SetObjActive(anim4,false);
                            SetObjActive(anim3,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        case 2:
                            SetObjActive(anim5,false);
                            SetObjActive(anim4,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        case 3:
                            InitAllCharacter();
                            SetObjActive(anim5,true);
                            DOShowCharacter(1f,0.5f);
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
                            SetObjActive(anim1,false);
                            SetObjActive(anim2,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        case 1:
                            SetObjActive(anim2,false);
                            SetObjActive(anim3,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        case 2:
                            SetObjActive(anim3,false);
                            SetObjActive(anim4,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        case 3:
                            SetObjActive(anim4,false);
                            SetObjActive(anim5,true);
                            DOShowCharacter(1f,0.5f);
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
            // Stopping coroutines here cancels a running R, so it cannot reopen panels after the
            // mode changes.
            StopAllCoroutines();
            m_Character.DOKill();

            SetObjActive(anim1,false);
            SetObjActive(anim2,false);
            SetObjActive(anim3,false);
            SetObjActive(anim4,false);
            SetObjActive(anim5,false);
            SetObjActive(app,false);
            
            // Both the tip and the operate panel are closed on every reset.
            CloseUIViews(UIPanelName.TipPanel,UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            
            InitCharacter();
            SetObjActive(anim1,true);
            DOShowCharacter(1f,0.5f,false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2,true);
            DOShowCharacter(1f,0.5f,false);
        }

        protected override void ClickApp()
        {
            
            
            InitCharacter();
            // Each time the app opens, the selection returns to clip a1, with minus disabled and
            // plus enabled.
            _Index = 0;
            
            toggle.Init(false);
            toggle.DisableSubBtn();
            toggle.EnableAddBtn();
            
            
            SetObjActive(app,true);
            StopAllAnim();
            ResetAnim("a1");


            // The operate panel opens only after the show tween completes; a null tween skips it.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }


        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            // The toggle is wired once, and its buttons start in the state for _Index 0.
            if (toggle)
            {
                toggle.DisableSubBtn();
                toggle.EnableAddBtn();
                toggle.onConfirmHandler.AddListener(QueDing);
                toggle.onAddHandler.AddListener(Add);
                toggle.onSubHandler.AddListener(Sub);
            }
            
            SetObjActive(anim2,false);
            SetObjActive(anim3,false);
            SetObjActive(anim4,false);
            SetObjActive(anim5,false);
            SetObjActive(app,false);

        }

        /// <summary>
        /// Timed sequence after a confirm. After 3 s it opens AnimationPanel with 1 for _Index 2, 2
        /// for _Index 5 and 0 for any other value (e.g. _Index 3 gives 0). After 7 more seconds it
        /// stops the clip, rewinds the selected one and shows the operate panel again.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(3f);
            OpenUIView(UIPanelName.AnimationPanel, _Index == 2 ? 1 : _Index == 5 ? 2 : 0);
            
            yield return new WaitForSeconds(7f);
            StopAllAnim();
            ResetAnim("a"+(_Index+ 1));
            OpenUIView(UIPanelName.OperatePanel);
        }
        
    }
}
