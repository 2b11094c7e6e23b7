/*
 * Drives the pulley scene through three modes: an introduce view, a stepped concept walkthrough,
 * and an interactive app view. In the walkthrough, progress numbers pick which parts are shown and
 * which animation plays. In the app view, a bool message tweens lunhua to weizhi1 or weizhi2, or
 * back to where it started. _IsWeiZhi1 and _IsWeiZhi2 record which target lunhua has reached, and
 * they decide what each handler tears down first. InitCharacter is the common reset that every
 * mode entry and the last step back call before building their own state. After each move,
 * PulleyOperatePanel.Show brings its toggle button back.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
namespace DRASALOR.App
{
    /// <summary>
    /// 滑轮
    /// </summary>
    public class PulleyController : PhysicsCharacterBase
    {
        #region Inspector

        /// <summary>
        /// Duration in seconds of every lunhua DOLocalMove, in both directions.
        /// </summary>
        [Foldout("Pulley Params", true)]
        public float moveDruation = 2.5f;
        public float characterScale = 1f;
        public GameObject qi;
        public GameObject dinghualun;
        public GameObject donghualun;
        public GameObject tiejia;
        public GameObject hualunzu1;
        public GameObject hualunzu2;
        public GameObject xijie1;
        public GameObject xijie2;
        public GameObject xijie3;

        [Foldout("操作", true)]
        public Transform dongweizhi;
        public Transform weizhi1;
        public Transform weizhi2;
        public Transform lunhua;

        [Foldout("改变UI跟随",true)]
        public UIFollow ding;
        public UIFollow dong;
        public UIFollow hua;
        #endregion
        #region Variables
        /// <summary>
        /// Set true only in a tween's OnComplete after lunhua arrives at weizhi1 or weizhi2.
        /// Cleared when leaving that target and by InitCharacter.
        /// </summary>
        private bool _IsWeiZhi1 = false;
        private bool _IsWeiZhi2 = false;
        /// <summary>
        /// Local position of lunhua captured in OnStart; InitCharacter and the deselect branches
        /// return lunhua here.
        /// </summary>
        private Vector3 _LunHuaOriginalPos;
        private PulleyOperatePanel _OperatePanel;
        #endregion
        #region Public
        /// <summary>
        /// Steps back through the walkthrough, where progress is the step to show. Each case undoes
        /// what the next step added, so case 0 hides xijie1 and replays "dinghualun", the same end
        /// state ClickBtnRight case 0 produces. Case 5 instead calls InitCharacter and rebuilds the
        /// whole step 5 setup from scratch.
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
                            SetObjActive(xijie1, false);
                            PlayAnim("dinghualun", 0.5f);
                            break;
                        case 1:
                            SetObjActive(donghualun, false);
                            SetObjActive(xijie1, true);
                            SetObjActive(dinghualun, true);
                            PlayAnim("dinghualunShow", 0.5f);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(xijie1, false);
                            PlayAnim("donghualun", 0.5f);
                            break;
                        case 3:
                            SetObjActive(hualunzu1, false);
                            SetObjActive(hualunzu2, false);
                            SetObjActive(xijie1, true);
                            SetObjActive(donghualun, true);
                            PlayAnim("donghualunShow", 0.5f);
                            DOShowCharacter();
                            break;
                        case 4:
                            SetObjActive(xijie2, false);
                            SetObjActive(xijie3, false);
                            PlayAnim("hualunzu", 0.5f);
                            break;
                        case 5:
                            InitCharacter();
                            SetObjActive(m_Desk, true);
                            SetObjActive(xijie2, true);
                            SetObjActive(xijie3, true);
                            SetObjActive(hualunzu1, true);
                            SetObjActive(hualunzu2, true);
                            PlayAnim("hualunzuShow", 0.5f);
                            DOShowCharacter();
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Steps forward through the walkthrough. Even cases switch to a new part (dinghualun,
        /// donghualun, then hualunzu1 with hualunzu2) and call DOShowCharacter. The odd case after
        /// each reveals the xijie detail objects and plays the matching "Show" animation.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0://开始
                            SetObjActive(qi, false);
                            SetObjActive(xijie1, false);
                            SetObjActive(dinghualun, true);
                            SetObjActive(m_Desk, true);
                            PlayAnim("dinghualun", 0.5f);
                            DOShowCharacter();
                            break;
                        case 1://定滑轮
                            SetObjActive(xijie1, true);
                            PlayAnim("dinghualunShow", 0.5f);
                            break;
                        case 2:
                            SetObjActive(xijie1, false);
                            SetObjActive(dinghualun, false);
                            SetObjActive(donghualun, true);
                            PlayAnim("donghualun", 0.5f);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(xijie1, true);                            
                            PlayAnim("donghualunShow", 0.5f);
                            break;
                        case 4:
                            SetObjActive(xijie1, false);
                            SetObjActive(donghualun, false);
                            SetObjActive(hualunzu1, true);
                            SetObjActive(hualunzu2, true);
                            PlayAnim("hualunzu", 0.5f);
                            DOShowCharacter();
                            break;
                        case 5:
                            SetObjActive(xijie2, true);
                            SetObjActive(xijie3, true);
                            PlayAnim("hualunzuShow", 0.5f);
                            break;
                        default:
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Brings the scene to a blank baseline: every part hidden, both panels closed, only the
        /// hua follower enabled, and all animations stopped and reset.
        /// </summary>
        public override void InitCharacter()
        {
            // Kills any running move first, so a pending DOLocalMove cannot carry lunhua away from
            // the restored position or run its OnComplete.
            DOKill(lunhua);
            SetLocalPos(lunhua, _LunHuaOriginalPos);
            _IsWeiZhi1 = false;
            _IsWeiZhi2 = false;
            CloseUIView(UIPanelName.OperatePanel);
            CloseUIView(UIPanelName.TipPanel);
            SetMonoEnabled(ding, false);
            SetMonoEnabled(dong, false);
            SetMonoEnabled(hua, true);
            SetObjActive(qi, false);            
            SetObjActive(xijie1, false);
            SetObjActive(xijie2, false);
            SetObjActive(xijie3, false);
            SetObjActive(tiejia, false);            
            SetObjActive(dinghualun, false);
            SetObjActive(donghualun, false);
            SetObjActive(hualunzu1, false);
            SetObjActive(hualunzu2, false);
            SetObjActive(m_Desk, false);
            StopAllAnim();
            ResetAllAnim();
        }
        #endregion
        #region Private
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(qi, true);
            SetObjActive(xijie1, true);
            DOShowCharacter();
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(m_Desk, true);
            SetObjActive(dinghualun, true);
            PlayAnim("dinghualun", 0.5f);
            DOShowCharacter();
        }
        protected override void ClickApp()
        {
            InitCharacter();            
            SetObjActive(m_Desk, true);
            SetObjActive(tiejia, true);
            // DOShowCharacter may return null; the ?. then skips OnComplete, so the operate panel
            // only opens when a show tween exists and finishes.
            DOShowCharacter()?.OnComplete(()=> 
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }
        /// <summary>
        /// A MsgBool value of true moves lunhua to weizhi1, and false sends it back to
        /// _LunHuaOriginalPos. If lunhua is already at weizhi2, the donghualun/dong state is torn
        /// down first, so the two selections never stay active together.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            if (msg is MsgBool tmpMsgBool)
            {
                if (tmpMsgBool.Value )
                {
                    if (_IsWeiZhi2)
                    {//鼠标在动滑轮，点击定滑轮
                        CloseUIView(UIPanelName.TipPanel);
                        // Leaving weizhi2 always snaps lunhua to dongweizhi before any new tween
                        // starts; EvvetoIIEvent's false branch does the same.
                        SetPos(lunhua, dongweizhi.position);
                        SetMonoEnabled(dong, false);                        
                        SetMonoEnabled(hua, true);
                        SetObjActive(donghualun, false);
                        SetObjActive(tiejia, true);
                    }
                    // Cleared even when _IsWeiZhi2 was already false.
                    _IsWeiZhi2 = false;
                    if (weizhi1 && lunhua)
                    {
                        // weizhi1.localPosition is used as a target in lunhua's own parent space.
                        lunhua.DOLocalMove(weizhi1.localPosition, moveDruation).OnComplete(()=>
                        {
                            // _IsWeiZhi1 is set only after arrival, so a click during the move
                            // does not run the teardown in EvvetoIIEvent.
                            _IsWeiZhi1 = true;
                            SetObjActive(tiejia, false);
                            SetMonoEnabled(hua, false);                            
                            SetMonoEnabled(ding, true);                            
                            SetObjActive(dinghualun, true);
                            ResetAnim("dinghualun");
                            PlayAnim("dinghualun", 0.5f);
                            // Tip index 0 belongs to this weizhi1 selection; EvvetoIIEvent opens
                            // index 1.
                            OpenUIView(UIPanelName.TipPanel, 0);
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show();
                            }
                        });

                    }
                }
                else
                {
                    // Tears down the weizhi1 state at once, while the return tween runs. The
                    // operate panel is shown again only after lunhua reaches its original
                    // position.
                    _IsWeiZhi1 = false;
                    SetMonoEnabled(ding, false);
                    SetMonoEnabled(hua, true);
                    SetObjActive(dinghualun, false);
                    SetObjActive(tiejia, true);
                    CloseUIView(UIPanelName.TipPanel);
                    if (lunhua)
                    {
                        lunhua.DOLocalMove(_LunHuaOriginalPos, moveDruation).OnComplete(() =>
                        {
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show();
                            }
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Movable-pulley selection, mirroring EvvetoIEvent with weizhi2, dong, donghualun and tip 1.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            if (msg is MsgBool tmpMsgBool)
            {
                if (tmpMsgBool.Value)
                {
                    if (_IsWeiZhi1)
                    {//鼠标在定滑轮，点击动滑轮
                        CloseUIView(UIPanelName.TipPanel);                        
                        SetMonoEnabled(ding, false);
                        SetMonoEnabled(hua, true);
                        SetObjActive(dinghualun, false);
                        SetObjActive(tiejia, true);
                    }
                    _IsWeiZhi1 = false;
                    if (weizhi2 && lunhua)
                    {
                        lunhua.DOLocalMove(weizhi2.localPosition, moveDruation).OnComplete(()=>
                        {
                            _IsWeiZhi2 = true;
                            SetObjActive(tiejia, false);
                            SetMonoEnabled(hua, false);
                            SetMonoEnabled(dong, true);
                            SetObjActive(donghualun, true);
                            ResetAnim("donghualun");
                            PlayAnim("donghualun", 0.5f);
                            OpenUIView(UIPanelName.TipPanel,1);
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show();
                            }
                        });
                    }
                }
                else
                {
                    _IsWeiZhi2 = false;
                    // Runs whether or not _IsWeiZhi2 was set, so lunhua always starts its return
                    // from dongweizhi.
                    SetPos(lunhua, dongweizhi.position);
                    SetMonoEnabled(dong, false);
                    SetMonoEnabled(hua, true);
                    SetObjActive(donghualun, false);
                    SetObjActive(tiejia, true);
                    CloseUIView(UIPanelName.TipPanel);
                    if (lunhua)
                    {
                        lunhua.DOLocalMove(_LunHuaOriginalPos, moveDruation).OnComplete(() =>
                        {
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show();
                            }
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Captures lunhua's starting local position before any tween can move it. If lunhua is
        /// unassigned, the stored position stays Vector3.zero. Also caches the operate panel and
        /// hides every part except qi and xijie1.
        /// </summary>
        protected override void OnStart()
        {
            if (lunhua)
            {
                _LunHuaOriginalPos = lunhua.localPosition;
            }
            // Kept so the move callbacks can call Show; every use checks it for null first.
            _OperatePanel = GetUIViewT<PulleyOperatePanel>(UIPanelName.OperatePanel,true);
            SetMonoEnabled(ding, false);
            SetMonoEnabled(dong, false);
            SetObjActive(tiejia, false);
            SetObjActive(xijie3, false);
            SetObjActive(xijie2, false);
            SetObjActive(m_Desk, false);
            SetObjActive(dinghualun, false);
            SetObjActive(donghualun, false);
            SetObjActive(hualunzu1, false);
            SetObjActive(hualunzu2, false);
        }
        #endregion
    }
}
