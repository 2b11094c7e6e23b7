/*
 * Drives a screen-space HUD tag that follows a world target. Each enable picks the target nearest
 * the camera, sends one rotation message based on the flattened angle between camera and target
 * facing, builds a marker circle and a connector line, and places the panel at a random spot
 * beside the target. Each Update reprojects the target, hides the tag at once when it leaves the
 * screen, redraws the line, recomputes the angle and lets the chosen hide strategy fade the
 * CanvasGroup. LateUpdate then tweens the panel toward fixed screen bands, using the target
 * position from that same frame.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// CanvasGroup alpha is what shows and hides the tag; the GameObject itself is only switched
    /// off by OnTimeOutHide.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class LegacyTagItem : LegacyApplicationBase
    { 
        #region 参数相关
        //在显示距离范围内，中心发散图隐藏时的角度
        public float showAngle = 30;
        //显示的距离
        public float cameraDistance = 100;
        //如果超过时间，自动隐藏
        public float showTime = 3;
        //隐藏策略
        public LegacyTagHideStrategy tagHideStrategy;
        //是否翻转
        public bool isReversal;
        //旋转图片朝向
        public bool isRotateCharacter = true;
        //目标是否在屏幕范围内转换屏幕范围  
        public bool isCanMove = true;
        /// <summary>
        /// Passed as the duration in seconds of the DOMoveX/DOMoveY tweens, so a larger value moves
        /// the panel more slowly.
        /// </summary>
        public float moveSpeed = 1.5f;

        //角度减少隐藏系数
        public float hideTimeFactor= 5;
        //角度加大显示系数
        public float showTimeFactor = 3;
        
        //是否一直转
        public bool isAlwaysRotate;
        //是否一直看得见
        public bool isAlwaysShow;
        
        //一直看得见偏移角度
        public float offsetAngle;
        //设置上下浮动禁忌区
        public float upOrDownClamp = 5;
    
        //偏移当前面板的UI范围
        //目标在右边屏幕宽度
        public float targetScreenWidthMin = 0.49f;
        /// <summary>
        /// Each Min/Max pair forms a dead band. On a 1920-pixel screen the panel is sent right once
        /// the target passes 960 and sent left only after the target drops below about 941, so
        /// jitter across one line cannot bounce it.
        /// </summary>
        public float targetScreenWidthMax = 0.5f;
        //目标在下边屏幕高度
        public float targetScreenHeightMin = 0.39f;
        public float targetScreenHeightMax = 0.4f;
        //面板出现范围
        public float tagScreenWidthMin = 0.25f;
        /// <summary>
        /// Destination bounds as screen fractions; on a 1920x1080 screen the panel moves to x 480
        /// or 1536 and to y 378 or 918.
        /// </summary>
        public float tagScreenWidthMax = 0.8f;
        public float tagScreenHeightMin = 0.35f;
        public float tagScreenHeightMax = 0.85f;
        //与目标的距离
        public float targetScreenWidth = 0.5f;
        /// <summary>
        /// Split points used only by ShowTagItemNearby to decide which side of the target the first
        /// random placement lands on.
        /// </summary>
        public float targetScreenHeight = 0.4f;
    
        //连线参数设置
        public float lineWidth = 3;
        public Color lineColor = Color.white;
        //尾部圆环参数设置
        public float circleWidth = 12;
        public Color circleColor = Color.white;
    
        public int id;
        
        /// <summary>
        /// Candidate targets. CalTarget keeps the one closest to the camera as _CurrTarget; with
        /// none assigned, Update only fades the tag out.
        /// </summary>
        public Transform[] targets;

        #endregion

        #region 变量相关

        /// <summary>
        /// Remaining seconds for OnTimeOutHide; it only counts down on frames where that strategy
        /// runs, which requires the target to be on screen.
        /// </summary>
        private float _Timer;
        
        /// <summary>
        /// One-shot latches per direction, so MoveTagItem starts a single tween per threshold
        /// crossing instead of a new tween every frame; moving one way re-arms the opposite way.
        /// </summary>
        private bool _IsMoveUp = true;
        private bool _IsMoveDown = true;
        private bool _IsMoveRight = true;
        private bool _IsMoveLeft = true;

        /// <summary>
        /// Cleared by Update when the target projects behind or outside the screen; MoveTagItem
        /// does nothing while it is false.
        /// </summary>
        private bool _IsInScreen = true;
        
        /// <summary>
        /// Vertical component of camera-forward cross target-forward; its sign picks which side the
        /// rotation angle sent in CalRotate falls on.
        /// </summary>
        private float _CrossY;
        /// <summary>
        /// True while the panel pivot sits on its bottom edge; CalUpOrDown uses it to flip the
        /// pivot only once per crossing.
        /// </summary>
        private bool _IsUpFlag = true;
        private float _StartPosY;
        private Vector3 _StartPos;
        private Vector3 _EndPos;
        private Vector3 _Forward;
        private Vector3 _TargetForward;
        private float _TagPosY;
        //look at
        private float _LookAt;
        //平面角度
        private float _Angle;
    
        private CanvasGroup _Group;
        private Camera _Camera;
        private Transform _CurrTarget;
        private RectTransform _Circle;
        private RectTransform _LineRect;
        private RectTransform _TagRect;
        #endregion

        private void Awake()
        {
            m_Msg = new LegacyMsgBase();
            m_MsgF = new LegacyMsgFloat();
            m_MsgV2 = new LegacyMsgVector2();
            _TagRect = this.GetT<RectTransform>();
            _Group = this.GetT<CanvasGroup>();
            // Starts invisible so the tag fades in through ShowTagItem. If showTime is 0 the timer
            // stays at 0, and OnTimeOutHide switches the tag off on its first on-screen frame.
            if (_Group) _Group.alpha = 0;
            if (showTime > 0) _Timer = showTime;
        }
        
        private void OnEnable()
        {
            // Reset on every enable so a reused tag can tween again from scratch.
            _IsMoveUp = true;
            _IsMoveDown = true;
            _IsMoveRight = true;
            _IsMoveLeft = true;
            if (_Group) _Group.alpha = 0;
            if (showTime > 0) _Timer = showTime;
            // The camera is refreshed from the scene manager on each enable; if none is available,
            // any earlier camera is kept.
            if (LegacyManagerSingletonBase<LegacySceneMgr>.Instance && LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam)
            {
                _Camera = LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam;
            }
            if (_Camera)
            {
                // Target selection must come before CalRotate, which projects _CurrTarget and
                // leaves _StartPos set for MakeLine.
                if (targets != null && targets.Length > 0) CalTarget();
                //计算初始旋角度
                CalRotate();
                // Circle and line are built once and reused on later enables.
                if (!_Circle)MakeCircle();
                if (!_LineRect)MakeLine();
                // Runs after the line exists, because the placement ends by redrawing the line to
                // the new panel position.
                ShowTagItemNearby();
            }
        }

        private void Update()
        {
            if (_Group && _Camera && _CurrTarget)
            {
                _StartPos = _Camera.WorldToScreenPoint(_CurrTarget.position);
                // A negative z means the target is behind the camera; x and y are checked against
                // the pixel rectangle of the screen.
                if (_StartPos.z < 0 || _StartPos.x > Screen.width || _StartPos.x < 0 || _StartPos.y > Screen.height || _StartPos.y < 0)
                {
                    _IsInScreen = false;
                    // Hidden at once rather than faded; clearing _IsInScreen stops MoveTagItem
                    // from chasing an off-screen point.
                    _Group.alpha = 0;
                }
                else
                {
                    _IsInScreen = true;
                    //UI线条起止点
                    CalLinePos();
                    //计算hud夹角
                    CalAngle();
                    switch (tagHideStrategy)
                    {
                        case LegacyTagHideStrategy.AlwaysShow:
                            AlwaysShow();
                            break;
                        case LegacyTagHideStrategy.OnOppositeDirHide:
                            OnOppositeDirHide();
                            break;
                        case LegacyTagHideStrategy.OnOppositeDirChangeAlpha:
                            OnOppositeDirChangeAlpha();
                            break;
                        case LegacyTagHideStrategy.OnChangeAngleHide:
                            OnChangeAngleHide();
                            break;
                        case LegacyTagHideStrategy.AlwaysShowAndOnChangeAngleHide:
                            AlwaysShowAndOnChangeAngleHide();
                            break;
                        case LegacyTagHideStrategy.OnDirDownHide:
                            OnDirDownHide();
                            break;
                        case LegacyTagHideStrategy.OnOverDistanceHide:
                            OnOverDistanceHide();
                            break;
                        case LegacyTagHideStrategy.OnTimeOutHide:
                            OnTimeOutHide();
                            break;
                    }
                    //设置上下浮动
                    CalUpOrDown();
                }
            }
            else
            {
                // With no group, camera or target, the tag only fades out.
                HideTagItem();
            }
        }
        
        private void LateUpdate()
        {
            // Runs after every Update, so the thresholds are compared with the _StartPos projected
            // in the same frame.
            MoveTagItem();
        }

        private void OnDisable()
        {
            // Only the OnDirDownHide strategy tells listeners that it has stopped; it is also the
            // only one that can send RotateDownDirAngle from CalRotate.
            if (tagHideStrategy == LegacyTagHideStrategy.OnDirDownHide)
            {
                SendMsg((ushort)EventType.DownDirOver);
            }
        }

        #region logic
        private void AlwaysShow()
        {
            //总是显示
            ShowTagItem();

            // _LookAt above zero means the target faces away from the camera in the horizontal
            // plane. In that case, when there are several targets, the nearest one is picked again
            // every frame.
            if (targets != null && targets.Length > 1 && _LookAt > 0)
            {
                CalTarget();
            }
        }

        private void OnOppositeDirChangeAlpha()
        {
            // Alpha is set directly, not faded. A target facing away is scaled by the angle: 45
            // degrees gives 0.5 and near 0 degrees it is almost invisible. A target facing the
            // camera gets full opacity.
            _Group.alpha = _LookAt > 0 ? _Angle / 90 : 1;
        }

        private void OnOverDistanceHide()
        {
            // The LegacyUnityTool.DistancePow result is compared directly with cameraDistance, so
            // cameraDistance must be in whatever units that helper returns.
            if (LegacyUnityTool.DistancePow(_Camera.transform.position,_CurrTarget.position) <cameraDistance)ShowTagItem();
            else HideTagItem();
        }

        /// <summary>
        /// When _LookAt is exactly 0 the tag still shows. This includes a target whose forward is
        /// vertical, since that forward flattens to zero.
        /// </summary>
        private void OnOppositeDirHide()
        {
            //camera forward 和 target forward 点差积 大于0（钝角） 小于0（锐角）[-1, 1]
            //小目标朝向正对相机的时候，HUD才显示。
            if (_LookAt <= 0)ShowTagItem();
            else HideTagItem();
        }

        /// <summary>
        /// For a target facing the camera, 180 - _Angle is how far it turns from head-on, from 0 to
        /// 90. With showAngle 30, _Angle 160 gives 20: reversed mode hides and normal mode shows.
        /// _Angle 120 gives 60 and the results swap. Reversed mode always shows a target facing
        /// away.
        /// </summary>
        private void OnChangeAngleHide()
        {
            if (isReversal)
            {
                //锐角 180 - Angle （90 - 180 分子） 和钝角 (0 - 90) showAngle 自定义小于90的值
                if (_LookAt > 0 || _LookAt <= 0 && 180 - _Angle >= showAngle)ShowTagItem();
                else HideTagItem();
            }
            else
            {
                //相机看向目标和目标面部朝向差值，过大，显示，目标朝向与相机反方向，有的过，隐藏，
                if (_LookAt <= 0 && 180 - _Angle <= showAngle)ShowTagItem();
                else HideTagItem();
            }
        }

        private void AlwaysShowAndOnChangeAngleHide()
        {
            // Shows near either extreme: with showAngle 30, _Angle 20 or 170 shows while 90 hides.
            if (180 - _Angle <= showAngle || _Angle <= showAngle)
            {
                //反向目标试图和相机看向目标夹角小，显示；相机看向目标和目标面部朝向差值，过大，显示
                ShowTagItem();
            }
            else
            {
                HideTagItem();
            }
        }

        /// <summary>
        /// A dot with world down of at most zero means the target forward does not point below the
        /// horizontal; a downward-facing target always fades out.
        /// </summary>
        private void OnDirDownHide()
        {
            //相机Up与目标面部朝向点积
            if (Vector3.Dot(Vector3.down, _CurrTarget.forward) <= 0)
            {
                // isAlwaysShow skips the facing check; otherwise the target must face the camera,
                // as in OnOppositeDirHide.
                if (isAlwaysShow)ShowTagItem();
                else if (_LookAt <= 0)ShowTagItem();
                else HideTagItem();
            }
            else
            {
                HideTagItem();
            }
        }

        private void OnTimeOutHide()
        {
            ShowTagItem();
            // Keeps fading in while counting down; the countdown pauses while Update skips the
            // strategies for an off-screen target.
            _Timer -= Time.deltaTime;
            if (_Timer <= 0)
            {
                _Timer = showTime;
                // The timer is refilled before the tag switches itself off, so a later activation
                // counts down showTime again.
                SetActive(false);
            }
        }
        #endregion
        #region function

        #region 小圆环

        private void MakeCircle()
        {
            // The marker must already exist as a child named Circle that carries an Image; if no
            // such child is found, nothing is sized or coloured.
            _Circle = this.GetChildT<RectTransform>("Circle");
            if (_Circle)
            {
                _Circle.sizeDelta = new Vector2(circleWidth, circleWidth);
                _Circle.GetComponent<Image>().color = circleColor;
            }
        }

        #endregion

        #region 连线

        private void MakeLine()
        {
            var go = new GameObject("Line");
            _LineRect = this.AddT<RectTransform>(go);
            // The left-middle pivot makes the rect grow from the target point toward the panel
            // once CalLinePos sets its length and rotation.
            _LineRect.pivot = new Vector2(0, 0.5f);
            _LineRect.localScale = Vector3.one;
            var i = this.AddT<Image>(go);
            i.color = lineColor;
            // The line ignores raycasts, so it never blocks clicks on UI underneath.
            i.raycastTarget = false;
            _LineRect.sizeDelta = Vector2.zero;
            _LineRect.SetParent(transform);
            // As first sibling it renders behind the panel's other children.
            _LineRect.SetAsFirstSibling();
            // When a target exists, _StartPos holds the projection made in CalRotate earlier in
            // OnEnable; CalLinePos moves the line again every frame.
            _LineRect.position = _StartPos;
        }

        #endregion

        #region 运动逻辑

        //根据世界坐标与屏幕坐标判断出面板的隐藏与显示，而角度逻辑依旧始终很现实
        private void MoveTagItem()
        {
            // Compares the panel's world position directly with pixel values, so the panel's
            // position is treated as screen pixels.
            if (_IsInScreen && isCanMove)
            {
                // Right move: the target has passed the right split point and the panel has not
                // reached its right bound. With defaults on a 1920-pixel screen, a target at x
                // 1000 (> 960) and a panel at 800 (< 1536) start a tween to 1536.
                if (_IsMoveRight && _StartPos.x > Screen.width * targetScreenWidthMax && _TagRect.position.x < Screen.width * tagScreenWidthMax)
                {
                    // Latching right and freeing left means the next tween can only be a move to
                    // the left; OnEnable re-arms all four.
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
                // The vertical checks are independent of the horizontal ones, so one frame can
                // start both an X and a Y tween.
                if (_IsMoveUp && _StartPos.y > Screen.height * targetScreenHeightMax &&
                    _TagRect.position.y < Screen.height * tagScreenHeightMax)
                {
                    _IsMoveUp = false;
                    _IsMoveDown = true;
                    _TagRect.DOMoveY(Screen.height * tagScreenHeightMax, moveSpeed);
                }
                else if (_IsMoveDown && _StartPos.y < Screen.height * targetScreenHeightMin &&
                         _TagRect.position.y > Screen.height * tagScreenHeightMin)
                {
                    _IsMoveDown = false;
                    _IsMoveUp = true;
                    _TagRect.DOMoveY(Screen.height * tagScreenHeightMin, moveSpeed);
                }
            }
        }

        #endregion

        //在旁边随机刷新位置
        private void ShowTagItemNearby()
        {
            if (isCanMove && _TagRect && _CurrTarget)
            {
                _StartPos = _Camera.WorldToScreenPoint(_CurrTarget.position);
                // Chooses the side from the target's position against the split point, then places
                // the panel at random between the target and that side's bound.
                if (_StartPos.x > Screen.width * targetScreenWidth)
                {
                    // Example on a 1000-pixel width: a target at x 700 gives a random x between
                    // 700 and 800. If the target is at x 900, the range runs between 800 and 900
                    // and Min caps the result at 800.
                    _TagRect.position = new Vector3(
                        Mathf.Min((Random.Range(_StartPos.x, Screen.width* tagScreenWidthMax)), Screen.width* tagScreenWidthMax)
                            ,_TagRect.position.y,0);
                }
                else
                {
                    _TagRect.position = new Vector3(
                        Mathf.Max(Random.Range(Screen.width* tagScreenWidthMin , _StartPos.x), Screen.width* tagScreenWidthMin)
                            ,_TagRect.position.y,0);
                }
                if (_StartPos.y > Screen.height * targetScreenHeight)
                {
                    _TagRect.position = new Vector3(_TagRect.position.x,
                        Mathf.Min((Random.Range(_StartPos.y, Screen.height * tagScreenHeightMax)), Screen.height* tagScreenHeightMax)
                        ,0);
                }
                else
                {
                    _TagRect.position = new Vector3(_TagRect.position.x,
                        Mathf.Max(Random.Range(Screen.height* tagScreenHeightMin , _StartPos.y), Screen.height* tagScreenHeightMin)
                        ,0);
                }
                // Redraws the line at once so it already matches the new placement before Update
                // runs.
                CalLinePos();
            }
        }

        //淡出，隐藏
        private void HideTagItem()
        {
            if (_Group.alpha != 0)
            {
                // Frame-rate dependent easing: at 60 fps with hideTimeFactor 5, each frame moves
                // about 8 percent of the way, so 1 becomes about 0.92. The snap below 0.01 ends
                // the otherwise endless approach.
                _Group.alpha = Mathf.Lerp(_Group.alpha, 0, Time.deltaTime * hideTimeFactor);
                if (_Group.alpha < 0.01f)
                {
                    _Group.alpha = 0;
                }
            }
        }

        //淡入，显示
        private void ShowTagItem()
        {
            if (_Group.alpha != 1)
            {
                _Group.alpha = Mathf.Lerp(_Group.alpha, 1, Time.deltaTime * showTimeFactor);
                // With showTimeFactor 3 at 60 fps, each frame moves about 5 percent of the way;
                // once above 0.9, alpha jumps straight to 1.
                if (_Group.alpha > 0.9f)
                {
                    _Group.alpha = 1;
                }
            }
        }
        
        //计算夹角
        private void CalAngle()
        {
            // Both forwards are flattened onto the horizontal plane, so pitch is ignored; a
            // vertical forward flattens to zero and gives _LookAt 0.
            _Forward = Vector3.ProjectOnPlane(_Camera.transform.forward, Vector3.up).normalized;
            _TargetForward = Vector3.ProjectOnPlane(_CurrTarget.forward, Vector3.up).normalized;

            // _LookAt ranges over -1 to 1, positive when camera and target face the same way.
            // _Angle ranges over 0 to 180 degrees.
            _LookAt = Vector3.Dot(_Forward, _TargetForward);
            _Angle = Vector3.Angle(_Forward, _TargetForward);
        }

        //计算叉积用来判断旋转角度
        private void CalRotate()
        {
            // Runs once per enable, so rotation messages reflect the facing at activation only.
            if (_CurrTarget)
            {
                _StartPos = _Camera.WorldToScreenPoint(_CurrTarget.position);
                if (_StartPos.z < 0 || _StartPos.x > Screen.width || _StartPos.x < 0 || _StartPos.y > Screen.height || _StartPos.y < 0)
                {
                    // Only a notification; the rotation calculation below still runs for an
                    // off-screen target.
                    SendMsg((ushort)EventType.TargetNotInScreen);
                }
                //发送消息通知图片和文字旋转
                if (isRotateCharacter)
                {
                    CalAngle();
                    //叉积大于0 正朝向 小于0逆朝向
                    _CrossY = Vector3.Cross(_Forward, _TargetForward).y;
                    switch (tagHideStrategy)
                    {
                        //默认其他的逻辑，角度都为 180 - _Angle
                        case LegacyTagHideStrategy.AlwaysShow:
                        case LegacyTagHideStrategy.OnOppositeDirChangeAlpha:
                        case LegacyTagHideStrategy.OnOverDistanceHide:
                        case LegacyTagHideStrategy.OnTimeOutHide:
                            // Maps the angle so that a target facing the camera head-on gives 0:
                            // _Angle 150 sends 30 when _CrossY is positive and -30 otherwise.
                            SendFloatMsg((ushort)EventType.RotateAngle,_CrossY > 0 ? 180 - _Angle : _Angle - 180);
                            break;
                        //特殊需求修改角度逻辑
                        case LegacyTagHideStrategy.OnOppositeDirHide:
                            // offsetAngle is taken off the magnitude on either side, so 30 with an
                            // offset of 10 becomes 20 or -20. Without isAlwaysRotate, the message
                            // is sent only when the target faces away.
                            if (isAlwaysRotate)SendFloatMsg((ushort)EventType.RotateAngle,_CrossY > 0 ? 180 - _Angle - offsetAngle : _Angle - 180 + offsetAngle);
                            else if (_LookAt > 0)SendFloatMsg((ushort)EventType.RotateAngle,_CrossY > 0 ? 180 - _Angle - offsetAngle : _Angle - 180 + offsetAngle);
                            break;
                        case LegacyTagHideStrategy.OnChangeAngleHide:
                            // In both modes, a message is sent exactly in the cases where
                            // OnChangeAngleHide hides the tag. Reversed mode sends the raw
                            // ±_Angle; normal mode sends the head-on-relative value.
                            if (isReversal)
                            {
                                if (_LookAt <= 0 && 180 - _Angle < showAngle)
                                {
                                    SendFloatMsg((ushort)EventType.RotateAngle,_CrossY > 0 ? -_Angle : _Angle);
                                }
                            }
                            else if (_LookAt > 0 || (_LookAt <= 0 && 180 - _Angle > showAngle))
                            {
                                SendFloatMsg((ushort)EventType.RotateAngle, _CrossY > 0 ? 180 - _Angle : _Angle - 180);
                            }
                            break;
                        case LegacyTagHideStrategy.AlwaysShowAndOnChangeAngleHide:
                            // A target facing away by more than showAngle gets the raw ±_Angle. A
                            // target facing the camera but more than showAngle off head-on gets
                            // the head-on-relative value. An exactly perpendicular target, or one
                            // within showAngle of either extreme, gets nothing.
                            if (_LookAt > 0 && _Angle > showAngle)
                                SendFloatMsg((ushort)EventType.RotateAngle,_CrossY > 0 ? -_Angle : _Angle);
                            else if (_LookAt < 0 && 180 - _Angle > showAngle)SendFloatMsg((ushort)EventType.RotateAngle,_CrossY > 0 ? 180 - _Angle : _Angle - 180);
                            break;
                        case LegacyTagHideStrategy.OnDirDownHide:
                            //屏幕向下，角度与自身面部朝向的平面投影的整体夹角，面朝向水平，所以偏离上下偏差，如果自身朝上显示（-180- -90 ~ 0 - 90）和（0 - 90 ~ 180 - 90）
                            Vector3 targetForwardProjection = Vector3.ProjectOnPlane(_CurrTarget.forward, Vector3.right).normalized;
                            // The target forward is flattened onto the plane perpendicular to
                            // world X, so only its pitch against world down is measured; the X
                            // component of the cross product gives the tilt sign.
                            float cosAngle = Vector3.Dot(Vector3.down, targetForwardProjection);
                            float angle = Vector3.Angle(Vector3.down, targetForwardProjection);
                            float crossY = Vector3.Cross(Vector3.down, targetForwardProjection).x;
                            // When the forward points downward, one Vector2 carries the tilt in x
                            // and the horizontal rotation in y. The y value is 0 unless
                            // isAlwaysShow is off and the target faces away.
                            if (cosAngle > 0)
                            {
                                float s = crossY > 0 ? 180 - angle : angle - 180;
                                float s2 = isAlwaysShow == false && _LookAt > 0 ? _CrossY > 0 ? 180 - _Angle : _Angle - 180 : 0;
                                SendV2Msg( (ushort)EventType.RotateDownDirAngle , new Vector2(s , s2) );
                            }
                            else
                            {
                                // When the forward does not point downward, only the plain
                                // horizontal rotation is sent, under the same condition.
                                if (isAlwaysShow == false && _LookAt > 0) 
                                    SendFloatMsg((ushort)EventType.RotateAngle,_CrossY > 0 ? 180 - _Angle : _Angle - 180);
                            }
                            break;
                    }
                }
            }
        }

        //设置位置，用于HUD原点与HUDTipCircle的对齐
        private void CalLinePos()
        {
            // The circle marks the target's projected point, where the line starts.
            SetPos(_Circle, _StartPos);

            if (_LineRect)
            {
                _LineRect.position = _StartPos;
                _EndPos = _TagRect.position;
                Vector3 dir = _EndPos - _StartPos;
                _LineRect.sizeDelta = new Vector2(dir.magnitude, lineWidth);
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                _LineRect.localRotation = Quaternion.Euler(0, 0, angle);
            }
        }

        //计算上下浮动
        private void CalUpOrDown()
        {
            // Uses the _StartPos that Update projected this frame.
            _StartPosY = _StartPos.y;
            _TagPosY = _TagRect.position.y;
            //面板在上方 标志位初始为true
            if (_IsUpFlag == false && _TagPosY > _StartPosY && Mathf.Abs(_StartPosY - _TagPosY) > upOrDownClamp)
            {
                // The panel is now clearly above the target, so a bottom pivot makes it extend
                // upward, away from the line end. With upOrDownClamp 5, a panel only 3 pixels
                // above or below never flips.
                _TagRect.pivot = new Vector2(0.5f, 0);
                _IsUpFlag = true;
            }
            else if (_IsUpFlag && _TagPosY < _StartPosY && Mathf.Abs(_StartPosY - _TagPosY) > upOrDownClamp)
            {
                // The panel is clearly below the target, so a top pivot makes it extend downward.
                _TagRect.pivot = new Vector2(0.5f, 1);
                _IsUpFlag = false;
            }
        }
        
        //找出目标集合中的最近目标
        private void CalTarget()
        {
            // Expects at least one entry; both callers check the length first. On a tie, the
            // earlier target is kept.
            _CurrTarget = targets[0];
            float distance = LegacyUnityTool.DistancePow(_Camera.transform.position, _CurrTarget.position);
            for (int i = 1; i < targets.Length; i++)
            {
                float tempDis = LegacyUnityTool.DistancePow(_Camera.transform.position, targets[i].position);
                if (tempDis < distance)
                {
                    distance = tempDis;
                    _CurrTarget = targets[i];
                }
            }
        }
        #endregion

    }
}
