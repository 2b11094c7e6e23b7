/*
 * Runs a lesson on the surface area of a sphere in three modes: an introduction object, concept
 * stages anim2–anim6 stepped by the left and right buttons, and an app where a slider sets the
 * radius. The second and third concept stages each have a coroutine that, every two seconds, turns
 * ten child transforms to random multiples of 18° about Y. These loops run until
 * StopAllCoroutines, which the stage handlers and InitCharacter call before switching. In the app,
 * the slider scrubs the "s" clip and updates the radius and area labels. OnStart wires the slider
 * once and hides every stage except anim1.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class BallSuperficialAreaController:MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;

        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;
        /// <summary>
        /// Radius slider; the listener treats its value as r, and its clip mapping runs from time 0
        /// at 1 to the end of the clip at 8.
        /// </summary>
        public Slider s;
        public Text t;
        /// <summary>
        /// Area label, rewritten on each slider change.
        /// </summary>
        public TextMesh txt;
        
        [Foldout("anim2", true)]
        public Transform  a0_2;
        public Transform  a1_2;
        public Transform  a2_2;
        public Transform  a3_2;
        public Transform  a4_2;
        public Transform  a5_2;
        public Transform  a6_2;
        public Transform  a7_2;
        public Transform  a8_2;
        public Transform  a9_2;
        
        [Foldout("anim3", true)]
        public Transform  a0_3;
        public Transform  a1_3;
        public Transform  a2_3;
        public Transform  a3_3;
        public Transform  a4_3;
        public Transform  a5_3;
        public Transform  a6_3;
        public Transform  a7_3;
        public Transform  a8_3;
        public Transform  a9_3;


        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: ClickIntroduce(); break;
                case BtnState.Concept: switch (progress)
                {
                    // Coroutines are stopped before the loop is restarted, so only one spinner
                    // runs at a time; starting by name requires Anim2 to remain an IEnumerator
                    // method of this class.
                    case 0:
                        StopAllCoroutines();
                        SetObjActive(anim3,false);
                        SetObjActive(anim2,true);
                        DOShowCharacter(1f,0.5f);
                        StartCoroutine(nameof(Anim2));
                        break;
                    case 1:
                        StopAllCoroutines();
                        SetObjActive(anim4,false);
                        SetObjActive(anim3,true);
                        DOShowCharacter(1f,0.5f);
                        StartCoroutine(nameof(Anim3));
                        break;
                    // Cases 2 to 4 start no coroutine, because the stages they show have no
                    // spinner loop.
                    case 2:
                        SetObjActive(anim5,false);
                        SetObjActive(anim4,true);
                        DOShowCharacter(1f,0.5f);
                        break;
                    case 3:
                        SetObjActive(anim6,false);
                        SetObjActive(anim5,true);
                        DOShowCharacter(1f,0.5f);
                        break;
                    // Full reset before anim6, which also clears the app object and the operate
                    // panel.
                    case 4:
                        InitCharacter();
                        SetObjActive(anim6,true);
                        DOShowCharacter(1f,0.5f);
                        break;
                    
                    
                } break;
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
                            StopAllCoroutines();
                            SetObjActive(anim1,false);
                            SetObjActive(anim2,true);
                            DOShowCharacter(1f,0.5f);
                            StartCoroutine(nameof(Anim2));
                            break;
                        case 1:
                            StopAllCoroutines();
                            SetObjActive(anim2,false);
                            SetObjActive(anim3,true);
                            DOShowCharacter(1f,0.5f);
                            StartCoroutine(nameof(Anim3));
                            break;
                        // Stops Anim3, which belongs to the stage being hidden.
                        case 2:
                            StopAllCoroutines();
                            SetObjActive(anim3,false);
                            SetObjActive(anim4,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        case 3:
                            SetObjActive(anim4,false);
                            SetObjActive(anim5,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                        case 4:
                            SetObjActive(anim5,false);
                            SetObjActive(anim6,true);
                            DOShowCharacter(1f,0.5f);
                            break;
                    } break;
                case BtnState.App: ClickApp(); break;
            }
        }
        
        
        
        public override void InitCharacter()
        {
            // Stops the spinner coroutines first so they do not keep rotating hidden objects, then
            // kills m_Character tweens so a pending show-tween callback from ClickApp is dropped.
            StopAllCoroutines();
            m_Character.DOKill();

            SetObjActive(anim1,false);
            SetObjActive(anim2,false);
            SetObjActive(anim3,false);
            SetObjActive(anim4,false);
            SetObjActive(anim5,false);
            SetObjActive(anim6,false);
            SetObjActive(app,false);
            
            // Only OperatePanel is closed here.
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
            // Concept mode opens on anim2, so its spinner starts together with the stage.
            StartCoroutine(nameof(Anim2));
        }

        protected override void ClickApp()
        {
            InitCharacter();

            if (s)
            {
                // Setting the value can fire the onValueChanged listener; the two labels are
                // written after it, so these initial texts are what remain.
                s.value = 0;
            }

            if (t)
            {
                t.text = "r = 1";
            }

            if (txt)
            {
                // Fixed text for r = 1: 12.566 × 1 × 1 rounds to 12.57, the same value the
                // listener would print.
                txt.text = "S = 4πr² ≈ 12.57";
            }
            
            
            SetObjActive(app,true);
            // The clip is rewound to its start so the sphere matches the r = 1 labels.
            PlayAnim("s", 0f);
            SetAnimNormalizedTime("s", 0f);
            


            // The operate panel opens only after the show tween completes; a null tween skips it.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }
        
        
        
        
        
        /// <summary>
        /// Twenty Y angles from 0 to 342 in steps of 18; each tick picks one at random for each
        /// transform. 360 is left out because it equals 0.
        /// </summary>
        private readonly float[] _FArr =
        {
            0f, 18f, 36f, 54f, 72f, 90f, 108f, 126f, 144f, 162f,
            180f, 198f, 216f, 234f, 252f, 270f, 288f, 306f, 324f, 342f
        };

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
                    // Clip time is (f − 1) / 7: f = 1 gives 0, f = 4.5 gives 0.5 and f = 8 gives
                    // 1.
                    SetAnimNormalizedTime("s", ((f-1)/7));

                    if (t)
                    {
                        t.text = "r = " + f.ToString("f1");
                    }

                    if (txt)
                    {
                        // 12.566 is the 4π of the label; for f = 2 this gives 12.566 × 4 = 50.264,
                        // shown as "50.26".
                        txt.text = "S = 4πr² ≈ "+((12.566f)*f*f).ToString("f2");
                    }
                    
                });
            }
            
            
            // All stages but anim1 start hidden.
            SetObjActive(anim2,false);
            SetObjActive(anim3,false);
            SetObjActive(anim4,false);
            SetObjActive(anim5,false);
            SetObjActive(anim6,false);
            SetObjActive(app,false);

        }

        /// <summary>
        /// Endless loop that sets all ten rotations at once and then waits two seconds; it has no
        /// exit and ends only when the coroutine is stopped.
        /// </summary>
        private IEnumerator Anim2()
        {
            while (true)
            {
                a0_2.SetLocalEulerAnglesY(_FArr.GetRandom());
                a1_2.SetLocalEulerAnglesY(_FArr.GetRandom());
                a2_2.SetLocalEulerAnglesY(_FArr.GetRandom());
                a3_2.SetLocalEulerAnglesY(_FArr.GetRandom());
                
                a4_2.SetLocalEulerAnglesY(_FArr.GetRandom());
                a5_2.SetLocalEulerAnglesY(_FArr.GetRandom());
                a6_2.SetLocalEulerAnglesY(_FArr.GetRandom());
                a7_2.SetLocalEulerAnglesY(_FArr.GetRandom());
                
                a8_2.SetLocalEulerAnglesY(_FArr.GetRandom());
                a9_2.SetLocalEulerAnglesY(_FArr.GetRandom());
                yield return new WaitForSeconds(2f);
            }
            
        }
        
        /// <summary>
        /// Same loop as Anim2, applied to the anim3 set of transforms.
        /// </summary>
        private IEnumerator Anim3()
        {
            while (true)
            {
                a0_3.SetLocalEulerAnglesY(_FArr.GetRandom());
                a1_3.SetLocalEulerAnglesY(_FArr.GetRandom());
                a2_3.SetLocalEulerAnglesY(_FArr.GetRandom());
                a3_3.SetLocalEulerAnglesY(_FArr.GetRandom());
                
                a4_3.SetLocalEulerAnglesY(_FArr.GetRandom());
                a6_3.SetLocalEulerAnglesY(_FArr.GetRandom());
                a5_3.SetLocalEulerAnglesY(_FArr.GetRandom());
                a7_3.SetLocalEulerAnglesY(_FArr.GetRandom());
                
                a8_3.SetLocalEulerAnglesY(_FArr.GetRandom());
                a9_3.SetLocalEulerAnglesY(_FArr.GetRandom());
                
                
                yield return new WaitForSeconds(2f);
            }
        }
    }
}
