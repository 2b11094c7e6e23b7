/*
 * Steps a character through the "diman" and "neihe" clip pairs and supplies its own Start. That
 * Start wires the character, collider, animation, events and swipe rotation, then deactivates the
 * object. _RotateDir decides the sign of the swipe rotation. InitCharacter clears it and ShowStru
 * sets it, both before calling the base method, so the direction of a swipe depends on which of
 * the two ran last.
 */
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    /// <summary>金星角色</summary>
    public class SolarSystemVenusController : SolarSystemCharacterBase
    {
        /// <summary>非首次播放根据旋转方向调整动画播放方向</summary>
        private bool _RotateDir;

        public override void InitCharacter()
        {
            _RotateDir = false;
            base.InitCharacter();
        }

        protected override void ShowStru()
        {
            _RotateDir = true;
            base.ShowStru();
        }

        /// <summary>
        /// Step 0 undoes "diman" and step 1 undoes "neihe". Step 2 restarts tag coroutine 2 and
        /// replays "neihe" with no speed argument and "diman" at speed 2.
        /// </summary>
        protected override void ShowStruLeft(int step)
        {
            switch (step)
            {
                case 0://地蔓相位
                    StopAllCoroutines();
                    if (IsPlaying("diman"))
                    {
                        SetAnimSpeed("diman", -m_FastAnimSpeed);
                        SwitchTagBack(0);
                    }
                    else
                    {
                        PlayAnim("dimanBack");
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
                        PlayAnim("neiheBack");
                        StartCoroutine(ShowTagBack(1));
                    }
                    break;
                case 2://外核及相关相位
                    StopAllCoroutines();
                    StartCoroutine(ShowTagBack(2));
                    PlayAnim("neihe");
                    PlayAnim("diman", 2);
                    break;
            }
        }
        /// <summary>
        /// Step 0 stops every clip, calls ResetPRS and switches to tag 0 directly. Step 3 reverses
        /// "neihe" or plays "neiheBack" at speed 2, and plays "dimanBack" at speed 1.
        /// </summary>
        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                case 0://外核及相关相位
                    StopAllCoroutines();
                    StopAllAnim();
                    ResetPRS();
                    SwitchTagSeq(0);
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
                        PlayAnim("diman");
                        StartCoroutine(ShowTagSeq(1));
                    }
                    break;
                case 2://内核
                    // A "diman" still playing is pushed forward at the fast speed, because this
                    // step continues into "neihe".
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
                        PlayAnim("neihe");
                        StartCoroutine(ShowTagSeq(2));
                    }
                    break;
                case 3://背面
                    StopAllCoroutines();
                    StartCoroutine(ShowTagSeq(3));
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
        /// Does not call base.Start. Everything it needs is set up here. The character and its
        /// components are looked up only when the "character" child exists. m_WaiKe and m_DiMan are
        /// not looked up here; they are read as already assigned, and a LegacyRecordPRS is built
        /// for each one that is set.
        /// </summary>
        protected override void Start()
        {
            m_Collider = this.GetT<SphereCollider>(true);

            m_Character = GetChild("character");
            if (m_Character)
            {
                m_CharacterPRS = new LegacyRecordPRS(m_Character);

                m_Animation = LegacyUnityTool.GetComponentEx<Animation>(m_Character, true);

                m_AnimEvent = LegacyUnityTool.GetComponentEx<SolarSystemAnimEvent>(m_Character, true);
            }

            if (m_WaiKe)
            {
                m_WaiKePRS = new LegacyRecordPRS(m_WaiKe);
            }
            if (m_DiMan)
            {
                m_DiManPRS = new LegacyRecordPRS(m_DiMan);
            }

            AddSwipeEvent(m_Swipe, gesture =>
            {
                if (gesture != null)
                {
                    var value = gesture.deltaPosition;
                    // The larger axis of the swipe delta wins. For delta (5, -2), |5| > |2| gives
                    // -5; for delta (1, 4), the result is 4. While _RotateDir is false the value
                    // is negated again before rotating.
                    float swipeDir = Mathf.Abs(value.x) > Mathf.Abs(value.y) ? -value.x : value.y;
                    RotateCharacterLocalY(m_Character, _RotateDir ? swipeDir : -swipeDir);
                }
            });

            AddScaleEvent(null);

            // Layer 1 is set for the "neihe" pair, the same as in OnStart of the Neptune and
            // Uranus characters.
            SetAnimLayer("neihe", 1);
            SetAnimLayer("neiheBack", 1);

            // Pinch and swipe start off, so the character cannot be rotated until other code turns
            // swiping back on.
            SetPinchActive(false);
            SetSwipeActive(false);
            SetActive(false);//金星控制器上级默认不激活
        }
    }
}
