/*
 * Runs the relay experiment in three modes. Introduce shows the separate _Test model, and Concept
 * rebuilds the relay part by part with the Step1 coroutine or shows the _DianLu and step3 views by
 * progress. App lets the user move water between two beakers. Open and close shift one unit
 * between the counts _Left and _Right, which start at 4 and 1 and so always sum to 5. Anim events
 * on "jia" and "jian" tween each level to count / 5 and then re-enable the operate panel's
 * buttons. Update, active only in App, plays "down" or "up" from the right level.
 */
using UnityEngine;
using DRASALOR.Core;
using DG.Tweening;
using LiquidVolumeFX;
using System.Collections;
using PlayMode = UnityEngine.PlayMode;

namespace DRASALOR.App
{
    public class ElectromagneticRelayController : PhysicsCharacterBase
    {
        #region 组件
        [Foldout("组成", true)]
        /// <summary>
        /// 底板
        /// </summary>
        public GameObject ban;
        /// <summary>
        /// 电磁铁
        /// </summary>
        public GameObject[] diancitie;
        /// <summary>
        /// 线铁
        /// </summary>
        public GameObject[] xiantie;
        /// <summary>
        /// 弹簧
        /// </summary>
        public GameObject[] tanhuan;
        /// <summary>
        /// 触点
        /// </summary>
        public GameObject[] chudian;
        /// <summary>
        /// 其它
        /// </summary>
        public GameObject[] other;
        /// <summary>
        /// 烧杯
        /// </summary>
        public GameObject[] shaobei;
        /// <summary>
        /// 开关，用于隐藏
        /// </summary>
        public GameObject[] kaiguan;
        #endregion

        #region 灯光
        [Foldout("灯光", true)]
        /// <summary>
        /// 上灯，用于关闭
        /// </summary>
        public Light up;
        /// <summary>
        /// 下灯，用于打开
        /// </summary>
        public Light down;
        #endregion

        #region 水
        [Foldout("水", true)]
        /// <summary>
        /// 左水
        /// </summary>
        public LiquidVolume left;
        /// <summary>
        /// 右水
        /// </summary>
        public LiquidVolume right;
        #endregion

        #region 公共属性
        /// <summary>
        /// 左烧杯的水量
        /// </summary>
        public float LLevel
        {
            get => _LLevel;
            set
            {
                // The value is stored even without a LiquidVolume. The tweens in JiaStart and Jian
                // drive this setter, so each tween step reaches left.level.
                _LLevel = value;
                if (left)
                {
                    left.level = _LLevel;
                }
            }
        }
        /// <summary>
        /// 右烧杯的水量
        /// </summary>
        public float RLevel
        {
            get => _RLevel;
            set
            {
                // Update reads right.level directly, so the tweens that reach it through this
                // setter are what trigger the switch between up and down.
                _RLevel = value;
                if (right)
                {
                    right.level = _RLevel;
                }
            }
        }
        #endregion

        #region 参数
        /// <summary>
        /// characterScale and testScale are the end scales of the 0.4 s OutBack grow-in for
        /// m_Character and _Test. The private levels must match the counts as count / 5: 0.8 = 4 /
        /// 5 and 0.2 = 1 / 5.
        /// </summary>
        [Foldout("ElectromagneticRelay Params", true)]
        /// <summary>
        /// 物体最终大小。
        /// </summary>
        public float characterScale = 0.6f;
        /// <summary>
        /// 模型最终大小。
        /// </summary>
        public float testScale = 0.7f;
        /// <summary>
        /// 左烧杯的水量
        /// </summary>
        private float _LLevel = 0.8f;
        /// <summary>
        /// 右烧杯的水量
        /// </summary>
        private float _RLevel = 0.2f;
        /// <summary>
        /// 左边烧杯水量的计数
        /// </summary>
        private float _Left = 4;
        /// <summary>
        /// 右边烧杯水量的计数
        /// </summary>
        private float _Right = 1;
        #endregion

