/*
 * Controls a scene that compares line AB' with a set of other lines: an introduction on anim1, a
 * four-step concept walk through anim2 to anim5, and an App mode. In App mode three arrays of line
 * objects form rows of 6, 11 and 6 entries. Up and Down choose the row, and Left and Right move
 * along it, with each row keeping its own position. Check shows only the chosen object, stores its
 * name in _Current and asks OpenUI for a tip stating whether AB' and that line are parallel,
 * intersecting or skew. The tag panel opens when the opening animation ends.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class LALPosRelationController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;
        [Foldout("App", true)]
        public MIIToggle toggle;

        /// <summary>
        /// Rows of the App mode. GetCurrentObj indexes up and down with 0..5 and middle with 0..10,
        /// so these arrays need at least 6, 11 and 6 entries.
        /// </summary>
        public GameObject[] up;
        public GameObject[] middle;
        public GameObject[] down;

        /// <summary>
        /// Selected row: 0 is up, 1 is middle, 2 is down.
        /// </summary>
        private int _Index1;
        /// <summary>
        /// One position per row, so returning to a row restores the place where it was left.
        /// </summary>
        private int _Index2_1;
        private int _Index2_2;
        private int _Index2_3;
        /// <summary>
        /// Name of the line being shown, inserted into the tip text.
        /// </summary>
        private string _Current = "AB";

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: ClickIntroduce(); break;
                case BtnState.Concept:
                    // Called on every concept step before the objects change, and again by
                    // InitCharacter.
                    SwitchTagSeq(-1);
                    switch (progress)
                    {
                        case 0: CommonProgress(anim3, anim2); break;
                        case 1: CommonProgress(anim4, anim3); break;
                        case 2: CommonProgress(anim5, anim4); break;
                        // anim5 is the last step, so there is nothing later to go back from; the
                        // scene is reset and anim5 is shown.
                        case 3:
                            InitCharacter();
                            SetObjActive(anim5);
                            DOShowCharacter(1, 0.5f, true);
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
                    SwitchTagSeq(-1);
                    switch (progress)
                    {
                        case 0: CommonProgress(anim1, anim2); break;
                        case 1: CommonProgress(anim2, anim3); break;
                        case 2: CommonProgress(anim3, anim4); break;
                        case 3: CommonProgress(anim4, anim5); break;
                    }
                    break;
                case BtnState.App: ClickApp(); break;
            }
        }

        public override void InitCharacter()
        {
            m_Character.DOKill();
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            SwitchTagSeq(-1);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app);
            _Index1 = 0;
            _Index2_1 = 0;
            _Index2_2 = 0;
            _Index2_3 = 0;
            // ClickApp does not call Check, so no tip opens until the first toggle press.
            _Current = "AB";
            toggle.Init(false);
            // All rows are hidden, then the object for indices 0,0 (up[0]) is shown.
            SetObjsActive(up, false);
            SetObjsActive(middle, false);
            SetObjsActive(down, false);
            SetObjActive(GetCurrentObj());
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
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
            if (app) m_Animation = app.GetComponent<Animation>();
            if (toggle)
            {
                // The down event calls Up, which moves to the next row, and the up event calls
                // Down.
                toggle.onDownHandler.AddListener(Up);
                toggle.onUpHandler.AddListener(Down);
                toggle.onLeftHandler.AddListener(Left);
                toggle.onRightHandler.AddListener(Right);
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
        }

        private void Up()
        {
            _Index1++;
            if (_Index1 > 2) _Index1 = 0;
            Check();
        }

        private void Down()
        {
            _Index1--;
            if (_Index1 < 0) _Index1 = 2;
            Check();
        }

        private void Left()
        {
            // Only the selected row's position moves. The up and down rows wrap over 0..5, and the
            // middle row wraps over 0..10.
            if (_Index1 == 0)
            {
                _Index2_1--;
                if (_Index2_1 < 0) _Index2_1 = 5;
            }
            else if (_Index1 == 1)
            {
                _Index2_2--;
                if (_Index2_2 < 0) _Index2_2 = 10;
            }
            else
            {
                _Index2_3--;
                if (_Index2_3 < 0) _Index2_3 = 5;
            }
            Check();
        }

        private void Right()
        {
            if (_Index1 == 0)
            {
                _Index2_1++;
                if (_Index2_1 > 5) _Index2_1 = 0;
            }
            else if (_Index1 == 1)
            {
                _Index2_2++;
                if (_Index2_2 > 10) _Index2_2 = 0;
            }
            else
            {
                _Index2_3++;
                if (_Index2_3 > 5) _Index2_3 = 0;
            }
            Check();
        }

        private void Check()
        {
            // The object for the current row and position is shown alone, and its name feeds the
            // tip text.
            var d = GetCurrentObj();
            _Current = d.name;
            SetObjsActive(up, false);
            SetObjsActive(middle, false);
            SetObjsActive(down, false);
            SetObjActive(d);
            // Middle position 7 is the only parallel case (tip 0). Since && binds tighter than ||,
            // each pair groups on its own, and the listed cells are intersecting (tip 1): up 0, 3,
            // 4; middle 0, 1, 2, 4, 10; down 0, 1, 5. Every other cell is skew (tip 2); for
            // example, middle 5 opens the skew text.
            if (_Index1 == 1 && _Index2_2 == 7) OpenUI(0);
            else if (_Index1 == 0 && _Index2_1 == 0 || _Index1 == 0 && _Index2_1 == 3 || _Index1 == 0 && _Index2_1 == 4 || _Index1 == 1 && _Index2_2 == 0 || _Index1 == 1 && _Index2_2 == 1 || _Index1 == 1 && _Index2_2 == 2 || _Index1 == 1 && _Index2_2 == 4 || _Index1 == 1 && _Index2_2 == 10 || _Index1 == 2 && _Index2_3 == 0 || _Index1 == 2 && _Index2_3 == 1 || _Index1 == 2 && _Index2_3 == 5) OpenUI(1);
            else OpenUI(2);
        }

        private GameObject GetCurrentObj()
        {
            // Rows 0 and 1 read from up and middle; any other _Index1 value reads from down.
            if (_Index1 == 0) return up[_Index2_1];
            else if (_Index1 == 1) return middle[_Index2_2];
            else return down[_Index2_3];
        }

        /// <summary>
        /// i = 0 builds the parallel text, i = 1 the intersecting text, and any other value the
        /// skew text. Each text names AB' and _Current, and the default of 2 gives the skew text.
        /// </summary>
        private void OpenUI(int i = 2)
        {
            if (i == 0)
                OpenUIView(UIPanelName.TipPanel, "直线AB'与直线" + _Current + "是平行直线");
            else if (i == 1)
                OpenUIView(UIPanelName.TipPanel, "直线AB'与直线" + _Current + "是相交直线");
            else
                OpenUIView(UIPanelName.TipPanel, "直线AB'与直线" + _Current + "是异面直线");
        }
    }
}
