/*
 * Runs a buoyancy experiment in which three buttons (btn_bufenshui, btn_quanbushui,
 * btn_quanbuyanshui) each swap the hanging item, chosen by playing a transition clip picked from
 * currGuajian and the new choice. When a transition clip ends, handlers registered in OnStart
 * record that item as placed, update the tipNum counter and data panels, and show btn_chosse
 * again; choosing the item already hanging plays a _quhui clip whose handler jihuo resets to
 * "kong". Update shows jielun on every frame in which all three f flags are set. repick and
 * ClickApp clear the placement flags, counter and panels so the experiment can restart.
 */
using UnityEngine;
using DRASALOR.Core;
using DRASALOR.App;

using UnityEngine.UI;
using UnityEngine.Events;

namespace DRASALOR.EVVETO
{
    public class BuotancyController : PhysicsEXPCharacterBase
    {

        [Foldout("Evveto", true)]
        //引用
        public Transform anim;
       //选择浮力
        public Button btn_chosse;
        //背景
        public Transform bg;

        public Button btn_bufenshui;

        public Button btn_quanbushui;

        public Button btn_quanbuyanshui;
        //打开浮力界面
        bool isopen;
        //当前鼠标点击的浮力挂件
        public string currGuajian="kong";
        //选中标志
        public Transform xuanzhong1;
        public Transform xuanzhong2;
        public Transform xuanzhong3;
        //字体1.2.3
        public Text text1;
        public Text text2;
        public Text text3;
        //拖拽次数
        public Button btn_show;

        public Transform tip;
        public Text tipNum;
        //结论
        public Transform jielun;
        //数据
        public Transform shujuf11;
        public Transform shujuf12;

        public Transform shujuf21;
        public Transform shujuf22;
       
        public Transform shujuf31;
        public Transform shujuf32;

        //是否放入物体判定
        bool f1 = false;
        bool f2 = false;
        bool f3 = false;

        //悬浮提示图片
        public Transform _tipxiao;
        public Transform _tipjiaoda;
        public Transform _tipda;
        //判呢是否放置三个浮力器材
        bool isf1 = false;
        bool isf2 = false;
        bool isf3 = false;


        /// <summary>
        /// Nothing shown resets this flag, so after repick or ClickApp later placements take the
        /// parse-and-add path, which still gives "1" because both reset tipNum to "0".
        /// </summary>
        bool isfirst = true;
        //第一次放完恢复

        void jihuo()
        {
            btn_chosse.interactable = true;

            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong3, false);
        




            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;

            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;
            currGuajian = "kong";
            SetObjActive(btn_chosse, true);
            isopen = false;
            SetObjActive(bg, false);
        }
        //显示btn
        void showBtn()
        {
             SetObjActive(btn_chosse, true);
            isopen = false;
            SetObjActive(bg, false);

        }

        /// <summary>
        /// Picks the clip from the item now hanging; for example with currGuajian "bufen" it plays
        /// _bufenhuanyanshui, whose end runs playyanshui and showBtn, while with "yanshui" it plays
        /// _quhuiyanshui, whose end runs jihuo instead.
        /// </summary>
        void yanshui()
        {
            if (currGuajian == "kong")
            {
                playAnima("_yanshui",0.2f);
            }
            else if (currGuajian == "quanbu")
            {
                playAnima("_quanbuhuanyanshui", 0.2f);
            }
            else if (currGuajian == "bufen")
            {
                playAnima("_bufenhuanyanshui", 0.2f);
            }
            else if (currGuajian == "yanshui")
            {
                playAnima("_quhuiyanshui", 0.2f);
            }
            // The highlight changes at once, before the clip ends; currGuajian changes only in the
            // end handler.
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong3, true);
     

            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;

            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;



