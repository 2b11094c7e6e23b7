/*
 * Runs an axial-symmetry lesson scene with three modes. Introduce and Concept show one of
 * anim1–anim7 at a time, and the side buttons step through them. App lets the user turn a shape
 * with a circular slider to find its symmetry axes. InitCharacter clears every mode before a Click
 * method shows its own content. In App mode the slider scrubs the selected shape's animation, the
 * check transform's rounded z angle is matched against axis angles, and releasing the slider
 * records a hit in _ListZ or _ListC and opens a TipPanel variant.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// 轴对称图形
    /// </summary>
    public class AxisymmetricController : MathCharacterBase
    {
        //正方形的对称轴:60、150、105、15
        //长方形的对称轴:60、150
        enum Type : byte
        {
            /// <summary>
            /// _T selects one of these. The Chang branch accepts two axes (60 and 150), the Zheng
            /// branch four (15, 60, 105, 150), and Yuan records nothing and only shows tip 0.
            /// </summary>
            Chang,
            Zheng,
            Yuan
        }

        /// <summary>
        /// 1号动画
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim1;

        /// <summary>
        /// 2号动画
        /// </summary>
        public GameObject anim2;

        /// <summary>
        /// 3号动画
        /// </summary>
        public GameObject anim3;

        /// <summary>
        /// 4号动画
        /// </summary>
        public GameObject anim4;

        /// <summary>
        /// 5号动画
        /// </summary>
        public GameObject anim5;

        /// <summary>
        /// 6号动画
        /// </summary>
        public GameObject anim6;

        /// <summary>
        /// 7号动画
        /// </summary>
        public GameObject anim7;

        /// <summary>
        /// App发现Object
        /// </summary>
        public GameObject app;

        /// <summary>
        /// OnStart adds two listeners to this slider, and only when it is assigned: onValueChanged
        /// moves the current shape's animation, and onPointerUp judges the reached angle.
        /// </summary>
        [Foldout("App", true)] public CircleSlider s;


        #region App

        /// <summary>
        /// Each toggle's onBtnClick switches _T to one shape, and each toggle's IsOn state decides
        /// the label alpha that Kill restores.
        /// </summary>
        public MIIIToggle toggle1, toggle2, toggle3;

        /// <summary>
        /// AZ, AC and AY hold the clips "z", "c" and "y". Each is positioned with
        /// SetAnimNormalizedTime, from 0 on reset and from the slider value afterwards.
        /// </summary>
        public Animation AZ, AC, AY;

        public GameObject zheng, chang, yuan;

        public TextMesh txtZheng, txtChang;

        /// <summary>
        /// Only localEulerAngles.z of these transforms is read, after the animation has been moved,
        /// to decide whether the shape sits on an axis.
        /// </summary>
        public Transform checkZheng, checkChang;
        /// <summary>
        /// Starts at Zheng and is set back to Zheng by ClickApp and toggle1, so the slider drives
        /// the Zheng shape by default.
        /// </summary>
        private Type _T = Type.Zheng;

        /// <summary>
        /// Holds the axis labels found for the Zheng shape as "15", "60", "105" or "150". A count
        /// of 4 ends the search, and later releases then give feedback only.
        /// </summary>
        private List<string> _ListZ = new List<string>(4);

        /// <summary>
        /// Holds the axis labels found for the Chang shape as "60" or "150". A count of 2 ends the
        /// search.
        /// </summary>
        private List<string> _ListC = new List<string>(2);


        /// <summary>
        /// These meshes turn green while the current angle is on an axis and blue otherwise.
        /// ClickApp and the toggles set them back to blue.
        /// </summary>
        public MeshRenderer meshZheng, meshChang;

        /// <summary>
        /// These are the label Text components taken from the toggles in OnStart. Kill and every
        /// hint chain use them.
        /// </summary>
        private Text txt1, txt2, txt3;

        #endregion


        /// <summary>
        /// 左侧功能按钮
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            // For Concept, each progress value makes anim(progress+2) the second argument of
            // CommonProgress, so progress 2 pairs anim5 with anim4, one object back. Progress 5
            // and 6 instead rebuild the scene with only anim7 shown.
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // SwitchTagBack(-1) runs before every Concept step, and progress 1 also calls
                    // SwitchTagBack(0), on both buttons.
                    SwitchTagBack(-1);
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim3, anim2);
                            break;
                        case 1:
                            SwitchTagBack(0);
                            CommonProgress(anim4, anim3);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4);
                            break;
                        case 3:
                            CommonProgress(anim6, anim5);
                            break;
                        case 4:
                            CommonProgress(anim7, anim6);
                            break;
                        case 5:
                        case 6:
                            InitCharacter();
                            SetObjActive(anim7);
                            DOShowCharacter(1, 0.5f);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// 右侧功能按钮
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            // This mirrors the left button: progress k pairs anim(k+1) with anim(k+2), so progress
            // 0 goes from anim1 to anim2 and progress 5 reaches anim7. This button handles App;
            // Introduce is handled only on the left.
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagBack(-1);
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2);
                            break;
                        case 1:
                            SwitchTagBack(0);
                            CommonProgress(anim2, anim3);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5);
                            break;
                        case 4:
                            CommonProgress(anim5, anim6);
                            break;
                        case 5:
                            CommonProgress(anim6, anim7);
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// This common reset is called first by every Click method. It stops tweens on m_Character,
        /// hides anim1–anim7 and app, clears the tag state and closes OperatePanel and TipPanel, so
        /// no App feedback survives a mode switch.
        /// </summary>
        public override void InitCharacter()
        {
            m_Character.DOKill();
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
            SwitchTagBack(-1);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Puts App mode into its starting state: only the Zheng shape shown at animation time 0,
        /// both lists empty, the label at 0, both meshes blue, and the slider and toggles
        /// reinitialised. Only toggle1 gets Init() without false.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            // Kill runs before the toggles are reinitialised, so the label colors it restores
            // follow the previous IsOn states until the hint chain takes over.
            Kill();
            _T = Type.Zheng;
            _ListC.Clear();
            _ListZ.Clear();
            if (toggle1) toggle1.Init();
            if (toggle2) toggle2.Init(false);
            if (toggle3) toggle3.Init(false);
            if (s) s.Init();
            SetObjActive(app);
            SetObjActive(zheng);
            SetObjActive(chang, false);
            SetObjActive(yuan, false);
            // Stop, play, then set normalized time 0, so the Zheng animation is parked on its
            // first frame.
            StopAnim(AZ, "z");
            PlayAnim(AZ, "z", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime(AZ, "z", 0);
            SetText(txtZheng, $"找到了正方形的0条对称轴");
            SetSharedMaterialColor(meshChang, Color.blue);
            SetSharedMaterialColor(meshZheng, Color.blue);
            // The ?. operator skips the hint when DOShowCharacter returns no tween. Otherwise
            // OperatePanel and the label hint start once the character has shown.
            DOShowCharacter(1, 0.5f, false)?.OnComplete(PlayToggleHint);
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Wires the slider and toggle listeners once and caches the toggle labels. Each listener
        /// reads _T when its event fires, so switching shapes needs no rewiring. The method ends by
        /// hiding anim2–anim7 and app, while anim1 keeps its scene state.
        /// </summary>
        protected override void OnStart()
        {
            SetMaterialColor(meshChang, Color.blue);
            SetMaterialColor(meshZheng, Color.blue);
            if (s)
            {
                // The slider value f is used directly as the normalized time of the current
                // shape's animation, so dragging scrubs the rotation.
                s.onValueChanged.AddListener(f =>
                {
                    switch (_T)
                    {
                        case Type.Chang:
                            PlayAnim(AC, "c", 0, PlayMode.StopSameLayer);
                            SetAnimNormalizedTime(AC, "c", f);
                            // Clamp keeps the angle within 0–360, and rounding gives each axis a
                            // window of roughly ±1.5 degrees: 58.5 < z < 61.5 rounds to 59–61.
                            // Each axis is matched at its angle and its angle + 180, because a
                            // half turn gives the same line. For example, 240.4 rounds to 240 and
                            // counts as axis 60, while 359.7 becomes 360 and matches nothing.
                            var c = Mathf.RoundToInt(Mathf.Clamp(checkChang.localEulerAngles.z, 0f, 360));
                            var isc = (c == 59 || c == 60 || c == 61 || c == 239 || c == 240 ||
                                       c == 241 || c == 149 || c == 150 || c == 151 || c == 329 || c == 331 ||
                                       c == 330);
                            SetSharedMaterialColor(meshChang, isc ? Color.green : Color.blue);
                            break;
                        case Type.Zheng:
                            PlayAnim(AZ, "z", 0, PlayMode.StopSameLayer);
                            SetAnimNormalizedTime(AZ, "z", f);
                            // The Zheng test adds 14–16, 104–106, 194–196 and 284–286 to the Chang
                            // windows, covering four axes in eight three-degree windows.
                            var z = Mathf.RoundToInt(Mathf.Clamp(checkZheng.localEulerAngles.z, 0f, 360));
                            var isz = (z == 59 || z == 60 || z == 61 || z == 104 || z == 105 ||
                                       z == 106 || z == 149 || z == 150 || z == 151 || z == 194 || z == 195 ||
                                       z == 196 ||
                                       z == 239 || z == 240 || z == 241 || z == 284 || z == 285 || z == 286 ||
                                       z == 329 || z == 331 || z == 330 ||
                                       z == 16 || z == 14 || z == 15);
                            SetSharedMaterialColor(meshZheng, isz ? Color.green : Color.blue);
                            break;
                        case Type.Yuan:
                            // Yuan has no angle test, so every position is treated alike.
                            PlayAnim(AY, "y", 0, PlayMode.StopSameLayer);
                            SetAnimNormalizedTime(AY, "y", f);
                            break;
                    }
                });
                // On release, the handler runs the angle test again on the final position. It then
                // reports a finished search, records an axis through AddT, or reports a miss. Yuan
                // shows tip 0, and any other _T returns at once.
                s.onPointerUp.AddListener(() =>
                {
                    switch (_T)
                    {
                        default:
                            return;
                        case Type.Chang:
                            var c = Mathf.RoundToInt(Mathf.Clamp(checkChang.localEulerAngles.z, 0f, 360));
                            var isc = (c == 59 || c == 60 || c == 61 || c == 239 || c == 240 ||
                                       c == 241 || c == 149 || c == 150 || c == 151 || c == 329 || c == 331 ||
                                       c == 330);
                            SetSharedMaterialColor(meshChang, isc ? Color.green : Color.blue);
                            // Once both Chang axes are listed, a release only shows tip 1 or tip
                            // 2, depending on whether it is on an axis. Neither the list nor the
                            // label changes.
                            if (_ListC.Count == 2)
                            {
                                OpenUIView(UIPanelName.TipPanel, isc ? 1 : 2);
                                return;
                            }

                            // i1 stays 0 for a miss. The 239–241 window maps to 60 and 329–331
                            // maps to 150, so both ends of one axis give the same label.
                            var i1 = 0;
                            if (c == 59 || c == 60 || c == 61 || c == 239 || c == 240 ||
                                c == 241)
                            {
                                i1 = 60;
                            }
                            else if (c == 149 || c == 150 || c == 151 || c == 329 || c == 331 ||
                                     c == 330)
                            {
                                i1 = 150;
                            }

                            if (i1 == 0)
                            {
                                OpenUIView(UIPanelName.TipPanel, 2);
                            }
                            else
                            {
                                // AddT stores the axis label, and the label text and the
                                // completion check below read _ListC.Count afterwards.
                                _ListC.AddT(i1.ToString());
                                OpenUIView(UIPanelName.TipPanel, 1);
                            }

                            SetText(txtChang, $"找到了长方形的{_ListC.Count}条对称轴");
                            // Tip 3 opens straight after tip 1 when this release brings the count
                            // to 2.
                            if (_ListC.Count == 2)
                            {
                                OpenUIView(UIPanelName.TipPanel, 3);
                            }

                            break;
                        case Type.Zheng:
                            var z = Mathf.RoundToInt(Mathf.Clamp(checkZheng.localEulerAngles.z, 0f, 360));
                            var isz = (z == 59 || z == 60 || z == 61 || z == 104 || z == 105 ||
                                       z == 106 || z == 149 || z == 150 || z == 151 || z == 194 || z == 195 ||
                                       z == 196 ||
                                       z == 239 || z == 240 || z == 241 || z == 284 || z == 285 || z == 286 ||
                                       z == 329 || z == 331 || z == 330 ||
                                       z == 16 || z == 14 || z == 15);
                            SetSharedMaterialColor(meshZheng, isz ? Color.green : Color.blue);
                            // This is the same finished-search rule for Zheng, with a limit of 4
                            // and tips 4 and 5.
                            if (_ListZ.Count == 4)
                            {
                                OpenUIView(UIPanelName.TipPanel, isz ? 4 : 5);
                                return;
                            }
                            // For example, z = 195 maps to 15 and z = 285 to 105. Any z outside
                            // the eight windows leaves i2 at 0 and shows tip 5.
                            var i2 = 0;
                            if (z == 16 || z == 14 || z == 15 || z == 194 || z == 195 ||
                                z == 196)
                            {
                                i2 = 15;
                            }
                            else if (z == 239 || z == 240 || z == 241 ||
                                     z == 59 || z == 60 || z == 61)
                            {
                                i2 = 60;
                            }
                            else if (z == 284 || z == 285 || z == 286 || z == 104 || z == 105 ||
                                     z == 106)
                            {
                                i2 = 105;
                            }
                            else if (z == 329 || z == 331 || z == 330 || z == 149 || z == 150 ||
                                     z == 151)
                            {
                                i2 = 150;
                            }

                            if (i2 == 0)
                            {
                                OpenUIView(UIPanelName.TipPanel, 5);
                            }
                            else
                            {
                                _ListZ.AddT(i2.ToString());
                                OpenUIView(UIPanelName.TipPanel, 4);
                            }

                            SetText(txtZheng, $"找到了正方形的{_ListZ.Count}条对称轴");
                            // Tip 6 follows tip 4 when the fourth axis is reached.
                            if (_ListZ.Count == 4)
                            {
                                OpenUIView(UIPanelName.TipPanel, 6);
                            }

                            break;
                        case Type.Yuan:
                            // A release on Yuan only shows tip 0, with nothing recorded.
                            OpenUIView(UIPanelName.TipPanel, 0);
                            break;
                    }
                });
            }

            // Each toggle listener stops the label hints, closes TipPanel, shows only its shape,
            // resets the slider and that shape's animation to time 0, clears both lists and sets
            // _T. Only toggle1 and toggle2 also reset their mesh color and count label.
            if (toggle1)
            {
                // GetComponentInChildren returns the first Text under the toggle, and that Text
                // becomes the label Kill and the hints animate.
                txt1 = toggle1.GetComponentInChildren<Text>();
                toggle1.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIView(UIPanelName.TipPanel);
                    SetObjActive(zheng);
                    SetObjActive(chang, false);
                    SetObjActive(yuan, false);
                    SetSharedMaterialColor(meshZheng, Color.blue);
                    if (s) s.Init();
                    StopAnim(AZ, "z");
                    PlayAnim(AZ, "z", 0, PlayMode.StopSameLayer);
                    SetAnimNormalizedTime(AZ, "z", 0);
                    _ListC.Clear();
                    _ListZ.Clear();
                    _T = Type.Zheng;
                    SetText(txtZheng, $"找到了正方形的0条对称轴");
                });
            }

            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIView(UIPanelName.TipPanel);
                    SetObjActive(zheng, false);
                    SetObjActive(chang);
                    SetObjActive(yuan, false);
                    SetSharedMaterialColor(meshChang, Color.blue);
                    if (s) s.Init();
                    StopAnim(AC, "c");
                    PlayAnim(AC, "c", 0, PlayMode.StopSameLayer);
                    SetAnimNormalizedTime(AC, "c", 0);
                    _ListC.Clear();
                    _ListZ.Clear();
                    _T = Type.Chang;
                    SetText(txtChang, $"找到了长方形的0条对称轴");
                });
            }

            if (toggle3)
            {
                txt3 = toggle3.GetComponentInChildren<Text>();
                toggle3.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIView(UIPanelName.TipPanel);
                    SetObjActive(zheng, false);
                    SetObjActive(chang, false);
                    SetObjActive(yuan);
                    if (s) s.Init();
                    StopAnim(AY, "y");
                    PlayAnim(AY, "y", 0, PlayMode.StopSameLayer);
                    SetAnimNormalizedTime(AY, "y", 0);
                    _ListC.Clear();
                    _ListZ.Clear();
                    // The Yuan branch has no mesh or count label to reset.
                    _T = Type.Yuan;
                });
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Stops every color and scale tween on the three labels and snaps them to a resting look.
        /// A label is full-alpha cyan when its toggle IsOn and alpha 150/255 otherwise, and every
        /// label returns to scale 1. All three toggles and labels must be assigned before this
        /// runs.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();
            txt3.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt3.transform.DOKill();
            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150f / 255);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150f / 255);
            txt3.color = toggle3.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150f / 255);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
            txt3.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Opens OperatePanel and runs two chains at the same time, each made of six 0.5 s steps (3
        /// s). The color chain brightens and dims txt1, txt2 and txt3 in turn, then leaves txt1
        /// bright. The scale chain pulses each label to 1.2 and back in the same rhythm, so each
        /// label flashes and grows together.
        /// </summary>
        private void PlayToggleHint()
        {
            OpenUIView(UIPanelName.OperatePanel);
            //Toggle
            txt1.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete((() =>
            {
                txt1.DOColor(new Color(0, 1, 1, 150f / 255), 0.5f).OnComplete((() =>
                {
                    txt2.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete((() =>
                    {
                        txt2.DOColor(new Color(0, 1, 1, 150f / 255), 0.5f).OnComplete((() =>
                        {
                            txt3.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete((() =>
                            {
                                txt3.DOColor(new Color(0, 1, 1, 150f / 255), 0.5f)?.OnComplete((() =>
                                {
                                    txt1.color = new Color(0, 1, 1, 1);
                                }));
                            }));
                        }));
                    }));
                }));
            }));
            //Tween
            txt1.transform.DOScale(1.2f, 0.5f).OnComplete((() =>
            {
                txt1.transform.DOScale(1, 0.5f).OnComplete((() =>
                {
                    txt2.transform.DOScale(1.2f, 0.5f).OnComplete((() =>
                    {
                        txt2.transform.DOScale(1, 0.5f).OnComplete((() =>
                        {
                            txt3.transform.DOScale(1.2f, 0.5f).OnComplete((() =>
                            {
                                txt3.transform.DOScale(1, 0.5f);
                            }));
                        }));
                    }));
                }));
            }));
        }

        /// <summary>
        /// Continues the color chain from txt1's dimming step: five 0.5 s steps (2.5 s), also
        /// ending with txt1 bright.
        /// </summary>
        private void PlayColorHintFromFirst()
        {
            //Toggle
            txt1.DOColor(new Color(0, 1, 1, 150f / 255), 0.5f).OnComplete((() =>
            {
                txt2.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete((() =>
                {
                    txt2.DOColor(new Color(0, 1, 1, 150f / 255), 0.5f).OnComplete((() =>
                    {
                        txt3.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete((() =>
                        {
                            txt3.DOColor(new Color(0, 1, 1, 150f / 255), 0.5f)?.OnComplete((() =>
                            {
                                txt1.color = new Color(0, 1, 1, 1);
                            }));
                        }));
                    }));
                }));
            }));
        }

        /// <summary>
        /// This scale chain starts with txt1 shrinking to 1, then pulses txt2 and txt3: five 0.5 s
        /// steps.
        /// </summary>
        private void PlayScaleHintFromFirst()
        {
            txt1.transform.DOScale(1, 0.5f).OnComplete((() =>
            {
                txt2.transform.DOScale(1.2f, 0.5f).OnComplete((() =>
                {
                    txt2.transform.DOScale(1, 0.5f).OnComplete((() =>
                    {
                        txt3.transform.DOScale(1.2f, 0.5f).OnComplete((() =>
                        {
                            txt3.transform.DOScale(1, 0.5f);
                        }));
                    }));
                }));
            }));
        }

        /// <summary>
        /// Pulses txt2 and then txt3 to 1.2 and back: four 0.5 s steps (2 s).
        /// </summary>
        private void PlayScaleHintFromSecond()
        {
            txt2.transform.DOScale(1.2f, 0.5f).OnComplete((() =>
            {
                txt2.transform.DOScale(1, 0.5f).OnComplete((() =>
                {
                    txt3.transform.DOScale(1.2f, 0.5f).OnComplete((() =>
                    {
                        txt3.transform.DOScale(1, 0.5f);
                    }));
                }));
            }));
        }

        /// <summary>
        /// Shrinks txt2 to 1 and then pulses txt3: three 0.5 s steps.
        /// </summary>
        private void PlayScaleHintFromSecondShrink()
        {
            txt2.transform.DOScale(1, 0.5f).OnComplete((() =>
            {
                txt3.transform.DOScale(1.2f, 0.5f).OnComplete((() =>
                {
                    txt3.transform.DOScale(1, 0.5f);
                }));
            }));
        }

        /// <summary>
        /// Gives one pulse of txt3 to 1.2 and back, 1 s in all.
        /// </summary>
        private void PlayScaleHintFromThird()
        {
            txt3.transform.DOScale(1.2f, 0.5f).OnComplete((() => { txt3.transform.DOScale(1, 0.5f); }));
        }

        /// <summary>
        /// Returns txt3 to scale 1 over 0.5 s without starting a new pulse.
        /// </summary>
        private void ShrinkThird()
        {
            txt3.transform.DOScale(1, 0.5f);
        }
    }
}
