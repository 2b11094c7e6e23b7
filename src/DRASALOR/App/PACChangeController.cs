/*
 * Presents an eight-step chemistry walkthrough and a drag-and-match exercise. The concept steps
 * switch between the anim objects with CommonProgress and play clips on the a4 and a8 Animation
 * components at fixed speeds. In App mode each match goes through MatchSuccess, which records the
 * item name, shows its result object and starts coroutine S. After 20 s, S either opens the show
 * panel once three names are recorded or opens the operate panel with one of t1 and t2 marked
 * correct. A toggle click then shows the tip for the current item, and coroutine SS resets the
 * scene after 10 s.
 */
using System.Collections;
using System.Collections.Generic;
using DRASALOR.Core;
using UnityEngine;
using DRASALOR;

namespace DRASALOR.App
{
    public class PACChangeController : ChemistryCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject anim9;
        public GameObject app;
        public Animation a4;
        public Animation a8;
        [Foldout("App", true)]
        public GameObject Shou;
        public GameObject a1;
        public GameObject a2;
        public GameObject a3;
        public GameObject idle;
        public TIToggle t1;
        public TIToggle t2;

        // A B C:火柴 剪刀 水杯
        private List<string> _Match = new List<string>(3);
        /// <summary>
        /// Replaced in OnStart by the drag components found among the children; this three-slot
        /// array only serves until then.
        /// </summary>
        private ChemistryDragItemByTrigger[] _DragItem = new ChemistryDragItemByTrigger[3];
        /// <summary>
        /// Last matched item; it decides which tip Click opens and which toggle S marks correct.
        /// Before any match it holds HuoCai, the first enum value.
        /// </summary>
        private Type _T;

        /// <summary>
        /// Any drag start hides Shou for the rest of the session. App does not show it again; only
        /// ClickApp does.
        /// </summary>
        public void OnDragStart(string name)
        {
            SetObjActive(Shou, false);
        }

        /// <summary>
        /// An unrecognised name is still recorded in _Match and still starts S, but it leaves _T
        /// and the result objects unchanged.
        /// </summary>
        public void MatchSuccess(string name, string matchName)
        {
            _Match.AddT(name);
            SetObjActive(idle, false);
            switch (name)
            {
                case "huocai":
                    _T = Type.HuoCai;
                    SetObjActive(a1, true);
                    break;
                case "jiandao":
                    _T = Type.JianDao;
                    SetObjActive(a2, true);
                    break;
                case "shuibei":
                    _T = Type.ShuiBei;
                    SetObjActive(a3, true);
                    break;
            }

            // Each match starts its own S timer. InitCharacter's StopAllCoroutines cancels any
            // pending timers when the scene resets.
            StartCoroutine("S");
        }

