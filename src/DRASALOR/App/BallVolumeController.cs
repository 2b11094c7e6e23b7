/*
 * Runs a lesson on the volume of a sphere with the same layout as the surface-area lesson: an
 * introduction object, concept stages anim2–anim7 stepped by the buttons, and an app where a
 * slider sets the radius. In the app the slider scrubs the "s" clip and prints r and V. At
 * progress 3 the fourth and fifth stages are visible together, and the next step hides both.
 * InitCharacter is the shared reset, and OnStart wires the slider once and hides every stage
 * except anim1. It also adjusts the AR camera's culling mask after the base AR check.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class BallVolumeController:MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;

        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject app;
        public Slider s;
        public Text t;
        public TextMesh txt;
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
                        // Going back to progress 3 restores anim4 and anim5 together, matching
                        // what the right button leaves visible at that progress.
                        case 3:
                            SetObjActive(anim6,false);
                            SetObjActive(anim4,true);
                            SetObjActive(anim5,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        case 4:
                            SetObjActive(anim7,false);
                            SetObjActive(anim6,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        // Full reset before anim7, which also clears the app object and the
                        // operate panel.
                        case 5:
                            InitCharacter();
                            SetObjActive(anim7,true);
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
                        // anim4 stays on, because this step only adds anim5 over it.
                        case 3:
                            
                            SetObjActive(anim5,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        // Both overlaid stages are hidden before anim6 appears.
                        case 4:
                            SetObjActive(anim4,false);
                            SetObjActive(anim5,false);
                            SetObjActive(anim6,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        case 5:
                            SetObjActive(anim6,false);
                            SetObjActive(anim7,true);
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
            // Kills m_Character tweens so an earlier show tween and its OperatePanel callback do
            // not finish.
            m_Character.DOKill();

            SetObjActive(anim1,false);
            SetObjActive(anim2,false);
            SetObjActive(anim3,false);
            SetObjActive(anim4,false);
            SetObjActive(anim5,false);
            SetObjActive(anim6,false);
            SetObjActive(anim7,false);
            SetObjActive(app,false);
            
            CloseUIViews(UIPanelName.OperatePanel);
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

            if (s)
            {
                // The slider is reset first, and the labels are written after it, so any text the
                // value-change listener wrote is replaced.
                s.value = 0;
            }

            if (t)
            {
                t.text = "r = 1";
            }

            if (txt)
            {
                // 4.19 is 4.188667 × 1³ rounded, the text the listener gives for r = 1.
                txt.text = "V = 4/3πr³ ≈ 4.19";
                
            }

           
            SetObjActive(app,true);
            PlayAnim("s", 0f);
            SetAnimNormalizedTime("s", 0f);
            

            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }
        
        
        /// <summary>
        /// Runs the base handling first, then calls RemoveCullingMask(18) on the camera when one is
        /// given; a null camera skips only the mask change.
        /// </summary>
        protected override void OnCheckARCallBack(bool IsAR, Camera camera)
        {
            base.OnCheckARCallBack(IsAR, camera);
            
            if (camera)
            {
                camera.RemoveCullingMask(18);
            }
            
        }

        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            if (s)
            {
                s.onValueChanged.AddListener(f => 
                {
                    PlayAnim("s", 0f);
                    // Same mapping as the surface-area lesson: f = 3 gives 2/7 ≈ 0.286 of the
                    // clip.
                    SetAnimNormalizedTime("s", ((f-1)/7));

                    if (t)
                    {
                        t.text = "r = " + f.ToString("f1");
                    }

                    if (txt)
                    {
                        
                        // For f = 2 the volume is 4.188667 × 8 = 33.509…, printed as "33.51"; "f2"
                        // always gives two decimals.
                        txt.text = "V = 4/3πr³ ≈ "+((4.188667f)*f*f*f).ToString("f2");
                    }
                    
                });
            }
            
            
            // All stages but anim1 start hidden.
            SetObjActive(anim2,false);
            SetObjActive(anim3,false);
            SetObjActive(anim4,false);
            SetObjActive(anim5,false);
            SetObjActive(anim6,false);
            SetObjActive(anim7,false);
            SetObjActive(app,false);

        }


    }
}