        #region 私有字段
        /// <summary>
        /// 左边烧杯的Tweener
        /// </summary>
        private Tweener _LeftT = null;
        /// <summary>
        /// 右边烧杯的Tweener
        /// </summary>
        private Tweener _RightT = null;
        /// <summary>
        /// 表示是否执行水位检测
        /// </summary>
        private bool _IsExcute = false;
        /// <summary>
        /// 模型
        /// </summary>
        private Transform _Test;
        /// <summary>
        /// 电铃
        /// </summary>
        private Transform _DianLu;
        /// <summary>
        /// ABC对象
        /// </summary>
        private Transform _ABC;
        /// <summary>
        /// 操作窗口
        /// </summary>
        private ElectromagneticRelayOperatePanel _OperatePanel;
        #endregion

        #region 按钮逻辑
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
                            // Started by name because the StopCoroutine("Step1") calls in
                            // InitCharacter and ClickBtnRight stop it by that same name.
                            StartCoroutine("Step1");
                            SetObjActive(_DianLu, false);
                            break;
                        case 1:
                            SwitchTagSeq(-1);
                            ResetAnim("step3");
                            PlayAnim("idle", 0f, PlayMode.StopAll);
                            SetObjActive(_ABC, false);
                            SetObjActive(_DianLu, true);
                            break;
                        case 2:
                            // InitCharacter shows every part again, so the beakers are hidden
                            // right after it.
                            InitCharacter();
                            SetObjsActive(shaobei, false);
                            SetObjActive(_ABC, true);
                            PlayAnim("step3", 1f, PlayMode.StopAll);
                            break;
                        default:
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
                        case 0:
                            // Same entry as ClickConcept without InitCharacter: it swaps the test
                            // model for the relay, grows the relay to characterScale and starts
                            // the assembly loop.
                            SetObjActive(_Test, false);
                            SetObjActive(m_Character, true);
                            SetScale(m_Character, Vector3.zero);
                            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack);
                            StartCoroutine("Step1");
                            break;
                        case 1:
                            // The loop must stop before ShowOrHideAll(true), otherwise its next
                            // pass would hide the parts again.
                            StopCoroutine("Step1");
                            SwitchTagSeq(-1);
                            ShowOrHideAll(true);
                            PlayAnim("idle", 0f, PlayMode.StopAll);
                            SetObjsActive(shaobei, false);
                            SetObjActive(_DianLu, true);
                            break;
                        case 2:
                            SwitchTagSeq(-1);
                            SetObjActive(_ABC, true);
                            SetObjActive(_DianLu, false);
                            ResetAnim("step3");
                            PlayAnim("step3", 1f, PlayMode.StopAll);
                            break;
                        default:
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        #endregion

