/*
 * Drives a lesson in three sections: an introduction, a stepped concept walkthrough and an
 * interactive angle stepper. The left and right buttons, routed by section and progress, choose
 * which numbered clip plays on the anim object. InitCharacter resets shared state before each
 * section starts. In the app section, the add and sub handlers wired in OnStart move _Index
 * through 24 poses, play the matching clip on a, update the degree label, and enable or disable
 * the two buttons at each end.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class ArcLengthAndAreaController : MathCharacterBase
    {
        [Foldout("对象")] public GameObject anim;
        public GameObject app;
        public Animation a;
        public MIToggle t;
        public TextMesh txt;
        /// <summary>
        /// Playback speeds indexed by clip number minus one, so "anim1" uses speed[0] and "anim4"
        /// uses speed[3].
        /// </summary>
        public float[] speed = new float[6];

        /// <summary>
        /// Current app pose, 0 to 23, in 15-degree steps; the label shows _Index * 15 + 15, so 0
        /// shows 15° and 23 shows 360°.
        /// </summary>
        private int _Index;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Tags are reset before every concept step; only progress 2 re-selects tag 0.
                    SwitchTagBack(-1);
                    if (progress == 2) SwitchTagBack(0);
                    // Going back to progress 4 clears the scene first, then re-enables anim so the
                    // clip has an object to play on.
                    if (progress == 4)
                    {
                        InitCharacter();
                        SetObjActive(anim, true);
                    }

                    // Clip and speed both follow progress: progress 1 plays "anim3" at speed[2].
                    PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopSameLayer);
                    DOShowCharacter(1, 0.5f, true);
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq(-1);
                    if (progress == 2)
                        SwitchTagSeq(0);
                    // Progress 0 goes through ClickConcept, which plays the same "anim2" at
                    // speed[1] but also resets the scene and shows anim.
                    if (progress == 0)
                    {
                        ClickConcept();
                    }
                    else
                    {
                        PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopSameLayer);
                        DOShowCharacter(1, 0.5f, true);
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            // Kills any character tween, hides both section roots, clears tags and closes the
            // operate panel; every section entry calls this first.
            this.DOKill(this.m_Character, false);
            SetObjActive(anim, false);
            SetObjActive(app, false);
            SwitchTagSeq(-1);
            CloseUIViews(UIPanelName.OperatePanel);
        }
        
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim1", speed[0], PlayMode.StopSameLayer);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim2", speed[1], PlayMode.StopSameLayer);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            t.Init();
            // The stepper starts at the low end, so sub is disabled until the first add.
            t.EnableAddBtn();
            t.DisableSubBtn();
            SetObjActive(app, true);
            PlayAnim(a, "a0");
            SetText(txt, "15°");
            _Index = 0;
            // The operate panel opens only after the show tween completes.
            DOShowCharacter(1, 0.5f, false).OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0], PlayMode.StopSameLayer);
            base.OpenAnim();
        }

        protected override void OpenAnimEnd()
        {
            // Opens the tag panel once the opening animation ends.
            OpenUIView(UIPanelName.TagPanel);
        }
        
        protected override void OnStart()
        {
            // Caches anim's Animation component in m_Animation; this is skipped when anim is
            // unassigned.
            if (anim) m_Animation = anim.GetComponent<Animation>();
            if (t)
            {
                t.onAddHandler.AddListener(() =>
                {
                    _Index++;
                    // Wraps past 23 back to 0; at 23 the add button is disabled below.
                    if (_Index > 23) _Index = 0;
                    PlayAnim(a, "a" + _Index);
                    SetText(txt, (_Index * 15 + 15) + "°");
                    // At the top pose add is disabled; anywhere else both buttons are enabled, so
                    // sub comes back on after leaving 0.
                    if (_Index == 23)
                    {
                        t.EnableSubBtn();
                        t.DisableAddBtn();
                    }
                    else
                    {
                        t.EnableAddBtn();
                        t.EnableSubBtn();
                    }
                });

                t.onSubHandler.AddListener(() =>
                {
                    _Index--;
                    // Mirrors the add handler: it wraps below 0 to 23, and at 0 sub is disabled
                    // while add stays enabled.
                    if (_Index < 0) _Index = 23;
                    PlayAnim(a, "a" + _Index);
                    SetText(txt, (_Index * 15 + 15) + "°");
                    if (_Index == 0)
                    {
                        t.DisableSubBtn();
                        t.EnableAddBtn();
                    }
                    else
                    {
                        t.EnableAddBtn();
                        t.EnableSubBtn();
                    }
                });
            }
        }
    }
}
