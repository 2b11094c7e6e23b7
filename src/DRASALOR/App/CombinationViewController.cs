/*
 * Drives a scene with three modes: an introduction that shows anim1, a concept sequence that steps
 * through clips on anim's Animation, and an interactive app mode. The navigation overrides route
 * each press by BtnState and progress. Every mode entry first calls InitCharacter, which kills
 * tweens, hides both objects and closes the operate panel. In app mode three toggles choose which
 * of the clips ob, oo or op the slider scrubs; the choice is kept in _T, which the slider listener
 * registered in OnStart reads on every change.
 */
using UnityEngine;
using DRASALOR.Core;
using UnityEngine.UI;
using DG.Tweening;

namespace DRASALOR.App
{
    public class CombinationViewController : MathCharacterBase
    {
        #region 字段
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim;
        public TToggle t1;
        public TToggle t2;
        public TToggle t3;
        public Slider s;

        /// <summary>
        /// Playback speed per concept step, indexed by progress; progress must stay below the array
        /// length of 6 or the lookup throws.
        /// </summary>
        public float[] speed = new float[6];
        /// <summary>
        /// Holds which clip the slider scrubs. Only ClickApp and the toggle listeners set it; only
        /// the slider listener reads it.
        /// </summary>
        private T _T;

        private enum T : byte
        {
            ob,
            oo,
            op
        }
        #endregion

        #region 方法

        #region 导航模式

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Going back from progress 5 resets the scene, which hides anim, and then
                    // turns anim back on before the clip plays. For progress p the clip is
                    // anim(p+2) at speed[p], so p=5 gives anim7 at speed[5].
                    if (progress == 5)
                    {
                        InitCharacter();
                        SetObjActive(anim, true);
                    }

                    PlayAnim("anim" + (progress + 2), speed[progress]);
                    DOShowCharacter(1f, 0.5f, true);
                    break;
            }

        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {

                case BtnState.Concept:
                    // Progress 0 enters the sequence through ClickConcept, which plays anim2 at
                    // speed[0]; later steps play anim(p+2), e.g. p=3 plays anim5 at speed[3].
                    if (progress == 0)
                    {
                        ClickConcept();
                    }
                    else
                    {
                        PlayAnim("anim" + (progress + 2), speed[progress]);
                        DOShowCharacter(1f, 0.5f, true);
                    }

                    break;
                case BtnState.App:
                    ClickApp();

                    break;
            }

        }

        #endregion

        #region 清除场景

        public override void InitCharacter()
        {
            DOKill(m_Character);
            SetObjActive(anim, false);
            SetObjActive(anim1, false);
            CloseUIViews(UIPanelName.OperatePanel);
        }

        #endregion

        #region 按钮事件

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim2", speed[0]);

            DOShowCharacter(1f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(anim, true);
            t1.Init();
            t2.Init(false);
            t3.Init(false);
            s.value = 0;
            // The mode, toggles and slider are reset to ob at 0, and the ob clip is placed at time
            // 0 by direct calls rather than through the slider listener.
            _T = T.ob;
            PlayAnim("ob", 0);
            SetAnimNormalizedTime("ob", 0);
            // The operate panel opens only after the show tween completes; if DOShowCharacter
            // returns null, the ?. skips OnComplete and the panel is not opened here.
            DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        #endregion

        #region 内部方法

        protected override void OnStart()
        {
            // m_Animation is taken from anim's Animation component and stays unset if anim is not
            // assigned.
            if (anim)
                m_Animation = anim.GetComponent<Animation>();
            if (t1)
            {
                t1.onBtnClick.AddListener(() =>
                {
                    _T = T.ob;
                    // Each toggle switches the view and sets the slider back to 0; the listener is
                    // then notified and shows the new view's first frame.
                    s.SetValueWithoutNotify(0);
                    s.onValueChanged.Invoke(0);
                });
            }
            if(t2)
            {
                t2.onBtnClick.AddListener(() =>
                {
                    _T = T.oo;
                    s.SetValueWithoutNotify(0);
                    s.onValueChanged.Invoke(0);
                });
            }
            if (t3)
            {
                t3.onBtnClick.AddListener(() =>
                {
                    _T = T.op;
                    s.SetValueWithoutNotify(0);
                    s.onValueChanged.Invoke(0);
                });
            }
            if (s)
            {
                s.onValueChanged.AddListener((float f)=>
                { 
                    // Each change starts the selected clip with speed 0 and sets its normalized
                    // time to f, e.g. _T = T.oo and f = 0.5 put oo at its midpoint.
                    switch (_T)
                    {
                        case T.ob:
                            PlayAnim("ob", 0);
                            SetAnimNormalizedTime("ob", f);
                            break;
                        case T.oo:
                            PlayAnim("oo", 0);
                            SetAnimNormalizedTime("oo", f);
                            break;
                        case T.op:
                            PlayAnim("op", 0);
                            SetAnimNormalizedTime("op", f);
                            break;
                    }
                });
            }

        }

        #endregion
        #endregion
    }
}
