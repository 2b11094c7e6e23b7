/*
 * Private animation logic for the heat-machine model. Zhuan loops four clips on the separate
 * reJiAnim Animation, waiting _Time between them, and exits at once if reJiAnim is not assigned.
 * App waits for app1 to finish before switching to app2 and the second tip. OnStart sets _Time and
 * hides the optional parts.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    ///     热机
    /// </summary>
    public partial class HeatMachineController
    {
        private float _Time;

        private IEnumerator App()
        {
            // Divides by 0.2, the factor OnApp passes when it plays app1, so the wait covers that
            // playback.
            yield return new WaitForSeconds(GetAnimLength("app1")/0.2f);
            PlayAnim("app2", 2f);
            OpenUIView(UIPanelName.TipPanel,1);
        }
        private IEnumerator Zhuan()
        {
            if (!reJiAnim)
                yield break;
            while (true)
            {
                ResetAnim(reJiAnim, "xiqireset");
                PlayAnim(reJiAnim, "xiqi", 0.1f);
                yield return new WaitForSeconds(_Time);
                StopAnim(reJiAnim, "xiqi");
                ResetAnim(reJiAnim, "yasuoreset");
                PlayAnim(reJiAnim, "yasuo", 0.1f);
                yield return new WaitForSeconds(_Time);
                StopAnim(reJiAnim, "yasuo");
                ResetAnim(reJiAnim, "zuogongreset");
                PlayAnim(reJiAnim, "zuogong", 0.1f);
                yield return new WaitForSeconds(_Time);
                StopAnim(reJiAnim, "zuogong");
                ResetAnim(reJiAnim, "paiqireset");
                PlayAnim(reJiAnim, "paiqi", 0.1f);
                yield return new WaitForSeconds(_Time);
            }
        }


        protected override void OpenAnim()
        {
            PlayAnim("che");
            base.OpenAnim();
        }
    }

    /// <summary>
    ///     热机 生命周期
    /// </summary>
    public partial class HeatMachineController
    {
        protected override void OnStart()
        {
            // _Time stays zero when reJiAnim is missing, and in that case Zhuan exits before it
            // uses _Time.
            if (reJiAnim)
                _Time = GetAnimLength(reJiAnim, "xiqi")/0.1f;

            SetObjActive(jiujing, false);
            SetObjActive(zhengqiji, false);
            SetObjActive(neiranji, false);
            SetObjActive(tu, false);
            SetObjActive(UI,false);
        }
    }
}
