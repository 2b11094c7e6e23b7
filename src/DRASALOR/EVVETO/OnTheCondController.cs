/*
 * Drives a Unity balance experiment in which a turnable stand, car, carries a left and a right
 * load of 50 or 100, and each outcome fills a three-row data table. In the App stage the user adds
 * a left load, then a right load, may turn the stand in 30-degree steps, and presses ok. Each step
 * is chained by animation-end callbacks registered in OnStart, which reveal the next button.
 * shifang picks the outcome from currleft, currright and the turn step a, and the matching
 * callback writes the next free table row and restores the start controls. Update places the
 * markers, runs the automatic restart timer and shows jielun once all three rows are filled, while
 * record and apprecord reset the shared state between stages.
 */
using DRASALOR.App;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class OnTheCondController : PhysicsCharacterBase
    {
        [Core.Foldout("Evveto", true)] public Transform jielun;
        public Transform kong;
        /// <summary>
        /// These are the three table rows. Each needs at least four Text entries because indices 0
        /// to 3 are written, and shuju2 and shuju3 must be at least as long as shuju1 because the
        /// reset loops index all three by shuju1.Length.
        /// </summary>
        public UnityEngine.UI.Text[] shuju1, shuju2, shuju3;
        /// <summary>
        /// first, second and third mark which row is written next, and exactly one is true until
        /// the third row is filled. After that all three are false and canjielun is true, so later
        /// outcomes write no row until a reset.
        /// </summary>
        private bool first = true, second, third, canjielun;

        public UnityEngine.UI.Button btn_show; // 点击真值表按键
        public Transform tiping; //提示
        /// <summary>
        /// Its text is parsed with int.Parse when rows two and three are written, so it must hold
        /// an integer by then; clear sets it to 0.
        /// </summary>
        public UnityEngine.UI.Text tipnum; //提示数量     


        #region 位置按键对应的点位tf

        /// <summary>
        /// Update places zuo and you on pos6/pos5 when a is 0, on pos1/pos9 at 1, pos2/pos10 at 2,
        /// pos3/pos7 at -1 and pos4/pos8 at -2.
        /// </summary>
        public Transform pos1, pos2, pos3, pos4, pos7;
        public Transform pos8, pos9, pos10, pos5, pos6;

        #endregion

        public Transform zuo, you, anim, otheranima, lastanima;

        #region 点击切换位置的按键tf

        public UnityEngine.UI.Button chosPos, left, right; //位置按键,左转，右转

        #endregion

        public Transform posBG;
        /// <summary>
        /// Tracks whether posBG is shown so openPos can toggle it; every path that hides posBG also
        /// clears this flag.
        /// </summary>
        private bool chosopen = false;
        /// <summary>
        /// Update sets this to true once the stand is turned away from step 0, and shifang uses it
        /// to choose between the level and the turned outcome branches.
        /// </summary>
        private bool isPos = false;
        public Transform car;

        #region 左右两端添加的按键和其他tf

        public UnityEngine.UI.Button ok, addLeft; // 确定，增加左端
        public Transform addbg1; 
        public UnityEngine.UI.Button left50, left100; // 50，100
        bool leftopen = false;
        /// <summary>
        /// Left load, 50 or 100, set by playleft50 or playleft100. The resets do not clear it, and
        /// it stays 0 until the first left choice.
        /// </summary>
        int currleft = 0;
        public UnityEngine.UI.Button addright; //增加右端
        public Transform addbg2;
        public UnityEngine.UI.Button right50, right100; // 50，100
        bool rightopen = false;
        /// <summary>
        /// a is the turn step of car, held between -2 and 2 by rotaleft and rotaright, and each
        /// step is a 30-degree turn about Y. currright is the right load, set like currleft.
        /// </summary>
        int a, currright = 0;

        #endregion

        /// <summary>
        /// Each flag lets its outcome write a table row once per reset: shiyan1 for the level tilt
        /// outcome, shiyan2 for the turned equal-load outcome, and shiyan3 for the level equal-load
        /// outcome.
        /// </summary>
        private bool shiyan1, shiyan2, shiyan3;

        #region 提示的图片tf

        public Transform qinxieTip; //倾斜提示
        public Transform pinghengTip; //平衡提示
        public Transform falTip; //不平衡提示

        #endregion

        /// <summary>
        /// Set by the shifang outcomes that start no clip, because no end callback will restore the
        /// controls for them; timeup does that after 2.5 seconds.
        /// </summary>
        bool noth = false;
        public Transform hand;

        #region override动作

        /// <summary>
        /// Runs when any of the turned equal-load clips _force9 to _force16 ends. It writes equal,
        /// opposite, no, yes into whichever row is next and advances the row state. For example, on
        /// a fresh table it fills shuju1, sets tipnum to 1 and makes second current. shiyan2 is set
        /// even when no row matched, so this outcome is recorded at most once per reset.
        /// </summary>
        void changeF()
        {
            if (!shiyan2)
            {
                if (first && !second && !third)
                {
                    SetObjActive(tiping, true);
                    tipnum.text = "1";
                    shuju1[0].text = "相等";
                    shuju1[1].text = "相反";
                    shuju1[2].text = "否";
                    shuju1[3].text = "是";
                    first = false;
                    second = true;
                }
                else if (!first && second && !third)
                {
                    SetObjActive(tiping, true);
                    // Rows after the first add one to the shown count, so rows filled in order
                    // give 1, 2, then 3, unless clear reset it in between.
                    tipnum.text = (int.Parse(tipnum.text) + 1).ToString();
                    shuju2[0].text = "相等";
                    shuju2[1].text = "相反";
                    shuju2[2].text = "否";
                    shuju2[3].text = "是";
                    second = false;
                    third = true;
                }
                else if (!first && !second && third)
                {
                    SetObjActive(tiping, true);
                    tipnum.text = (int.Parse(tipnum.text) + 1).ToString();
                    shuju3[0].text = "相等";
                    shuju3[1].text = "相反";
                    shuju3[2].text = "否";
                    shuju3[3].text = "是";
                    third = false;
                    // Filling the third row lets showjielun switch jielun on in the next Update.
                    canjielun = true;
                }
                shiyan2 = true;
            }
        }

        /// <summary>
        /// Uses the same row-filling scheme as changeF and runs when either level tilt clip ends.
        /// It writes not equal, opposite, yes, yes and is guarded by shiyan1.
        /// </summary>
        void bubianfangxiang()
        {
            if (!shiyan1)
            {
                if (first && !second && !third)
                {
                    SetObjActive(tiping, true);
                    tipnum.text = "1";
                    shuju1[0].text = "不相等";
                    shuju1[1].text = "相反";
                    shuju1[2].text = "是";
                    shuju1[3].text = "是";
                    first = false;
                    second = true;
                }
                else if (!first && second && !third)
                {
                    SetObjActive(tiping, true);
                    tipnum.text = (int.Parse(tipnum.text) + 1).ToString();
                    shuju2[0].text = "不相等";
                    shuju2[1].text = "相反";
                    shuju2[2].text = "是";
                    shuju2[3].text = "是";
                    second = false;
                    third = true;
                }
                else if (!first && !second && third)
                {
                    SetObjActive(tiping, true);
                    tipnum.text = (int.Parse(tipnum.text) + 1).ToString();
                    shuju3[0].text = "不相等";
                    shuju3[1].text = "相反";
                    shuju3[2].text = "是";
                    shuju3[3].text = "是";
                    third = false;
                    canjielun = true;
                }
                shiyan1 = true;
            }
        }

        void clear()
        {
            tipnum.text = "0";
        }

        /// <summary>
        /// End callback of every outcome clip. It re-shows addLeft for a new trial, returns a to 0,
        /// re-enables both turn buttons, closes posBG and replays _force8; timeup repeats these
        /// steps for outcomes that have no clip.
        /// </summary>
        void startbtn()
        {
            SetObjActive(addLeft, true);
            a = 0;
            left.interactable = true;
            right.interactable = true;
            SetObjActive(posBG, false);
            chosopen = false;
            playAnima("_force8");
        }

        /// <summary>
        /// Runs when a right-load clip ends, so ok and the position button appear only after both
        /// loads are placed.
        /// </summary>
        void showshifang()
        {
            SetObjActive(ok, true);
            SetObjActive(chosPos, true);
        }

        void shownextbtn()
        {
            SetObjActive(addright, true);
        }

        /// <summary>
        /// The clip is chosen from both loads; for example, left 50 with right 100 plays
        /// _fangyou50100. If currleft is neither 50 nor 100, no clip plays and showshifang does not
        /// run for this trial.
        /// </summary>
        void playright100()
        {
            if (currleft == 50)
            {
                playAnima("_fangyou50100");
            }
            else if (currleft == 100)
            {
                playAnima("_fangyou100100");
            }

            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addright, false);
            currright = 100;
            SetObjActive(addbg2, false);
            rightopen = false;
        }

        /// <summary>
        /// Mirror of playright100 for a right load of 50, picking _fangyou5050 or _fangyou10050
        /// from currleft.
        /// </summary>
        void playright50()
        {
            if (currleft == 50)
            {
                playAnima("_fangyou5050");
            }
            else if (currleft == 100)
            {
                playAnima("_fangyou10050");
            }

            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addright, false);
            SetObjActive(addbg2, false);
            rightopen = false;
            currright = 50;
        }

        /// <summary>
        /// Opened and closed by addright; choosing a right load in playright50 or playright100 also
        /// closes the panel and clears rightopen.
        /// </summary>
        void showbg2()
        {
            if (!rightopen)
            {
                SetObjActive(addbg2, true);
                rightopen = true;
            }
            else if (rightopen)
            {
                SetObjActive(addbg2, false);
                rightopen = false;
            }
        }

        /// <summary>
        /// Placing the left load hides addLeft and both load panels; addright appears only when
        /// _fangzuo100 ends and shownextbtn runs.
        /// </summary>
        void playleft100()
        {
            playAnima("_fangzuo100");
            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addLeft, false);
            currleft = 100;
            SetObjActive(addbg1, false);
            leftopen = false;
        }

        void playleft50()
        {
            playAnima("_fangzuo50");
            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addLeft, false);
            currleft = 50;
            SetObjActive(addbg1, false);
            leftopen = false;
        }

        /// <summary>
        /// Opened and closed by addLeft; the leftopen flag keeps the toggle in step with the panel.
        /// </summary>
        void showBG1()
        {
            if (!leftopen)
            {
                SetObjActive(addbg1, true);
                leftopen = true;
            }
            else if (leftopen)
            {
                SetObjActive(addbg1, false);
                leftopen = false;
            }
        }

        /// <summary>
        /// Resolves a trial when ok is pressed. On a level stand, unequal loads play a tilt clip
        /// whose end runs bubianfangxiang, while equal loads write a row at once, show pinghengTip
        /// and set noth. On a turned stand, equal loads play _force13 to _force16 for 50s or
        /// _force9 to _force12 for 100s, picked by a as 1, 2, -1, -2, and unequal loads show falTip
        /// and set noth. For example, loads of 100/100 with a = -1 play _force11.
        /// </summary>
        void shifang()
        {
            //记录这次实验数据               
            if (currright == 100 && currleft == 50 && !isPos)
            {
                playAnima("_50100youqin");
                SetObjActive(qinxieTip, true);
            }
            else if (currright == 50 && currleft == 100 && !isPos)
            {
                playAnima("_10050zuoqin");
                SetObjActive(qinxieTip, true);
            }
            else if (currleft == currright && !isPos)
            {
                // Equal loads on a level stand play no clip, so the row is written here and noth
                // hands the restart to timeup.
                if (!shiyan3)
                {
                    if (first && !second && !third)
                    {
                        SetObjActive(tiping, true);
                        tipnum.text = "1";
                        shuju1[0].text = "相等";
                        shuju1[1].text = "相反";
                        shuju1[2].text = "是";
                        shuju1[3].text = "否";
                        first = false;
                        second = true;
                    }
                    else if (!first && second && !third)
                    {
                        SetObjActive(tiping, true);
                        tipnum.text = (int.Parse(tipnum.text) + 1).ToString();
                        shuju2[0].text = "相等";
                        shuju2[1].text = "相反";
                        shuju2[2].text = "是";
                        shuju2[3].text = "否";
                        second = false;
                        third = true;
                    }
                    else if (!first && !second && third)
                    {
                        SetObjActive(tiping, true);
                        tipnum.text = (int.Parse(tipnum.text) + 1).ToString();
                        shuju3[0].text = "相等";
                        shuju3[1].text = "相反";
                        shuju3[2].text = "是";
                        shuju3[3].text = "否";
                        third = false;
                        canjielun = true;
                    }
                    shiyan3 = true;
                }
                SetObjActive(pinghengTip, true);
                noth = true;
            }
            else if (currright == 50 && currleft == 50 && isPos)
            {
                if (a == 1)
                {
                    playAnima("_force13");
                }
                else if (a == 2)
                {
                    playAnima("_force14");
                }
                else if (a == -1)
                {
                    playAnima("_force15");
                }
                else if (a == -2)
                {
                    playAnima("_force16");
                }

                SetObjActive(qinxieTip, true);
            }
            else if (currright == 100 && currleft == 100 && isPos)
            {
                if (a == 1)
                {
                    playAnima("_force9");
                }
                else if (a == 2)
                {
                    playAnima("_force10");
                }
                else if (a == -1)
                {
                    playAnima("_force11");
                }
                else if (a == -2)
                {
                    playAnima("_force12");
                }

                SetObjActive(qinxieTip, true);
            }
            else if (currleft != currright && isPos)
            {
                SetObjActive(falTip, true);
                noth = true;
            }

            // Every branch ends by hiding ok and chosPos, so ok cannot be pressed again until the
            // next trial's right-load clip ends.
            SetObjActive(hand, false);
            SetObjActive(chosPos, false);
            SetObjActive(ok, false);
        }

        /// <summary>
        /// Turns car 30 degrees about Y, steps a up to at most 2 and re-enables the opposite
        /// button. For example, two presses from 0 give a = 2 and a 60-degree turn, after which
        /// Update disables right.
        /// </summary>
        void rotaright()
        {
            car.Rotate(new Vector3(0f, 30f, 0f));
            SetObjActive(posBG, false);
            chosopen = false;
            left.interactable = true;
            if (a < 2)
            {
                a++;
            }
            else if (a == 2)
            {
                a = 2;
            }
        }

        /// <summary>
        /// Mirror of rotaright: it turns -30 degrees and holds a at no less than -2, where Update
        /// disables left.
        /// </summary>
        void rotaleft()
        {
            car.Rotate(new Vector3(0f, -30f, 0f));
            SetObjActive(posBG, false);
            chosopen = false;
            right.interactable = true;
            if (a > -2)
            {
                a--;
            }
            else if (a == -2)
            {
                a = -2;
            }
        }

        /// <summary>
        /// Bound to chosPos; it shows or hides the turn panel, and turning or starting a new trial
        /// closes it again.
        /// </summary>
        void openPos()
        {
            if (!chosopen)
            {
                SetObjActive(posBG, true);
                chosopen = true;
            }
            else if (chosopen)
            {
                SetObjActive(posBG, false);
                chosopen = false;
            }
        }

        #endregion

        #region 记录和重写实验

        /// <summary>
        /// Resets for the App stage. It clears the timer, the turn step, the panels, all tips, the
        /// row state and the table text, and leaves addLeft visible so a trial can start. currleft,
        /// currright and the rotation of car are not changed here.
        /// </summary>
        public void apprecord()
        {
            _time = 0;
            noth = false;
            SetObjActive(addLeft, true);
            SetObjActive(addright, false);
            SetObjActive(chosPos, false);
            SetObjActive(posBG, false);
            chosopen = false;

            rightopen = false;
            leftopen = false;
            left.interactable = true;
            right.interactable = true;
            a = 0;
            isPos = false;
            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addbg1, false);
            leftopen = false;
            SetObjActive(pinghengTip, false);
            SetObjActive(falTip, false);
            SetObjActive(qinxieTip, false);
            canjielun = false;//判断做实验没有，不然先看真值表，在看实验又改状态
            first = true;
            second = false;
            third = false;
            shiyan1 = false;
            shiyan2 = false;
            shiyan3 = false;
            SetObjActive(jielun, false);
            SetObjActive(kong, true);
            for (int b = 0; b < shuju1.Length; b++)
            {
                shuju1[b].text = "";
                shuju2[b].text = "";
                shuju3[b].text = "";
            }
        }

        /// <summary>
        /// Same reset as apprecord except that addLeft is hidden; ClickIntroduce and ClickConcept
        /// call this one.
        /// </summary>
        public void record()
        {
            _time = 0;
            noth = false;
            SetObjActive(addLeft, false);
            SetObjActive(addright, false);
            SetObjActive(chosPos, false);
            SetObjActive(posBG, false);
            chosopen = false;

            rightopen = false;
            leftopen = false;
            left.interactable = true;
            right.interactable = true;
            a = 0;
            isPos = false;
            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addbg1, false);
            leftopen = false;
            SetObjActive(pinghengTip, false);
            SetObjActive(falTip, false);
            SetObjActive(qinxieTip, false);
            first = true;
            second = false;
            third = false;
            shiyan1 = false;
            shiyan2 = false;
            shiyan3 = false;
            canjielun = false;
            SetObjActive(jielun, false);
            SetObjActive(kong, true);
            for (int b = 0; b < shuju1.Length; b++)
            {
                shuju1[b].text = "";
                shuju2[b].text = "";
                shuju3[b].text = "";
            }
        }

        #endregion

        /// <summary>
        /// Seconds counted by timeup while noth is set; record and apprecord set it back to zero.
        /// </summary>
        float _time = 0;

        /// <summary>
        /// Called from Update every frame. While noth is set it adds Time.deltaTime, and once the
        /// sum passes 2.5 seconds (about 150 frames at 60 fps) it restores the start controls as
        /// startbtn does, replays _force8 and clears noth and the timer.
        /// </summary>
        public void timeup()
        {
            if (noth)
            {
                _time += Time.deltaTime;
                if (_time > 2.5f)
                {
                    SetObjActive(addLeft, true);
                    a = 0;
                    left.interactable = true;
                    right.interactable = true;
                    SetObjActive(posBG, false);
                    chosopen = false;
                    playAnima("_force8");
                    _time = 0;
                    noth = false;
                }
            }
        }

        /// <summary>
        /// Runs timeup and showjielun, then places the markers for a. The first chain sets isPos
        /// only when a is 0 or ±1, so at ±2 isPos keeps the true value it got while a passed ±1.
        /// The two later ifs place the markers for ±1.
        /// </summary>
        void Update()
        {
            timeup();
            showjielun();
            if (a == 2)
            {
                right.interactable = false;
                zuo.position = pos2.position;
                you.position = pos10.position;
            }
            else if (a == -2)
            {
                left.interactable = false;
                zuo.position = pos4.position;
                you.position = pos8.position;
            }
            else if (a == 0)
            {
                isPos = false;
                zuo.position = pos6.position;
                you.position = pos5.position;
            }
            else if (a != 0)
            {
                isPos = true;
            }

            if (a == 1)
            {
                zuo.position = pos1.position;
                you.position = pos9.position;
            }

            if (a == -1)
            {
                zuo.position = pos3.position;
                you.position = pos7.position;
            }
        }

        /// <summary>
        /// Called every frame, so jielun and kong always show opposite states that follow
        /// canjielun.
        /// </summary>
        public void showjielun()
        {
            if (canjielun)
            {
                SetObjActive(jielun, true);
                SetObjActive(kong, false);
            }
            else
            {
                SetObjActive(jielun, false);
                SetObjActive(kong, true);
            }
        }

        /// <summary>
        /// Sets the clip speed before playing, so the name must be a clip on the Animation
        /// component of anim. playAnimaOO differs only in its default speed of 0.3.
        /// </summary>
        public void playAnima(string name, float speed = 0.8f)
        {
            var ani = anim.GetComponent<Animation>();
            ani[name].speed = speed;
            ani.Play(name);
        }

        public void playAnimaOO(string name, float speed = 0.3f)
        {
            var ani = anim.GetComponent<Animation>();
            ani[name].speed = speed;
            ani.Play(name);
        }

        /// <summary>
        /// AddListener keeps earlier listeners, so binding the same button twice makes the action
        /// run twice per click.
        /// </summary>
        public void BtnFunc(Button button, UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// The transform must carry a PhysicsUIFollow component.
        /// </summary>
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

        /// <summary>
        /// Each transform must carry a MeshRenderer.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform i in a)
            {
                i.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        /// <summary>
        /// Binds every button to its handler and chains the trial steps through AddAnimEndEvent.
        /// Left-load clips lead to shownextbtn, right-load clips lead to showshifang, and each
        /// outcome clip leads to startbtn plus the row writer for its case. __erli1 is set to
        /// quarter speed here, before Concept step 3 plays it.
        /// </summary>
        protected override void OnStart()
        {
            otheranima.GetComponent<Animation>()["__erli1"].speed = 0.25f;
            BtnFunc(chosPos, openPos);
            BtnFunc(left, rotaleft);
            BtnFunc(right, rotaright);
            BtnFunc(ok, shifang);
            BtnFunc(addLeft, showBG1);
            BtnFunc(left50, playleft50);
            BtnFunc(left100, playleft100);
            BtnFunc(addright, showbg2);
            BtnFunc(right50, playright50);
            BtnFunc(right100, playright100);
            BtnFunc(btn_show, clear);
            AddAnimEndEvent("_fangzuo50", shownextbtn);
            AddAnimEndEvent("_fangzuo100", shownextbtn);
            AddAnimEndEvent("_fangyou50100", showshifang);
            AddAnimEndEvent("_fangyou10050", showshifang);
            AddAnimEndEvent("_fangyou100100", showshifang);
            AddAnimEndEvent("_fangyou5050", showshifang);

            // Outcome clips each get two callbacks: startbtn here, and changeF or bubianfangxiang
            // below.
            AddAnimEndEvent("_force9", startbtn);
            AddAnimEndEvent("_force10", startbtn);
            AddAnimEndEvent("_force11", startbtn);
            AddAnimEndEvent("_force12", startbtn);
            AddAnimEndEvent("_force13", startbtn);
            AddAnimEndEvent("_force14", startbtn);
            AddAnimEndEvent("_force15", startbtn);
            AddAnimEndEvent("_force16", startbtn);

            AddAnimEndEvent("_force9", changeF);
            AddAnimEndEvent("_force10", changeF);
            AddAnimEndEvent("_force11", changeF);
            AddAnimEndEvent("_force12", changeF);
            AddAnimEndEvent("_force13", changeF);
            AddAnimEndEvent("_force14", changeF);
            AddAnimEndEvent("_force15", changeF);
            AddAnimEndEvent("_force16", changeF);

            AddAnimEndEvent("_50100youqin", startbtn);
            AddAnimEndEvent("_10050zuoqin", startbtn);
            AddAnimEndEvent("_50100youqin", bubianfangxiang);
            AddAnimEndEvent("_10050zuoqin", bubianfangxiang);
        }

        /// <summary>
        /// In the Concept stage, progress 0 to 4 picks the clip and speed. Step 3 also plays
        /// __erli1 on otheranima, and step 4 plays _onthecond1 on lastanima. Other progress values
        /// do nothing, and apart from Concept only Introduce is handled.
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
                            playAnimaOO("_forceIdle", 0.3f);
                            break;
                        case 1:
                            playAnimaOO("_force2", 0.36f);
                            break;
                        case 2:
                            playAnimaOO("_force3", 0.46f);
                            break;
                        case 3:
                            playAnimaOO("_force4", 0.2f);
                            otheranima.GetComponent<Animation>().Play("__erli1");
                            break;
                        case 4:
                            playAnimaOO("_forceend", 0.3f);
                            lastanima.GetComponent<Animation>().Play("_onthecond1");
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Uses the same Concept step table as ClickBtnLeft; the App state enters the trial stage
        /// through ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnimaOO("_forceIdle", 0.3f);
                            break;
                        case 1:
                            playAnimaOO("_force2", 0.36f);
                            break;
                        case 2:
                            playAnimaOO("_force3", 0.46f);
                            break;
                        case 3:
                            playAnimaOO("_force4", 0.2f);
                            otheranima.GetComponent<Animation>().Play("__erli1");
                            break;
                        case 4:
                            playAnimaOO("_forceend", 0.3f);
                            lastanima.GetComponent<Animation>().Play("_onthecond1");
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Plays _force1 and resets with record, which leaves addLeft hidden.
        /// </summary>
        protected override void ClickIntroduce()
        {
            playAnimaOO("_force1");
            record();
        }

        protected override void ClickConcept()
        {
            playAnimaOO("_forceIdle");
            record();
        }

        /// <summary>
        /// apprecord already shows addLeft; _force8 is also the clip that startbtn and timeup
        /// return to between trials.
        /// </summary>
        protected override void ClickApp()
        {
            apprecord();

            playAnimaOO("_force8");
            SetObjActive(addLeft, true);
        }
    }
}
