/*
 * Follows the same open/step/close scheme as the moon character. The differences are tag four
 * instead of tag three, an extra "neihe" step, and a particle object. "open" carries the events
 * added in OnStart, and m_IsOpen tells InitSolarSystemCharacter whether to rewind "open" or reset
 * at once. The particle is turned off as the view opens (ShowStru, right step 0, left step 3). It
 * is turned back on by the closing steps (left step 4, right step 4) and by InitCharacter.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    /// <summary>太阳角色</summary>
    public class SolarSystemSunController : SolarSystemCharacterBase
    {
        [Space(10), Tooltip("太阳粒子特效")]
        public GameObject particle;

        /// <summary>
        /// Mirrors the moon version with tag four in place of tag three. The particle is only
        /// re-enabled on the closed branch, through InitCharacter.
        /// </summary>
        public override void InitSolarSystemCharacter()
        {
            if (m_IsOpen)
            {
                if (m_AnimEvent != null)
                {
                    m_AnimEvent.SetIsInit(true);
                    m_AnimEvent.SetShowFour(false);
                    m_AnimEvent.SetShowZero(false);
                }

                if (IsPlaying("open")) SetAnimSpeed("open", -m_FastAnimSpeed);
                else PlayAnimBackRunSetTime("open", -1, -m_FastAnimSpeed);
            }
            else InitCharacter();
        }
        /// <summary>
        /// The particle is activated before the base reset runs.
        /// </summary>
        public override void InitCharacter()
        {
            SetObjActive(particle, true);
            base.InitCharacter();
        }

        /// <summary>
        /// Unlike the moon, the character's rotation is tweened to zero over m_AdjustRotateDuration
        /// instead of being set directly.
        /// </summary>
        protected override void ShowStru()
        {
            m_IsOpen = true;
            m_IsCanRotate = false;
            SetColliderEnabled(m_Collider, false);

            SetObjActive(particle, false);
            if (m_Character) ShortcutExtensions.DOLocalRotate(m_Character, Vector3.zero, m_AdjustRotateDuration);
            if (m_AnimEvent)
            {
                m_AnimEvent.SetShowZero(true);
                m_AnimEvent.SetShowFour(false);
                m_AnimEvent.SetIsInit(false);
            }
            PlayAnim("open", 1);
            PlayAnim("diqiao", m_RotateAnimSpeed);
        }

        /// <summary>
        /// Steps 0 to 2 replay one clip each at m_RotateAnimSpeed. Step 3 clears the tags and runs
        /// "open" forward at the fast speed before "neihe". Step 4 marks the character closed,
        /// switches back to tag 4 and re-enables the particle.
        /// </summary>
        protected override void ShowStruLeft(int step)
        {
            switch (step)
            {
                case 0://低桥相位
                    m_IsOpen = true;
                    PlayAnim("diqiao", m_RotateAnimSpeed);
                    SwitchTagBack(0);
                    break;
                case 1://低蔓
                    m_IsOpen = true;
                    PlayAnim("diman", m_RotateAnimSpeed);
                    break;
                case 2://外核
                    m_IsOpen = true;
                    PlayAnim("waihe", m_RotateAnimSpeed);
                    break;
                case 3://内核
                    m_IsOpen = true;
                    SetObjActive(particle, false);
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowFour(false);
                        m_AnimEvent.SetShowZero(false);
                    }
                    if (IsPlaying("open")) SetAnimSpeed("open", m_FastAnimSpeed);//还原初始状态快速播放动画
                    else PlayAnim("open", m_FastAnimSpeed);
                    PlayAnim("neihe", m_RotateAnimSpeed);
                    break;
                case 4://切换内核缩回相位
                    m_IsOpen = false;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowFour(false);
                        m_AnimEvent.SetShowZero(false);
                    }
                    SwitchTagBack(4);
                    SetObjActive(particle, true);
                    break;
            }
        }
        /// <summary>
        /// Step 4 leaves the init flag as it was and arms only tag four before running "open"
        /// backward at speed -1. Step 5 only reverses "open" if it is still playing; otherwise no
        /// clip is started.
        /// </summary>
        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                case 0://低桥
                    m_IsOpen = true;
                    SetObjActive(particle, false);
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetShowZero(true);
                        m_AnimEvent.SetShowFour(false);
                        m_AnimEvent.SetIsInit(false);
                    }
                    PlayAnim("open", 1);
                    PlayAnim("diqiao", m_RotateAnimSpeed);
                    break;
                case 1://低蔓
                    m_IsOpen = true;
                    if (IsPlaying("open"))//前期未播放过被切换角色时
                    {
                        if (m_AnimEvent)
                        {
                            m_AnimEvent.SetIsInit(false);
                            m_AnimEvent.SetShowZero(false);
                            m_AnimEvent.SetShowFour(false);
                        }
                        SetAnimSpeed("open", m_FastAnimSpeed);
                    }
                    PlayAnim("diman", m_RotateAnimSpeed);
                    break;
                case 2://外核
                    m_IsOpen = true;
                    PlayAnim("waihe", m_RotateAnimSpeed);
                    break;
                case 3://内核
                    m_IsOpen = true;
                    PlayAnim("neihe", m_RotateAnimSpeed);
                    break;
                case 4://切换内核缩回相位
                    m_IsOpen = false;
                    StopAnim("neihe");
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetShowZero(false);
                        m_AnimEvent.SetShowFour(true);
                    }
                    PlayAnimBackRunSetTime("open", -1, -1);
                    SetObjActive(particle, true);
                    break;
                case 5://外核缩回相位
                    m_IsOpen = false;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetShowFour(false);
                        m_AnimEvent.SetShowZero(false);
                    }
                    if (IsPlaying("open")) SetAnimSpeed("open", -m_FastAnimSpeed);
                    break;
            }
        }
        /// <summary>
        /// The ShowTagFour event uses m_ShowTagFourTime, and ShowTagZero uses -1f.
        /// </summary>
        protected override void OnStart()
        {
            //加入权重防止之后动画显示失败
            SetAnimLayer("open", 1);

            AddAnimEvent("open", "ResetCharacter", m_InitCharacterTime);
            AddAnimEvent("open", "ShowTagFour", m_ShowTagFourTime);
            AddAnimEvent("open", "ShowTagZero", -1f);
        }
    }
}
