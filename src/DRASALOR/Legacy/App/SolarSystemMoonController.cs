/*
 * Runs a character through its numbered structure views by playing named clips through base-class
 * helpers and setting tag flags on m_AnimEvent. ShowStru opens the view by starting "open" and
 * "diqiao". ShowStruLeft and ShowStruRight then move one step back or forward. Each step sets
 * m_IsOpen, and InitSolarSystemCharacter reads that flag to choose between running "open" backward
 * and calling InitCharacter directly. OnStart puts "open" on layer 1 and attaches three named
 * events to it, timed by m_InitCharacterTime, m_ShowTagThreeTime and -1f.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    /// <summary>卫星角色</summary>
    public class SolarSystemMoonController : SolarSystemCharacterBase
    {
        /// <summary>
        /// When open, the flags are set to the init state with tags three and zero off, and "open"
        /// is run backward. A running "open" just has its speed flipped to the negated fast speed.
        /// Otherwise the clip is restarted through PlayAnimBackRunSetTime with time -1 and the same
        /// negated speed. A closed character goes straight to InitCharacter, and m_IsOpen is left
        /// as it is on both branches.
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

                if (IsPlaying("open")) SetAnimSpeed("open", -m_FastAnimSpeed);
                else PlayAnimBackRunSetTime("open", -1, -m_FastAnimSpeed);
            }
            else InitCharacter();
        }

        /// <summary>
        /// Turns off rotation and the collider and faces the character 90 degrees about Y. It then
        /// arms only tag zero and starts "open" at speed 1 with "diqiao" at m_RotateAnimSpeed.
        /// After the rotation and collider changes, this matches ShowStruRight step 0.
        /// </summary>
        protected override void ShowStru()
        {
            m_IsOpen = true;
            m_IsCanRotate = false;
            SetColliderEnabled(m_Collider, false);

            // The rotation is set at once here rather than tweened.
            SetLocalRotate(m_Character, new Vector3(0, 90, 0));
            if (m_AnimEvent)
            {
                m_AnimEvent.SetShowZero(true);
                m_AnimEvent.SetIsInit(false);
                m_AnimEvent.SetShowThree(false);
            }
            PlayAnim("open", 1);
            PlayAnim("diqiao", m_RotateAnimSpeed);
        }

        /// <summary>
        /// Steps 0 and 1 replay their clip at m_RotateAnimSpeed, and step 0 also switches back to
        /// tag 0. Step 2 clears the tags and runs "open" forward at the fast speed before "waihe".
        /// Step 3 only clears the tags and switches back to tag 3. Any other step value does
        /// nothing.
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
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowThree(false);
                        m_AnimEvent.SetShowZero(false);
                    }
                    if (IsPlaying("open")) SetAnimSpeed("open", m_FastAnimSpeed);//还原初始状态快速播放动画
                    else PlayAnim("open", m_FastAnimSpeed);
                    PlayAnim("waihe", m_RotateAnimSpeed);
                    break;
                case 3://外核缩回相位
                    m_IsOpen = true;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowThree(false);
                        m_AnimEvent.SetShowZero(false);
                    }
                    SwitchTagBack(3);
                    break;
            }
        }
        /// <summary>
        /// Step 1 only touches the flags and "open" when "open" is still running. Step 3 is the
        /// only step in this class that sets m_IsOpen to false. It arms tag three alone and runs
        /// "open" backward at speed -1, the same clip that carries the ShowTagThree event added in
        /// OnStart.
        /// </summary>
        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                case 0://低桥
                    m_IsOpen = true;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetShowZero(true);
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowThree(false);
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
                            m_AnimEvent.SetShowZero(false);
                            m_AnimEvent.SetIsInit(false);
                            m_AnimEvent.SetShowThree(false);
                        }
                        SetAnimSpeed("open", m_FastAnimSpeed);
                    }
                    PlayAnim("diman", m_RotateAnimSpeed);
                    break;
                case 2://外核
                    m_IsOpen = true;
                    PlayAnim("waihe", m_RotateAnimSpeed);
                    break;
                case 3://外核头缩回
                    m_IsOpen = false;
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetIsInit(false);
                        m_AnimEvent.SetShowZero(false);
                        m_AnimEvent.SetShowThree(true);
                    }
                    PlayAnimBackRunSetTime("open", -1, -1);
                    break;
            }
        }

        /// <summary>
        /// The third event, ShowTagZero, is given the time -1f rather than an inspector value.
        /// </summary>
        protected override void OnStart()
        {
            //加入权重防止之后动画显示失败
            SetAnimLayer("open", 1);

            AddAnimEvent("open", "ResetCharacter", m_InitCharacterTime);
            AddAnimEvent("open", "ShowTagThree", m_ShowTagThreeTime);
            AddAnimEvent("open", "ShowTagZero", -1f);
        }
    }
}
