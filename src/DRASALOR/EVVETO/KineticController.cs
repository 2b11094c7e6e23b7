/*
 * Runs a kinetic energy demonstration. In it, each of six clips, "_Kinetbig1" to "_Kinetbig3" and
 * "_Kinetsmall1" to "_Kinetsmall3", reveals a matching object when it ends and returns to the idle
 * clip. tipNum counts the distinct reveals, and Update shows jielun only while all six flags are
 * set. Introduce, Concept and App each play a clip and call repick, which clears the flags, hides
 * every reveal and resets the counter. Concept steps play "_Kinet2" to "_Kinet7" at fixed speeds.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class KineticController : PhysicsEXPCharacterBase
    {
        /// <summary>
        /// 部件
        /// </summary>
        [Foldout("Evveto", true)]
        public Transform anim;

        /// <summary>
        /// repick and idel forward to its repick, so resetting this controller or reaching the idle
        /// clip also resets the drag component.
        /// </summary>
        public KineticDrag kineticDrag;
        public Button btn_show;


        public Transform h1big;
        public Transform h2big;
        public Transform h3big;
        public Transform h1small;
        public Transform h2small;
        public Transform h3small;
        public Transform jielun;

        public Transform tip;
        public Text tipNum;

        public Transform mytip;

        /// <summary>
        /// Each flag is set by its show method and cleared only by repick; Update needs all six to
        /// show jielun.
        /// </summary>
        private bool big1, big2, big3, small1, small2, small3;

        /// <summary>
        /// True until the first reveal after repick. That reveal writes "1" directly instead of
        /// parsing, so the count does not depend on the text left from before.
        /// </summary>
        private bool isfirst = true;
        private void showsmall3()
        {
            // The guard ignores repeated endings of an already revealed clip. For example, big1,
            // small2, then big1 again leaves tipNum at "1", then "2", then still "2".
            if (small3 == false)
            {
                if (isfirst == true)
                {
                    SetObjActive(h3small, true);
                    small3 = true;
                    SetObjActive(tip, true);
                    tipNum.text = "1";
                    this.isfirst = false;
                }
                else if (isfirst == false)
                {
                    SetObjActive(h3small, true);
                    small3 = true;
                    SetObjActive(tip, true);
                    // int.Parse needs integer text; every value written to tipNum here, in repick
                    // and in zero is an integer string.
                    tipNum.text = (int.Parse(tipNum.text) + 1).ToString();
                }
            }
            
        }
        private void showsmall2()
        {
            if (small2 == false)
            {
                if (isfirst == true)
                {
                    SetObjActive(h2small, true);
                    small2 = true;
                    SetObjActive(tip, true);
                    tipNum.text = "1";
                    this.isfirst = false;
                }
                else if (isfirst == false)
                {
                    SetObjActive(h2small, true);
                    small2 = true;
                    SetObjActive(tip, true);
                    tipNum.text = (int.Parse(tipNum.text) + 1).ToString();
                }
            }
            
        }
        private void showsmall1()
        {
            if (small1 == false)
            {
                if (isfirst == true)
                {
                    SetObjActive(h1small, true);
                    small1 = true;
                    SetObjActive(tip, true);
                    this.isfirst = false;
                    tipNum.text = "1";
                }
                else if (isfirst == false)
                {
                    SetObjActive(h1small, true);
                    small1 = true;
                    SetObjActive(tip, true);
                    tipNum.text = (int.Parse(tipNum.text) + 1).ToString();
                }
            }
        }
        /// <summary>
        /// Full reset: flags, counter, isfirst, every reveal, jielun, the tips and the drag
        /// component.
        /// </summary>
        public void repick()
        {
            big1 = false;
            big2 = false;
            big3 = false;
            small2 = false;
            small3 = false;
            small1 = false;
            this.isfirst = true;
            kineticDrag.repick();
            SetObjActive(mytip, false);
            SetObjActive(h1big, false);
            SetObjActive(h2big, false);
            SetObjActive(h3big, false);
            SetObjActive(h1small, false);
            SetObjActive(h2small, false);
            SetObjActive(h3small, false);
            SetObjActive(jielun, false);
            SetObjActive(tip,false);
            tipNum.text = "0";
        }
        private void Update()
        {
            // Checked every frame, so jielun disappears again as soon as repick clears any flag.
            if (big1 && big2 && big3 && small1 && small2 && small3)
            {
                SetObjActive(jielun, true);
              
            }
            else
            {
                SetObjActive(jielun, false);
            }

        }


        /// <summary>
        /// Animation 播放方法，配合Dotween可实现动态播放，播放速度speed
        /// </summary>
        public void playAnima(string name, float speed = 0.15f)
        {
            // Assigns the speed before Play; the default here is 0.15 unless the caller passes
            // another.
            Animation anim_anima = anim.GetComponent<Animation>();
            anim_anima[name].speed = speed;
            anim_anima.Play(name);
        }
        /// <summary>
        /// 简化函数,对应按钮事件加载
        /// </summary>
        public void BtnFunc(Button button, UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// 开启界面跟随
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public void OpenScript(Transform a, bool b)
        {
            // Each target needs a PhysicsUIFollow component; the array overload switches every
            // element the same way.
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }
        public void OpenScript(Transform[] a
            , bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }
        /// <summary>
        /// 开关Mesh显示模式
        /// </summary>
        public void OpenMesh(Transform[] a
            , bool b)
        {
            foreach (var item in a)
            {
                // Switches only the renderers, leaving the objects active.
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        #region 交互UI

        /// <summary>
        /// Same pattern as the small reveals: the first reveal after repick writes "1", and later
        /// ones add one to the parsed count.
        /// </summary>
        private void showbig3()
        {
            if (big3 == false)
            {
                if (isfirst == true)
                {
                    SetObjActive(h3big, true);
                    big3 = true;
                    SetObjActive(tip, true);
                    tipNum.text = "1";
                    this.isfirst = false;
                }
                else if (isfirst == false)
                {
                    SetObjActive(h3big, true);
                    big3 = true;
                    SetObjActive(tip, true);
                    tipNum.text = (int.Parse(tipNum.text) + 1).ToString();
                }
            }
            
        }
        private void showbig2()
        {
            if (big2 == false)
            {
                if (isfirst == true)
                {
                    SetObjActive(h2big, true);
                    big2 = true;
                    SetObjActive(tip, true);
                    tipNum.text = "1";
                    this.isfirst = false;
                }
                else if (isfirst == false)
                {
                    SetObjActive(h2big, true);
                    big2 = true;
                    SetObjActive(tip, true);
                    tipNum.text = (int.Parse(tipNum.text) + 1).ToString();
                }
            }
            
        }
        private void showbig1()
        {
            if (big1 == false)
            {
                if (isfirst == true)
                {
                    SetObjActive(h1big, true);
                    big1 = true;
                    SetObjActive(tip, true);
                    this.isfirst = false;
                    tipNum.text = "1";
                }
                else if (isfirst == false)
                {
                    SetObjActive(h1big, true);
                    big1 = true;
                    SetObjActive(tip, true);
                    tipNum.text = (int.Parse(tipNum.text) + 1).ToString();
                }
            }
        }

        /// <summary>
        /// Resets only the text. isfirst stays false and the flags stay set, so the next new reveal
        /// counts from 0: after two reveals and a press of btn_show, revealing a third clip shows
        /// "1".
        /// </summary>
        private void zero()
        {
            tipNum.text = "0";
        }

        /// <summary>
        /// Shared end handler of all six reveal clips: returns to the idle clip and resets the drag
        /// component.
        /// </summary>
        private void idel()
        {
            playAnima("_KinetIdel");
            kineticDrag.repick();
        }


        #endregion

        protected override void OnStart()
        {
            //加速拖拽段部分
            anim.GetComponent<Animation>()["_Kinet3"].speed = .5f;
            // playAnima overwrites each clip's speed with its own argument, so these 0.5 values
            // last only until a Concept step plays the clip.
            anim.GetComponent<Animation>()["_Kinet4"].speed = .5f;
            anim.GetComponent<Animation>()["_Kinet5"].speed = .5f;
            anim.GetComponent<Animation>()["_Kinet6"].speed = .5f;

            BtnFunc(btn_show, zero);

            // Each reveal clip has two end handlers, one returning to idle and one recording the
            // reveal.
            AddAnimEndEvent("_Kinetbig1", idel);

            AddAnimEndEvent("_Kinetbig1", showbig1);
            AddAnimEndEvent("_Kinetbig2", showbig2);
            AddAnimEndEvent("_Kinetbig3", showbig3);
            AddAnimEndEvent("_Kinetbig2", idel);
            AddAnimEndEvent("_Kinetbig3", idel);

            AddAnimEndEvent("_Kinetsmall1", idel);
            AddAnimEndEvent("_Kinetsmall2", idel);
            AddAnimEndEvent("_Kinetsmall3", idel);

            AddAnimEndEvent("_Kinetsmall1", showsmall1);
            AddAnimEndEvent("_Kinetsmall2", showsmall2);
            AddAnimEndEvent("_Kinetsmall3", showsmall3);
        }

        /// <summary>
        /// Backward navigation. The Concept cases match ClickBtnRight, so a given progress always
        /// replays the same clip at the same speed in either direction.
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
                            playAnima("_Kinet2");
                            break;
                        case 1:
                            // A speed given here replaces the 0.5 set in OnStart for this clip.
                            playAnima("_Kinet3", 0.086f);
                            break;
                        case 2:
                            playAnima("_Kinet4", 0.08f);
                            break;
                        case 3:
                            playAnima("_Kinet5", 0.07f);
                            break;
                        case 4:
                            playAnima("_Kinet6", 0.08f);
                            break;
                        case 5:
                            playAnima("_Kinet7", 0.24f);
                            break;

                    }
                    break;

            }
        }

        /// <summary>
        /// Forward navigation. Concept steps map to the same clips and speeds as ClickBtnLeft, and
        /// the App button runs ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("_Kinet2");
                            break;
                        case 1:
                            playAnima("_Kinet3", 0.086f);
                            break;
                        case 2:
                            playAnima("_Kinet4", 0.08f);
                            break;
                        case 3:
                            playAnima("_Kinet5", 0.07f);
                            break;
                        case 4:
                            playAnima("_Kinet6", 0.08f);
                            break;
                        case 5:
                            playAnima("_Kinet7", 0.24f);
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
            // Each entry point plays its own clip and then calls repick, so revealed objects and
            // the counter never carry over between stages.
            playAnima("_Kinet1");
            repick();

        }

        protected override void ClickConcept()
        {
            playAnima("_Kinet2");
            repick();
        }

        protected override void ClickApp()
        {
            playAnima("_KinetIdel");
            repick();
        }
    }
}
