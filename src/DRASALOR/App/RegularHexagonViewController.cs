/*
 * Shows a solid figure in three modes: an introduction clip, concept steps "anim" plus progress +
 * 2 at speed[progress + 1], and an app mode. In app mode, two toggles choose the "up" or "down"
 * clip, and a slider scrubs it. The toggles write _IsUp and reset the slider, and the slider
 * handler reads _IsUp to pick the clip it positions. ClickApp resets the toggles, slider and flag
 * together, and opens the operate panel once the show tween ends.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// 立体图
    /// </summary>
    public class RegularHexagonViewController : MathCharacterBase
    {
        /// <summary>
        /// 数学动画对象
        /// </summary>
        [Foldout("对象", true)] 
        public GameObject anim;
        public TToggle t1;
        public TToggle t2;
        public Slider s;

        /// <summary>
        /// Index 0 goes with "anim1" and index n with "anim(n+1)", so with six entries the concept
        /// progress may reach 4.
        /// </summary>
        public float[] speed = new float[6];
        /// <summary>
        /// True selects "up" and false "down" for the slider; t1 and t2 set it, and ClickApp resets
        /// it to true.
        /// </summary>
        private bool _IsUp = true;
        
        #region 行为控制主函数

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:        //切换为简介窗口回调
                    ClickIntroduce();
                    break;
                case BtnState.Concept:          //切换为概念窗口回调  
                    // Going back to step 4 re-initialises the character without activating any
                    // object, then plays "anim6" at speed[5].
                    if (progress == 4)      //增加特殊步骤
                    {
                        InitCharacter();
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter();
                    break;
            }
        }
        
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:          //切换为概念窗口回调  
                    // Progress 0 goes through ClickConcept, which re-initialises the character and
                    // gives "anim2" at speed[1].
                    if (progress == 0)
                    {
                        ClickConcept();
                        break;
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    DOShowCharacter();
                    break;
                case BtnState.App:          //切换为生活窗口回调  
                    ClickApp();
                    break;
            }
        }
        
        /// <inheritdoc />
        public override void InitCharacter()
        {
            //杀死对象身上的DOTween缓动效果
            m_Character.DOKill();

            //UI景观回调管理
            CloseUIViews(UIPanelName.OperatePanel);  
        }
        
        /// <inheritdoc />
        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("anim1", speed[0]);
            DOShowCharacter(1, 0.5f, false);
        }
        
        /// <inheritdoc />
        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("anim2", speed[1]);
            DOShowCharacter(1, 0.5f, false);
        }
        
        /// <inheritdoc />
        protected override void ClickApp()
        {
            InitCharacter();
            t1.Init(true);
            t2.Init(false);
            // Slider and _IsUp are reset with the toggles so dragging first scrubs "up" from its
            // start.
            s.value = 0;
            _IsUp = true;
            // The clip is started at speed 0 and placed at normalized time 0, the same position
            // the slider value of 0 stands for.
            PlayAnim("up", 0);
            SetAnimNormalizedTime("up", 0);
            Tweener t = DOShowCharacter(1, 0.5f, false);
            if (t == null)
            {
                return;
            }
            t.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }
        
        /// <inheritdoc />
        protected override void OpenAnim()
        {
            // The introduction clip is started before the base opening runs.
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }
        
        #endregion
        
        protected override void OnStart()
        {
            if (anim)
            {
                m_Animation = anim.GetComponent<Animation>();
            }
            if (t1)
            {
                t1.onBtnClick.AddListener(() =>
                {
                    // The slider is reset to 0 and the chosen clip shown at its start, since
                    // onValueChanged does not fire when the slider is already at 0.
                    _IsUp = true;
                    s.value = 0;
                    PlayAnim("up", 0);
                    SetAnimNormalizedTime("up", 0);
                });
            }
            if (t2)
            {
                t2.onBtnClick.AddListener(() =>
                {
                    // _IsUp is cleared before the slider reset, so a change event fired by that
                    // reset already scrubs "down".
                    _IsUp = false;
                    s.value = 0;
                    PlayAnim("down", 0);
                    SetAnimNormalizedTime("down", 0);
                });
            }
            if (s)
            {
                // f is used as normalized time, 0 at the clip start and 1 at its end; _IsUp chooses
                // between "up" and "down".
                s.onValueChanged.AddListener(f =>
                {
                    // For example, with _IsUp false and f at 0.25, "down" is set to normalized
                    // time 0.25, a quarter of the way through the clip.
                    if (_IsUp)
                    {
                        PlayAnim("up", 0);
                        SetAnimNormalizedTime("up", f);
                    }
                    else
                    {
                        PlayAnim("down", 0);
                        SetAnimNormalizedTime("down", f);
                    }
                });
            }
        }
    }
}
