/*
 * Runs a scene in which a hook (gou) is tweened from its starting spot to one of two marked
 * positions, with scene objects switched on and off to match, and ties this to an operate panel's
 * toggles and buttons and a show panel's text. ShiYong and BuShiYong move the hook and record
 * which position it reached. F10, F20 and F40 then pick an animation for that position and decide
 * which of the panel's second-group toggles is locked. Pause takes the same names those animations
 * use, records which h and s choice was reached, and writes fixed values and a conclusion index to
 * the show panel. InitCharacter resets all of this state, and OnStart must run first because it
 * stores the hook's starting position and fetches both panels.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 力的合成与分解省功
    /// </summary>
    public class ProvincialWorkController : PhysicsCharacterBase
    {
        #region 公开变量
        [Foldout("对象", true)]
        public GameObject heiban;     /// 黑板
        public GameObject xij1;       /// 右手抓
        public GameObject xij2;       /// 左手抓
        public GameObject bushiyong;  /// 手绑着不使用
        /// <summary>
        /// Always switched together through SetObjsActive; they are shown only once the hook has
        /// arrived at weizhi1.
        /// </summary>
        public GameObject[] shiyong;  /// 杆子的位置1
        public GameObject touming;    /// 透明
        public Transform weizhi1;     /// 位置1
        public Transform weizhi2;     /// 位置2

        /// <summary>
        /// The transform that every move tweens; its starting local position is saved in
        /// _LunHuaOriginalPos.
        /// </summary>
        public Transform gou;         /// 勾
        #endregion

        #region 私有变量
        /// <summary>
        /// The three h flags act as one choice: each Pause case for h sets its own flag and clears
        /// the other two, so at most one is true, and only InitCharacter clears all three.
        /// </summary>
        private bool _IsH10;
        private bool _IsH20;
        private bool _IsH40;
        /// <summary>
        /// The s counterpart of the h flags, kept the same way by the s cases of Pause.
        /// </summary>
        private bool _IsS10;
        private bool _IsS20;
        private bool _IsS40;
        /// <summary>
        /// Set true only when the tween to weizhi1 completes, so while the hook is moving both
        /// position flags are false and the F methods play no animation.
        /// </summary>
        private bool _IsWeiZhi1;      /// 之前在位置1
        private bool _IsWeiZhi2;      /// 之前在位置2
        /// <summary>
        /// Captured from gou in OnStart; the return tweens and InitCharacter send the hook back
        /// here, and it stays at its default of zero when gou is missing at start.
        /// </summary>
        private Vector3 _LunHuaOriginalPos;
        private PhysicsReplaceShowPanel _ShowPanel;
        private ProvincialWorkOperatePanel _OperatePanel;
        #endregion

        #region 自定义函数(按钮点击事件回调)
        /// <summary>
        /// Each case makes its own flag the only true one in its group. If the show panel exists,
        /// it compares with the other group: the same suffix passes 0 to SetJieLun, a different
        /// suffix passes 1, and nothing set on the other side leaves the conclusion unchanged.
        /// Example: "s20" after "h40" finds _IsH40 true, calls SetJieLun(1), then writes the h=0.2
        /// strings to slot 0. h cases write slot 1, s cases slot 0, and an unknown name does
        /// nothing.
        /// </summary>
        public void Pause(string name)
        {
            switch (name)
            {
                // h10
                case "h10":
                    _IsH10 = true;
                    _IsH20 = false;
                    _IsH40 = false;
                    if (_ShowPanel)
                    {
                        if (_IsS10)
                            _ShowPanel.SetJieLun(0);
                        else if (_IsS20 || _IsS40)
                            _ShowPanel.SetJieLun(1);
                        // The strings are fixed, and the product in the last one follows from the
                        // first two: 0.37 × 0.2 = 0.074.
                        _ShowPanel.SetString(1, new string[] { "F′=0.37", "s=0.2", "0.1", "W2=F′s=0.074" });
                    }
                    break;
                // h20
                case "h20":
                    _IsH10 = false;
                    _IsH20 = true;
                    _IsH40 = false;
                    if (_ShowPanel)
                    {
                        if (_IsS20)
                            _ShowPanel.SetJieLun(0);
                        else if (_IsS10 || _IsS40)
                            _ShowPanel.SetJieLun(1);
                        _ShowPanel.SetString(1, new string[] { "F′=0.37", "s=0.4", "0.2", "W2=F′s=0.148" });
                    }
                    break;
                // h40
                case "h40":
                    _IsH10 = false;
                    _IsH20 = false;
                    _IsH40 = true;
                    if (_ShowPanel)
                    {
                        if (_IsS40)
                            _ShowPanel.SetJieLun(0);
                        else if (_IsS20 || _IsS10)
                            _ShowPanel.SetJieLun(1);
                        _ShowPanel.SetString(1, new string[] { "F′=0.37", "s=0.8", "0.4", "W2=F′s=0.296" });
                    }
                    break;
                // s10
                case "s10":
                    _IsS10 = true;
                    _IsS20 = false;
                    _IsS40 = false;
                    if (_ShowPanel)
                    {
                        if (_IsH10)
                            _ShowPanel.SetJieLun(0);
                        else if (_IsH20 || _IsH40)
                            _ShowPanel.SetJieLun(1);
                        // Here the product is 0.49 × 0.1 = 0.049; the s cases fill the other slot
                        // with F and h values.
                        _ShowPanel.SetString(0, new string[] { "F=0.49", "h=0.1", "0.1", "W1=Fh=0.049" });
                    }
                    break;
                // s20
                case "s20":
                    _IsS10 = false;
                    _IsS20 = true;
                    _IsS40 = false;
                    if (_ShowPanel)
                    {
                        if (_IsH20)
                            _ShowPanel.SetJieLun(0);
                        else if (_IsH10 || _IsH40)
                            _ShowPanel.SetJieLun(1);
                        _ShowPanel.SetString(0, new string[] { "F=0.49", "h=0.2", "0.2", "W1=Fh=0.098" });
                    
                    }
                    break;
                // s40
                case "s40":
                    _IsS10 = false;
                    _IsS20 = false;
                    _IsS40 = true;
                    if (_ShowPanel)
                    {
                        if (_IsH40)
                            _ShowPanel.SetJieLun(0);
                        else if (_IsH20 || _IsH10)
                            _ShowPanel.SetJieLun(1);
                        _ShowPanel.SetString(0, new string[] { "F=0.49", "h=0.4", "0.4", "W1=Fh=0.196" });
                    }
                    break;
            }
        }

        /// <summary>
        /// The name argument is ignored; this only shows the two panel buttons again after an F
        /// method has hidden them.
        /// </summary>
        public void Finish(string name)
        {
            if (_OperatePanel)
            {
                _OperatePanel.Show1(true);
                _OperatePanel.Show2(true);
            }
        }

        /// <summary>
        /// Nothing happens when isF is false. Otherwise it hides both buttons, clears and
        /// re-enables the other two second-group toggles, and disables toggle 0, so the current
        /// choice can't be picked twice.
        /// </summary>
        public void F10(bool isF)
        {
            if (isF)
            {
                if (_OperatePanel)
                {
                    _OperatePanel.Show1(false);
                    _OperatePanel.Show2(false);

                    _OperatePanel.E2();
                    _OperatePanel.E3();
                    _OperatePanel.D1();
                }

                // Position 1 plays the h clip and position 2 plays the s clip; if the hook has not
                // arrived anywhere, no clip plays.
                if (_IsWeiZhi1)
                    PlayAnim("h10", 0.5f);
                else if (_IsWeiZhi2)
                    PlayAnim("s10", 0.5f);
            }
        }
        public void F20(bool isF)
        {
            if (isF)
            {
                if (_OperatePanel)
                {
                    _OperatePanel.Show1(false);
                    _OperatePanel.Show2(false);

                    _OperatePanel.E1();
                    _OperatePanel.E3();
                    _OperatePanel.D2();
                }

                // StopAllAnim runs before the new clip so that a clip still running from an
                // earlier choice does not carry on.
                if (_IsWeiZhi1)
                {
                    StopAllAnim();
                    PlayAnim("h20", 0.5f);
                }
                else if (_IsWeiZhi2)
                {
                    StopAllAnim();
                    PlayAnim("s20", 0.5f);
                }
            }
        }
        public void F40(bool isF)
        {
            if (isF)
            {
                if (_OperatePanel)
                {
                    _OperatePanel.Show1(false);
                    _OperatePanel.Show2(false);

                    _OperatePanel.E1();
                    _OperatePanel.E2();
                    _OperatePanel.D3();
                }

                if (_IsWeiZhi1)
                {
                    StopAllAnim();
                    PlayAnim("h40", 0.5f);
                }
                else if (_IsWeiZhi2)
                {
                    StopAllAnim();
                    PlayAnim("s40", 0.5f);
                }
            }
        }

        /// <summary>
        /// Both branches hide the grips, show touming and reset the second toggle group while the
        /// 2.5-second move runs.
        /// </summary>
        public void ShiYong(bool isU)
        {
            if (_OperatePanel)
            {
                _OperatePanel.Show1(false);
                _OperatePanel.Show2(false);
                _OperatePanel.R();
            }

            SetObjActive(touming, true);
            SetObjActive(xij1, false);
            SetObjActive(xij2, false);
            if (isU)
            {
                // Leaving position 2 hides bushiyong only when the hook was actually there.
                if (_IsWeiZhi2)
                    SetObjActive(bushiyong, false);

                _IsWeiZhi2 = false;
                // If weizhi1 or gou is missing, no tween starts, so touming stays shown and the
                // panel buttons stay hidden.
                if (weizhi1 && gou)
                {
                    // DOKill(false) stops any move already running without jumping it to its end,
                    // so a repeated click starts again from wherever the hook is.
                    gou.DOKill(false);
                    gou.DOLocalMove(weizhi1.localPosition, 2.5f).OnComplete(() =>
                    {
                        // Position 1 becomes current only here, after arrival, together with the
                        // grip, the shiyong objects and both buttons.
                        _IsWeiZhi1 = true;
                        SetObjActive(xij1, true);
                        SetObjsActive(shiyong, true);
                        SetObjActive(touming, false);
                        if (_OperatePanel)
                        {
                            _OperatePanel.Show1(true);
                            _OperatePanel.Show2(true);
                        }
                    });
                }
            }
            else
            {
                // Returning clears both positions at once, before the move. When it completes,
                // only button 1 comes back and the grips stay hidden.
                _IsWeiZhi1 = false;
                _IsWeiZhi2 = false;
                SetObjsActive(shiyong, false);
                if (gou)
                {
                    gou.DOKill(false);
                    gou.DOLocalMove(_LunHuaOriginalPos, 2.5f).OnComplete(() =>
                    {
                        if (_OperatePanel)
                            _OperatePanel.Show1(true);
                    });
                }
            }
        }
        
        /// <summary>
        /// Mirrors ShiYong for weizhi2, xij2 and bushiyong.
        /// </summary>
        public void BuShiYong(bool isU)
        {
            if (_OperatePanel)
            {
                _OperatePanel.R();
                _OperatePanel.Show1(false);
                _OperatePanel.Show2(false);
            }

            SetObjActive(touming, true);
            SetObjActive(xij1, false);
            SetObjActive(xij2, false);
            if (isU)
            {
                // shiyong is hidden only if the hook was at position 1.
                if (_IsWeiZhi1)
                    SetObjsActive(shiyong, false);

                _IsWeiZhi1 = false;

                if (weizhi2 && gou)
                {
                    gou.DOKill(false);
                    gou.DOLocalMove(weizhi2.localPosition, 2.5f).OnComplete(() =>
                    {
                        _IsWeiZhi2 = true;
                        SetObjActive(xij2, true);
                        SetObjActive(bushiyong, true);
                        SetObjActive(touming, false);
                        if (_OperatePanel)
                        {
                            _OperatePanel.Show1(true);
                            _OperatePanel.Show2(true);
                        }
                    });
                }
            }
            else
            {
                _IsWeiZhi1 = false;
                _IsWeiZhi2 = false;
                SetObjActive(bushiyong, false);
                if (gou)
                {
                    gou.DOKill(false);
                    gou.DOLocalMove(_LunHuaOriginalPos, 2.5f).OnComplete(() =>
                    {
                        if (_OperatePanel)
                            _OperatePanel.Show1(true);
                    });
                }
            }
        }
        #endregion

        #region 重写函数
        /// <summary>
        /// Under Concept, progress 0 to 3 picks a step clip, and other values do nothing.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                // 点击引言
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                // 点击概念规律
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step1", 1);
                            break;
                        case 1:
                            PlayAnim("step2");
                            break;
                        case 2:
                            PlayAnim("step3");
                            break;
                        case 3:
                            // InitCharacter hides the blackboard, so it is switched back on before
                            // step4 plays.
                            InitCharacter();
                            SetObjActive(heiban, true);
                            PlayAnim("step4");
                            break;
                    }
                    break;
            }
        }
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                // 点击概念规律
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // Unlike the left button, the right button also turns on the
                            // blackboard at progress 0.
                            SetObjActive(heiban, true);
                            PlayAnim("step1", 1);
                            break;
                        case 1:
                            PlayAnim("step2");
                            break;
                        case 2:
                            PlayAnim("step3");
                            break;
                        case 3:
                            PlayAnim("step4");
                            break;
                    }
                    break;
                // 点击生活应用
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// 初始化人物
        /// </summary>
        public override void InitCharacter()
        {
            // Tweens are killed before gou is snapped back, so that a running move cannot pull it
            // away afterwards.
            m_Character.DOKill(false);
            gou.DOKill(false);
            _IsH10 = false;
            _IsH20 = false;
            _IsH40 = false;
            _IsS10 = false;
            _IsS20 = false;
            _IsS40 = false;
            _IsWeiZhi1 = false;
            _IsWeiZhi2 = false;
            SetLocalPos(gou, _LunHuaOriginalPos);
            SetObjsActive(shiyong, false);
            SetObjActive(bushiyong, false);
            SetObjActive(heiban, false);  /// 所有物体隐藏
            SetObjActive(touming, false);
            // Both grips are shown here; ClickApp hides them again right after calling this
            // method.
            SetObjActive(xij1, true);
            SetObjActive(xij2, true);

            if (_OperatePanel)
                _OperatePanel.ClosePanel();

            StopAllAnim();  /// 动画 就停在第一帧状态
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("normal");
            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(heiban, true);  /// 黑板
            PlayAnim("step1", 1);
            DOShowCharacter();
        }

        /// <summary>
        /// Starts the operate view with grips, shiyong and bushiyong hidden and touming shown.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(xij1, false);
            SetObjActive(xij2, false);
            SetObjsActive(shiyong, false);
            SetObjActive(bushiyong, false);
            SetObjActive(touming, true);
            ResetAnim("idle");
            // The operate panel opens only when the character's show tween completes; if
            // DOShowCharacter returns null, the ?. skips OnComplete and the panel does not open.
            DOShowCharacter()?.OnComplete(() =>
            {
                if (_OperatePanel)
                    _OperatePanel.OpenPanel();
            });
        }


        protected override void OpenAnim()
        {
            // Plays the normal clip before the base opening runs.
            PlayAnim("normal");
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            if (gou)
                _LunHuaOriginalPos = gou.localPosition;

            /// 获取实验操作面板
            _OperatePanel = GetUIViewT<ProvincialWorkOperatePanel>(UIPanelName.OperatePanel, true);

            _ShowPanel = GetUIViewT<PhysicsReplaceShowPanel>(UIPanelName.ShowPanel, true);

            SetObjsActive(shiyong, false);
            SetObjActive(bushiyong, false);
            /// 所有物体隐藏
            SetObjActive(heiban, false);
            SetObjActive(touming, false);
        }
        #endregion
    }
}
