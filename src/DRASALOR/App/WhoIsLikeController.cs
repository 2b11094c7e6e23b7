/*
 * Runs a character lesson with three modes. Introduce and Concept show one of anim1..anim5 at a
 * time. App steps through clips "a0".."a13" on app's Animation using the add and sub events of t.
 * _Index holds the current clip; ClickApp resets it to 0, and the handlers registered in OnStart
 * move it and enable or disable the buttons at the ends of the range.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class WhoIsLikeController : MathCharacterBase
    {
        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;

        public MIToggle t;

        /// <summary>
        /// Current App clip number, kept within 0..13 by the add and sub handlers.
        /// </summary>
        private int _Index = 0;

        /// <summary>
        /// Concept steps back: progress 0..2 pass the later object first, reversing the
        /// right-button pairs, while progress 3 resets everything and shows anim5 directly.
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
                            SetObjActive(anim5);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Concept steps forward through the pairs (anim1, anim2) up to (anim4, anim5), picking the
        /// pair by progress.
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
        /// Hides all five concept objects and app and closes OperatePanel, so each mode entry
        /// starts from a blank scene with one object shown afterwards.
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
            CloseUIViews(UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter();
            
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter();
        }

        /// <summary>
        /// Starts App at clip 0: "a0" plays and _Index is reset to match, and t.DisableSubBtn with
        /// t.EnableAddBtn set the buttons for the lower end. OperatePanel opens only after the show
        /// tween completes, and not at all if DOShowCharacter returns null.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app);
            t.Init();
            t.DisableSubBtn();
            t.EnableAddBtn();
            PlayAnim("a0", 1);
            _Index = 0;
            DOShowCharacter()?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// m_Animation is taken from app, so PlayAnim("aN", 1) plays app's clips.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            if (t)
            {
                // Add handler, e.g. from 12 it moves to 13, calls DisableAddBtn because 13 is the
                // last clip, and plays "a13". Any value from 1 to 12 keeps both buttons enabled.
                // The wrap to 0 only applies if add fires at 13.
                t.onAddHandler.AddListener(() =>
                {
                    _Index++;
                    if (_Index > 13)
                    {
                        _Index = 0;
                    }
                    if (_Index == 13)
                    {
                        t.DisableAddBtn();
                        t.EnableSubBtn();
                    }
                    else
                    {
                        t.EnableAddBtn();
                        t.EnableSubBtn();
                    }
                    PlayAnim("a" + _Index, 1);
                });
                // The sub handler mirrors add: from 1 it moves to 0, calls DisableSubBtn and plays
                // "a0"; below 0 it wraps to 13.
                t.onSubHandler.AddListener(() =>
                {
                    _Index--;
                    if (_Index < 0)
                    {
                        _Index = 13;
                    }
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
                    PlayAnim("a" + _Index, 1);
                });
            }
        }
    }
}
