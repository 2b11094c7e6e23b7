/*
 * Runs a lesson scene with three flows: an introduce step that shows anim0, a concept sequence
 * that steps through anim1–anim5 using the progress value passed to ClickBtnLeft and
 * ClickBtnRight, and an app view that shows one of eight models and plays its animations. In the
 * app view, _IsDian picks between the four "Zhui" models and the four "Zhu" models. ClickModel
 * cycles the model, Dian and Mian switch between the two groups, and Up, Down, Left and Right
 * (wired to toggle in OnStart) move a row index and a column index. Each move builds an animation
 * name from the group letter, the enum value, the row and the column, and passes it to ResetAnim.
 * Every model change calls HideZhuiAndZhu first, so only one model is active, and ClickApp resets
 * all of this state each time the app view opens.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// Overrides the step hooks of MathCharacterBase; the activation, tween and panel helpers
    /// called below are not declared in this class.
    /// </summary>
    public class SolidAndPlaneGraphicsController : MathCharacterBase
    {
        /// <summary>
        /// anim0 is the introduce step and anim1–anim5 are the concept steps, shown one at a time;
        /// app is the root of the interactive view.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim0;

        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;

        /// <summary>
        /// Only one of these eight model objects is active at a time, because each switch calls
        /// HideZhuiAndZhu before activating one.
        /// </summary>
        [Foldout("App", true)]
        public GameObject sanLengZhu;

        public GameObject siLengZhu;
        public GameObject wuLengZhu;
        public GameObject liuLengZhu;

        public GameObject sanLengZhui;
        public GameObject siLengZhui;
        public GameObject wuLengZhui;
        public GameObject liuLengZhui;

        public MIIToggle toggle;

        /// <summary>
        /// Group switch buttons: dian.onBtnClick calls Dian and mian.onBtnClick calls Mian, but
        /// only when both are assigned.
        /// </summary>
        public TToggle dian, mian;
        /// <summary>
        /// true selects the _Zhui models and the "u" animation prefix; false selects the _Zhu
        /// models and the "z" prefix.
        /// </summary>
        private bool _IsDian = true;
        /// <summary>
        /// Row index: Up and Down wrap it within 0–2, and every model change resets it to 0.
        /// </summary>
        private int _Index1;
        /// <summary>
        /// Column index: 0–8 in general, but only 0–5 when the view shows WuLengZhu or LiuLengZhu
        /// in Zhu mode; 4 is the usual starting column.
        /// </summary>
        private int _Index2 = 4;
        /// <summary>
        /// _Zhui and _Zhu are always changed as a pair (San with San, Si with Si, and so on), so
        /// Dian and Mian land on the model that matches the one just shown.
        /// </summary>
        private UType _Zhui;
        private ZType _Zhu;

        /// <summary>
        /// Advances to the next model in the current group, in the order San → Si → Wu → Liu → San,
        /// and moves the other group's selector in step; the string argument is not read.
        /// </summary>
        public void ClickModel(string n)
        {
            if (_IsDian)
            {
                switch (_Zhui)
                {
                    case UType.SanLengZhui:
                        _Zhu = ZType.SiLengZhu;
                        _Zhui = UType.SiLengZhui;
                        _Index1 = 0;
                        _Index2 = 4;
                        HideZhuiAndZhu();
                        SetObjActive(siLengZhui, true);
                        // In each hard-coded name, the last two digits are the row 0 and column 4
                        // set just above, in the same form Up, Down, Left and Right build at run
                        // time.
                        ResetAnim("u104");
                        // The TipPanel argument is 0–3 for the Zhui models and 4–7 for the Zhu
                        // models, in the same model order as the switch.
                        OpenUIView(UIPanelName.TipPanel, 1);
                        break;
                    case UType.SiLengZhui:
                        _Zhu = ZType.WuLengZhu;
                        _Zhui = UType.WuLengZhui;
                        _Index1 = 0;
                        _Index2 = 4;
                        HideZhuiAndZhu();
                        SetObjActive(wuLengZhui, true);
                        ResetAnim("u204");
                        OpenUIView(UIPanelName.TipPanel, 2);
                        break;
                    case UType.WuLengZhui:
                        _Zhu = ZType.LiuLengZhu;
                        _Zhui = UType.LiuLengZhui;
                        _Index1 = 0;
                        _Index2 = 4;
                        HideZhuiAndZhu();
                        SetObjActive(liuLengZhui, true);
                        ResetAnim("u304");
                        OpenUIView(UIPanelName.TipPanel, 3);
                        break;
                    case UType.LiuLengZhui:
                        _Zhu = ZType.SanLengZhu;
                        _Zhui = UType.SanLengZhui;
                        _Index1 = 0;
                        _Index2 = 4;
                        HideZhuiAndZhu();
                        SetObjActive(sanLengZhui, true);
                        ResetAnim("u004");
                        OpenUIView(UIPanelName.TipPanel, 0);
                        break;
                }
            }
            else
            {
                // Zhu mode follows the same cycle, but the two models with the shorter 0–5 column
                // range start at other columns.
                switch (_Zhu)
                {
                    case ZType.SanLengZhu:
                        _Zhu = ZType.SiLengZhu;
                        _Zhui = UType.SiLengZhui;
                        _Index1 = 0;
                        _Index2 = 4;
                        HideZhuiAndZhu();
                        SetObjActive(siLengZhu, true);
                        ResetAnim("z104");
                        OpenUIView(UIPanelName.TipPanel, 5);
                        break;
                    case ZType.SiLengZhu:
                        _Zhu = ZType.WuLengZhu;
                        // This sets the pyramid selector to the fifth shape, matching the prism.
                        // A later switch to pyramids then shows the fifth
                        // pyramid.
                        _Zhui = UType.WuLengZhui;
                        _Index1 = 0;
                        // WuLengZhu starts at column 1 (and LiuLengZhu at column 0 below), inside
                        // their 0–5 range; the name "z201" ends in row 0, column 1.
                        _Index2 = 1;
                        HideZhuiAndZhu();
                        SetObjActive(wuLengZhu, true);
                        ResetAnim("z201");
                        OpenUIView(UIPanelName.TipPanel, 6);
                        break;
                    case ZType.WuLengZhu:
                        _Zhu = ZType.LiuLengZhu;
                        _Zhui = UType.LiuLengZhui;
                        _Index1 = 0;
                        _Index2 = 0;
                        HideZhuiAndZhu();
                        SetObjActive(liuLengZhu, true);
                        ResetAnim("z300");
                        OpenUIView(UIPanelName.TipPanel, 7);
                        break;
                    case ZType.LiuLengZhu:
                        _Zhu = ZType.SanLengZhu;
                        _Zhui = UType.SanLengZhui;
                        _Index1 = 0;
                        _Index2 = 4;
                        HideZhuiAndZhu();
                        SetObjActive(sanLengZhu, true);
                        ResetAnim("z004");
                        OpenUIView(UIPanelName.TipPanel, 4);
                        break;
                }
            }
        }

        /// <summary>
        /// Switches to the Zhui group and restarts the currently selected _Zhui model from row 0,
        /// column 4, without advancing it.
        /// </summary>
        public void Dian()
        {
            _IsDian = true;
            switch (_Zhui)
            {
                case UType.SanLengZhui:
                    _Index1 = 0;
                    _Index2 = 4;
                    HideZhuiAndZhu();
                    SetObjActive(sanLengZhui, true);
                    ResetAnim("u004");
                    OpenUIView(UIPanelName.TipPanel, 0);
                    break;
                case UType.SiLengZhui:
                    _Index1 = 0;
                    _Index2 = 4;
                    HideZhuiAndZhu();
                    SetObjActive(siLengZhui, true);
                    ResetAnim("u104");
                    OpenUIView(UIPanelName.TipPanel, 1);
                    break;
                case UType.WuLengZhui:
                    _Index1 = 0;
                    _Index2 = 4;
                    HideZhuiAndZhu();
                    SetObjActive(wuLengZhui, true);
                    ResetAnim("u204");
                    OpenUIView(UIPanelName.TipPanel, 2);
                    break;
                case UType.LiuLengZhui:
                    _Index1 = 0;
                    _Index2 = 4;
                    HideZhuiAndZhu();
                    SetObjActive(liuLengZhui, true);
                    ResetAnim("u304");
                    OpenUIView(UIPanelName.TipPanel, 3);
                    break;
            }
        }

        /// <summary>
        /// Switches to the Zhu group and restarts the current _Zhu model, using the same starting
        /// columns as ClickModel: 4, 4, 1 and 0.
        /// </summary>
        public void Mian()
        {
            _IsDian = false;
            switch (_Zhu)
            {
                case ZType.SanLengZhu:
                    _Index1 = 0;
                    _Index2 = 4;
                    HideZhuiAndZhu();
                    SetObjActive(sanLengZhu, true);
                    ResetAnim("z004");
                    OpenUIView(UIPanelName.TipPanel, 4);
                    break;
                case ZType.SiLengZhu:
                    _Index1 = 0;
                    _Index2 = 4;
                    HideZhuiAndZhu();
                    SetObjActive(siLengZhu, true);
                    ResetAnim("z104");
                    OpenUIView(UIPanelName.TipPanel, 5);
                    break;
                case ZType.WuLengZhu:
                    _Index1 = 0;
                    _Index2 = 1;
                    HideZhuiAndZhu();
                    SetObjActive(wuLengZhu, true);
                    ResetAnim("z201");
                    OpenUIView(UIPanelName.TipPanel, 6);
                    break;
                case ZType.LiuLengZhu:
                    _Index1 = 0;
                    _Index2 = 0;
                    HideZhuiAndZhu();
                    SetObjActive(liuLengZhu, true);
                    ResetAnim("z300");
                    OpenUIView(UIPanelName.TipPanel, 7);
                    break;
            }
        }

        /// <summary>
        /// Moves one row forward, wrapping 2 → 0, keeps the column, and plays the animation for the
        /// new position.
        /// </summary>
        public void Up()
        {
            _Index1++;
            if (_Index1 > 2)
            {
                _Index1 = 0;
            }

            if (_IsDian)
            {
                // Row 1 reads the column mirrored: with _Index2 = 3, row 0 gives suffix "03", but
                // row 1 gives 8 − 3 = 5, so suffix "15".
                ResetAnim($"u{(int)_Zhui}{_Index1}{(_Index1 == 1 ? 8 - _Index2 : _Index2)}");
            }
            else if (_Zhu == ZType.WuLengZhu || _Zhu == ZType.LiuLengZhu)
            {
                // For the two models with the short range, row 1 mirrors against 5 instead: with
                // _Index2 = 1, row 1 gives 5 − 1 = 4, so suffix "14".
                ResetAnim($"z{(int)_Zhu}{_Index1}{(_Index1 == 1 ? 5 - _Index2 : _Index2)}");
            }
            else
            {
                ResetAnim($"z{(int)_Zhu}{_Index1}{(_Index1 == 1 ? 8 - _Index2 : _Index2)}");
            }
        }

        /// <summary>
        /// Moves one row back, wrapping 0 → 2; the name is built exactly as in Up.
        /// </summary>
        public void Down()
        {
            _Index1--;
            if (_Index1 < 0)
            {
                _Index1 = 2;
            }

            if (_IsDian)
            {
                ResetAnim($"u{(int)_Zhui}{_Index1}{(_Index1 == 1 ? 8 - _Index2 : _Index2)}");
            }
            else if (_Zhu == ZType.WuLengZhu || _Zhu == ZType.LiuLengZhu)
            {
                ResetAnim($"z{(int)_Zhu}{_Index1}{(_Index1 == 1 ? 5 - _Index2 : _Index2)}");
            }
            else
            {
                ResetAnim($"z{(int)_Zhu}{_Index1}{(_Index1 == 1 ? 8 - _Index2 : _Index2)}");
            }
        }

        /// <summary>
        /// Moves one column back and keeps the row; the wrap target depends on the group and the
        /// model, because the column range does.
        /// </summary>
        public void Left()
        {
            if (_IsDian)
            {
                _Index2--;
                if (_Index2 < 0)
                {
                    _Index2 = 8;
                }

                ResetAnim($"u{(int)_Zhui}{_Index1}{(_Index1 == 1 ? 8 - _Index2 : _Index2)}");
            }
            else if (_Zhu == ZType.WuLengZhu || _Zhu == ZType.LiuLengZhu)
            {
                // Going below 0 wraps to 5 here, the top of the short range, so the mirrored value
                // 5 − _Index2 never goes negative.
                _Index2--;
                if (_Index2 < 0)
                {
                    _Index2 = 5;
                }

                ResetAnim($"z{(int)_Zhu}{_Index1}{(_Index1 == 1 ? 5 - _Index2 : _Index2)}");
            }
            else
            {
                _Index2--;
                if (_Index2 < 0)
                {
                    _Index2 = 8;
                }

                ResetAnim($"z{(int)_Zhu}{_Index1}{(_Index1 == 1 ? 8 - _Index2 : _Index2)}");
            }
        }

        /// <summary>
        /// Moves one column forward, wrapping past the top of the current range (8, or 5 for
        /// WuLengZhu and LiuLengZhu in Zhu mode) back to 0.
        /// </summary>
        public void Right()
        {
            if (_IsDian)
            {
                _Index2++;
                if (_Index2 > 8)
                {
                    _Index2 = 0;
                }

                ResetAnim($"u{(int)_Zhui}{_Index1}{(_Index1 == 1 ? 8 - _Index2 : _Index2)}");
            }
            else if (_Zhu == ZType.WuLengZhu || _Zhu == ZType.LiuLengZhu)
            {
                _Index2++;
                if (_Index2 > 5)
                {
                    _Index2 = 0;
                }

                ResetAnim($"z{(int)_Zhu}{_Index1}{(_Index1 == 1 ? 5 - _Index2 : _Index2)}");
            }
            else
            {
                _Index2++;
                if (_Index2 > 8)
                {
                    _Index2 = 0;
                }

                ResetAnim($"z{(int)_Zhu}{_Index1}{(_Index1 == 1 ? 8 - _Index2 : _Index2)}");
            }
        }

        /// <summary>
        /// For a concept step going back with progress p, anim(p+1) is shown and anim(p+2) is
        /// hidden; for example, p = 2 hides anim4 and shows anim3.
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
                            SetObjActive(anim2, false);
                            SetObjActive(anim1);
                            DOShowCharacter();
                            break;

                        case 1:
                            SetObjActive(anim3, false);
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;

                        case 2:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3);
                            DOShowCharacter();
                            break;

                        case 3:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;

                        case 4:
                            // Progress 4 resets the whole scene (all anims, app and both panels)
                            // and then shows anim5 at full scale without the show tween.
                            InitCharacter();
                            SetScale(m_Character, Vector3.one);
                            SetObjActive(anim5);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// For a concept step going forward with progress p, anim(p) is hidden and anim(p+1) is
        /// shown; any other state except App is ignored.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim0, false);
                            SetObjActive(anim1);
                            DOShowCharacter();
                            break;

                        case 1:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;

                        case 2:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3);
                            DOShowCharacter();
                            break;

                        case 3:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;

                        case 4:
                            // Stops the character's tween before forcing full scale, so a running
                            // show animation cannot change the scale afterwards.
                            DOKill(m_Character, false);
                            SetScale(m_Character, Vector3.one);
                            SetObjActive(anim4, false);
                            SetObjActive(anim5);
                            break;
                    }

                    break;

                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Hides every step object and the app root and closes both panels; the eight models stay
        /// as they were, and HideZhuiAndZhu is what clears them.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            SetObjActive(anim0, false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);

            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim0);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// Puts the view in its start state: Zhui mode, the San models selected, row 0 and column
        /// 4, with the toggles re-initialised to match.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            toggle.Init(false);
            dian.Init();
            mian.Init(false);

            _IsDian = true;
            _Index1 = 0;
            _Index2 = 4;
            _Zhui = UType.SanLengZhui;
            _Zhu = ZType.SanLengZhu;
            SetObjActive(app, true);
            HideZhuiAndZhu();
            SetObjActive(sanLengZhui, true);
            ResetAnim("u004");
            // OperatePanel opens only when the show tween completes; if DOShowCharacter returns
            // null, the panel is not opened at all.
            DOShowCharacter(1, 0.5f)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Connects the direction and group handlers and hides the scene except anim0, which keeps
        /// whatever active state it has in the scene.
        /// </summary>
        protected override void OnStart()
        {
            // The Animation component is taken from app, and only when app is assigned.
            if (app)
                m_Animation = app.GetComponent<Animation>();

            if (toggle)
            {
                toggle.onDownHandler.AddListener(Down);
                toggle.onUpHandler.AddListener(Up);
                toggle.onLeftHandler.AddListener(Left);
                toggle.onRightHandler.AddListener(Right);
            }

            if (dian && mian)
            {
                dian.onBtnClick.AddListener(Dian);
                mian.onBtnClick.AddListener(Mian);
            }

            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            HideZhuiAndZhu();
        }

        /// <summary>
        /// Deactivates all eight models; callers then activate exactly one.
        /// </summary>
        private void HideZhuiAndZhu()
        {
            SetObjActive(sanLengZhu, false);
            SetObjActive(siLengZhu, false);
            SetObjActive(wuLengZhu, false);
            SetObjActive(liuLengZhu, false);
            SetObjActive(sanLengZhui, false);
            SetObjActive(siLengZhui, false);
            SetObjActive(wuLengZhui, false);
            SetObjActive(liuLengZhui, false);
        }
    }
}
