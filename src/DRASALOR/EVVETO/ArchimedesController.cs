/*
 * Runs an Archimedes experiment scene: Introduce, Concept and App stages driven by
 * ClickBtnLeft/ClickBtnRight and the Click overrides, each playing clips on anim. In the App
 * stage, buttons wired in OnStart choose a clip from currGuajian, which says what is hanging.
 * Animation events then update currGuajian and the shitou/shuitong flags, and Update polls those
 * flags every frame to show or hide scene objects. repick and ClickApp reset this shared state,
 * and each stage change also calls ArchiDrag.repick to reset the drag piece.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    /// <summary>
    /// 阿基米德实验体验互动
    /// </summary>
    public class ArchimedesController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto")]
        public Transform anim;
        MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();

        public Image xiayibu;
        public Sprite no;
        public Sprite yes;
        public Button xianshi;
        public Button yincang;
        public Button next;

        public Transform repl;
        public Transform drag;

        public Transform shuibei;
        public Transform yishui;

        /// <summary>
        /// Holds "kong", "shitou" or "kongshuitong"; the branches in fangshitou, fangshuitong and
        /// Update compare against these exact strings.
        /// </summary>
        public string currGuajian = "kong";

        /// <summary>
        /// Let the first completed stone or bucket clip set shitou or shuitong; after that only
        /// currGuajian changes. repick and ClickApp set them back to true.
        /// </summary>
        private bool firstshitou = true;
        private bool firstshuitong = true;

        public Button btn_first;
        public Button btn_shitou;
        public Button btn_kongshuitong;
        public Transform firstbg;
        public Button btn_zhuangshuitong;
        /// <summary>
        /// Tracks whether firstbg is shown; showbg flips it, and most handlers close firstbg and
        /// set it false together.
        /// </summary>
        private bool isopen;

        public Button btn_last;
        public Button btn_yishuitong;
        public Transform lastBG;
        bool islastopen;


        public Text _1;
        public Text _2;
        public Text _3;

        public ArchiDrag ArchiDrag;
        /// <summary>
        /// 最后装水筒时的选中态
        /// </summary>
        public Transform xuanzhong1;

        /// <summary>
        /// 其他情况选中态
        /// </summary>
        public Transform xuanzhong2;

        /// <summary>
        /// 点击装水筒按钮的选中态
        /// </summary>
        public Transform xuanzhong3;

        public bool shitou;
        public bool shuitong;
        private bool changeText;
        /// <summary>
        /// Set to 1 after Update sends its message, so the message goes once until repick or
        /// ClickApp zero it.
        /// </summary>
        private int t;
        /// <summary>
        /// Accumulated by timeup.
        /// </summary>
        public float _time;
        public Transform hand;

        #region 视频结束操作

        /// <summary>
        /// 动画播放结束执行的行为
        /// </summary>
        void end()
        {
            // Also registered on the end of "_archiyst1", so afterwards nothing is considered
            // hanging.
            currGuajian = "kong";
        }

        /// <summary>
        /// 动画播放结束激活收集盘中功能
        /// </summary>
        void jihuo()
        {
            // Runs at the end of the take-out clips and re-enables the first panel with both
            // options white.
            btn_first.interactable = true;
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);

            _1.color = Color.white;
            SetObjActive(btn_first, true);
            _2.color = Color.white;


            currGuajian = "kong";
        }

        /// <summary>
        /// 状态放石头，播放取出石头动画后打开装水筒
        /// </summary>
        void bofangzuihou()
        {
            // Bound to btn_zhuangshuitong: closes the first panel before playing "_archilast".
            SetObjActive(btn_first, false);
            isopen = false;
            SetObjActive(firstbg, false);

            playAnima("_archilast");
        }

        /// <summary>
        /// 显示功能界面首个按钮及动画放完后激活按钮
        /// </summary>
        void showfirstbtn()
        {
            // Remaps leiji after "_archiyst1": 0 becomes 3 and 1 becomes 2, and other values are
            // kept. For example, hanging a stone from empty sets leiji to 0, so it becomes 3 here.
            if (leiji == 0)
            {
                leiji = 3;
            }
            else if (leiji == 1)
            {
                leiji = 2;
            }
            // Swaps the last-button panel back to btn_first. Only the third option
            // (btn_zhuangshuitong, label _3) stays enabled.
            SetObjActive(btn_last, false);
            islastopen = false;
            SetObjActive(lastBG, false);

            SetObjActive(btn_first, true);

            SetObjActive(btn_first, true);
            btn_first.interactable = true;
            isopen = false;
            SetObjActive(firstbg, false);

            _1.color = new Color(171f/255f, 171f / 255f, 171f / 255f);//灰色
            _2.color = new Color(171f / 255f, 171f / 255f, 171f / 255f);//灰色
            _3.color = Color.white;

            btn_shitou.interactable = false;
            btn_kongshuitong.interactable = false;
            btn_zhuangshuitong.interactable = true;


            SetObjActive(xuanzhong1, true);
            SetObjActive(xuanzhong2, false);
            SetObjActive(xuanzhong3, false);
        }

        /// <summary>
        /// 状态为水筒，放石头
        /// </summary>
        void fangyishuitong()
        {
            // Bound to btn_yishuitong; the end of "_archiyst1" then runs showfirstbtn and end.
            playAnima("_archiyst1");
            SetObjActive(btn_last, false);
            islastopen = false;
            SetObjActive(lastBG, false);
        }

        /// <summary>
        /// 阿基米德定律点击
        /// </summary>
        void showlastbtn()
        {
            // Runs at the start of "_archi10": sends 3008 with progress 1 and replaces btn_first
            // with btn_last.
            SendParamMsg<BtnState, int>(_MsgP, 3008, BtnState.Concept, 1);
            SetObjActive(btn_first, false);
            SetObjActive(btn_last, true);
        }

        /// <summary>
        /// 三个按钮界面的关闭打开
        /// </summary>
        void showotherBtn()
        {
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


        void showshuitongshuju()
        {
            // Both branches set the same currGuajian; only the first call also sets shuitong.
            if (firstshuitong)
            {
                shuitong = true;
                firstshuitong = false;
                currGuajian = "kongshuitong";
            }
            else if (!firstshuitong)
            {
                currGuajian = "kongshuitong";
            }
        }
        /// <summary>
        /// 石头动画播放完后执行的数据操作
        /// </summary>
        void showshitoushuju()
        {
            if (firstshitou)
            {
                shitou = true;
                firstshitou = false;
                currGuajian = "shitou";
            }
            else if (!firstshitou)
            {
                currGuajian = "shitou";
            }
        }

        /// <summary>
        /// 放水筒事件
        /// </summary>
        void fangshuitong()
        {
            // Bound to btn_kongshuitong and chooses a clip from what is hanging. Empty hangs the
            // bucket (leiji 0). A stone is swapped for the bucket (leiji 1, or 0 when ishuanyuan
            // is set, which also clears it). An already-hanging bucket is taken down.
            xianshihand = true;
            if (currGuajian == "kong")
            {
                playAnima("_archikongshuitong");
                leiji = 0;
            }
            else if (currGuajian == "shitou" && ishuanyuan == false)
            {
                playAnima("_archishiutouhuanshuitong");
                leiji = 1;
            }
            else if (currGuajian == "shitou" && ishuanyuan == true)
            {
                playAnima("_archishiutouhuanshuitong");
                leiji = 0;
                ishuanyuan = false;
            }
            else if (currGuajian == "kongshuitong")
            {
                playAnima("_archinaxiashuitong");
            }
            // btn_first stays hidden until the clip's end event (xianshikaiguan or jihuo) shows it
            // again.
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
        /// 显示开关，动画播放完后的操作
        /// </summary>
        void xianshikaiguan()
        {
            // Runs at the end of each hang or swap clip and re-shows btn_first with firstbg
            // closed.
            btn_first.interactable = true;
            if (!canenter)
            {
                SetObjActive(btn_first, true);
                isopen = false;
                SetObjActive(firstbg, false);
            }
            else if (canenter)
            {
                SetObjActive(btn_first, true);

                isopen = false;
                SetObjActive(firstbg, false);
            }

        }

        /// <summary>
        /// 放石头事件
        /// </summary>
        void fangshitou()
        {
            // Bound to btn_shitou; mirrors fangshuitong with the stone and bucket roles swapped.
            xianshihand = true;
            if (currGuajian == "kong")
            {
                playAnima("_archifangshitou");
                leiji = 0;
            }
            else if (currGuajian == "kongshuitong" && ishuanyuan == false)
            {
                playAnima("_archishuitonghuanshikuai");
                leiji = 1;
            }
            else if (currGuajian == "kongshuitong" && ishuanyuan == true)
            {
                playAnima("_archishuitonghuanshikuai");
                leiji = 0;
                ishuanyuan = false;
            }
            else if (currGuajian == "shitou")
            {

                // Stone already hanging: take it down; its end event jihuo resets currGuajian to
                // "kong".
                playAnima("_archinaxiashikuai");
            }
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

        void showbg()
        {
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

        void showtag1()
        {
            // Runs at the end of "_archi1" and opens the tag panel at index 0.
            OpenUIView(UIPanelName.TagPanel);
            SwitchTagSeq(0);
        }
        #endregion

        private void Update()
        {
            // changeText is set every frame while Update is in its stone state, but t keeps the
            // 3008 message to one send per reset.
            if (changeText == true && t == 0)
            {
                t = 1;
                SendParamMsg<BtnState, int>(_MsgP, 3008, BtnState.Concept, 1);
                changeText = false;
            }


            // Acts only once both flags are true, that is after a stone and a bucket have each
            // been hung once. For example, stone then bucket leaves currGuajian "kongshuitong",
            // which shows shuibei and yishui and hides repl, drag and hand.
            if (shitou && shuitong && currGuajian == "kongshuitong")
            {
                SetObjActive(hand, false);
                SetObjActive(shuibei, true);
                SetObjActive(yishui, true);
                SetObjActive(repl, false);
                SetObjActive(drag, false);
            }
            else if (shitou && shuitong && currGuajian == "shitou")
            {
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
                else if (!xianshihand)
                {
                    SetObjActive(hand, false);
                }
            }
            else if (shitou && shuitong && currGuajian == "kong")
            {
                SetObjActive(hand, false);
                SetObjActive(shuibei, true);
                SetObjActive(yishui, true);
                SetObjActive(repl, false);
                SetObjActive(drag, false);
            }
        }

        /// <summary>
        /// Adds Time.deltaTime on each call. Once the total passes 1.5 it clears both flags, and it
        /// keeps clearing them on later calls because _time is reset only by repick or ClickApp.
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

        #region 重玩
        /// <summary>
        /// 加载时和重玩时的初始化
        /// </summary>
        public void repick()
        {
            // Resets the interactive state; called from ClickIntroduce, ClickConcept and Concept
            // progress 4 on the left button.
            SetObjActive(yincang, true);
            SetObjActive(xianshi, false);


            // Re-enables the next button with the yes sprite; ClickApp does the reverse.
            xiayibu.sprite = yes;
            next.interactable = true;

            xianshihand = true;
            t = 0;

            canenter = false;
            currGuajian = "kong";


            SetObjActive(btn_first, false);
            SetObjActive(firstbg, false);
            isopen = false;
            SetObjActive(hand, false);


            _1.color = Color.white;
            _2.color = Color.white;

            _3.color = new Color(171f / 255f, 171f / 255f, 171f / 255f);
            btn_zhuangshuitong.interactable = false;
            btn_shitou.interactable = true;
            btn_kongshuitong.interactable = true;

            SetObjActive(xuanzhong3, false);
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            SetObjActive(_tip2, false);

            shuitong = false;
            shitou = false;
            changeText = false;
            ishuanyuan = false;
            _time = 0f;
            leiji = 0;

            firstshitou = true;
            firstshuitong = true;
        }
        #endregion

        #region 播放动画方法
        /// <summary>
        /// Writes the clip speed on every call, so it replaces the speeds set in OnStart. For
        /// example, fangshitou plays "_archifangshitou" at the default 0.3, not at 0.5.
        /// </summary>
        public void playAnima(string name, float speed = 0.3f)
        {
            Animation a = anim.GetComponent<Animation>();
            a[name].speed = speed;
            a.Play(name);
        }
        /// <summary>
        /// Each call adds another listener, so wiring the same button twice would fire the handler
        /// twice.
        /// </summary>
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }
        #endregion

        #region 脚本开关
        public void OpenScript(Transform a, bool b)
        {
            // Turns the PhysicsUIFollow component on the given object on or off.
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }

        /// <summary>
        /// 开关数组物体脚本
        /// </summary>
        /// <param name="a">数组对象</param>
        /// <param name="b">开始或关闭</param>
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }

        /// <summary>
        /// 开关物体渲染
        /// </summary>
        /// <param name="a">对象数组</param>
        /// <param name="b">开始或关闭</param>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }
        #endregion

        bool ishuanyuan = false;
        protected override void OnStart()
        {
            // Initial clip speeds, used until playAnima overwrites them.
            anim.GetComponent<Animation>()["_archi4"].speed = 0.4f;

            anim.GetComponent<Animation>()["_archi1"].speed = 0.6f;
            anim.GetComponent<Animation>()["_archi2"].speed = 0.6f;
            anim.GetComponent<Animation>()["_archi3"].speed = 0.6f;

            anim.GetComponent<Animation>()["_archi5"].speed = 0.3f;


            anim.GetComponent<Animation>()["_archifangshitou"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archishuitonghuanshikuai"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archikongshuitong"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archishiutouhuanshuitong"].speed = 0.5f;

            anim.GetComponent<Animation>()["_archinaxiashuitong"].speed = 0.5f;
            anim.GetComponent<Animation>()["_archinaxiashikuai"].speed = 0.5f;


            // Button handlers are wired once here; the App-stage handlers rely on it.
            BtnFunc(btn_first, showbg);
            BtnFunc(btn_shitou, fangshitou);
            BtnFunc(btn_kongshuitong, fangshuitong);


            BtnFunc(btn_last, showotherBtn);
            BtnFunc(btn_yishuitong, fangyishuitong);
            BtnFunc(btn_zhuangshuitong, bofangzuihou);


            AddAnimEndEvent("_archi1", showtag1);

            //放石头结束
            AddAnimEndEvent("_archifangshitou", xianshikaiguan);
            // A second event on the same clip, registered with argument 2, runs showshitoushuju to
            // record that the stone is hanging. The end event restores the button.
            AddAnimEvent("_archifangshitou", 2, showshitoushuju);
            //放石头替换水筒结束
            AddAnimEndEvent("_archishuitonghuanshikuai", xianshikaiguan);
            AddAnimEvent("_archishuitonghuanshikuai", 2, showshitoushuju);

            //放空水桶结束
            AddAnimEndEvent("_archikongshuitong", xianshikaiguan);
            AddAnimEvent("_archikongshuitong", 2, showshuitongshuju);
            //放水筒替换石头结束
            AddAnimEndEvent("_archishiutouhuanshuitong", xianshikaiguan);
            AddAnimEvent("_archishiutouhuanshuitong", 2, showshuitongshuju);

            //拿出石头结束
            AddAnimEndEvent("_archinaxiashikuai", jihuo);

            //拿出水筒结束
            AddAnimEndEvent("_archinaxiashuitong", jihuo);

            //前四个按钮放完
            AddAnimStartEvent("_archi10", showlastbtn);

            //取出阿基米德定律前的动画
            AddAnimEndEvent("_archiyst1", showfirstbtn);

            // Second end handler on "_archiyst1", after showfirstbtn.
            AddAnimEndEvent("_archiyst1", end);
        }

        #region 按钮事件

        /// <summary>
        /// Concept progress 0–4 steps through the explanation clips. Unlike ClickBtnRight, progress
        /// 4 here also resets both controllers.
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
                            OpenUIView(UIPanelName.TagPanel);
                            SwitchTagSeq(1);
                            playAnima("_archi2");
                            break;
                        case 1:
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_archi3");
                            break;
                        case 2:
                            playAnima("_archi4", 0.34f);
                            break;

                        case 3:
                            // Cancels coroutine S so its delayed "_archi5" can't override this
                            // replay.
                            StopAllCoroutines();           
                            StopAnim("_archi5");
                            playAnima("_archi5", 0.28f);
                            break;
                        case 4:
                            StopAllCoroutines();
                            repick();
                            ArchiDrag.repick();
                            // Started by name, so the coroutine method must stay named "S".
                            StartCoroutine("S");
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Plays "_archi4" at speed 1, waits GetAnimLength("_archi4") seconds, then plays "_archi5"
        /// at 0.5.
        /// </summary>
        IEnumerator S()
        {
            playAnima("_archi4", 1);
            yield return new WaitForSeconds(GetAnimLength("_archi4"));
            playAnima("_archi5", 0.5f);
        }
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            OpenUIView(UIPanelName.TagPanel);
                            SwitchTagSeq(1);
                            playAnima("_archi2");
                            break;
                        case 1:
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_archi3");
                            break;
                        case 2:
                            playAnima("_archi4", 0.34f);
                            break;
                        case 3:
                            StopAllCoroutines();
                            StopAnim("_archi5");
                            playAnima("_archi5", 0.28f);
                            break;
                        case 4:
                            StopAllCoroutines();
                            // Same as the left button's progress 4 but without resetting state.
                            StartCoroutine("S");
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
            // Stops S, returns to the intro clip and resets both this controller and the drag
            // piece.
            StopAllCoroutines();
            CloseUIView(UIPanelName.TagPanel);
            playAnima("_archi1");
            SwitchTagSeq(0);
            ArchiDrag.repick();
            repick();
        }

        protected override void ClickConcept()
        {
            StopAllCoroutines();
            OpenUIView(UIPanelName.TagPanel);
            SwitchTagSeq(1);
            playAnima("_archi2");
            ArchiDrag.repick();
            repick();
        }

        /// <summary>
        /// Set to 0 or 1 by the hang and swap branches and remapped by showfirstbtn.
        /// </summary>
        int leiji = 0;
        /// <summary>
        /// Set true by Update's stone state and read by xianshikaiguan.
        /// </summary>
        bool canenter = false;
        public Transform _tip2;
        /// <summary>
        /// Enters the interactive stage. It disables next (sprite no), sends 3008 with progress 0
        /// and plays "_archi7". It also resets the same fields as repick but leaves btn_first
        /// visible.
        /// </summary>
        protected override void ClickApp()
        {
            StopAllCoroutines();
            SetObjActive(yincang, false);
            SetObjActive(xianshi, true);
            xiayibu.sprite = no;
            next.interactable = false;
            xianshihand = true;

            ArchiDrag.repick();
            changeText = false;
            SetObjActive(hand, false);
            SendParamMsg<BtnState, int>(_MsgP, 3008, BtnState.Concept, 0);

            CloseUIView(UIPanelName.TagPanel);
            playAnima("_archi7");

            SetObjActive(btn_first, true);
            SetObjActive(firstbg, false);
            isopen = false;
            _1.color = Color.white;
            _2.color = Color.white;
            _3.color = new Color(171f / 255f, 171f / 255f, 171f / 255f);
            btn_zhuangshuitong.interactable = false;
            btn_shitou.interactable = true;
            btn_kongshuitong.interactable = true;
            SetObjActive(xuanzhong3, false);
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false);
            firstshitou = true;
            firstshuitong = true;
            shuitong = false;
            shitou = false;
            leiji = 0;
            t = 0;
            canenter = false;
            currGuajian = "kong";
            _time = 0f;
            ishuanyuan = false;
            SetObjActive(_tip2, false);
        }
        #endregion

        /// <summary>
        /// Set true by each hang click and by resets; in Update's stone state it decides whether
        /// the hand is shown.
        /// </summary>
        public bool xianshihand = true;
    }
}
