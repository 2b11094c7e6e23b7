/*
 * Mars model, built like the Earth one but with parts diqiao, diman and waihe and the ShowThree
 * flag in place of ShowFour. ShowStru and right step 0 play "open" forward with ShowZero set, and
 * right steps 1-2 add part clips. Right step 3 reverses "open" with ShowThree set and step 4
 * hurries that reverse. Left step 2 turns "open" forward again, and left step 3 marks the model
 * closed.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    public class SolarSystemMarsController : SolarSystemCharacterBase
    {
        /// <summary>
        /// When open, rewinds "open" at fast speed with IsInit true and the tag flags cleared, by
        /// negating a running clip's speed or restarting it backwards. Otherwise InitCharacter
        /// resets the model directly.
        /// </summary>
        public override void InitSolarSystemCharacter()
        {
            if (m_IsOpen)
            {
                if (m_AnimEvent != null)
                {
                    m_AnimEvent.SetIsInit(true);
                    m_AnimEvent.SetShowThree(false);
                    m_AnimEvent.SetShowZero(false);
                }

                if (IsPlaying("open"))
                {
                    SetAnimSpeed("open", -m_FastAnimSpeed);
                }
                else
                {
                    PlayAnimBackRunSetTime("open", -1f, -m_FastAnimSpeed);
                }
            }
            else
            {
                InitCharacter();
            }
        }

        /// <summary>
        /// Repeats the base preparation, then plays "open" at normal speed and the first part clip
        /// at m_RotateAnimSpeed, with only ShowZero set.
        /// </summary>
        protected override void ShowStru()
        {
            m_IsCanRotate = false;
            SetColliderEnabled(m_Collider, false);
            if (m_Character)
            {
                m_Character.DOLocalRotate(Vector3.zero, m_AdjustRotateDuration, RotateMode.Fast);
            }

            if (m_AnimEvent)
            {
                m_AnimEvent.SetShowZero(true);
                m_AnimEvent.SetIsInit(false);
                m_AnimEvent.SetShowThree(false);
            }

            PlayAnim("open", 1f);
            PlayAnim("diqiao", m_RotateAnimSpeed);
        }

        /// <summary>
        /// Backward steps. Steps 0-1 replay a part clip, step 2 turns "open" forward and plays
        /// "waihe", and step 3 marks the model closed. Any other step does nothing.
        /// </summary>
        protected override void ShowStruLeft(int step)
        {
            switch (step)
            {
                default:
                    break;
                case 0:
                    m_IsOpen = true;
                    PlayAnim("diqiao", m_RotateAnimSpeed);
                    SwitchTagBack(0);
                    break;
                case 1:
                    m_IsOpen = true;
                    PlayAnim("diman", m_RotateAnimSpeed);
                    break;
                case 2:
                    m_IsOpen = true;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowThree(false);
                        m_AnimEvent.SetShowZero(false);
                    }

                    // A running "open" is turned forward by its speed; a finished one is played
                    // again at fast speed.
                    if (IsPlaying("open"))
                    {
                        SetAnimSpeed("open", m_FastAnimSpeed);
                    }
                    else
                    {
                        PlayAnim("open", m_FastAnimSpeed);
                    }

                    PlayAnim("waihe", m_RotateAnimSpeed);
                    break;
                case 3:
                    m_IsOpen = true;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowThree(false);
                        m_AnimEvent.SetShowZero(false);
                    }

                    // Only the flags and tags change here; no clip is started.
                    SwitchTagBack(3);
                    break;
            }
        }

        /// <summary>
        /// Forward steps. Steps 0-2 open the model and its parts, step 3 reverses "open", and step
        /// 4 accelerates a reverse still running.
        /// </summary>
        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                default:
                    break;
                case 0:
                    m_IsOpen = true;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetShowZero(true);
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowThree(false);
                    }

                    PlayAnim("open", 1f);
                    PlayAnim("diqiao", m_RotateAnimSpeed);

                    break;
                case 1:
                    m_IsOpen = true;
                    // If "open" from step 0 is still running, its flags are cleared and it is
                    // hurried to fast speed while "diman" starts.
                    if (IsPlaying("open"))
                    {
                        if (m_AnimEvent)
                        {
                            m_AnimEvent.SetIsInit(false);
                            m_AnimEvent.SetShowZero(false);
                            m_AnimEvent.SetShowThree(false);
                        }

                        SetAnimSpeed("open", m_FastAnimSpeed);
                    }

                    PlayAnim("diman", m_RotateAnimSpeed);
                    break;
                case 2:
                    m_IsOpen = true;
                    PlayAnim("waihe", m_RotateAnimSpeed);
                    break;
                case 3:
                    m_IsOpen = false;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowZero(false);
                        m_AnimEvent.SetShowThree(true);
                    }

                    // Reverses "open" at normal speed (-1f) with ShowThree as the only flag set.
                    PlayAnimBackRunSetTime("open", -1f, -1f);
                    break;
                case 4:
                    m_IsOpen = false;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowThree(false);
                        m_AnimEvent.SetShowZero(false);
                    }

                    // Only a reverse still playing is accelerated; if "open" has finished, this
                    // step only clears the flags.
                    if (IsPlaying("open"))
                    {
                        SetAnimSpeed("open", -m_FastAnimSpeed);
                    }

                    break;
            }
        }

        protected override void OnStart()
        {
            // Same clip setup as Earth, but the middle event is ShowTagThree at
            // m_ShowTagThreeTime.
            SetAnimLayer("open", 1);
            AddAnimEvent("open", "ResetCharacter", m_InitCharacterTime);
            AddAnimEvent("open", "ShowTagThree", m_ShowTagThreeTime);
            AddAnimEvent("open", "ShowTagZero", -1f);
        }
    }
}
