/*
 * Steps a three-force demo through introduce, concept and application modes by playing clips on
 * anim and toggling the tag panel. It resets the two drag helpers between modes. The application
 * mode shows a menu button that toggles bg, and left/right buttons turn obj in 30 degree steps
 * about Y. ThreeElementDrag watches that rotation to unlock dragging. record hides the menu, tips
 * and position markers; ClickApp does the same by hand but leaves the menu button visible.
 */
using UnityEngine;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class ThreeElementController : PhysicsEXPCharacterBase
    {
        /// <summary>
        /// Both drag helpers are reset with repick on every mode switch and on the last concept
        /// step in ClickBtnLeft.
        /// </summary>
        [Foldout("Evveto", true)] public ThreeElementDrag drag;
        public ThreeElementForceDrag forceDrag;
        public Transform obj, anim;
        public Transform liTip; //力放到position上后的提示语
        public Transform fangxiangTip; //方向配对后的提示语
        public Transform endTip; //结束文本
        public Button btn_chose; //选择按钮
        public Transform bg; //图片区域
        public Button left; //左旋转
        public Button right; //右旋转
        private bool isopen;
        public Transform liPos;
        public Transform fangxiangPos;

        //右旋转
        private void rotaRight()
        {
            // Turns in local space; each press adds 30 degrees, so twelve presses make a full
            // turn.
            obj.Rotate(new Vector3(0, 30, 0));
        }

        //左旋转
        private void rotaleft()
        {
            obj.Rotate(new Vector3(0, -30, 0));
        }

        /// <summary>
        /// Hides the menu and every tip and marker and closes the toggle; it does not touch the
        /// drag helpers, which callers reset separately.
        /// </summary>
        public void record()
        {
            SetObjActive(btn_chose, false);
            SetObjActive(bg, false);
            isopen = false;
            SetObjActive(fangxiangTip, false);
            SetObjActive(liTip, false);
            SetObjActive(endTip, false);
            SetObjActive(liPos, false);
            SetObjActive(fangxiangPos, false);
        }

        //播放动画
        public void playAnima(string name, float speed = 0.2f) //播放动画的函数
        {
            Animation ani = anim.GetComponent<Animation>();
            // The speed is applied to the clip state before Play; a clip name missing from anim
            // gives no state and this assignment throws.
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


        /// <summary>
        /// Flips bg and isopen together so the next press does the opposite.
        /// </summary>
        private void showbg()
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
            BtnFunc(btn_chose, showbg);
            BtnFunc(left, rotaleft);
            BtnFunc(right, rotaRight);
        }

        /// <summary>
        /// progress is the concept step, 0 to 4. Step 2 closes the tag panel and step 3 opens it.
        /// Step 4 closes it and resets record and both drags before the final clip.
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
                            playAnima("_threeforce2", 0.8f);
                            break;
                        case 1:
                            //播放力的动画
                            playAnima("_threeforce3", 0.43f);
                            break;
                        case 2:
                            //关闭文本
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_threeforce4", 0.18f);
                            break;
                        case 3:
                            //打开文本
                            OpenUIView(UIPanelName.TagPanel);
                            playAnima("_threeforce5", 0.29f);
                            break;
                        case 4:
                            //播放动画
                            CloseUIView(UIPanelName.TagPanel);
                            record();
                            drag.repick();
                            forceDrag.repick();
                            playAnima("_threeforce9", 0.36f);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Same clips as ClickBtnLeft, but step 2 leaves the panel alone and step 4 only closes it
        /// without resetting drags or tips; the App state goes to ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("_threeforce2", 0.8f);
                            break;
                        case 1:
                            //播放力的动画
                            playAnima("_threeforce3", 0.43f);
                            break;
                        case 2:
                            playAnima("_threeforce4", 0.18f);
                            break;
                        case 3:
                            //打开文本
                            OpenUIView(UIPanelName.TagPanel);
                            playAnima("_threeforce5", 0.29f);
                            break;
                        case 4:
                            //播放动画
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_threeforce9", 0.36f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Resets drags and tips so that a mode left in the middle of a drag starts over.
        /// </summary>
        protected override void ClickIntroduce()
        {
            CloseUIView(UIPanelName.TagPanel);
            playAnima("_threeforce1", 0.57f);
            drag.repick();
            forceDrag.repick();
            record();
        }

        protected override void ClickConcept()
        {
            CloseUIView(UIPanelName.TagPanel);
            playAnima("_threeforce2", 0.8f);
            drag.repick();
            forceDrag.repick();
            record();
        }

        /// <summary>
        /// Matches record except that btn_chose is shown, so the user can open bg and turn obj.
        /// </summary>
        protected override void ClickApp()
        {
            CloseUIView(UIPanelName.TagPanel);
            SetObjActive(btn_chose, true);
            playAnima("_threeforce6", 0.2f);
            drag.repick();
            forceDrag.repick();
            SetObjActive(bg, false);
            isopen = false;
            SetObjActive(fangxiangTip, false);
            SetObjActive(liTip, false);
            SetObjActive(endTip, false);
            SetObjActive(liPos, false);
            SetObjActive(fangxiangPos, false);
        }
    }
}
