/*
 * Drives a demo in which a signed level, waterNum, kept between -3 and 5, moves the qianshuiting
 * transform between markers in obj and shows one matching indicator. Two buttons in btn1_ step the
 * level down (paishui) or up (jiashui). Those handlers change only waterNum, Speed and the tip
 * objects. Update does the rest, but only while ispatr4 is set: it clamps the level, toggles the
 * buttons' interactable state and issues the move each frame. The base class's left/right step
 * callbacks and the Introduce, Concept and App handlers play named Animation clips; App turns
 * ispatr4 on and resets the level to 0, and every handler here that clears ispatr4 also calls
 * repick to hide the indicators and reset state.
 */
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class FloatingController : PhysicsCharacterBase
    {
        [Foldout("Evveto", true)]

        public Transform anim;

        /// <summary>
        /// _MsgP is a single instance that changeDetailTxt reuses for every message it sends.
        /// </summary>
        private readonly MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();  //消息发送
        public Transform tipshangsheng;
        public Transform tipxiajiang;
        public Transform tipfuchushuimian;
        public Transform tipmorushuimian;
        public Button btn_button1;
        public Transform btn1BG;
        private bool isbtn1Open = false;
        /// <summary>
        /// btn1_ must hold at least two buttons: OnStart binds index 0 to paishui, which lowers
        /// waterNum, and index 1 to jiashui, which raises it; num and num2 disable them at the ends
        /// of the range.
        /// </summary>
        public Button[] btn1_;
        public Button btn_button2;
        public Transform btn2BG;
        private bool isbtn2Open = false;
        public string[] btn_aimaName;
        public Transform[] xuanzhong;
        public bool isxuanzhong = false;
        public Button btn_Show;
        public Transform tiping;
        public Text tipNum;
        public Transform pa1;
        public Transform pa2;
        public Transform pa3;
        /// <summary>
        /// obj needs at least 11 entries because Update reads indices 0, 1, 5, 7, 8 and 10.
        /// </summary>
        public Transform[] obj;
        public Transform qianshuiting;
        public Transform up1;
        public Transform up2;
        public Transform up3;
        public Transform down5;
        public Transform down1;
        public Transform down2;
        public Transform down3;
        public Transform down4;
        public Transform Idel;

        //-3-1 0 0-5
        public int waterNum = -1;
        /// <summary>
        /// Speed is read by Update only when waterNum is 0 or 1, as the third DOMove argument; the
        /// step handlers rewrite it on some transitions, e.g. jiashui from 0 sets 5, paishui from 2
        /// sets 30.
        /// </summary>
        public int Speed;

        /// <summary>
        /// ispatr4 gates all of Update, and only ClickApp sets it true, so ClickApp replaces the
        /// initial waterNum of -1 with 0 before Update ever acts on it.
        /// </summary>
        private bool ispatr4; //界面状态
        /// <summary>
        /// Sets the clip's speed before Play so it applies from the start; the named clip must
        /// exist on anim's Animation component.
        /// </summary>
        public void playAnima(string name, float speed = 0.3f)
        {
            var get_AnimaC = anim.GetComponent<Animation>();
            get_AnimaC[name].speed = speed;
            get_AnimaC.Play(name);
        }

        public void changeDetailTxt(int DetailTxt)
        {
            // Sends message id 3008 tagged Introduce, carrying the given value, through the shared
            // _MsgP.
            SendParamMsg(_MsgP, 3008, BtnState.Introduce, DetailTxt);
        }

        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// num and num2 run first, so waterNum is already clamped to -3..5 when the branch is
        /// chosen. Each branch picks a target in obj and a third DOMove argument, and turns on
        /// exactly one of the nine indicators. For example, -2 moves toward obj[8] with 3 and shows
        /// up2. Because this runs every frame, DOMove is called again each frame while the level
        /// stays the same.
        /// </summary>
        private void Update()
        {
            if (ispatr4)
            {
               num();num2();
                if (waterNum == -1)
                {
                    // Negative levels -1, -2 and -3 go to obj[7], obj[8] and obj[10] with fixed
                    // arguments 5, 3 and 2 and show the up indicators; positive levels use the
                    // down ones.
                    DOMove(qianshuiting, obj[7].transform.position, 5, 0);
                    SetObjActive(up1,true);
                    SetObjActive(up2,false);
                    SetObjActive(up3,false);
                    SetObjActive(down5,false);
                    SetObjActive(down1,false);
                    SetObjActive(down2,false);
                    SetObjActive(down3,false);
                    SetObjActive(down4,false);
                     SetObjActive(Idel,false);
                }
                else if (waterNum == -2)
                {
                    DOMove(qianshuiting, obj[8].transform.position, 3, 0);
                    SetObjActive(up1,false);
                    SetObjActive(up2,true);
                    SetObjActive(up3,false);
                    SetObjActive(down5,false);
                    SetObjActive(down1,false);
                    SetObjActive(down2,false);
                    SetObjActive(down3,false);
                    SetObjActive(down4,false);
                    SetObjActive(Idel,false); }
                else if (waterNum == -3)
                {
                    DOMove(qianshuiting, obj[10].transform.position, 2, 0);
                    SetObjActive(up1,false);
                    SetObjActive(up2,false);
                    SetObjActive(up3,true);
                    SetObjActive(down5,false);
                    SetObjActive(down1,false);
                    SetObjActive(down2,false);
                    SetObjActive(down3,false);
                    SetObjActive(down4,false);
                    SetObjActive(Idel,false);
                }
                else if (waterNum == 5) {
                    // Level 5 shares obj[5] with levels 2 to 4 but uses argument 4 and shows
                    // down5.
                    DOMove(qianshuiting, obj[5].transform.position, 4, 0);
                    SetObjActive(up1,false);
                    SetObjActive(up2,false);
                    SetObjActive(up3,false);
                    SetObjActive(down5,true);
                    SetObjActive(down1,false);
                    SetObjActive(down2,false);
                    SetObjActive(down3,false);
                    SetObjActive(down4,false);
                    SetObjActive(Idel,false);
                }
                else if (waterNum == 0)
                {
                    // Levels 0 and 1 are the only ones whose move takes Speed, so the value last
                    // set by jiashui or paishui matters here.
                    DOMove(qianshuiting, obj[1].transform.position, Speed, 0);
                    SetObjActive(up1,false);
                    SetObjActive(up2,false);
                    SetObjActive(up3,false);
                    SetObjActive(down5,false);
                    SetObjActive(down1,false);
                    SetObjActive(down2,false);
                    SetObjActive(down3,false);
                    SetObjActive(down4,false);
                    SetObjActive(Idel,true);
                }
                else if (waterNum == 1)
                {
                    DOMove(qianshuiting, obj[0].transform.position, Speed, 0);
                    SetObjActive(up1,false);
                    SetObjActive(up2,false);
                    SetObjActive(up3,false);
                    SetObjActive(down5,false);
                    SetObjActive(down1,true);
                    SetObjActive(down2,false);
                    SetObjActive(down3,false);
                    SetObjActive(down4,false);
                    SetObjActive(Idel,false);
                }
                else if (waterNum == 2)
                {
                    // Levels 2, 3 and 4 all target obj[5], with 45, 35 and 25 respectively.
                    DOMove(qianshuiting, obj[5].transform.position, 45, 0);
                    SetObjActive(up1,false);
                    SetObjActive(up2,false);
                    SetObjActive(up3,false);
                    SetObjActive(down5,false);
                    SetObjActive(down1,false);
                    SetObjActive(down2,true);
                    SetObjActive(down3,false);
                    SetObjActive(down4,false);
                    SetObjActive(Idel,false);
                }
                else if (waterNum == 3)
                {
                    DOMove(qianshuiting, obj[5].transform.position, 35, 0);
                    SetObjActive(up1,false);
                    SetObjActive(up2,false);
                    SetObjActive(up3,false);
                    SetObjActive(down5,false);
                    SetObjActive(down1,false);
                    SetObjActive(down2,false);
                    SetObjActive(down3,true);
                    SetObjActive(down4,false);
                    SetObjActive(Idel,false);
                }
                else if (waterNum == 4)
                {
                    DOMove(qianshuiting, obj[5].transform.position, 25, 0);
                    SetObjActive(up1,false);
                    SetObjActive(up2,false);
                    SetObjActive(up3,false);
                    SetObjActive(down5,false);
                    SetObjActive(down1,false);
                    SetObjActive(down2,false);
                    SetObjActive(down3,false);
                    SetObjActive(down4,true);
                    SetObjActive(Idel,false);
                }
            }
        }

        /// <summary>
        /// Hides all four tips, all nine indicators and the btn1 panel, and resets waterNum to 0;
        /// every caller clears ispatr4 first, so Update does not re-show an indicator afterward.
        /// </summary>
        public void repick()
        {
            SetObjActive(tipfuchushuimian,false);
            SetObjActive(tipmorushuimian,false);
            SetObjActive(tipshangsheng,false);
            SetObjActive(tipxiajiang,false);
            
             SetObjActive(up1,false);
             SetObjActive(up2,false);
             SetObjActive(up3,false);
             SetObjActive(down5,false);
             SetObjActive(down1,false);
             SetObjActive(down2,false);
             SetObjActive(down3,false);
             SetObjActive(down4,false);
             SetObjActive(Idel,false);
             SetObjActive(btn1BG,false);
             isbtn1Open = false;
             waterNum = 0;

        }

        /// <summary>
        /// Keeps isbtn1Open in step with the hidden panel so the next showBtn1Bg press opens it
        /// again.
        /// </summary>
        public void closeBtnORbg()
        {
              SetObjActive(btn1BG,false);
                isbtn1Open = false;
        }
        
        /// <summary>
        /// Caps waterNum at 5 and disables btn1_[1], the raising button, there; below 5 it
        /// re-enables it. E.g. a value of 6 becomes 5.
        /// </summary>
        public void num()
        {
            if (waterNum >= 5)
            {
                waterNum = 5;
                btn1_[1].interactable = false;
            }
            else
            {
                if (waterNum < 5)
                {
                    btn1_[1].interactable = true;
                }
            }
        }
        
         /// <summary>
         /// Mirrors num at the bottom: values at or below -3 are pinned to -3 and btn1_[0], the
         /// lowering button, is disabled.
         /// </summary>
         public void num2()
        {
            if (waterNum <= -3)
            {
                waterNum = -3;
                btn1_[0].interactable = false;
            }
            else
            {
                if (waterNum > -3)
                {
                    btn1_[0].interactable = true;
                }
            }
        }

        /// <summary>
        /// Raises waterNum by one, with tips and Speed depending on the start value; at 5 no branch
        /// matches, so the level stays put.
        /// </summary>
        private void jiashui()
        {
            // For starting values 2, 3 and 4 only three tips are hidden (tipxiajiang is left as it
            // was) and Speed is kept, since Update uses fixed arguments at levels 3 to 5.
            if (waterNum < 5 && waterNum != 0 && waterNum != -1 && waterNum != 1 && waterNum != -2 &&
                waterNum != -3)
            {
                waterNum++;
                SetObjActive(tipfuchushuimian, false);
                SetObjActive(tipmorushuimian, false);
                SetObjActive(tipshangsheng, false);
                btn1_[0].interactable = true;
            }
            else if (waterNum == 0)
            {
                // From 0 the level becomes 1 and tipmorushuimian shows; the inner check then
                // holds, so Speed becomes 5 and Update moves toward obj[0] with it.
                waterNum++;
                SetObjActive(tipmorushuimian, true);
                SetObjActive(tipfuchushuimian, false);
                SetObjActive(tipshangsheng, false);
                SetObjActive(tipxiajiang, false);
                
                btn1_[0].interactable = true;
                if (waterNum == 1)
                {
                    Speed = 5;
                }
            }
            else if (waterNum == -1 || waterNum == -2 || waterNum == -3)
            {
                // From -3, -2 or -1 the level rises by one and tipxiajiang shows; landing on 0
                // sets Speed 4 for the obj[1] move, while landing on -2 or -1 sets 10, which
                // Update does not read at those levels.
                waterNum++;
                SetObjActive(tipxiajiang, true);
                SetObjActive(tipfuchushuimian, false);
                SetObjActive(tipmorushuimian, false);
                SetObjActive(tipshangsheng, false);
                btn1_[0].interactable = true;
                if (waterNum == 0)
                {
                    Speed = 4;
                }

                if (waterNum == -1)
                {
                    Speed = 10;
                }

                if (waterNum == -2)
                {
                    Speed = 10;
                }
            }
            else if (waterNum == 1)
            {
                // From 1 the level becomes 2 with tipxiajiang shown; Speed is left alone because
                // level 2 uses the fixed 45.
                waterNum++;
               SetObjActive(tipxiajiang,true);
                SetObjActive(tipfuchushuimian, false);
                SetObjActive(tipmorushuimian, false);
                SetObjActive(tipshangsheng, false);

                btn1_[0].interactable = true;
            }
        }


        /// <summary>
        /// Lowers waterNum by one; at -3 or below no branch matches and nothing changes.
        /// </summary>
        private void paishui()
        {
            // Starting values 0, -1 and -2 land on -1, -2 or -3 and show tipshangsheng; Update
            // uses fixed arguments for those levels.
            if (waterNum > -3 && waterNum != 2 && waterNum != 1 && waterNum != 3 && waterNum != 4 && waterNum != 5)
            {
                SetObjActive(tipshangsheng,true);
                SetObjActive(tipfuchushuimian, false);
                SetObjActive(tipmorushuimian, false);
                SetObjActive(tipxiajiang, false);
                waterNum--;
                btn1_[1].interactable = true;
                if (waterNum == 0)
                {
                    Speed = 5;
                }
                else if (waterNum == 1)
                {
                    Speed = 0;
                }
                else if (waterNum == 2)
                {
                    Speed = 15;
                }
                else if (waterNum == 3)
                {
                    Speed = 20;
                }
            }
            else if (waterNum == 2 || waterNum == 3 || waterNum == 4 || waterNum == 5)
            {
                // From 2 to 5 the level drops by one; only landing on 1 shows tipshangsheng, and
                // Speed 30 then drives the obj[0] move.
                waterNum--;
                btn1_[1].interactable = true;
               
                if (waterNum == 1)
                {
                    SetObjActive(tipshangsheng,true);
                    SetObjActive(tipfuchushuimian,false);
                    SetObjActive(tipxiajiang,false);
                    Speed = 30;
                }

                if (waterNum == 2)
                {
                    Speed = 30;
                }
                else if (waterNum == 3)
                {
                    Speed = 30;
                }
                else if (waterNum == 4)
                {
                    Speed = 30;
                }
            }
            else if (waterNum == 1)
            {
                
                // From 1 the level returns to 0, shows tipfuchushuimian and sets Speed 5 for the
                // obj[1] move.
                waterNum--;
                btn1_[1].interactable = true;
                SetObjActive(tipfuchushuimian,true);
                 Speed = 5;
                SetObjActive(tipmorushuimian,false);
                SetObjActive(tipshangsheng,false);
                SetObjActive(tipxiajiang, false);
            }
        }


        /// <summary>
        /// Toggles btn2BG and always closes the btn1 panel afterward, whichever way btn2BG went.
        /// </summary>
        private void showBtn2Bg()                 //控制按钮的出现与消失
        {
            if (!isbtn2Open)
            {
                 SetObjActive(btn2BG,true);
                isbtn2Open = true;
            }
            else if (isbtn2Open)
            {
                 SetObjActive(btn2BG,false);
                isbtn2Open = false;
            }

                 SetObjActive(btn1BG,false);
                isbtn1Open = false;
        }

        /// <summary>
        /// Flips btn1BG and isbtn1Open together; the flag has to mirror the object because
        /// closeBtnORbg, repick and ClickApp force it closed from outside.
        /// </summary>
        private void showBtn1Bg()                 //控制按钮的出现与消失
        {
            if (!isbtn1Open)
            {
                SetObjActive(btn1BG,true);
                isbtn1Open = true;
            }
            else if (isbtn1Open)
            {
                SetObjActive(btn1BG,false);
                isbtn1Open = false;
            }
        }

        /// <summary>
        /// Wires the panel toggle and both level buttons, then presets four clip speeds, though
        /// playAnima overwrites a clip's speed each time it plays it.
        /// </summary>
        protected override void OnStart()
        {
            BtnFunc(btn_button1, showBtn1Bg);
            BtnFunc(btn1_[0], paishui);
            BtnFunc(btn1_[1], jiashui);
            anim.GetComponent<Animation>()["_float2"].speed = 0.3f;
            anim.GetComponent<Animation>()["_float3"].speed = 0.3f;
            anim.GetComponent<Animation>()["_float4"].speed = 0.3f;
            anim.GetComponent<Animation>()["_float5"].speed = 0.5f;

        }

        /// <summary>
        /// Only Introduce and Concept are handled; Concept replays the step for progress 0 to 3 and
        /// other progress values do nothing.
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
                            playAnima("_float2", 0.3f);
                           
                            break;
                        case 1:
                            playAnima("_float3", 0.3f);
                      
                            break;
                        case 2:
                            playAnima("_float4", 0.3f);
                            SetObjActive(pa1, false);
                            SetObjActive(pa2, false);
                            SetObjActive(pa3, false);
                            break;
                        // The last Concept step plays _float5 at 0.46, shows only pa1 and leaves
                        // app mode; hiding btn_button1 removes the toggle for the btn1 panel.
                        case 3:
                            SetObjActive(pa1, true);
                            SetObjActive(pa2, false);
                            SetObjActive(pa3, false);
                            playAnima("_float5", 0.46f);
                            ispatr4 = false;
                            SetObjActive(btn_button1,false);
                            repick();
                            break;
                    }

                    break;
            }
        }
        
        /// <summary>
        /// Handles the same Concept steps as ClickBtnLeft, and routes App to ClickApp; Introduce is
        /// not handled on this side.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
          
                
            
            switch (btnState)
            {
    
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("_float2", 0.3f);
                       
                            break;
                        case 1:
                            playAnima("_float3", 0.3f);
                            
                            break;
                        case 2:


                            playAnima("_float4", 0.3f);
                            SetObjActive(pa1, false);
                            SetObjActive(pa2, false);
                            SetObjActive(pa3, false);
                            break;
                        // Same end step as ClickBtnLeft, but the clip starts before the pa objects
                        // are toggled.
                        case 3:
                            playAnima("_float5", 0.46f);
                            SetObjActive(pa1, true);
                            SetObjActive(pa2, false);
                            SetObjActive(pa3, false);
                            ispatr4 = false;
                             SetObjActive(btn_button1,false);
                            repick();
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }


        /// <summary>
        /// Plays _float1 and resets to the non-app state: ispatr4 is cleared before repick, and the
        /// pa objects and btn_button1 are hidden.
        /// </summary>
        protected override void ClickIntroduce()
        {
            playAnima("_float1", 0.3f);
            ispatr4 = false;
            SetObjActive(pa1, false);
            SetObjActive(pa2, false);
            SetObjActive(pa3, false);
            SetObjActive(btn_button1,false);
            repick();
        }

        /// <summary>
        /// Same reset as ClickIntroduce, but starting from the first Concept clip, _float2.
        /// </summary>
        protected override void ClickConcept()
        {
            playAnima("_float2", 0.3f);

            
            SetObjActive(pa1, false);
            SetObjActive(pa2, false);
            SetObjActive(pa3, false);
            ispatr4 = false;
            SetObjActive(btn_button1,false);
            repick();
        }

        /// <summary>
        /// Enters app mode so Update starts running; with waterNum set to 0, the next frame moves
        /// qianshuiting toward obj[1] using the current Speed and shows Idel.
        /// </summary>
        protected override void ClickApp()
        {
            playAnima("_floatapp", 0.3f);
            ispatr4 = true;
            SetObjActive(btn_button1,true);
            SetObjActive(tipfuchushuimian,false);
            SetObjActive(tipmorushuimian,false);
            SetObjActive(tipshangsheng,false);
            SetObjActive(tipxiajiang,false);
            SetObjActive(pa1, false);
            SetObjActive(pa2, false);
            SetObjActive(pa3, false);
            SetObjActive(btn1BG,false);
                isbtn1Open = false;
                waterNum = 0;
        }
    }
}
