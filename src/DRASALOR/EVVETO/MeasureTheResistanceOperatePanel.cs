/*
 * Records three voltage, current and resistance readings taken from a slider in the resistance
 * experiment. Moving the slider scrubs clip _meas11 on all's Animation. Each pointer release on
 * the slider fills the next row of I, U and O texts, stepping through the first, second and third
 * flags, and updates a count in tipNum. After the third row it shows the summary zongjie and myTip
 * and records nothing more until repick resets the flags. clear, wired to showPanel, restarts only
 * the count.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using HighlightPlus;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;
using DRASALOR.App;
using UnityEngine.EventSystems;

namespace DRASALOR.EVVETO
{
    public class MeasureTheResistanceOperatePanel : PhysicsUIBase
    {
        public Slider slider;
        public Transform all;
        private bool first = true;
        private bool second, third;
        private bool jielun;
        private bool firstPoint = true; //第一个点进入判断
        private bool canshow = true; //控制有4个小球的时候不要显示

        public Transform kong;
        public Transform zongjie;
        public Button showPanel;
        public Text I1;
        public Text I2;
        public Text I3;
        public Text U1;
        public Text U2;
        public Text U3;
        public Text O1;
        public Text O2;
        public Text O3;
        public Text OEND;
        public Text sliderText;
        public Transform tiping;
        public Text tipNum; //提示录入次数
        public Transform myTip;
        public double u;
        public double i;


        public void sliderT()
        {
            // Shows the value truncated toward zero with a percent sign; for example, 42.7 becomes
            // "42%".
            sliderText.text = (int)(slider.value) + "%";
        }

        private void changeValue(float arg0)
        {
            // With speed 0, the clip stays at time slider.value seconds, so the slider scrubs the
            // clip instead of running it.
            all.GetComponent<Animation>()["_meas11"].time = slider.value;
            all.GetComponent<Animation>()["_meas11"].speed = 0;
            playAnima("_meas11");
        }

        protected override void OnStart()
        {
            slider.onValueChanged.AddListener(changeValue);
            // Each pointer release on the slider calls closeall, which takes at most one reading.
            AddPointerUpEvent(slider.transform, closeall);
            showPanel.onClick.AddListener(clear);
        }



        private void clear()
        {
            firstPoint = true;
            tipNum.text = "1";
        }

        public void repick()
        {
            canshow = true;
            firstPoint = true;
            first = true;
            second = false;
            third = false;
            jielun = false;
            tipNum.text = "1";
            SetObjActive(tiping, false);
            SetObjActive(myTip, false);
            I1.text = null;
            I2.text = null;
            I3.text = null;
            U1.text = null;
            U2.text = null;
            U3.text = null;
            O1.text = null;
            O2.text = null;
            O3.text = null;
            SetObjActive(kong, true);
            SetObjActive(zongjie, false);
        }

        public void record(Text current, Text volt, Text O)
        {
            // Values are linear in the slider value v: U = 0.25v + 0.5 and I = 0.023v + 0.15, each
            // shown with two decimals. O is computed from the unrounded values. At v = 0 this
            // gives 0.50, 0.15 and 3.33; at v = 40 it gives 10.50, 1.07 and 9.81. u and i keep the
            // latest reading.
            volt.text = (slider.value * 0.1f * 2.5 + 0.5).ToString("f2");
            u = slider.value * 0.1f * 2.5 + 0.5;
            current.text = (slider.value * 0.1f * 0.23 + 0.15).ToString("f2");
            i = (slider.value * 0.1f * 0.23 + 0.15);
            O.text = ((slider.value * 0.1f * 2.5 + 0.5) / (slider.value * 0.1f * 0.23 + 0.15)).ToString("f2");
        }

        private void closeall(PointerEventData arg0)
        {
            // The count starts at "1" on the first release and rises by one on each later release
            // while canshow is true. int.Parse needs tipNum to hold digits, which clear and repick
            // provide.
            if (firstPoint == true && canshow == true)
            {
                SetObjActive(tiping, true);
                tipNum.text = "1";
                firstPoint = false;
            }
            else if (firstPoint == false && canshow == true)
            {
                SetObjActive(tiping, true);
                tipNum.text = (int.Parse(tipNum.text) + 1).ToString();
            }
            // jielun is set only by the third reading, so this runs on the release after it, shows
            // the summary again and clears the flag.
            if (jielun == true)
            {
                SetObjActive(kong, false);
                SetObjActive(zongjie, true);
                jielun = false;
            }
            // Until the third reading, exactly one of first, second and third is true. After it
            // all three are false, and later releases record nothing.
            if (first == true)
            {
                record(I1, U1, O1);
                SetObjActive(tiping, true);
                first = false;
                second = true;
            }
            else if (second == true)
            {
                SetObjActive(tiping, true);
                record(I2, U2, O2);
                second = false;
                third = true;
                
            }
            else if (third == true)
            {
                // The third reading ends recording: canshow stops the counter, and the summary and
                // myTip appear.
                record(I3, U3, O3);
                third = false;
                canshow = false;
                SetObjActive(kong, false);
                SetObjActive(zongjie, true);
                SetObjActive(myTip, true);
                jielun = true;
            }
        }

        private void playAnima(string name)
        {
            all.GetComponent<Animation>().Play(name);
        }
    }
}
