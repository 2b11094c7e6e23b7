/*
 * Runs a five-step concept walkthrough and a counting exercise. The concept buttons hand over
 * between anim1 to anim5 through CommonProgress. In App mode two CountToggle controls, tup and
 * tdown, set counts that choose matching "a" and "b" clips and update two TextMesh labels. Every
 * count change calls Check, which shows a tip while both counts are equal and hides it otherwise.
 */
using DG.Tweening;
using UnityEngine;
using DRASALOR.Core;
using UnityEngine.UI;
using DRASALOR;

namespace DRASALOR.App
{
    public class GraphicSimilarityController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;
        public CountToggle tup;
        public CountToggle tdown;
        public TextMesh txtup;
        public TextMesh txtdown;

        /// <summary>
        /// Going back at progress p hands anim(p+3) over to anim(p+2), so p = 1 moves from anim4 to
        /// anim3. p = 3 instead resets the scene and shows anim5 alone.
        /// </summary>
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
                            CommonProgress(anim3, anim2);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4);
                            break;
                        case 3:
                            InitCharacter();
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Forward at progress p hands anim(p+1) over to anim(p+2), so p = 3 reaches anim5.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2);
                            break;
                        case 1:
                            CommonProgress(anim2, anim3);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Also closes the tip, so an "equal" message from App mode does not carry into another
        /// mode.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            tup.Init();
            tdown.Init();
            // The starting clips and labels follow the count-to-clip rule in OnStart: a top count
            // of 3 plays a2, and a bottom count of 2 plays b1.
            PlayAnim("a2");
            PlayAnim("b1");
            SetText(txtup, "3");
            SetText(txtdown, "2");
            DOShowCharacter(1)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            // The b clips go on layer 1 while the a clips stay on the default layer 0, so each
            // toggle's clips sit on their own layer.
            SetAnimLayer("b0", 1);
            SetAnimLayer("b1", 1);
            SetAnimLayer("b2", 1);
            SetAnimLayer("b3", 1);
            SetAnimLayer("b4", 1);
            if (tup)
            {
                // A count i selects clip "a"+(i-1), so a count of 1 plays a0. Adding and
                // subtracting are handled the same way, and the tdown handlers below do likewise
                // for the "b" clips.
                tup.onAddHandler.AddListener(i =>
                {
                    PlayAnim("a" + (i - 1));
                    SetText(txtup, i.ToString());
                    Check();
                });
                tup.onSubHandler.AddListener(i =>
                {
                    PlayAnim("a" + (i - 1));
                    SetText(txtup, i.ToString());
                    Check();
                });
            }
            if (tdown)
            {
                tdown.onAddHandler.AddListener(i =>
                {
                    PlayAnim("b" + (i - 1));
                    SetText(txtdown, i.ToString());
                    Check();
                });
                tdown.onSubHandler.AddListener(i =>
                {
                    PlayAnim("b" + (i - 1));
                    SetText(txtdown, i.ToString());
                    Check();
                });
            }
        }

        /// <summary>
        /// Runs after every count change. CloseUIView is called only when the tip is actually open.
        /// </summary>
        private void Check()
        {
            if (tup.Num == tdown.Num)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else
            {
                if (HasItBeenOpened(UIPanelName.TipPanel))
                {
                    CloseUIView(UIPanelName.TipPanel);
                }
            }
        }
    }
}
