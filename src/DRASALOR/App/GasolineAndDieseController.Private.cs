/*
 * Drives the looping four-clip cycle of the engine model and connects clip endings to the operate
 * panel. Zhuan plays xiqi, yasuo, zuogong and paiqi in turn on the character's own animation,
 * waiting _Time after each one. It keeps looping until a caller stops all coroutines. OpenAnim
 * starts the loop. OnStart computes _Time and registers end callbacks on the four qy clips, so the
 * panel's Btn1 comes back after a clip started by YunXing finishes.
 */
using System.Collections;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    ///     汽油柴油机私有方法和字段
    /// </summary>
    public partial class GasolineAndDieseController
    {
        /// <summary>
        /// Seconds each Zhuan phase lasts; OnStart sets it.
        /// </summary>
        private float _Time;
        private GasolineAndDieseOperatePanel _OperatePanel;

        /// <summary>
        /// Each phase resets its clip before playing it, and stops it before the next phase begins.
        /// </summary>
        private IEnumerator Zhuan()
        {
            while (true)
            {
                ResetAnim("xiqireset");
                PlayAnim("xiqi", 0.1f);
                yield return new WaitForSeconds(_Time);
                StopAnim("xiqi");
                ResetAnim("yasuoreset");
                PlayAnim("yasuo", 0.1f);
                yield return new WaitForSeconds(_Time);
                StopAnim("yasuo");
                ResetAnim("zuogongreset");
                PlayAnim("zuogong", 0.1f);
                yield return new WaitForSeconds(_Time);
                StopAnim("zuogong");
                ResetAnim("paiqireset");
                PlayAnim("paiqi", 0.1f);
                yield return new WaitForSeconds(_Time);
            }
        }

        protected override void OpenAnim()
        {
            base.OpenAnim();

            StartCoroutine("Zhuan");
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
            SwitchTagSeq(1);
        }
    }

    /// <summary>
    ///     汽油柴油机生命周期
    /// </summary>
    public partial class GasolineAndDieseController
    {
        protected override void OnStart()
        {
            // This is the clip length divided by 0.1, the same factor passed to PlayAnim for these
            // clips, so a 0.5 s xiqi clip gives a 5 s wait per phase.
            _Time = GetAnimLength("xiqi") / 0.1f;
            _OperatePanel = this.GetUIViewT<GasolineAndDieseOperatePanel>(UIPanelName.OperatePanel, true);
            // YunXing hides Btn1 when it starts a qy clip, and each callback shows it again when
            // that clip ends. The check skips a panel that was not found or has been destroyed.
            m_Animation.AddClipEndCallback("qyxiqi", () =>
                {
                    if (_OperatePanel)
                        _OperatePanel.Show(true);
                })
                .AddClipEndCallback("qyyasuo", () =>
                {
                    if (_OperatePanel)
                        _OperatePanel.Show(true);
                })
                .AddClipEndCallback("qypaiqi", () =>
                {
                    if (_OperatePanel)
                        _OperatePanel.Show(true);
                })
                .AddClipEndCallback("qyzuogong", () =>
                {
                    if (_OperatePanel)
                        _OperatePanel.Show(true);
                });


            SetObjActive(xijie, false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
    }
}
