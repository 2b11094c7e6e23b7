/*
 * Runs a vaporization and liquefaction lesson scene on PhysicsCharacterBase, with Introduce,
 * Concept and App sections plus left and right stepping by progress index. In the App section the
 * operate panel opens after the character reveal, and the end of each App clip drives the next
 * step: app1 shows the panel's first button, app2 shows shui and the second button, app3 sets
 * _isJiu and shows the first button again, and app4 shows jiu. ClickBtnI and ClickBtnII pick which
 * clip plays, and _isJiu is the only state that changes ClickBtnI's choice; InitCharacter resets
 * it.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace DRASALOR.App
{
    public class VaporizationAndLiquefactionController : PhysicsCharacterBase
    {
        [Foldout("对象")] public GameObject heiban;
        public GameObject qicai;
        public GameObject hua;
        public GameObject xijie;
        public GameObject shui;
        public GameObject jiu;

        /// <summary>
        /// Becomes true only at the end of app3 and is cleared by InitCharacter; while true,
        /// ClickBtnI plays app4 instead of app2.
        /// </summary>
        private bool _isJiu = false;
        private VaporizationAndLiquefactionOperatePanel _OperatePanel;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("i1", 0.5f);
                            break;
                        case 1:
                            // Undoes what right-button Concept case 0 sets up (qicai and xijie
                            // shown, hua hidden), putting the Introduce objects back.
                            SetObjActive(qicai, false);
                            SetObjActive(xijie, false);
                            SetObjActive(hua, true);
                            PlayAnim("i2", 0.5f);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }

                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step1", 0.5f);
                            break;
                        case 1:
                            PlayAnim("step2", 0.5f);
                            break;
                        case 2:
                            // InitCharacter clears heiban, shui and jiu and closes the operate
                            // panel left from the App section, then the Concept objects are shown
                            // again.
                            InitCharacter();
                            SetObjActive(qicai, true);
                            SetObjActive(xijie, true);
                            PlayAnim("step3", 0.5f);
                            break;
                    }

                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    // Only progress 1 reacts here, and it changes the clip without touching any
                    // object.
                    if (progress == 1) PlayAnim("i2", 0.5f);
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(hua, false);
                            SetObjActive(qicai, true);
                            SetObjActive(xijie, true);
                            PlayAnim("step1", 0.5f);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 1:
                            PlayAnim("step2", 0.5f);
                            break;
                        case 2:
                            PlayAnim("step3", 0.5f);
                            break;
                    }

                    break;
                case BtnState.App:
                    // The left button has no App case; here the right button rebuilds the App
                    // section, with InitCharacter resetting _isJiu and the objects.
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            _isJiu = false;
            SetObjActive(heiban, false);
            SetObjActive(qicai, false);
            SetObjActive(hua, false);
            SetObjActive(xijie, false);
            SetObjActive(shui, false);
            SetObjActive(jiu, false);
            CloseUIView(UIPanelName.OperatePanel);
            StopAllAnim();
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(hua, true);
            PlayAnim("i1", 1f);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(qicai, true);
            SetObjActive(xijie, true);
            PlayAnim("step1", 1f);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(xijie, true);
            SetObjActive(qicai, true);
            SetObjActive(heiban, true);
            PlayAnim("app1", 1f);
            // The panel opens only after the reveal tween completes, and not at all if
            // DOShowCharacter returns null.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        protected override void OpenAnim()
        {
            PlayAnim("i1", 1f);
            base.OpenAnim();
        }

        protected override void ClickBtnI(bool b)
        {
            // Example: the first press plays app2; after app3 has finished, the same press plays
            // app4.
            if (_isJiu)
                PlayAnim("app4", 0.5f);
            else
                PlayAnim("app2", 0.5f);
        }

        protected override void ClickBtnII(bool b)
        {
            PlayAnim("app3", 0.5f);
        }

        protected override void OnStart()
        {
            // The panel is looked up once and cached; the callbacks below test it with Unity's
            // object truthiness, so a missing or destroyed panel is skipped instead of throwing.
            _OperatePanel = GetUIViewT<VaporizationAndLiquefactionOperatePanel>(UIPanelName.OperatePanel);
            // The chained calls register one end callback for each App clip in a single
            // expression.
            m_Animation
                .AddClipEndCallback("app1", () =>
                {
                    if (_OperatePanel)
                    {
                        _OperatePanel.Btn1();
                    }
                })
                .AddClipEndCallback("app2", () =>
                {
                    if (_OperatePanel)
                    {
                        _OperatePanel.Btn2();
                    }
                    SetObjActive(shui, true);
                })
                .AddClipEndCallback("app3", () =>
                {
                    _isJiu = true;
                    if (_OperatePanel)
                    {
                        _OperatePanel.Btn1();
                    }
                })
                .AddClipEndCallback("app4", () => { SetObjActive(jiu, true); });
            SetObjActive(heiban, false);
            SetObjActive(qicai, false);
            SetObjActive(xijie, false);
            SetObjActive(shui, false);
            SetObjActive(jiu, false);
        }

        /// <summary>
        /// Removes the animation callbacks registered in OnStart.
        /// </summary>
        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
    }
}
