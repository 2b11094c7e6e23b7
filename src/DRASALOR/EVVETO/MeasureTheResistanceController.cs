/*
 * Runs the resistance-measuring scene. Buttons turn a switch on and off and show a switch panel
 * and a slider panel; each step plays a clip on anim's Animation and may send a Concept message
 * carrying a progress value. Three private flags record whether the switch is closed (iskai),
 * whether the switch panel is shown (isopen) and whether the slider panel is shown (isilderopen).
 * openslider, kai, guan and showbg read and change these flags, and Update reveals the slider
 * button once iskai is set. Each mode change resets both this object and
 * MeasureTheResistanceOperatePanel through their repick methods.
 */
using UnityEngine;
using UnityEngine.UI;
using HighlightPlus;
using DG.Tweening;
using DRASALOR.Core;
using DRASALOR.App;

namespace DRASALOR.EVVETO
{
    public class MeasureTheResistanceController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)]
        public Transform anim;
        public Button btn_kaiguan;
        public Button btn_kai;
        public Button btn_guan;
        public Transform bg;
        public Transform myTip;
        public MeasureTheResistanceOperatePanel operatePanel;
        public Button btn_slider;
        public Transform bgslider;
        public Slider slider;
        private bool iskai; //正确使用闭合开关
        private bool isopen; //按键是否打开
        private bool isilderopen; //移动变阻器按键是否打开

        public Transform kaiguan;
        public Transform bianzuqi;

        /// <summary>
        /// One message object is reused for every SendParamMsg call in this class.
        /// </summary>
        private MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();

        /// <summary>
        /// There are three outcomes. With the switch on and the slider panel closed, it opens the
        /// slider panel and highlights bianzuqi. With the switch off, it only shows myTip. With the
        /// slider panel already open, it closes it. The first two also hide bg and clear isopen, so
        /// this method does not leave both panels shown.
        /// </summary>
        private void openslider()
        {
            if(iskai && !isilderopen)
            {
                bianzuqi.GetComponent<HighlightPlus.HighlightEffect>().enabled = true;
                kaiguan.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                SetObjActive(bgslider, true);
                SetObjActive(bg, false);
                isilderopen = true;
                isopen = false;
            }
            else if(iskai == false)
            {
                SetObjActive(myTip, true);
                SetObjActive(bg, false);
                isopen = false;
            }
            else if(isilderopen == true)
            {
                bianzuqi.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                kaiguan.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                SetObjActive(bgslider, false);
                isilderopen = false;
            }
        }

        /// <summary>
        /// Turning the switch off sends Concept progress 1, plays _measClose and swaps which of
        /// btn_kai and btn_guan is visible. btn_slider stays shown, because Update only ever
        /// activates it.
        /// </summary>
        private void guan()
        {
            kaiguan.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            bianzuqi.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            SendParamMsg(_MsgP, (ushort)MyEventECourse.MeasConcept, BtnState.Concept, 1);
            playAnima("_measClose", 0.2f);
            SetObjActive(btn_kai, true);
            SetObjActive(btn_guan, false);
            iskai = false;
        }

        /// <summary>
        /// Mirrors guan but sends progress 2, plays _measOpen and sets iskai. slider.value is also
        /// zeroed, so each switch-on starts the slider from 0.
        /// </summary>
        private void kai()
        {
            kaiguan.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            bianzuqi.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            SendParamMsg(_MsgP, (ushort)MyEventECourse.MeasConcept, BtnState.Concept, 2);
            playAnima("_measOpen", 0.2f);
            SetObjActive(btn_kai, false);
            SetObjActive(btn_guan, true);
            iskai = true;
            slider.value = 0;
        }

        /// <summary>
        /// Toggles bg according to isopen. Both branches keep kaiguan highlighted and clear
        /// isilderopen, and the two lines after the branches hide the slider panel and myTip in
        /// either case.
        /// </summary>
        private void showbg()
        {
            if (isopen == false)
            {
                kaiguan.GetComponent<HighlightPlus.HighlightEffect>().enabled = true;
                bianzuqi.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                SetObjActive(bg, true);
                isopen = true;
                SetObjActive(bgslider, false);
                isilderopen = false;
            }
            else if (isopen == true)
            {
                kaiguan.GetComponent<HighlightPlus.HighlightEffect>().enabled = true;
                bianzuqi.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                SetObjActive(bg, false);
                isopen = false;
                SetObjActive(bgslider, false);
                isilderopen = false;
            }
            SetObjActive(bgslider, false);
            SetObjActive(myTip, false);
        }

        /// <summary>
        /// Resets the three flags, the button visibility, both highlights and the slider.
        /// btn_slider and btn_kaiguan are hidden here; Update brings back btn_slider once the
        /// switch is on, and FinishAllDrag brings back btn_kaiguan.
        /// </summary>
        public void repick()
        {
            isopen = false;
            iskai = false;
            SetObjActive(btn_guan, false);
            SetObjActive(btn_kai, true);
            SetObjActive(bg, false);
            SetObjActive(bgslider, false);
            SetObjActive(myTip, false);
            SetObjActive(btn_slider, false);
            SetObjActive(btn_kaiguan, false);
            kaiguan.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            bianzuqi.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            slider.value = 0;
            isilderopen = false;
        }

        private void Update()
        {
            // Because this runs every frame, btn_slider is shown again even if something else
            // hides it. Only repick, which clears iskai, lets it stay hidden.
            if (iskai == true)
            {
                SetObjActive(btn_slider, true);
            }
        }

        public void playAnima(string name, float speed = 0.2f)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }

        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }

        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform i in a)
            {
                i.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }

        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform i in a)
            {
                i.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        protected override void OnStart()
        {
            BtnFunc(btn_kaiguan, showbg);
            BtnFunc(btn_kai, kai);
            BtnFunc(btn_guan, guan);
            BtnFunc(btn_slider, openslider);
            // playAnima overwrites the speed of whichever clip it plays, so for _meas2 to _meas8
            // these values last only until that clip is played through it.
            anim.GetComponent<Animation>()["_meas1"].speed = 0.4f;
            anim.GetComponent<Animation>()["_meas2"].speed = 0.4f;
            anim.GetComponent<Animation>()["_meas3"].speed = 0.4f;
            anim.GetComponent<Animation>()["_meas4"].speed = 0.4f;
            anim.GetComponent<Animation>()["_meas5"].speed = 0.4f;
            anim.GetComponent<Animation>()["_meas6"].speed = 0.4f;
            anim.GetComponent<Animation>()["_meas7"].speed = 0.4f;
            anim.GetComponent<Animation>()["_meas8"].speed = 0.3f;
        }

        protected override void OpenAnimEnd()
        {
            // When the base class reports that its opening animation is done, _meas2 plays, the
            // same clip ClickIntroduce starts.
            playAnima("_meas2", 0.24f);
        }

        protected override void ClickIntroduce()
        {
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            operatePanel.repick();
            repick();
            playAnima("_meas2", 0.24f);
        }

        protected override void ClickConcept()
        {
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            repick();
            operatePanel.repick();
            playAnima("_meas3", 0.17f);
        }

        protected override void ClickApp()
        {
            // App mode hides the character and shows the drag and replace objects; FinishAllDrag
            // later reverses that visibility.
            InitCharacter();
            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace, true);
            operatePanel.repick();
            repick();
        }

        /// <summary>
        /// Runs once the drag stage is complete. It shows the character again, plays _measIdel,
        /// sends Concept progress 1 and reveals btn_kaiguan, so the switch panel can now be opened.
        /// </summary>
        protected override void FinishAllDrag()
        {
            playAnima("_measIdel", 0.2f);
            SendParamMsg(_MsgP, (ushort)MyEventECourse.MeasConcept, BtnState.Concept, 1);
            SetObjActive(m_Character, true);
            SetObjActive(btn_kaiguan, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
        }

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Progress 0 to 4 play _meas3 to _meas7, each at its own speed; 5 plays _meas8
                    // in reverse, and any other value plays nothing.
                    switch (progress)
                    {
                        case 0:
                            playAnima("_meas3", 0.17f);
                            break;
                        case 1:
                            playAnima("_meas4", 0.12f);
                            break;
                        case 2:
                            playAnima("_meas5", 0.35f);
                            break;
                        case 3:
                            playAnima("_meas6", 0.38f);
                            break;
                        case 4:
                            playAnima("_meas7", 0.38f);
                            break;
                        case 5:
                        // Setting time to the clip's length and the speed to -0.3 makes _meas8 run
                        // from its end back to its start at 0.3 of normal speed.
                        anim.GetComponent<Animation>()["_meas8"].time = anim.GetComponent<Animation>()["_meas8"].length;
                            playAnima("_meas8", -0.3f);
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
                    switch (progress)
                    {
                        case 0:
                            playAnima("_meas3", 0.17f);
                            break;
                        case 1:
                            playAnima("_meas4", 0.12f);
                            break;
                        case 2:
                            playAnima("_meas5", 0.35f);
                            break;
                        case 3:
                            playAnima("_meas6", 0.38f);
                            break;
                        case 4:
                            playAnima("_meas7", 0.38f);
                            break;
                        case 5:
                            // The same reverse playback of _meas8 as the left-button handler.
                            anim.GetComponent<Animation>()["_meas8"].time = anim.GetComponent<Animation>()["_meas8"].length;
                            playAnima("_meas8", -0.3f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
    }
}
