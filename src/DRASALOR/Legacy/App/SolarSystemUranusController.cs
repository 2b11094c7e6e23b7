/*
 * Steps a character through the "diman" and "neihe" clip pairs and adds a tilt. Forward step 3
 * disables swiping and, after rotateDelay, tweens the character's local rotation to -98 on Z. The
 * returning steps (back step 2, forward step 0) tween the rotation to zero and re-enable swiping
 * when that tween completes. SendIntMsg sends 3012 with 0 as the tilt starts, 3012 with -1 in
 * forward step 0, and 3013 with -1 in back step 2. InitCharacter initializes
 * LegacyUIPanelName.AnimPanel before the base reset.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    /// <summary>天王星角色</summary>
    public class SolarSystemUranusController : SolarSystemCharacterBase
    {
        /// <summary>
        /// Used by both the tilt and the return rotation.
        /// </summary>
        [Space(10), Tooltip("旋转98°时长")]
        public float rotateDuration = 0.5f;
        /// <summary>
        /// Only the tilt in forward step 3 is delayed.
        /// </summary>
        [Tooltip("旋转98°延时")]
        public float rotateDelay = 0.8f;

        public override void InitCharacter()
        {
            InitPanel(LegacyUIPanelName.AnimPanel);
            base.InitCharacter();
        }
        /// <summary>
        /// Steps 1 and 2 call DOTween.KillAll(true), which completes a pending or running tilt
        /// instead of letting it finish later. Step 1 then re-enables swiping directly.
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
                case 1:
                    StopAllCoroutines();
                    DOTween.KillAll(true);
                    SetSwipeActive(true);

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
                case 2://外核及相关相位
                    StopAllCoroutines();
                    DOTween.KillAll(true);
                    SendIntMsg(3013, -1);

                    // Swiping only comes back when this tween completes. If m_Character is
                    // missing, no tween runs and swiping stays as it was.
                    if (m_Character) ShortcutExtensions.DOLocalRotate(m_Character, Vector3.zero, rotateDuration).
                        OnComplete(() => SetSwipeActive(true));
                    StartCoroutine(ShowTagBack(2));

                    PlayAnim("neihe");
                    PlayAnim("diman", 2);
                    break;
            }
        }
        /// <summary>
        /// Step 0 returns the character upright, stops every clip, calls ResetPRS and switches to
        /// tag 0 directly, without a coroutine. Step 3 reverses "neihe" or plays "neiheBack" at
        /// speed 2, and plays "dimanBack" at speed 1.
        /// </summary>
        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                case 0://外核及相关相位
                    StopAllCoroutines();
                    DOTween.KillAll(true);
                    SendIntMsg(3012, -1);

                    if (m_Character) ShortcutExtensions.DOLocalRotate(m_Character, Vector3.zero, rotateDuration).
                        OnComplete(() => SetSwipeActive(true));

                    StopAllAnim();
                    ResetPRS();
                    SwitchTagSeq(0);
                    break;
                case 1://地蔓
                    StopAllCoroutines();
                    DOTween.KillAll(true);
                    SetSwipeActive(true);
                    if (IsPlaying("dimanBack"))
                    {
                        SetAnimSpeed("dimanBack", -m_FastAnimSpeed);
                        SwitchTagSeq(1);
                    }
                    else
                    {
                        PlayAnim("diman");
                        StartCoroutine(ShowTagSeq(1));
                    }
                    break;
                case 2://内核
                    StopAllCoroutines();
                    if (IsPlaying("diman"))
                    {
                        SetAnimSpeed("diman", m_FastAnimSpeed);
                    }
                    if (IsPlaying("neiheBack"))
                    {
                        SetAnimSpeed("neiheBack", -m_FastAnimSpeed);
                        SwitchTagSeq(2);
                    }
                    else
                    {
                        PlayAnim("neihe");
                        StartCoroutine(ShowTagSeq(2));
                    }
                    break;
                case 3://背面
                    StopAllCoroutines();
                    SetSwipeActive(false);
                    // With the defaults, rotateDelay 0.8 and rotateDuration 0.5, the 3012/0
                    // message goes out 0.8 s after the step and the tilt ends at 1.3 s.
                    if (m_Character) ShortcutExtensions.DOLocalRotate(m_Character, new Vector3(0f, 0f, -98), rotateDuration).
                       SetDelay(rotateDelay).
                       OnStart(() => SendIntMsg(3012, 0));

                    if (IsPlaying("neihe"))
                    {
                        SetAnimSpeed("neihe", -m_FastAnimSpeed);
                    }
                    else
                    {
                        PlayAnim("neiheBack", 2);
                    }
                    PlayAnim("dimanBack", 1);
                    break;
            }
        }

        /// <summary>
        /// Layer 1 is set for the "neihe" pair only.
        /// </summary>
        protected override void OnStart()
        {
            SetAnimLayer("neihe", 1);
            SetAnimLayer("neiheBack", 1);
        }
    }
}
