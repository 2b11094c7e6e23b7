/*
 * Moves and animates the tank model from direction calls, and handles its click, fade and finish
 * behaviour. The direction overrides only set _IsMove or _IsRotate, a signed speed and a clip.
 * Update applies these each unpaused frame, so the last call stays in effect until StayPut clears
 * both flags. ClickOperate enables the box collider and _IsCanTouch. After that, clicks on the
 * model send 3014 once and toggle a fade of gaizi's meshes through the Alpha property. When
 * m_DragItemCount reaches zero, Update pauses the model and plays a closing sequence that opens
 * the achievement panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// Controls the tank model.
    /// </summary>
    public class VinciPanzerController : VinciCharacterBase
    {
        /// <summary>
        /// Fade bounds for gaizi's meshes; each click tweens Alpha from one bound to the other.
        /// </summary>
        [Space(10)]
        public float alphaMin = 10;
        public float alphaMax = 255;
        public Transform gaizi;
        /// <summary>
        /// Local Y that EnterPackPanel tweens gaizi to; ResetCharacter puts gaizi back at local
        /// zero.
        /// </summary>
        public float gaiziMoveY = 0.3559f;
        public Transform dragGaiZi;
        /// <summary>
        /// Local Y that dragGaiZi is tweened to at the start of the finish sequence. Its starting
        /// local position is captured in OnStart and restored on reset.
        /// </summary>
        public float dragGaiZiMoveY = 0.1227f;

        private bool _IsClick;
        private bool _IsMove;
        private bool _IsRotate;
        private bool _IsFade;
        private bool _IsCanTouch;
        /// <summary>
        /// Backing field for Alpha. Writing it directly does not recolour anything; only the
        /// property setter passes the value to SetSharedMaterialsColor.
        /// </summary>
        private float _Alpha;
        private float _MoveSpeed;
        /// <summary>
        /// Update applies rotation per frame without Time.deltaTime, so this factor times the turn
        /// speed is degrees per frame. For example, 0.3 × 2 gives 0.6° each frame.
        /// </summary>
        public float rotateSpeedFactor = 0.3f;
        private float _RotateSpeed;
        public float gaiziMoveDuration = 0.5f;
        public float showOrHideDuration = 0.5f;

        private BoxCollider _Box;
        private MeshRenderer[] _GaiZiMesh;
        private Vector3 _DragGaiZiPos;

        public float Alpha
        {
            get { return _Alpha; }
            // Every write recolours gaizi's meshes, which is how the DOTween.To getter/setter pair
            // in OnMouseUpAsButton produces a visible fade.
            set
            {
                _Alpha = value;
                SetSharedMaterialsColor(_GaiZiMesh, _Alpha);
            }
        }

        /// <summary>
        /// Reset the tank.
        /// </summary>
        protected override void ResetCharacter()
        {
            _IsFade = false;
            _IsClick = false;
            _IsMove = false;
            _IsRotate = false;
            _IsRotate = false;
            _IsCanTouch = false;
            // Speeds return to their unscaled base factors, and both motion flags are already off.
            _MoveSpeed = m_MoveSpeedFactor;
            _RotateSpeed = rotateSpeedFactor;
            // The box collider is the click target for OnMouseUpAsButton and stays off until
            // ClickOperate.
            SetColliderEnabled(_Box, false);
            SetObjActive(gaizi, true);
            SetLocalPos(gaizi, Vector3.zero);
            SetLocalPos(dragGaiZi, _DragGaiZiPos);

            base.ResetCharacter();
            // Set through the property after the base reset, so the meshes are recoloured at
            // alphaMax and any fade left from a click is undone.
            Alpha = alphaMax;
        }

        /// <summary>
        /// Equipment display gun cover to the original position.
        /// </summary>
        protected override void EnterPackPanel()
        {
            if (LegacyManagerSingletonBase<LegacySceneMgr>.Instance)
            {
                // The scene's Plane is hidden while gaizi tweens up, and PackStart shows it again.
                SetObjActive(LegacyManagerSingletonBase<LegacySceneMgr>.Instance.Plane, false);
            }
            if (gaizi)
            {
                gaizi.DOLocalMoveY(gaiziMoveY, gaiziMoveDuration);
            }
            base.EnterPackPanel();
        }

        /// <summary>
        /// Start the plane detection after the capping animation ends.
        /// </summary>
        protected override void PackStart()
        {
            if (LegacyManagerSingletonBase<LegacySceneMgr>.Instance)
            {
                SetObjActive(LegacyManagerSingletonBase<LegacySceneMgr>.Instance.Plane, true);
            }
            base.PackStart();
        }

        protected override void HideGaiZi()
        {
            SetObjActive(gaizi, false);
        }

        protected override void ClickOperate()
        {
            // Stops every running DOTween tween, including any gaizi move or fade, before the
            // model is set up for operation.
            DOTween.KillAll();

            // Only in non-AR mode will camera adaptation be involved.
            if (LegacyManagerSingletonBase<LegacySceneMgr>.Instance &&
                !LegacyManagerSingletonBase<LegacySceneMgr>.Instance.IsARMode)
            {
                m_CamIsLookAt = true;
            }
            // Enabling touch and the collider together lets clicks reach OnMouseUpAsButton;
            // swiping is turned off during operation.
            _IsCanTouch = true;
            SetRotate(m_OriginalRot);
            SetColliderEnabled(_Box, true);
            SetSwipeActive(false);
        }

        protected override void SlowlyForward(float speed)
        {
            _IsMove = true;
            _IsRotate = false;
            // Forward speeds are positive and backward ones negative. Update multiplies this by
            // transform.forward and Time.deltaTime, so with m_MoveSpeedFactor 1 and speed 0.3 the
            // model moves 0.3 units per second.
            _MoveSpeed = m_MoveSpeedFactor * speed;
            PlayAnim("walk", speed);
        }

        protected override void SlowlyBack(float speed)
        {
            _IsMove = true;
            _IsRotate = false;
            _MoveSpeed = -m_MoveSpeedFactor * speed;
            PlayAnim("walk", -speed);
        }

        /// <summary>
        /// FastForward and FastBack set exactly the same state as their slow counterparts; only the
        /// speed passed in differs.
        /// </summary>
        protected override void FastForward(float speed)
        {
            _IsMove = true;
            _IsRotate = false;
            _MoveSpeed = m_MoveSpeedFactor * speed;
            PlayAnim("walk", speed);
        }

        protected override void FastBack(float speed)
        {
            _IsMove = true;
            _IsRotate = false;
            _MoveSpeed = -m_MoveSpeedFactor * speed;
            PlayAnim("walk", -speed);
        }

        protected override void TurnLeft(float speed)
        {
            _IsMove = false;
            _IsRotate = true;
            // A left turn uses a negative rotate speed while the rotate clip plays at positive
            // speed; TurnRight mirrors both signs.
            _RotateSpeed = -rotateSpeedFactor * speed;
            PlayAnim("rotate", speed);
        }

        protected override void TurnRight(float speed)
        {
            _IsMove = false;
            _IsRotate = true;
            _RotateSpeed = rotateSpeedFactor * speed;
            PlayAnim("rotate", -speed);
        }

        protected override void StayPut()
        {
            _IsMove = false;
            _IsRotate = false;
            // Animation speeds are set to zero instead of stopping the clips, so each clip holds
            // its current frame.
            SetAnimSpeed("rotate", 0);
            SetAnimSpeed("walk", 0);
            SetPinchActive(true);
        }

        /// <summary>
        /// Only steps 1 and 2 act here, and any other step does nothing. Step 1 shows gaizi again
        /// and calls PlayAnimBackRunSetTime on its clip with -1 and the negated fast speed. Step 2
        /// hands over to SwitchTagBack(2).
        /// </summary>
        protected override void ShowStruLeft(int step)
        {
            switch (step)
            {
                case 1:
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetShowTwo(false);
                    }
                    SetObjActive(gaizi, true);
                    PlayAnimBackRunSetTime("gaizi", -1, -m_FastAnimSpeed);
                    break;
                case 2:
                    SwitchTagBack(2);
                    break;
            }
        }

        /// <summary>
        /// Handles steps 0, 3 and 2, and any other step does nothing. Step 3 hides gaizi, but
        /// clears the second tag only if the gaizi clip is still playing.
        /// </summary>
        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                case 0:
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetShowTwo(false);
                    }
                    SetObjActive(gaizi, true);
                    PlayAnimBackRunSetTime("gaizi", -1, -m_FastAnimSpeed);
                    break;
                case 3:
                    if (IsPlaying("gaizi") && m_AnimEvent)
                    {
                        m_AnimEvent.SetShowTwo(false);
                    }
                    SetObjActive(gaizi, false);
                    break;
                case 2:
                    if (m_AnimEvent)
                    {
                        m_AnimEvent.SetShowTwo(true);
                    }
                    PlayAnimSetTime("gaizi", 0, 1);
                    break;
            }
        }

        /// <summary>
        /// Unity calls this when a press and its release both land on this object's collider.
        /// </summary>
        private void OnMouseUpAsButton()
        {
            if (_IsCanTouch)
            {
                // 3014 is sent only on the first click after a reset, because _IsClick is cleared
                // only in ResetCharacter.
                if (!_IsClick)
                {
                    _IsClick = true;
                    //Casing disappeared and manipulation panel appeared.
                    SendMsg(3014);
                }
                // Each click flips _IsFade. The start bound is written to the backing field
                // without recolouring, and the tween then drives Alpha to the other bound over
                // showOrHideDuration. A click during a fade restarts from the opposite bound, not
                // from the current value.
                if (_IsFade)
                {
                    _IsFade = false;
                    _Alpha = alphaMin;
                    DOTween.To(() => Alpha, x => Alpha = x, alphaMax, showOrHideDuration);
                }
                else
                {
                    _IsFade = true;
                    _Alpha = alphaMax;
                    DOTween.To(() => Alpha, x => Alpha = x, alphaMin, showOrHideDuration);
                }
            }
        }

        protected override void OnStart()
        {
            AddAnimEvent("gaizi", "ShowTagTwo", -1);
            _Box = this.GetT<BoxCollider>(true);
            SetColliderEnabled(_Box, false);
            _MoveSpeed = m_MoveSpeedFactor;
            _RotateSpeed = rotateSpeedFactor;
            if (gaizi)
            {
                _GaiZiMesh = LegacyUnityTool.GetChildrenTEx<MeshRenderer>(gaizi);
            }
            if (dragGaiZi)
            {
                // Captured so that ResetCharacter can return dragGaiZi here after the finish
                // sequence has moved it.
                _DragGaiZiPos = dragGaiZi.localPosition;
            }
            Alpha = alphaMax;
        }

        protected override void Update()
        {
            if (!m_IsPause)
            {
                if (_IsMove)
                {
                    // Translates in world space along the model's current forward, so a turn
                    // changes the direction of later movement.
                    transform.Translate(transform.forward * _MoveSpeed * Time.deltaTime, Space.World);
                }
                if (_IsRotate)
                {
                    transform.Rotate(transform.up, _RotateSpeed, Space.World);
                }
                // Setting m_IsPause first makes this block run once, because the whole body is
                // skipped while paused.
                if (m_DragItemCount <= 0)
                {
                    m_IsPause = true;
                    Vector3 oriS = transform.localScale;
                    if (dragGaiZi)
                    {
                        // The callback time equals the total length of the three appended steps,
                        // so it fires as the sequence ends. For example, gaiziMoveDuration 0.5 and
                        // m_DragFinishScaleDuration 0.2 give 0.9 s.
                        DOTween.Sequence().Append(
                            dragGaiZi.DOLocalMoveY(dragGaiZiMoveY, gaiziMoveDuration))
                            .Append(transform.DOScale(oriS * m_DragFinishScaleMaxFactor, m_DragFinishScaleDuration))
                            .Append(transform.DOScale(oriS * m_DragFinishScaleMinFactor, m_DragFinishScaleDuration))
                            .InsertCallback(gaiziMoveDuration + m_DragFinishScaleDuration * 2, () =>
                            {
                                //Open the success panel.
                                OpenPanel(LegacyUIPanelName.AchievementPanel);
                                SetActive(false);
                            });

                    }
                }
            }
        }
    }
}