            isopen = false;
            SetObjActive(bg, false);
            // btn_chosse stays hidden until a clip-end handler shows it again; if currGuajian held
            // any value other than the four listed, no clip would play and nothing shown would
            // bring the button back.
            SetObjActive(btn_chosse, false);

        }
        /// <summary>
        /// Same pattern as yanshui for the "quanbu" item: _quanbu from "kong", _quhuiquanbu when
        /// "quanbu" is already hanging, otherwise the matching swap clip, and xuanzhong2 is
        /// highlighted.
        /// </summary>
        void quanbushui()
        {
            if (currGuajian == "kong")
            {
                playAnima("_quanbu",0.2f);
            }
            else if (currGuajian == "quanbu")
            {
                playAnima("_quhuiquanbu", 0.2f);
            }
            else if (currGuajian == "bufen")
            {
                playAnima("_bufenhuanquanbu", 0.2f);
            }
            else if (currGuajian == "yanshui")
            {
                playAnima("_yanshuihuanquanbu", 0.2f);
            }
            SetObjActive(xuanzhong2, true);
            SetObjActive(xuanzhong3, false);
            SetObjActive(xuanzhong1, false);
            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;

            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;


            isopen = false;
            SetObjActive(bg, false);
            SetObjActive(btn_chosse, false);
        }
        /// <summary>
        /// Same pattern for the "bufen" item, with xuanzhong1 highlighted and _quhuibufen when
        /// "bufen" is already hanging.
        /// </summary>
        void bufenshui()
        {
            if (currGuajian == "kong")
            {
                playAnima("_bufenshui",0.2f);
            }
            else if (currGuajian == "quanbu")
            {
                playAnima("_quanbuhuanbufen", 0.2f);
            }
            else if (currGuajian == "bufen")
            {
                playAnima("_quhuibufen", 0.2f);
            }
            else if (currGuajian == "yanshui")
            {
                playAnima("_yanshuihuanbufen", 0.2f);
            }
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);
            SetObjActive(xuanzhong1, true);
            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;

            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;

            isopen = false;
            SetObjActive(bg, false);
            SetObjActive(btn_chosse, false);
        }
        /// <summary>
        /// Called when a clip that ends with the "yanshui" item hanging has finished; the first
        /// placement of this item sets its flags, raises the counter and opens the shujuf31 and
        /// shujuf32 panels.
        /// </summary>
        void playyanshui()
        {

            //放入盐水
            if (!isf3)
            {
                currGuajian = "yanshui";
                // isfirst is shared by all three items, so whichever is placed first writes "1"
                // and the rest add to the count.
                if (isfirst)
                {
                    f3 = true;

                    isf3 = true;
                    SetObjActive(tip, true);
                    tipNum.text = "1";
                    isfirst = false;
                    SetObjActive(_tipda, true);
                    //打开数据

                    SetObjActive(shujuf31, true);
                    SetObjActive(shujuf32, true);

                }
                else if (!isfirst)
                {
                    f3 = true;

                    isf3 = true;
                    SetObjActive(tip, true);
                    // tipNum.text must hold an integer here; for example, after "bufen" was placed
                    // ("1"), placing "yanshui" parses 1 and writes "2", and a third distinct item
                    // writes "3".
                    tipNum.text = (int.Parse(tipNum.text) + 1).ToString();
                    SetObjActive(_tipda, true);
                    SetObjActive(shujuf31, true);
                    SetObjActive(shujuf32, true);
                }

            }
            else if (isf3)
            {
                // Already counted, so only the hint and currGuajian are refreshed.
                SetObjActive(_tipda, true);
                currGuajian = "yanshui";
            }

        }

        /// <summary>
        /// Same flow as playyanshui for the "quanbu" item, using f2, isf2, _tipjiaoda and the
        /// shujuf21 and shujuf22 panels.
        /// </summary>
        void playquanbushui()
        {

            //放入全部
            if (!isf2)
            {
                currGuajian = "quanbu";
                if (isfirst)
                {
                    f2 = true;

                    isf2 = true;
                    SetObjActive(tip, true);
                    tipNum.text = "1";
                    isfirst = false;
                    SetObjActive(_tipjiaoda, true);
                    //打开数据

                    SetObjActive(shujuf21, true);
                    SetObjActive(shujuf22, true);

                }
                else if (!isfirst)
                {
                    f2 = true;

                    isf2 = true;
                    SetObjActive(tip, true);
                    tipNum.text = (int.Parse(tipNum.text) + 1).ToString();
                    SetObjActive(_tipjiaoda, true);
                    SetObjActive(shujuf21, true);
                    SetObjActive(shujuf22, true);
                }

            }
            else if (isf2)
            {
                currGuajian = "quanbu";
                SetObjActive(_tipjiaoda, true);
            }

        }
        /// <summary>
        /// Bound to btn_show; it clears the displayed count but leaves the isf flags set, so items
        /// already placed are not counted again.
        /// </summary>
        void zero()
        {
            tipNum.text = "0";
        }
        /// <summary>
        /// Same flow for the "bufen" item, using f1, isf1, _tipxiao and the shujuf11 and shujuf12
        /// panels; the steps run in a different order but set the same state.
        /// </summary>
        void playbufen()
        {

            //放入小物体
            if (!isf1)
            {
                currGuajian = "bufen";
                if (isfirst)
                {
                    f1 = true;

                    isf1 = true;
                    SetObjActive(tip, true);
                    SetObjActive(_tipxiao, true);
                    //打开数据
                    SetObjActive(shujuf11, true);
                    SetObjActive(shujuf12, true);

                    tipNum.text = "1";
                    isfirst = false;


                }
                else if (!isfirst)
                {
                    SetObjActive(_tipxiao, true);
                    //打开数据
                    SetObjActive(shujuf11, true);
                    SetObjActive(shujuf12, true);

                    f1 = true;

                    isf1 = true;
                    SetObjActive(tip, true);
                    tipNum.text = (int.Parse(tipNum.text) + 1).ToString();
                }

            }
            else if (isf1)
            {
                SetObjActive(_tipxiao, true);
                currGuajian = "bufen";

            }

        }




        /// <summary>
        /// Toggles bg on each btn_chosse press; the else-if test always holds when reached.
        /// </summary>
        void showbg()
        {
            if (!isopen)
            {
                SetObjActive(bg, true);
                isopen = true;
            }
            else if (isopen)
            {
                SetObjActive(bg, false);
                isopen = false;
            }
        }


        /// <summary>
        /// Re-evaluated every frame, so clearing any f flag hides jielun on the next frame without
        /// further calls.
        /// </summary>
        private void Update()
        {
            if (f1 && f2 && f3)
            {
                SetObjActive(jielun, true);
            }
            else { SetObjActive(jielun, false); }


        }

        /// <summary>
        /// Clears all placement state, highlights, panels, hints and the counter, and hides
        /// btn_chosse; ClickIntroduce and ClickConcept call it before playing their clips.
        /// </summary>
        public void repick()
        {

            //关闭物体显示 关闭界面

            isopen = false;
            SetObjActive(bg, false);
            SetObjActive(btn_chosse, false);

            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3,false);

            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;


            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;


            //数据
            SetObjActive(shujuf11, false);
            SetObjActive(shujuf12, false);

            SetObjActive(shujuf21, false);
            SetObjActive(shujuf22, false);

            SetObjActive(shujuf31, false);
            SetObjActive(shujuf32, false);

            //结论
            SetObjActive(jielun, false);
            SetObjActive(tip, false);
            tipNum.text = "0";
            //提示
            SetObjActive(_tipda, false);
            SetObjActive(_tipjiaoda, false);
            SetObjActive(_tipxiao, false);



            SetObjActive(jielun, false);

            isf1 = false;
            isf2 = false;
            isf3 = false;

            f1 = false;
            f2 = false;
            f3 = false;

            // Returning to "kong" makes the next selection play the clip that starts from an empty
            // hook.
            currGuajian = "kong";
        }



        /// <summary>
        /// Writes the speed on the clip's state before each play, with a default of 0.2, so any
        /// speed set earlier for that clip is replaced.
        /// </summary>
        public void playAnima(string name, float speed = 0.2f)
        {
            var anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }


        /// <summary>
        /// UnityEvent keeps every listener added, so calling this twice for one button makes its
        /// handler run twice per click.
        /// </summary>
        public void BtnFunc(Button button, UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);

        }
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform item in a)
            {
                item.GetComponent<PhysicsUIFollow>().enabled = b;
            }

        }
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }

        }
        /// <summary>
        /// The speeds set here stay only until a clip is played through playAnima, which writes its
        /// own speed first; the selection handlers pass 0.2.
        /// </summary>
        protected override void OnStart()
        {
            anim.GetComponent<Animation>()["_buoy2"].speed = 0.2f;
            anim.GetComponent<Animation>()["_buoy3"].speed = 0.5f;
            anim.GetComponent<Animation>()["_buoy4"].speed = 0.5f;
            anim.GetComponent<Animation>()["_buoy5"].speed = 0.5f;
            anim.GetComponent<Animation>()["_buoy6"].speed = 0.5f;
            anim.GetComponent<Animation>()["_buoy7"].speed = 0.5f;

            anim.GetComponent<Animation>()["_yanshui"].speed = 0.5f;
            anim.GetComponent<Animation>()["_bufenhuanyanshui"].speed = 0.5f;
            anim.GetComponent<Animation>()["_quanbuhuanyanshui"].speed = 0.5f;

            anim.GetComponent<Animation>()["_bufenshui"].speed = 0.5f;
            anim.GetComponent<Animation>()["_yanshuihuanbufen"].speed = 0.5f;
            anim.GetComponent<Animation>()["_quanbuhuanbufen"].speed = 0.5f;

            anim.GetComponent<Animation>()["_quanbu"].speed = 0.5f;
            anim.GetComponent<Animation>()["_yanshuihuanquanbu"].speed = 0.5f;
            anim.GetComponent<Animation>()["_bufenhuanquanbu"].speed = 0.5f;

            anim.GetComponent<Animation>()["_quhuiquanbu"].speed = 0.5f;
            anim.GetComponent<Animation>()["_quhuibufen"].speed = 0.5f;
            anim.GetComponent<Animation>()["_quhuiyanshui"].speed = 0.5f;



            // The choose button toggles bg, and the three item buttons start the transition clips.
            BtnFunc(btn_chosse, showbg);
            BtnFunc(btn_bufenshui, bufenshui);
            BtnFunc(btn_quanbushui, quanbushui);
            BtnFunc(btn_quanbuyanshui, yanshui);

            BtnFunc(btn_show, zero);
            // Each transition clip is tied to the placement handler of the item it ends on; for
            // example, all three clips whose names end in "yanshui" run playyanshui.
            AddAnimEndEvent("_yanshui", playyanshui);
            AddAnimEndEvent("_bufenhuanyanshui", playyanshui);
            AddAnimEndEvent("_quanbuhuanyanshui", playyanshui);

            AddAnimEndEvent("_bufenshui", playbufen);
            AddAnimEndEvent("_yanshuihuanbufen", playbufen);
            AddAnimEndEvent("_quanbuhuanbufen", playbufen);

            AddAnimEndEvent("_quanbu", playquanbushui);
            AddAnimEndEvent("_yanshuihuanquanbu", playquanbushui);
            AddAnimEndEvent("_bufenhuanquanbu", playquanbushui);


            // A second handler for the same nine clips, so placement is recorded and the choose
            // button returns after each transition.
            AddAnimEndEvent("_yanshui", showBtn);
            AddAnimEndEvent("_bufenhuanyanshui", showBtn);
            AddAnimEndEvent("_quanbuhuanyanshui", showBtn);

            AddAnimEndEvent("_bufenshui", showBtn);
            AddAnimEndEvent("_yanshuihuanbufen", showBtn);
            AddAnimEndEvent("_quanbuhuanbufen", showBtn);

            AddAnimEndEvent("_quanbu", showBtn);
            AddAnimEndEvent("_yanshuihuanquanbu", showBtn);
            AddAnimEndEvent("_bufenhuanquanbu", showBtn);

            // The three _quhui clips lead only to jihuo and not to a placement handler, so
            // choosing the hanging item again never changes the count.
            AddAnimEndEvent("_quhuiquanbu", jihuo);
            AddAnimEndEvent("_quhuiyanshui", jihuo);
            AddAnimEndEvent("_quhuibufen", jihuo);


        }
        /// <summary>
        /// Plays the introduction clip at playAnima's default speed of 0.2.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            playAnima("_buoy1");
        }


        /// <summary>
        /// Only the Introduce and Concept states are handled here; the concept cases are the same
        /// as in ClickBtnRight, and a progress outside 0 to 5 plays nothing.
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
                            playAnima("_buoy2", 0.2f);
                            break;
                        case 1:
                            playAnima("_buoy3", 0.2f);
                            break;
                        case 2:
                            playAnima("_buoy4", 0.1f);
                            break;
                        case 3:
                            playAnima("_buoy5", 0.1f);
                            break;
                        case 4:
                            playAnima("_buoy6", 0.11f);
                            break;
                        case 5:
                            playAnima("_buoy7", 0.23f);
                            break;

                    }
                    break;

            }

        }

        /// <summary>
        /// Adds the App state to the concept cases shared with ClickBtnLeft.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)

            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("_buoy2", 0.2f);
                            break;
                        case 1:
                            playAnima("_buoy3", 0.2f);
                            break;
                        case 2:
                            playAnima("_buoy4", 0.1f);
                            break;
                        case 3:
                            playAnima("_buoy5", 0.1f);
                            break;
                        case 4:
                            playAnima("_buoy6", 0.11f);
                            break;
                        case 5:
                            playAnima("_buoy7", 0.23f);
                            break;

                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;

            }

        }

        /// <summary>
        /// Resetting through repick first means leaving the app step mid-experiment does not carry
        /// flags or panels into the introduction.
        /// </summary>
        protected override void ClickIntroduce()
        {
            // 点击简介，播放简介动画



            repick();
            playAnima("_buoy1");
        }



        protected override void ClickConcept()
        {
            repick();

            playAnima("_buoy2");

        }

        /// <summary>
        /// Resets the same state as repick, but shows btn_chosse so the experiment can start at
        /// once, and plays _buoy8.
        /// </summary>
        protected override void ClickApp()
        {


            playAnima("_buoy8");

           
            isopen = false;
            SetObjActive(bg, false);
            SetObjActive(btn_chosse, true);
            SetObjActive(jielun, false);
            

            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);

            btn_bufenshui.interactable = true;
            btn_quanbushui.interactable = true;
            btn_quanbuyanshui.interactable = true;

            //结论
            SetObjActive(jielun, false);
            

            isf1 = false;
            isf2 = false;
            isf3 = false;

            f1 = false;
            f2 = false;
            f3 = false;
            SetObjActive(_tipda, false);
            SetObjActive(_tipjiaoda, false);
            SetObjActive(_tipxiao, false);

            currGuajian = "kong";


            text1.color = Color.white;
            text2.color = Color.white;
            text3.color = Color.white;

            //数据
            SetObjActive(shujuf11, false);
            SetObjActive(shujuf12, false);

            SetObjActive(shujuf21, false);
            SetObjActive(shujuf22, false);

            SetObjActive(shujuf31, false);
            SetObjActive(shujuf32, false);

            //结论
            SetObjActive(jielun, false);
            SetObjActive(tip, false);
            tipNum.text = "0";


        }



        /// <summary>
        /// Has no body; this experiment is driven by the item buttons and clip-end handlers rather
        /// than by dragging.
        /// </summary>
        protected override void FinishAllDrag()
        {
            // 体验游戏，拖拽完成之后的操作
        }





    }
}