        /// <summary>
        /// Back navigation mirrors the forward steps: at progress 1 it replays a4's anim3 at 0.17,
        /// and at 5 it replays a8's anim7 at 0.6, each with a refreshed show tween. At progress 7
        /// it resets the scene and shows anim9 alone.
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
                            PlayAnim(a4, "anim3", 0.17f, UnityEngine.PlayMode.StopSameLayer);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            CommonProgress(anim5, anim3);
                            PlayAnim(a4, "anim4", 0.14f, UnityEngine.PlayMode.StopSameLayer);
                            break;
                        case 3:
                            CommonProgress(anim6, anim5);
                            break;
                        case 4:
                            CommonProgress(anim7, anim6);
                            break;
                        case 5:
                            PlayAnim(a8, "anim7", 0.6f, UnityEngine.PlayMode.StopSameLayer);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 6:
                            CommonProgress(anim9, anim7);
                            PlayAnim(a8, "anim8", 0.6f, UnityEngine.PlayMode.StopSameLayer);
                            break;
                        case 7:
                            InitCharacter();
                            SetObjActive(anim9, true);
                            DOShowCharacter(1);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Going forward, progress 1 shows anim3 with a4's anim3, and progress 2 keeps the same
        /// object while a4 switches to anim4. Progress 5 shows anim7 with a8's anim7, progress 6
        /// switches a8 to anim8, and progress 7 ends on anim9.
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
                            PlayAnim(a4, "anim3", 0.17f, UnityEngine.PlayMode.StopSameLayer);
                            break;
                        case 2:
                            PlayAnim(a4, "anim4", 0.14f, UnityEngine.PlayMode.StopSameLayer);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            CommonProgress(anim3, anim5);
                            break;
                        case 4:
                            CommonProgress(anim5, anim6);
                            break;
                        case 5:
                            CommonProgress(anim6, anim7);
                            PlayAnim(a8, "anim7", 0.6f, UnityEngine.PlayMode.StopSameLayer);
                            break;
                        case 6:
                            PlayAnim(a8, "anim8", 0.6f, UnityEngine.PlayMode.StopSameLayer);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 7:
                            CommonProgress(anim7, anim9);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// OperatePanel is re-enabled here because Click disables it, so that disable does not
        /// outlast the round.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim9, false);
            SetObjActive(app, false);
            EnableUIView(UIPanelName.OperatePanel);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.ShowPanel, UIPanelName.TipPanel);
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

        /// <summary>
        /// _Match is cleared only here and not in App, so names from earlier rounds in the same App
        /// session still count toward three.
        /// </summary>
        protected override void ClickApp()
        {
            App();
            _Match.Clear();
            SetObjActive(Shou, true);
        }

        protected override void OnStart()
        {
            // Each drag component is handed the full array of drag components.
            _DragItem = GetChildrenT<ChemistryDragItemByTrigger>();
            _DragItem.ForEach(((i, d) => { d.OnStart(_DragItem); }));
            if (t1)
            {
                t1.onBtnClick.AddListener(Click);
            }
            if (t2)
            {
                t2.onBtnClick.AddListener(Click);
            }
        }

        /// <summary>
        /// Both toggles share this handler, so the tip depends only on _T and not on which toggle
        /// was pressed. OperatePanel stays disabled until SS calls App, whose InitCharacter
        /// re-enables it.
        /// </summary>
        private void Click()
        {
            switch (_T)
            {
                case Type.HuoCai:
                    OpenUIView(UIPanelName.TipPanel, 0);
                    break;
                case Type.JianDao:
                    OpenUIView(UIPanelName.TipPanel, 1);
                    break;
                case Type.ShuiBei:
                    OpenUIView(UIPanelName.TipPanel, 2);
                    break;
            }
            DisableUIView(UIPanelName.OperatePanel);
            StartCoroutine("SS");
        }

        /// <summary>
        /// Resets the exercise without clearing _Match, calls Init(false) on both toggles and
        /// re-initialises every drag item.
        /// </summary>
        private void App()
        {
            InitCharacter();
            if (t1)
            {
                t1.Init(false);
            }

            if (t2)
            {
                t2.Init(false);
            }
            SetObjActive(app, true);
            SetObjActive(a1, false);
            SetObjActive(a2, false);
            SetObjActive(a3, false);
            SetObjActive(idle, true);
            _DragItem.ForEach((i, d) =>
            {
                d.Init();
            });
            DOShowCharacter(1);
        }

        /// <summary>
        /// Ten seconds after an answer, the round resets through App.
        /// </summary>
        private IEnumerator SS()
        {
            yield return new WaitForSeconds(10f);
            App();
        }

        /// <summary>
        /// With fewer than three recorded names, the user answers a question instead: for huocai t2
        /// is the correct toggle, and for jiandao and shuibei t1 is.
        /// </summary>
        private IEnumerator S()
        {
            yield return new WaitForSeconds(20f);
            if (_Match.Count >= 3)
            {
                OpenUIView(UIPanelName.ShowPanel);
            }
            else
            {
                OpenUIView(UIPanelName.OperatePanel);
                switch (_T)
                {
                    case Type.HuoCai:
                        t1.isCorrect = false;
                        t2.isCorrect = true;
                        break;
                    case Type.JianDao:
                        t1.isCorrect = true;
                        t2.isCorrect = false;
                        break;
                    case Type.ShuiBei:
                        t1.isCorrect = true;
                        t2.isCorrect = false;
                        break;
                }
            }
        }

        private enum Type : byte
        {
            HuoCai,
            JianDao,
            ShuiBei
        }
    }
}
