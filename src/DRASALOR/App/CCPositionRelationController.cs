/*
 * Drives a lesson with an introduction, a stepped concept walkthrough and a grid-based app. In the
 * app, the up and down handlers of t move _Index1 over 0 to 2, and left and right move _Index2
 * over 0 to 4. Each move plays the clip on a whose name joins both indices. The confirm handler
 * QueDing maps the current pair to one of four tip panel pages. InitCharacter clears the scene and
 * closes both panels before any section starts, and ClickApp resets both indices so the grid
 * starts at "a00".
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using Button = UnityEngine.UI.Button;

namespace DRASALOR.App
{
    public class CCPositionRelationController : MathCharacterBase
    {
        [Foldout("对象")] public GameObject anim;
        public GameObject app;
        [Foldout("app")] public MIIToggle t;
        public Animation a;
        /// <summary>
        /// Playback speeds indexed by clip number minus one: "anim1" uses speed[0].
        /// </summary>
        public float[] speed = new float[6];

        /// <summary>
        /// Row index, 0 to 2, changed by Up and Down.
        /// </summary>
        private int _Index1;
        /// <summary>
        /// Column index, 0 to 4, changed by Left and Right.
        /// </summary>
        private int _Index2;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Going back to progress 4 resets the scene and re-enables anim before playing
                    // "anim6" at speed[5].
                    if (progress == 4)
                    {
                        InitCharacter();
                        SetObjActive(anim, true);
                    }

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
                    // Progress 0 goes through ClickConcept, which resets the scene as well as
                    // playing "anim2".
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
            this.DOKill(this.m_Character, false);
            SetObjActive(anim, false);
            SetObjActive(app, false);
            // Also closes the tip panel, so an answer tip from QueDing does not stay open over
            // another section.
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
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
            SetObjActive(app, true);
            _Index1 = 0;
            _Index2 = 0;
            t.Init();
            // "a00" matches the two indices just set to 0.
            PlayAnim(a, "a00");
            DOShowCharacter(1, 0.5f, false).OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0], PlayMode.StopSameLayer);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            // Caches anim's Animation in m_Animation, and subscribes the grid handlers only when t
            // is assigned.
            if (anim) m_Animation = anim.GetComponent<Animation>();
            if (t)
            {
                t.onUpHandler.AddListener(Up);
                t.onDownHandler.AddListener(Down);
                t.onLeftHandler.AddListener(Left);
                t.onRightHandler.AddListener(Right);
                t.onConfirmHandler.AddListener(QueDing);
            }
        }

        private void Right()
        {
            _Index2++;
            // Wraps past the last column back to 0; Left wraps 0 back to 4.
            if (_Index2 > 4) _Index2 = 0;
            // String concatenation runs left to right, so indices 1 and 3 give "a13", not "a4".
            PlayAnim(a, "a" + _Index1 + _Index2);
        }

        private void Left()
        {
            _Index2--;
            if (_Index2 < 0) _Index2 = 4;
            PlayAnim(a, "a" + _Index1 + _Index2);
        }

        private void Down()
        {
            _Index1++;
            // Rows wrap the same way over 0 to 2.
            if (_Index1 > 2) _Index1 = 0;
            PlayAnim(a, "a" + _Index1 + _Index2);
        }

        private void Up()
        {
            _Index1--;
            if (_Index1 < 0) _Index1 = 2;
            PlayAnim(a, "a" + _Index1 + _Index2);
        }

        /// <summary>
        /// Picks a tip page from the pair. Rows 0 and 2 give page 0 for columns 0 and 1 and page 2
        /// otherwise. Row 1 gives page 0 for column 0, page 1 for column 1, page 2 for column 2 and
        /// page 3 for columns 3 and 4. Example: (1, 4) opens page 3.
        /// </summary>
        private void QueDing()
        {
            if (_Index1 == 0)
            {
                if (_Index2 == 0 || _Index2 == 1)
                {
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
                else OpenUIView(UIPanelName.TipPanel, 2);
            }
            else if (_Index1 == 1)
            {
                if (_Index2 == 1) OpenUIView(UIPanelName.TipPanel, 1);
                else if (_Index2 == 3 || _Index2 == 4)
                {
                    OpenUIView(UIPanelName.TipPanel, 3);
                }
                else if (_Index2 == 0)
                {
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
                else OpenUIView(UIPanelName.TipPanel, 2);
            }
            else
            {
                if (_Index2 == 0 || _Index2 == 1)
                {
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
                else OpenUIView(UIPanelName.TipPanel, 2);
            }
        }
    }
}
