/*
 * Drives a three-mode lesson: an introduction page, five concept pages and a colouring exercise
 * over seven points. In concept mode the left and right buttons swap the visible page among anim2
 * to anim6 by progress, and the video plays only on the last page. In the exercise, the MIToggle's
 * sub/add events move a cursor (_Index) over the dian renderers and the kuang frames. The colour
 * toggles set _MColor, confirm paints the current point and cancel resets it. _Match collects the
 * correctly coloured points, and once all seven match a finish sequence runs and coroutine R
 * restarts the exercise.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

namespace DRASALOR.App
{
    public class PointLinePlaneBodyIController : MathCharacterBase
    {
        /// <summary>
        /// Byte-backed paint choices; each is paired with one material in QueDing and with one
        /// lowercase material name checked by Sub, Add and the colour handlers.
        /// </summary>
        public enum MiColor : byte
        {
            /// <summary>
            /// 黄
            /// </summary>
            Huang,

            /// <summary>
            /// 黑
            /// </summary>
            Hei,

            /// <summary>
            /// 粉
            /// </summary>
            Fen,

            /// <summary>
            /// 桃
            /// </summary>
            Tao
        }

        /// <summary>
        /// anim1 is the introduction page; concept mode shows anim2 to anim6 one at a time, and
        /// InitCharacter hides all six.
        /// </summary>
        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        /// <summary>
        /// Exercise root; OnStart takes its Animation component as m_Animation.
        /// </summary>
        public GameObject app;
        /// <summary>
        /// OnStart gives it a URL source; it plays only after the show tween for anim6 completes
        /// and is stopped whenever anim6 is left or the character is reset.
        /// </summary>
        public VideoPlayer video;

        /// <summary>
        /// OnStart routes its four events to Sub, Add, QueDing and Cancel; ActiveConfirm and
        /// ActiveCancel switch which action it offers for the current point.
        /// </summary>
        [Foldout("App", true)]
        public MIToggle toggle;

        public TToggle hei;
        public TToggle fen;
        public TToggle huang;
        public TToggle tao;
        /// <summary>
        /// Shown only when all seven points are correct, and hidden again by ClickApp.
        /// </summary>
        public GameObject milaoshu;

        /// <summary>
        /// heiM, fenM, huangM and taoM are applied by QueDing. Sub, Add and the colour handlers
        /// compare sharedMaterial.name with "hei", "fen", "huang" and "tao", so the material assets
        /// must carry those names for the confirm/cancel state to be right.
        /// </summary>
        [Foldout("kuan", true)]
        public Material heiM;

        public Material fenM;
        public Material huangM;
        public Material taoM;
        /// <summary>
        /// Blank material that every point is reset to in OnStart, ClickApp and Cancel.
        /// </summary>
        public Material dM;
        /// <summary>
        /// Holds the seven points addressed by _Index 0..6; each GameObject name must be a key of
        /// _Compare, or the lookup in QueDing throws KeyNotFoundException.
        /// </summary>
        public MeshRenderer[] dian;
        /// <summary>
        /// Highlight frames parallel to dian; only the frame at _Index is shown.
        /// </summary>
        public GameObject[] kuang;
        /// <summary>
        /// Cursor into dian and kuang, wrapped to stay in 0..6.
        /// </summary>
        private int _Index;
        /// <summary>
        /// Starts as Hei to agree with hei.Init(true) in ClickApp.
        /// </summary>
        private MiColor _MColor = MiColor.Hei;
        /// <summary>
        /// Answer key from point name to expected colour, filled in the constructor.
        /// </summary>
        private readonly Dictionary<string, MiColor> _Compare;
        /// <summary>
        /// Names of points currently painted with their expected colour, kept free of duplicates.
        /// </summary>
        private readonly List<string> _Match = new List<string>(7);

        /// <summary>
        /// Steps the cursor back, wrapping 0 to 6, and shows only that point's frame. If the point
        /// already wears the current colour's material, the toggle offers cancel; otherwise it
        /// offers confirm. For example, with _Index 0 and the current colour Hei, the cursor moves
        /// to point 6, and if that point is painted hei, cancel is offered.
        /// </summary>
        public void Sub()
        {
            _Index--;
            if (_Index < 0) _Index = 6;
            SetObjsActive(kuang, false);
            SetObjActive(kuang[_Index], true);
            switch (_MColor)
            {
                case MiColor.Huang:
                    if (dian[_Index].sharedMaterial.name == "huang")
                        toggle.ActiveCancel();
                    else
                        toggle.ActiveConfirm();
                    break;
                case MiColor.Hei:
                    if (dian[_Index].sharedMaterial.name == "hei")
                        toggle.ActiveCancel();
                    else
                        toggle.ActiveConfirm();
                    break;
                case MiColor.Fen:
                    if (dian[_Index].sharedMaterial.name == "fen")
                        toggle.ActiveCancel();
                    else
                        toggle.ActiveConfirm();
                    break;
                case MiColor.Tao:
                    if (dian[_Index].sharedMaterial.name == "tao")
                        toggle.ActiveCancel();
                    else
                        toggle.ActiveConfirm();
                    break;
            }
        }

        /// <summary>
        /// Forward counterpart of Sub: the cursor wraps from 6 back to 0, then the same material
        /// check sets confirm or cancel.
        /// </summary>
        public void Add()
        {
            _Index++;
            if (_Index > 6) _Index = 0;
            SetObjsActive(kuang, false);
            SetObjActive(kuang[_Index], true);
            switch (_MColor)
            {
                case MiColor.Huang:
                    if (dian[_Index].sharedMaterial.name == "huang")
                        toggle.ActiveCancel();
                    else
                        toggle.ActiveConfirm();
                    break;
                case MiColor.Hei:
                    if (dian[_Index].sharedMaterial.name == "hei")
                        toggle.ActiveCancel();
                    else
                        toggle.ActiveConfirm();
                    break;
                case MiColor.Fen:
                    if (dian[_Index].sharedMaterial.name == "fen")
                        toggle.ActiveCancel();
                    else
                        toggle.ActiveConfirm();
                    break;
                case MiColor.Tao:
                    if (dian[_Index].sharedMaterial.name == "tao")
                        toggle.ActiveCancel();
                    else
                        toggle.ActiveConfirm();
                    break;
            }
        }

        /// <summary>
        /// Returns the current point to dM, offers confirm again, and drops the point from _Match
        /// so the finish count falls with it.
        /// </summary>
        public void Cancel()
        {
            SetSharedMaterial(dian[_Index], dM);
            if (toggle)
            {
                toggle.ActiveConfirm();
            }

            if (_Match.Contains(dian[_Index].name))
            {
                _Match.Remove(dian[_Index].name);
            }
        }

        /// <summary>
        /// Paints the current point with the material for _MColor, then checks it against _Compare.
        /// </summary>
        public void QueDing()
        {
            if (toggle)
            {
                toggle.ActiveCancel();
            }

            var mesh = dian[_Index];
            switch (_MColor)
            {
                case MiColor.Huang:
                    SetSharedMaterial(mesh, huangM);
                    break;
                case MiColor.Hei:
                    SetSharedMaterial(mesh, heiM);
                    break;
                case MiColor.Fen:
                    SetSharedMaterial(mesh, fenM);
                    break;
                case MiColor.Tao:
                    SetSharedMaterial(mesh, taoM);
                    break;
            }

            // For example, point "2" painted Tao is added to _Match and opens TipPanel with 0.
            // Painted Hei, it is removed and TipPanel opens with 1, so repainting a correct point
            // wrongly costs its match.
            if (_Compare[mesh.name] == _MColor)
            {
                if (!_Match.Contains(mesh.name))
                {
                    _Match.Add(mesh.name);
                }

                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else
            {
                if (_Match.Contains(mesh.name))
                {
                    _Match.Remove(mesh.name);
                }

                OpenUIView(UIPanelName.TipPanel, 1);
            }

            // Because _Match holds no duplicates, a count of seven means every point is correct at
            // the same moment.
            if (_Match.Count >= 7)
            {
                CloseUIView(UIPanelName.OperatePanel);
                SetObjActive(milaoshu, true);
                SetObjsActive(kuang, false);
                StopAllAnim();
                PlayAnim("anim7", 0.5f);
                // Starts the coroutine by its method name, so renaming R breaks this call without
                // a compile error.
                StartCoroutine("R");
            }
        }

        /// <summary>
        /// In concept mode, progress p hides anim(p+3) and shows anim(p+2).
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
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            // The video belongs to anim6, so it is stopped before that page is
                            // hidden.
                            if (video)
                            {
                                video.Stop();
                            }

                            SetObjActive(anim6, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        // Resets everything first, which also closes the exercise panels, then
                        // re-shows anim6 and restarts the video after the tween.
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6, true);
                            var t = DOShowCharacter(1, 0.5f, true);
                            t?.OnComplete(() =>
                            {
                                if (video)
                                {
                                    video.Play();
                                }
                            });
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// In concept mode, progress p hides anim(p+1) and shows anim(p+2); at 4 it reaches anim6.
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
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, true);
                            var t = DOShowCharacter(1, 0.5f, true);
                            // The null-conditional skips the callback, and so the video, when no
                            // tween is returned.
                            t?.OnComplete(() =>
                            {
                                if (video)
                                {
                                    video.Play();
                                }
                            });
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Common reset run at the start of each mode. StopAllCoroutines cancels a pending R so it
        /// cannot restart the exercise later. It also kills tweens on m_Character, hides every page
        /// and the exercise, stops the video and closes both panels.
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
            if (video)
            {
                video.Stop();
            }

            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// Fully resets the exercise: cursor to 0, colour to Hei, matches cleared, finish animation
        /// stopped, every point set to dM and only the first frame shown. The operate panel opens
        /// only once the show tween completes.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            _Index = 0;
            _MColor = MiColor.Hei;
            _Match.Clear();
            toggle.Init();
            hei.Init(true);
            huang.Init();
            tao.Init();
            fen.Init();
            StopAllAnim();
            SetObjActive(milaoshu, false);
            SetObjsActive(kuang, false);
            SetObjActive(app, true);
            SetObjActive(kuang[0], true);
            SetSharedMaterials(dian, dM);
            var t = DOShowCharacter(1, 0.5f);
            t?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// The colour listeners are wired only when all four colour toggles are assigned. Pages 2
        /// to 6 and the exercise are hidden here, while anim1 keeps its scene state.
        /// </summary>
        protected override void OnStart()
        {
            if (video)
            {
                video.source = VideoSource.Url;
                video.url = UnityTool.StreamingAssetsFullPath("startApp.mp4");
            }

            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }

            if (hei && huang && tao && fen)
            {
                hei.onBtnClick.AddListener(Hei);
                huang.onBtnClick.AddListener(Huang);
                tao.onBtnClick.AddListener(Tao);
                fen.onBtnClick.AddListener(Fen);
            }

            if (toggle)
            {
                toggle.onSubHandler.AddListener(Sub);
                toggle.onAddHandler.AddListener(Add);
                toggle.onConfirmHandler.AddListener(QueDing);
                toggle.onCancelHandler.AddListener(Cancel);
            }

            SetSharedMaterials(dian, dM);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Each colour handler sets _MColor and refreshes the toggle with the same material-name
        /// check used in Sub and Add.
        /// </summary>
        private void Fen()
        {
            _MColor = MiColor.Fen;
            if (dian[_Index].sharedMaterial.name == "fen")
                toggle.ActiveCancel();
            else
                toggle.ActiveConfirm();
        }

        private void Tao()
        {
            _MColor = MiColor.Tao;
            if (dian[_Index].sharedMaterial.name == "tao")
                toggle.ActiveCancel();
            else
                toggle.ActiveConfirm();
        }

        private void Hei()
        {
            _MColor = MiColor.Hei;
            if (dian[_Index].sharedMaterial.name == "hei")
                toggle.ActiveCancel();
            else
                toggle.ActiveConfirm();
        }

        private void Huang()
        {
            _MColor = MiColor.Huang;
            if (dian[_Index].sharedMaterial.name == "huang")
                toggle.ActiveCancel();
            else
                toggle.ActiveConfirm();
        }

        /// <summary>
        /// Five seconds after the finish it opens TipPanel with 2, and five seconds later it
        /// restarts the exercise; entering another mode first cancels it through InitCharacter.
        /// </summary>
        private IEnumerator R()
        {
            yield return new WaitForSeconds(5);
            OpenUIView(UIPanelName.TipPanel, 2);
            yield return new WaitForSeconds(5);
            ClickApp();
        }

        /// <summary>
        /// Builds the answer key for points "1" to "7": four Hei, one Tao, one Fen and one Huang.
        /// </summary>
        public PointLinePlaneBodyIController()
        {
            _Compare = new Dictionary<string, MiColor>(7)
            {
                { "1", MiColor.Hei },
                { "2", MiColor.Tao },
                { "3", MiColor.Hei },
                { "4", MiColor.Hei },
                { "5", MiColor.Fen },
                { "6", MiColor.Hei },
                { "7", MiColor.Huang }
            };
        }
    }
}
