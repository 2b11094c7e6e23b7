/*
 * Drives an interactive resistance lesson in Unity. Button clicks pick one of four wire points a–d
 * and open or close a switch, and each action plays a named clip on one Animation component. Clip
 * events registered in OnStart set a per-wire flag when a closing clip reaches time 1.5. Update
 * polls chooseText every frame, which turns the flag pairs A+B, A+C and A+D into summary entries
 * in up to three text slots, newest first, and shows the final conclusion once all three pairs are
 * recorded. The mode handlers ClickIntroduce, ClickConcept and ClickApp reset this shared state
 * and choose the scene objects and clip for each mode; only ClickApp shows the point-choice button
 * that starts the experiment.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
namespace DRASALOR.EVVETO
{
    /// <summary>
    /// OnStart, OpenAnimEnd and the Click* handlers below override members of PhysicsCharacterBase.
    /// SetObjActive, SendParamMsg, AddAnimEvent and InitCharacter are not defined here, so they
    /// come from the base class as well.
    /// </summary>
    public class ResistanceController : PhysicsCharacterBase
    {
        /// <summary>
        /// anim must carry the Animation component that playAnima drives, and every clip name used
        /// in this class is looked up on it.
        /// </summary>
        [Foldout("Evveto", true)]
        public Transform anim;
        /// <summary>
        /// Mirrors _light01.intensity and is rewritten every frame in Update, so it only displays
        /// the value. It is shown in the introduction view and hidden in the others.
        /// </summary>
        public Slider slider;
        public Light _light01;

        /// <summary>
        /// intobj1 is shown in the introduction view, and intobj2 in the concept and application
        /// views. The mode handlers and some concept steps swap the two.
        /// </summary>
        public Transform intobj1;
        public Transform intobj2;
        public Button btn_openShowPanel;
        /// <summary>
        /// Clicking it runs clear, so the next recorded pair restarts the tip badge at 1.
        /// </summary>
        public Button btn_mianban;
        /// <summary>
        /// Selection markers for points a–d. Each point handler activates only its own marker, and
        /// the mode resets hide all four.
        /// </summary>
        public Transform xuanzhonga;
        public Transform xuanzhongb;
        public Transform xuanzhongc;
        public Transform xuanzhongd;

        /// <summary>
        /// Labels of the four point buttons. The selected point's label turns grey (0.67, 0.67,
        /// 0.67) and the others return to white.
        /// </summary>
        public Text aziti;
        public Text bziti;
        public Text cziti;
        public Text dziti;

        /// <summary>
        /// Opens or closes choosePointPanel through showPointPanel. Of the mode handlers, only
        /// ClickApp makes it visible.
        /// </summary>
        public Button btn_choosePoint;
        public Transform choosePointPanel;

        /// <summary>
        /// Opens or closes chooseOpenPanel through showKaiguanPanel. It appears once a point has
        /// been chosen and is hidden by the mode resets.
        /// </summary>
        public Button btn_chooseSwitch;
        public Transform chooseOpenPanel;

        /// <summary>
        /// A point button is disabled while its point is the current one, so the same point cannot
        /// be chosen twice in a row.
        /// </summary>
        public Button btn_pointA;
        public Button btn_pointB;
        public Button btn_pointC;
        public Button btn_pointD;

        /// <summary>
        /// After playBihe, playKaiqi or any mode reset, exactly one of these two buttons is
        /// visible.
        /// </summary>
        public Button btn_kaiqi;
        public Button btn_bihe;
        /// <summary>
        /// These two flags record which choice panel is open. The two show methods keep at most one
        /// of them true, and other handlers clear both.
        /// </summary>
        private bool isshowPoint;
        private bool iskaiguan;

        /// <summary>
        /// Each flag is true while its summary slot is still empty. chooseText fills slot 1, then
        /// 2, then 3, and clears the flags in that order.
        /// </summary>
        private bool currtext1 = true;
        private bool currtext2 = true;
        private bool currtext3 = true;

        /// <summary>
        /// playBihe clears this flag while the switch is closed, and while it is false playA..playD
        /// only show myTip. playKaiqi and the mode resets set it back to true.
        /// </summary>
        private bool canChange = true;

        /// <summary>
        /// One message object is reused for every SendParamMsg call with id 3008. Its last argument
        /// is 1 when a point is picked and 0 when the switch opens.
        /// </summary>
        private MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();

        /// <summary>
        /// Null after each mode reset. In that state playBihe and playKaiqi play no clip but still
        /// change the buttons and flags.
        /// </summary>
        private string currentPoint;//记录a，b，c，d

        /// <summary>
        /// Texts of summary slot 1, which always holds the most recently recorded pair. Each *_kong
        /// object is a placeholder that is hidden once its slot is filled.
        /// </summary>
        public Text text1_head;
        public Text text1_xianxiang;
        public Text text1_jielun;
        public Text text1_kong;

        /// <summary>
        /// Slot 2 receives slot 1's texts when a newer pair arrives.
        /// </summary>
        public Text text2_head;
        public Text text2_xianxiang;
        public Text text2_jielun;
        public Text text2_kong; 
        
        /// <summary>
        /// Slot 3 receives slot 2's texts when the third pair arrives.
        /// </summary>
        public Text text3_head;
        public Text text3_xianxiang;
        public Text text3_jielun;
        public Text text3_kong;

        /// <summary>
        /// Containers for the three slots. showPanelTextInit hides them, and chooseText shows each
        /// one as its slot fills.
        /// </summary>
        public Transform zongjie1;
        public Transform zongjie2;
        public Transform zongjie3;

        /// <summary>
        /// Set by the animation events bihea..bihed when a closing clip for that wire reaches time
        /// 1.5. They stay true until a mode reset, so closing A once and then B later still forms
        /// the AB pair.
        /// </summary>
        private bool isA = false;
        private bool isB = false;
        private bool isC = false;
        private bool isD = false;

        /// <summary>
        /// True while a pair has not been recorded yet. Each pair is written at most once per
        /// reset, which limits the entries to three, one per slot.
        /// </summary>
        private bool teamAB = true;
        private bool teamAC = true;
        private bool teamAD = true;

        /// <summary>
        /// Badge showing how many new entries have arrived; tipnum is set to 1, 2 or 3.
        /// </summary>
        public Transform tiping;
        public Text tipnum;

        /// <summary>
        /// Guards the final-conclusion swap in Update so it runs once per reset instead of every
        /// frame.
        /// </summary>
        private bool canshowEndJIelun = true;

        /// <summary>
        /// Set when chooseText first raises the tip badge. Only clear resets it; the mode resets
        /// leave it as it is.
        /// </summary>
        private bool firstClickShowPanel = false;

        /// <summary>
        /// Animation-event callbacks registered in OnStart. Each one marks one wire as having been
        /// closed.
        /// </summary>
        private void bihed()
        {
            isD = true;
        }
        private void bihec()
        {
            isC = true;
        }
        private void biheb()
        {
            isB = true;
        }
        private void bihea()
        {
            isA = true;
        }

        /// <summary>
        /// endNull is the placeholder and endjielun is the final conclusion. showPanelTextInit
        /// shows the placeholder, and Update swaps in the conclusion once all pairs are recorded.
        /// </summary>
        public Transform endNull;
        public Transform endjielun;

        /// <summary>
        /// Lets the badge logic in chooseText treat the next entry as the first one again.
        /// </summary>
        private void clear()
        {
            firstClickShowPanel = false;
        }

        /// <summary>
        /// Polled every frame from Update, so each branch must disarm itself. A pair matches only
        /// while its team flag is true, and the method returns after one match, so at most one
        /// entry is added per frame. Pairs are tested in the order AB, AC, AD: if A, B and C are
        /// all set, AB is written this frame and AC the next. Nothing is added unless A and one of
        /// B, C or D are set, so B with C never produces an entry.
        /// </summary>
        public void chooseText()
        {
            // First entry: slot 1 is empty, so the texts go straight into it.
            if (currtext1)
            {
                // Example: closing A and then B sets isA and isB. On the next frame this branch
                // writes the AB texts and clears teamAB, so later frames skip it.
                if (isA && isB && teamAB)
                {
                    SetObjActive(zongjie1, true);
                    SetObjActive(text1_kong, false);
                    text1_head.text = "导线组AB（长短不同的镍铬合金丝）";
                    text1_jielun.text = "长的镍铬合金丝中电流较小。";
                    text1_xianxiang.text = "同种材料、横截面积相同的导体，长度越大，电阻越大。";
                    currtext1 = false;
                    teamAB = false;


                    // The badge is raised here only if it has not been raised since the last
                    // clear; otherwise it is left unchanged.
                    if (!firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        tipnum.text = "1";
                        firstClickShowPanel = true;
                    }
                   
                    return;
                }
                else if (isA && isC && teamAC)
                {
                    SetObjActive(zongjie1, true);
                    SetObjActive(text1_kong, false);
                    text1_head.text = "导线组AC（粗细不同的镍铬合金丝）";
                    text1_jielun.text = "较细的镍铬合金丝中电流较小。";
                    text1_xianxiang.text = "同种材料、长度相同的导体，横截面积越小，电阻越大。";
                    currtext1 = false;
                    teamAC = false;

                    if (!firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        firstClickShowPanel = true;
                        tipnum.text = "1";
                    }
                    return;
                }
                else if (isA && isD && teamAD)
                {
                    SetObjActive(zongjie1, true);
                    SetObjActive(text1_kong, false);
                    teamAD = false;
                    text1_head.text = "导线组AD（锰铜合金丝、镍铬合金丝）";
                    text1_jielun.text = "锰铜合金丝中的电流较大。";
                    text1_xianxiang.text = "电阻的大小与导线的材质有关。";
                    currtext1 = false;

                    if (!firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        firstClickShowPanel = true;
                        tipnum.text = "1";
                    }
                    return;
                }


            }
            else if (currtext1 == false && currtext2)
            {
                // Second entry: slot 1's current texts are copied into slot 2 before slot 1 is
                // overwritten. Copying first is what keeps the older entry.
                if (isA && isB && teamAB)
                {
                    text2_head.text = text1_head.text;
                    text2_jielun.text = text1_jielun.text;
                    text2_xianxiang.text = text1_xianxiang.text;
                    SetObjActive(zongjie2, true);
                    SetObjActive(text2_kong, false);
                    teamAB = false;
                    currtext2 = false;
                    text1_head.text = "导线组AB（长短不同的镍铬合金丝）";
                    text1_jielun.text = "长的镍铬合金丝中电流较小。";
                    text1_xianxiang.text = "同种材料、横截面积相同的导体，长度越大，电阻越大。";

                    // If the badge has not been raised since the last clear, this entry shows 1;
                    // otherwise it shows 2. Example: AB is recorded with badge 1 and btn_mianban
                    // is not clicked, so AC then shows 2. Clicking btn_mianban in between makes AC
                    // show 1.
                    if (!firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        firstClickShowPanel = true;
                        tipnum.text = "1";
                        return;
                    }
                    if (firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        tipnum.text = "2";
                    }

                    return;
                }
                else if (isA && isC && teamAC)
                {
                    text2_head.text = text1_head.text;
                    text2_jielun.text = text1_jielun.text;
                    text2_xianxiang.text = text1_xianxiang.text;
                    SetObjActive(zongjie2, true);
                    SetObjActive(text2_kong, false);
                    teamAC = false;
                    currtext2 = false;
                    text1_head.text = "导线组AC（粗细不同的镍铬合金丝）";
                    text1_jielun.text = "较细的镍铬合金丝中电流较小。";
                    text1_xianxiang.text = "同种材料、长度相同的导体，横截面积越小，电阻越大。";


                    if (!firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        firstClickShowPanel = true;
                        tipnum.text = "1";
                        return;
                    }
                    if (firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        tipnum.text = "2";
                    }
                    return;
                }
                else if (isA && isD && teamAD)
                {
                    text2_head.text = text1_head.text;
                    text2_jielun.text = text1_jielun.text;
                    text2_xianxiang.text = text1_xianxiang.text;
                    SetObjActive(zongjie2, true);
                    SetObjActive(text2_kong, false);
                    teamAD = false;
                    currtext2 = false;


                    teamAD = false;
                    text1_head.text = "导线组AD（锰铜合金丝、镍铬合金丝）";
                    text1_jielun.text = "锰铜合金丝中的电流较大。";
                    text1_xianxiang.text = "电阻的大小与导线的材质有关。";

                    if (!firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        firstClickShowPanel = true;
                        tipnum.text = "1";
                        return;
                    }
                    if (firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        tipnum.text = "2";
                    }
                    return;
                }
            }
            else if (currtext1 == false && currtext2 == false && currtext3)
            {
                // Third entry: the copies run from the bottom up, slot 2 into slot 3, then slot 1
                // into slot 2, then the new texts into slot 1. In the reverse order slot 2 would
                // be overwritten before it is saved.
                if (isA && isB && teamAB)
                {
                    text3_head.text = text2_head.text;
                    text3_jielun.text = text2_jielun.text;
                    text3_xianxiang.text = text2_xianxiang.text;

                    text2_head.text = text1_head.text;
                    text2_jielun.text = text1_jielun.text;
                    text2_xianxiang.text = text1_xianxiang.text;
                    SetObjActive(zongjie3, true);
                    SetObjActive(text3_kong, false);
                    teamAB = false;


                    text1_head.text = "导线组AB（长短不同的镍铬合金丝）";
                    currtext3 = false;
                    text1_jielun.text = "长的镍铬合金丝中电流较小。";
                    text1_xianxiang.text = "同种材料、横截面积相同的导体，长度越大，电阻越大。";

                    // Same badge rule as for the second entry, except that 3 is shown when the
                    // badge is already up.
                    if (!firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        firstClickShowPanel = true;
                        tipnum.text = "1";
                        return;
                    }
                    if (firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        tipnum.text = "3";
                    }

                    return;
                }
                else if (isA && isC && teamAC)
                {
                    text3_head.text = text2_head.text;
                    text3_jielun.text = text2_jielun.text;
                    text3_xianxiang.text = text2_xianxiang.text;

                    text2_head.text = text1_head.text;
                    text2_jielun.text = text1_jielun.text;
                    text2_xianxiang.text = text1_xianxiang.text;

                    SetObjActive(zongjie3, true);
                    SetObjActive(text3_kong, false);
                    teamAC = false;

                    text1_head.text = "导线组AC（粗细不同的镍铬合金丝）";
                    currtext3 = false;
                    text1_jielun.text = "较细的镍铬合金丝中电流较小。";
                    text1_xianxiang.text = "同种材料、长度相同的导体，横截面积越小，电阻越大。";


                    if (!firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        firstClickShowPanel = true;
                        tipnum.text = "1";
                        return;
                    }
                    if (firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        tipnum.text = "3";
                    }
                    return;
                }
                else if (isA && isD && teamAD)
                {
                    text3_head.text = text2_head.text;
                    text3_jielun.text = text2_jielun.text;
                    text3_xianxiang.text = text2_xianxiang.text;

                    text2_head.text = text1_head.text;
                    text2_jielun.text = text1_jielun.text;
                    text2_xianxiang.text = text1_xianxiang.text;

                    teamAD = false;
                    text1_head.text = "导线组AD（锰铜合金丝、镍铬合金丝）";
                    text1_jielun.text = "锰铜合金丝中的电流较大。";
                    text1_xianxiang.text = "电阻的大小与导线的材质有关。";

                    SetObjActive(zongjie3, true);
                    SetObjActive(text3_kong, false);
                    currtext3 = false;

                    if (!firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        firstClickShowPanel = true;
                        tipnum.text = "1";
                        return;
                    }
                    if (firstClickShowPanel)
                    {
                        SetObjActive(tiping, true);
                        tipnum.text = "3";
                    }
                    return;
                }
            }

        }




        /// <summary>
        /// singlesw's HighlightPlus.HighlightEffect is on while the switch panel is open, and ban's
        /// is on while the point panel is open. Most other actions switch both highlights off.
        /// </summary>
        public Transform singlesw;
        public Transform ban;
        /// <summary>
        /// Shown when a point change is refused because the switch is closed, and hidden by the
        /// mode resets.
        /// </summary>
        public Transform myTip;

        private void Update()
        {
            // Copies the light's current intensity into the slider every frame, before the summary
            // is polled.
            slider.value = _light01.intensity;
            chooseText();


            // Runs once after all three pairs are recorded. canshowEndJIelun then blocks repeats
            // until a mode handler resets it.
            if (teamAB == false
                && teamAC == false
                && teamAD == false
                && canshowEndJIelun == true)
            {
                SetObjActive(endNull, false);
                SetObjActive(endjielun, true);
                canshowEndJIelun = false;
            }

        }


        /// <summary>
        /// Runs from btn_kaiqi. It plays the closing clip for the current point, whose event at
        /// time 1.5 sets that wire's flag, then locks point changes and shows btn_bihe in place of
        /// btn_kaiqi.
        /// </summary>
        private void playBihe()
        {
            // If no point has been chosen yet (currentPoint is null), no clip plays, but the state
            // changes below still happen.
            if (currentPoint == "a")
                playAnima("_resistanceabihe");
            else if (currentPoint == "b")
                playAnima("_resistancebbihe");
            else if (currentPoint == "c")
                playAnima("_resistancecbihe");
            else if (currentPoint == "d")
                playAnima("_resistancedbihe");

            
            iskaiguan = false;
            isshowPoint = false;
            SetObjActive(choosePointPanel, false);
            SetObjActive(chooseOpenPanel, false);
            SetObjActive(btn_bihe, true);
            SetObjActive(btn_kaiqi, false);

            // While this is false, playA..playD refuse to move and show myTip instead.
            canChange = false;
            singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
           
        }

        /// <summary>
        /// Runs from btn_bihe and undoes playBihe. It sends message 3008 with 0, plays the opening
        /// clip for the current point, shows btn_kaiqi again and re-enables point changes.
        /// </summary>
        private void playKaiqi()
        {
            SendParamMsg(_MsgP, 3008, BtnState.Operater, 0);

            if (currentPoint == "a")
                playAnima("_resistanceakaiqi");
            else if (currentPoint == "b")
                playAnima("_resistancebkaiqi");
            else if (currentPoint == "c")
                playAnima("_resistanceckaiqi");
            else if (currentPoint == "d")
                playAnima("_resistancedkaiqi");

            SetObjActive(btn_bihe, false);
            SetObjActive(chooseOpenPanel, false);
            SetObjActive(btn_kaiqi, true);
            SetObjActive(choosePointPanel, false);

            iskaiguan = false;
            isshowPoint = false;
            canChange = true;
            singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
        }

        /// <summary>
        /// Selects point a while the switch is open. It sends message 3008 with 1, shows only
        /// marker a, disables button A and greys its label, then plays the clip that moves to point
        /// a. playB and playC follow the same steps for their own point.
        /// </summary>
        private void playA()
        {
            
            if (canChange)
            {

                SendParamMsg(_MsgP, 3008, BtnState.Operater, 1);
                singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                SetObjActive(btn_chooseSwitch, true);
                SetObjActive(xuanzhonga, true);
                SetObjActive(xuanzhongb, false);
                SetObjActive(xuanzhongc, false);
                SetObjActive(xuanzhongd, false);
                btn_pointA.interactable = false;
                btn_pointB.interactable = true;
                btn_pointC.interactable = true;
                btn_pointD.interactable = true;
                aziti.color = new Color(0.67f, 0.67f, 0.67f);
                bziti.color = Color.white;
                cziti.color = Color.white;
                dziti.color = Color.white;
                iskaiguan = false;
                isshowPoint = false;



                currentPoint = "a";

                SetObjActive(choosePointPanel, false);
                playAnima("_resistancePointa");
            }
            else if (!canChange)
            {
                // The switch is closed, so only the tip is shown and currentPoint keeps its
                // previous value.
                SetObjActive(myTip, true);
            }
        }

        private void playB()
        {
            if (canChange)
            {
                SendParamMsg(_MsgP, 3008, BtnState.Operater, 1);
                singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                iskaiguan = false;
                isshowPoint = false;
                SetObjActive(btn_chooseSwitch, true);


                bziti.color = new Color(0.67f, 0.67f, 0.67f);
                aziti.color = Color.white;
                cziti.color = Color.white;
                dziti.color = Color.white;
                SetObjActive(xuanzhonga, false);
                SetObjActive(xuanzhongb, true);
                SetObjActive(xuanzhongc, false);
                SetObjActive(xuanzhongd, false);
                btn_pointA.interactable = true;
                btn_pointB.interactable = false;
                btn_pointC.interactable = true;
                btn_pointD.interactable = true;


                currentPoint = "b";

                SetObjActive(choosePointPanel, false);
                playAnima("_resistancePointb");
            }
            else if (!canChange)
            {
                SetObjActive(myTip, true);
            }
        }
        private void playC()
        {
            if (canChange)
            {
                SendParamMsg(_MsgP, 3008, BtnState.Operater, 1);
                singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                iskaiguan = false;
                isshowPoint = false;
                SetObjActive(btn_chooseSwitch, true);  

                cziti.color = new Color(0.67f, 0.67f, 0.67f);
                bziti.color = Color.white;
                aziti.color = Color.white;
                dziti.color = Color.white;
                SetObjActive(xuanzhonga, false);
                SetObjActive(xuanzhongb, false);
                SetObjActive(xuanzhongc, true);
                SetObjActive(xuanzhongd, false);
                btn_pointA.interactable = true;
                btn_pointB.interactable = true;
                btn_pointC.interactable = false;
                btn_pointD.interactable = true;


                currentPoint = "c";

                SetObjActive(choosePointPanel, false);
                playAnima("_resistancePointc");
            }
            else if (!canChange)
            {
                SetObjActive(myTip, true);
            }
        }
        /// <summary>
        /// Follows the same steps as the other point handlers for point d, but it sends no 3008
        /// message.
        /// </summary>
        private void playD()
        {
            if (canChange)
            {
                singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                iskaiguan = false;
                isshowPoint = false;
                SetObjActive(btn_chooseSwitch, true);
              


                dziti.color = new Color(0.67f, 0.67f, 0.67f);
                bziti.color = Color.white;
                cziti.color = Color.white;
                aziti.color = Color.white;
                SetObjActive(xuanzhonga, false);
                SetObjActive(xuanzhongb, false);
                SetObjActive(xuanzhongc, false);
                SetObjActive(xuanzhongd, true);
                btn_pointA.interactable = true;
                btn_pointB.interactable = true;
                btn_pointC.interactable = true;
                btn_pointD.interactable = false;

                

                currentPoint="d";

                SetObjActive(choosePointPanel, false);
                playAnima("_resistancePointd");
            }
            else if (!canChange)
            {
                SetObjActive(myTip, true);
            }
        }

        /// <summary>
        /// Toggles the switch panel. If it is already open, both panels close and both highlights
        /// go off; otherwise it opens, the point panel closes and only singlesw is highlighted.
        /// </summary>
        private void showKaiguanPanel()
        {
            if (iskaiguan)
            {
                singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                SetObjActive(choosePointPanel, false);
                SetObjActive(chooseOpenPanel, false);
                isshowPoint = false;
                iskaiguan = false;

               
                return;
            }
            singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = true;
            ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            SetObjActive(chooseOpenPanel, true);
            SetObjActive(choosePointPanel, false);
            isshowPoint = false;
            iskaiguan = true;
        }
        /// <summary>
        /// Toggles the point panel, mirroring showKaiguanPanel: a second click closes both panels,
        /// and opening it closes the switch panel and highlights only ban.
        /// </summary>
        private void showPointPanel()
        {
            if (isshowPoint)
            {
                singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
                
                SetObjActive(chooseOpenPanel, false);
                SetObjActive(choosePointPanel, false);
                iskaiguan = false;

                isshowPoint = false;
               
                return;
            }
            singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = true;

            SetObjActive(choosePointPanel, true);
            SetObjActive(chooseOpenPanel, false);
            iskaiguan = false;
            isshowPoint = true;
        }


        /// <summary>
        /// Empties the three summary slots visually. Only the headings are reset; the other texts
        /// stay until chooseText overwrites them, hidden inside the zongjie containers. It also
        /// hides the final conclusion behind its placeholder.
        /// </summary>
        public void showPanelTextInit()
        {
            text1_head.text = "导线组";
            SetObjActive(text1_kong, true);
            SetObjActive(zongjie1, false);
            text2_head.text = "导线组";
            SetObjActive(text2_kong, true);
            SetObjActive(zongjie2, false);
            text3_head.text = "导线组";
            SetObjActive(text3_kong, true);
            SetObjActive(zongjie3, false);

            SetObjActive(endNull, true);
            SetObjActive(endjielun, false);
        }

        /// <summary>
        /// Sets the speed of the named clip state on anim's Animation, then plays it. The default
        /// 0.35 applies unless a caller passes its own speed, as the concept steps do. The clip
        /// must exist on that component, because its state is looked up by name.
        /// </summary>
        public void playAnima(string name, float speed = 0.35f)
        {
            Animation animation = anim.GetComponent<Animation>();
            animation[name].speed = speed;
            animation.Play(name);
        }

        /// <summary>
        /// Adds a click listener rather than replacing one, so calling it twice for the same button
        /// runs the action twice per click.
        /// </summary>
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// Enables or disables the PhysicsUIFollow component on one object; the array overload does
        /// the same for each element.
        /// </summary>
        public void OpenScript(Transform g, bool b)
        {
            g.GetComponent<PhysicsUIFollow>().enabled = b;
        }
        public void OpenScript(Transform[] inObj, bool b)
        {
            foreach (var i in inObj)
            {
                i.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }
        /// <summary>
        /// Shows or hides each object's mesh by toggling its MeshRenderer, leaving the object
        /// itself active.
        /// </summary>
        public void OpenMesh(Transform[] inObj, bool b)
        {
            foreach (var i in inObj)
            {
                i.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        /// <summary>
        /// Plays the introduction clip at the default speed and shows the slider.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            playAnima("_resistance01");
            SetObjActive(slider, true);
        }
        /// <summary>
        /// Left button handler. Introduce goes back to ClickIntroduce. In Concept, progress 0–4
        /// picks that step's clip and speed, and steps 2 and 4 also hide the slider and swap
        /// intobj1 for intobj2. Other states and progress values do nothing.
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
                            playAnima("_2");
                            break;
                        case 1:
                            playAnima("_resistance02", 0.19f);
                            break;
                        case 2:
                            SetObjActive(slider, false);
                            SetObjActive(intobj1, false);
                            SetObjActive(intobj2, true);
                            playAnima("_resistance03", 0.26f);
                            break;
                        case 3:
                            playAnima("_resistance04", 0.2f);
                            break;
                        case 4:
                            SetObjActive(slider, false);
                            SetObjActive(intobj1, false);
                            SetObjActive(intobj2, true);
                            playAnima("_resistance05", 0.22f);
                            break;
                        default:
                            break;
                    }
                    break;

            }
        }
        /// <summary>
        /// Right button handler. In Concept, progress 0 swaps in intobj2 and plays the first
        /// concept clip, and 1–4 play the step clips at the same speeds as the left handler. App
        /// goes to ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {

            switch (btnState)
            {
                case BtnState.Concept:

                    switch (progress)
                    {
                        case 0:
                            SetObjActive(slider, false);
                            SetObjActive(intobj1, false);
                            SetObjActive(intobj2, true);
                            playAnima("_2");
                            break;
                        case 1:
                            playAnima("_resistance02", 0.19f);
                            break;
                        case 2:
                            playAnima("_resistance03", 0.26f);
                            break;
                        case 3:
                            playAnima("_resistance04", 0.2f);
                            break;
                        case 4:
                            playAnima("_resistance05", 0.22f);
                            break;
                        default:
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// Full reset into the introduction view. It clears every pair, slot and selection flag,
        /// restores the switch buttons, shows the slider and intobj1, and plays the introduction
        /// clip. firstClickShowPanel is not reset, so the badge rule in chooseText carries over.
        /// </summary>
        protected override void ClickIntroduce()
        {
            singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;

            showPanelTextInit();
            SetObjActive(chooseOpenPanel, false);
            SetObjActive(choosePointPanel, false);

            // Re-arms the final-conclusion swap and all three pairs, so a new run can fill the
            // slots again.
            canshowEndJIelun = true;

            teamAB = true;
            teamAC = true;
            teamAD = true;

            canChange = true;

            SetObjActive(myTip, false); 
            SetObjActive(btn_kaiqi, true);
            SetObjActive(btn_bihe, false);

            isA = false;
            isB = false;
            isC = false;
            isD = false;

            currtext1 = true;
            currtext2 = true;
            currtext3 = true;

            iskaiguan = false;
            isshowPoint = false;

            // With no point selected, playBihe and playKaiqi play no clip until a point is picked
            // again.
            currentPoint = null;

            // Both choice buttons are hidden, so the experiment cannot be started from this view.
            SetObjActive(btn_choosePoint, false);
            SetObjActive(btn_chooseSwitch, false);

            dziti.color = Color.white;
            bziti.color = Color.white;
            cziti.color = Color.white;
            aziti.color = Color.white;
            SetObjActive(xuanzhonga, false);
            SetObjActive(xuanzhongb, false);
            SetObjActive(xuanzhongc, false);
            SetObjActive(xuanzhongd, false);
            btn_pointA.interactable = true;
            btn_pointB.interactable = true;
            btn_pointC.interactable = true;
            btn_pointD.interactable = true;
          
            SetObjActive(slider, true);
            SetObjActive(intobj1, true);
            SetObjActive(intobj2, false);
            playAnima("_resistance01");
           
          
        }
        /// <summary>
        /// Performs the same reset as ClickIntroduce for the concept view: the slider is hidden,
        /// intobj2 is shown and the first concept clip plays.
        /// </summary>
        protected override void ClickConcept()
        {
            singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            SetObjActive(slider, false);
            showPanelTextInit();
            SetObjActive(btn_choosePoint, false);
            SetObjActive(btn_chooseSwitch, false);
            SetObjActive(chooseOpenPanel, false);
            SetObjActive(choosePointPanel, false);


            canshowEndJIelun = true;
            teamAB = true;
            teamAC = true;
            teamAD = true;

            canChange = true;



            SetObjActive(myTip, false);
            SetObjActive(btn_kaiqi, true);
            SetObjActive(btn_bihe, false);
            isA = false;
            isB = false;
            isC = false;
            isD = false;

            currtext1 = true;
            currtext2 = true;
            currtext3 = true;

            iskaiguan = false;
            isshowPoint = false;

            currentPoint = null;

            dziti.color = Color.white;
            bziti.color = Color.white;
            cziti.color = Color.white;
            aziti.color = Color.white;
            SetObjActive(xuanzhonga, false);
            SetObjActive(xuanzhongb, false);
            SetObjActive(xuanzhongc, false);
            SetObjActive(xuanzhongd, false);
            btn_pointA.interactable = true;
            btn_pointB.interactable = true;
            btn_pointC.interactable = true;
            btn_pointD.interactable = true;

            
          
            SetObjActive(intobj1, false);
            SetObjActive(intobj2, true);
            playAnima("_2");
        }
        /// <summary>
        /// Performs the same reset again, then prepares the experiment: InitCharacter runs, the
        /// idle clip plays and btn_choosePoint is shown. That button is the route to playA..playD
        /// through showPointPanel.
        /// </summary>
        protected override void ClickApp()
        {
            singlesw.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            ban.GetComponent<HighlightPlus.HighlightEffect>().enabled = false;
            SetObjActive(slider, false);
            showPanelTextInit();



            canshowEndJIelun = true;
            teamAB = true;
            teamAC = true;
            teamAD = true;

            canChange = true;



            SetObjActive(myTip, false);
            SetObjActive(btn_kaiqi, true);
            SetObjActive(btn_bihe, false);
            isA = false;
            isB = false;
            isC = false;
            isD = false;

            currtext1 = true;
            currtext2 = true;
            currtext3 = true;

            iskaiguan = false;
            isshowPoint = false;

            currentPoint = null;

            SetObjActive(chooseOpenPanel, false);
            SetObjActive(choosePointPanel, false);
            dziti.color = Color.white;
            bziti.color = Color.white;
            cziti.color = Color.white;
            aziti.color = Color.white;
            SetObjActive(xuanzhonga, false);
            SetObjActive(xuanzhongb, false);
            SetObjActive(xuanzhongc, false);
            SetObjActive(xuanzhongd, false);
            btn_pointA.interactable = true;
            btn_pointB.interactable = true;
            btn_pointC.interactable = true;
            btn_pointD.interactable = true;
          

            SetObjActive(slider, false);
            InitCharacter();
            SetObjActive(intobj1, false);
            SetObjActive(intobj2, true);
            playAnima("_resistanceIdel");
            // The switch button stays hidden until a point is picked.
            SetObjActive(btn_chooseSwitch, false);
            SetObjActive(btn_choosePoint, true);


        }


        /// <summary>
        /// Wires every button to its handler once and registers the four closing-clip events. These
        /// events are the only place where isA..isD become true, so chooseText depends on them.
        /// </summary>
        protected override void OnStart()
        {
            BtnFunc(btn_choosePoint, showPointPanel);
            BtnFunc(btn_chooseSwitch, showKaiguanPanel);
            BtnFunc(btn_pointA, playA);
            BtnFunc(btn_pointB, playB);
            BtnFunc(btn_pointC, playC);
            BtnFunc(btn_pointD, playD);

            // btn_kaiqi runs playBihe and btn_bihe runs playKaiqi; each handler hides the button
            // that was clicked and shows the other.
            BtnFunc(btn_kaiqi, playBihe);
            BtnFunc(btn_bihe, playKaiqi);

            BtnFunc(btn_mianban, clear);
            // Each event fires at time 1.5 on its closing clip and sets that wire's flag.
            AddAnimEvent("_resistanceabihe", 1.5f, bihea);
            AddAnimEvent("_resistancebbihe", 1.5f, biheb);
            AddAnimEvent("_resistancecbihe", 1.5f, bihec);
            AddAnimEvent("_resistancedbihe", 1.5f, bihed);




        }


    }

}
