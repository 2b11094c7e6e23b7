/*
 * Shows a solid figure in three modes: an introduction that only activates anim1, concept steps
 * that play "anim" plus progress + 2 on anim, and an app mode. In app mode, three toggles choose
 * one of the clips "ab", "bc" or "bb", and a slider scrubs the chosen clip. The toggles write _T
 * and reset the slider. The slider handler reads _T to pick which clip to play at speed 0 and
 * position by normalized time.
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
    public class RectangleViewController : MathCharacterBase
    {
        /// <summary>
        /// 数学动画对象
        /// </summary>
        [Foldout("对象", true)] 
        public GameObject anim1;
        public GameObject anim;
        public TToggle t1;
        public TToggle t2;
        public TToggle t3;
        public Slider s;

        /// <summary>
        /// Concept speeds are indexed by progress directly: speed[0] goes with "anim2" and speed[n]
        /// with "anim(n+2)", so with five entries progress may reach 4.
        /// </summary>
        public float[] speed = new float[5];
        private enum T : byte
        {
            ab = 0,
            bc,
            bb
        };
        /// <summary>
        /// Which clip the slider scrubs; the toggle handlers set it before they reset the slider.
        /// </summary>
        private T _T;

        #region 行为控制主函数

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:        //切换为简介窗口回调
                    ClickIntroduce();
                    break;
                case BtnState.Concept:          //切换为概念窗口回调  
                    // Going back to step 4 first hides both objects in InitCharacter and
                    // reactivates anim, then plays "anim6" at speed[4].
                    if (progress == 4)      //增加特殊步骤
                    {
                        InitCharacter();
                        SetObjActive(anim, true);
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress]);
                    DOShowCharacter();
                    break;
            }
        }
        
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:          //切换为概念窗口回调  
                    if (progress == 0)
                    {
                        ClickConcept();
                        break;
                    }
                    PlayAnim("anim" + (progress + 2), speed[progress]);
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

            // Both figure objects are hidden here, so each entry point activates only the one it
            // needs.
            SetObjActive(anim, false);
            SetObjActive(anim1, false);
            
            //UI景观回调管理
            CloseUIViews(UIPanelName.OperatePanel);  
        }
        
        
        /// <inheritdoc />
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, 0.5f, false);
        }
        
        /// <inheritdoc />
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim2", speed[0]);
            DOShowCharacter(1, 0.5f, false);
        }
        
        /// <inheritdoc />
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(anim, true);
            t1.Init(true);
            t2.Init(false);
            t3.Init(false);
            // The slider is reset before _T, so any onValueChanged this triggers uses the previous
            // clip; the explicit calls that follow then show "ab" at its start either way.
            s.value = 0;
            _T = T.ab;
            PlayAnim("ab", 0);
            SetAnimNormalizedTime("ab", 0);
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
                    // The slider is reset to 0 and the newly chosen clip is shown at its start,
                    // since onValueChanged does not fire when the slider is already at 0.
                    _T = T.ab;
                    s.value = 0;
                    PlayAnim("ab", 0);
                    SetAnimNormalizedTime("ab", 0);
                });
            }
            if (t2)
            {
                t2.onBtnClick.AddListener(() =>
                {
                    // _T is set before the slider reset, so if the slider was not at 0, the
                    // onValueChanged it fires already scrubs "bc".
                    _T = T.bc;
                    s.value = 0;
                    PlayAnim("bc", 0);
                    SetAnimNormalizedTime("bc", 0);
                });
            }
            if (t3)
            {
                t3.onBtnClick.AddListener(() =>
                {
                    _T = T.bb;
                    s.value = 0;
                    PlayAnim("bb", 0);
                    SetAnimNormalizedTime("bb", 0);
                });
            }
            if (s)
            {
                // Each change replays the chosen clip at speed 0 and sets its normalized time to
                // the slider value; for example, value 0.5 with _T bc sets "bc" to normalized time
                // 0.5.
                s.onValueChanged.AddListener(f =>
                {
                    switch (_T)
                    {
                        case T.ab:
                            PlayAnim("ab", 0);
                            SetAnimNormalizedTime("ab", f);
                            break;
                        case T.bc:
                            PlayAnim("bc", 0);
                            SetAnimNormalizedTime("bc", f);
                            break;
                        case T.bb:
                            PlayAnim("bb", 0);
                            SetAnimNormalizedTime("bb", f);
                            break;
                    }
                });
            }
        }
    }
}
