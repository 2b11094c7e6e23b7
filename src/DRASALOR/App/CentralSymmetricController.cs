/*
 * Runs a lesson character in three modes: an introduce clip, a concept sequence stepped clip by
 * clip with the left and right buttons, and an app view where four toggles each reveal one of four
 * objects. Every mode entry first calls InitCharacter, which stops the character's tweens, hides
 * the animation and app roots and closes the operate panel. The mode then shows what it needs and
 * fades the character in. Kill and the app's label pulse use the four toggle labels that OnStart
 * caches, so they rely on OnStart having run with all four toggles assigned.
 */
using DG.Tweening;
using HighlightPlus;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class CentralSymmetricController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim;
        public GameObject app;
        public GameObject o;
        public GameObject n;
        public GameObject m;
        public GameObject p;
        public GameObject i;
        public MIIIToggle to;
        public MIIIToggle tn;
        public MIIIToggle tm;
        public MIIIToggle tp;
        /// <summary>
        /// Playback speed per clip, where clip animN uses speed[N-1]; the six entries cover anim1
        /// to anim6.
        /// </summary>
        public float[] speed = new float[6];

        /// <summary>
        /// Labels of to, tn, tm and tp, in that order, found in OnStart.
        /// </summary>
        private Text txt1;
        private Text txt2;
        private Text txt3;
        private Text txt4;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    {
                        ClickIntroduce();
                        break;
                    }
                case BtnState.Concept:
                    {
                        SwitchTagBack(-1);
                        // InitCharacter hides the animation root, so it is shown again afterwards,
                        // before anim6 plays.
                        if (progress == 4)
                        {
                            InitCharacter();
                            SetObjActive(anim, true);
                        }
                        if (progress == 0)
                        {
                            SwitchTagBack(0);
                        }
                        // Clip anim(progress+2) plays at speed[progress+1], e.g. progress 1 gives
                        // anim3 at speed[2]; progress must stay within 0 to 4 to index the six
                        // speeds.
                        PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                        DOShowCharacter(1, 0.5f, true);
                        break;
                    }
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    {
                        SwitchTagBack(-1);
                        // At progress 0 the concept mode restarts from anim2 through ClickConcept;
                        // later steps use the same clip formula as the left button, e.g. progress
                        // 2 gives anim4 at speed[3].
                        if (progress == 0)
                        {
                            ClickConcept();
                        }
                        else
                        {
                            PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                            DOShowCharacter(1, 0.5f, true);
                        }
                        break;
                    }
                case BtnState.App:
                    {
                        ClickApp();
                        break;
                    }
            }
        }

        /// <summary>
        /// Shared reset that each mode calls first, so every mode starts with both roots hidden and
        /// no operate panel open.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            SetObjActive(anim, false);
            SetObjActive(app, false);
            SwitchTagSeq(-1);
            CloseUIViews(UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            // Must follow InitCharacter, which has just hidden this root.
            SetObjActive(anim, true);
            PlayAnim("anim1", speed[0]);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim2", speed[1]);
            SwitchTagSeq(0);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Resets all four labels before a new pulse starts.
            Kill();
            SetObjActive(app, true);
            SetObjActive(o, false);
            SetObjActive(n, false);
            SetObjActive(m, false);
            SetObjActive(p, false);
            // Only i is visible at first; each toggle's handler swaps it for its own object.
            SetObjActive(i, true);
            to.Init(false);
            tn.Init(false);
            tm.Init(false);
            tp.Init(false);
            tp.group.toggle = null;
            // With the null-conditional call, a null result from DOShowCharacter means the panel
            // is not opened and no pulse runs.
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                // Each label in turn brightens to full alpha over 0.5 s, then dims over 0.5 s
                // before the next one starts, so the chain lasts 4 s.
                txt1.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                {
                    txt1.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                    {
                        txt2.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                        {
                            txt2.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                            {
                                txt3.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                                {
                                    txt3.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(() =>
                                    {
                                        txt4.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                                        {
                                            txt4.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f);
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
                // Runs alongside the colour chain with the same 0.5 s steps, so each label grows
                // to 1.2 while it brightens and returns to 1 while it dims.
                txt1.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                {
                    txt1.transform.DOScale(1, 0.5f).OnComplete(() =>
                    {
                        txt2.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                        {
                            txt2.transform.DOScale(1, 0.5f).OnComplete(() =>
                            {
                                txt3.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                                {
                                    txt3.transform.DOScale(1, 0.5f).OnComplete(() =>
                                    {
                                        txt4.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                                        {
                                            txt4.transform.DOScale(1, 0.5f);
                                        });
                                    });
                                });
                            });
                        });
                    });
                });
            });
        }

        protected override void OpenAnim()
        {
            // The first clip is started before the base opening runs.
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        protected override void OnStart()
        {
            if (anim)
            {
                // Stores the clip player in the base's m_Animation field.
                m_Animation = anim.GetComponent<UnityEngine.Animation>();
            }
            if (to)
            {
                // Takes the first Text found on the toggle or its children.
                txt1 = to.GetComponentInChildren<Text>();
                // Each toggle shows only its own object and hides the other three and i; Kill
                // first stops any pulse still running.
                to.onBtnClick.AddListener(() =>
                {
                    Kill();
                    SetObjActive(o, true);
                    SetObjActive(n, false);
                    SetObjActive(m, false);
                    SetObjActive(p, false);
                    SetObjActive(i, false);
                });
            }
            if (tn)
            {
                txt2 = tn.GetComponentInChildren<Text>();
                tn.onBtnClick.AddListener(() =>
                {
                    Kill();
                    SetObjActive(o, false);
                    SetObjActive(n, true);
                    SetObjActive(m, false);
                    SetObjActive(p, false);
                    SetObjActive(i, false);
                });
            }
            if (tm)
            {
                txt3 = tm.GetComponentInChildren<Text>();
                tm.onBtnClick.AddListener(() =>
                {
                    Kill();
                    SetObjActive(o, false);
                    SetObjActive(n, false);
                    SetObjActive(m, true);
                    SetObjActive(p, false);
                    SetObjActive(i, false);
                });
            }
            if (tp)
            {
                txt4 = tp.GetComponentInChildren<Text>();
                tp.onBtnClick.AddListener(() =>
                {
                    Kill();
                    SetObjActive(o, false);
                    SetObjActive(n, false);
                    SetObjActive(m, false);
                    SetObjActive(p, true);
                    SetObjActive(i, false);
                });
            }
        }

        /// <summary>
        /// Stops the colour and scale tweens on all four labels, then sets each label to full or
        /// dim alpha according to its toggle's IsOn and to unit scale, so an interrupted pulse
        /// never leaves a label half-faded or enlarged.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            txt4.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();
            txt4.transform.DOKill();
            txt1.color = to.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = tn.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = tm.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt4.color = tp.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
            txt4.transform.localScale = Vector3.one;
        }
    }
}
