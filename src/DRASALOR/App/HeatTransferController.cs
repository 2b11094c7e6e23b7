/*****************************************************************************
// File Name :  HeatTransferController.cs
// Version :    1.0.0
// Date :       2023.02.07
// Description :物理 - 物理 -  物理控制器
*****************************************************************************/
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// Runs a heat-transfer lesson whose App mode reacts to two events, each playing a water or
    /// fire clip. When any of those four clips ends, ShowBtn shows HeatTransferShowPanel and plays
    /// "dong" again. _IsFirst chooses the first-time clip ("shui"/"huo") over the repeat clip
    /// ("shuichi"/"huopen"), and InitCharacter sets it back to true. Introduce, Concept and App
    /// each reset, toggle canvas, qianzi and other, and grow m_Character from zero to
    /// characterScale. OnStart sets clip layers and registers the end callbacks, and Destroy
    /// removes them.
    /// </summary>
    public class HeatTransferController : PhysicsCharacterBase
    {
        /// <summary>
        /// Target scale passed to every DOScale and DOShowCharacter call on m_Character.
        /// </summary>
        [Core.Foldout("HeatTransfer Params", true)]
        public float characterScale = 1;//图标大小
        public GameObject canvas;
        public GameObject xijie;
        public GameObject nengliang;
        public GameObject qianzi;
        public GameObject[] other;
        /// <summary>
        /// Fetched in OnStart; ShowBtn, InitCharacter and ClickApp each check it before use.
        /// </summary>
        HeatTransferShowPanel _ShowPanel;
        
        /// <summary>
        /// 第一次点击动画
        /// </summary>
        bool _IsFirst = true;
        /// <summary>
        /// 显示按钮
        /// </summary>
        void ShowBtn()
        {
            if (_ShowPanel)
            {
                _ShowPanel.Show();
            }
            // Runs even when there is no panel, passing StopAll so "dong" follows the clip that
            // just ended.
            PlayAnim("dong", 1, PlayMode.StopAll);
        }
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
                        // Back to step 0: hides nengliang, restores other and canvas, restarts
                        // "normal" and shows the character again.
                        case 0:
                            SetObjActive(nengliang, false);
                            SetObjsActive(other, true);
                            SetObjActive(canvas, true);
                            StopAnim("normal");
                            PlayAnim("normal", 0.5f, PlayMode.StopAll);
                            DOShowCharacter(characterScale, 0.5f, true);
                            break;
                        case 1:
                            StopAnim("normal");
                            SetObjsActive(other, false);
                            SetObjActive(canvas, false);
                            SetObjActive(nengliang, true);
                            DOShowCharacter(characterScale, 0.5f, true);
                            break;
                        // Going back from step 3 only swaps xijie for canvas and restarts
                        // "normal"; the show tween is not run again.
                        case 2:
                            SetObjActive(xijie, false);
                            SetObjActive(canvas, true);
                            StopAnim("normal");
                            PlayAnim("normal", 0.5f, PlayMode.StopAll);
                            break;
                        case 3:
                            // This is the only backward step that starts with InitCharacter, which
                            // closes the show panel and restores qianzi before the xijie view.
                            InitCharacter();
                            SetObjActive(canvas, false);
                            SetObjActive(xijie, true);
                            StopAnim("normal");
                            PlayAnim("normal", 0.5f, PlayMode.StopAll);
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
                        // Step 0 only turns canvas on and restarts "normal"; ClickIntroduce has
                        // already left other visible and nengliang hidden.
                        case 0:
                            SetObjActive(canvas, true);
                            StopAnim("normal");
                            PlayAnim("normal", 0.5f, PlayMode.StopAll);
                            break;
                        case 1:
                            StopAnim("normal");
                            SetObjsActive(other, false);
                            SetObjActive(canvas, false);
                            SetObjActive(nengliang, true);
                            DOShowCharacter(characterScale, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(nengliang, false);
                            SetObjsActive(other, true);
                            SetObjActive(canvas, true);
                            StopAnim("normal");
                            PlayAnim("normal", 0.5f, PlayMode.StopAll);
                            DOShowCharacter(characterScale, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(canvas, false);
                            SetObjActive(xijie, true);
                            StopAnim("normal");
                            PlayAnim("normal", 0.5f, PlayMode.StopAll);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// Shared reset: sets _IsFirst to true so the next event plays a first-time clip, hides
        /// nengliang and xijie, and shows qianzi and other. canvas is left for each caller to set.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            if (_ShowPanel)
                _ShowPanel.ClosePanel();
            _IsFirst = true;

            SetObjActive(nengliang, false);
            SetObjActive(xijie, false);
            SetObjActive(qianzi, true);
            SetObjsActive(other, true);
            StopAllAnim();
        }
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(canvas, false);
            PlayAnim("normal", 0.5f, PlayMode.StopAll);

            // Starting from zero scale lets the OutBack tween grow the model, overshooting
            // slightly before it settles at characterScale.
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack);
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(canvas, true);
            PlayAnim("normal", 0.5f, PlayMode.StopAll);

            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack);
        }
        protected override void ClickApp()
        {
            InitCharacter();
            // qianzi is the one object InitCharacter turns on that App hides again.
            SetObjActive(qianzi, false);
            SetObjActive(canvas, true);

            PlayAnim("idle", 1, PlayMode.StopAll);
            StopAnim("idle");
            ResetAnim("idle");
            PlayAnim("dong", 1, PlayMode.StopAll);

            SetScale(m_Character, Vector3.zero);
            // The panel opens only if DOScale returns a tween and that tween completes; if there
            // is no tween, the ?. chain stops and no callback is attached.
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack)?.OnComplete(() =>
            {
                if (_ShowPanel)
                {
                    _ShowPanel.OpenPanel();
                }
            });
        }
        protected override void EvvetoIEvent(MsgBase msg)
        {
            // After a reset, the first event plays "shui" and later ones play "shuichi", for
            // example shui, shuichi, shuichi. Both events share the flag, so a fire event after a
            // water event plays "huopen".
            PlayAnim(_IsFirst ? "shui" : "shuichi", 0.8f);
            _IsFirst = false;
        }
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            PlayAnim(_IsFirst ? "huo" : "huopen", 0.8f);
            _IsFirst = false;
        }
        protected override void OpenAnim()
        {
            PlayAnim("normal", 0.5f, PlayMode.StopAll);
            base.OpenAnim();
        }
        protected override void OnStart()
        {
            _ShowPanel =GetUIViewT<HeatTransferShowPanel>(UIPanelName.ShowPanel);
            //层
            SetAnimLayer("huopen", 1);
            // The repeat clips are given layer 1 and "dong" is given layer 2.
            SetAnimLayer("shuichi", 1);

            SetAnimLayer("dong", 2);
            // All four event clips end in ShowBtn, so the panel and "dong" come back after any of
            // them.
            AddAnimEndEvent("huopen",ShowBtn);
            AddAnimEndEvent("shuichi", ShowBtn);
            AddAnimEndEvent("huo", ShowBtn);
            AddAnimEndEvent("shui", ShowBtn);
            SetObjActive(canvas, false);
            SetObjActive(xijie, false);
            SetObjActive(nengliang, false);
        }
        protected override void Destroy()
        {
            // Unregisters the end callbacks added in OnStart.
            RemoveAnimAllEvent();
        }
    }
}
