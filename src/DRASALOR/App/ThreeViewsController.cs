/*
 * Steps through numbered animations in the introduce and concept sections and runs a two-choice
 * toggle exercise in the app section. The back and forward buttons map the progress counter to an
 * animation name and a matching entry in speed. In the app section, toggles 1 and 2 form one
 * exclusive pair and toggles 3 and 4 another. Each click plays that choice's clip, and once one
 * choice from each pair is picked, Check plays a combined clip and opens a tip. Kill stops the
 * label pulses started by ClickApp and restores the labels' resting look.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class ThreeViewsController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim;

        /// <summary>
        /// Playback speeds indexed by animation number minus one, from speed[0] for anim1 up to
        /// speed[5] for anim6.
        /// </summary>
        public float[] speed = new float[6];

        public MIIIToggle toggle1;

        public MIIIToggle toggle2;

        public MIIIToggle toggle3;

        public MIIIToggle toggle4;

        /// <summary>
        /// Which toggle was chosen last in each pair; ClickApp clears all four.
        /// </summary>
        bool _T1, _T2, _T3, _T4;

        /// <summary>
        /// Labels of toggle1 and toggle2, found in OnStart and pulsed as a hint in ClickApp.
        /// </summary>
        private Text txt1;
        private Text txt2;

        #region 父类方法
        /// <summary>
        /// In Concept, the back button plays anim(progress+2); for example, progress 1 plays anim3
        /// with speed[2]. At progress 4 it resets first and then plays anim6.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    SwitchTagBack(-1);
                    if (progress == 4)
                    {
                        InitCharacter();
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter(1f, 0.5f);
                    break;
            }
        }

        /// <summary>
        /// In Concept, the forward button at progress 0 restarts the section through ClickConcept;
        /// otherwise it plays anim(progress+2), the same mapping as the back button.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq(-1);
                    if (progress == 0)
                    {
                        ClickConcept();
                    }
                    else
                    {
                        PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                        DOShowCharacter(1f, 0.5f);
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Stops the character tweens and closes the operate and tip panels.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            SwitchTagSeq(-1);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }
        #endregion

        #region 重写
        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("anim1", speed[0]);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("anim2", speed[1]);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// Resets the choice flags and all four toggles. Once the character is shown, it opens the
        /// operate panel and pulses each label in turn.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            Kill();
            _T1 = false;
            _T2 = false;
            _T3 = false;
            _T4 = false;
            // Clearing each group's current toggle lets both pairs start with neither member on.
            toggle1.group.toggle = null;
            toggle3.group.toggle = null;
            if (toggle1)
            {
                toggle1.Init(false);
            }

            if (toggle2)
            {
                toggle2.Init(false);
            }

            if (toggle3)
            {
                toggle3.Init(false);
            }

            if (toggle4)
            {
                toggle4.Init(false);
            }
            PlayAnim("idle");
            // If DOShowCharacter returns null, the panel and the pulses are skipped. The colour
            // and scale chains run side by side: txt1 brightens to full cyan and then returns to
            // the dimmed cyan that Kill uses for off toggles, and txt2 then does the same. The
            // scale chain ends by calling Kill.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                txt1.DOColor(new Color(0f, 1f, 1f), 0.5f).OnComplete(() =>
                {
                    txt1.DOColor(new Color(0f, 1f, 1f, 0.5882353f), 0.5f).OnComplete(() =>
                    {
                        txt2.DOColor(new Color(0f, 1f, 1f), 0.5f).OnComplete(() =>
                        {
                            txt2.DOColor(new Color(0f, 1f, 1f, 0.5882353f), 0.5f);
                        });
                    });
                });

                txt1.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                {
                    txt1.transform.DOScale(1f, 0.5f).OnComplete(() =>
                    {
                        txt2.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                        {
                            txt2.transform.DOScale(1f, 0.5f).OnComplete(Kill);
                        });
                    });
                });
            });
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }
        #endregion

        /// <summary>
        /// anim1 starts before the base opening sequence runs.
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            // m_Animation is read from anim's Animation component only when anim is assigned.
            if (anim)
            {
                m_Animation = anim.GetComponent<Animation>();
            }

            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                // Each toggle handler stops the hint pulses, hides the tip, marks its own choice
                // and clears the other member of its pair. It then plays its own clip and lets
                // Check judge the combination.
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T1 = true;
                    _T2 = false;
                    PlayAnim("s1");
                    Check();
                });
            }

            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T2 = true;
                    _T1 = false;
                    PlayAnim("z1");
                    Check();
                });
            }

            if (toggle3)
            {
                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T3 = true;
                    _T4 = false;
                    PlayAnim("s2");
                    Check();
                });
            }

            if (toggle4)
            {
                toggle4.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIViews(UIPanelName.TipPanel);
                    _T3 = false;
                    _T4 = true;
                    PlayAnim("z2");
                    Check();
                });
            }
        }

        /// <summary>
        /// Needs one choice from each pair, and nothing happens while only one side is chosen.
        /// Toggles 1 and 3 give clip ss and tip 1, toggles 2 and 4 give zz and tip 2, and mixed
        /// choices give tip 0.
        /// </summary>
        void Check()
        {
            if (_T1 && _T3)
            {
                PlayAnim("ss");
                OpenUIView(UIPanelName.TipPanel, 1);
            }
            else if (_T1 && _T4)
            {
                PlayAnim("sz");
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else if (_T2 && _T3)
            {
                PlayAnim("zs");
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else if (_T2 && _T4)
            {
                PlayAnim("zz");
                OpenUIView(UIPanelName.TipPanel, 2);
            }
        }

        /// <summary>
        /// Stops the label tweens and snaps each label's colour and scale to match its toggle's
        /// current state, so an interrupted pulse does not leave a label bright or enlarged.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();

            txt1.transform.DOKill();
            txt2.transform.DOKill();

            txt1.color = toggle1.IsOn ? new Color(0f, 1f, 1f) : new Color(0f, 1f, 1f, 0.5882353f);
            txt2.color = toggle2.IsOn ? new Color(0f, 1f, 1f) : new Color(0f, 1f, 1f, 0.5882353f);

            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
        }
    }
}
