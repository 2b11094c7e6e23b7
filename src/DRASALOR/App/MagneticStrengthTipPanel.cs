/*
 * Displays a single integer in a text and can animate it from its current value to a target. The
 * Num setter updates the stored value and the text together, and the tween writes every step
 * through that setter. InitPanel stops any running tween and resets to 0, and OnStart caches the
 * text and hides the panel.
 */
using UnityEngine.UI;
using DRASALOR.Core;
using DG.Tweening;

namespace DRASALOR.App
{

    public class MagneticStrengthTipPanel : PhysicsUIBase
    {
        //数值
        private int _Num;
        //数值文本
        private Text _NumTxt;
        //数值缓动
        private Tweener _NumTweener;

        /// <summary>
        /// 数值 提供给外界
        /// </summary>
        public int Num
        {
            get { return _Num; }
            set
            {
                _Num = value;
                //替换数值文本
                SetText(_NumTxt, _Num.ToString());
            }
        }

        /// <summary>
        /// 设置数值文本
        /// </summary>
        /// <param name="num">数值</param>
        /// <param name="duration">缓动时间</param>
        /// <param name="delay">延迟时间</param>
        public void SetNumTxt(int num, float duration, float delay = 0)
        {
            _NumTweener?.Kill();
            // The tween interpolates between ints, so the text counts through whole numbers, for
            // example 0 up to 10 over the duration. The previous tween is killed first so two
            // tweens never write Num at once.
            _NumTweener = DOTween.To(() => { return Num; }, (int x) =>
            {
                Num = x;
            }, num, duration).SetDelay(delay);
        }

        /// <summary>
        /// 初始化面板
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _NumTweener?.Kill();
            _NumTweener = null;
            Num = 0;
        }

        /// <summary>
        /// 缓存赋值
        /// </summary>
        protected override void OnStart()
        {
            _NumTxt = this.GetAssignChildT<Text>("NumTxt", true);
            SetActive(false);
        }
    }
}
