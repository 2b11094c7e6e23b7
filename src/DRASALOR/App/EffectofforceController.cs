/*
 * Runs a Unity physics teaching scene, built on PhysicsCharacterBase, with introduce, concept and
 * app modes. Each mode entry first calls InitCharacter, which hides the scene objects and tags,
 * closes the operate and guide panels and resets the image animation; the mode then shows its own
 * objects and starts its clips. Concept mode moves through progress steps 0 to 3 from the left and
 * right buttons, and each step switches named children of daogui on or off. App mode shows the
 * experiment objects and passes this controller to their EffectofforceCubeMove components. Pointer
 * handlers Down, Slider and Up scrub a clip and, on release, write computed figures to the show
 * panel.
 */
using System;
using DRASALOR.Core;
using DRASALOR.App;
using DRASALOR.App.Effectofforce;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class EffectofforceController : PhysicsCharacterBase
    {
        /// <summary>
        /// Scale passed to DOShowCharacter each time a mode finishes setting up its scene.
        /// </summary>
        [Foldout(" Effectofforce Params", true)]
        public float characterScale = 1f;
        public GameObject daogui;
        public GameObject tanhuang_changjing;
        public GameObject xiangpini;
        public GameObject shiyanzhuo;
        /// <summary>
        /// Concept step 0 shows this tag, step 1 shows citieTag and step 2 shows tieqiuTag;
        /// InitCharacter hides all three.
        /// </summary>
        public GameObject tanhuangTag;
        public GameObject citieTag;
        public GameObject tieqiuTag;
        public GameObject shiyanObj;
        /// <summary>
        /// Hidden by InitCharacter and shown only by ClickApp; its clickBtn child is wired in
        /// OnStart and hidden again by onClickTieQiu.
        /// </summary>
        public GameObject extMainPanel;
        public GameObject worldFrame;
        /// <summary>
        /// Separate Animation for the image clips (image1 to image3); InitCharacter stops and
        /// resets it apart from the main animation.
        /// </summary>
        public Animation m_imageAnimation;
        [Foldout("实验", true)]
        public FloatRange r = new FloatRange(0.03947086f, 0.01456496f);
        /// <summary>
        /// Its local y position is sampled on press and compared on release to measure how far it
        /// moved.
        /// </summary>
        public Transform check;
        public Material rectMat;
        public Color rectColor = Color.green;
        // 全局
        private bool drawRectangle = false;
        private Vector3 start = Vector3.zero;
        /// <summary>
        /// Chooses both the clip (cao2, cao3 or cao4) and the result row in Up; InitCharacter sets
        /// it back to 2.
        /// </summary>
        private int _Count = 2;
        /// <summary>
        /// Local y of check at the last press, or at the last release that moved it; Up measures
        /// distance from this value.
        /// </summary>
        private float _PosRecord;

        private MechanicalEfficiencyPulleyOperatePanel _OperatePanel;
        private MechanicalEfficiencyPulleyShowPanel _ShowPanel;
        private PhysicsGuidePanel _GuidePanel;

        private bool m_appInit = false;

        #region 键鼠动作

        // 滑动条
        public void Slider(float f)
        {
            // Scrubs rather than plays: the slider value is passed as the normalized time of the
            // clip that matches _Count, and any other count is ignored.
            switch (_Count)
            {
                case 2:
                    SetAnimNormalizedTime("cao2", f);
                    break;
                case 3:
                    SetAnimNormalizedTime("cao3", f);
                    break;
                case 4:
                    SetAnimNormalizedTime("cao4", f);
                    break;
                default:
                    break;
            }
        }

        // 抬起
        public void Up(PointerEventData e)
        {
            if (check)
            {
                // Distance moved since the press, divided by r.Range and scaled by 6; the sign is
                // dropped, so moving up or down gives the same figures.
                float absDis = Mathf.Abs(_PosRecord - check.localPosition.y) / r.Range * 6;
                // A release without movement changes nothing, which keeps the last figures and
                // also avoids a 0/0 in the ratio below.
                if (!Mathf.Approximately(absDis, 0.0f))
                {
                    if (_ShowPanel)
                    {
                        // Each row shows the count, half the count, the distance, then 0.005 times
                        // count times distance, a fixed factor k, 0.03 times distance, 0.03 times
                        // k times distance, and the ratio of the two products as a percent. With
                        // absDis 2 and count 2: "2.0", 0.01*2*0.5*2 = "0.020", "0.6", "0.06",
                        // 0.03*0.6*2 = "0.036", and 0.020/0.036*100 = "55.56".
                        switch (_Count)
                        {
                            case 2:
                                // The percent does not depend on distance: 0.005*2/(0.03*0.6)*100
                                // is 55.56 here, and the same sum gives 71.43 for count 3 and
                                // 83.33 for count 4.
                                _ShowPanel.SetString("2", 1f.ToString(), absDis.ToString("f1"), (0.01f * absDis * 0.5f * 2).ToString("f3"), "0.6",
                                    (0.03 * absDis).ToString("f2"), (0.03f * 0.6f * absDis).ToString("f3"), (0.01f * absDis * 0.5f * 2 / (0.03f * 0.6f * absDis) * 100).ToString("f2"));
                                break;
                            case 3:
                                _ShowPanel.SetString("3", 1.5f.ToString(), absDis.ToString("f1"), (0.01f * absDis * 0.5f * 3).ToString("f3"), "0.7",
                                    (0.03 * absDis).ToString("f2"), (0.03f * 0.7f * absDis).ToString("f3"), (0.01f * absDis * 0.5f * 3 / (0.03f * 0.7f * absDis) * 100).ToString("f2"));
                                break;
                            case 4:
                                _ShowPanel.SetString("4", 2f.ToString(), absDis.ToString("f1"), (0.01f * absDis * 0.5f * 4).ToString("f3"), "0.8",
                                    (0.03 * absDis).ToString("f2"), (0.03f * 0.8f * absDis).ToString("f3"), (0.01f * absDis * 0.5f * 4 / (0.03f * 0.8f * absDis) * 100).ToString("f2"));
                                break;
                            default:
                                break;
                        }
                    }

                    // Moves the baseline only after a real move, so the next release measures from
                    // this position unless Down samples a new one first.
                    _PosRecord = check.localPosition.y;
                }
            }

            // Pairs with DisableSwipeAndPinch in Down, so those gestures stay off only from press
            // to release.
            EnableSwipeAndPinch();
        }

        // 按下
        public void Down(PointerEventData e)
        {
            // Turned back on in Up; a press with no matching release leaves swipe and pinch off.
            DisableSwipeAndPinch();

            switch (_Count)
            {
                case 2:
                    // Restarts the clip for the current count at time 0 with StopAll, so Slider
                    // then scrubs a clip that is already playing from the start.
                    PlayAnim("cao2", 0, PlayMode.StopAll);
                    break;
                case 3:
                    PlayAnim("cao3", 0, PlayMode.StopAll);
                    break;
                case 4:
                    PlayAnim("cao4", 0, PlayMode.StopAll);
                    break;
                default:
                    break;
            }

            // Sets the baseline for Up; without a press first, Up compares against 0 or the last
            // stored position.
            if (check)
                _PosRecord = check.localPosition.y;

            if (_GuidePanel)
                _GuidePanel.ClosePanel();
        }

        #endregion

        #region 重写

        /// <summary>
        /// Left button handler. Introduce and App repeat their mode setup, and Concept rebuilds the
        /// scene for the given progress step. Progress values other than 0 to 3 do nothing.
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
                            // Step 0 rebuilds the scene only when xiangpini is inactive, so
                            // calling it again while that scene is shown just replays tanhuang and
                            // image1 without a reset.
                            if (!xiangpini.activeInHierarchy)
                            {
                                InitCharacter();
                                StopAllAnim();
                                ResetAllAnim();
                                SetObjActive(xiangpini, true);
                                SetObjActive(tanhuang_changjing, true);
                            }

                            SetObjActive(worldFrame, true);
                            SetObjActive(tanhuangTag, true);
                            PlayAnim("tanhuang", 0.3f, PlayMode.StopAll);
                            // The image clip's layer is set before it plays with StopAll; each
                            // concept step except 3 sets its own clip on layer 2 this way.
                            SetAnimLayer(m_imageAnimation, "image1", 2);
                            PlayAnim(m_imageAnimation, "image1", 0.5f, PlayMode.StopAll);
                            break;
                        case 1:
                            InitCharacter();
                            StopAllAnim();
                            ResetAllAnim();

                            SetObjActive(daogui, true);
                            SetObjActive(worldFrame, true);
                            SetObjActive(citieTag, true);

                            // Step 1 hides polySurface3, tieqiu1 and xian1 and shows xian and
                            // tieqiu before the citie clip runs.
                            GameObject poly3 = daogui.transform.Find("polySurface3").gameObject;
                            if (poly3)
                                SetObjActive(poly3, false);

                            GameObject tieqiu1 = daogui.transform.Find("tieqiu1").gameObject;
                            if (tieqiu1)
                                SetObjActive(tieqiu1, false);

                            GameObject xian1 = daogui.transform.Find("xian1").gameObject;
                            if (xian1)
                                SetObjActive(xian1, false);

                            GameObject xian = daogui.transform.Find("xian").gameObject;
                            if (xian)
                                SetObjActive(xian, true);

                            GameObject tieqiu = daogui.transform.Find("tieqiu").gameObject;
                            if (tieqiu)
                                SetObjActive(tieqiu, true);

                            PlayAnim("citie", 0.5f, PlayMode.StopAll);
                            SetAnimLayer(m_imageAnimation, "image2", 2);
                            PlayAnim(m_imageAnimation, "image2", 0.5f, PlayMode.StopAll);
                            break;
                        case 2:
                            InitCharacter();
                            StopAllAnim();
                            ResetAllAnim();

                            SetObjActive(daogui, true);
                            SetObjActive(worldFrame, true);
                            SetObjActive(tieqiuTag, true);

                            // Step 2 is the same as step 1 except that polySurface3 is shown; it
                            // also uses tieqiuTag and the tieqiu1 clip.
                            GameObject poly3012 = daogui.transform.Find("polySurface3").gameObject;
                            if (poly3012)
                                SetObjActive(poly3012, true);

                            GameObject tieqiu112 = daogui.transform.Find("tieqiu1").gameObject;
                            if (tieqiu112)
                                SetObjActive(tieqiu112, false);

                            GameObject xian112 = daogui.transform.Find("xian1").gameObject;
                            if (xian112)
                                SetObjActive(xian112, false);

                            GameObject xian12 = daogui.transform.Find("xian").gameObject;
                            if (xian12)
                                SetObjActive(xian12, true);

                            GameObject tieqiu12 = daogui.transform.Find("tieqiu").gameObject;
                            if (tieqiu12)
                                SetObjActive(tieqiu12, true);

                            PlayAnim("tieqiu1", 0.5f, PlayMode.StopAll);
                            SetAnimLayer(m_imageAnimation, "image3", 2);
                            PlayAnim(m_imageAnimation, "image3", 0.5f, PlayMode.StopAll);
                            break;
                        // Step 3 skips ResetAllAnim and shows neither worldFrame, a tag nor an
                        // image clip. It swaps the ball and string children, showing tieqiu1 and
                        // xian1 and hiding tieqiu and xian.
                        case 3:
                            InitCharacter();
                            StopAllAnim();

                            SetObjActive(daogui, true);

                            GameObject poly301 = daogui.transform.Find("polySurface3").gameObject;
                            if (poly301)
                                SetObjActive(poly301, true);

                            GameObject tieqiu11 = daogui.transform.Find("tieqiu1").gameObject;
                            if (tieqiu11)
                                SetObjActive(tieqiu11, true);

                            GameObject tieqiu10 = daogui.transform.Find("tieqiu").gameObject;
                            if (tieqiu10)
                                SetObjActive(tieqiu10, false);

                            GameObject xian11 = daogui.transform.Find("xian1").gameObject;
                            if (xian11)
                                SetObjActive(xian11, true);

                            GameObject xian10 = daogui.transform.Find("xian").gameObject;
                            if (xian10)
                                SetObjActive(xian10, false);

                            PlayAnim("tieqiu2", 0.5f, PlayMode.StopAll);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Right button handler with the same concept steps as ClickBtnLeft. It has no Introduce
        /// case, so a right click in Introduce does nothing here.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            if (!xiangpini.activeInHierarchy)
                            {
                                InitCharacter();
                                StopAllAnim();
                                ResetAllAnim();
                                SetObjActive(xiangpini, true);
                                SetObjActive(tanhuang_changjing, true);
                            }

                            SetObjActive(worldFrame, true);
                            SetObjActive(tanhuangTag, true);
                            PlayAnim("tanhuang", 0.3f, PlayMode.StopAll);
                            SetAnimLayer(m_imageAnimation, "image1", 2);
                            PlayAnim(m_imageAnimation, "image1", 0.5f, PlayMode.StopAll);
                            break;
                        case 1:
                            InitCharacter();
                            StopAllAnim();
                            ResetAllAnim();

                            SetObjActive(daogui, true);
                            SetObjActive(worldFrame, true);
                            SetObjActive(citieTag, true);

                            GameObject poly3 = daogui.transform.Find("polySurface3").gameObject;
                            if (poly3)
                                SetObjActive(poly3, false);

                            GameObject tieqiu1 = daogui.transform.Find("tieqiu1").gameObject;
                            if (tieqiu1)
                                SetObjActive(tieqiu1, false);

                            GameObject xian1 = daogui.transform.Find("xian1").gameObject;
                            if (xian1)
                                SetObjActive(xian1, false);

                            GameObject xian = daogui.transform.Find("xian").gameObject;
                            if (xian)
                                SetObjActive(xian, true);

                            GameObject tieqiu = daogui.transform.Find("tieqiu").gameObject;
                            if (tieqiu)
                                SetObjActive(tieqiu, true);

                            PlayAnim("citie", 0.5f, PlayMode.StopAll);
                            SetAnimLayer(m_imageAnimation, "image2", 2);
                            PlayAnim(m_imageAnimation, "image2", 0.5f, PlayMode.StopAll);
                            break;
                        case 2:
                            InitCharacter();
                            StopAllAnim();
                            ResetAllAnim();

                            SetObjActive(daogui, true);
                            SetObjActive(worldFrame, true);
                            SetObjActive(tieqiuTag, true);

                            GameObject poly3012 = daogui.transform.Find("polySurface3").gameObject;
                            if (poly3012)
                                SetObjActive(poly3012, true);

                            GameObject tieqiu112 = daogui.transform.Find("tieqiu1").gameObject;
                            if (tieqiu112)
                                SetObjActive(tieqiu112, false);

                            GameObject xian112 = daogui.transform.Find("xian1").gameObject;
                            if (xian112)
                                SetObjActive(xian112, false);

                            GameObject xian12 = daogui.transform.Find("xian").gameObject;
                            if (xian12)
                                SetObjActive(xian12, true);

                            GameObject tieqiu12 = daogui.transform.Find("tieqiu").gameObject;
                            if (tieqiu12)
                                SetObjActive(tieqiu12, true);

                            PlayAnim("tieqiu1", 0.5f, PlayMode.StopAll);
                            SetAnimLayer(m_imageAnimation, "image3", 2);
                            PlayAnim(m_imageAnimation, "image3", 0.5f, PlayMode.StopAll);
                            break;
                        case 3:
                            InitCharacter();
                            StopAllAnim();

                            SetObjActive(daogui, true);

                            GameObject poly301 = daogui.transform.Find("polySurface3").gameObject;
                            if (poly301)
                                SetObjActive(poly301, true);

                            GameObject tieqiu11 = daogui.transform.Find("tieqiu1").gameObject;
                            if (tieqiu11)
                                SetObjActive(tieqiu11, true);

                            GameObject tieqiu10 = daogui.transform.Find("tieqiu").gameObject;
                            if (tieqiu10)
                                SetObjActive(tieqiu10, false);

                            GameObject xian11 = daogui.transform.Find("xian1").gameObject;
                            if (xian11)
                                SetObjActive(xian11, true);

                            GameObject xian10 = daogui.transform.Find("xian").gameObject;
                            if (xian10)
                                SetObjActive(xian10, false);

                            PlayAnim("tieqiu2", 0.5f, PlayMode.StopAll);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Baseline reset that every mode calls first. It kills tweens on m_Character, sets the
        /// count back to 2, closes the operate and guide panels and hides the scene objects, tags
        /// and panel except shiyanzhuo, which it shows. It also stops and resets the image
        /// animation, which the plain StopAllAnim and ResetAllAnim calls in the callers do not take
        /// as an argument.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character, false);

            _Count = 2;

            if (_OperatePanel)
            {
                _OperatePanel.ClosePanel();
            }

            if (_GuidePanel)
                _GuidePanel.ClosePanel();

            SetObjActive(daogui, false);
            SetObjActive(xiangpini, false);
            SetObjActive(tanhuang_changjing, false);
            SetObjActive(tanhuangTag, false);
            SetObjActive(citieTag, false);
            SetObjActive(tieqiuTag, false);
            SetObjActive(shiyanObj, false);
            SetObjActive(shiyanzhuo, true);
            SetObjActive(extMainPanel, false);
            SetObjActive(worldFrame, false);

            StopAllAnim(m_imageAnimation);
            ResetAllAnim(m_imageAnimation);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            StopAllAnim();
            ResetAllAnim();
            SetObjActive(xiangpini, true);
            SetObjActive(tanhuang_changjing, true);
            // jiantou plays on its own layer with StopSameLayer; the end callback added in OnStart
            // replays it, so it loops until another mode stops the animations.
            PlayAnim("jiantou", 1, PlayMode.StopSameLayer);
            DOShowCharacter(characterScale);
        }

        protected override void ClickConcept()
        {
            // The block below checks xiangpini after this reset and adds a second InitCharacter
            // plus a stop and reset of all animations.
            InitCharacter();

            if (!xiangpini.activeInHierarchy)
            {
                InitCharacter();
                StopAllAnim();
                ResetAllAnim();
                SetObjActive(xiangpini, true);
                SetObjActive(tanhuang_changjing, true);
            }

            PlayAnim("tanhuang", 0.3f, PlayMode.StopAll);

            SetObjActive(worldFrame, true);

            SetObjActive(tanhuangTag, true);

            SetAnimLayer(m_imageAnimation, "image1", 2);
            PlayAnim(m_imageAnimation, "image1", 0.5f, PlayMode.StopAll);

            DOShowCharacter(characterScale);
        }

        void onClose()
        {
        }

        /// <summary>
        /// Swaps shiyanzhuo for shiyanObj, shows the panel and passes this controller to the
        /// EffectofforceCubeMove component on shiyanObj's tiaoxingcitie and tieqiu children.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            StopAllAnim();
            ResetAllAnim();
            SetObjActive(shiyanzhuo, false);
            SetObjActive(shiyanObj, true);

            SetObjActive(extMainPanel, true);

            // Transform.Find returns null when no child has this name, and reading .gameObject
            // from it throws before the check below runs, so the child must exist.
            GameObject tiaoxingcitie = shiyanObj.transform.Find("tiaoxingcitie").gameObject;
            if (tiaoxingcitie)
            {
                EffectofforceCubeMove cube = tiaoxingcitie.GetComponent<EffectofforceCubeMove>();

                if (cube)
                {
                    cube.SetEffectofforceController(this);
                }
            }

            GameObject tieqiu = shiyanObj.transform.Find("tieqiu").gameObject;
            if (tieqiu)
            {
                EffectofforceCubeMove cube2 = tieqiu.GetComponent<EffectofforceCubeMove>();
                if (cube2)
                {
                    cube2.SetEffectofforceController(this);
                }
            }

            DOShowCharacter(characterScale);
        }

        //显示上方一个按钮，点击按钮后与点击铁球重合
        private void onClickTieQiu()
        {
            // Sends OnMouseUp to the tieqiu child so the button has the same effect as clicking
            // the ball, then hides the button. With Unity's default SendMessage options, an error
            // is logged if no component on tieqiu has that method.
            shiyanObj.transform.Find("tieqiu").gameObject.SendMessage("OnMouseUp");
            extMainPanel.transform.Find("clickBtn").gameObject.SetActive(false);
        }

        private void showExtMainPanel()
        {

        }

        /// <summary>
        /// Calls onRefresh on the EffectofforceCubeMove components of tiaoxingcitie and tieqiu, the
        /// same two objects that ClickApp wires up.
        /// </summary>
        private void onRefresh()
        {
            GameObject tiaoxingcitie = shiyanObj.transform.Find("tiaoxingcitie").gameObject;
            if (tiaoxingcitie)
            {
                EffectofforceCubeMove cube = tiaoxingcitie.GetComponent<EffectofforceCubeMove>();

                if (cube)
                {
                    cube.onRefresh();
                }
            }

            GameObject tieqiu = shiyanObj.transform.Find("tieqiu").gameObject;
            if (tieqiu)
            {
                EffectofforceCubeMove cube2 = tieqiu.GetComponent<EffectofforceCubeMove>();
                if (cube2)
                {
                    cube2.onRefresh();
                }
            }
        }

        /// <summary>
        /// Startup order matters: the panels are fetched before ClickIntroduce, because
        /// InitCharacter closes _OperatePanel and _GuidePanel only when they are set.
        /// </summary>
        protected override void OnStart()
        {
            _OperatePanel =
                GetUIViewT<MechanicalEfficiencyPulleyOperatePanel>(UIPanelName.OperatePanel);

            _ShowPanel =
                GetUIViewT<MechanicalEfficiencyPulleyShowPanel>(UIPanelName.ShowPanel);

            _GuidePanel = GetUIViewT<PhysicsGuidePanel>(UIPanelName.GuidePanel);

            // At the end of jiantou the clip is reset and started again, making it loop; it is
            // registered once here, so the loop applies wherever jiantou plays.
            m_Animation.AddClipEndCallback("jiantou", delegate ()
            {
                ResetAnim("jiantou");
                PlayAnim("jiantou");
            });

            // The scene opens in introduce mode.
            ClickIntroduce();

            // extMainPanel must have a clickBtn child with a Button component; the listener is
            // added once here, while InitCharacter hides the panel until ClickApp shows it.
            GameObject clickBtn = extMainPanel.transform.Find("clickBtn").gameObject;

            if (clickBtn)
            {
                Button btn = clickBtn.GetComponent<Button>();

                btn.onClick.AddListener(onClickTieQiu);
            }
        }

        #endregion
    }
}
