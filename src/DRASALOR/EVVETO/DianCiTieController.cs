/*
 * Runs a Unity lesson scene through the base class's modes and step buttons: ClickIntroduce,
 * ClickConcept and ClickApp set up each mode, and ClickBtnLeft and ClickBtnRight show or hide
 * scene objects and start a clip on the Animation of all for each progress step. OnStart binds
 * clip-end handlers by clip name, so the labels bt1 and bt2 are written by those handlers once the
 * matching clip finishes. Update polls the slider each frame and turns it into the int sliderValue
 * that showBt1Num reads; in App mode it also shows the value as a percentage. The static isStart
 * flag is shared with DianCiTieOperatePanel: releasing the panel's slider sets it, and
 * showChangePanel consumes it.
 */
using DG.Tweening;
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.Core;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class DianCiTieController : PhysicsCharacterBase
    {
        /// <summary>
        /// Slider value cast to int, so 42.9 becomes 42; Update refreshes it every frame and
        /// showBt1Num picks its band from it.
        /// </summary>
        [Foldout("Evveto", true)]
        int sliderValue;

        /// <summary>
        /// Static, so every instance shares it, and DianCiTieOperatePanel.closeall writes it. While
        /// it is true, the next showChangePanel call plays a clip. showChangePanel then sets it
        /// false. The three mode entry methods and the left-button Concept step 3 set it back to
        /// true.
        /// </summary>
        public static bool isStart = true;
        public AnimationEvent mEvent;
        /// <summary>
        /// Counts change-panel openings since the last reset, and 0 selects the first-open clip. It
        /// is reset on each mode entry and at the left-button Concept step 3.
        /// </summary>
        int changePanelOpenCount;
        public Transform dianCiTie;
        public Transform feiTie;
        /// <summary>
        /// World positions the two objects are moved back to on Introduce, Concept, App and the
        /// left-button Introduce step.
        /// </summary>
        Vector3 ciTieStartPos, feiTieStartPos;
        Transform tongDianLuoXianQuan;
        public Transform all;
        public Transform ciGanXian;
        Transform tieXing;
        public Transform changeTextAnima;
        public Transform changeTextAnimaTitle;
        public Transform animaController;
        public Transform overQuan;

        public bool canAddEvents = true;

        /// <summary>
        /// Created on Introduce, then rewound and dropped on Concept and App. The null-conditional
        /// rewind covers the case where no sequence exists yet.
        /// </summary>
        Sequence sequence;
        public Transform[] circle;
        public Button button1;
        public Button button2;
        public Text bt1;
        public Text bt2;
        public Transform shiYanQiCai;
        public Transform huaDong1;
        public Transform huaDong2;
        /// <summary>
        /// While this is true, Update calls playAnima("_Diancitie") every frame. The clip's end
        /// event calls over, which clears it. The Concept and App entries and Concept step 0 also
        /// clear it directly.
        /// </summary>
        bool part1 = true;

        public Animation app;
        public Button button3;
        public Transform slider;
        public Transform showValue;
        int shownPercent;
        /// <summary>
        /// Set true only by ClickApp. It gates the percent readout in Update, the per-frame hiding
        /// of slider and button3, and showCi.
        /// </summary>
        bool isFouth;

        public DianCiTieController()
        {
            ciTieStartPos = new Vector3(0f, 0.3f, 0f);
            feiTieStartPos = new Vector3(0.02f, 0.106f, 0f);
        }

        /// <summary>
        /// Handler for button3, added in ClickApp. It always enables the highlight on huaDong1 and
        /// zeroes both labels. It plays a clip and shows the slider only while isStart is true:
        /// "Take65-90" on the first open since a reset, "Take60-90" after that. ClickApp adds this
        /// listener again on each call, so one click can run it several times. The later runs find
        /// isStart false and only repeat the highlight and the label reset.
        /// </summary>
        void showChangePanel()
        {
            huaDong1.GetComponent<HighlightEffect>().enabled = true;
            bt1.text = 0 + "枚";
            bt2.text = 0 + "枚";
            if (isStart)
            {
                // The two checks must stay in this order: the second block sets changePanelOpenCount to 1, so
                // swapping them would run both animations on the first click.
                if (changePanelOpenCount != 0)
                {
                    huaDong1.GetComponent<UIFollow>().enabled = true;
                    playAnima("Take60-90", 0.3f);
                    SetObjActive(slider, true);
                }

                if (changePanelOpenCount == 0)
                {
                    huaDong1.GetComponent<UIFollow>().enabled = true;
                    playAnima("Take65-90", 0.3f);
                    SetObjActive(slider, true);
                    changePanelOpenCount++;
                }
            }
            isStart = false;
        }

      /// <summary>
      /// Reads the slider in every mode, so slider must carry a Slider component. Outside App mode,
      /// every frame it disables both UIFollow components and hides button3 and slider.
      /// </summary>
      void Update()
      {
            if (part1)
            {
                playAnima("_Diancitie", 0.3f);

            }
            sliderValue = (int)slider.GetComponent<Slider>().value;
            if (isFouth)
            {
                // Splitting at '.' keeps the whole-number part: a value of 42.7 gives "42.7", then
                // "42", which is shown as "42%".
                string[] sArray = slider.GetComponent<Slider>().value.ToString().Split('.');

                shownPercent = int.Parse(sArray[0]);
                showValue.GetComponent<Text>().text = shownPercent + "%".ToString();
            }
            if (!isFouth)
            {
                huaDong1.GetComponent<UIFollow>().enabled = false;
                huaDong2.GetComponent<UIFollow>().enabled = false;

                SetObjActive(button3, false);
                SetObjActive(slider, false);

            }

            
      }

        /// <summary>
        /// Sets the speed of the named state on the Animation of all, then plays it. The indexer
        /// yields null for a name with no clip, so an unknown name throws before Play is reached.
        /// </summary>
        public void playAnima(string name, float speed = 0.3f)
        {
            Animation ani = all.GetComponent<Animation>();
            ani[name].speed = speed;
            ani.Play(name);
        }

        /// <summary>
        /// End event of "_Diancitie", bound in OnStart. It stops Update from calling the intro clip
        /// again.
        /// </summary>
        void over()
        {

            part1 = false;
        }
        /// <summary>
        /// This is the end event of "Take60-0". It sets random pin counts in bands of 10 based on
        /// sliderValue. Random.Range with int arguments excludes the upper bound, so Range(15, 17) gives 15
        /// or 16. For sliderValue 10 or below the counts are fixed at 36 and 26, above 90 at 10 and 6, and
        /// fewer pins are shown as sliderValue gets larger.
        /// </summary>
        void showBt1Num()
        {
            // The bands do not overlap, so at most one branch writes the labels; above 100 no
            // branch matches and the labels keep their earlier text. Example: sliderValue 55 falls
            // in 51–60, giving bt1 23 or 24 and bt2 15 or 16.
            if (sliderValue <= 10)
            {
                bt1.text = 36 + "枚";
                bt2.text = 26 + "枚";
            }
            if (sliderValue <= 100 && sliderValue > 90)
            {
                bt1.text = 10 + "枚";
                bt2.text = 6 + "枚";
            }
            if (sliderValue <= 90 && sliderValue > 80)
            {
                int bt1PinCount = UnityEngine.Random.Range(11, 13);
                bt1.text = bt1PinCount + "枚";
                int bt2PinCount = UnityEngine.Random.Range(8, 10);
                bt2.text = bt2PinCount + "枚";
            }
            if (sliderValue <= 80 && sliderValue > 70)
            {
                int bt1PinCount = UnityEngine.Random.Range(15, 17);
                bt1.text = bt1PinCount + "枚";
                int bt2PinCount = UnityEngine.Random.Range(9, 11);
                bt2.text = bt2PinCount + "枚";
            }
            if (sliderValue <= 70 && sliderValue > 60)
            {
                // This band draws bt1 from five values, 17 to 21. The 31–40 and 11–20 bands draw
                // from three values, and the other random bands draw from two.
                int bt1PinCount = UnityEngine.Random.Range(17, 22);
                bt1.text = bt1PinCount + "枚";
                int bt2PinCount = UnityEngine.Random.Range(12, 14);
                bt2.text = bt2PinCount + "枚";
            }
            if (sliderValue <= 60 && sliderValue > 50)
            {
                int bt1PinCount = UnityEngine.Random.Range(23, 25);
                bt1.text = bt1PinCount + "枚";
                int bt2PinCount = UnityEngine.Random.Range(15, 17);
                bt2.text = bt2PinCount + "枚";
            }
            if (sliderValue <= 50 && sliderValue > 40)
            {
                int bt1PinCount = UnityEngine.Random.Range(26, 28);
                bt1.text = bt1PinCount + "枚";
                int bt2PinCount = UnityEngine.Random.Range(17, 19);
                bt2.text = bt2PinCount + "枚";
            }
            if (sliderValue <= 40 && sliderValue > 30)
            {
                int bt1PinCount = UnityEngine.Random.Range(28, 31);
                bt1.text = bt1PinCount + "枚";
                int bt2PinCount = UnityEngine.Random.Range(19, 22);
                bt2.text = bt2PinCount + "枚";
            }
            if (sliderValue <= 30 && sliderValue > 20)
            {
                int bt1PinCount = UnityEngine.Random.Range(31, 33);
                bt1.text = bt1PinCount + "枚";
                int bt2PinCount = UnityEngine.Random.Range(22, 24);
                bt2.text = bt2PinCount + "枚";
            }
            if (sliderValue <= 20 && sliderValue > 10)
            {
                int bt1PinCount = UnityEngine.Random.Range(33, 36);
                bt1.text = bt1PinCount + "枚";
                int bt2PinCount = UnityEngine.Random.Range(24, 26);
                bt2.text = bt2PinCount + "枚";
            }
        }

        /// <summary>
        /// End event of "Take130-150". It shows ciGanXian only outside App mode.
        /// </summary>
        void showCi()
        {
            if (!isFouth)
            {
                SetObjActive(ciGanXian, true);
            }
        }
        /// <summary>
        /// End event of "_Take60-160", which ClickBtnRight plays at Concept step 3. It writes the
        /// fixed counts 51 and 18.
        /// </summary>
        void showChangeNumber()
        {
            bt1.text = 51.ToString() + "枚";
            bt2.text = 18.ToString() + "枚";
        }

        /// <summary>
        /// End event of "Take0-60", which either button plays at Concept step 2. It writes the
        /// fixed counts 22 and 6.
        /// </summary>
        void showNumber()
        {
            bt1.text = 22.ToString() + "枚";
            bt2.text = 6.ToString() + "枚";
        }
        /// <summary>
        /// End event of "aaaaaaaaa", which is played at Concept step 0 and by ClickConcept.
        /// </summary>
        void showCiXianQuan()
        {
            SetObjActive(ciGanXian, true);
        }

        public void CloseFirst()
        {
            SetObjActive(dianCiTie, false);
            SetObjActive(feiTie, false);
        }

        public void OpenSecond()
        {
            SetObjActive(tongDianLuoXianQuan, true);
        }

        /// <summary>
        /// Left-button handler, given the mode and the progress index of the step being returned
        /// to. Each case hides what the later steps showed and replays that step's clip.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    // Same object reset as ClickIntroduce, but without rewinding the clips or
                    // resetting the change-panel counters.
                    part1 = true;
               

                    playAnima("_Diancitie", 0.3f);

                    sequence = DOTween.Sequence();
                    SetObjActive(dianCiTie, true);
                    SetObjActive(feiTie, true);
                    SetObjActive(tongDianLuoXianQuan, false);
                    dianCiTie.position = ciTieStartPos;
                    feiTie.position = feiTieStartPos;

                    SetObjActive(ciGanXian, false);
                    SetObjActive(tieXing, false);
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            part1 = false;
                            SetObjActive(tongDianLuoXianQuan, true);
                            SetObjActive(overQuan, false);
                            SetObjsActive(circle, true);
                            playAnima("aaaaaaaaa", 0.3f);
                            SetObjActive(tieXing, false);
                            SetObjActive(ciGanXian, false);
                            break;
                        case 1:
                            SetObjActive(overQuan, true);
                            SetObjActive(tieXing, true);
                            SetObjActive(tongDianLuoXianQuan, true);
                            playAnima("Take130-150", 0.3f);
                            SetObjActive(shiYanQiCai, false);
                            SetObjActive(button1, false);
                            SetObjActive(button2, false);
                            break;
                        case 2:
                            SetObjActive(shiYanQiCai, true);
                            bt1.text = 0 + "枚";
                            bt2.text = 0 + "枚";
                            playAnima("Take0-60", 0.3f);
                            break;
                        case 3:
                            
                            // Resets the change-panel state, so the next showChangePanel call
                            // plays the first-open clip again.
                            changePanelOpenCount = 0;
                            isStart = true;
                            SetObjActive(shiYanQiCai, true);
                           
                            // Leaves App mode, so Update hides slider and button3 again.
                            isFouth = false;
                            bt1.text = 0 + "枚";
                            bt2.text = 0 + "枚";
                            playAnima("Take60-160", 0.3f);
                            break;
                  

                    }
                    break;
            }
        }

        /// <summary>
        /// Right-button handler for moving forward to the given progress step. In App mode it
        /// delegates to ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            part1 = false;

                            playAnima("aaaaaaaaa", 0.3f);
                            SetObjsActive(circle, true);
                            SetObjActive(tieXing, false);
                            SetObjActive(ciGanXian, false);
                            SetObjActive(overQuan, false);
                            SetObjActive(dianCiTie, false);
                            SetObjActive(feiTie, false);


                            CloseFirst();
                            OpenSecond();
                            break;
                        case 1:

                            SetObjActive(feiTie, false);
                            SetObjActive(dianCiTie, false);
                            SetObjsActive(circle, false);
                            SetObjActive(overQuan, true);
                            SetObjActive(tieXing, true);
                            // When this clip ends, showCi shows ciGanXian, as long as isFouth is
                            // false.
                            playAnima("Take130-150", 0.3f);
                            break;
                        case 2:
                            SetObjActive(overQuan, false);
                            SetObjActive(tieXing, false);
                            SetObjActive(ciGanXian, false);
                            SetObjActive(tongDianLuoXianQuan, false);
                            SetObjActive(button1, true);
                            SetObjActive(button2, true);
                            SetObjActive(feiTie, false);
                            SetObjActive(dianCiTie, false);
                            SetObjActive(button3, false);
                            SetObjActive(slider, false);

                            SetObjActive(shiYanQiCai, true);
                            playAnima("Take0-60", 0.3f);
                            break;
                        case 3:

                            SetObjActive(feiTie, false);
                            SetObjActive(dianCiTie, false);
                            SetObjActive(button3, false);
                            SetObjActive(slider, false);
                            bt1.text = 0 + "枚";
                            bt2.text = 0 + "枚";
                            // The underscore-prefixed clip, whose end event writes 51 and 18
                            // through showChangeNumber. The left button plays "Take60-160" at this
                            // step instead.
                            playAnima("_Take60-160", 0.3f);
                            break;
                        
                            
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }

        }


        /// <summary>
        /// Enters the introduction. It restores the start positions and visibility, clears the App
        /// and change-panel state, and rewinds every state on the Animation of all. Setting part1
        /// keeps Update playing "_Diancitie" until that clip's end event.
        /// </summary>
        protected override void ClickIntroduce()
        {
            part1 = true;
            playAnima("_Diancitie", 0.3f);
            huaDong1.GetComponent<HighlightEffect>().enabled = false;
            sequence = DOTween.Sequence();
            isStart = true;
            SetObjActive(dianCiTie, true);
            SetObjActive(overQuan, false);
            SetObjActive(feiTie, true);
            SetObjActive(tongDianLuoXianQuan, false);
            SetObjsActive(circle, false);
            SetObjActive(ciGanXian, false);
            SetObjActive(button1, false);
            SetObjActive(button2, false);
            SetObjActive(shiYanQiCai, false);
            dianCiTie.position = ciTieStartPos;
            feiTie.position = feiTieStartPos;
            isFouth = false;
            changePanelOpenCount = 0;
            all.GetComponent<Animation>().Rewind();

        }

        /// <summary>
        /// Enters Concept mode with step 0's view: the sequence is discarded, the circles and
        /// tongDianLuoXianQuan are shown, and "aaaaaaaaa" is played, so its end event shows
        /// ciGanXian.
        /// </summary>
        protected override void ClickConcept()
        {
            huaDong1.GetComponent<HighlightEffect>().enabled = false;
            // Resetting the value also sets sliderValue to 0 on the next Update, which puts showBt1Num in
            // its lowest band.
            slider.GetComponent<Slider>().value = 0.0f;
            part1 = false;
            changePanelOpenCount = 0;
            isStart = true;
            dianCiTie.position = ciTieStartPos;
            feiTie.position = feiTieStartPos;

            sequence?.Rewind();
            sequence = null;
            SetObjActive(overQuan, false);
            SetObjsActive(circle, true);
            SetObjActive(tieXing, false);
            SetObjActive(ciGanXian, false);
            SetObjActive(feiTie, false);
            SetObjActive(dianCiTie, false);
            SetObjActive(button1, false);
            SetObjActive(button2, false);
            SetObjActive(shiYanQiCai, false);
            isFouth = false;
            SetObjActive(tongDianLuoXianQuan, true);
            SetObjActive(dianCiTie, false);
            SetObjActive(feiTie, false);
            playAnima("aaaaaaaaa", 0.3f);
            SetObjActive(ciGanXian, false);
            isFouth = false;
        }
        /// <summary>
        /// Enters App mode. The slider range becomes the length in seconds of "diancitieapp" on
        /// app, and that clip is set to time 0 with speed 0, so Play only poses it. Setting isFouth
        /// makes Update show the percentage and stop hiding slider and button3. The slider stays
        /// hidden here until showChangePanel shows it.
        /// </summary>
        protected override void ClickApp()
        {
            huaDong2.GetComponent<UIFollow>().enabled = true;
            SetObjActive(button3, true);
            part1 = false;
            huaDong1.GetComponent<HighlightEffect>().enabled = false;
            slider.GetComponent<Slider>().maxValue = app["diancitieapp"].length;

            slider.GetComponent<Slider>().value = app["diancitieapp"].length;
            app["diancitieapp"].time = 0;
            app["diancitieapp"].speed = 0;
            dianCiTie.position = ciTieStartPos;
            feiTie.position = feiTieStartPos;
            sequence?.Rewind();
            sequence = null;
            isStart = true;

   
                app.Play("diancitieapp");
            

            SetObjActive(dianCiTie, false);
            SetObjActive(overQuan, false);
            SetObjsActive(circle, false);
            SetObjActive(tieXing, false);
            SetObjActive(ciGanXian, false);
            SetObjActive(feiTie, false);
            SetObjActive(slider, false);
            SetObjActive(overQuan, false);
            SetObjActive(shiYanQiCai, true);
            OpenUIView(UIPanelName.OperatePanel);
            isFouth = true;
            changePanelOpenCount = 0;
            huaDong2.GetComponent<UIFollow>().enabled = true;
            SetObjActive(button1, true);
            SetObjActive(button2, true);
            isFouth = true;
            bt1.text = 0 + "枚";
            bt2.text = 0 + "枚";
            playAnima("Take30-35", 0.3f);
            // Each call adds another listener; the isStart check in showChangePanel limits the
            // repeats to the label and highlight reset.
            button3.onClick.AddListener(showChangePanel);


        }

        /// <summary>
        /// Caches two child transforms by path and binds the clip-end handlers by clip name. The
        /// label and visibility handlers above are reached through these bindings.
        /// </summary>
        protected override void OnStart()
        {
            tongDianLuoXianQuan = FindChild("character/luoxianguan");
            tieXing = FindChild("character/luoxianguan/tiexing");
            DOTween.Sequence();
            playAnima("_Diancitie", 0.3f);
            AddAnimEndEvent("aaaaaaaaa", showCiXianQuan);
            AddAnimEndEvent("Take0-60", showNumber);
            AddAnimEndEvent("_Take60-160", showChangeNumber);
            AddAnimEndEvent("Take130-150", showCi);
            AddAnimEndEvent("Take60-0", showBt1Num);
            AddAnimEndEvent("_Diancitie", over);

            

        }
    }
}
