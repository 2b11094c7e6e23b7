/*
 * Drives a staged scene with a running clock and a stopwatch exercise. ClickBtnLeft, ClickBtnRight
 * and the Click* overrides pick animations on anim, otherAnim and riguiAnima by progress step.
 * They also reset shared state: the shi, fen and miao counters, ispart2 (which lets Update advance
 * the clock each frame through changeText), and the stopwatch flags posa, isopen and currentState.
 * OnStart binds four buttons. btn_chossePos toggles the choice panel, btn_A and btn_B switch modes
 * by setting posa, and btn_biao steps changeState through start, stop-and-judge and reset. The
 * judgment compares where the miaobiao clip "Time8" stopped against a time window that depends on
 * posa.
 */
using UnityEngine;
using DRASALOR.Core;
using DRASALOR.App;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    /// <summary>
    /// 时间控制
    /// </summary>
    public class TimeController : PhysicsEXPCharacterBase
    {
        public Transform anim, otherAnim, miaobiao, riguiAnima;

        public TextMesh time2;
        /// <summary>
        /// Clock counters shown by time2 as shi:fen:miao. changeText advances them and every mode
        /// change sets them back to zero.
        /// </summary>
        public int shi, fen;
        public float miao;
        /// <summary>
        /// Accumulates scaled frame time while ispart2 is set. Each time it reaches 0.65, shi goes
        /// up by one and mytime starts over.
        /// </summary>
        public float mytime;
        public Button btn_chossePos;
        public Transform choosePanel;
        public Button btn_A, btn_B, btn_biao;
        public Transform xuanzhonga, xuanzhongb;
        public Text a, b;

        public Transform myTip, myTip1, myTip2, mytip3;


        public Transform guiling, jishi, tingzhi;
        public float currTime;
        public Transform dangban;

        /// <summary>
        /// Records whether choosePanel is shown, so openPanel knows which way to toggle. Every
        /// handler that hides the panel also clears this flag.
        /// </summary>
        private bool isopen= false;
        /// <summary>
        /// Stopwatch step for changeState: 1 ready, 2 running, 3 stopped and showing a result.
        /// </summary>
        private int currentState = 1;
        /// <summary>
        /// True selects the Time7 run and the 2.5 to 3 second window. False selects the _halfTime
        /// run and the 1.3 to 1.5 second window.
        /// </summary>
        private bool posa = true;
        public Transform zhuozi;

        /// <summary>
        /// smoothing scales Time.deltaTime into mytime. At 0.1, mytime gains a tenth of each real
        /// second, so shi rises about every 6.5 seconds.
        /// </summary>
        [Foldout("Evveto", true)]
        public float smoothing = 0.1f;
        public float _time;

        /// <summary>
        /// Each btn_biao click advances one step and wraps from 3 back to 1, so what a click does
        /// depends on the clicks before it. half, last and ClickApp force the step back to 1.
        /// </summary>
        private void changeState()
        {
            switch (currentState)
            {
                // Start: restart "Time8" on miaobiao from zero so its playback time measures the
                // wait until the next click, and play the anim run chosen by posa.
                case 1:
                    SetObjActive(btn_chossePos, false);
                    currentState = 2;
                    if (posa)
                    {
                        playAnima("Time7",1);
                        miaobiao.GetComponent<Animation>()["Time8"].time =0;
                        miaobiao.GetComponent<Animation>().Play("Time8");
                    }
                    else if (!posa)
                    {
                        playAnima("_halfTime",1);
                        miaobiao.GetComponent<Animation>()["Time8"].time = 0;
                        miaobiao.GetComponent<Animation>().Play("Time8");
                    }
                    SetObjActive(guiling, false);
                    SetObjActive(jishi, true);
                    break;
                case 2:
                    // Judges the stop by Time8's current playback time, which is read before Stop
                    // below because stopping rewinds the state. With posa true, 2.7 shows mytip3,
                    // 2.0 shows myTip1 and 3.2 shows myTip2.
                    if (posa)
                    {
                        if (miaobiao.GetComponent<Animation>()["Time8"].time >=2.5f && miaobiao.GetComponent<Animation>()["Time8"].time <= 3)
                        {
                            SetObjActive(mytip3, true);
                        }
                       else if(miaobiao.GetComponent<Animation>()["Time8"].time <2.5f)
                        {
                            SetObjActive(myTip1, true);
                        }
                        else if (miaobiao.GetComponent<Animation>()["Time8"].time >3f)
                        {
                            SetObjActive(myTip2, true);
                        }
                    }
                    else if (!posa)
                    {
                        // Same three-way split with the narrower 1.3 to 1.5 window: 1.4 shows
                        // mytip3 and 1.6 shows myTip2.
                        if (miaobiao.GetComponent<Animation>()["Time8"].time >= 1.3f && miaobiao.GetComponent<Animation>()["Time8"].time <= 1.5)
                        {
                            SetObjActive(mytip3, true);
                        }
                        else if (miaobiao.GetComponent<Animation>()["Time8"].time <1.3f)
                        {
                            SetObjActive(myTip1, true);
                        }
                        else if (miaobiao.GetComponent<Animation>()["Time8"].time > 1.5f)
                        {
                            SetObjActive(myTip2, true);
                        }
                    }

                    currentState = 3;
                    miaobiao.GetComponent<Animation>().Stop("Time8");
                    SetObjActive(jishi, false);
                    SetObjActive(tingzhi, true);
                    break;
                case 3:
                    // Reset: rewinds Time8, plays Time9 on miaobiao and Time6 on anim, and brings
                    // back btn_chossePos and guiling for a new round.
                    miaobiao.GetComponent<Animation>()["Time8"].time = 0;
                    miaobiao.GetComponent<Animation>().Play("Time9");
                    playAnima("Time6",1);
                    currentState = 1;
                    SetObjActive(jishi, false);
                    SetObjActive(btn_chossePos, true);
                    SetObjActive(tingzhi, false);
                    SetObjActive(guiling, true);

                    break;
            }
        }

        /// <summary>
        /// 常规充实
        /// </summary>
        void last()
        {
            // Bound to btn_B. Selects the posa mode, hides dangban and disables btn_B so the mode
            // in use can't be picked again. It also returns the stopwatch to step 1 with guiling
            // shown.
            SetObjActive(dangban, false);
            isopen = false;
            SetObjActive(choosePanel, false);
            SetObjActive(xuanzhongb, true);
            SetObjActive(xuanzhonga, false);
            b.color = new Color(0.67f, 0.67f, 0.67f);
            a.color = Color.white;
            currentState = 1;
           

            SetObjActive(guiling, true);
            SetObjActive(jishi, false);
            SetObjActive(tingzhi, false);
            SetObjActive(btn_biao, true);
            posa = true;
            btn_B.interactable = false;
            btn_A.interactable = true;

        }
        /// <summary>
        /// 半衰期
        /// </summary>
        void half()
        {
            // Bound to btn_A. Mirrors last: it sets posa false, shows dangban and greys a instead
            // of b. The 0.67 grey marks the label of the mode in use.
            btn_A.interactable = false;
            btn_B.interactable = true;
            isopen = false;
            SetObjActive(choosePanel, false);
            SetObjActive(dangban, true);
            SetObjActive(xuanzhonga, true);
            SetObjActive(xuanzhongb, false);
            a.color = new Color(0.67f, 0.67f, 0.67f);
            b.color = Color.white;
            currentState = 1;
            posa = false;
          
            SetObjActive(guiling, true);
            SetObjActive(jishi, false);
            SetObjActive(tingzhi, false);
            SetObjActive(btn_biao, true);
        }

        public void changeText()
        {
            // Called every frame while ispart2 is set, so miao climbs 11 per frame. From 0 it
            // reads 55 after five calls, and the sixth call reaches 66, which adds 19 to fen and
            // sets miao to 0. fen goes to 0 once it reaches 60 and the remainder is dropped: 57
            // plus 19 gives 0, not 16.
            if (mytime >= 0.65f)
            {
                shi = shi + 1;
                mytime = 0;
            }
            miao += 11f;
            if (miao >= 60)
            {
                fen = fen + 19;
                miao = 0;
            }
            if (fen >= 60)
            {
                fen = 0;
            }
            // Once shi reaches 23, the display is pinned at 23:59:59 and ispart2 is cleared, so
            // Update stops calling changeText.
            if (shi >= 23)
            {
                shi = 23;
                fen = 59;
                miao = 59;
                ispart2 = false;
            }
            
            
            // The numbers are joined without padding, so 5 shows as 5, not 05.
            time2.text = shi + ":" + fen + ":" + miao;
        }

        bool ispart2;

        private void Update()
        {
            // The clock only ticks while ispart2 is set. The concept and button handlers turn it
            // on and off.
            if (ispart2)
            {
                mytime += Time.deltaTime * smoothing;
                changeText();
            }
        }

        public void playAnima(string name,float speed=1)
        {
            // The speed is written on the clip's state before Play. A name with no clip on anim
            // makes the indexer return null, and the assignment throws.
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }

        public void otherplayAnima(string name)
        {
            otherAnim.GetComponent<Animation>().Play(name);
        }

        public void playAnimaOO(string name,float speed=0.35f)
        {
            // Same as playAnima, but the default speed is 0.35, the pace the step handlers use.
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }

        public void otherplayAnimaOO(string name,float speed=0.35f)
        {
            // Slowed variant for otherAnim. otherplayAnima leaves the speed as it was last set on
            // the state.
            Animation anima = otherAnim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }

        /// <summary>
        /// 绑定按钮
        /// </summary>
        /// <param name="button"></param>
        /// <param name="FuncName"></param>
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            // AddListener adds to the list, so binding the same button twice makes the action run
            // twice per click.
            button.onClick.AddListener(FuncName);
        }

        public void OpenScript(Transform a, bool b)
        {
            // Every target must carry a PhysicsUIFollow, or GetComponent returns null and the
            // assignment throws. The array overloads below follow the same rule for each element.
            a.GetComponent<PhysicsUIFollow>().enabled = b;
           }

        public void OpenScript(Transform[] a, bool b)
        {
            for (int i=0;i< a.Length;i++)
            {
                a[i].GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }

        public void OpenMesh(Transform[] a, bool b)
        {
            for (int i = 0; i < a.Length; i++)
            {
                a[i].GetComponent<MeshRenderer>().enabled = b;
            }
        }

        void openPanel()
        {
            // Toggles choosePanel on each btn_chossePos click, using isopen as the record of its
            // visibility.
            if (!isopen)
            {
                SetObjActive(choosePanel, true);
                isopen = true;
            }
            else if(isopen)
            {
                SetObjActive(choosePanel, false);
                isopen = false;
            }
        }

        protected override void OnStart()
        {
            // btn_A is bound to half and btn_B to last. The intro clip Time1 then plays at full
            // speed.
            BtnFunc(btn_chossePos, openPanel);
            BtnFunc(btn_A, half);
            BtnFunc(btn_B, last);
            BtnFunc(btn_biao, changeState);
            playAnima("Time1");
        }

        protected override void OpenAnimEnd()
        {
            otherplayAnima("diqiu1");
        }

        /// <summary>
        /// 左按钮
        /// </summary>
        /// <param name="btnState"></param>
        /// <param name="progress"></param>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        // Step 0: zero the clock, start Time2 and diqiu2 (from 1.5 seconds) at
                        // 0.35 speed, and set ispart2 so Update runs the clock.
                        case 0:
                            SetObjActive(zhuozi, true);
                            shi = 0;
                            fen = 0;
                            miao = 0;
                            mytime = 0;
                            playAnimaOO("Time2",0.35f);
                            otherAnim.GetComponent<Animation>()["diqiu2"].time = 1.5f;
                            otherplayAnimaOO("diqiu2",0.35f);
                            ispart2 = true;
                            break;
                        case 1:
                            // Step 1: stop and zero the clock, hide zhuozi, and play Time3
                            // together with rigui1.
                            SetObjActive(zhuozi, false);
                            ispart2 = false;
                            shi = 0;
                            fen = 0;
                            miao = 0;
                            mytime = 0;
                            playAnimaOO("Time3", 0.35f);
                            riguiAnima.GetComponent<Animation>().Play("rigui1");

                            break;
                        case 2:
                            playAnimaOO("Time4",0.35f);
                            break;
                        case 3:
                            // Step 3: clear the result tips and stopwatch controls, go back to the
                            // posa mode, and play Time5 at the slower 0.12 speed.
                            SetObjActive(myTip1, false);
                            SetObjActive(myTip2, false);
                            SetObjActive(mytip3, false);
                            miaobiao.GetComponent<Animation>().Play("Time9");
                            SetObjActive(btn_biao, false);
                            SetObjActive(dangban, false);
                            SetObjActive(btn_chossePos, false);
                            SetObjActive(choosePanel, false);
                            isopen = false;
                            posa = true;
                            playAnimaOO("Time5",0.12f);

                            break;
                    }
                    break;
                case BtnState.Introduce:

                    ClickIntroduce();
                    break;
            }
        }

        /// <summary>
        /// 右按钮
        /// </summary>
        /// <param name="btnState"></param>
        /// <param name="progress"></param>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // Same as the left step 0, but zhuozi is left as it is.
                            shi = 0;
                            fen = 0;
                            mytime = 0;
                            miao = 0;
                            playAnimaOO("Time2",0.35f);
                            otherAnim.GetComponent<Animation>()["diqiu2"].time = 1.5f;
                            otherplayAnimaOO("diqiu2",0.35f);
                            ispart2 = true;
                            break;
                        case 1:
                            SetObjActive(zhuozi, false);
                            ispart2 = false;
                            shi = 0;
                            fen = 0;
                            mytime = 0;
                            miao = 0;
                            playAnimaOO("Time3",0.35f);
                            riguiAnima.GetComponent<Animation>().Play("rigui1");
                            break;
                        case 2:
                            // Unlike the left step 2, this step also shows zhuozi.
                            SetObjActive(zhuozi, true);
                            playAnimaOO("Time4",0.35f);
                            break;
                        case 3:
                            // Only plays Time5. The tips and controls are left as they are.
                            playAnimaOO("Time5",0.12f);

                            break;
                    }
                    break;
                case BtnState.App:

                    ClickApp();
                    break;
            }
        }


        /// <summary>
        /// 点击简介。先掉出桌面
        /// </summary>
        protected override void ClickIntroduce()
        {
            // Stops the clock and puts the scene back at Time1 and diqiu1, with the stopwatch UI
            // cleared and posa reset.
            ispart2 = false;
            shi = 0;
            fen = 0;
            mytime = 0;
            miao = 0;
            playAnimaOO("Time1",0.35f);
            otherplayAnimaOO("diqiu1",0.35f);
            SetObjActive(zhuozi, true);
            SetObjActive(myTip1, false);
            SetObjActive(myTip2, false);
            SetObjActive(mytip3, false);
            miaobiao.GetComponent<Animation>().Play("Time9");
            SetObjActive(btn_biao, false);
            SetObjActive(dangban, false);
            SetObjActive(btn_chossePos, false);
            SetObjActive(choosePanel, false);
            isopen = false;
            posa = true;
        }

        /// <summary>
        /// 点击原理。掉到桌面并且启动衰变过程
        /// </summary>
        protected override void ClickConcept()
        {
            // Same restart as the left step 0, plus hiding every stopwatch control and tip.
            shi = 0;
            fen = 0;
            mytime = 0;
            miao = 0;
            playAnimaOO("Time2",0.35f);
            ispart2 = true;
            otherAnim.GetComponent<Animation>()["diqiu2"].time = 1.5f;
            otherplayAnimaOO("diqiu2",0.35f);
            SetObjActive(zhuozi, true);
            SetObjActive(btn_biao, false);
            SetObjActive(myTip1, false);
            SetObjActive(myTip2, false);
            SetObjActive(mytip3, false);
            miaobiao.GetComponent<Animation>().Play("Time9");
            SetObjActive(dangban, false);
            SetObjActive(btn_chossePos, false);
            SetObjActive(choosePanel, false);
            isopen = false;
            posa = true;
        }

        /// <summary>
        /// 点击应用。回归桌面并且关闭额衰变过程
        /// </summary>
        protected override void ClickApp()
        {
            // Readies the stopwatch: clock stopped, posa mode chosen, step 1, btn_biao shown.
            SetObjActive(zhuozi, true);
            shi = 0;
            fen = 0;
            mytime = 0;
            miao = 0;
            ispart2 = false;
            playAnimaOO("Time6",0.35f);
            b.color = new Color(0.67f, 0.67f, 0.67f);
            a.color = Color.white;
            SetObjActive(xuanzhongb, true);
            SetObjActive(xuanzhonga, false);
            btn_B.interactable = false;
            btn_A.interactable = true;
            miaobiao.GetComponent<Animation>().Play("Time9");
            miaobiao.GetComponent<Animation>().Play("Time9");
            SetObjActive(btn_biao, true);
            // Stopping diqiu2 and then setting its time to 1.5 parks it at the point the concept
            // steps start it from.
            otherAnim.GetComponent<Animation>().Stop("diqiu2");
            otherAnim.GetComponent<Animation>()["diqiu2"].time = 1.5f;
            SetObjActive(btn_chossePos, false);
            SetObjActive(choosePanel, false);
            SetObjActive(dangban, false);
            isopen = false;
            posa = true;
            currentState = 1;
            SetObjActive(guiling, true);
            SetObjActive(jishi, false);
            SetObjActive(tingzhi, false);
        }
    }
}
