/*
 * Flips Btn1's flag and animates its BG: it grows from zero to full size with an overshoot ease,
 * or shrinks to zero. Killing running tweens first keeps an opposite tween from fighting it.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

#pragma warning disable 0618

namespace DRASALOR.App
{
    /// <summary>
    ///     应用界面
    /// </summary>
    public partial class GasolineAndDieseOperatePanel
    {
        private void ToggleBtn1Bg()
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
        }
    }
}
