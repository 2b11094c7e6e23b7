/*
 * Drives a lesson character through an introduction, a five-step concept sequence and an
 * interactive selection exercise. The left and right buttons are dispatched by button state and
 * progress, and they switch between neighbouring animation objects anim1 to anim6. In app mode,
 * the toggle t moves a highlight over eight cao items laid out as two rows of four. The same
 * toggle adds the highlighted item to the selection or removes it. Once two or more items are
 * selected, their num values are sorted and joined into a key that is compared with _MatchS to
 * choose between a success animation and one of two tip pages.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using UnityEngine;



namespace DRASALOR.App
{
    public class CentralSymmetricFigureController : MathCharacterBase
    {
        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;
        [Foldout("App", true)] public MIIToggle t;
        public CentralSymmetricFigureApp[] cao;
        /// <summary>
        /// Highlighted position from 0 to 7; Up and Down treat 0–3 and 4–7 as the two rows.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Accepted selections, each written as num values in ascending order with no separator, in
        /// the same form S builds; Check compares the current key against these entries.
        /// </summary>
        private string[] _MatchS = {
        "27",
        "36",
        "1368",
        "2457",
        "2367",
        "1278",
        "3456",
        "123678",
        "234567",
        "134568",
        "124578",
        "12345678"
        };
        /// <summary>
        /// Items currently selected, in the order they were picked; S sorts them before building
        /// the key.
        /// </summary>
        private List<CentralSymmetricFigureApp> _Match = new List<CentralSymmetricFigureApp>();
        private string _S;
        private CentralSymmetricFigureApp _Current;
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Left steps the concept back one stage by passing the same neighbouring pair
                    // that the right button uses for the previous progress, in reverse order. At
                    // progress 4 it rebuilds the scene and shows anim6 by itself instead.
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim3, anim2, true);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3, true);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4, true);
                            break;
                        case 3:
                            CommonProgress(anim6, anim5, true);
                            break;
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(1, .5f, true);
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
                    // For progress n, right pairs anim(n+1) with anim(n+2); for example, progress
                    // 2 pairs anim3 with anim4.
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2, true);
                            break;
                        case 1:
                            CommonProgress(anim2, anim3, true);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4, true);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5, true);
                            break;
                        case 4:
                            CommonProgress(anim5, anim6, true);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            // Stopping coroutines cancels a pending SSS, so leaving the exercise during its
            // 18-second wait does not jump back into app mode.
            StopAllCoroutines();
            m_Character.DOKill();
            SetObjActive(ShadowPlane, true);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, .5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, .5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // InitCharacter turns ShadowPlane on, so it is switched off again here for the
            // exercise.
            SetObjActive(ShadowPlane, false);
            // Reset to an empty selection with the first item highlighted; _Current has to be
            // cao[0] so that the first confirm acts on the highlighted item.
            _Index = 0;
            _S = "";
            _Match.Clear();
            t.Init();
            _Current = cao[0];
            Init();
            SetObjActive(app, true);
            PlayAnim("idle");
            cao[0].EnableHighlight(true);
            // The null-conditional handles the case where no tween is returned; the operation
            // panel opens when the show tween completes.
            DOShowCharacter(1, .5f)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            for (int i = 0; i < cao.Length; i++)
            {
                cao[i].Init();
            }

            // Confirm and cancel both go to QueDing, which decides on its own whether to add or
            // remove the current item.
            t.onUpHandler.AddListener(Up);
            t.onDownHandler.AddListener(Down);
            t.onLeftHandler.AddListener(Left);
            t.onRightHandler.AddListener(Right);
            t.onConfirmHandler.AddListener(QueDing);
            t.onCancelHandler.AddListener(QueDing);
        }

        private void Up()
        {
            // Up and Down swap rows with wraparound; for example, index 2 moves up to 6 and index
            // 5 moves down to 1.
            _Index = _Index - 4 < 0 ? _Index + 4 : _Index - 4;
            Hide();
            cao[_Index].EnableHighlight(true);
            _Current = cao[_Index];
            // The toggle shows cancel for an item that is already selected and confirm otherwise,
            // matching what QueDing will do next.
            if (_Match.Contains(_Current))
            {
                t.ActiveCancel();
            }
            else
            {
                t.ActiveConfirm();
            }
        }

        private void Down()
        {
            _Index = _Index + 4 > 7 ? _Index - 4 : _Index + 4;
            Hide();
            cao[_Index].EnableHighlight(true);
            _Current = cao[_Index];
            if (_Match.Contains(_Current))
            {
                t.ActiveCancel();
            }
            else
            {
                t.ActiveConfirm();
            }
        }

        private void Left()
        {
            // Left and Right walk the eight positions as one ring, so 0 steps left to 7 and 7
            // steps right to 0.
            _Index = _Index - 1;
            if (_Index < 0)
            {
                _Index = 7;
            }

            Hide();
            cao[_Index].EnableHighlight(true);
            _Current = cao[_Index];
            if (_Match.Contains(_Current))
            {
                t.ActiveCancel();
            }
            else
            {
                t.ActiveConfirm();
            }
        }

        private void Right()
        {
            _Index = _Index + 1;
            if (_Index > 7)
            {
                _Index = 0;
            }

            Hide();
            cao[_Index].EnableHighlight(true);
            _Current = cao[_Index];
            if (_Match.Contains(_Current))
            {
                t.ActiveCancel();
            }
            else
            {
                t.ActiveConfirm();
            }
        }

        private void QueDing()
        {
            // Removing resets the colour to 0, the same value Init uses, and adding sets it to
            // 255. Check runs after either change.
            if (_Match.Contains(_Current))
            {
                t.ActiveConfirm();
                _Match.Remove(_Current);
                _Current.SetColor(0);
                Check();
            }
            else
            {
                t.ActiveCancel();
                _Match.Add(_Current);
                _Current.SetColor(255);
                Check();
            }
        }

        private void Check()
        {
            // A single selection gets no feedback, and checking starts with the second item.
            // Example: picking nums 6 and then 3 gives the key 36, which is listed, so the success
            // path runs.
            if (_Match.Count > 1)
            {
                _S = S();
                if (_MatchS.Contain(_S))
                {
                    Hide();
                    PlayAnim("app");
                    // SSS waits and then restarts the exercise, while the operation panel closes
                    // and tip page 0 opens.
                    StartCoroutine(nameof(SSS));
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
                else
                {
                    // Among keys that are not listed, 18 and 45 get tip page 2 and every other key
                    // gets page 1.
                    if ((_S == "18" || _S == "45"))
                    {
                        OpenUIView(UIPanelName.TipPanel, 2);
                    }
                    else
                    {
                        OpenUIView(UIPanelName.TipPanel, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Runs after a successful match, waits 18 seconds, then resets the whole exercise through
        /// ClickApp.
        /// </summary>
        private IEnumerator SSS()
        {
            yield return new WaitForSeconds(18);
            ClickApp();
        }

        /// <summary>
        /// Clears highlights only; selection colours are left untouched.
        /// </summary>
        private void Hide()
        {
            for (int i = 0; i < cao.Length; i++)
            {
                cao[i].EnableHighlight(false);
            }
        }

        /// <summary>
        /// Unlike Hide, this also resets every item's colour, giving a blank board at the start of
        /// each exercise.
        /// </summary>
        private void Init()
        {
            for (int i = 0; i < cao.Length; i++)
            {
                cao[i].EnableHighlight(false);
                cao[i].SetColor(0);
            }
        }

        /// <summary>
        /// Sorting by num makes the key independent of selection order; for example, picking 7 and
        /// then 2 gives 27.
        /// </summary>
        string S()
        {
            //匹配的 按 序号 排序
            CentralSymmetricFigureApp[] r = _Match.OrderBy(a => a.num).ToArray();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < r.Length; i++)
            {
                sb.Append(r[i].num);
            }

            return sb.ToString();
        }
    }
}
