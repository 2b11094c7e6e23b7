/*
 * Operate panel with Btn1, whose BG child scales in and out on each click, plus a set of SToggle
 * children. Show sets Btn1 active or inactive. InitPanel turns everything off but leaves Btn1
 * visible. OnStart looks up the children, hooks the click and hides the panel.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
using static DRASALOR.Core.TransformEx;

#pragma warning disable 0618

namespace DRASALOR.App
{
    /// <summary>
    ///     应用界面
    /// </summary>
    public partial class GasolineAndDieseOperatePanel : PhysicsUIBase
    {
        private bool _Btn1Flag;
        private Button _Btn1;
        private Transform _Btn1Bg;
        private SToggle[] _Toggles;

        /// <summary>
        /// Called with no argument it hides Btn1; the engine controller does this while a qy clip
        /// plays.
        /// </summary>
        public void Show(bool isActive = false)
        {
            SetObjActive(_Btn1, isActive);
        }
    }

    /// <summary>
    ///     应用界面 方法集
    /// </summary>
    public partial class GasolineAndDieseOperatePanel
    {
        public override void InitPanel(params object[] objs)
        {
            _Btn1Bg.DOKill();

            _Btn1Flag = false;
            _Toggles.ForEach((i, p) => { p.IsOn = false; });
            // Zeroing the scale matches the cleared flag, so the next click grows BG from zero.
            SetScale(_Btn1Bg, Vector3.zero);
            SetObjActive(_Btn1, true);
        }
    }

    /// <summary>
    ///     应用界面 生命周期
    /// </summary>
    public partial class GasolineAndDieseOperatePanel
    {
        protected override void OnStart()
        {
            // true includes inactive children.
            _Toggles = GetComponentsInChildren<SToggle>(true);
            _Btn1 = this.GetAssignChildT<Button>("Btn1");

            if (_Btn1)
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");


            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                _Btn1Bg.DOKill();
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1).SetEase(Ease.OutBack);
                }

                else
                {
                    DOScale(_Btn1Bg, 0).SetEase(Ease.InBack);
                }
            });

            SetActive(false);
        }
    }
}
