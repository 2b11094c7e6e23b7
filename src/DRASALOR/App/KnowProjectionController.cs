/*
 * Runs a lesson character through three modes: an introduction clip, a stepped sequence of concept
 * clips, and an interactive app mode. The left and right buttons turn a concept progress value p
 * into the clip "anim" plus p + 2, played at speed[p + 1]. In app mode, five toggles write two
 * fields, _IsP and _S, and Check turns that pair into one of six clips plus a tip page. Entering
 * app mode resets those fields and the toggles. Once the show tween ends, it opens the operate
 * panel and pulses the two toggle labels in turn. Kill stops that pulse and restores the labels
 * whenever a toggle is clicked.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// 知识——点、直线、平面的投影
    /// </summary>
    public class KnowProjectionController : MathCharacterBase
    {
        /// <summary>
        /// 数学动画对象
        /// </summary>
        [Foldout("对象", true)] 
        public GameObject anim;
        public MIIIToggle toggle1;
        public MIIIToggle toggle2;
        public MIIIToggle s;
        public MIIIToggle b;
        public MIIIToggle m;

        /// <summary>
        /// Selects the clip prefix in Check: S gives "s", B gives "b" and M gives "m".
        /// </summary>
        private enum S : byte
        {
            S = 0,
            B = 1,
            M = 2
        };

        /// <summary>
        /// Clip speeds by step: index 0 goes with "anim1" and index n with "anim(n+1)", so with the
        /// default five entries the concept progress may reach at most 3.
        /// </summary>
        public float[] speed = new float[5];
        private bool _IsP = true;
        private S _S = S.S;

        /// <summary>
        /// Labels found under toggle1 and toggle2 in OnStart; the app-mode pulse animates them and
        /// Kill resets them.
        /// </summary>
        private Text txt1, txt2;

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
                    // Going back to step 3 re-initialises the character and reactivates anim
                    // before playing; for example, progress 3 plays "anim5" at speed[4].
                    if (progress == 3)      //增加特殊步骤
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
                    // Progress 0 goes through ClickConcept, which re-initialises the character and
                    // plays "anim2" at speed[1], the same clip the general formula gives.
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
            // Clears any label pulse still running from an earlier visit before the toggles and
            // the choice fields are reset.
            Kill();
            if (toggle1)
            {
                toggle1.Init(true);
            }
            if (toggle2)
            {
                toggle2.Init(false);
            }
            if (s)
            {
                s.Init(true);
            }
            if (b)
            {
                b.Init(false);
            }
            if (m)
            {
                m.Init(false);
            }
            _IsP = true;
            _S = S.S;
            PlayAnim("sp");
            Tweener t = DOShowCharacter(1, 0.5f, false);
            // Without a show tween, neither the operate panel nor the label pulse is started.
            if (t == null)
            {
                return;
            }
            t.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
                // Colour chain: txt1 rises to opaque cyan and falls back to the dimmed alpha, then
                // txt2 does the same, each step taking 0.5 s, so 2 s in all, ending in Kill.
                txt1.DOColor(new Color(0, 1, 1, 1), 0.5f).OnComplete(() =>
                {
                    txt1.DOColor(new Color(0, 1, 1, 150f / 255), 0.5f).OnComplete(() =>
                    {
                        txt2.DOColor(new Color(0, 1, 1), 0.5f).OnComplete(() =>
                        {
                            txt2.DOColor(new Color(0, 1, 1, 150f / 255), 0.5f).OnComplete(Kill);
                        });
                    });
                });
                // The scale chain runs alongside the colour chain with the same 0.5 s steps,
                // growing each label to 1.2 and back in the same order, so both chains end at
                // about 2 s.
                txt1.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                {
                    txt1.transform.DOScale(1f,0.5f).OnComplete(() =>
                    {
                        txt2.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
                        {
                            txt2.transform.DOScale(1f, 0.5f);
                        });
                    });
                });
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
            if (toggle1)
            {
                txt1 = toggle1.GetComponentInChildren<Text>();
                toggle1.onBtnClick.AddListener(() =>
                {
                    // Each toggle handler first stops the pulse and closes the tip, so Check can
                    // reopen the tip panel on the page that matches the new choice.
                    Kill();
                    CloseUIView(UIPanelName.TipPanel);
                    _IsP = true;
                    Check();
                });
            }
            if (toggle2)
            {
                txt2 = toggle2.GetComponentInChildren<Text>();
                toggle2.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIView(UIPanelName.TipPanel);
                    _IsP = false;
                    Check();
                });
            }

            if (s)
            {
                s.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIView(UIPanelName.TipPanel);
                    _S = S.S;
                    Check();
                });
            }
            if (b)
            {
                b.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIView(UIPanelName.TipPanel);
                    _S = S.B;
                    Check();
                });
            }
            if (m)
            {
                m.onBtnClick.AddListener(() =>
                {
                    Kill();
                    CloseUIView(UIPanelName.TipPanel);
                    _S = S.M;
                    Check();
                });
            }
        }
        
        
        /// <summary>
        /// Maps the pair (_IsP, _S) to a clip: true gives "sp", "bp" or "mp" with tip page 0, and
        /// false gives "sd", "bd" or "md" with tip page 1; for example, _IsP false and _S B plays
        /// "bd" and opens tip page 1.
        /// </summary>
        private void Check()
        {
            if (_IsP)
            {
                switch (_S)
                {
                    case S.S:
                        PlayAnim("sp");
                        break;
                    case S.B:
                        PlayAnim("bp");
                        break;
                    case S.M:
                        PlayAnim("mp");
                        break;
                }
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else
            {
                switch (_S)
                {
                    case S.S:
                        PlayAnim("sd");
                        break;
                    case S.B:
                        PlayAnim("bd");
                        break;
                    case S.M:
                        PlayAnim("md");
                        break;
                }
                OpenUIView(UIPanelName.TipPanel, 1);
            }
        }

        /// <summary>
        /// Stops every colour and scale tween on both labels, then sets each label to opaque cyan
        /// if its toggle is on or to the dimmed alpha otherwise, at scale 1. It reads toggle1,
        /// toggle2, txt1 and txt2 without checks, so all four must be set.
        /// </summary>
        private void Kill()
        {
            txt1.DOKill();
            txt2.DOKill();
            txt1.transform.DOKill();
            txt2.transform.DOKill();
            txt1.color = toggle1.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150f / 255);
            txt2.color = toggle2.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150f / 255);
            txt1.transform.localScale = Vector3.one;
            txt2.transform.localScale = Vector3.one;
        }
        
        #endregion
    }
}
