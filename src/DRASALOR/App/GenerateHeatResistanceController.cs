/*
 * Runs a scene through the base class's button and message hooks. In Concept mode the left and
 * right buttons pick a progress stage: each resets animations to idle, clears the miao label,
 * plays an open clip and starts a coroutine that later plays liu plus a numbered clip and writes a
 * seconds label. In App mode the operate panel's Evveto messages set two flags, and ClickOpen
 * plays the open clip. That clip's end callback, registered in OnStart, chooses one of four s
 * clips from the flags, and each s clip's end callback opens the tip panel and sends message 3030
 * with an index from 0 to 3.
 */
using DG.Tweening;
using HighlightPlus;
using DRASALOR.Core;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DRASALOR.App
{
    //产生电阻热实验示范器
    public class GenerateHeatResistanceController : PhysicsCharacterBase
    {
        [Foldout("对象", true)] 
        public GameObject miaobiao;
        public GameObject shiyan, dianlu;
        
        [Foldout("黑板", true)] 
        public GameObject heiban;
        
        [Foldout("Evveto", true)] 
        public Animation lu;
        
        public HighlightEffect _DuanYuanEffect, _CiTieEffect, _KaiGuanEffect;
        public TextMesh miao;

        /// <summary>
        /// _Is25 and _Is0 together select the clip that Open plays; InitCharacter resets them to
        /// true and false, which selects s1.
        /// </summary>
        private bool _Is25 = true, _Is0;

        /// <summary>
        /// Fetched once in OnStart; Close calls Show on it, so the close clip's callback depends on
        /// OnStart having run first.
        /// </summary>
        private GenerateHeatResistanceOperatePanel _Panel;
        
        /// <summary>
        /// Unlike ClickBtnRight, this handler has no stage 5, and its stage 4 hides heiban, undoing
        /// the heiban that the right handler's stage 5 shows.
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
                        case 0: ClickConcept(); break;
                        case 1:
                            // Stopping clips and coroutines before resetting to idle means a
                            // pending Step coroutine from the stage being left cannot later play
                            // liu or overwrite the label in the new stage.
                            StopAllAnim();
                            StopAllCoroutines();
                            ResetAnim(ClipName.idle);
                            PlayAnim(ClipName.xian);
                            Miao();
                            break;
                        case 2:
                            StopAllAnim();
                            StopAllCoroutines();
                            ResetAnim(ClipName.idle);

                            Miao();
                            
                            PlayAnim(ClipName.open1);
                            // Started by name, so the StopAllCoroutines call in the other stages
                            // and in InitCharacter can cancel it before its wait ends.
                            StartCoroutine(nameof(Step2));
                            break;
                        case 3:
                            StopAllAnim();
                            StopAllCoroutines();
                            ResetAnim(ClipName.idle);

                            PlayAnim(ClipName.open2);
                            
                            Miao();
                            StartCoroutine(nameof(Step3));
                            break;
                        case 4:
                            StopAllAnim();
                            StopAllCoroutines();
                            SetObjActive(heiban, false);
                            
                            ResetAnim(ClipName.idle);
                            
                            Miao();
                            PlayAnim(ClipName.open3);
                            StartCoroutine(nameof(Step4));
                            break;
                    }
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:ClickConcept();break;
                        case 1:
                            StopAllAnim();
                            ResetAnim(ClipName.idle);
                            Miao();
                            PlayAnim(ClipName.xian);
                            break;
                        case 2:
                            StopAllAnim();
                            StopAllCoroutines();
                            ResetAnim(ClipName.idle);
                            
                            Miao();
                            
                            PlayAnim(ClipName.open1);
                            StartCoroutine(nameof(Step2));
                            break;
                        case 3:
                            
                            StopAllAnim();
                            StopAllCoroutines();
                            ResetAnim(ClipName.idle);
                            
                            Miao();
                            
                            PlayAnim(ClipName.open2);
                            StartCoroutine(nameof(Step3));
                            
                            break;
                        case 4:
                            StopAllAnim();
                            StopAllCoroutines();
                            ResetAnim(ClipName.idle);
                            
                            Miao();
                            
                            PlayAnim(ClipName.open3);
                            StartCoroutine(nameof(Step4));
                            
                            break;
                        // Stage 5 plays no clip and starts no coroutine: it leaves the idle pose
                        // with a cleared label and shows heiban.
                        case 5:
                            StopAllAnim();
                            StopAllCoroutines();
                            ResetAnim(ClipName.idle);
                            Miao();
                            SetObjActive(heiban, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Waits exactly the length of open1 so that liu and clip "1" begin when open1 ends; the
        /// end callback of clip "1", registered in OnStart, calls Miao and clears the "25秒" text
        /// again.
        /// </summary>
        private System.Collections.IEnumerator Step2()
        {
            yield return new WaitForSeconds(GetAnimLength(ClipName.open1));
            PlayAnim(ClipName.liu);
            PlayAnim("1");
            if (miao)
            {
                miao.text = $"25秒";
            }
        }
        
        private System.Collections.IEnumerator Step3()
        {
            yield return new WaitForSeconds(GetAnimLength(ClipName.open2));
            PlayAnim(ClipName.liu);
            PlayAnim("25");
            if (miao)
            {
                miao.text = $"25秒";
            }
        }
        
        /// <summary>
        /// Same pattern as Step2 and Step3, but after open3 it plays clip "3" and shows "40秒" until
        /// that clip's end callback clears it.
        /// </summary>
        private System.Collections.IEnumerator Step4()
        {
            yield return new WaitForSeconds(GetAnimLength(ClipName.open3));
            PlayAnim(ClipName.liu);
            PlayAnim("3");
            if (miao)
            {
                miao.text = $"40秒";
            }
        }
                
        /// <summary>
        /// Common reset called first by ClickIntroduce, ClickConcept and ClickApp, which then
        /// enable only the objects their mode needs. It closes both panels, restores the flag
        /// defaults, turns off all three highlights and hides all four objects.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            StopAllCoroutines();
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
            StopAllAnim();
            ResetAnim(ClipName.idle);

            _Is25 = true;
            _Is0 = false;
            
            Miao();
            
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_DuanYuanEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
            
            SetObjActive(miaobiao, false);
            SetObjActive(shiyan, false);
            SetObjActive(dianlu, false);
            SetObjActive(heiban, false);
        }

        /// <summary>
        /// Introduce shows only dianlu and plays lu and bian on the separate lu Animation; bian
        /// sits on layer 1 there, set in OnStart, so it can run alongside lu.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            
            SetObjActive(dianlu, true);
            PlayAnim(lu, ClipName.lu);
            PlayAnim(lu, ClipName.bian);

            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            
            SetObjActive(shiyan, true);
            SetObjActive(miaobiao, true);

            PlayAnim(ClipName.zhuang);
        }

        /// <summary>
        /// The operate panel opens only from the show tween's OnComplete. If DOShowCharacter
        /// returns null, the ?. skips the callback and no panel opens.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            
            SetObjActive(shiyan, true);
            SetObjActive(miaobiao, true);

            // hua starts at time 0 on layer 2, and EvvetoIIIEvent later holds it at the position
            // the panel reports.
            PlayAnim(ClipName.hua, 0f);
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() =>
            {
               OpenUIView(UIPanelName.OperatePanel);
            });
        }


        /// <summary>
        /// Plays the same lu clips as ClickIntroduce before the base behaviour runs.
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim(lu, ClipName.lu);
            PlayAnim(lu, ClipName.bian);
            base.OpenAnim(); 
        }

        /// <summary>
        /// ClickBtnI, ClickBtnII and ClickBtnIII each switch off the other two highlights before
        /// setting their own to b, so at most one highlight is on at a time.
        /// </summary>
        protected override void ClickBtnI(bool b)
        {
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_DuanYuanEffect, false);
            SetMonoEnabled(_KaiGuanEffect, b);
        }

        protected override void ClickBtnII(bool b)
        {
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_DuanYuanEffect, b);
        }

        protected override void ClickBtnIII(bool b)
        {
            SetMonoEnabled(_DuanYuanEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_CiTieEffect, b);
        }

        /// <summary>
        /// EvvetoIEvent and EvvetoIIEvent only set _Is25; nothing plays until ClickOpen runs the
        /// open clip, whose callback reads the flag.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            _Is25 = true;
        }

        protected override void EvvetoIIEvent(MsgBase msg)
        {
            _Is25 = false;
        }

        /// <summary>
        /// Only MsgFloat messages are handled; anything else is ignored. For example, a value of
        /// 0.6 leaves _Is0 false and holds hua at 60 percent, while 1.0 sets _Is0 true at the
        /// clip's end.
        /// </summary>
        protected override void EvvetoIIIEvent(MsgBase msg)
        {
            if (msg is MsgFloat msgFloat)
            {
                _Is0 = msgFloat.Value >= 1;
                PlayAnim(ClipName.hua, 0f);
                SetAnimNormalizedTime(ClipName.hua, msgFloat.Value);
            }
        }

        protected override void ClickOpen()
        {
            PlayAnim(ClipName.open);
        }

        /// <summary>
        /// The tip panel is closed before close plays; when close ends, its registered callback
        /// Close shows the operate panel again.
        /// </summary>
        protected override void ClickClose()
        {
            CloseUIView(UIPanelName.TipPanel);
            StopAllAnim();
            PlayAnim(ClipName.close);
        }

        /// <summary>
        /// Layer setup: liu is on layer 1, hua on layer 2 and the four s clips on layer 3, so Open
        /// can play liu and an s clip together without one replacing the other.
        /// </summary>
        protected override void OnStart()
        {
            _Panel = this.GetUIViewT<GenerateHeatResistanceOperatePanel>(UIPanelName.OperatePanel, true);
            
            SetAnimLayer(lu, ClipName.bian, 1);
            SetAnimLayer(ClipName.liu, 1);
            SetAnimLayer(ClipName.hua, 2);
            SetAnimLayer(ClipName.s1, 3);
            SetAnimLayer(ClipName.s14, 3);
            SetAnimLayer(ClipName.s25, 3);
            SetAnimLayer(ClipName.s3, 3);
            
            // Chained registrations attach every end callback to m_Animation. The numbered clips
            // "1", "25" and "3" all map to Miao, which clears the label the Step coroutines wrote.
            m_Animation.AddClipEndCallback(ClipName.open, Open)
                .AddClipEndCallback(ClipName.close, Close)
                .AddClipEndCallback(ClipName.s1, S1)
                .AddClipEndCallback(ClipName.s14, S14)
                .AddClipEndCallback(ClipName.s25, S25)
                .AddClipEndCallback(ClipName.s3, S3)
                .AddClipEndCallback("1", Miao)
                .AddClipEndCallback("25", Miao)
                .AddClipEndCallback("3", Miao);
            
            SetMonoEnabled(_CiTieEffect, false);
            SetMonoEnabled(_DuanYuanEffect, false);
            SetMonoEnabled(_KaiGuanEffect, false);
            
            SetObjActive(miaobiao, false);
            SetObjActive(shiyan, false);
            SetObjActive(heiban, false);
        }

        /// <summary>
        /// Removes the animation event callbacks, including the clip-end callbacks added in
        /// OnStart.
        /// </summary>
        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }

        private void Miao()
        {
            if (miao)
            {
                miao.text = "";
            }
        }

        private void Close()
        {
            _Panel.Show();
        }

        /// <summary>
        /// S3, S25, S14 and S1 differ only in the index they send with message 3030: 3, 2, 1 and 0.
        /// </summary>
        private void S3()
        {
            OpenUIView(UIPanelName.TipPanel, 1);
            SendIntMsg(3030, 3);
        }
        
        private void S25()
        {
            OpenUIView(UIPanelName.TipPanel, 1);
            SendIntMsg(3030, 2);
        }
        
        private void S14()
        {
            OpenUIView(UIPanelName.TipPanel, 1);
            SendIntMsg(3030, 1);
        }
        
        private void S1()
        {
            OpenUIView(UIPanelName.TipPanel, 1);
            SendIntMsg(3030, 0);
        }

        /// <summary>
        /// Decision table: _Is0 false and _Is25 true gives s1 (index 0); both false gives s14 (1);
        /// both true gives s25 (2); _Is0 true and _Is25 false gives s3 (3). The four branches cover
        /// every combination, so exactly one s clip plays. The tip panel opens with argument 0
        /// here, then with 1 when that clip ends.
        /// </summary>
        private void Open()
        {
            OpenUIView(UIPanelName.TipPanel,0);
            PlayAnim(ClipName.liu);
            if (!_Is0 && _Is25)
            {
                PlayAnim(ClipName.s1);
            }
            else if (!_Is0 && !_Is25)
            {
                PlayAnim(ClipName.s14);
            }
            else if (_Is0 && _Is25)
            {
                PlayAnim(ClipName.s25);
            }
            else if (_Is0 && !_Is25)
            {
                PlayAnim(ClipName.s3);
            }
        }
        
        
    }
}
