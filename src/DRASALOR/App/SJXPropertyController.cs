/*
 * Drives one character's three modes from the left and right buttons. Introduce and Concept play
 * numbered clips ("anim1", "anim2", ...) on the Animation of anim. App shows app, loops the clips
 * "a1".."a17" on a, and pulses the three toggle labels one after another. Each toggle click hides
 * app, shows exactly one of h, d or e, starts that object's own 17-clip loop and opens TipPanel
 * with the toggle's index. The four loops share _Index and are started by name, so each switch
 * calls StopAllCoroutines before starting another.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class SJXPropertyController : MathCharacterBase
    {
        /// <summary>
        /// Its Animation component becomes m_Animation in OnStart, so every PlayAnim call without
        /// an explicit Animation plays here.
        /// </summary>
        [Foldout("对象", true)] 
        public GameObject anim;
        public GameObject app;
        public GameObject h;
        public GameObject d;
        public GameObject e;
        
        /// <summary>
        /// Played by the loop coroutines: a by A, hAnim by H, dAnim by D, eAnim by E.
        /// </summary>
        public Animation a;
        public Animation hAnim;
        public Animation dAnim;
        public Animation eAnim;
        
        /// <summary>
        /// OnStart caches each toggle's child Text as txt1..txt3. Kill and the label tweens in
        /// ClickApp dereference all three labels, so they rely on OnStart having found them.
        /// </summary>
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle toggle3;

        private Text txt1;
        private Text txt2;
        private Text txt3;

        /// <summary>
        /// Introduce restarts the intro. Concept steps back: at progress p it plays "anim(p+2)" at
        /// speed[p+1], e.g. progress 4 plays "anim6" at speed[5].
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // At progress 4 InitCharacter runs first, which hides app, h, d and e, stops
                    // any loop and closes both panels before anim is shown again and the clip
                    // starts.
                    if (progress == 4)
                    {
                        InitCharacter();
                        SetObjActive(anim);
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopSameLayer);
                    DOShowCharacter(1f, 0.5f, true);
                    break;
            }
        }

        /// <summary>
        /// Concept steps forward: progress 0 restarts from "anim2" through ClickConcept, and any
        /// other p plays "anim(p+2)" at speed[p+1], e.g. progress 2 plays "anim4" at speed[3].
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    if (progress == 0)
                    {
                        ClickConcept();
                    } else
                    {
                        PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopSameLayer);
                        DOShowCharacter(1f, 0.5f, true);
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// StopAllCoroutines ends whichever A/H/D/E loop is running, since those loops never stop
        /// on their own; every mode entry calls this first.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim, false);
            SetObjActive(app, false);
            SetObjActive(h, false);
            SetObjActive(d, false);
            SetObjActive(e, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim);
            PlayAnim("anim1", speed[0], PlayMode.StopSameLayer);
            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim);
            PlayAnim("anim2", speed[1], PlayMode.StopSameLayer);
            DOShowCharacter();
        }

        /// <summary>
        /// Entry to App: reset, restore the labels, show app, re-initialise the toggles, start loop
        /// A, then open OperatePanel and pulse the labels once the character's show tween
        /// completes.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            // Kill cancels label tweens left from a previous visit and sets each label's color
            // from its toggle's IsOn before the toggles are re-initialised.
            Kill();
            SetObjActive(app);
            if (toggle1)
                toggle1.Init();
            if (toggle2)
                toggle2.Init();
            if (toggle3)
                toggle3.Init();
            toggle1.group.toggle = null;
            
            // Started by name so the StopAllCoroutines in InitCharacter and in the toggle handlers
            // can end it.
            StartCoroutine("A");
            
            // The null-conditional skips the panel and the whole pulse chain when DOShowCharacter
            // returns no tween.
            DOShowCharacter()?.OnComplete(
                () =>
                {
                    OpenUIView(UIPanelName.OperatePanel);
                    // Each label brightens to full cyan over 0.5 s and then returns to the dimmed
                    // alpha over 0.5 s before the next label starts, so txt1, txt2 and txt3 pulse
                    // in turn over 3 s in total.
                    txt1.DOColor(Color.cyan, 0.5f).OnComplete(
                        () =>
                        {
                            txt1.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(
                                () =>
                                {
                                    txt2.DOColor(Color.cyan, 0.5f).OnComplete(
                                        () =>
                                        {
                                            txt2.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f).OnComplete(
                                                () =>
                                                {
                                                    txt3.DOColor(Color.cyan, 0.5f).OnComplete(
                                                        () =>
                                                        {
                                                            txt3.DOColor(new Color(0, 1, 1, 0.5882353f), 0.5f);
                                                        });
                                                });
                                        });
                                });
                        });
                    // The scale chain runs alongside the color chain with the same 0.5 s steps, so
                    // each label grows to 1.2 while it brightens and shrinks back to 1 as it dims.
                    txt1.transform.DOScale(1.2f, 0.5f).OnComplete(
                        () =>
                        {
                            txt1.transform.DOScale(1, 0.5f).OnComplete(
                                () =>
                                {
                                    txt2.transform.DOScale(1.2f, 0.5f).OnComplete(
                                        () =>
                                        {
                                            txt2.transform.DOScale(1, 0.5f).OnComplete(
                                                () =>
                                                {
                                                    txt3.transform.DOScale(1.2f, 0.5f).OnComplete(
                                                        () =>
                                                        {
                                                            txt3.transform.DOScale(1, 0.5f);
                                                        });
                                                });
                                        });
                                });
                        });
                });
        }

        /// <summary>
        /// Starts "anim1" at speed[0] before the base opening logic runs.
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0], PlayMode.StopSameLayer);
            base.OpenAnim();
        }

        /// <summary>
        /// Caches m_Animation and each toggle's label, and registers one click handler per toggle.
        /// </summary>
        protected override void OnStart()
        {
            if (anim)
            {
                m_Animation = anim.GetComponent<Animation>();
            }
            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                // Switches to the first detail view. Kill restores the labels, StopAllCoroutines
                // ends the current loop before H starts, then only h stays visible and TipPanel
                // opens with index 0. The toggle2 and toggle3 handlers do the same for d, D and
                // index 1 and for e, E and index 2.
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    StartCoroutine("H");
                    SetObjActive(app,false);
                    SetObjActive(h);
                    SetObjActive(d,false);
                    SetObjActive(e,false);
                    OpenUIView(UIPanelName.TipPanel, 0);
                });
            }

            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    StartCoroutine("D");
                    SetObjActive(app,false);
                    SetObjActive(h,false);
                    SetObjActive(d);
                    SetObjActive(e,false);
                    OpenUIView(UIPanelName.TipPanel, 1);
                });
            }

            if (toggle3)
            {
                txt3 = toggle3.GetComponentInChildren<Text>();
                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    StopAllCoroutines();
                    StartCoroutine("E");
                    SetObjActive(app,false);
                    SetObjActive(h,false);
                    SetObjActive(d,false);
                    SetObjActive(e);
                    OpenUIView(UIPanelName.TipPanel, 2);
                });
            }
        }


        /// <summary>
        /// One playback speed per numbered clip: speed[0] for "anim1" and speed[k] for "anim(k+1)",
        /// so the six entries cover "anim1" to "anim6".
        /// </summary>
        public float[] speed = new float[6];

        /// <summary>
        /// Shared clip counter for all four loops. Each loop resets it to 1 when it starts, so
        /// starting any loop always begins at clip 1.
        /// </summary>
        private int _Index = 1;

        /// <summary>
        /// Plays "a1".."a17" on a, one clip every 1.5 s, with no end. After "a17" the
        /// post-increment leaves _Index at 18, which wraps to 1 on the next pass. H, D and E repeat
        /// this with the "ah", "ad" and "ae" prefixes.
        /// </summary>
        private IEnumerator A()
        {
            _Index = 1;
            while (true)
            {
                if (_Index > 17)
                {
                    _Index = 1;
                }
                PlayAnim(a, "a" + _Index++, 1f, PlayMode.StopSameLayer);
                yield return new WaitForSeconds(1.5f);
            }
        }

        private IEnumerator H()
        {
            _Index = 1;
            while (true)
            {
                if (_Index > 17)
                {
                    _Index = 1;
                }
                PlayAnim(hAnim, "ah" + _Index++, 1f,  PlayMode.StopSameLayer);
                yield return new WaitForSeconds(1.5f);
            }
        }

        private IEnumerator D()
        {
            _Index = 1;
            while (true)
            {
                if (_Index > 17)
                {
                    _Index = 1;
                }
                PlayAnim(dAnim, "ad" + _Index++, 1f,  PlayMode.StopSameLayer);
                yield return new WaitForSeconds(1.5f);
            }
        }

        private IEnumerator E()
        {
            _Index = 1;
            while (true)
            {
                if (_Index > 17)
                {
                    _Index = 1;
                }
                PlayAnim(eAnim, "ae" + _Index++, 1f,  PlayMode.StopSameLayer);
                yield return new WaitForSeconds(1.5f);
            }
        }

        /// <summary>
        /// Cancels all color and scale tweens on the three labels and then snaps each one to its
        /// resting state. A label becomes full cyan if its toggle IsOn, otherwise cyan at the
        /// dimmed alpha, and its scale returns to 1. Killing a tween mid-pulse would otherwise
        /// leave a label partly bright or enlarged.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();

            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 0.5882353f);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
        }
    }
}
