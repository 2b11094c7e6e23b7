/*
 * Draws a screen-space label for a target: a dot at the target's screen point, a line to the
 * label, and a fade chosen by a hide strategy. On enable it picks the nearest target, may turn the
 * character toward the camera and drops the label at a random spot beside the target; Start then
 * builds the dot and line. Each Update projects the target, hides the label when it is off screen,
 * redraws the line, measures the camera-to-target angle, runs the strategy and flips the label's
 * pivot. LateUpdate tweens the label to a side bound, with flags kept across frames so each move
 * starts once.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace TagLineItem
{
    [RequireComponent(typeof(CanvasGroup))]
    public partial class TagItem : MonoBehaviour
    {
        /// <summary>
        /// The four move flags gate MoveTagItem: a direction's tween starts only while its flag is
        /// true, and starting it clears that flag and sets the opposite one; OnEnable sets all four
        /// back to true.
        /// </summary>
        private bool _IsMoveUp = true; //是否允许向上移动
        private bool _IsMoveDown = true; //是否允许向下移动
        private bool _IsMoveRight = true; //是否允许向右移动
        private bool _IsMoveLeft = true; //是否允许向左移动
        /// <summary>
        /// Set by each Update from the projected target; while false, MoveTagItem does nothing.
        /// </summary>
        private bool _IsInScreen = true; //是否在屏幕中
        /// <summary>
        /// Records which pivot CalUpOrDown last applied, true for bottom-center (label above the
        /// target) and false for top-center, so each switch happens once.
        /// </summary>
        private bool _IsUpFlag = true;//上下指标识

        [Header("标签隐藏策略")]
        public TagHideStrategy tagHideStrategy;
        [Header("隐藏的角度 一半")]
        public float showAngle = 30;
        [Header("是否反转")]
        public bool isReversal;
        [Header("是否一直显示")]
        public bool isAlwaysShow;
        [Header("距离相机的距离平方")]
        public float cameraDistance = 100f;
        /// <summary>
        /// Seconds the label stays up under OnTimeOutHide before the object deactivates; also the
        /// value _Timer is reset to.
        /// </summary>
        [Header("显示时间")]
        public float showTime = 3;

        public bool isCanMove = true; //tag是否允许移动
        /// <summary>
        /// Used as the DOMoveX/DOMoveY duration in seconds, so a larger value moves the label more
        /// slowly.
        /// </summary>
        public float moveSpeed = 1.5f; //移动速度

        /// <summary>
        /// Multiplies Time.deltaTime to form the Lerp step of HideTagItem and ShowTagItem; these
        /// are rates, not durations.
        /// </summary>
        public float hideTimeFactor = 5; //隐藏时间
        public float showTimeFactor = 6; //显示时间

        /// <summary>
        /// Pixel dead band for CalUpOrDown: the label must be more than this far above or below the
        /// target before the pivot flips.
        /// </summary>
        public float upOrDownClamp = 5f;  //当标签上下过渡数值，防止抖动

        /// <summary>
        /// These are fractions of Screen.width and Screen.height used by MoveTagItem: a target
        /// right of targetScreenWidthMax sends the label to tagScreenWidthMax, and a target left of
        /// targetScreenWidthMin sends it to tagScreenWidthMin; the small gap between the two
        /// thresholds is a band where neither fires.
        /// </summary>
        public float targetScreenWidthMin = 0.49f;  //目标在屏幕宽度最小百分比位置  
        public float targetScreenWidthMax = 0.5f;    //目标在屏幕宽度最大百分比位置
        public float targetScreenHeightMin = 0.39f;  //目标在屏幕高度最小百分比位置         
        public float targetScreenHeightMax = 0.4f;   //目标在屏幕高度最大百分比位置

        public float tagScreenWidthMin = 0.25f;    //标签在屏幕宽度最小百分比位置 
        public float tagScreenWidthMax = 0.8f;    //标签在屏幕宽度最大百分比位置
        public float tagScreenHeightMin = 0.35f;    //标签在屏幕高度最小百分比位置 
        public float tagScreenHeightMax = 0.85f;    //标签在屏幕高度最大百分比位置 

        /// <summary>
        /// Split lines read only by ShowTagItemNearby to choose on which side of the target the
        /// first random placement goes.
        /// </summary>
        public float targetScreenWidth = 0.5f; //目标在屏幕0.3 ~ 0.7
        public float targetScreenHeight = 0.4f; //目标在屏幕0.3 ~ 0.8

        //角色朝向
        [Header("是否需要旋转角色")]
        public bool isRotateCharacter = true;

        /// <summary>
        /// Seconds for each DOLocalRotate tween started by CalRotate.
        /// </summary>
        public float characterRotateDuration = 0.3f;
        //线
        public float lineWidth = 3;
        public Color lineColor = Color.white;

        //圆点
        public float circleWidth = 12;
        public Color circleColor = Color.white;

        [Header("标签ID")]
        public int id;

        //旋转的
        [Header("要旋转的角色")]
        public Transform character;

        //目标点
        [Header("对应目标位置")]
        public Transform[] targets;
        /// <summary>
        /// _StartPos is the target's screen point (pixels, with z as depth in front of the camera),
        /// _EndPos the label position, and _Forward the camera forward flattened onto the
        /// horizontal plane.
        /// </summary>
        private Vector3 _OriginalRot, _OriginalScale, _StartPos, _EndPos, _Forward;
        private float _Timer;
        private float _CrossY;
        private float _StartPosY;
        private float _TagPosY;
        /// <summary>
        /// _LookAt is a dot product whose sign splits front from back, _Angle the unsigned angle in
        /// degrees (0 to 180) between the same vectors, and _CrossY the y of their cross product,
        /// which gives the turn direction.
        /// </summary>
        private float _LookAt;
        private float _Angle;
        private CanvasGroup _Group;
        private Camera _Camera;
        private Transform _CurrTarget;
        private RectTransform _Circle;
        private RectTransform _LineRect;
        private RectTransform _TagRect;

        private void Awake()
        {
            // The character's starting rotation and scale are kept so OnDisable and CalRotate can
            // put them back.
            if (character)
            {
                _OriginalRot = character.localEulerAngles;
                _OriginalScale = character.localScale;
            }
            _TagRect = GetComponent<RectTransform>();
            _Group = GetComponent<CanvasGroup>();
            // The label starts invisible and never blocks raycasts; a strategy fades it in.
            if (_Group)
            {
                _Group.blocksRaycasts = false;
                _Group.interactable = false;
                _Group.alpha = 0;
            }
        }

        private void OnEnable()
        {
            // All move flags are re-armed so a re-enabled label can tween in any direction again.
            _IsMoveUp = true;
            _IsMoveDown = true;
            _IsMoveRight = true;
            _IsMoveLeft = true;
            if (_Group)
            {
                _Group.alpha = 0;
            }
            // Camera.main is re-read on every enable, so the camera tagged MainCamera at that
            // moment is used until the next enable.
            _Camera = Camera.main;
            if (_Camera)
            {
                if (targets != null && targets.Length != 0)
                {
                    // With several targets the nearest one is chosen before the character is turned
                    // and the tag is placed, so both match the target it will follow.
                    CalTarget();
                }
                // Both calls need _CurrTarget; with an empty targets array and no target picked
                // earlier, they do nothing.
                CalRotate();
                // On the first enable Start has not yet run, so the circle and line do not exist
                // and CalLinePos inside this call skips them.
                ShowTagItemNearby();
            }
        }

        // Use this for initialization
        private void Start()
        {
            // _Timer is armed only for a positive showTime; otherwise it stays at 0 or below, and
            // OnTimeOutHide deactivates the object on its first shown frame.
            if (showTime > 0) { _Timer = showTime; }
            // Runs after the first OnEnable; the line is created once here and reused across later
            // enables.
            MakeCircle();
            MakeLine();
        }

        // Update is called once per frame
        private void Update()
        {
            // Without a canvas group, a camera or a current target, the frame is skipped and the
            // label keeps whatever alpha it had.
            if (_Group && _Camera && _CurrTarget)
            {
                _StartPos = _Camera.WorldToScreenPoint(_CurrTarget.position);
            }
            else
            {
                return;
            }
            

            // A z below 0 means the point is behind the camera, and x or y outside 0 to the screen
            // size means it is off screen; alpha is cut to 0 at once, without the fade, and layout
            // work is skipped.
            if (_StartPos.z < 0 || _StartPos.x > Screen.width || _StartPos.x < 0 || _StartPos.y > Screen.height || _StartPos.y < 0)
            {
                _IsInScreen = false;
                _Group.alpha = 0;
                return;
            }
            else
            {
                _IsInScreen = true;
            }
            // The line is drawn first so the dot and line follow the target this frame; CalAngle
            // must run before the switch, because every strategy except OnOverDistanceHide and
            // OnTimeOutHide reads _LookAt, _Angle or _Forward.
            CalLinePos();
            CalAngle();
            //很好理解的逻辑策略组合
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
            // The pivot is chosen last, from this frame's target point and the label's current
            // position.
            CalUpOrDown();
        }

        private void LateUpdate()
        {
            MoveTagItem();//可能会移动TagItem 所以要在...Update()之后执行
        }

        private void OnDisable()
        {
            // Only under OnDirDownHide is the character's rotation put back to the one saved in
            // Awake; other strategies keep the turns CalRotate added.
            if (tagHideStrategy == TagHideStrategy.OnDirDownHide)
            {
                character.localEulerAngles = _OriginalRot;
            }
        }

        #region tag 隐藏策略
        private void AlwaysShow()
        {
            ShowTagItem();
            // With several targets, the nearest one is re-picked every frame while _LookAt is
            // positive (angle under 90 degrees); otherwise the current target is kept.
            if (targets != null && targets.Length > 1 && _LookAt > 0)
            {
                CalTarget();
            }
        }

        private void OnOppositeDirChangeAlpha()
        {
            // Alpha is set directly, not faded: when _LookAt is positive, alpha is angle/90, so 45
            // degrees gives 0.5 and 0 degrees gives 0; otherwise it is 1.
            _Group.alpha = _LookAt > 0 ? (_Angle / 90f) : 1;
        }

        private void OnOverDistanceHide()
        {
            // Uses the camera's world position, not the screen projection; at exactly
            // cameraDistance the label fades out.
            if (DistancePow(_Camera.transform.position, _CurrTarget.position) < cameraDistance)
            {
                ShowTagItem();
                return;
            }
            HideTagItem();
        }

        private void OnOppositeDirHide()
        {
            // A _LookAt at or below 0 means the angle is 90 degrees or more, so the label shows;
            // otherwise it fades.
            if (_LookAt <= 0)
            {
                ShowTagItem();
            }
            else
            {
                HideTagItem();
            }
        }

        private void OnChangeAngleHide()
        {
            // Without reversal the label shows only within showAngle of 180 degrees: with
            // showAngle 30, an angle of 160 gives 20 and shows, while 140 gives 40 and hides. With
            // reversal the test is the complement, except that exactly showAngle shows in both.
            if (isReversal == false)
            {
                if (_LookAt <= 0 && 180 - _Angle <= showAngle)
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
                if (_LookAt > 0 || (_LookAt <= 0 && 180 - _Angle >= showAngle))
                {
                    ShowTagItem();
                }
                else
                {
                    HideTagItem();
                }
            }
        }

        private void AlwaysShowAndOnChangeAngleHide()
        {
            // Shows when the angle is within showAngle of either 0 or 180 degrees; with showAngle
            // 30, angles of 20 and 170 show and 90 hides.
            if (180 - _Angle <= showAngle || _Angle <= showAngle)
            {
                ShowTagItem();
            }
            else
            {
                HideTagItem();
            }
        }

        private void OnDirDownHide()
        {
            // _LookAt is overwritten with the target forward's downward component, replacing
            // CalAngle's value for the rest of this frame; a positive value (pointing below
            // horizontal) always hides the label.
            _LookAt = Vector3.Dot(Vector3.down, _CurrTarget.forward);
            if (_LookAt <= 0)
            {
                if (isAlwaysShow)
                {
                    ShowTagItem();
                }
                else
                {
                    // Without isAlwaysShow, the label also needs the target's flattened forward to
                    // point against the camera's flattened forward (dot at or below 0).
                    if (Vector3.Dot(_Forward, Vector3.ProjectOnPlane(_CurrTarget.forward, Vector3.up).normalized) <= 0)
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

        private void OnTimeOutHide()
        {
            ShowTagItem();
            // The countdown runs only while this strategy is active; reaching 0 re-arms the timer
            // and deactivates the object.
            _Timer -= Time.deltaTime;
            if (_Timer <= 0f)
            {
                _Timer = showTime;
                gameObject.SetActive(false);
            }
        }
        #endregion

        #region UI画标签信息
        //创建圆
        private void MakeCircle()
        {
            // Needs a child named Circle that carries an Image; it is sized to a circleWidth
            // square and tinted with circleColor.
            _Circle = transform.Find("Circle").GetComponent<RectTransform>();
            if (_Circle)
            {
                _Circle.sizeDelta = new Vector2(circleWidth, circleWidth);
                _Circle.GetComponent<Image>().color = circleColor;
            }
        }

        //创建线
        private void MakeLine()
        {
            GameObject lineObj = new GameObject("Line");
            _LineRect = lineObj.AddComponent<RectTransform>();
            // The pivot sits at the left middle so CalLinePos can put that end on the target and
            // stretch the width toward the label.
            _LineRect.pivot = new Vector2(0, 0.5f);
            _LineRect.localScale = Vector3.one;
            Image img = lineObj.AddComponent<Image>();
            img.color = lineColor;
            // The line never catches raycasts.
            img.raycastTarget = false;
            // The line has zero size until CalLinePos gives it a length and lineWidth.
            _LineRect.sizeDelta = Vector2.zero;
            _LineRect.SetParent(transform);
            _LineRect.SetAsFirstSibling();//效果一样在第一才能使TagItem挡住线
            // _StartPos holds the last projected point; the next on-screen Update moves the line
            // anyway.
            _LineRect.position = _StartPos;
        }
        #endregion

        #region UI TagItem位置信息计算
        //移动TagItem避免遮挡模型
        private void MoveTagItem()
        {
            if (_IsInScreen && isCanMove)
            {
                // Example with Screen.width 1000: a target at x 520 (over 500) while the label
                // sits left of x 800 tweens the label to 800 over moveSpeed seconds and locks this
                // branch until a left move fires. The else-if allows at most one horizontal move
                // per frame, and vertical moves work the same way with the height fractions.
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

        //刚初始化时立马设置tag的位置，防止tag出现位置跳动
        private void ShowTagItemNearby()
        {
            if (_TagRect && isCanMove && _CurrTarget)
            {
                // Placement is random between the target and the bound on its side: with width
                // 1000, a target at x 600 and split 0.5, a value in 600 to 800 is picked;
                // Mathf.Min and Mathf.Max cap the result at the bound even when the target lies
                // beyond it.
                _StartPos = _Camera.WorldToScreenPoint(_CurrTarget.position);
                //tag的横向位置限制在设定的屏幕范围内，主要为避免tag挡住模型
                if (_StartPos.x > Screen.width * targetScreenWidth)
                {
                    //标准垂直线的前边（右侧）
                    _TagRect.position = new Vector3(Mathf.Min(Random.Range(_StartPos.x, Screen.width * tagScreenWidthMax), Screen.width * tagScreenWidthMax), _TagRect.position.y, 0);
                }
                else
                {
                    //标准垂直线的后边（左侧）
                    _TagRect.position = new Vector3(Mathf.Max(Random.Range(Screen.width * tagScreenWidthMin, _StartPos.x), Screen.width * tagScreenWidthMin), _TagRect.position.y, 0);
                }
                //tag的纵向位置限制在设定的屏幕范围内，主要为避免tag挡住模型
                if (_StartPos.y > Screen.height * targetScreenHeight)
                {
                    //与标准水平线对比（下方）
                    _TagRect.position = new Vector3(_TagRect.position.x, Mathf.Min(Random.Range(_StartPos.y, Screen.height * tagScreenHeightMax), Screen.height * tagScreenHeightMax), 0);
                }
                else
                {
                    //与标准水平线对比（上方）
                    _TagRect.position = new Vector3(_TagRect.position.x, Mathf.Max(Random.Range(Screen.height * tagScreenHeightMin, _StartPos.y), Screen.height * tagScreenHeightMin), 0);
                }
                // Updates the dot and line right away for the new placement.
                CalLinePos();
            }
        }

        private void CalUpOrDown()
        {
            // Example with upOrDownClamp 5: a label 3 px above the target keeps the current pivot,
            // while one 8 px above with the below-pivot active switches to pivot (0.5, 0), so its
            // bottom edge sits at its position and it extends upward.
            _StartPosY = _StartPos.y;
            _TagPosY = _TagRect.position.y;
            //处于标准水平线的上方 并 大于标准水平线 判定tag处于水平线的上方     Mathf.Abs(startPosY - tagPosY) > upOrDownClamp，若此处 > 标准水平线后面条件（此判断）就不奏效了
            if (!_IsUpFlag && _TagPosY > _StartPosY && Mathf.Abs(_StartPosY - _TagPosY) > upOrDownClamp)
            {
                _TagRect.pivot = new Vector2(0.5f, 0);
                _IsUpFlag = true;
            }
            //处于标准水平线的下方 并 小于标准水平线 判定tag处于水平线的下方 
            else if (_IsUpFlag && _TagPosY < _StartPosY && Mathf.Abs(_StartPosY - _TagPosY) > upOrDownClamp)
            {
                // A top-center pivot makes the label hang down from its position.
                _TagRect.pivot = new Vector2(0.5f, 1);
                _IsUpFlag = false;
            }
        }

        //选择多个目标中最近的目标，跟新当前目标点
        private void CalTarget()
        {
            // targets[0] is the starting pick and must be set; a later target replaces it only
            // when strictly nearer, so ties keep the lower index. Squared distances keep the same
            // ordering without square roots.
            _CurrTarget = targets[0];
            float dis = DistancePow(_Camera.transform.position, _CurrTarget.position);
            for (int i = 1; i < targets.Length; i++)
            {
                float tempDis = DistancePow(_Camera.transform.position, targets[i].position);
                if (tempDis < dis)
                {
                    dis = tempDis;
                    _CurrTarget = targets[i];
                }
            }
        }

        //求两点距离的平方
        private float DistancePow(Vector3 a, Vector3 b)
        {
            // Same value as (a - b).sqrMagnitude; for example, points 3 apart on x and 4 apart on
            // z give 25.
            return ((a.x - b.x) * (a.x - b.x)) + ((a.y - b.y) * (a.y - b.y)) + ((a.z - b.z) * (a.z - b.z));
        }
        #endregion
        #region 角色朝向和显示隐藏
        //tag的显示隐藏效果
        private void HideTagItem()
        {
            if (_Group.alpha != 0)
            {
                // With hideTimeFactor 5 and a 0.016 s frame the step is 0.08: alpha 1 becomes
                // 0.92, then about 0.85 on the next frame, which is below 0.9 and snaps to 0, so a
                // full fade takes about two frames.
                _Group.alpha = Mathf.Lerp(_Group.alpha, 0, Time.deltaTime * hideTimeFactor);
                if (_Group.alpha < 0.9f) { _Group.alpha = 0; }
            }
        }

        private void ShowTagItem()
        {
            if (_Group.alpha != 1)
            {
                // From 0, with showTimeFactor 6 and a 0.016 s frame, the step is 0.096, so alpha
                // closes about 9.6% of the remaining gap each frame and passes 0.9 after about 23
                // frames, where it snaps to 1.
                _Group.alpha = Mathf.Lerp(_Group.alpha, 1, Time.deltaTime * showTimeFactor);
                if (_Group.alpha > 0.9f) { _Group.alpha = 1f; }
            }
        }

        //计算目标与相机的角度
        private void CalAngle()
        {
            // The camera forward is flattened onto the horizontal plane but the target forward is
            // not, so a tilted target's vertical component shrinks the dot product's magnitude.
            _Forward = Vector3.ProjectOnPlane(_Camera.transform.forward, Vector3.up).normalized;
            _LookAt = Vector3.Dot(_Forward, _CurrTarget.forward);
            _Angle = Vector3.Angle(_Forward, _CurrTarget.forward);
        }

        /// <summary>
        /// 旋转朝向使文字素材能正对向前，不需要旋转的自行去掉
        /// </summary>
        private void CalRotate()
        {
            if (_CurrTarget)
            {
                // Projects here because OnEnable runs before Update has set _StartPos.
                _StartPos = _Camera.WorldToScreenPoint(_CurrTarget.position);
                if (_StartPos.z < 0 || _StartPos.x > Screen.width || _StartPos.x < 0 || _StartPos.y > Screen.height || _StartPos.y < 0)
                {
                    // An off-screen target at enable resets the character to its original scale.
                    if (character)
                    {
                        character.localScale = _OriginalScale;
                    }
                }
                //展示时或目标点转动时，角色朝向相机的速度，若需要转动的范围180 - Mathf.Abs(angle)
                if (isRotateCharacter)
                {
                    // Same values as CalAngle, plus _CrossY: in Unity's left-handed axes a
                    // positive y means the target forward lies clockwise from the camera forward,
                    // seen from above.
                    _Forward = Vector3.ProjectOnPlane(_Camera.transform.forward, Vector3.up).normalized;
                    _LookAt = Vector3.Dot(_Forward, _CurrTarget.forward);
                    _Angle = Vector3.Angle(_Forward, _CurrTarget.forward);
                    _CrossY = Vector3.Cross(_Forward, _CurrTarget.forward).y;
                    switch (tagHideStrategy)
                    {
                        case TagHideStrategy.AlwaysShow:
                        case TagHideStrategy.OnOppositeDirChangeAlpha:
                        case TagHideStrategy.OnOverDistanceHide:
                        case TagHideStrategy.OnTimeOutHide:
                            // Turning by 180 - angle, in the direction _CrossY gives, is the turn
                            // that would point the target's flattened forward back at the camera.
                            // Example: with camera forward +Z and target forward +X, the angle is
                            // 90 and _CrossY is positive, so the turn is +90 about Y, which takes
                            // +X to -Z.
                            RotateCharacterY(_CrossY > 0 ? (180 - _Angle) : (_Angle - 180));
                            break;
                        case TagHideStrategy.OnOppositeDirHide:
                            if (_LookAt > 0)
                            {
                                RotateCharacterY(_CrossY > 0 ? (180 - _Angle) : (_Angle - 180));
                            }
                            break;
                        case TagHideStrategy.OnChangeAngleHide:
                            if (isReversal)
                            {
                                if (_LookAt <= 0 && 180 - _Angle < showAngle)
                                {
                                    // Turning by -angle or +angle instead lines the forward up
                                    // with the camera's own forward, facing away from it.
                                    RotateCharacterY(_CrossY > 0 ? -_Angle : _Angle);
                                }
                            }
                            else
                            {
                                if (_LookAt > 0 || (_LookAt <= 0 && 180 - _Angle > showAngle))
                                {
                                    RotateCharacterY(_CrossY > 0 ? (180 - _Angle) : (_Angle - 180));
                                }
                            }
                            break;
                        case TagHideStrategy.AlwaysShowAndOnChangeAngleHide:
                            // A _LookAt of exactly 0 matches neither branch and leaves the
                            // character as it is.
                            if (_LookAt > 0 && _Angle > showAngle)
                            {
                                RotateCharacterY(_CrossY > 0 ? -_Angle : _Angle);
                            }
                            else if (_LookAt < 0 && 180 - _Angle > showAngle)
                            {
                                RotateCharacterY(_CrossY > 0 ? (180 - _Angle) : (_Angle - 180));
                            }
                            break;
                        case TagHideStrategy.OnDirDownHide:
                            // The target forward is flattened onto the plane normal to world X and
                            // measured against straight down; y greater than 0 means it points
                            // below horizontal.
                            Vector3 tLookAtFor = Vector3.ProjectOnPlane(_CurrTarget.forward, Vector3.right).normalized;
                            float y = Vector3.Dot(Vector3.down, tLookAtFor);
                            float tAngleFor = Vector3.Angle(Vector3.down, tLookAtFor);
                            float tCrossYFor = Vector3.Cross(Vector3.down, tLookAtFor).x;
                            Vector3 tForward = Vector3.ProjectOnPlane(_CurrTarget.forward, Vector3.up).normalized;
                            // _LookAt, _Angle and _CrossY are recomputed against the target's
                            // horizontal forward for the Y turn.
                            _LookAt = Vector3.Dot(_Forward, tForward);
                            _Angle = Vector3.Angle(_Forward, tForward);
                            _CrossY = Vector3.Cross(_Forward, tForward).y;
                            // Example: a forward pointing straight down gives angle 0 and cross x
                            // 0, so addAngle is -180 and the character flips about world X before
                            // the optional Y turn runs on completion.
                            if (y > 0)
                            {
                                float addAngle = tCrossYFor > 0 ? (180 - tAngleFor) : (tAngleFor - 180);
                                character.DOLocalRotate(new Vector3(addAngle, 0, 0), characterRotateDuration, RotateMode.WorldAxisAdd).OnComplete(() =>
                                {
                                    if (!isAlwaysShow)
                                    {
                                        if (_LookAt > 0)
                                        {
                                            RotateCharacterY(_CrossY > 0 ? (180 - _Angle) : (_Angle - 180));
                                        }
                                    }
                                });

                            }
                            else
                            {
                                if (!isAlwaysShow)
                                {
                                    if (_LookAt > 0)
                                    {
                                        RotateCharacterY(_CrossY > 0 ? (180 - _Angle) : (_Angle - 180));
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }

        //绕Y轴旋转角色
        private void RotateCharacterY(float angle)
        {
            // WorldAxisAdd adds the angle about the world Y axis on top of the current rotation,
            // so each enable turns the character from wherever it was left.
            character.DOLocalRotate(new Vector3(0, angle, 0), characterRotateDuration, RotateMode.WorldAxisAdd);
        }
        #endregion
        #region 更新位置
        /// <summary>
        /// ui位置更新被调用
        /// </summary>
        private void CalLinePos()
        {
            if (_Circle)
            {
                // The dot's center sits on the target point.
                _Circle.position = _StartPos;
            }
            if (_LineRect)
            {
                _LineRect.position = _StartPos;
                _EndPos = _TagRect.position;
                // Example: with the target at (100, 100) and the label at (400, 500), the offset
                // (300, 400) gives a 500 px line, lineWidth tall, rotated by atan2(400, 300),
                // about 53.13 degrees.
                Vector3 offset = _EndPos - _StartPos;
                _LineRect.sizeDelta = new Vector2(offset.magnitude, lineWidth);
                float angle = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
                _LineRect.localRotation = Quaternion.Euler(0, 0, angle);
            }
        }
        #endregion
    }
}
