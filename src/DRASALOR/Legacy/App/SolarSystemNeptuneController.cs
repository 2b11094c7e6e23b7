/*
 * Moves a character forward and back through the "diman" and "neihe" clips and their "Back"
 * counterparts. Only the step handlers and OnStart are overridden. Most steps begin with
 * StopAllCoroutines, so a tag coroutine left over from an earlier step cannot finish after the new
 * one has started. Each step then takes one of two paths. If the opposite-direction clip is still
 * playing, its speed is flipped to the negated fast speed and the tag is switched directly.
 * Otherwise the step's own clip starts and its tag is shown through a ShowTagBack or ShowTagSeq
 * coroutine.
 */
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    /// <summary>海王星角色</summary>
    public class SolarSystemNeptuneController : SolarSystemCharacterBase
    {
        /// <summary>
        /// Step 0 undoes "diman" and step 1 undoes "neihe". Any other step value does nothing.
        /// </summary>
        protected override void ShowStruLeft(int step)
        {
            switch (step)
            {
                case 0://地蔓相位
                    StopAllCoroutines();
                    //播放前保证正播
                    if (IsPlaying("diman"))
                    {
                        SetAnimSpeed("diman", -m_FastAnimSpeed);
                        SwitchTagBack(0);
                    }
                    else
                    {
                        PlayAnim("dimanBack", 1);
                        StartCoroutine(ShowTagBack(0));
                    }
                    break;
                case 1://内核相位
                    StopAllCoroutines();
                    //播放前保证正播
                    if (IsPlaying("neihe"))
                    {
                        SetAnimSpeed("neihe", -m_FastAnimSpeed);
                        SwitchTagBack(1);
                    }
                    else
                    {
                        PlayAnim("neiheBack", 1);
                        StartCoroutine(ShowTagBack(1));
                    }
                    break;
            }
        }
        /// <summary>
        /// Step 0 unwinds both clip families together. ShowTagSeq(0) runs as a coroutine while
        /// "neihe" is reversed or "neiheBack" plays at speed 2, and "dimanBack" plays at speed 1.
        /// </summary>
        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                case 0://外核
                    StopAllCoroutines();
                    //切换播放时处理完其他动画标签
                    StartCoroutine(ShowTagSeq(0));
                    if (IsPlaying("neihe"))
                    {
                        //播放前保证正播
                        SetAnimSpeed("neihe", -m_FastAnimSpeed);
                    }
                    else
                    {
                        PlayAnim("neiheBack", 2);
                    }
                    PlayAnim("dimanBack", 1);
                    break;
                case 1://地蔓
                    StopAllCoroutines();
                    if (IsPlaying("dimanBack"))
                    {
                        SetAnimSpeed("dimanBack", -m_FastAnimSpeed);
                        SwitchTagSeq(1);
                    }
                    else
                    {
                        PlayAnim("diman", 1);
                        StartCoroutine(ShowTagSeq(1));
                    }
                    break;
                case 2://内核
                    // A "diman" still playing is pushed forward at the fast speed, not reversed,
                    // because this step continues in the same direction into "neihe".
                    if (IsPlaying("diman"))
                    {
                        SetAnimSpeed("diman", m_FastAnimSpeed);
                    }
                    StopAllCoroutines();
                    if (IsPlaying("neiheBack"))
                    {
                        SetAnimSpeed("neiheBack", -m_FastAnimSpeed);
                        SwitchTagSeq(2);
                    }
                    else
                    {
                        PlayAnim("neihe", 1);
                        StartCoroutine(ShowTagSeq(2));
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the "neihe" pair gets layer 1. No layer is set here for the "diman" clips, which
        /// step 0 plays at the same time.
        /// </summary>
        protected override void OnStart()
        {
            SetAnimLayer("neihe", 1);
            SetAnimLayer("neiheBack", 1);
        }
    }
}
