/*
 * Drives a narrated lesson scene: Introduce shows lei, Concept walks through jie, wen, hui1 and
 * hui2, and App shows a slider-driven animation. In Concept steps 2 and 3, the hui1 and hui2 clips
 * start when the narration named Concept2 or Concept3 ends, through a listener that OnStart adds
 * to the audio manager. In App, dragging the slider only resets the app Animation onto s1, s2 or
 * s3. Releasing the slider hides bg, opens the tip panel with index 0, 1 or 2 and plays that clip.
 * The end of any of the three clips shows bg again through Show.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    //空气中声音的传播速度
    public class SoundVelocityController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject lei;

        /// <summary>
        /// jie, wen, hui1 and hui2 are Concept steps 0 to 3, shown in that order by the step
        /// handlers.
        /// </summary>
        public GameObject jie;
        public GameObject wen;
        public GameObject hui1;
        public GameObject hui2;
        public GameObject app;

        /// <summary>
        /// bg is hidden whenever a slider clip starts and shown again by Show when s1, s2 or s3
        /// ends.
        /// </summary>
        [Foldout("UI", true)]
        public Transform bg;

        /// <summary>
        /// The slider's value picks the app clip: 0 gives s1, 1 gives s2 and any other value gives
        /// s3.
        /// </summary>
        public Slider s;

        private Animation _Hui1Anim;
        private Animation _Hui2Anim;

        /// <summary>
        /// Kept in a field so that Destroy can remove the same delegate OnStart added.
        /// </summary>
        private UnityAction<string> _OnUIAudioPlayEnd;

        #region 按钮点击事件

        /// <summary>
        /// Left button: in Concept, progress picks the step to show and the step after it is
        /// hidden. Each step sets the effect volume back to 0.35 before stopping the effect sound.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                {
                    ClickIntroduce();
                }
                    break;
                case BtnState.Concept:
                {
                    switch (progress)
                    {
                        case 0:
                        {
                            SetCharacterEffectVolume(0.35f);

                            StopCharacterEffectMusic();


                            SetObjActive(wen, false);

                            SetObjActive(jie, true);

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 1:
                        {
                            SetCharacterEffectVolume(0.35f);

                            StopCharacterEffectMusic();


                            SetObjActive(hui1, false);

                            SetObjActive(wen, true);

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 2:
                        {
                            SetCharacterEffectVolume(0.35f);

                            StopCharacterEffectMusic();


                            SetObjActive(hui2, false);

                            SetObjActive(hui1, true);

                            // hui1 is rewound here but not played; the Concept2 narration-end
                            // listener plays it.
                            StopAllAnim(_Hui1Anim);

                            ResetAnim(_Hui1Anim, "hui1");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 3:
                        {
                            // Step 3 goes through InitCharacter, which also resets the slider,
                            // closes the tip panel and hides bg, before hui2 is shown and rewound.
                            InitCharacter();


                            SetObjActive(hui2, true);


                            StopAllAnim(_Hui2Anim);

                            ResetAnim(_Hui2Anim, "hui2");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                    }
                }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Right button: in Concept, progress picks the step to show and the step before it is
        /// hidden, with step 0 hiding lei. App opens the slider part.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                {
                    switch (progress)
                    {
                        case 0:
                        {
                            SetCharacterEffectVolume(0.35f);

                            StopCharacterEffectMusic();


                            SetObjActive(lei, false);

                            SetObjActive(jie, true);

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 1:
                        {
                            SetCharacterEffectVolume(0.35f);

                            StopCharacterEffectMusic();


                            SetObjActive(jie, false);

                            SetObjActive(wen, true);

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 2:
                        {
                            SetCharacterEffectVolume(0.35f);

                            StopCharacterEffectMusic();


                            SetObjActive(wen, false);

                            SetObjActive(hui1, true);

                            StopAllAnim(_Hui1Anim);

                            ResetAnim(_Hui1Anim, "hui1");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 3:
                        {
                            SetCharacterEffectVolume(0.35f);

                            StopCharacterEffectMusic();


                            SetObjActive(hui1, false);
                            SetObjActive(hui2, true);

                            StopAllAnim(_Hui2Anim);

                            ResetAnim(_Hui2Anim, "hui2");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                    }
                }
                    break;
                case BtnState.App:
                {
                    ClickApp();
                }
                    break;
                default:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Returns the scene to its empty state: it resets volume, stops the effect sound, calls
        /// DOKill on m_Character and hides every object including bg. ClickIntroduce, ClickConcept
        /// and ClickApp each call it first.
        /// </summary>
        public override void InitCharacter()
        {
            SetCharacterEffectVolume(0.35f);

            StopCharacterEffectMusic();

            DOKill(m_Character, false);


            // Zero is the slider position that selects s1, which matches the tip index 0 and clip
            // s1 that ClickApp opens with.
            if (s)
            {
                s.value = 0;
            }


            //防止本应用退出后，再切换应用，本应用被切走的时候正在播动画，非死活回调会导致此时的应用弹出提示面板
            CloseUIView(UIPanelName.TipPanel);


            SetObjActive(bg, false);


            SetObjActive(lei, false);

            SetObjActive(jie, false);

            SetObjActive(wen, false);

            SetObjActive(hui1, false);

            SetObjActive(hui2, false);

            SetObjActive(app, false);
        }

        #region 点击所有按钮，都只播放一组动画

        protected override void ClickIntroduce()
        {
            InitCharacter();


            SetObjActive(lei, true);


            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();


            SetObjActive(jie, true);


            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();


            SetObjActive(app, true);


            // The app opens at slider value 0, so s1 is reset here and then played, with tip 0,
            // once DOShowCharacter's tween completes. Because of the ?., no tip or clip starts
            // when DOShowCharacter returns null.
            StopAllAnim();

            ResetAnim("s1");


            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.TipPanel, 0);

                PlayAnim("s1");
            });
        }

        #endregion

        protected override void OnStart()
        {
            SetCharacterEffectVolume(0.35f);


            if (hui1)
            {
                _Hui1Anim = hui1.GetComponent<Animation>();
            }

            if (hui2)
            {
                _Hui2Anim = hui2.GetComponent<Animation>();
            }

            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }


            // All three slider clips share Show, so whichever one ends brings bg back.
            m_Animation.AddClipEndCallback("s1", Show).AddClipEndCallback("s2", Show).AddClipEndCallback("s3", Show);


            if (s)
            {
                // While the slider is dragged, each value change stops the current clip and resets
                // onto the clip for the new value without playing it. For example, 0.5 passes
                // neither Approximately check and resets s3; Approximately lets values very close
                // to 0 or 1 count as the ends.
                s.AddListener(f =>
                {
                    StopAllAnim();

                    if (Mathf.Approximately(f, 0))
                    {
                        ResetAnim("s1");
                        return;
                    }

                    if (Mathf.Approximately(f, 1))
                    {
                        ResetAnim("s2");
                        return;
                    }

                    ResetAnim("s3");
                });
            }

            // Releasing the pointer on the slider starts playback. bg is hidden, and the tip index
            // and clip follow the same rules as the drag listener. For example, a value of 1 opens
            // tip 1 and plays s2 with 0.35 passed as the extra argument.
            UIEventTrigger.Get(s.transform).onPointerUp += e =>
            {
                SetObjActive(bg, false);


                StopAllAnim();

                if (Mathf.Approximately(s.value, 0))
                {
                    OpenUIView(UIPanelName.TipPanel, 0);

                    PlayAnim("s1");

                    return;
                }

                if (Mathf.Approximately(s.value, 1))
                {
                    OpenUIView(UIPanelName.TipPanel, 1);

                    PlayAnim("s2", 0.35f);

                    return;
                }


                OpenUIView(UIPanelName.TipPanel, 2);

                PlayAnim("s3");
            };

            // Inside this lambda, s is the audio name string, not the slider field. Only the end
            // of the Concept2 and Concept3 narration starts an animation, so hui1 and hui2 play
            // after their narration rather than during it.
            _OnUIAudioPlayEnd = s =>
            {
                if (s == $"{BtnState.Concept}{2}")
                {
                    PlayAnim(_Hui1Anim, "hui1");

                    return;
                }

                if (s == $"{BtnState.Concept}{3}")
                {
                    PlayAnim(_Hui2Anim, "hui2");
                }
            };
            MgrSingletonBase<AudioMgr>.Instance.onUIAudioPlayEnd.AddListener(_OnUIAudioPlayEnd);


            // Every object except lei starts hidden; lei keeps its scene state until InitCharacter
            // runs.
            SetObjActive(bg, false);

            SetObjActive(jie, false);

            SetObjActive(wen, false);

            SetObjActive(hui1, false);

            SetObjActive(hui2, false);

            SetObjActive(app, false);
        }

        /// <summary>
        /// The clip-end callbacks and the narration-end listener are unhooked. The slider and
        /// pointer listeners from OnStart are not removed here.
        /// </summary>
        protected override void Destroy()
        {
            m_Animation.RemoveClipEndCallback("s1", Show).RemoveClipEndCallback("s2", Show)
                .RemoveClipEndCallback("s3", Show);

            // The delegate check covers a Destroy that runs before OnStart created the listener,
            // and the instance check covers an audio manager that no longer exists.
            if (_OnUIAudioPlayEnd != null && MgrSingletonBase<AudioMgr>.Instance)
            {
                MgrSingletonBase<AudioMgr>.Instance.onUIAudioPlayEnd.RemoveListener(_OnUIAudioPlayEnd);
            }
        }

        private void Show()
        {
            SetObjActive(bg, true);
        }
    }
}
