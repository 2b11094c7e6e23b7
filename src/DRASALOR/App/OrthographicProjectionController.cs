/*
 * Runs a lesson character through an introduction clip, stepped concept clips named "anim" plus
 * progress + 2, and an app mode driven by a single stepper toggle t. Each step moves an index
 * around 0, 1 and 2, plays a clip for the new index and closes the tip panel. It then restarts a
 * coroutine that opens tip page _Index two seconds later. InitCharacter and every step call
 * StopAllCoroutines, so only the wait started by the last step survives, and leaving app mode
 * cancels it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    /// <summary>
    /// 知识——点、直线、平面的投影
    /// </summary>
    public class OrthographicProjectionController : MathCharacterBase
    {
        /// <summary>
        /// 数学动画对象
        /// </summary>
        [Foldout("对象", true)] 
        public GameObject anim;
        public MIToggle t;

        /// <summary>
        /// 动画速度
        /// </summary>
        public float[] speed = new float[7];

        /// <summary>
        /// Current app-mode step, kept in 0..2 by the stepper handlers and read by S when it opens
        /// the tip.
        /// </summary>
        private int _Index;

        #region 行为控制主函数

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:        //切换为简介窗口回调
                    ClickIntroduce();
                    break;
                case BtnState.Concept:          //切换为概念窗口回调  
                    SwitchTagBack();
                    // With the default seven speeds, concept progress may reach 5; going back to 5
                    // re-initialises the character and reactivates anim, then plays "anim7" at
                    // speed[6].
                    if (progress == 5)      //增加特殊步骤
                    {
                        InitCharacter();
                        SetObjActive(anim, true);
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
                    SwitchTagSeq();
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
            // Cancels a tip coroutine still waiting from app mode, so its panel does not open
            // after the mode is left.
            StopAllCoroutines();
            //杀死对象身上的DOTween缓动效果
            m_Character.DOKill();

            //关闭标签滑出窗口的效果
            SwitchTagSeq();
            
            //UI景观回调管理
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);  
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
            // App mode starts at step 0 with the "idle" clip; the first forward step moves to 1.
            t.Init(false);
            _Index = 0;
            PlayAnim("idle");
            Tweener tweener = DOShowCharacter(1, 0.5f, false);
            if (tweener == null)
            {
                return;
            }
            tweener.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }
        
        /// <inheritdoc />
        protected override void OpenAnim()
        {
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }
        
        /// <inheritdoc />
        protected override void OpenAnimEnd()
        {
            //打开标签窗口
            OpenUIView(UIPanelName.TagPanel);
        }
        
        /// <inheritdoc />
        protected override void OnStart()
        {
            if (anim)
            {
                m_Animation = anim.GetComponent<Animation>();
            }

            if (t)
            {
                // Forward step: wraps 2 back to 0, so from 2 it plays "a0" and two seconds later
                // opens tip page 0.
                t.onAddHandler.AddListener(() =>
                {
                    StopAllCoroutines();
                    StartCoroutine(nameof(S));
                    CloseUIView(UIPanelName.TipPanel);
                    _Index++;
                    if (_Index > 2)
                    {
                        _Index = 0;
                    }
                    PlayAnim("a" + _Index);
                });
                // Backward step: wraps below 0 to 2 and plays "a0" followed by the index; for
                // example, from 0 it plays "a02" and later opens tip page 2.
                t.onSubHandler.AddListener(() =>
                {
                    StopAllCoroutines();
                    StartCoroutine(nameof(S));
                    CloseUIView(UIPanelName.TipPanel);
                    _Index--;
                    if (_Index < 0)
                    {
                        _Index = 2;
                    }
                    PlayAnim("a0" + _Index);
                });
            }
        }

        /// <summary>
        /// Waits two seconds, then opens the tip page for _Index as it stands at that moment; it is
        /// started by name, and each new step restarts the wait from zero.
        /// </summary>
        private IEnumerator S()
        {
            yield return new WaitForSeconds(2);
            OpenUIView(UIPanelName.TipPanel, _Index);
        }
        
        #endregion
    }
}
