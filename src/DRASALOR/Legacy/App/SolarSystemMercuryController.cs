/*
 * Mercury model with two parts, each split by a forward/back clip pair (diman/dimanBack,
 * neihe/neiheBack), using the same reverse-or-play-with-delayed-tag pattern as the Jupiter
 * controller. Right step 0 stops everything and restores the recorded transforms, steps 1-2 open
 * one part each, and step 3 closes both. Left steps 0-1 close one part each, and step 2 reopens
 * both.
 */
using DG.Tweening;

namespace DRASALOR.Legacy.App
{
    public class SolarSystemMercuryController : SolarSystemCharacterBase
    {
        protected override void ShowStruLeft(int step)
        {
            switch (step)
            {
                default:
                    break;
                case 0:
                    // Cancels a pending tag switch. A still-opening diman is reversed with the tag
                    // switched now; otherwise dimanBack plays and the tag switches after
                    // m_ShowTagTime.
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
                    if (IsPlaying("neihe"))
                    {
                        SetAnimSpeed("neihe", -m_FastAnimSpeed);
                        SwitchTagBack(1);
                    }
                    else
                    {
                        PlayAnim("neiheBack", 1f);
                        StartCoroutine(ShowTagBack(1));
                    }

                    break;
                case 2:
                    StopAllCoroutines();
                    // Reopens both parts at once, neihe at speed 1 and diman at 2, with the tag
                    // switch delayed.
                    StartCoroutine(ShowTagBack(2));

                    PlayAnim("neihe", 1f);
                    PlayAnim("diman", 2f);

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
                    // A hard reset: clips stop, parts snap back to their snapshots, and tags
                    // switch immediately with no delay.
                    StopAllCoroutines();
                    StopAllAnim();
                    ResetPRS();

                    SwitchTagSeq(0);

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
                    // A diman still opening is hurried rather than stopped, so neihe starts while
                    // it finishes.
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
                        PlayAnim("neihe", 1f);
                        StartCoroutine(ShowTagSeq(2));
                    }

                    break;
                case 3:
                    StopAllCoroutines();
                    // Closes both parts with a delayed tag switch. A still-opening neihe is
                    // reversed, otherwise neiheBack plays at 2, and dimanBack plays at 1.
                    StartCoroutine(ShowTagSeq(3));

                    if (IsPlaying("neihe"))
                    {
                        SetAnimSpeed("neihe", -m_FastAnimSpeed);
                    }
                    else
                    {
                        PlayAnim("neiheBack", 2f);
                    }

                    PlayAnim("dimanBack", 1f);

                    break;
            }
        }

        protected override void OnStart()
        {
            // neihe and neiheBack share layer 1, apart from the diman pair left on the default
            // layer.
            SetAnimLayer("neihe", 1);
            SetAnimLayer("neiheBack", 1);
        }
    }
}
