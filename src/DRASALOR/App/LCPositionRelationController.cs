/*
 * Runs a lesson with introduce, concept and app stages. Each Click method calls InitCharacter
 * first to hide the I, anim, app and shadow objects and close the tip and operate panels. Concept
 * clips play on Animation a, and app clips play on the app root's Animation. In the app stage,
 * pads t1 and t2 share the Add, Sub and QueDing handlers. _IsM1, set by m1 and m2, decides whether
 * those handlers step _Index1 with the a clips or _Index2 with the b clips, and QueDing turns the
 * selected index into a tip.
 */
using DG.Tweening;

using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class LCPositionRelationController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject I;

        public GameObject anim;

        public GameObject app;

        [Foldout("app", true)]
        public MIToggle t1;

        public MIToggle         t2;
        public TToggle          m1;
        public TToggle          m2;
        public Animation        a;
        /// <summary>
        /// speed[p] goes with anim(p+2), so four entries cover anim2 to anim5.
        /// </summary>
        public float[]          speed = new float[4];
        /// <summary>
        /// _Index1 and _Index2 each stay in 0 to 8 and name the a or b clip last played.
        /// </summary>
        private int             _Index1;
        private int             _Index2;
        private bool            _IsM1 = true;

        /// <summary>
        /// Back step. Concept progress p replays anim(p+2) on a at speed[p]. At p = 3,
        /// InitCharacter runs first and the anim root is shown again, since InitCharacter hides it.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    SwitchTagBack();
                    if (progress == 3)
                    {
                        InitCharacter();
                        SetObjActive(anim, true);
                    }
                    PlayAnim(a, "anim" + (progress + 2), speed[progress]);
                    DOShowCharacter(1f, 0.5f, true);
                    break;
            }
        }

        /// <summary>
        /// Progress 0 enters through ClickConcept, which resets and plays anim2 at speed[0]; later
        /// steps p play anim(p+2) at speed[p] without a reset.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq();
                    if (progress == 0)
                    {
                        ClickConcept();
                    }
                    else
                    {
                        PlayAnim(a, "anim" + (progress + 2), speed[progress]);
                        DOShowCharacter(1f, 0.5f, true);
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            SetObjActive(I, false);
            SetObjActive(anim, false);
            SetObjActive(app, false);
            SetObjActive(ShadowPlane, false);
            SwitchTagSeq();
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(I, true);
            SetObjActive(ShadowPlane, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim(a, "anim2", speed[0]);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// Resets the app stage: _IsM1 is true with t1 shown, both indices are 0, and each pad has
        /// sub disabled and add enabled, matching what I1 and I2 set at index 0. The operate panel
        /// opens once the show tween ends.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            _IsM1 = true;
            _Index1 = 0;
            _Index2 = 0;
            t1.Init(false);
            t1.DisableSubBtn();
            t1.EnableAddBtn();
            t2.Init(false);
            t2.DisableSubBtn();
            t2.EnableAddBtn();
            SetObjActive(t1, true);
            SetObjActive(t2, false);
            m1.Init(true);
            m2.Init(false);
            // These calls go through m_Animation, which OnStart takes from the app root, not
            // through a.
            PlayAnim("a0");
            PlayAnim("b0");
            DOShowCharacter(1f, 0.5f, false).OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            // Puts the b0 to b8 clips on layer 1, apart from the a clips played for the first pad.
            SetAnimLayer("b0", 1);
            SetAnimLayer("b1", 1);
            SetAnimLayer("b2", 1);
            SetAnimLayer("b3", 1);
            SetAnimLayer("b4", 1);
            SetAnimLayer("b5", 1);
            SetAnimLayer("b6", 1);
            SetAnimLayer("b7", 1);
            SetAnimLayer("b8", 1);
            if (t1)
            {
                t1.onAddHandler.AddListener(Add);
                t1.onSubHandler.AddListener(Sub);
                t1.onConfirmHandler.AddListener(QueDing);
            }

            if (t2)
            {
                t2.onAddHandler.AddListener(Add);
                t2.onSubHandler.AddListener(Sub);
                t2.onConfirmHandler.AddListener(QueDing);
            }

            if (m1)
            {
                m1.onBtnClick.AddListener(M1);
            }

            if (m2)
            {
                m2.onBtnClick.AddListener(M2);
            }
        }

        private void M1()
        {
            _IsM1 = true;
            SetObjActive(t1, true);
            SetObjActive(t2, false);
        }

        private void M2()
        {
            _IsM1 = false;
            SetObjActive(t1, false);
            SetObjActive(t2, true);
        }

        /// <summary>
        /// Steps the shown pad's index down, wrapping 0 to 8, updates that pad's buttons and plays
        /// its clip; Add mirrors this upward, wrapping 8 to 0.
        /// </summary>
        private void Sub()
        {
            if (_IsM1)
            {
                _Index1--;
                if (_Index1 < 0)
                {
                    _Index1 = 8;
                }

                I1();
                PlayAnim("a" + _Index1);
            }
            else
            {
                _Index2--;
                if (_Index2 < 0)
                {
                    _Index2 = 8;
                }

                I2();
                PlayAnim("b" + _Index2);
            }
        }

        private void Add()
        {
            if (_IsM1)
            {
                _Index1++;
                if (_Index1 > 8)
                {
                    _Index1 = 0;
                }

                I1();
                PlayAnim("a" + _Index1);
            }
            else
            {
                _Index2++;
                if (_Index2 > 8)
                {
                    _Index2 = 0;
                }

                I2();
                PlayAnim("b" + _Index2);
            }
        }

        /// <summary>
        /// Sorts the selected index into three bands: 2 or 6; 3 to 5; or 0, 1, 7, 8. The first pad
        /// opens tips 4, 3 and 5 for these bands and the second opens tips 1, 0 and 2. For example,
        /// with _IsM1 false and _Index2 = 4, tip 0 opens.
        /// </summary>
        private void QueDing()
        {
            if (_IsM1)
            {
                if (_Index1 == 2 || _Index1 == 6)
                {
                    OpenUIView(UIPanelName.TipPanel, 4);
                }
                else if (_Index1 > 2 && _Index1 < 6)
                {
                    OpenUIView(UIPanelName.TipPanel, 3);
                }
                else
                {
                    OpenUIView(UIPanelName.TipPanel, 5);
                }
            }
            else
            {
                if (_Index2 == 2 || _Index2 == 6)
                {
                    OpenUIView(UIPanelName.TipPanel, 1);
                }
                else if (_Index2 > 2 && _Index2 < 6)
                {
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
                else
                {
                    OpenUIView(UIPanelName.TipPanel, 2);
                }
            }
        }

        /// <summary>
        /// Disables sub at 0 and add at 8 and enables both in between, so t1's buttons match the
        /// ends of the 0 to 8 range; I2 does the same for t2.
        /// </summary>
        private void I1()
        {
            if (_Index1 == 0)
            {
                t1.EnableAddBtn();
                t1.DisableSubBtn();
            }
            else if (_Index1 == 8)
            {
                t1.EnableSubBtn();
                t1.DisableAddBtn();
            }
            else
            {
                t1.EnableSubBtn();
                t1.EnableAddBtn();
            }
        }

        private void I2()
        {
            if (_Index2 == 0)
            {
                t2.EnableAddBtn();
                t2.DisableSubBtn();
            }
            else if (_Index2 == 8)
            {
                t2.EnableSubBtn();
                t2.DisableAddBtn();
            }
            else
            {
                t2.EnableSubBtn();
                t2.EnableAddBtn();
            }
        }
    }
}