        #region 协程
        /// <summary>
        /// 系列动画
        /// </summary>
        /// <returns></returns>
        private IEnumerator Step1()
        {
            // Endless 12.5 s cycle. It hides every part and tag and shows ban. Every 2.5 s it adds
            // the next group (diancitie, xiantie, tanhuan, chudian) with tag sequence 0 to 3, and
            // after a final 2.5 s it starts over.
            while (true)
            {
                SwitchTagSeq(-1);
                ShowOrHideAll(false);
                SetObjActive(ban, true);
                yield return new WaitForSeconds(2.5f);
                SetObjsActive(diancitie, true);
                SwitchTagSeq(0);
                yield return new WaitForSeconds(2.5f);
                SetObjsActive(xiantie, true);
                SwitchTagSeq(1);
                yield return new WaitForSeconds(2.5f);
                SetObjsActive(tanhuan, true);
                SwitchTagSeq(2);
                yield return new WaitForSeconds(2.5f);
                SetObjsActive(chudian, true);
                SwitchTagSeq(3);
                yield return new WaitForSeconds(2.5f);
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 隐藏或者关闭所有组件。
        /// </summary>
        /// <param name="b"></param>
        private void ShowOrHideAll(bool b = true)
        {
            // Covers all eight part groups, including shaobei and kaiguan, so callers that want
            // those hidden must set them again afterwards, as ClickBtnRight and ClickApp do.
            SetObjActive(ban, b);
            SetObjsActive(diancitie, b);
            SetObjsActive(xiantie, b);
            SetObjsActive(tanhuan, b);
            SetObjsActive(chudian, b);
            SetObjsActive(other, b);
            SetObjsActive(shaobei, b);
            SetObjsActive(kaiguan, b);
        }

        public override void InitCharacter()
        {
            // The loop is stopped and every tween killed first so that late callbacks cannot undo
            // the reset below.
            StopCoroutine("Step1");
            DOKill(m_Character);
            DOKill(_Test);
            _LeftT?.Kill();
            _RightT?.Kill();
            _LeftT = null;
            _RightT = null;
            // The backing fields are reset and then written again through the properties, which
            // pushes 0.8 and 0.2 into the LiquidVolumes. The counts 4 and 1 match these as count /
            // 5.
            _LLevel = 0.8f;
            _RLevel = 0.2f;
            _Left = 4;
            _Right = 1;
            LLevel = _LLevel;
            RLevel = _RLevel;
            // Clearing _IsExcute stops Update from requesting up or down outside App.
            _IsExcute = false;
            SwitchTagSeq(-1);
            CloseUIView(UIPanelName.OperatePanel);
            CloseUIView(UIPanelName.TipPanel);

            SetMonoEnabled(up, false);
            SetMonoEnabled(down, false);
            SetObjActive(_DianLu, false);
            SetObjActive(_ABC, false);

            ShowOrHideAll(true);
            ResetAllAnim();
            ResetAnim("idle");
            PlayAnim("idle", 0f, PlayMode.StopAll);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(m_Character, false);
            SetObjActive(_Test, true);
            SetScale(_Test, Vector3.zero);
            DOScale(_Test, testScale, 0.4f)?.SetEase(Ease.OutBack);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(_Test, false);
            SetObjActive(m_Character, true);
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack);
            StartCoroutine("Step1");
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Set after InitCharacter, which clears it, so Update starts driving up and down from
            // the right level.
            _IsExcute = true;
            SetObjActive(_Test, false);
            SetObjsActive(kaiguan, false);
            SetObjActive(m_Character, true);
            SetObjActive(_ABC, true);
            SetScale(m_Character, Vector3.zero);
            // The operate panel opens only when the grow-in tween completes. The null-conditional
            // chain skips both the ease and this callback if DOScale returns null.
            DOScale(m_Character, characterScale, 0.4f)?.SetEase(Ease.OutBack)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
            PlayAnim("up", 1f, PlayMode.StopSameLayer);
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        protected override void ClickOpen()
        {
            // Moves one unit of water right. For example, counts 4 and 1 become 3 and 2, and the
            // jia events then tween LLevel to 0.6 and RLevel to 0.4. The upper bound comes from
            // JiaEnd, which disables OpenBtn once _Right reaches 5.
            _Right++;
            _Left--;
            ResetAnim("jia");
            PlayAnim("jia", 1f, PlayMode.StopSameLayer);
        }

        protected override void ClickClose()
        {
            // Reverse of ClickOpen. For example, counts 3 and 2 become 4 and 1, and the jian
            // events tween RLevel to 0.2 and then LLevel to 0.8.
            _Right--;
            _Left++;
            ResetAnim("jian");
            PlayAnim("jian", 1f, PlayMode.StopSameLayer);
        }
        #endregion

        #region 重写方法
        protected override void OnStart()
        {
            _OperatePanel = this.GetUIViewT<ElectromagneticRelayOperatePanel>(UIPanelName.OperatePanel);
            _Test = GetAssignChild("test");
            _DianLu = GetAssignChild("dian");
            _ABC = GetAssignChild("abc");

            // jia and jian go on layer 2 and up and down on layer 3, so Update's StopSameLayer
            // plays of up or down do not cut off a running jia or jian clip.
            SetAnimLayer("jia", 2);
            SetAnimLayer("jian", 2);
            SetAnimLayer("down", 3);
            SetAnimLayer("up", 3);

            // Event order inside each clip: jia lowers the left beaker at its start and fills the
            // right at 2 s. jian drains the right at 1 s and fills the left at 3 s. Both clips
            // report to the panel at their end.
            AddAnimStartEvent("jia", JiaStart);
            AddAnimEvent("jia", 2f, Jia);
            AddAnimEndEvent("jia", JiaEnd);
            AddAnimEvent("jian", 1f, JianStart);
            AddAnimEvent("jian", 3f, Jian);
            AddAnimEndEvent("jian", JianEnd);

            PlayAnim("idle", 0f, PlayMode.StopSameLayer);
            SetMonoEnabled(up, false);
            SetMonoEnabled(down, false);
            SetObjActive(_DianLu, false);
            SetObjActive(_ABC, false);
            SetObjActive(m_Character, false);
        }

        private void Update()
        {
            if (_IsExcute)
            {
                // The threshold 0.6 equals a count of 3 (3 / 5). While a tween runs, the switch
                // happens when the moving level crosses 0.6, not when the count changes. The clip
                // is requested every frame while _IsExcute is set.
                if (right && right.level >= 0.6f)
                {
                    PlayAnim("down", 1f, PlayMode.StopSameLayer);
                }
                else
                {
                    PlayAnim("up", 1f, PlayMode.StopSameLayer);
                }
            }
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }

        private void JiaStart()
        {
            _LeftT?.Kill();
            // The counts are floats, so _Left / 5 is float division; for example, 3 / 5 gives 0.6,
            // reached over 1 s. The previous tween is killed first so that two tweens never write
            // LLevel at once.
            _LeftT = DOTween.To(() => LLevel, p => LLevel = p, _Left / 5, 1f);
        }

        private void Jia()
        {
            _RightT?.Kill();
            _RightT = DOTween.To(() => RLevel, p => RLevel = p, _Right / 5, 1f);
        }

        private void JiaEnd()
        {
            // Btn1 is shown again here because the panel hides it when OpenBtn or CloseBtn is
            // clicked.
            if (_OperatePanel)
            {
                _OperatePanel.EnableBtn();
            }
            // At 5 the left level has been tweened to 0. Tip 1 opens and only OpenBtn is disabled,
            // while CloseBtn keeps its current interactable state.
            if (_Right == 5)
            {
                OpenUIView(UIPanelName.TipPanel, 1);
                if (_OperatePanel)
                {
                    _OperatePanel.DisableJia();
                }
            }
            else if (_OperatePanel)
            {
                _OperatePanel.EnableJia();
                _OperatePanel.EnableJian();
            }

        }

        private void JianStart()
        {
            _RightT?.Kill();
            _RightT = DOTween.To(() => RLevel, p => RLevel = p, _Right / 5, 1f);
        }

        private void Jian()
        {
            _LeftT?.Kill();
            _LeftT = DOTween.To(() => LLevel, p => LLevel = p, _Left / 5, 1f);
        }

        private void JianEnd()
        {
            if (_OperatePanel)
            {
                _OperatePanel.EnableBtn();
            }
            // Mirror of JiaEnd: at 0 the right level is 0, tip 0 opens and only CloseBtn is
            // disabled.
            if (_Right == 0)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                if (_OperatePanel)
                {
                    _OperatePanel.DisableJian();
                }
            }
            else if (_OperatePanel)
            {
                _OperatePanel.EnableJia();
                _OperatePanel.EnableJian();
            }
        }
        #endregion
    }
}
