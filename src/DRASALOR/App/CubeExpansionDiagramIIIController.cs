/*
 * Runs a cube-net lesson whose app mode is a grid of cells indexed 0 to 11. The user moves a
 * cursor over cao with Up, Down, Left and Right and marks cells to cut away with QueDing. Each
 * cell carries a CubeExpansionDiagramIIIApp component that holds its number and handles its own
 * highlight and transparency. Marked cells go to _Match and the rest stay in _All. When six are
 * marked, the sorted numbers of the remaining cells form a key passed to IsContain. If the key is
 * accepted, coroutine A plays the animation named by it; otherwise coroutine B shows a tip. Both
 * end by calling ClickApp.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using DRASALOR.Core;
using DG.Tweening;

namespace DRASALOR.App
{
    /// <summary>
    /// Per-cell component: num is the cell's number used in the key. The cell turns transparent
    /// when marked and opaque again when unmarked.
    /// </summary>
    public class CubeExpansionDiagramIIIApp : MonoBehaviour
    {
        public int num;

        private MeshRenderer _Mesh;
        private HighlightPlus.HighlightEffect _HE;
        /// <summary>
        /// Base colour used by SetColor. It starts as cyan, and Awake overwrites it with the
        /// material colour when a renderer exists.
        /// </summary>
        private Color _C = Color.cyan;

        public void EnableHighlight(bool isEnable = true)
        {
            if (_HE)
            {
                _HE.enabled = isEnable;
            }
        }

        /// <summary>
        /// alpha is on a 0 to 255 scale and divided by 255, so SetColor(0) makes the cell
        /// transparent and the default 255 makes it opaque. The RGB values stay those of _C.
        /// </summary>
        public void SetColor(float alpha = 255f)
        {
            if (_Mesh)
            {
                _Mesh.sharedMaterial.color = new Color(_C.r, _C.g, _C.b, alpha / 255f);
            }
        }

        /// <summary>
        /// In Unity, reading material gives this renderer its own material instance, so later
        /// sharedMaterial writes in SetColor change only this cell. Alpha starts at 1.
        /// </summary>
        private void Awake()
        {
            _Mesh = GetComponent<MeshRenderer>();
            _HE = GetComponent<HighlightPlus.HighlightEffect>();
            if (_Mesh)
            {
                _C = _Mesh.material.color;
                _Mesh.material.color = new Color(_C.r, _C.g, _C.b, 1);
            }
        }
    }

    public class CubeExpansionDiagramIIIController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;

        [Foldout("App", true)]
        public MIIToggle toggle;

        /// <summary>
        /// Cells currently marked for cutting.
        /// </summary>
        List<CubeExpansionDiagramIIIApp> _Match = new List<CubeExpansionDiagramIIIApp>(7);
        /// <summary>
        /// Cells not marked; S builds the key from these. After ClickApp, the two lists between
        /// them hold every cell of cao, each once, and QueDing moves cells from one list to the
        /// other.
        /// </summary>
        List<CubeExpansionDiagramIIIApp> _All = new List<CubeExpansionDiagramIIIApp>(13);
        public CubeExpansionDiagramIIIApp[] cao;
        /// <summary>
        /// Cursor into cao in the range 0 to 11, read as rows of four: Up and Down move by 4, and
        /// Left and Right move by 1.
        /// </summary>
        private int _Index = 0;
        /// <summary>
        /// Key from S for the current six-mark check. A reads it as the animation name.
        /// </summary>
        private string _S = null;
        private CubeExpansionDiagramIIIApp _Current = null;

        /// <summary>
        /// Moves up one row with wrap-around: for example, index 2 becomes 2 + 8 = 10, and index 6
        /// becomes 2.
        /// </summary>
        public void Up()
        {
            _Index = _Index - 4 < 0 ? _Index + 8 : _Index - 4;
            Hide();
            cao[_Index].EnableHighlight();
            _Current = cao[_Index];
            if (_Match.Contains(_Current))
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
        }

        /// <summary>
        /// Moves down one row with wrap-around: index 9 becomes 9 - 8 = 1, and index 3 becomes 7.
        /// </summary>
        public void Down()
        {
            _Index = _Index + 4 > 11 ? _Index - 8 : _Index + 4;
            Hide();
            cao[_Index].EnableHighlight();
            _Current = cao[_Index];
            if (_Match.Contains(_Current))
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
        }

        /// <summary>
        /// Left and Right step through all twelve cells in order, wrapping between 0 and 11, so
        /// they cross row boundaries.
        /// </summary>
        public void Left()
        {
            --_Index;
            if (_Index < 0)
            {
                _Index = 11;
            }
            Hide();
            cao[_Index].EnableHighlight();
            _Current = cao[_Index];
            if (_Match.Contains(_Current))
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
        }

        public void Right()
        {
            ++_Index;
            if (_Index > 11)
            {
                _Index = 0;
            }
            Hide();
            cao[_Index].EnableHighlight();
            _Current = cao[_Index];
            if (_Match.Contains(_Current))
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
        }

        /// <summary>
        /// Toggles the mark on the current cell. Only a new mark can trigger the check, and only
        /// when six or more cells are marked.
        /// </summary>
        public void QueDing()
        {
            if (_Match.Contains(_Current))
            {
                toggle.ActiveConfirm();
                // Unmarking restores full opacity and returns the cell to _All.
                _Current.SetColor(255);
                _Match.Remove(_Current);
                _All.Add(_Current);
            }
            else
            {
                toggle.ActiveCancel();
                // A marked cell is made transparent so it appears cut away.
                _Current.SetColor(0);
                _Match.Add(_Current);
                _All.Remove(_Current);
                if (_Match.Count >= 6)
                {
                    // For example, if the unmarked cells have num 0, 1, 4, 5, 6 and 9, the key is
                    // "014569".
                    _S = S();
                    // IsContain decides whether the key is accepted. The same key is then passed
                    // to PlayAnim and read by A as the animation name, so clips must be named by
                    // these keys.
                    if (IsContain(_S, out var _))
                    {
                        // Highlights are cleared and the operate panel is closed while the
                        // animation plays.
                        Hide();
                        PlayAnim(_S, 0.5f);
                        StartCoroutine("A");
                        CloseUIView(UIPanelName.OperatePanel);
                        OpenUIView(UIPanelName.TipPanel, 0);
                    }
                    else
                    {
                        // Started by name; B shows a tip and restarts the round while keeping the
                        // cursor where it was.
                        StartCoroutine("B");
                    }
                }
            }
        }

        #region 人物

        /// <summary>
        /// Concept back button: each case hides the next step's animation and shows the one for
        /// progress. Step 4 does a full InitCharacter reset first.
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
                            SetObjActive(anim3, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Concept forward button: each case hides the previous animation and shows the one for
        /// progress. Step 0 hides anim1, which ClickIntroduce shows.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        #endregion

        #region 重载

        /// <summary>
        /// Shared reset: stops coroutines (A and B included), kills the m_Character tweens, hides
        /// all animations and the app, and closes both panels. Cell state is reset by ClickApp, not
        /// here.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character, false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        /// <summary>
        /// Starts a new round: clears the cursor, key and both lists, puts every cell back in _All,
        /// and makes each cell opaque and unhighlighted through Init. It then resets the animation
        /// to idle and highlights cell 0. The operate panel opens once the show tween completes,
        /// and stays closed if DOShowCharacter returns null.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _Index = 0;
            _S = null;
            _Current = null;
            _Match.Clear();
            _All.Clear();
            toggle.Init(false);
            _Current = cao[0];
            _All.AddRange(cao);
            Init();
            SetObjActive(app, true);
            ResetAnim("idle");
            cao[0].EnableHighlight();
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// Stores the Animation component of app in the base field m_Animation, then hides the
        /// animation objects and the app.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        #endregion

        /// <summary>
        /// Turns off the highlight on every cell and leaves colours unchanged; Init resets colours
        /// as well.
        /// </summary>
        private void Hide()
        {
            for (int i = 0; i < cao.Length; i++)
            {
                cao[i].EnableHighlight(false);
            }
        }

        private void Init()
        {
            for (int i = 0; i < cao.Length; i++)
            {
                cao[i].EnableHighlight(false);
                cao[i].SetColor();
            }
        }

        /// <summary>
        /// Builds the key by sorting _All by num and appending each number as text, with no
        /// separator.
        /// </summary>
        private string S()
        {
            var a = _All.OrderBy(x => x.num).ToArray();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < a.Length; i++)
            {
                sb.Append(a[i].num);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Waits for the clip length, sets its speed to 0 for 5 s, then sets it to 0.5. After
        /// waiting the clip length plus 3.5 s, it starts a new round.
        /// </summary>
        private IEnumerator A()
        {
            yield return new WaitForSeconds(GetAnimLength(_S));
            SetAnimSpeed(_S, 0);
            yield return new WaitForSeconds(5);
            SetAnimSpeed(_S, 0.5f);
            yield return new WaitForSeconds(GetAnimLength(_S) + 3.5f);
            ClickApp();
        }

        /// <summary>
        /// Passes 1 to the tip panel and closes the operate panel, then resets through ClickApp
        /// after 3.5 s. ClickApp highlights cell 0, so Hide clears that highlight and the saved
        /// cursor cell is restored and highlighted instead.
        /// </summary>
        private IEnumerator B()
        {
            OpenUIView(UIPanelName.TipPanel, 1);
            CloseUIView(UIPanelName.OperatePanel);
            yield return new WaitForSeconds(3.5f);
            var savedIndex = _Index;
            ClickApp();
            Hide();
            _Index = savedIndex;
            _Current = cao[_Index];
            cao[_Index].EnableHighlight();
        }
    }
}
