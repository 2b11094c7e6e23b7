/*
 * Records up to three readings from the slider into rows of Text fields, then reveals a summary.
 * Moving the slider scrubs _currvoltnew on all. Each pointer release, through ClickSlider, writes
 * the next row and advances the first, second and third flags in turn. firstPoint, canshow and
 * tipNum keep a release counter; repick resets everything, and clear resets only the counter.
 */
using DRASALOR.App;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class VoltammterOperatePanel : PhysicsUIBase
    {
        public Slider slider;
        public Transform all;

        private bool first = true;
        private bool second = false;
        private bool third = false;
        private bool jielun = false;
        public Transform kong;
        public Transform zongjie;
        public Button showPanel;
        private bool firstPoint = true;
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
        public Text tipNum;
        private bool canshow = true;
        public Transform myTip;

        public void sliderT()
        {
            // Truncates to a whole percent, so 37.8 shows as 37%.
            sliderText.text = (int)slider.value + "%";
        }

        private void changeValue(float arg0)
        {
            // Speed 0 holds the model at the frame for the slider value in seconds, because
            // playAnima here leaves the speed untouched.
            all.GetComponent<Animation>()["_currvoltnew"].time = slider.value;
            all.GetComponent<Animation>()["_currvoltnew"].speed = 0;
            playAnima("_currvoltnew");
        }


        #region 基类方法

        protected override void OnStart()
        {
            slider.onValueChanged.AddListener(changeValue);
            AddPointerUpEvent(slider.transform, ClickSlider);
            showPanel.onClick.AddListener(clear);
        }

        private void clear()
        {
            // Rows already written and the step flags are kept, so the next release still fills
            // the next empty row while the counter restarts at 1.
            firstPoint = true;
            tipNum.text = "1";
        }

        #endregion

        public void repick()
        {
            // Restores the state before the first reading: counter at 1 and enabled, row one next,
            // readings blank, kong shown, zongjie and both tips hidden.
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
            OEND.text = null;
            SetObjActive(kong, true);
            SetObjActive(zongjie, false);
        }

        public void record(Text current, Text volt, Text O)
        {
            // Ten bands of ten: band k gives current 0.05 + 0.03k and voltage ten times that, so
            // 47 writes 0.17, 1.7 and 10. The top band includes 100 and writes 0.3 and 3. A value
            // outside 0 to 100 leaves the fields as they are.
            if (slider.value >= 0 && slider.value < 10)
            {
                current.text = "0.05";
                volt.text = "0.5";
                O.text = "10";
            }
            else if (slider.value >= 10 && slider.value < 20)
            {
                current.text = "0.08";
                volt.text = "0.8";
                O.text = "10";
            }
            else if (slider.value >= 20 && slider.value < 30)
            {
                current.text = "0.11";
                volt.text = "1.1";
                O.text = "10";
            }
            else if (slider.value >= 30 && slider.value < 40)
            {
                current.text = "0.14";
                volt.text = "1.4";
                O.text = "10";
            }
            else if (slider.value >= 40 && slider.value < 50)
            {
                current.text = "0.17";
                volt.text = "1.7";
                O.text = "10";
            }
            else if (slider.value >= 50 && slider.value < 60)
            {
                current.text = "0.2";
                volt.text = "2";
                O.text = "10";
            }
            else if (slider.value >= 60 && slider.value < 70)
            {
                current.text = "0.23";
                volt.text = "2.3";
                O.text = "10";
            }
            else if (slider.value >= 70 && slider.value < 80)
            {
                current.text = "0.26";
                volt.text = "2.6";
                O.text = "10";
            }
            else if (slider.value >= 80 && slider.value < 90)
            {
                current.text = "0.29";
                volt.text = "2.9";
                O.text = "10";
            }
            else if (slider.value >= 90 && slider.value <= 100)
            {
                current.text = "0.3";
                volt.text = "3";
                O.text = "10";
            }
        }

        void ClickSlider(PointerEventData arg0)
        {

            SetObjActive(tiping, true);
            // The counter moves only while canshow is true: the first release writes 1, later ones
            // add one, and it stops at 3 once the third reading clears canshow.
            if (firstPoint && canshow)
            {
                SetObjActive(tiping, true);
                tipNum.text = "1";
                firstPoint = false;
            }
            else if (!firstPoint && canshow)
            {
                tipNum.text = (int.Parse(tipNum.text) + 1).ToString();
            }
            // jielun is set by the third reading, so the next release only re-shows zongjie and
            // clears the flag. With all step flags false, no row is written.
            if (jielun)
            {
                SetObjActive(kong, false);
                SetObjActive(zongjie, true);
                jielun = false;
            }
            if (first)
            {
                record(I1, U1, O1);
                first = false;
                second = true;
            }
            else if (second)
            {
                record(I2, U2, O2);
                second = false;
                third = true;

            }
            else if (third)
            {
                record(I3, U3, O3);
                OEND.text = "10";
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
