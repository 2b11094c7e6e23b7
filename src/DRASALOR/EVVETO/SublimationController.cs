/*
 * Drives a sublimation demo. The step and mode buttons play clips on one Animation component at
 * fixed speeds and open or close the tag panel. A hot/cold water menu plays further clips chosen
 * by which water was picked before, using enterreshui and enterlengshui to remember earlier
 * choices. Clip-end callbacks registered in OnStart bring the menu button back when a water clip
 * finishes. record resets the menu, flags, markers and label colours; every mode switch and the
 * last concept step call it.
 */
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.App;
using DRASALOR.Core;
using DG.Tweening;
using Vuforia;

namespace DRASALOR.EVVETO
{
    public class SublimationController : PhysicsEXPCharacterBase
    {
        /// <summary>
        /// Must carry an Animation component holding every clip name used here; an absent name
        /// gives no state, and setting its speed throws.
        /// </summary>
        [Foldout("Evveto", true)]public Transform anim; //播放动画的物体
        public Transform tip;
        public Button btn_choose; //选择菜单按钮
        public Transform bg; //选择文本
        public Button reshui; //热水按钮
        public Button lengshui; //冷水按钮
        public Transform xz1, xz2; //选择xz1表示选择了热水，2表示选择了冷水
        public Text text1, text2; //轮换显示热水冷水文本
        /// <summary>
        /// Tracks whether bg is shown so openbg can toggle it; record and both water handlers reset
        /// it to false.
        /// </summary>
        private bool isopen; //是否显示冷水热水选择区域
        public Transform binghua; //冰花

        private bool enterreshui; //是否进入了热水
        private bool enterlengshui; //是否进入了冷水


        //设置冰花显示
        private void setobj()
        {
            // Called 1.5 s into _sublimation4 by the event registered in OnStart.
            SetObjActive(binghua, true);
        }

        //倒放
        private void daofang()
        {
            anim.GetComponent<Animation>()["_sublimation1"].time = anim.GetComponent<Animation>()["_sublimation1"].length;
            anim.GetComponent<Animation>()["_sublimation1"].speed = -1;
            playAnima("_sublimation1", 0.2f);
        }


        //播放动画
        public void playAnima(string name, float speed = 0.2f) //播放动画的函数
        {
            Animation ani = anim.GetComponent<Animation>();
            // The speed is set on the state before Play, and it stays on that state for later
            // plays until it is changed again.
            ani[name].speed = speed;
            ani.Play(name);
        }

        //把按钮的点击事件添加进函数、
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        //打开除了MeshRenderer的脚本
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }

