/*
 * Drives a Unity scene for a step-by-step demonstration in three modes: Introduce, Concept and
 * App. Each mode entry first calls InitCharacter to return the managed objects to a base state,
 * then shows its own objects and plays named animation clips. Concept steps are driven by the base
 * class's left and right buttons, and Concept step 0 also runs a timed highlight chain. App mode
 * steps through clips with the Add and Sub buttons, tracking the current clip in index and the
 * furthest one reached in step, and sends step out through showCount. A pointer press and release
 * on the scene measures how far check moved and writes readings to _ShowPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using HighlightPlus;
using DRASALOR.Core;
using DG.Tweening;

namespace DRASALOR.App
{
    /// <summary>
    /// Overrides the button, mode and start hooks of PhysicsCharacterBase. ClickIntroduce,
    /// ClickConcept, ClickApp and OnStart each call InitCharacter before changing what is shown.
    /// </summary>
    public class GravityAndMassController : PhysicsCharacterBase
    {
        #region 公有变量
        [Foldout(" GravityAndMass Params", true)]
        public float characterScale = 1f;
        // 场景
        public GameObject changjing_1;
        public GameObject heiban;
        public GameObject shiyanqicai;
        public GameObject shiyanzhuo;
        public GameObject showCeLijiInfo;
        public GameObject mainPanel;
        public GameObject caoZuoTag;
        public GameObject reportTag;
        // 控件hint
        public HighlightEffect tiejiataiH;
        public HighlightEffect celijiH;
        public HighlightEffect famaH;
        #endregion

        #region 私有变量
        [Foldout("实验", true)]
        public FloatRange r = new FloatRange(0.03947086f, 0.01456496f);
        public Transform check;
        public Material rectMat;
        public Color rectColor = Color.green;
        private bool drawRectangle = false;
        private Vector3 start = Vector3.zero;
        // 次数记录
        private int _Count = 2;
        /// <summary>
        /// Local y of check taken on pointer down and after each non-zero reading, so Up measures
        /// only the movement since the last record.
        /// </summary>
        private float _PosRecord = 0f;

        // 操作页面
        private MechanicalEfficiencyPulleyOperatePanel _OperatePanel;

        // 数据页面
        private MechanicalEfficiencyPulleyShowPanel _ShowPanel;

        // 引导页面
        private PhysicsGuidePanel _GuidePanel;

        private bool m_appInit;
        #endregion

        #region 公有函数
        /// <summary>
        /// Scrubs the cao clip chosen by _Count to normalized time f rather than playing it.
        /// </summary>
        public void Slider(float f)
        {
            switch (_Count)
            {
                case 2: SetAnimNormalizedTime("cao2", f); break;
                case 3: SetAnimNormalizedTime("cao3", f); break;
                case 4: SetAnimNormalizedTime("cao4", f); break;
            }
        }

        /// <summary>
        /// Turns the movement of check since Down into one row of readings. Swipe and pinch are
        /// re-enabled in every case, undoing Down.
        /// </summary>
        public void Up(PointerEventData e)
        {
            if (check)
            {
                // Abs makes the direction of movement irrelevant. Example: a move of exactly
                // r.Range gives 1 * 6 = 6.
                float moveLength = Mathf.Abs(_PosRecord - check.localPosition.y) / r.Range * 6f;

                // A release with no movement leaves both the panel and the record unchanged.
                if (!Mathf.Approximately(moveLength, 0f))
                {
                    if (_ShowPanel)
                    {
                        switch (_Count)
                        {
                            case 2:
                                // With moveLength 6 the values are 0.060, 0.18, 0.108 and 55.56.
                                // moveLength cancels in the last value, so case 2 always shows
                                // 55.56, case 3 shows 71.43 and case 4 shows 83.33.
                                _ShowPanel.SetString("2", 1f.ToString(), moveLength.ToString("f1"), (0.01f * moveLength * 0.5f * 2).ToString("f3"), "0.6", (0.03 * moveLength).ToString("f2"), (0.018f * moveLength).ToString("f3"), (0.01f * moveLength * 0.5f * 2 / (0.018f * moveLength) * 100).ToString("f2"));
                                break;
                            case 3:
                                _ShowPanel.SetString("3", 1.5f.ToString(), moveLength.ToString("f1"), (0.01f * moveLength * 0.5f * 3).ToString("f3"), "0.7", (0.03 * moveLength).ToString("f2"), (0.021f * moveLength).ToString("f3"), (0.01f * moveLength * 0.5f * 3 / (0.021f * moveLength) * 100).ToString("f2"));
                                break;
                            case 4:
                                _ShowPanel.SetString("4", 2f.ToString(), moveLength.ToString("f1"), (0.01f * moveLength * 0.5f * 4).ToString("f3"), "0.8", (0.03 * moveLength).ToString("f2"), (0.024f * moveLength).ToString("f3"), (0.01f * moveLength * 0.5f * 4 / (0.024f * moveLength) * 100).ToString("f2"));
                                break;
                        }
                    }
                    // Updated only after a reading, so a later Up measures from this point.
                    _PosRecord = check.localPosition.y;
                }
            }

            EnableSwipeAndPinch();
        }


        /// <summary>
        /// Starts a drag. Swipe and pinch stay disabled until Up, the cao clip chosen by _Count
        /// restarts from time 0 with StopAll, and check's y becomes the baseline.
        /// </summary>
        public void Down(PointerEventData e)
        {
            DisableSwipeAndPinch();

            switch (_Count)
            {
                case 2: PlayAnim("cao2", 0f, PlayMode.StopAll); break;
                case 3: PlayAnim("cao3", 0f, PlayMode.StopAll); break;
                case 4: PlayAnim("cao4", 0f, PlayMode.StopAll); break;
            }

            // 重置记录
            if (check)
            {
                _PosRecord = check.localPosition.y;
            }

            if (_GuidePanel)
            {
                _GuidePanel.ClosePanel();
            }
        }


        /// <summary>
        /// Lights at most one effect: 0 is celijiH, 1 is tiejiataiH and 2 is famaH. Any other
        /// index, such as the -1 used elsewhere, turns all three off.
        /// </summary>
        private void setHightlight(int index) {
            switch (index)
            {
                case 0:
                    celijiH.highlighted = true;
                    tiejiataiH.highlighted = false;
                    famaH.highlighted = false;
                    break;
                case 1:
                    celijiH.highlighted = false;
                    tiejiataiH.highlighted = true;
                    famaH.highlighted = false;
                    break;
                case 2:
                    celijiH.highlighted = false;
                    tiejiataiH.highlighted = false;
                    famaH.highlighted = true;
                    break;
                default:
                    celijiH.highlighted = false;
                    tiejiataiH.highlighted = false;
                    famaH.highlighted = false;
                    break;
            }
        }

        /// <summary>
        /// Guard for the timed highlight chain. It is set true only when Concept step 0 starts and
        /// is cleared by both button handlers and by InitCharacter, so a pending hightlight call
        /// that runs later does nothing.
        /// </summary>
        private bool m_inConcept0 = false;
        /// <summary>
        /// Handles the previous button. For progress 1 to 5 it stops all clips and resets the clip
        /// that ClickBtnRight plays at progress + 1: gouma2, gouma3, gouma4, gouma5_1, then jielun.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            m_inConcept0 = false;
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;

                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // The scene is rebuilt only when shiyanqicai is not already active, so
                            // returning to step 0 from inside Concept skips InitCharacter.
                            if (!shiyanqicai.activeInHierarchy) {
                                InitCharacter();
                                SetObjActive(shiyanqicai, true);
                                SetObjActive(heiban, true);
                                SetObjActive(showCeLijiInfo, true);
                            }
                            StopAllAnim();
                            ResetAllAnim();
                            m_inConcept0 = true;
                            PlayAnim("guaceli", 0.5f, PlayMode.StopAll);
                            // The chain lights index 0 at about 2 s, index 1 at 6 s and index 2 at
                            // 8 s, then turns all off at 10 s. Each step needs m_inConcept0 to
                            // still be true.
                            Invoke("hightlight1", 2);
                            break;
                        case 1:
                            setHightlight(-1);
                            StopAllAnim();
                            ResetAnim("gouma2");
                            break;
                        case 2:
                            StopAllAnim();
                            ResetAnim("gouma3");
                            break;
                        case 3:
                            StopAllAnim();
                            ResetAnim("gouma4");
                            break;
                        case 4:
                            StopAllAnim();
                            ResetAnim("gouma5_1");
                            break;
                        case 5:
                            StopAllAnim();
                            ResetAnim("jielun");
                            break;
                        case 6:
                            // The last step replays jielun instead of resetting a later clip.
                            PlayAnim("jielun", 0.5f, PlayMode.StopAll);
                            break;
                    }
                break;

                case BtnState.App:
                    ClickApp();
                    break;

                
            }
        }

        /// <summary>
        /// Each link in the chain sets one highlight and then schedules the next by name with
        /// Invoke, so renaming these methods breaks the chain without any compile error.
        /// </summary>
        private void hightlight1() {
            if (m_inConcept0) {
                setHightlight(0);
                Invoke("hightlight2", 4);
            }
        }

        private void hightlight2() {
            if (m_inConcept0) {
                setHightlight(1);
                Invoke("hightlight3", 2);
            }
        }
        private void hightlight3() {
            if (m_inConcept0) {
                setHightlight(2);
                Invoke("hightlight4", 2);
            }

        }
        private void hightlight4() {
            if (m_inConcept0) {
                setHightlight(-1);
            }
        }

        /// <summary>
        /// Handles the next button. Before each Concept clip plays, a previous clip that is still
        /// playing has its time set to -1 and is sampled, instead of being left partway through.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            m_inConcept0 = false;
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            StopAllAnim();
                            ResetAllAnim();
                            InitCharacter();
                            m_inConcept0 = true;
                            SetObjActive(shiyanqicai, true);
                            SetObjActive(heiban, true);
                            SetObjActive(showCeLijiInfo, true);
                            PlayAnim("guaceli", 0.5f, PlayMode.StopAll);
                            Invoke("hightlight1", 2);
                            break;
                        case 1:
                            setHightlight(-1);
                            // Clears the highlight state left by the step 0 chain before gouma1
                            // plays.
                            if (IsPlaying("guaceli"))
                                SetAnimTime("guaceli", -1).Sample();
                            PlayAnim("gouma1", 0.5f, PlayMode.StopAll);
                            break;
                        case 2:
                            if (IsPlaying("gouma1")) SetAnimTime("gouma1", -1).Sample();
                            PlayAnim("gouma2", 0.5f, PlayMode.StopAll);
                            break;
                        case 3:
                            if (IsPlaying("gouma2")) SetAnimTime("gouma2", -1).Sample();
                            PlayAnim("gouma3", 0.5f, PlayMode.StopAll);
                            break;
                        case 4:
                            if (IsPlaying("gouma3")) SetAnimTime("gouma3", -1).Sample();
                            PlayAnim("gouma4", 0.5f, PlayMode.StopAll);
                            break;
                        case 5:
                            if (IsPlaying("gouma4")) SetAnimTime("gouma4", -1).Sample();
                            PlayAnim("gouma5_1", 0.5f, PlayMode.StopAll);
                            break;
                        case 6:
                            if (IsPlaying("gouma5_1")) SetAnimTime("gouma5_1", -1).Sample();
                            PlayAnim("jielun", 0.5f, PlayMode.StopAll);
                            break;
                    }
                break;

                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Kills tweens on m_Character, resets _Count and the highlight guard, and closes the open
        /// panels. Of the managed objects, only shiyanzhuo is left active. It does not touch index
        /// or step; ClickApp resets those.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);

            // 重置标志位
            _Count = 2;
            m_inConcept0 = false;

            // 关闭打开的面板
            if (_OperatePanel) _OperatePanel.ClosePanel();
            if (_GuidePanel) _GuidePanel.ClosePanel();

            SetObjActive(changjing_1, false);
            SetObjActive(heiban, false);
            SetObjActive(shiyanqicai, false);
            SetObjActive(shiyanzhuo, true);
            SetObjActive(showCeLijiInfo, false);
            SetObjActive(caoZuoTag, false);
            SetObjActive(reportTag, false);
            setHightlight(-1);
        }

        /// <summary>
        /// Refresh restarts App mode, which also zeroes index and step.
        /// </summary>
        protected override void ClickRefresh()
        {
            ClickApp();
        }

        /// <summary>
        /// Toggles reportTag. When it opens, TextResult and the line show only when step is 5, and
        /// TextInfo shows otherwise. Each dataN shows when step is at least N, so step 3 shows
        /// data1 to data3.
        /// </summary>
        protected void onReport() {
            if (!reportTag.activeInHierarchy) {
                SetObjActive(reportTag, true);
                GameObject resultGo = reportTag.transform.Find("tongjiecontent/TextResult").gameObject;
                GameObject infoGo = reportTag.transform.Find("tongjiecontent/TextInfo").gameObject;
                SetObjActive(resultGo, step == 5);
                SetObjActive(infoGo, step != 5);

                GameObject lineGo = reportTag.transform.Find("quxian/line").gameObject;
                SetObjActive(lineGo, step == 5);
                for (int nk = 1; nk < 6; nk ++) {
                    string nk_path = "table/data" + nk.ToString();
                    GameObject nkGo = reportTag.transform.Find(nk_path).gameObject;
                    SetObjActive(nkGo, step >= (nk));
                }
                PlayUIEffectMusic("PhysicsShowPanelOpen");
            }else {
                SetObjActive(reportTag, false);
            }
        }

        /// <summary>
        /// Resets the scene, stops and resets every clip, then shows the intro objects and plays
        /// yindao. OnStart's clip-end callback makes yindao loop.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();

            StopAllAnim();
            ResetAllAnim();

            GameObject RightLowerGo = mainPanel.transform.Find("RightLower").gameObject;
            if (RightLowerGo) SetObjActive(RightLowerGo, true);
            SetObjActive(changjing_1, true);
            SetObjActive(shiyanzhuo, true);
            PlayAnim("yindao", 0.5f, PlayMode.StopAll);
            DOShowCharacter(characterScale);
        }

        /// <summary>
        /// Enters Concept at step 0 like the button path does, but it does not stop or reset clips
        /// first, and it starts the highlight chain after 1 s instead of 2.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();

            GameObject RightLowerGo = mainPanel.transform.Find("RightLower").gameObject;
            if (RightLowerGo) SetObjActive(RightLowerGo, true);
            SetObjActive(shiyanqicai, true);
            SetObjActive(heiban, true);
            SetObjActive(showCeLijiInfo, true);
            m_inConcept0 = true;
            PlayAnim("guaceli", 0.5f, PlayMode.StopAll);
            DOShowCharacter(characterScale);
            Invoke("hightlight1", 1);
        }

        /// <summary>
        /// Enters App mode at clip 0 with nothing reached. Sub starts disabled and Add enabled,
        /// step 0 is sent out at once, and RightLower is hidden here while the other modes show it.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();

            StopAllAnim();
            ResetAllAnim();

            SetObjActive(shiyanqicai, true);
            SetObjActive(showCeLijiInfo, true);
            SetObjActive(heiban, true);
            SetObjActive(caoZuoTag, true);
            GameObject RightLowerGo = mainPanel.transform.Find("RightLower").gameObject;
            if (RightLowerGo) SetObjActive(RightLowerGo, false);
            index = 0;
            step = 0;
            showCount();
            setSubButton(false);
            setAddButton(true);
            PlayAnim("guaceli", 0.5f, PlayMode.StopAll);
            DOShowCharacter(characterScale);
        }

        /// <summary>
        /// Restarts the looping yindao clip after the opening animation ends.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            PlayAnim("yindao", 0.5f, PlayMode.StopAll);
        }
        #endregion

        /// <summary>
        /// Runs once. It registers the yindao loop and attaches onAdd and onSub to the buttons
        /// under caoZuoTag, then makes the callback given to ButtonUtil.AddListener reactivate
        /// caoZuoTag.
        /// </summary>
        protected override void OnStart()
        {
            // When yindao ends it is reset and played again, which keeps it looping until another
            // clip replaces it with StopAll.
            m_Animation.AddClipEndCallback("yindao", () => {
                ResetAnim("yindao");
                PlayAnim("yindao", 0.5f, PlayMode.StopAll);
            });
            InitCharacter();

            GameObject RightLowerGo = mainPanel.transform.Find("RightLower").gameObject;
            if (RightLowerGo) SetObjActive(RightLowerGo, true);
            SetObjActive(changjing_1, true);
            SetObjActive(shiyanzhuo, true);
            GameObject addGo = caoZuoTag.transform.Find("tag/left/AddButton").gameObject;
            if (addGo) {
                addGo.GetComponent<Button>().onClick.AddListener(onAdd);
            }
            GameObject subGo = caoZuoTag.transform.Find("tag/right/SubButton").gameObject;
            if (subGo) {
                subGo.GetComponent<Button>().onClick.AddListener(onSub);
            }
            ButtonUtil.AddListener((PointerEventData eventData) => {
                SetObjActive(caoZuoTag, true);
            });
            

        }

        private void onClose() {
            SetObjActive(reportTag, false);
        }

        /// <summary>
        /// Sends step, the furthest clip reached rather than the current one, with message id 3030.
        /// </summary>
        private void showCount() {

            SendIntMsg(3030, step);

        }

        private void setAddButton(bool use) {
            GameObject addGo = caoZuoTag.transform.Find("tag/left/AddButton").gameObject;
            if (addGo) {
                addGo.GetComponent<Button>().interactable = use;
            }
        }

        private void setSubButton(bool use) {
            GameObject subGo = caoZuoTag.transform.Find("tag/right/SubButton").gameObject;
            if (subGo) {
                subGo.GetComponent<Button>().interactable = use;
            }
        }

        /// <summary>
        /// index is the number of the current gouma clip (0 to 5) and step is the highest index
        /// reached since ClickApp.
        /// </summary>
        private int index = 0;
        private int step = 0;
        /// <summary>
        /// Advances one clip. The first press from index 0 cuts guaceli short and plays gouma1, and
        /// it skips the gouma0 check because index is 0.
        /// </summary>
        private void onAdd() {

            setSubButton(true);

            if (IsPlaying("guaceli")) SetAnimTime("guaceli", -1).Sample();

            string lastAnim = "gouma" + index.ToString();
            // When the previous clip is cut short, the count is sent right here, as well as by the
            // end event of the new clip.
            if (IsPlaying(lastAnim) && index > 0) {
                SetAnimTime(lastAnim, -1).Sample();
                showCount();
            }

            index ++;

            string animName = "gouma" + index.ToString();

            // Removing before adding keeps a single showCount registration per clip however often
            // that clip is replayed.
            RemoveAnimEndEvent(animName, showCount);
            PlayAnim(animName, 0.5f, PlayMode.StopAll);
            AddAnimEndEvent(animName, showCount);

            // step only grows, so going back with Sub and forward again does not lower it.
            if (index > step) step = index;

            // Clips run from gouma1 to gouma5, so Add is disabled once index reaches 5.
            if (index == 5)
                setAddButton(false);
        }

        /// <summary>
        /// Goes back one clip by resetting the current one. step is not lowered and no count is
        /// sent, so the value from showCount and the report keep the furthest clip reached. Sub is
        /// disabled again at index 0.
        /// </summary>
        private void onSub() {

            setAddButton(true);

            string animName = "gouma" + index.ToString();
            ResetAnim(animName);
            index --;

            if (index == 0) setSubButton(false);
        }
    }
}
