/*
 * Runs a lesson with an introduction panel, four concept panels and a protractor exercise.
 * Entering the exercise shows one random entry of jiao, kept in _O, and sets the app clip to its
 * start. Dragging the CircleSlider s scrubs that clip through S, and Check reads t1's z rotation
 * to write the reading r to t and 360 − r to t2. On pointer release, Up accepts the placement only
 * if r is one of the two readings allowed for _O's name. It then shows the measured angle and
 * starts I, which restarts the exercise with a new random angle after 8 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    // <UseProtractorController>
    // 使用量角器
    /// </summary>
    public class UseProtractorController : MathCharacterBase
    {
        [Foldout("对象", true)]
        /// <summary>
        /// 介绍
        /// </summary>
        public GameObject anim1;
        /// <summary>
        /// 概念
        /// </summary>
        public GameObject anim2, anim3, anim4, anim5;
        /// <summary>
        /// 图形
        /// </summary>
        public GameObject app;
        /// <summary>
        /// 量角器显示角度
        /// </summary>
        [Foldout("App", true)]
        public CircleSlider s;
        /// <summary>
        /// t and t2 show the reading and its complement written by Check, and ClickApp resets them
        /// to 0° and 360°.
        /// </summary>
        public TextMesh t, t2;
        /// <summary>
        /// Check reads this transform's local z rotation as the protractor reading.
        /// </summary>
        public Transform t1;
        /// <summary>
        /// 校验时所用的角度
        /// </summary>
        public GameObject[] jiao;
        /// <summary>
        /// 当前使用的角度
        /// </summary>
        private GameObject _O;

        /// <summary>
        /// 点击左侧按钮
        /// </summary>
        /// <param name="btnState"></param>
        /// <param name="progress"></param>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    SwitchTagBack();
                    // Going back, concept step n goes from anim(n+3) to anim(n+2); progress 3
                    // resets and shows anim5 directly, passing true to DOShowCharacter.
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim3, anim2);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4);
                            break;
                        case 3:
                            InitCharacter();
                            SetObjActive(anim5, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 点击右侧按钮
        /// </summary>
        /// <param name="btnState"></param>
        /// <param name="progress"></param>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SwitchTagSeq();
                    // Going forward, progress n goes from anim(n+1) to anim(n+2).
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2);
                            break;
                        case 1:
                            CommonProgress(anim2, anim3);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// 初始化角色
        /// </summary>
        public override void InitCharacter()
        {
            // Stopping coroutines cancels a pending I, so a finished measurement cannot restart
            // the exercise after the user has switched modes.
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            SwitchTagSeq();
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        /// <summary>
        /// 点击介绍按钮
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// 点击概念按钮
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// 点击图形按钮
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            if (s)
            {
                s.Init();
            }
            if (t)
            {
                t.text = "0°";
            }
            if (t2)
            {
                t2.text = "360°";
            }
            SetObjActive(app, true);
            // Every jiao entry is switched off before one is picked; _O holds what Show returns
            // for the picked entry, and Up compares its name.
            SetObjsActive(jiao, false);
            _O = jiao.GetRandom().Show();
            // This is the same call pair that S uses, here with slider value 0, so the clip starts
            // where the reset slider does.
            PlayAnim("app", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime("app", 0);
            // Both panels open only when the show tween completes; a null tween skips the
            // callback.
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.TipPanel, "请调整量角器的摆放角度");
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// 开启动画结束
        /// </summary>
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// 初始化类的公共成员
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            if (s)
            {
                // Every value change scrubs the clip and updates the labels, and only releasing
                // the pointer checks the placement.
                s.onValueChanged.AddListener(S);
                s.onPointerUp.AddListener(Up);
            }
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            SetObjsActive(jiao, false);
        }

        /// <summary>
        /// 滑块发生改变时
        /// </summary>
        /// <param name="f"></param>
        private void S(float f)
        {
            // The slider value f becomes the clip's normalized time, so the animation follows the
            // drag; Check is called for its label update, and its return value is dropped.
            PlayAnim("app", 0, PlayMode.StopSameLayer);
            SetAnimNormalizedTime("app", f);
            Check();
        }

        /// <summary>
        /// 偏移值距离
        /// </summary>
        /// <returns></returns>
        private int Check()
        {
            // The reading comes from t1's rotation, not from f. The z angle is clamped to 0 to 360
            // and rounded, so 239.6 gives 240, shown as "240°" on t and "120°" on t2.
            int r = Mathf.RoundToInt(Mathf.Clamp(t1.localEulerAngles.z, 0, 360));
            if (t)
            {
                t.text = r + "°";
            }
            if (t2)
            {
                t2.text = (360 - r) + "°";
            }
            return r;
        }

        /// <summary>
        /// 滑块松开时
        /// </summary>
        private void Up()
        {
            // Nothing is checked until ClickApp has set _O. Each name accepts exactly two integer
            // readings. The reported angle n is the name itself for 30 to 180, and 360 minus the
            // name for 240 to 330. For example, name "315" with r 135 reports 45°, while r 134 or
            // 136 fails.
            if (_O)
            {
                bool aligned = false;
                int r = Check();
                string n = "";
                if (_O.name == "30")
                {
                    if (r == 90 || r == 240)
                    {
                        aligned = true;
                        n = "30";
                    }
                }
                else if (_O.name == "45")
                {
                    if (r == 90 || r == 225)
                    {
                        aligned = true;
                        n = "45";
                    }
                }
                else if (_O.name == "60")
                {
                    if (r == 90 || r == 210)
                    {
                        aligned = true;
                        n = "60";
                    }
                }
                else if (_O.name == "120")
                {
                    if (r == 90 || r == 150)
                    {
                        aligned = true;
                        n = "120";
                    }
                }
                else if (_O.name == "180")
                {
                    if (r == 90 || r == 270)
                    {
                        aligned = true;
                        n = "180";
                    }
                }
                else if (_O.name == "240")
                {
                    if (r == 270 || r == 210)
                    {
                        aligned = true;
                        n = "120";
                    }
                }
                else if (_O.name == "300")
                {
                    if (r == 270 || r == 150)
                    {
                        aligned = true;
                        n = "60";
                    }
                }
                else if (_O.name == "315")
                {
                    if (r == 270 || r == 135)
                    {
                        aligned = true;
                        n = "45";
                    }
                }
                else if (_O.name == "330")
                {
                    if (r == 270 || r == 120)
                    {
                        aligned = true;
                        n = "30";
                    }
                }
                // A match closes the operate panel and starts I; any other reading leaves the
                // panel open and repeats the prompt so the user can drag again.
                if (aligned)
                {
                    OpenUIView(UIPanelName.TipPanel, "测量出∠AOB是" + n + "°");
                    CloseUIView(UIPanelName.OperatePanel);
                    StartCoroutine(I());
                    return;
                }
                OpenUIView(UIPanelName.TipPanel, "请调整量角器的摆放角度");
            }
        }

        /// <summary>
        /// 计时器
        /// </summary>
        /// <returns></returns>
        private IEnumerator I()
        {
            // After 8 seconds, ClickApp resets the slider and labels and picks a new random angle
            // from jiao.
            yield return new WaitForSeconds(8);
            ClickApp();
        }
    }
}
