/*
 * Draws a screen-space tag for one world target: the target closest to the camera among targets.
 * It marks the target's screen point with a circle, draws a line from there to the tag, and moves
 * the tag toward screen-fraction bounds with DOTween. OnEnable picks the camera and target, sends
 * the rotation messages once, builds the circle and line, and places the tag at random near the
 * target. Each Update then refreshes the target's screen point and the yaw angle between camera
 * and target, fades the CanvasGroup by the chosen TagHideStrategy, and flips the pivot. LateUpdate
 * runs the moves.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// The CanvasGroup alpha fades the tag and, through the group, the Line child built at runtime.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class TagItem : ApplicationBase
    {
        /// <summary>
        /// true：tag的目标就是角色
        /// 否则即为感叹号的tag
        /// 
        /// PS：角色通常瞬移到摄像机的对面
        /// </summary>
        public bool isReversal;
        /// <summary>
        /// 时时刻刻旋转，包括看见角色
        /// </summary>
        public bool isAlwaysRotate;
        /// <summary>
        /// 指定方向下面箭头时候，是否看到角色也显示下面箭头
        /// </summary>
        public bool isAlwaysShow;
        /// <summary>
        /// Gates both the random first placement in OnEnable and the DOTween moves in LateUpdate.
        /// </summary>
        public bool isCanMove = true;
        /// <summary>
        /// When false, CalRotate still sends 6006 for an off-screen target but skips every angle
        /// message.
        /// </summary>
        public bool isRotateCharacter = true;
        /// <summary>
        /// 角色和摄像机面向角度差
        /// </summary>
        public float showAngle = 30;
        /// <summary>
        /// 摄像机和自己的距离
        /// </summary>
        public float cameraDistance = 100;
        /// <summary>
        /// 显示时间
        /// </summary>
        public float showTime = 3;
        /// <summary>
        /// Passed as the DOMoveX and DOMoveY duration, so a larger value gives a slower move.
        /// </summary>
        public float moveSpeed = 1.5f;
        /// <summary>
        /// 隐藏时候的Alpha变换速度
        /// </summary>
        public float hideTimeFactor = 5;
        /// <summary>
        /// 显示时候的Alpha变换速度
        /// </summary>
        public float showTimeFactor = 3;
        /// <summary>
        /// Pixel gap that the tag must pass on the other side of the target before CalUpOrDown
        /// flips the pivot; this keeps the pivot from flickering near equal heights.
        /// </summary>
        public float upOrDownClamp = 5;
        /// <summary>
        /// The four target thresholds are fractions of the screen size. With a 1920 px width, a
        /// target beyond 960 px sends the tag right and one below 940.8 px sends it left; between
        /// them neither fires.
        /// </summary>
        public float targetScreenWidthMin = .49f;
        public float targetScreenWidthMax = .5f;
        public float targetScreenHeightMin = .39f;
        public float targetScreenHeightMax = .4f;
        /// <summary>
        /// Tag bounds as screen fractions: with 1920x1080 the tag moves between x 480 and 1536 and
        /// between y 378 and 918.
        /// </summary>
        public float tagScreenWidthMin = .25f;
        public float tagScreenWidthMax = .8f;
        public float tagScreenHeightMin = .35f;
        public float tagScreenHeightMax = .85f;
        /// <summary>
        /// Used only by ShowTagItemNearby to choose the side the tag is first placed on.
        /// </summary>
        public float targetScreenWidth = .5f;
        public float targetScreenHeight = .4f;
        /// <summary>
        /// Becomes the line rect's height in pixels; its width is the start-to-tag distance.
        /// </summary>
        public float lineWidth = 3;
        public Color lineColor = Color.white;
        /// <summary>
        /// Applied to both axes of the Circle child's sizeDelta, so the circle stays square.
        /// </summary>
        public float circleWidth = 12;
        public Color circleColor = Color.white;

        public int id;

        /// <summary>
        /// Subtracted from or added to most angles sent as message 6005; the OnDirDownHide branch
        /// ignores it.
        /// </summary>
        public float offsetAngle;
        /// <summary>
        /// Chooses both the per-frame fade rule in Update and the rotation message sent from
        /// CalRotate.
        /// </summary>
        public TagHideStrategy tagHideStrategy;
        /// <summary>
        /// CalTarget picks the element nearest the camera; element 0 must be non-null for any pick.
        /// </summary>
        public Transform[] targets;

        /// <summary>
        /// Countdown for OnTimeOutHide. It is refilled from showTime on enable and on expiry, and
        /// only when showTime is positive.
        /// </summary>
        private float _Timer;
        private float _CrossY;
        private float _StartPosY;
        private float _TagPosY;
        /// <summary>
        /// Target's screen point; a negative z means the target is behind the camera.
        /// </summary>
        private Vector3 _StartPos;
        private Vector3 _EndPos;
        /// <summary>
        /// _Forward and _TargetForward are unit vectors on the horizontal plane, so only yaw
        /// counts.
        /// </summary>
        private Vector3 _Forward;
        private Vector3 _TargetForward;
        /// <summary>
        /// 大于0指向了角色
        /// </summary>
        private float _LookAt;
        /// <summary>
        /// 摄像机和目标的角度
        /// </summary>
        private float _Angle;
        private CanvasGroup _Group;
        private Camera _Camera;
        private Transform _CurrTarget;
        private RectTransform _Circle;
        private RectTransform _LineRect;
        private RectTransform _TagRect;

        /// <summary>
        /// A direction flag is cleared when a tween in that direction starts and re-armed by the
        /// opposite tween or OnEnable, so one move is not restarted every frame.
        /// </summary>
        private bool _IsMoveUp = true;
        private bool _IsMoveDown = true;
        private bool _IsMoveRight = true;
        private bool _IsMoveLeft = true;
        /// <summary>
        /// Set each Update; MoveTagItem does nothing while the target is off screen.
        /// </summary>
        private bool _IsInScreen = true;
        /// <summary>
        /// True after the pivot is set to the bottom edge, with the tag above the target; false
        /// after it is set to the top edge.
        /// </summary>
        private bool _IsUpFlag = true;

        private void Awake()
        {
            _TagRect = this.GetT<RectTransform>();
            _Group = this.GetT<CanvasGroup>();
            if (_Group)
            {
                // Starting at zero lets ShowTagItem fade the tag in instead of popping it.
                _Group.alpha = 0;
            }
            // With showTime of 0 or less, _Timer keeps its old value, which is 0 on the first
            // enable. OnTimeOutHide then deactivates the tag on its first on-screen frame.
            if (showTime > 0)
            {
                _Timer = showTime;
            }
        }

        private void OnEnable()
        {
            // Re-arms every direction so a re-enabled tag may move any way again.
            _IsMoveUp = true;
            _IsMoveDown = true;
            _IsMoveRight = true;
            _IsMoveLeft = true;
            if (_Group)
            {
                _Group.alpha = 0;
            }
            if (showTime > 0)
            {
                _Timer = showTime;
            }
            // Falls back to Camera.main when CurrentCam is unset or destroyed.
            _Camera = CurrentCam ? CurrentCam : Camera.main;

            if (_Camera)
            {
                // With no targets, _CurrTarget keeps its previous value, null on first enable. The
                // later steps then do nothing and Update fades the tag out.
                if (!targets.IsNullOrEmpty()) {
                    CalTarget();
                }

                // Must follow CalTarget, since it reads _CurrTarget and fills _StartPos for
                // MakeLine.
                CalRotate();
                // The circle and line are made once and kept across re-enables.
                if (!_Circle) {
                    MakeCircle();
                }
                if (!_LineRect) {
                    MakeLine();
                }

                // Runs after MakeLine so that its CalLinePos can lay out the new line at once.
                ShowTagItemNearby();
            }
        }

        private void Update()
        {
            // A missing group, camera or target makes the tag fade out instead of being updated.
            if (_Group && _Camera && _CurrTarget)
            {
                _StartPos = _Camera.WorldToScreenPoint(_CurrTarget.position);
                // Behind the camera or outside the pixel rectangle: alpha drops to 0 at once, with
                // no fade.
                if (_StartPos.z < 0 || _StartPos.x > Screen.width || _StartPos.x < 0 || _StartPos.y > Screen.height || _StartPos.y < 0)
                {
                    _IsInScreen = false;
                    _Group.alpha = 0;
                }
                else
                {
                    _IsInScreen = true;

                    // The angle must be fresh before the strategy runs, because every rule reads
                    // _LookAt and _Angle.
                    CalLinePos();
                    CalAngle();

                    switch (tagHideStrategy)
                    {
                        case TagHideStrategy.AlwaysShow:
                            AlwaysShow();
                            break;
                        case TagHideStrategy.OnOppositeDirHide:
                            OnOppositeDirHide();
                            break;
                        case TagHideStrategy.OnOppositeDirChangeAlpha:
                            OnOppositeDirChangeAlpha();
                            break;
                        case TagHideStrategy.OnChangeAngleHide:
                            OnChangeAngleHide();
                            break;
                        case TagHideStrategy.AlwaysShowAndOnChangeAngleHide:
                            AlwaysShowAndOnChangeAngleHide();
                            break;
                        case TagHideStrategy.OnDirDownHide:
                            OnDirDownHide();
                            break;
                        case TagHideStrategy.OnOverDistanceHide:
                            OnOverDistanceHide();
                            break;
                        case TagHideStrategy.OnTimeOutHide:
                            OnTimeOutHide();
                            break;
                    }

                    // Runs last, so the pivot reacts to the tag position of the previous
                    // LateUpdate.
                    CalUpOrDown();
                }
            }
            else
            {
                HideTagItem();
            }
        }

        private void LateUpdate()
        {
            // Runs after Update, so it sees this frame's _StartPos and _IsInScreen.
            MoveTagItem();
        }

        private void OnDisable()
        {
            // Only OnDirDownHide tags send message 6007 when disabled.
            if (this.tagHideStrategy == TagHideStrategy.OnDirDownHide)
            {
                SendMsg(6007);
            }
        }

        private void AlwaysShow()
        {
            ShowTagItem();
            // With several targets and forwards less than 90 degrees apart, the nearest target is
            // chosen again every frame.
            if (this.targets != null && this.targets.Length > 1 && _LookAt > 0)
            {
                CalTarget();
            }
        }

        /// <summary>
        /// 逐步改表透明度
        /// </summary>
        private void OnOppositeDirChangeAlpha()
        {
            // Example: _Angle 45 gives alpha 0.5, and alpha approaches 0 as the forwards align.
            // Otherwise alpha is set straight to 1 with no fade.
            _Group.alpha = _LookAt > 0 ? _Angle / 90 : 1;
        }

        /// <summary>
        /// 根据距离来决定是否需要隐身
        /// </summary>
        private void OnOverDistanceHide()
        {
            // The tag fades in while the DistancePow value is below cameraDistance and fades out
            // otherwise.
            if (UnityTool.DistancePow(_Camera.transform.position, _CurrTarget.position) < cameraDistance)
            {
                ShowTagItem();
            }
            else
            {
                HideTagItem();
            }
        }

        /// <summary>
        /// 看不到角色时候隐身
        /// </summary>
        private void OnOppositeDirHide()
        {
            // Shows when the horizontal forwards are at least 90 degrees apart.
            if (_LookAt <= 0)
            {
                ShowTagItem();
            }
            else
            {
                HideTagItem();
            }
        }

        /// <summary>
        /// 一定角度下隐身
        /// </summary>
        private void OnChangeAngleHide()
        {
            if (isReversal)
            {
                // With showAngle 30, this shows for _Angle up to 150 and hides between 150 and
                // 180.
                if (_LookAt > 0 || (_LookAt <= 0 && 180 - _Angle >= showAngle))
                {
                    ShowTagItem();
                }
                else
                {
                    HideTagItem();
                }
            }
            else
            {
                // Shows only when _Angle is at least 180 minus showAngle; with 30 that is 150 to
                // 180.
                if (_LookAt <= 0 && 180 - _Angle <= showAngle)
                {
                    ShowTagItem();
                }
                else
                {
                    HideTagItem();
                }
            }
        }

        /// <summary>
        /// 超过临界值隐身
        /// </summary>
        private void AlwaysShowAndOnChangeAngleHide()
        {
            // Shows near either alignment. With showAngle 30 that is 0 to 30 or 150 to 180, and it
            // hides in between.
            if (180 - _Angle <= showAngle || _Angle <= showAngle)
            {
                ShowTagItem();
            }
            else
            {
                HideTagItem();
            }
        }

        /// <summary>
        /// 指定方向下面箭头
        /// </summary>
        private void OnDirDownHide()
        {
            // A non-positive dot means the target's forward does not point downward at all. Any
            // downward tilt hides the tag.
            if (Vector3.Dot(Vector3.down, _CurrTarget.forward) <= 0)
            {
                if (isAlwaysShow)//总是显示
                {
                    ShowTagItem();
                }
                else
                {
                    if (_LookAt <= 0)
                    {
                        ShowTagItem();
                    }
                    else
                    {
                        HideTagItem();
                    }
                }
            }
            else
            {
                HideTagItem();
            }
        }

        /// <summary>
        /// 显示一段时间后，隐藏
        /// </summary>
        private void OnTimeOutHide()
        {
            // Counts down only on on-screen frames, because Update calls strategies only then.
            ShowTagItem();
            _Timer -= Time.deltaTime;
            if (_Timer <= 0)
            {
                // Refilled before deactivating, so a timed-out tag counts from showTime again next
                // time.
                _Timer = showTime;
                SetActive(false);
            }
        }

        private void MakeCircle()
        {
            // Sizes the child named Circle to circleWidth on both axes and tints its Image.
            _Circle = this.GetAssignChildT<RectTransform>("Circle");
            if (_Circle)
            {
                _Circle.sizeDelta = new Vector2(circleWidth, circleWidth);
                _Circle.GetComponent<Image>().color = circleColor;
            }
        }

        private void MakeLine()
        {
            var line = new GameObject("Line");
            _LineRect = this.AddT<RectTransform>(line);
            // A left-middle pivot fixes one end at the target point, so sizeDelta.x stretches the
            // line toward the tag.
            _LineRect.pivot = new Vector2(0, .5f);
            _LineRect.localScale = Vector3.one;
            var img = this.AddT<Image>(line);
            img.color = lineColor;
            img.raycastTarget = false;
            _LineRect.sizeDelta = Vector2.zero;
            _LineRect.SetParent(transform);
            // As the first sibling, the line is drawn behind the tag's other children.
            _LineRect.SetAsFirstSibling();
            _LineRect.position = _StartPos;
        }

        /// <summary>
        /// 限定活动范围
        /// </summary>
        private void MoveTagItem()
        {
            if (_IsInScreen && isCanMove)
            {
                // Example at 1920 px: a target past 960 with the tag left of 1536 tweens the tag
                // to x 1536 over moveSpeed seconds.
                if (_IsMoveRight && _StartPos.x > Screen.width * targetScreenWidthMax && _TagRect.position.x < Screen.width * tagScreenWidthMax)
                {
                    _IsMoveRight = false;
                    _IsMoveLeft = true;
                    _TagRect.DOMoveX(Screen.width * tagScreenWidthMax, moveSpeed);
                }
                else if (_IsMoveLeft && _StartPos.x < Screen.width * targetScreenWidthMin && _TagRect.position.x > Screen.width * tagScreenWidthMin)
                {
                    _IsMoveLeft = false;
                    _IsMoveRight = true;
                    _TagRect.DOMoveX(Screen.width * tagScreenWidthMin, moveSpeed);
                }
                // Vertical at 1080 px: a target above 432 sends the tag to y 918; one below 421.2
                // sends it to 378.
                if (_IsMoveUp && _StartPos.y > Screen.height * targetScreenHeightMax && _TagRect.position.y < Screen.height * tagScreenHeightMax)
                {
                    _IsMoveUp = false;
                    _IsMoveDown = true;
                    _TagRect.DOMoveY(Screen.height * tagScreenHeightMax, moveSpeed);
                }
                else if (_IsMoveDown && _StartPos.y < Screen.height * targetScreenHeightMin && _TagRect.position.y > Screen.height * tagScreenHeightMin)
                {
                    _IsMoveDown = false;
                    _IsMoveUp = true;
                    _TagRect.DOMoveY(Screen.height * tagScreenHeightMin, moveSpeed);
                }
            }
        }

        /// <summary>
        /// 特定区域显示TagItem
        /// </summary>
        private void ShowTagItemNearby()
        {
            if (isCanMove && _TagRect && _CurrTarget) {
                _StartPos = _Camera.WorldToScreenPoint(_CurrTarget.position);
                // A target right of targetScreenWidth gets a random tag x between its own x and
                // tagScreenWidthMax. Mathf.Min caps that at the bound, so a target at 1700 px
                // still gives at most 1536.
                if (_StartPos.x > Screen.width * targetScreenWidth)
                {
                    _TagRect.position = new Vector3(Mathf.Min(Random.Range(_StartPos.x, Screen.width * tagScreenWidthMax), Screen.width * tagScreenWidthMax), _TagRect.position.y);
                }
                else
                {
                    _TagRect.position = new Vector3(Mathf.Max(Random.Range(Screen.width * tagScreenWidthMin, _StartPos.x), Screen.width * tagScreenWidthMin), _TagRect.position.y);
                }
                if (_StartPos.y > Screen.height * targetScreenHeight)
                {
                    _TagRect.position = new Vector3(_TagRect.position.x, Mathf.Min(Random.Range(_StartPos.y, Screen.height * tagScreenHeightMax), Screen.height * tagScreenHeightMax));
                }
                else
                {
                    _TagRect.position = new Vector3(_TagRect.position.x, Mathf.Max(Random.Range(Screen.height * tagScreenHeightMin, _StartPos.y), Screen.height * tagScreenHeightMin));
                }

                // Redraws the line for the new tag position.
                CalLinePos();
            }
        }

        private void HideTagItem()
        {
            if (_Group.alpha != 0)
            {
                // The step size is deltaTime times the factor: at 60 fps with 5, about 8% of the
                // remaining alpha each frame. Snapping below 0.01 lets it reach exactly 0.
                _Group.alpha = Mathf.Lerp(_Group.alpha, 0, Time.deltaTime * hideTimeFactor);
                if(_Group.alpha < 0.01f)
                {
                    _Group.alpha = 0;
                }
            }
        }

        private void ShowTagItem()
        {
            if (_Group.alpha != 1)
            {
                // At 60 fps with 3, alpha rises about 5% of the gap each frame and snaps to 1 once
                // above 0.9.
                _Group.alpha = Mathf.Lerp(_Group.alpha, 1, Time.deltaTime * showTimeFactor);
                if (_Group.alpha > 0.9f)
                {
                    _Group.alpha = 1;
                }
            }
        }

        private void CalAngle()
        {
            // Projecting onto the horizontal plane removes pitch, so looking up or down does not
            // change _LookAt or _Angle.
            _Forward = Vector3.ProjectOnPlane(_Camera.transform.forward, Vector3.up).normalized;
            _TargetForward = Vector3.ProjectOnPlane(_CurrTarget.forward, Vector3.up).normalized;

            _LookAt = Vector3.Dot(_Forward, _TargetForward);
            _Angle = Vector3.Angle(_Forward, _TargetForward);
        }

        private void CalRotate()
        {
            if (_CurrTarget)
            {
                _StartPos = _Camera.WorldToScreenPoint(_CurrTarget.position);
                if (_StartPos.z < 0 || _StartPos.x > Screen.width || _StartPos.x < 0 || _StartPos.y > Screen.height || _StartPos.y < 0)
                {
                    // Message 6006 is sent once per enable if the target is then off screen or
                    // behind the camera.
                    SendMsg(6006);
                }
                if (isRotateCharacter)
                {
                    CalAngle();
                    // Only the sign of _CrossY is used, to choose the sign of the angle sent.
                    _CrossY = Vector3.Cross(_Forward, _TargetForward).y;

                    switch (tagHideStrategy)
                    {
                        case TagHideStrategy.AlwaysShow:
                        case TagHideStrategy.OnOppositeDirChangeAlpha:
                        case TagHideStrategy.OnOverDistanceHide:
                        case TagHideStrategy.OnTimeOutHide:
                            // Example: _Angle 60 with offsetAngle 0 sends 120 when _CrossY is
                            // positive and -120 otherwise.
                            SendFloatMsg(6005, _CrossY > 0 ? 180 - _Angle - offsetAngle : _Angle - 180 + offsetAngle);
                            break;
                        case TagHideStrategy.OnOppositeDirHide:
                            // Sends only when isAlwaysRotate is set or the forwards are less than
                            // 90 degrees apart.
                            if (isAlwaysRotate || _LookAt > 0)
                            {
                                SendFloatMsg(6005, _CrossY > 0 ? 180 - _Angle - offsetAngle : _Angle - 180 + offsetAngle);
                            }
                            break;
                        case TagHideStrategy.OnChangeAngleHide:
                            if (isReversal)
                            {
                                if (_LookAt <= 0 && 180 - _Angle < showAngle)
                                {
                                    // Sends the signed _Angle itself, not its supplement. Example:
                                    // _Angle 160, showAngle 30 and a positive _CrossY send -160.
                                    SendFloatMsg(6005, _CrossY > 0 ? -_Angle - offsetAngle : _Angle + offsetAngle);
                                }
                            }
                            else
                            {
                                if (_LookAt > 0 || (_LookAt <= 0 && 180 - _Angle > showAngle))
                                {
                                    SendFloatMsg(6005, _CrossY > 0 ? 180 - _Angle - offsetAngle : _Angle - 180 + offsetAngle);
                                }
                            }
                            break;
                        case TagHideStrategy.AlwaysShowAndOnChangeAngleHide:
                            // A _LookAt of exactly 0 matches neither branch, so nothing is sent.
                            if (_LookAt > 0 && _Angle > showAngle)
                            {
                                SendFloatMsg(6005, _CrossY > 0 ? -_Angle - offsetAngle : _Angle + offsetAngle);
                            }
                            else if (_LookAt < 0 && 180 - _Angle > showAngle)
                            {
                                SendFloatMsg(6005, _CrossY > 0 ? 180 - _Angle - offsetAngle : _Angle - 180 + offsetAngle);
                            }
                            break;
                        case TagHideStrategy.OnDirDownHide:
                            // Projecting onto the plane normal to world right keeps only pitch.
                            // lookDown is positive when the target's forward tilts downward.
                            var targetForward = Vector3.ProjectOnPlane(_CurrTarget.forward, Vector3.right).normalized;
                            var lookDown = Vector3.Dot(Vector3.down, targetForward);
                            var down = Vector3.Angle(Vector3.down, targetForward);
                            var downCrossY = Vector3.Cross(Vector3.down, targetForward).x;
                            if (lookDown > 0)
                            {
                                // Example: a 30-degree angle from straight down with a positive
                                // downCrossY gives x = 150.
                                float x = (downCrossY > 0 ? (180 - down) : (down - 180));
                                //当摄像机不是朝下的时候需要做处理
                                float y = (!isAlwaysShow && _LookAt > 0 ? (_CrossY > 0 ? 180 - _Angle : _Angle - 180) : 0);
                                // Message 6008 carries the pitch term as x and the yaw term, or 0,
                                // as y.
                                SendV2Msg(6008, new Vector2(x, y));
                            }
                            else
                            {
                                if (!isAlwaysShow && _LookAt > 0)
                                {
                                    // This branch sends the yaw angle without offsetAngle.
                                    SendFloatMsg(6005, _CrossY > 0 ? 180 - _Angle : _Angle - 180);
                                }
                            }
                            break;
                    }
                }
            }
        }

        private void CalLinePos() {
            // The circle marks the target's screen point.
            SetPos(_Circle, _StartPos);
            if (_LineRect)
            {
                _EndPos = _TagRect.position;
                _LineRect.position = _StartPos;
                var dir = _EndPos - _StartPos;
                _LineRect.sizeDelta = new Vector2(Vector3.Distance(_StartPos, _EndPos), lineWidth);
                // Example: start (100,100), tag (400,500) gives a 500 px line rotated by
                // atan2(400,300), about 53.13 degrees.
                var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                _LineRect.localRotation = Quaternion.Euler(0, 0, angle);
            }
        }

        private void CalUpOrDown() {
            _StartPosY = _StartPos.y;
            _TagPosY = _TagRect.position.y;
            // Example with clamp 5 and target y 400: a tag at 404 changes nothing; at 406, with
            // the flag false, the pivot moves to the bottom edge so the tag sits above.
            if (!_IsUpFlag && _TagPosY > _StartPosY && Mathf.Abs(_StartPosY - _TagPosY) > upOrDownClamp)
            {
                _TagRect.pivot = new Vector2(0.5f, 0f);
                _IsUpFlag = true;
            }
            else if (_IsUpFlag && _TagPosY < _StartPosY && Mathf.Abs(_StartPosY - _TagPosY) > upOrDownClamp)
            {
                _TagRect.pivot = new Vector2(0.5f, 1f);
                _IsUpFlag = false;
            }
        }

        private void CalTarget()
        {
            // If element 0 is null, _CurrTarget is left unchanged.
            if (_Camera && targets[0])
            {
                _CurrTarget = targets[0];
                var dis = UnityTool.DistancePow(_Camera.transform.position, _CurrTarget.position);
                for (int i = 1; i < targets.Length; i++)
                {
                    var tempDis = UnityTool.DistancePow(_Camera.transform.position, targets[i].position);
                    // Strict less-than keeps the earlier target on equal distances.
                    if (tempDis < dis)
                    {
                        dis = tempDis;
                        _CurrTarget = targets[i];
                    }
                }
            }
        }
    }
}
