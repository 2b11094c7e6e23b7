/*
 * Jupiter model, which splits three parts with forward/back clip pairs (diman/dimanBack,
 * waihe/waiheBack, neihe/neiheBack) instead of an "open" clip. A step either reverses a clip still
 * playing and switches tags at once, or plays the paired clip and switches tags after the
 * ShowTagSeq/ShowTagBack delay. Right steps 1-3 open one part each, step 4 closes all three, and
 * step 5 stops everything and restores the recorded transforms. Left steps 0-2 close one part each
 * and step 3 reopens all three.
 */
using DG.Tweening;

namespace DRASALOR.Legacy.App
{
    public class SolarSystemJupiterController : SolarSystemCharacterBase
    {
        protected override void ShowStruLeft(int step)
        {
            switch (step)
            {
                default:
                    break;
                case 0:
                    // Drops any pending tag switch. A part still opening is reversed from where it
                    // is, so the tag switches now; otherwise the back clip plays and the tag
                    // follows after the delay.
                    StopAllCoroutines();
                    if (IsPlaying("diman"))
                    {
                        SetAnimSpeed("diman", -m_FastAnimSpeed);
                        SwitchTagBack(0);
                    }
                    else
                    {
                        PlayAnim("dimanBack", 1f);
                        StartCoroutine(ShowTagBack(0));
                    }

                    break;
                case 1:
                    StopAllCoroutines();
                    if (IsPlaying("waihe"))
                    {
                        SetAnimSpeed("waihe", -m_FastAnimSpeed);
                        SwitchTagBack(1);
                    }
                    else
                    {
                        PlayAnim("waiheBack", 1f);
                        StartCoroutine(ShowTagBack(1));
                    }

                    break;
                case 2:
                    StopAllCoroutines();
                    if (IsPlaying("neihe"))
                    {
                        SetAnimSpeed("neihe", -m_FastAnimSpeed);
                        SwitchTagBack(2);
                    }
                    else
                    {
                        PlayAnim("neiheBack", 1f);
                        StartCoroutine(ShowTagBack(2));
                    }

                    break;
                case 3:
                    // Reopens all three parts together at speeds 1, 2 and 3, each pair on the
                    // layer set in OnStart, with the tag switch delayed.
                    StopAllCoroutines();
                    StartCoroutine(ShowTagBack(3));

                    PlayAnim("neihe", 1f);
                    PlayAnim("waihe", 2f);
                    PlayAnim("diman", 3f);
                    break;
                case 4:
                    // Only switches tags; no clip is started and no pending coroutine is stopped.
                    SwitchTagBack(4);

                    break;
            }
        }

        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                default:
                    break;
                case 0:
                    SwitchTagBack(0);
                    break;
                case 1:
                    StopAllCoroutines();
                    if (IsPlaying("dimanBack"))
                    {
                        SetAnimSpeed("dimanBack", -m_FastAnimSpeed);
                        SwitchTagSeq(1);
                    }
                    else
                    {
                        PlayAnim("diman", 1f);
                        StartCoroutine(ShowTagSeq(1));
                    }

                    break;
                case 2:
                    // An opening clip from the previous step is hurried to fast speed rather than
                    // stopped, so the next part starts while it finishes.
                    if (IsPlaying("diman"))
                    {
                        SetAnimSpeed("diman", m_FastAnimSpeed);
                    }

                    StopAllCoroutines();
                    if (IsPlaying("waiheBack"))
                    {
                        SetAnimSpeed("waiheBack", -m_FastAnimSpeed);
                        SwitchTagSeq(2);
                    }
                    else
                    {
                        PlayAnim("waihe", 1f);
                        StartCoroutine(ShowTagSeq(2));
                    }

                    break;
                case 3:
                    if (IsPlaying("waihe"))
                    {
                        SetAnimSpeed("waihe", m_FastAnimSpeed);
                    }

                    StopAllCoroutines();
                    if (IsPlaying("neiheBack"))
                    {
                        SetAnimSpeed("neiheBack", -m_FastAnimSpeed);
                        SwitchTagSeq(3);
                    }
                    else
                    {
                        PlayAnim("neihe", 1f);
                        StartCoroutine(ShowTagSeq(3));
                    }

                    break;
                case 4:
                    StopAllCoroutines();
                    // Closes all three parts with a delayed tag switch. A still-opening neihe is
                    // reversed, otherwise neiheBack plays at 3, and the other back clips play at 2
                    // and 1.
                    StartCoroutine(ShowTagSeq(4));

                    if (IsPlaying("neihe"))
                    {
                        SetAnimSpeed("neihe", -m_FastAnimSpeed);
                    }
                    else
                    {
                        PlayAnim("neiheBack", 3f);
                    }

                    PlayAnim("waiheBack", 2f);
                    PlayAnim("dimanBack", 1f);

                    break;
                case 5:
                    StopAllCoroutines();
                    // Abandons any clip in progress and snaps the parts back to their recorded
                    // transforms.
                    StopAllAnim();

                    ResetPRS();
                    break;
            }
        }

        protected override void OnStart()
        {
            // Each opening clip shares a layer with its back clip (waihe 1, neihe 2, diman left on
            // the default), so different parts can animate at once.
            SetAnimLayer("waihe", 1);
            SetAnimLayer("waiheBack", 1);
            SetAnimLayer("neihe", 2);
            SetAnimLayer("neiheBack", 2);
        }
    }
}
