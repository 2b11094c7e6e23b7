/*
 * Toggles a child panel named BG between hidden (scale 0) and shown (scale 1) with a 0.4-second
 * back-eased scale tween. Start collapses it first, and close only collapses a panel that is open.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.App;

public class BalanceExtendUI : MonoBehaviour
{
    bool _isfamaUIExtend;
    Transform _famaExtendUIbg;

    DG.Tweening.Tweener uiScaleTween;//ui伸缩动画
    void Start()
    {
        _famaExtendUIbg = transform.Find("BG");
        _famaExtendUIbg.localScale = Vector3.zero;
    }

    public void famaBtnClick()
    {
        // Clicks during a running tween are ignored, which keeps the extended flag in step with
        // the panel's visible state.
        if (uiScaleTween != null && uiScaleTween.IsPlaying())
        {
            return;
        }
        if (_isfamaUIExtend)
        {
            uiScaleTween = _famaExtendUIbg.DOScale(0, 0.4f).SetEase(Ease.InBack);
        }
        else
        {
            uiScaleTween = _famaExtendUIbg.DOScale(1, 0.4f).SetEase(Ease.OutBack);
        }
        _isfamaUIExtend = !_isfamaUIExtend;
    }

    public void close()
    {
        if (_isfamaUIExtend)
            famaBtnClick();
    }
}
