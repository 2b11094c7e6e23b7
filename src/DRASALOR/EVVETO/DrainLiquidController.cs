/*
 * Runs an interactive scene that drives one Animation component on anim through a set of clips, in
 * response to UI buttons, animation events and the base class's left and right step buttons.
 * OnStart binds each button to a handler and hooks clip start, mid-clip and end events, so most
 * logic runs as a chain: a button plays a clip, a clip event updates fields and visibility, and
 * the clip's end brings buttons back. The handlers share the string currGuajian ("kong", "shitou"
 * or "kongshuitong"), the counter leiji and the flags shitou, shuitong and ishuanyuan, which
 * decide which clip plays next and which tip number appears. Update polls those fields every frame
 * to show or hide shuibei, yishui, repl, drag and hand. repick and ClickApp return this state to
 * its starting values, and because only they set firstshitou and firstshuitong back to true, the
 * first-time tips appear again only after one of them runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DRASALOR.Core;
using DRASALOR.App;
namespace DRASALOR.EVVETO
{
    /// <summary>
    /// Derives from App.PhysicsEXPCharacterBase; OnStart, OpenAnimEnd and the Click overrides below
    /// are the entry points, and SetObjActive, SendParamMsg, the AddAnim event calls and the UI
    /// view calls come from that base.
    /// </summary>
    public class DrainLiquidController : App.PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)] 
        public Transform anim;
        public Button btn_first;
        public Button btn_shitou;
        public Button btn_kongshuitong;
        public Transform firstbg;
        public Button btn_zhuangshuitong;
        /// <summary>
        /// Mirrors whether firstbg is showing so showbg can toggle it; each path that hides firstbg
        /// directly also clears this flag, so the next btn_first click opens the panel again rather
        /// than hiding it.
        /// </summary>
        bool isopen;
        public Button btn_last;
        public Button btn_yishuitong;
        public Transform lastBG;
        public Button btn_showPanel;
        /// <summary>
        /// Mirrors whether lastBG is showing, for showotherBtn; fangyishuitong and showfirstbtn
        /// hide lastBG and clear it together.
        /// </summary>
        bool islastopen;
        public Text _1;
        public Text _2;
        public Text _3;
        public Transform xuanzhong1;
        public Transform xuanzhong2;
        public Transform xuanzhong3;
        /// <summary>
        /// Set only by the first showshitoushuju after a reset; Update's three branches run only
        /// while both this and shuitong are true, and repick, ClickApp or timeup clear both.
        /// </summary>
        bool shitou;
        bool shuitong;
        public Transform a;
        public Transform b;
        public Transform c;
        public Transform d;
        public Transform e;
        public Transform f;
        public Transform _tip;
        public Text tipnum;
        public Transform hand;
     
         /// <summary>
         /// Set to 0 or 1 by fangshitou and fangshuitong and advanced by showfirstbtn (0 becomes 3,
         /// 1 becomes 2); showPanele then maps 3, 2 and 0 to the tip texts "2", "4" and "1".
         /// </summary>
         int leiji;
  
        public ArchiDrag ArchiDrag;
       
        public Transform _tip2;
        public Transform yishui;
        public Transform shuibei;
        public Transform repl;
        public Transform drag;
        /// <summary>
        /// Raised every frame while Update is in the "shitou" branch; paired with t so the 3008
        /// message is sent only once per reset.
        /// </summary>
        bool changeText;
       
    

        /// <summary>
        /// 0 means Update has not yet sent its 3008 message since the last repick or ClickApp;
        /// Update sets it to 1 right after sending.
        /// </summary>
        int t =0;
    
        /// <summary>
        /// Seconds summed by timeup since the last repick or ClickApp.
        /// </summary>
        public float _time = 0;
        /// <summary>
        /// Set by Update in the "shitou" branch and cleared by repick and ClickApp; xianshikaiguan
        /// reads it.
        /// </summary>
        bool canenter = false;
        /// <summary>
        /// Set by huanyuan; the next fangshitou from "kongshuitong" or fangshuitong from "shitou"
        /// then sets leiji to 0 instead of 1 and clears this flag.
        /// </summary>
        bool ishuanyuan = false;
        public Transform jielun;
        /// <summary>
        /// One message object reused by every SendParamMsg call in this class, each time carrying
        /// BtnState.App and either 0 or 1.
        /// </summary>
        MsgParam<BtnState,int> _MsgP = new MsgParam<BtnState, int>();
        /// <summary>
        /// The scene state, compared by exact string: "kong" after resets, jihuo and end, "shitou"
        /// after showshitoushuju, "kongshuitong" after showshuitongshuju; fangshitou and
        /// fangshuitong pick their clip from it.
        /// </summary>
        public string currGuajian= "kong";

        /// <summary>
        /// True until the first showshitoushuju after a reset; only that first call sets shitou and
        /// shows the tip, and later calls only change currGuajian. firstshuitong does the same for
        /// showshuitongshuju.
        /// </summary>
        bool firstshitou = true;
        bool firstshuitong = true;
        /// <summary>
        /// While false, Update hides hand every frame; fangshitou, fangshuitong, repick and
        /// ClickApp set it back to true.
        /// </summary>
        public bool xianshihand = true;
        /// <summary>
        /// Polls state each frame rather than reacting to events, so a change to shitou, shuitong,
        /// currGuajian or xianshihand shows on the next frame.
        /// </summary>
        void Update()
        {
            // Sends App/1 once: the "shitou" branch below sets changeText again every frame, but t
            // stays 1 until repick or ClickApp sets it back to 0, so only the first such frame
            // sends.
            if (changeText && t == 0)
            {

                t = 1;
                SendParamMsg(_MsgP, 3008, BtnState.App, 1);
                changeText = false;
            }
            if(xianshihand == false)
            {
                SetObjActive(hand, false);
            }
          
            // Example: from "kong", placing shitou and then shuitong leaves both flags true and
            // currGuajian "kongshuitong", so this branch shows shuibei and yishui and hides repl,
            // drag and hand.
            if (shitou == true && shuitong == true && currGuajian == "kongshuitong")
            {
                SetObjActive(hand, false);
                SetObjActive(shuibei, true);
                SetObjActive(yishui, true);
                SetObjActive(repl, false);
                SetObjActive(drag, false);
            }
            else if (shitou == true && shuitong == true && currGuajian == "shitou")
            {
                // In the "shitou" state repl and drag are shown instead, and hand follows
                // xianshihand.
                SetObjActive(shuibei, false);
                SetObjActive(yishui, false);
                SetObjActive(repl, true);
                SetObjActive(drag, true);

                changeText = true;
                canenter = true;
                if (xianshihand == true)
                {
                    SetObjActive(hand, true);
                }
                else if (xianshihand == false)
                {
                    SetObjActive(hand, false);
                }


            }

            else if (shitou == true && shuitong == true && currGuajian == "kong")
            {
                // "kong" is reached through jihuo or end after both flags are already set, and it
                // shows the same objects as "kongshuitong".
                SetObjActive(hand, false);
                SetObjActive(shuibei, true);
                SetObjActive(yishui, true);
                SetObjActive(repl, false);
                SetObjActive(drag, false);
            }
           

        }
        /// <summary>
        /// Adds the frame time to _time; once the sum since the last reset passes 1.5 s, every
        /// later call clears shuitong and shitou, so none of Update's state branches apply until
        /// both are set again.
        /// </summary>
        public void timeup()
        {
            _time += Time.deltaTime;
            if (_time > 1.5f)
            {
                shuitong = false;
                shitou = false;
            }
        }
        //此部分用于复位内容完成模块--1 
        public void repick()
        {
            // Unlike ClickApp, this reset hides btn_first, sends no message and plays no clip; it
            // also calls ArchiDrag.repick.
            xianshihand = true;
            changeText = false;
            t = 0;
            canenter = false;
           
            ArchiDrag.repick();
          
            changeText = false;
            SetObjActive(jielun, false);
            #region 复位
            currGuajian = "kong";
            SetObjActive(btn_first, false);
            SetObjActive(firstbg, false);
            isopen = false;
            _1.color = Color.white;
            _2.color = Color.white;
            // _3 starts grey (0.67, 0.67, 0.67) while _1 and _2 are white, and btn_zhuangshuitong
            // stays disabled; showfirstbtn reverses all of this.
            _3.color = new Color(0.67f, 0.67f, 0.67f);
            btn_zhuangshuitong.interactable = false;
            btn_shitou.interactable = true;
            btn_kongshuitong.interactable = true;
            SetObjActive(xuanzhong3, false);
       
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(_tip2, false);
            #endregion
            shuitong = false;
            shitou = false; 
            SetObjActive(hand, false);
            ishuanyuan = false;
            SetObjActive(a, false);
            SetObjActive(b, false);
            SetObjActive(c, false);
            SetObjActive(d, false);
            SetObjActive(e, false);
            SetObjActive(f, false);
            // _time and leiji return to 0 so timeup and the tip mapping start over.
            _time =0;
           leiji = 0;
            #region 初始化显示数字状态
            firstshitou = true;
            firstshuitong = true;
            SetObjActive(_tip, false);
            #endregion
        }
        #region 将动画拿出来用
        /// <summary>
        /// Sets the clip's speed before Play, so the value passed here replaces whatever OnStart
        /// gave that clip; for example, _archifangshitou gets 0.5 in OnStart but runs at 0.2 when
        /// fangshitou plays it. name must be a clip on anim's Animation component.
        /// </summary>
        public void playAnima(string name, float speed = 0.2f)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }
        #endregion
        #region 将初始化代码合并
        /// <summary>
        /// AddListener keeps earlier listeners, so binding a button twice would run the handler
        /// twice per click; OnStart binds each button once.
        /// </summary>
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }
        #endregion
        #region 此部分用于打开物体上随鼠标移动脚本(UI)的开关
        /// <summary>
        /// Each transform must carry a PhysicsUIFollow component, because the GetComponent result
        /// is used without a check.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform v in a)
            {
                v.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }
        #endregion
        #region 此部分用于打开和关闭物体的渲染（仅针对3d模型对象）
        /// <summary>
        /// Each transform must carry a MeshRenderer, because the GetComponent result is used
        /// without a check.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform v in a)
            {
                v.GetComponent<MeshRenderer>().enabled = b;
            }
        }
        #endregion
        /// <summary>
        /// Second end handler of _archiyst1, registered next to showfirstbtn; returns the state to
        /// "kong".
        /// </summary>
        private void end()
        {
            currGuajian = "kong";
        }
        /// <summary>
        /// End handler of _archinaxiashikuai and _archinaxiashuitong: brings btn_first back, clears
        /// both selection markers and returns to "kong", so the next fangshitou or fangshuitong
        /// takes its empty-case branch.
        /// </summary>
        private void jihuo()
        {
            btn_first.interactable = true;
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
          
            _1.color = Color.white;
            _2.color = Color.white;
            SetObjActive(btn_first, true);
            currGuajian = "kong";
        }
        /// <summary>
        /// Bound to btn_showPanel. Zeroes leiji and sets ishuanyuan, so the next swap keeps leiji
        /// at 0 rather than 1.
        /// </summary>
        private void huanyuan()
        {
            leiji = 0;
            ishuanyuan = true;
           
        }
        private void showPanele()
        {

           

            // End handler of _archigua4: leiji 3 shows tip "2", 2 shows "4", 0 shows "1", and with
            // leiji 1 the tip keeps its previous text. jielun is shown in every case.
            if (leiji == 3)
            {
                SetObjActive(_tip, true);
                tipnum.text = "2";
            }
            else if (leiji == 2)
            {
                SetObjActive(_tip, true);
                tipnum.text = "4";
            }
            else if (leiji == 0)
            {
                SetObjActive(_tip, true);
                tipnum.text = "1";
            }
            SetObjActive(e, true);
            SetObjActive(f, true);
            SetObjActive(jielun, true);

        }
        /// <summary>
        /// Bound to btn_zhuangshuitong, which only showfirstbtn enables; closes the first menu and
        /// plays _archigua4, whose end runs showPanele.
        /// </summary>
        private void bofangzuihou()
        {
            SetObjActive(btn_first, false);
            isopen = false;
            SetObjActive(firstbg, false);
            playAnima("_archigua4", 0.2f);
        }
        private void showfirstbtn()
        {

            // End handler of _archiyst1. leiji 0 shows tip "1" and becomes 3; leiji 1 shows tip
            // "3" and becomes 2. showPanele reads these values later.
            if (leiji == 0)
            {
                SetObjActive(_tip, true);
                tipnum.text = "1";
                leiji = 3;
            }
            else if (leiji == 1)
            {
                SetObjActive(_tip, true);
                tipnum.text = "3";
                leiji = 2;
            }
       
            // Closes the last menu, reopens btn_first, greys _1 and _2, whitens _3, and leaves
            // btn_zhuangshuitong as the only choice of the three that can be pressed.
            SetObjActive(b, true);
            SetObjActive(c, true);
            SetObjActive(btn_last, false);
            islastopen = false;
            SetObjActive(lastBG, false);
            SetObjActive(btn_first, true);
            btn_first.interactable = true;
            isopen = false;
            SetObjActive(firstbg, false);
            _1.color = new Color(0.67f, 0.67f, 0.67f);
            _2.color = new Color(0.67f, 0.67f, 0.67f);
            _3.color = Color.white;
            btn_shitou.interactable = false;
            btn_kongshuitong.interactable = false;
            btn_zhuangshuitong.interactable = true;
            SetObjActive(xuanzhong1, true);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);
        }
        /// <summary>
        /// Bound to btn_yishuitong; plays _archiyst1 and closes the last menu.
        /// </summary>
        private void fangyishuitong()
        {
            playAnima("_archiyst1", 0.2f);
            SetObjActive(btn_last, false);
            islastopen = false;
            SetObjActive(lastBG, false);
        }
        /// <summary>
        /// Start handler of _archi10: sends App/1 and replaces btn_first with btn_last.
        /// </summary>
        private void showlastbtn()
        {
            SendParamMsg(_MsgP, 3008, BtnState.App, 1);
            SetObjActive(btn_first, false);
            SetObjActive(btn_last, true);
        }
        private void showotherBtn()
        {

            // Toggles lastBG and keeps islastopen in step with it.
            if (!islastopen)
            {
                SetObjActive(lastBG, true);
                islastopen = true;

            }
            else if (islastopen)
            {
                SetObjActive(lastBG, false);
                islastopen = false;
            }


        }
        /// <summary>
        /// Event hook 2 of _archikongshuitong and _archishiutouhuanshuitong. Example: from "shitou"
        /// without huanyuan, fangshuitong set leiji to 1, so the first call shows tip "2"; from
        /// "kong" leiji is 0 and the tip shows "1". Every call ends with currGuajian
        /// "kongshuitong".
        /// </summary>
        private void showshuitongshuju()
        {
            if (firstshuitong == true)
            {
                shuitong = true;
                if (leiji == 0)
                {
                    SetObjActive(d, true);
                    SetObjActive(_tip, true);
                    tipnum.text = "1";
                }
                else if (leiji == 1)
                {
                    SetObjActive(d, true);
                    SetObjActive(_tip, true);
                    tipnum.text = "2";
                }

               

               

                firstshuitong = false;
                currGuajian = "kongshuitong";
             
             

            }
            else if (firstshuitong == false)
            {
                currGuajian = "kongshuitong";
            }
          

        }
        private void showshitoushuju()
        {
            // Event hook 2 of _archifangshitou and _archishuitonghuanshikuai; mirrors
            // showshuitongshuju, using a and shitou, and ends in "shitou".
            if (firstshitou == true)
            {
                shitou = true;

                if (leiji == 0)
                {
                    SetObjActive(a, true);
                    SetObjActive(_tip, true);
                    tipnum.text = "1";
                }
                else if (leiji == 1)
                {
                    SetObjActive(a, true);
                    SetObjActive(_tip, true);
                    tipnum.text = "2";
                }
              
                firstshitou = false;
                currGuajian = "shitou";
               
            }
            else if (firstshitou == false)
            {
                currGuajian = "shitou";
            }
        }
        /// <summary>
        /// Bound to btn_kongshuitong. "kong" plays _archikongshuitong with leiji 0; "shitou" plays
        /// _archishiutouhuanshuitong with leiji 1, or 0 after huanyuan; "kongshuitong" plays
        /// _archinaxiashuitong, leaves leiji unchanged, and its end runs jihuo.
        /// </summary>
        private void fangshuitong()
        {
            xianshihand = true;

            if (currGuajian == "kong")
            {
               
                playAnima("_archikongshuitong", 0.2f);
                leiji = 0;
            }
            else if (currGuajian == "shitou" && ishuanyuan ==false)
            {
              
                playAnima("_archishiutouhuanshuitong", 0.2f);
                leiji = 1;
            }

            else if (currGuajian == "shitou" && ishuanyuan == true)
            {
                playAnima("_archishiutouhuanshuitong", 0.2f);
                leiji = 0;
                ishuanyuan = false;
            }
            else if (currGuajian == "kongshuitong") 
            {
            
                playAnima("_archinaxiashuitong", 0.2f);
              
            }
           
           
            // In every branch the menu closes and btn_first stays hidden until the clip's end
            // handler, xianshikaiguan or jihuo, shows it again.
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, true);
            _1.color = Color.white;
            _2.color = Color.white;
            btn_shitou.interactable = true;
            btn_kongshuitong.interactable = true;
            isopen = false;
            SetObjActive(firstbg, false);
            SetObjActive(btn_first, false);
        }
        /// <summary>
        /// End handler of the four placing clips; shows btn_first with firstbg closed.
        /// </summary>
        private void xianshikaiguan()
        {
            if (canenter == false)
            {
                SetObjActive(btn_first, true);
                isopen = false;
                SetObjActive(firstbg, false);
            }
            else if (canenter == true)
            {
                SetObjActive(btn_first, true);
                isopen = false;
                SetObjActive(firstbg, false);
            }
        }
        /// <summary>
        /// Bound to btn_shitou; mirrors fangshuitong with the roles swapped: from "kongshuitong" it
        /// plays _archishuitonghuanshikuai, and from "shitou" it plays _archinaxiashikuai, whose
        /// end runs jihuo.
        /// </summary>
        private void fangshitou()
        {
            xianshihand = true;

            if (currGuajian == "kong")
            {
                playAnima("_archifangshitou", 0.2f);
               leiji = 0;
            }
            else if (currGuajian == "kongshuitong" && ishuanyuan == false)
            {
                playAnima("_archishuitonghuanshikuai", 0.2f);
                leiji=1;
            }
            else if (currGuajian == "kongshuitong" && ishuanyuan == true)
            {
                playAnima("_archishuitonghuanshikuai", 0.2f);
                leiji = 0;
                ishuanyuan = false;
            }
            else if (currGuajian == "shitou")
            {
                playAnima("_archinaxiashikuai", 0.2f);
            }
            // Marks xuanzhong1 rather than xuanzhong2 to show which item was picked.
            SetObjActive(xuanzhong1, true);
            SetObjActive(xuanzhong2, false);
            _1.color = Color.white;
            _2.color = Color.white;
            btn_shitou.interactable = true;
            btn_kongshuitong.interactable = true;
            isopen = false;
            SetObjActive(firstbg, false);
            SetObjActive(btn_first, false);
        }
        private void showbg()
        {
            // Toggles firstbg and keeps isopen in step with it.
            if (!isopen)
            {
                SetObjActive(firstbg, true);
                isopen = true;
            }
            else if (isopen)
            {
                SetObjActive(firstbg, false);
                isopen = false;
            }
        }
        /// <summary>
        /// End handler of _archi1: opens TagPanel and calls SwitchTagSeq(0).
        /// </summary>
        private void showtag1()
        {
            OpenUIView(UIPanelName.TagPanel);
            SwitchTagSeq(0);
        }
        protected override void OnStart()
        {
            #region  动画的播放速率
           
            // These speeds are defaults for clips started outside playAnima; each playAnima call
            // overwrites the speed of its clip.
            anim.GetComponent<Animation>()["_archi4"].speed = 0.4f;
            anim.GetComponent<Animation>()["_archi1"].speed = 0.6f;
            anim.GetComponent<Animation>()["_archi2"].speed = 0.6f;
           anim.GetComponent<Animation>()["_archi3"].speed = 0.6f;
            anim.GetComponent<Animation>()["_archi5"].speed = 0.4f;
            anim.GetComponent<Animation>()["_archiguaceliji"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archigua1"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archigua2"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archigua3"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archijiashui"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archifangshitou"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archishuitonghuanshikuai"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archikongshuitong"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archishiutouhuanshuitong"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archiyst1"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archigua4"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archinaxiashuitong"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archinaxiashikuai"].speed = 0.5f;
            #endregion

            #region  初始化绑定事件
            // Handlers chain through the animation events below, for example btn_yishuitong, then
            // _archiyst1, then showfirstbtn enables btn_zhuangshuitong, then _archigua4, then
            // showPanele.
            BtnFunc(btn_first, showbg);
            BtnFunc(btn_shitou, fangshitou);
            BtnFunc(btn_kongshuitong, fangshuitong);
            BtnFunc(btn_last, showotherBtn);
            BtnFunc(btn_yishuitong, fangyishuitong);
            BtnFunc(btn_zhuangshuitong, bofangzuihou);
            BtnFunc(btn_showPanel, huanyuan);
            #endregion
            #region  动画播放完毕事件
            // Placing clips run their data handler at hook 2 and reopen btn_first at their end;
            // _archiyst1 has two end handlers, showfirstbtn and end.
            AddAnimEndEvent("_archi1", showtag1);
            AddAnimEndEvent("_archifangshitou", xianshikaiguan);
            AddAnimEvent("_archifangshitou", 2, showshitoushuju);

            AddAnimEndEvent("_archishuitonghuanshikuai", xianshikaiguan);
            AddAnimEvent("_archishuitonghuanshikuai", 2, showshitoushuju);
            AddAnimEndEvent("_archikongshuitong", xianshikaiguan);
            AddAnimEvent("_archikongshuitong", 2, showshuitongshuju);
            AddAnimEndEvent("_archishiutouhuanshuitong", xianshikaiguan);
            AddAnimEvent("_archishiutouhuanshuitong", 2, showshuitongshuju);
            AddAnimEndEvent("_archinaxiashikuai", jihuo);
            AddAnimEndEvent("_archinaxiashuitong", jihuo);
            AddAnimEndEvent("_archiyst1", showfirstbtn);
            AddAnimEndEvent("_archiyst1",end);
            AddAnimStartEvent("_archi10", showlastbtn);
            AddAnimEndEvent("_archigua4", showPanele);
          
            #endregion

        }

 
        /// <summary>
        /// Introduce 0 resets through repick before playing _archi2; Concept 0 to 5 play fixed
        /// clips at fixed speeds. Other progress values and BtnState.App do nothing here; only
        /// ClickBtnRight routes App to ClickApp.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
        {
            case BtnState.Introduce:
                switch (progress)
                {
                    case 0:
                        OpenUIView(UIPanelName.TagPanel);
                        repick();
                        playAnima("_archi2", 0.2f);
                        break;
                    case 1:
                        CloseUIView(UIPanelName.TagPanel);
                        playAnima("_archi3", 0.18f);
                      
                        break;

                }
                break;
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        CloseUIView(UIPanelName.TagPanel);
                        playAnima("_archiidel", 0.2f);
                        break;
                    case 1:
                        CloseUIView(UIPanelName.TagPanel);
                        playAnima("_archiguaceliji", 0.25f);
                        break;
                    case 2:
                        playAnima("_archigua1", 0.83f);
                        break;
                    case 3:
                        playAnima("_archijiashui", 0.17f);
                        break;
                    case 4:
                        playAnima("_archigua2", 0.26f);
                        break;
                    case 5:
                        playAnima("_archigua3", 0.22f);
                        break;
                    }
                break;
            
            
        }
           
        }

        /// <summary>
        /// Same cases as ClickBtnLeft, plus BtnState.App, which runs ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    switch (progress)
                    {
                        case 0:
                            OpenUIView(UIPanelName.TagPanel);
                            repick();
                            playAnima("_archi2", 0.2f);
                            break;
                        case 1:
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_archi3", 0.18f);

                            break;

                    }
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_archiidel", 0.2f);
                            break;
                        case 1:
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_archiguaceliji", 0.25f);
                            break;
                        case 2:
                            playAnima("_archigua1", 0.83f);
                            break;
                        case 3:
                            playAnima("_archijiashui", 0.17f);
                            break;
                        case 4:
                            playAnima("_archigua2", 0.26f);
                            break;
                        case 5:
                            playAnima("_archigua3", 0.22f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// repick runs before _archi2 plays, while ClickConcept below plays its clip first and
        /// resets afterwards.
        /// </summary>
        protected override void ClickIntroduce()
        {
            OpenUIView(UIPanelName.TagPanel);
            repick();
            playAnima("_archi2", 0.2f);
        }
        protected override void ClickConcept()
        {
            CloseUIView(UIPanelName.TagPanel);
            playAnima("_archiidel", 0.2f);
            repick();
        }
  

        /// <summary>
        /// Opens TagPanel and plays _archi2 without calling repick.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
            playAnima("_archi2", 0.2f);
        }
        /// <summary>
        /// Resets the same state as repick, but shows btn_first, sends App/0 and plays _archi7.
        /// Because t returns to 0, Update sends App/1 the next time the "shitou" branch is reached.
        /// </summary>
        protected override void ClickApp()
        {
         
            ArchiDrag.repick();
            changeText = false;
            xianshihand = true;
            SendParamMsg(_MsgP, 3008, BtnState.App, 0);
            CloseUIView(UIPanelName.TagPanel);
            playAnima("_archi7", 0.2f);

            #region 复位
            SetObjActive(btn_first, true);
            SetObjActive(firstbg, false);
            isopen = false;
            _1.color = Color.white;
            _2.color = Color.white;
            _3.color = new Color(0.67f, 0.67f, 0.67f);
            btn_zhuangshuitong.interactable = false;
            btn_shitou.interactable = true;
            btn_kongshuitong.interactable = true;
            SetObjActive(xuanzhong3, false);
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            #endregion
            shuitong = false;
            shitou = false;
            leiji = 0;
            t = 0;
            SetObjActive(hand, false);
            currGuajian = "kong";
            SetObjActive(a, false);
            SetObjActive(b, false);
            SetObjActive(c, false);
            SetObjActive(d, false);
            SetObjActive(e, false);
            SetObjActive(f, false);
            _time = 0;
            canenter = false;
            ishuanyuan = false;
            SetObjActive(_tip2, false);
            #region 初始化显示数字状态
            firstshitou = true;
            firstshuitong = true;
            SetObjActive(_tip, false);
            #endregion
            SetObjActive(jielun, false);
        }
     
    }
}
