/*
 * Drives a boiling demonstration by playing named clips on the Animation component under `anim`
 * and toggling UI objects and buttons. OnStart wires the buttons to their handlers and ties clips
 * together through AddAnimEndEvent, so the app step runs as one chain: btn_dianhuo toggles bg,
 * btn_fire plays _boiling7, whose handler plays _boiling9, whose handler sends message 3008 and
 * shows btn_biao, which plays _boiling10, whose handler shows the tip and data. The left and right
 * handlers map progress values 0 to 5 onto concept clips. The isopen flag tracks whether bg is
 * shown and is reset wherever bg is hidden.
 */
using UnityEngine;
using DRASALOR.Core;
using DRASALOR.App;

using UnityEngine.UI;
using UnityEngine.Events;



namespace DRASALOR.EVVETO
{
	public class BoilingController : PhysicsEXPCharacterBase
    {

        [Foldout("Evveto", true)]
        //引用
        public Transform anim;

        public Transform tipping;
        public Button btn_dianhuo;
       
        public Button btn_biao;
        public Transform bg;
        public Button btn_fire;

        public Transform shuju;
        public Transform tu;

        //打开点火界面
        bool isopen;


        public Transform mytip;
      
        /// <summary>
        /// One message object is reused by every SendParamMsg call in this class, both here and in
        /// FinishAllDrag.
        /// </summary>
        MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();

        //提示出现
        void showTip()
        {
            SetObjActive(tipping, true);
            SetObjActive(shuju, true);
            SetObjActive(tu, true);
        }
        //下一过程
        void nextbtn()
        {
            // Sends message 3008 with BtnState.App and value 2, while FinishAllDrag sends the same
            // id with value 1.
            SendParamMsg(_MsgP, 3008, BtnState.App, 2);
            SetObjActive(btn_biao, true);

        }

        void next9()
        {
            // Runs through the _boiling7 hook registered in OnStart and continues the chain by
            // playing _boiling9, whose own hook runs nextbtn.
            playAnima("_boiling9");
        }
        //表按下
        void playbiao()
        {
            SetObjActive(btn_biao, false);
            playAnima("_boiling10");
        }
        //点火按下
        void playdianhuo()
        {
            SetObjActive(bg, false);
            SetObjActive(btn_dianhuo, false);
            
            // Hiding bg without clearing isopen would make the next btn_dianhuo press close an
            // already hidden bg instead of opening it.
            isopen = false;
            playAnima("_boiling7");
        }
        //显示点火界面
        void opbg()
        {
            // Toggles bg on each btn_dianhuo press; the else-if test always holds when reached, so
            // it acts as a plain else.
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
        /// Returns the scene to its non-app layout: the character is shown, the drag and replace
        /// objects are hidden, and every app-step widget is hidden with isopen cleared.
        /// </summary>
        public void record()
        {
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace,false);
            SetObjActive(shuju, false);
            SetObjActive(tu, false);
            SetObjActive(tipping, false);
            SetObjActive(mytip,false);
            isopen = false;
            SetObjActive(btn_dianhuo, false);
            SetObjActive(bg, false);
            SetObjActive(btn_biao, false);



        }
        /// <summary>
        /// Sets the speed on the clip's state before playing it, so the speed stays on that state
        /// for later plays too; a name with no clip on the component makes the lookup fail.
        /// </summary>
        public void playAnima(string name, float speed = 1.0f)
        {
            var anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }
        /// <summary>
        /// Same as playAnima but with a default speed of 0.45, which the concept cases override
        /// with 0.33, 1.3 or 1.73.
        /// </summary>
        public void playAnimaOO(string name, float speed = 0.45f)
        {
            var anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }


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
        /// The three clip hooks form the app chain, so renaming any of _boiling7, _boiling9 or
        /// _boiling10 breaks every step after it.
        /// </summary>
        protected override void OnStart()
        {
            BtnFunc(btn_dianhuo, opbg);
            BtnFunc(btn_fire, playdianhuo);
            BtnFunc(btn_biao, playbiao);


            AddAnimEndEvent("_boiling7", next9);
            AddAnimEndEvent("_boiling9", nextbtn);
            AddAnimEndEvent("_boiling10", showTip);




        }
        /// <summary>
        /// The progress cases are the same as in ClickBtnRight; only the Introduce state is handled
        /// here, and a progress outside 0 to 5 plays nothing.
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
                            playAnimaOO("_boiling2");
                            break;
                        case 1:
                            playAnimaOO("_boiling3");
                            break;
                        case 2:
                            playAnimaOO("_boiling4",0.33f);
                            break;
                        case 3:
                            playAnimaOO("_boiling5", 1.3f);
                            break;
                        case 4:
                            playAnimaOO("_boiling6", 1.73f);
                            break;
                        case 5:
                            playAnimaOO("_boiling11");
                            break;

                    }
                    break;

            }

        }

        /// <summary>
        /// Only the Concept and App states are handled here.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)

            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnimaOO("_boiling2");
                            break;
                        case 1:
                            playAnimaOO("_boiling3");
                            break;
                        case 2:
                            playAnimaOO("_boiling4",0.33f);
                            break;
                        case 3:
                            playAnimaOO("_boiling5", 1.3f);
                            break;
                        case 4:
                            playAnimaOO("_boiling6", 1.73f);
                            break;
                        case 5:
                            playAnimaOO("_boiling11");
                            break;

                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;

            }
        }

        protected override void ClickIntroduce()
        {
            record();
            // 点击简介，播放简介动画

            playAnimaOO("_boiling1");




        }



        protected override void ClickConcept()
        {
            record();

            playAnimaOO("_boiling2");

        }

        protected override void ClickApp()
        {
            // Resets every app-step widget so that a second entry into the app starts with bg
            // closed and btn_dianhuo hidden.
            playAnima("_boiling12");
            

 



            SetObjActive(shuju, false);
            SetObjActive(tu, false);
            SetObjActive(mytip, true);

            SetObjActive(btn_biao, false);
            isopen = false;
            SetObjActive(bg, false);
            SetObjActive(btn_dianhuo, false);


            // InitCharacter runs before the character is hidden and the drag and replace objects
            // are shown for the drag step.
            InitCharacter();
            SetObjActive(m_Character, false);

            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace,true);


        }



        /// <summary>
        /// Showing btn_dianhuo here is the only place shown that opens the chain of ignition,
        /// _boiling7, _boiling9, btn_biao and _boiling10 after the drag step.
        /// </summary>
        protected override void FinishAllDrag()
        {
            // 体验游戏，拖拽完成之后的操作
            playAnima("_boiling12");





            SendParamMsg(_MsgP, 3008, BtnState.App, 1);
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            SetObjActive(tipping, false);
            SetObjActive(shuju, false);
            SetObjActive(tu, false);
            SetObjActive(btn_dianhuo, true);

        }





    }
}