        //批量打开除了MeshRenderer的脚本
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform t in a)
            {
                t.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }

        //批量打开MeshRenderer
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform t in a)
            {
                t.GetComponent<MeshRenderer>().enabled = b;
            }
        }


        //显示选择按钮
        private void showbtn()
        {
            SetObjActive(btn_choose, true);
        }

        //显示选择按钮加提示语
        private void showtip()
        {
            // Runs after _sublimation7, the cold clip played when hot water was not picked before,
            // so the hint appears together with the button.
            SetObjActive(tip, true);
            SetObjActive(btn_choose, true);
        }

        //点击冷水
        private void playleng()
        {
            // Hides the menu button while the clip plays; the clip-end callbacks show it again.
            SetObjActive(btn_choose, false);
            if (enterreshui)
            {
                playAnima("_sublimation6", 0.2f);
            }
            else if (!enterreshui)
            {
                playAnima("_sublimation7", 0.2f);
            }

            enterlengshui = true;
            isopen = false;
            SetObjActive(bg, false);
            // Only the other water can be picked next, so the same water cannot be chosen twice in
            // a row.
            lengshui.interactable = false;
            reshui.interactable = true;
            //两只选中，灭掉另一只
            SetObjActive(xz1, false);
            SetObjActive(xz2, true);
            //两只显示颜色
            text1.color = Color.white;
            // The labels swap: a cold choice leaves text1 white and greys text2 to 0.67, and a hot
            // choice does the reverse.
            text2.color = new Color(0.67f, 0.67f, 0.67f);
        }

        //点击热水
        private void playreshui()
        {
            SetObjActive(btn_choose, false);
            // Hot after cold plays _sublimation8 if hot was also picked earlier, and
            // _sublimation10 if not; with no cold pick, _sublimation0 plays. Both cold branches
            // clear enterlengshui, so the next cold choice depends only on enterreshui.
            if (enterlengshui && enterreshui)
            {
                playAnima("_sublimation8", 0.2f);
                enterlengshui = false;
            }
            else if (enterlengshui && !enterreshui)
            {
                playAnima("_sublimation10", 0.2f);
                enterlengshui = false;
            }
            else if (!enterlengshui && !enterlengshui)
            {
                playAnima("_sublimation0", 0.2f);
            }

            isopen = false;
            SetObjActive(bg, false);
            enterreshui = true;
            lengshui.interactable = true;
            reshui.interactable = false;
            //两只选中，灭掉另一只
            SetObjActive(xz2, false);
            SetObjActive(xz1, true);
            //两只显示颜色
            text2.color = Color.white;
            text1.color = new Color(0.67f, 0.67f, 0.67f);
        }

        //打开冷水热水选择盒子
        private void openbg()
        {
            if (isopen == false)
            {
                SetObjActive(bg, true);
                isopen = true;
            }
            else if (isopen == true)
            {
                SetObjActive(bg, false);
                isopen = false;
            }
        }

        protected override void OnStart()
        {
            // Wires the menu and water buttons, then makes every water clip restore the menu
            // button when it ends; only _sublimation7 also shows the tip.
            BtnFunc(btn_choose, openbg);
            BtnFunc(lengshui, playleng);
            BtnFunc(reshui, playreshui);
            AddAnimEndEvent("_sublimation7", showtip);
            AddAnimEndEvent("_sublimation6", showbtn);
            AddAnimEndEvent("_sublimation8", showbtn);
            AddAnimEndEvent("_sublimation10", showbtn);
            AddAnimEndEvent("_sublimation0", showbtn);

            AddAnimEvent("_sublimation4", 1.5f, setobj);
            // Presets the introduce clip speed to the same value ClickIntroduce passes.
            SetAnimSpeed("_sublimation1",0.38f);
        }

        /// <summary>
        /// progress selects the concept step: steps 0 and 2 open the tag panel, and steps 1 and 3
        /// close it. Step 3 plays the clip whose 1.5 s event shows binghua, after record has hidden
        /// it.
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
                            playAnima("_sublimation2", 0.42f);
                            break;
                        case 1:
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_sublimation3", 0.28f);
                            break;
                        case 2:
                            OpenUIView(UIPanelName.TagPanel);
                            playAnima("_sublimation9", 0.4f);
                            break;
                        case 3:
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_sublimation4", 0.44f);
                            SetObjActive(btn_choose, false); //冷水热水按钮消失

                            record();
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Same concept steps as ClickBtnLeft, except that step 3 leaves btn_choose as it is; the
        /// App state goes to ClickApp instead of Introduce.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            //打开文本
                            OpenUIView(UIPanelName.TagPanel);
                            playAnima("_sublimation2", 0.42f);
                            break;
                        case 1:
                            //关闭文本
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_sublimation3", 0.28f);
                            break;
                        case 2:
                            OpenUIView(UIPanelName.TagPanel);
                            playAnima("_sublimation9", 0.4f);
                            break;
                        case 3:
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_sublimation4", 0.44f);
                            record();
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Returns the water menu to its first state: both buttons usable, no marker, both labels
        /// white, and both flags false, so the next hot choice plays _sublimation0.
        /// </summary>
        public void record()
        {
            SetObjActive(bg, false);
            isopen = false;
            enterreshui = false;
            reshui.interactable = true;
            lengshui.interactable = true;
            enterlengshui = false;
            SetObjActive(binghua, false);
            SetObjActive(tip, false);
            SetObjActive(xz2, false);
            SetObjActive(xz1, false);
            text2.color = Color.white;
            text1.color = Color.white;
        }

        /// <summary>
        /// btn_choose is hidden here explicitly because record leaves it alone.
        /// </summary>
        protected override void ClickIntroduce()
        {
            CloseUIView(UIPanelName.TagPanel);
            playAnima("_sublimation1", 0.38f);
            SetObjActive(btn_choose, false);
            record();
        }

        protected override void ClickConcept()
        {
            OpenUIView(UIPanelName.TagPanel);
            playAnima("_sublimation2", 0.42f);
            SetObjActive(btn_choose, false);
            record();
        }

        /// <summary>
        /// Only the application mode shows the menu button; record runs last and does not hide
        /// btn_choose, so the button stays visible.
        /// </summary>
        protected override void ClickApp()
        {
            OpenUIView(UIPanelName.TagPanel);
            SetObjActive(binghua, false);
            SetObjActive(btn_choose, true);
            playAnima("_sublimation5", 0.2f);
            record();
        }
    }
}
