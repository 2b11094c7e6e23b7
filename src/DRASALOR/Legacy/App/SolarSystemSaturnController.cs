/*
 * Steps a character through the "diman", "waihe" and "neihe" clip pairs and fades a ring mesh
 * between alphaMin and alphaMax. The Alpha property is the fade target: every set writes through
 * SetSharedMaterialColor, so each DOTween update reaches the material. Steps that hide the ring
 * tween to alphaMin, and forward step 3 tweens back to alphaMax after ringDelay. Back step 1 and
 * forward step 4 first call DOTween.KillAll(true), which completes and kills every running DOTween
 * tween, not just the ring's. Only after that do they write a color directly, so no live tween can
 * overwrite it afterwards.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    /// <summary>土星角色</summary>
    public class SolarSystemSaturnController : SolarSystemCharacterBase
    {
        /// <summary>
        /// Seconds per ring fade, used by every ring tween in this class.
        /// </summary>
        [Space(10), Tooltip("土星环隐藏显示时长")]
        public float ringDuration = 0.5f;
        /// <summary>
        /// Seconds before the fade-in of forward step 3 begins. It is not used for fade-outs.
        /// </summary>
        [Tooltip("土星环隐藏显示延时")]
        public float ringDelay = 0.6f;

        /// <summary>
        /// No initializer, so it is 0 unless set in the inspector.
        /// </summary>
        [Tooltip("土星环透明度最小")]
        public float alphaMin;
        [Tooltip("土星环透明度正常")]
        public float alphaMax = 100;

        [Tooltip("土星环网格")]
        public MeshRenderer ring;

        /// <summary>
        /// Read by each tween's getter lambda, so a fade starts from the current value. For
        /// example, from 60 to 0 with duration 0.5, it passes 30 after 0.25 s.
        /// </summary>
        private float _Alpha;

        public float Alpha
        {
            get { return _Alpha; }
            set
            {
                _Alpha = value;
                SetSharedMaterialColor(ring, _Alpha);//改shader透明度属性
            }
        }

        /// <summary>
        /// Restores the ring through the setter after the base reset, so the material matches
        /// alphaMax again.
        /// </summary>
        public override void InitCharacter()
        {
            base.InitCharacter();
            Alpha = alphaMax;
        }

        /// <summary>
        /// Replaces base ShowStru without calling it and leaves m_IsOpen untouched. It plays
        /// "diman" with tag coroutine 0, fades the ring out, and tweens the character's local
        /// rotation to zero over m_AdjustRotateDuration.
        /// </summary>
        protected override void ShowStru()
        {
            m_IsCanRotate = false;
            SetColliderEnabled(m_Collider, false);

            PlayAnim("diman");
            StartCoroutine(ShowTagBack(0));

            DOTween.To(() => Alpha, x => Alpha = x, alphaMin, ringDuration);
            if (m_Character) ShortcutExtensions.DOLocalRotate(m_Character, Vector3.zero, m_AdjustRotateDuration);
        }

        /// <summary>
        /// Step 1 writes 0 to the material directly, not through Alpha, so _Alpha keeps its earlier
        /// value. The next tween therefore starts from that stored value.
        /// </summary>
        protected override void ShowStruLeft(int step)
        {
            switch (step)
            {
                case 0://外核
                    StopAllCoroutines();
                    if (IsPlaying("waihe"))
                    {
                        SetAnimSpeed("waihe", -m_FastAnimSpeed);
                        SwitchTagBack(0);
                    }
                    else
                    {
                        PlayAnim("waiheBack");
                        StartCoroutine(ShowTagBack(0));
                    }
                    break;
                case 1://内核
                    StopAllCoroutines();
                    DOTween.KillAll(true);
                    SetSharedMaterialColor(ring, 0);
                    if (IsPlaying("neihe"))
                    {
                        SetAnimSpeed("neihe", -m_FastAnimSpeed);
                        SwitchTagBack(1);
                    }
                    else
                    {
                        PlayAnim("neiheBack");
                        StartCoroutine(ShowTagBack(1));
                    }
                    break;
                // Replays all three forward clips at rising speeds: "neihe" with no speed
                // argument, "waihe" at 2 and "diman" at 3. OnStart puts them on layers 2, 1 and
                // none set.
                case 2://地蔓
                    DOTween.To(() => Alpha, x => Alpha = x, alphaMin, ringDuration);
                    StopAllCoroutines();
                    StartCoroutine(ShowTagBack(2));
                    PlayAnim("neihe");
                    PlayAnim("waihe", 2f);
                    PlayAnim("diman", 3);
                    break;
                case 3://切换土星相位
                    SwitchTagBack(3);
                    break;
            }
        }
        /// <summary>
        /// Steps 1 and 2 push the previous forward clip ahead at the fast speed before starting the
        /// next one, as Neptune does for "diman".
        /// </summary>
        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                case 0://地蔓
                    DOTween.To(() => Alpha, x => Alpha = x, alphaMin, ringDuration);
                    StopAllCoroutines();
                    if (IsPlaying("dimanBack"))
                    {
                        SetAnimSpeed("dimanBack", -m_FastAnimSpeed);
                        SwitchTagSeq(0);
                    }
                    else
                    {
                        PlayAnim("diman");
                        StartCoroutine(ShowTagSeq(0));
                    }
                    break;
                case 1://外核
                    if (IsPlaying("diman"))
                    {
                        SetAnimSpeed("diman", m_FastAnimSpeed);
                    }
                    StopAllCoroutines();
                    if (IsPlaying("waiheBack"))
                    {
                        SetAnimSpeed("waiheBack", -m_FastAnimSpeed);
                        SwitchTagSeq(1);
                    }
                    else
                    {
                        PlayAnim("waihe");
                        StartCoroutine(ShowTagSeq(1));
                    }
                    break;
                case 2://内核
                    if (IsPlaying("waihe"))
                    {
                        SetAnimSpeed("waihe", m_FastAnimSpeed);
                    }
                    StopAllCoroutines();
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
                case 3://土星环
                    // With the defaults, ringDelay 0.6 and ringDuration 0.5, the ring starts
                    // reappearing 0.6 s after this step and is fully back at 1.1 s.
                    DOTween.To(() => Alpha, x => Alpha = x, alphaMax, ringDuration).SetDelay(ringDelay);

                    StopAllCoroutines();
                    StartCoroutine(ShowTagSeq(3));
                    if (IsPlaying("neihe"))
                    {
                        //播放前保证正播
                        SetAnimSpeed("neihe", -m_FastAnimSpeed);
                    }
                    else
                    {
                        PlayAnim("neiheBack", 3);
                    }
                    PlayAnim("waiheBack", 2f);
                    PlayAnim("dimanBack", 1);
                    break;
                case 4:
                    // Completing the tweens first keeps the delayed fade-in from step 3 from
                    // landing after alphaMax is set. Coroutines and clips are then stopped and
                    // ResetPRS is called.
                    DOTween.KillAll(true);
                    SetSharedMaterialColor(ring, alphaMax);

                    StopAllCoroutines();
                    StopAllAnim();
                    ResetPRS();
                    break;
            }
        }

        /// <summary>
        /// The "waihe" pair gets layer 1 and the "neihe" pair layer 2, matching the steps that
        /// start clips from both families at once. Alpha is set through its setter so the material
        /// starts at alphaMax.
        /// </summary>
        protected override void OnStart()
        {
            SetAnimLayer("waihe", 1);
            SetAnimLayer("waiheBack", 1);

            SetAnimLayer("neihe", 2);
            SetAnimLayer("neiheBack", 2);

            Alpha = alphaMax;
        }
    }
}
