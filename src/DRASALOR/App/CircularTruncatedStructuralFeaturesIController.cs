/*
 * Runs a scene with three modes: introduce shows anim1, concept steps through anim2 to anim7, and
 * app plays clips a1 to a5 on the app object, chosen with the toggle. Add, Sub, QueDing and the R
 * coroutine share _Index, which stays in 0..4 and selects the clip "a" + (_Index + 1). Confirming
 * plays the clip and opens the display panel at once, then R waits 6 s and resets the clip and the
 * operate panel. The concept handlers and InitCharacter each call SwitchTagBack(-1), and
 * OpenAnimEnd opens the tag panel.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class CircularTruncatedStructuralFeaturesIController : MathCharacterBase
    {
        [Foldout("对象", true)] public GameObject anim1; //探索特征
        public GameObject anim2; //1类加号
        public GameObject anim3; //2类加号
        public GameObject anim4; //3类加号
        public GameObject anim5; //4类加号
        public GameObject anim6; //5类加号
        public GameObject anim7; //切割示意
        public GameObject app;

        /// <summary>
        /// _Index is the selected app clip, clamped to 0..4; 0 means a1 and 4 means a5.
        /// </summary>
        [Foldout("App", true)] public MIToggle toggle;
        private int _Index;

        /// <summary>
        /// Moves back one clip. Leaving 4 turns back on the add button that Add turned off there.
        /// Reaching 0 clamps the value and turns off subtract. Example: _Index 1 becomes 0,
        /// subtract is turned off and a1 is reset.
        /// </summary>
        public void Sub()
        {
            if (_Index == 4) toggle.EnableAddBtn();
            _Index--;
            if (_Index <= 0)
            {
                _Index = 0;
                toggle.DisableSubBtn();
            }

            // Stops any clip still running from a confirm before resetting the newly selected one.
            StopAllAnim();
            ResetAnim($"a{_Index + 1}");
        }

        /// <summary>
        /// Mirror of Sub with an upper bound of 4. Example: _Index 3 becomes 4, add is turned off
        /// and a5 is reset.
        /// </summary>
        public void Add()
        {
            if (_Index == 0) toggle.EnableSubBtn();
            _Index++;
            if (_Index >= 4)
            {
                _Index = 4;
                toggle.DisableAddBtn();
            }

            StopAllAnim();
            ResetAnim($"a{_Index + 1}");
        }


        /// <summary>
        /// Confirm handler subscribed in OnStart. Unlike R's delayed panel opening in the sibling
        /// controllers, the display panel opens here in the same call as the clip.
        /// </summary>
        public void QueDing()
        {
            StopAllAnim();
            PlayAnim($"a{_Index + 1}", 1, PlayMode.StopAll);
            CloseUIView(UIPanelName.OperatePanel);
            // Panel argument is 1 when _Index is 2 (clip a3) and 0 for any other index.
            OpenUIView(UIPanelName.AR平面展示, _Index == 2 ? 1 : 0);
            // The coroutine is started by name, and nameof keeps that string matched to R. The
            // StopAllCoroutines call in InitCharacter cancels it when the mode changes.
            StartCoroutine(nameof(R));
        }

        /// <summary>
        /// After 6 s it stops and resets the played clip and reopens the operate panel that QueDing
        /// closed.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(6);
            StopAllAnim();
            ResetAnim($"a{_Index + 1}");
            OpenUIView(UIPanelName.OperatePanel);
        }

        /// <summary>
        /// Both concept handlers call SwitchTagBack(-1) before stepping. In concept mode the object
        /// shown is anim(progress + 2); here progress 2 hides anim5 and shows anim4. At progress 5
        /// this handler calls InitAllCharacter instead of hiding one object, then shows anim7.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    SwitchTagBack(-1);
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim3, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 4:
                            SetObjActive(anim7, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 5:
                            InitAllCharacter();
                            SetObjActive(anim7, true);
                            DOShowCharacter(isKill: true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Concept progress p hides anim(p + 1) and shows anim(p + 2), covering anim2 at progress 0
        /// through anim7 at progress 5. Progress values outside 0..5 change nothing.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    //当progress为0时,就是点击的第2个按钮
                    SwitchTagBack(-1);
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(isKill: true);
                            break;
                        case 5:
                            SetObjActive(anim6, false);
                            SetObjActive(anim7, true);
                            DOShowCharacter(isKill: true);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Shared reset. It cancels a pending R, kills tweens on m_Character, hides all seven
        /// objects and app, calls SwitchTagBack(-1) and closes the tip and operate panels.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
            SwitchTagBack(-1);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter();
        }

        /// <summary>
        /// Concept mode starts on anim2, which fits the anim(progress + 2) rule at progress 0.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter();
        }

        /// <summary>
        /// Starts app mode on the first clip, with _Index 0, subtract off, add on and a1 reset.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();

            _Index = 0;
            toggle.Init(false);
            toggle.DisableSubBtn();
            toggle.EnableAddBtn();
            SetObjActive(app, true);
            StopAllAnim();
            ResetAnim("a1");
            // The operate panel opens only when the show tween completes. A null return from
            // DOShowCharacter skips this through ?.
            DOShowCharacter()?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Opens the tag panel in the base class's open-animation-end hook.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Stores the Animation component of app in m_Animation and routes the toggle's confirm,
        /// add and subtract events to QueDing, Add and Sub. Each step is skipped when its object is
        /// unassigned. anim1 keeps its scene state.
        /// </summary>
        protected override void OnStart()
        {
            if (app) m_Animation = app.GetComponent<Animation>();
            if (toggle)
            {
                toggle.DisableSubBtn();
                toggle.EnableAddBtn();
                toggle.onConfirmHandler.AddListener(QueDing);
                toggle.onAddHandler.AddListener(Add);
                toggle.onSubHandler.AddListener(Sub);
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
        }
    }
}
