/*
 * Runs an average-speed lesson scene with an interactive stopwatch. The three lesson sections
 * (introduce, concept, app) each reset the shared flags and UI, while the left and right step
 * buttons play a concept animation chosen by progress index. In the app section the user picks a
 * start position with btn_chossePos and btn_A/btn_B, then clicks btn_biao repeatedly to cycle the
 * stopwatch through ready, timing and stopped states. A stop inside a position's time window
 * reveals that position's time and speed readouts, and Update swaps kong for jielun once both
 * positions have been measured.
 */
using DG.Tweening;
using DRASALOR.Core;
using DRASALOR.App;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class MeasuringAverageSpeedController : PhysicsEXPCharacterBase
    {

        /// <summary>
        /// Stopwatch phase advanced by changeState on each btn_biao click: 1 is ready, 2 is timing,
        /// 3 is stopped and judged, and a click in 3 returns to 1.
        /// </summary>
        private int currentState = 1;
        /// <summary>
        /// True when position A is selected and false for B; it picks both the clip played and the
        /// time window used to judge a stop.
        /// </summary>
        private bool posa = true;
        [Foldout("Evveto", true)]
        public Transform anim;
        public Transform miaobiao1;
        public Transform miaobiao;
        public Transform otheranima;
        public Scrollbar scrollbar;
        public Button btn_chossePos;
        public Transform choosePanel;
        public Button btn_A;
        public Button btn_B;
        public Transform xuanzhonga;
        public Transform xuanzhongb;
        public Text a;
        public Text b;
        public Button btn_biao;
        public Transform myTip;
        public Transform myTip1;
        public Transform myTip2;
        public Transform mytip3;
        public Transform guiling;
        public Transform jishi;
        public Transform tingzhi;
        public float currTime;

        /// <summary>
        /// Mirrors whether choosePanel is shown so openPanel can toggle it; every method that hides
        /// the panel also clears this flag.
        /// </summary>
        private bool isopen;
        public Transform _tip;
        public Text tiptext;
        public Button showpanel;

        public Transform time1;
        public Transform speed1;
        public Transform time2;
        public Transform speed2;
        public Transform kong;
        public Transform jielun;
        /// <summary>
        /// Set only by clossall, and only after B was measured; it changes which tip number an A
        /// result shows.
        /// </summary>
        private bool isfirstPoint;//判断是第一个点还是第二个点
        /// <summary>
        /// Set when A is measured and cleared when the tip is dismissed, so a B result shows "2"
        /// only while it is still set.
        /// </summary>
        bool lejia;
        /// <summary>
        /// Set once a stop lands inside A's window; only the section reset methods clear it again.
        /// </summary>
        private bool cana;
        /// <summary>
        /// Same as cana, for position B.
        /// </summary>
        private bool canb;
      

        /// <summary>
        /// Polled every frame: once both positions are measured it hides kong and shows jielun, and
        /// keeps doing so until a section reset clears the flags.
        /// </summary>
        private void Update()
        {
            if (cana && canb)
            {
                SetObjActive(kong, false);
                SetObjActive(jielun, true);
        }
        }

        /// <summary>
        /// Called from showpanel to dismiss the result tip. Clearing lejia makes a later B result
        /// read "1"; if B is already measured, isfirstPoint is raised so a later A result reads "1"
        /// through its first branch.
        /// </summary>
        private void clossall()//到AB显示面板自动关闭前面的提示面板 提示AB
        {
            lejia = false;
            SetObjActive(_tip, false);
            if (canb)
            {
                isfirstPoint = true;
            }
        }

        private void changeState()//改变停表的不同状态
        {
            if (currentState == 1)//触发记时
            {
                // The position chooser is hidden while timing, so posa cannot change mid-run.
                SetObjActive(btn_chossePos, false);
                currentState = 2;
                
                if (posa)//位置A的动画
                {
                    playAnima("_averagespeedapp3", 1);
                    // Rewinds Time10 to zero so the time read at the stop counts from the click
                    // that started timing.
                    miaobiao.GetComponent<Animation>()["Time10"].time = 0;
                    miaobiao.GetComponent<Animation>().Play("Time10");
                }
                else if (!posa)//位置B的动画
                {
                    playAnima("_averagespeedapp5", 1);
                    miaobiao.GetComponent<Animation>()["Time10"].time = 0;
                    miaobiao.GetComponent<Animation>().Play("Time10");
                }

                SetObjActive(guiling, false);
                SetObjActive(jishi, true);
            }
            else if (currentState == 2)//触发停表
            {
          

                // A stop is judged by the playback time of Time10 in seconds. At A, 8.1 to 8.5
                // inclusive passes. For example, 8.3 passes, 7.9 shows myTip1 and 8.6 shows
                // myTip2. Every outcome moves to state 3.
                if (posa)//在A点
                {
                    if (miaobiao.GetComponent<Animation>()["Time10"].time >= 8.1f && miaobiao.GetComponent<Animation>()["Time10"].time <= 8.5f)//时间正确时出现1 2 ab 三个状态 并显示提示文本框
                    {
                        SetObjActive(mytip3, true);

                        SetObjActive(time1, true);
                        SetObjActive(speed1, true);


                        SetObjActive(_tip, true);

                        // A shows "2" only when B was already measured and isfirstPoint is still
                        // false; the other matched cases show "1", and in any other combination
                        // the previous text stays.
                        if (isfirstPoint && !cana)
                        {
                            tiptext.text = "1";

                        }
                        else if (!isfirstPoint && canb)
                        {
                            tiptext.text = "2";
                        }
                        else if (!isfirstPoint && !cana)
                        {
                            tiptext.text = "1";
                        }


                        lejia = true;
                        cana = true;

                        currentState = 3;
                    }

                    else if (miaobiao.GetComponent<Animation>()["Time10"].time < 8.1f)//时间错误时提示太早
                    {
                        SetObjActive(myTip1, true);
                        currentState = 3;
                    }

                    else if (miaobiao.GetComponent<Animation>()["Time10"].time > 8.5f)//时间错误时提示太慢
                    {
                        SetObjActive(myTip2, true);
                        currentState = 3;
                    }
                }

                else if (!posa)//在B点
                {
                  
                    // B uses a window of 4.2 to 4.6 seconds on Time10 and is judged the same way
                    // as A.
                    if (miaobiao.GetComponent<Animation>()["Time10"].time >= 4.2f && miaobiao.GetComponent<Animation>()["Time10"].time <= 4.6f)
                    {
                        // Shows "2" when A was measured and its tip was not dismissed, and "1"
                        // otherwise; a repeat B success sets no new text.
                        if (lejia && !canb)
                        {
                            tiptext.text = "2";
                            currentState = 3;
                        }
                        else if (!lejia && !canb)
                        {
                            tiptext.text = "1";
                            currentState = 3;
                        }

                        SetObjActive(mytip3, true);

                        SetObjActive(time2, true);
                        SetObjActive(speed2, true);

                        canb = true;
                        currentState = 3;
                        SetObjActive(_tip, true);
                    }
                    else if (miaobiao.GetComponent<Animation>()["Time10"].time < 4.2f)
                    {
                        SetObjActive(myTip1, true);
                        currentState = 3;
                    }
                    else if (miaobiao.GetComponent<Animation>()["Time10"].time > 4.6f)
                    {
                        SetObjActive(myTip2, true);
                        currentState = 3;
                    }
                }
                // Runs for every stop outcome so the stopwatch halts before the stopped display
                // (tingzhi) replaces the timing one.
                miaobiao.GetComponent<Animation>().Stop("Time10");

                SetObjActive(jishi, false);
                SetObjActive(tingzhi, true);
            }
            else if (currentState == 3)//触发停表结束已经记下当前数据和重置
            {
                // A click in state 3 replays the position's clip, restarts the stopwatch display
                // on Time9 and restores the ready display and the position chooser before
                // returning to state 1.
                if (posa)
                {
                    playAnima("averagespeedapp1", 1);
                    miaobiao.GetComponent<Animation>()["Time10"].time = 0;
                    miaobiao.GetComponent<Animation>().Play("Time9");
                    currentState = 1;
                    SetObjActive(jishi, false);
                    SetObjActive(btn_chossePos, true);
                    SetObjActive(tingzhi, false);
                    SetObjActive(guiling, true);
                }
                else
                {
                    playAnima("averagespeedapp2", 1);
                    miaobiao.GetComponent<Animation>()["Time10"].time = 0;
                    miaobiao.GetComponent<Animation>().Play("Time9");
                    currentState = 1;
                    SetObjActive(jishi, false);
                    SetObjActive(btn_chossePos, true);
                    SetObjActive(tingzhi, false);
                    SetObjActive(guiling, true);
                }
            }
        }

        private void last()//选择A从B点开始
        {
            // Wired to btn_B in OnStart. It selects position A (posa true), shows xuanzhongb,
            // greys text b and disables btn_B while enabling btn_A; the stopwatch returns to state
            // 1 and btn_biao is shown.
            isopen = false;

     
            SetObjActive(choosePanel, false);
            playAnima("averagespeedapp1", 1);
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

        private void half()//选择B从A点开始
        {
            // Wired to btn_A. It mirrors last, selecting position B (posa false) with the
            // highlights, the grey text and the interactable buttons swapped.
            btn_A.interactable = false;
            btn_B.interactable = true;
            isopen = false;
     
            
            SetObjActive(choosePanel, false);
            playAnima("averagespeedapp2", 1);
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

        private void openPanel()//打开选项示意图面板
        {
            // Toggles choosePanel; isopen must match the panel's visibility or the next click does
            // the opposite of what is shown.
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

        /// <summary>
        /// Plays the named clip on anim's legacy Animation component; a clip name missing from that
        /// component fails at the indexer.
        /// </summary>
        public void playAnima(string name, float speed = 1)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = 1;
            anima.Play(name);
        }

        /// <summary>
        /// Applies the given playback speed before playing. For example, the concept steps pass
        /// 0.35, so averagespeed1 plays at about a third of normal speed.
        /// </summary>
        public void playAnimaOO(string name, float speed = 1)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }

        /// <summary>
        /// Adds a click listener; calling it twice for the same button adds the handler twice.
        /// </summary>
        public void BtnFunc(Button button, UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// Enables or disables PhysicsUIFollow on the transform; the component must be present.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }

        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform c in a)
            {
                c.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }

        /// <summary>
        /// Shows or hides each object's MeshRenderer without deactivating the object itself.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform c in a)
            {
                c.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        /// <summary>
        /// Connects the UI buttons to their handlers once at start; note that btn_A goes to half
        /// and btn_B goes to last.
        /// </summary>
        protected override void OnStart()
        {
            BtnFunc(btn_chossePos, openPanel);//打开droplist面板
            BtnFunc(btn_A, half);//在B点开始
            BtnFunc(btn_B, last);
            BtnFunc(showpanel, clossall);//关闭提示文本框
            BtnFunc(btn_biao, changeState);//切换停表状态
        }

        /// <summary>
        /// Backward step handler: Introduce re-runs the section reset, Concept replays the clip for
        /// the progress index at its own speed, and App does nothing.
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
                            playAnimaOO("averagespeed1", 0.35f);
                            break;
                        case 1:
                            playAnimaOO("averagespeed2", 1);
                            break;
                        case 2:
                            playAnimaOO("_averagespeed3", 0.34f);
                            break;
                        case 3:
                            playAnimaOO("averagespeed4", 1);
                            break;
                        // The last concept step also restores the chooser state and swaps the app
                        // stopwatch miaobiao for miaobiao1, which ClickApp later swaps back.
                        case 4:
                         
                            SetObjActive(miaobiao, false);
                            SetObjActive(miaobiao1, true);
                            playAnimaOO("_averagespeed5", 0.2f);
                            otheranima.GetComponent<Animation>().Play("Time9");
                            SetObjActive(xuanzhongb, true);
                            SetObjActive(xuanzhonga, false);
                            b.color = new Color(0.67f, 0.67f, 0.67f);
                            a.color = Color.white;
                            posa = true;
                            currentState = 1;
                            isopen = false;
                            btn_B.interactable = false;
                            btn_A.interactable = true;
                            SetObjActive(myTip1, false);
                            SetObjActive(myTip2, false);
                            SetObjActive(mytip3, false);
                            SetObjActive(btn_biao, false);
                            SetObjActive(btn_chossePos, false);
                            SetObjActive(choosePanel, false);

                            break;
                    }
                    break;
                case BtnState.App:

          
                    break;
            }
        }

        /// <summary>
        /// Forward step handler: Concept plays the same per-progress clips as ClickBtnLeft but
        /// without the state reset at step 4, and App enters the app section.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnimaOO("averagespeed1", 0.35f);
                            break;
                        case 1:
                            playAnimaOO("averagespeed2", 1);
                            break;
                        case 2:
                            playAnimaOO("_averagespeed3", 0.34f);
                            break;
                        case 3:
                            playAnimaOO("averagespeed4", 1);
                            break;
                        case 4:
               
                            playAnimaOO("_averagespeed5", 0.2f);
             
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Entering the introduce section plays its clip and restarts the Time9 display. It also
        /// clears every measurement flag and readout, so both positions must be measured again,
        /// selects position A and hides the stopwatch button and chooser.
        /// </summary>
        protected override void ClickIntroduce()
        {
            playAnimaOO("_averagespeed4", 0.41f);
            otheranima.GetComponent<Animation>().Play("Time9");
            lejia = false;
          
            isfirstPoint = false;
            SetObjActive(xuanzhongb, true);
            SetObjActive(xuanzhonga, false);
            b.color = new Color(0.67f, 0.67f, 0.67f);
            a.color = Color.white;
            posa = true;
            currentState = 1;
            SetObjActive(time1, false);
            SetObjActive(time2, false);
            SetObjActive(speed1, false);
            SetObjActive(speed2, false);
            btn_B.interactable = false;
            btn_A.interactable = true;
            SetObjActive(kong, true);
            cana = false;
            canb = false;
            SetObjActive(jielun, false);
            SetObjActive(myTip1, false);
            SetObjActive(myTip2, false);
            SetObjActive(mytip3, false);
            isopen = false;
            SetObjActive(jishi, false);
            SetObjActive(tingzhi, false);
            SetObjActive(guiling, true);
            SetObjActive(btn_biao, false);
            SetObjActive(btn_chossePos, false);
            SetObjActive(choosePanel, false);
        }

        /// <summary>
        /// Concept section entry applies the same reset as ClickIntroduce, starting from the first
        /// concept clip.
        /// </summary>
        protected override void ClickConcept()
        {
            playAnimaOO("averagespeed1", 0.35f);
            otheranima.GetComponent<Animation>().Play("Time9");
            lejia = false;

            isfirstPoint = false;
            SetObjActive(time1, false);
            SetObjActive(time2, false);
            SetObjActive(speed1, false);
            SetObjActive(speed2, false);
            SetObjActive(xuanzhongb, true);
            SetObjActive(xuanzhonga, false);
            b.color = new Color(0.67f, 0.67f, 0.67f);
            a.color = Color.white;
            posa = true;
            currentState = 1;
            isopen = false;
            btn_B.interactable = false;
            btn_A.interactable = true;
            SetObjActive(jishi, false);
            SetObjActive(tingzhi, false);
            SetObjActive(guiling, true);
            SetObjActive(myTip1, false);
            SetObjActive(myTip2, false);
            SetObjActive(mytip3, false);
            SetObjActive(kong, true);
            cana = false;
            canb = false;
            SetObjActive(jielun, false);
            SetObjActive(btn_biao, false);
            SetObjActive(btn_chossePos, false);
            SetObjActive(choosePanel, false);

        }

        /// <summary>
        /// App section entry resets measurement state like the other sections, but it shows
        /// btn_biao and the app stopwatch miaobiao so timing can start at position A straight away.
        /// </summary>
        protected override void ClickApp()
        {
            btn_B.interactable = false;
            btn_A.interactable = true;
            cana = false;
            canb = false;
            playAnima("averagespeedapp", 1);
            SetObjActive(miaobiao1, false);
            SetObjActive(miaobiao, true);
            otheranima.GetComponent<Animation>().Play("Time9");
            isfirstPoint = false;
            SetObjActive(time1, false);
            SetObjActive(time2, false);
            SetObjActive(speed1, false);
            SetObjActive(speed2, false);
            SetObjActive(kong, true);
            SetObjActive(jielun, false);
            lejia = false;
            SetObjActive(xuanzhongb, true);
            SetObjActive(xuanzhonga, false);
            b.color = new Color(0.67f, 0.67f, 0.67f);
            a.color = Color.white;
            posa = true;
            currentState = 1;
            isopen = false;
            SetObjActive(myTip1, false);
            SetObjActive(myTip2, false);
            SetObjActive(mytip3, false);
            SetObjActive(btn_biao, true);
            SetObjActive(jishi, false);
            SetObjActive(tingzhi, false);
            SetObjActive(guiling, true);
            SetObjActive(btn_chossePos, false);
            SetObjActive(choosePanel, false);

        }


    }
}
