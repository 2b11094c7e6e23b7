/*
 * Draws a screen-space label for the nearest of several world transforms, with a dot on the
 * target's projected screen point and a line stretched from that point to the label. On enable it
 * picks the target closest to the main camera, can tween a character to turn, and places the label
 * at a random spot between the target and the screen-fraction bounds. Each frame Update reprojects
 * the target and hides the label when the target is off screen or behind the camera. Otherwise it
 * recomputes facing values and applies the chosen hide strategy, and LateUpdate then tweens the
 * label toward its bounds. _StartPos, _LookAt and _Angle are shared state written in Update and
 * read by the strategy, line and movement methods.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public partial class GarbeTecTagLine : MonoBehaviour
{
    [Header("隐藏的角度")]
    public float showAngle = 60;

    [Header("距离相机的距离平方")]
    public float cameraDistance = 100;

    [Header("显示时间")]
    public float showTime = 3;

    [Header("旋转角色延时")]
    public float rotateDuration = 0.3f;

    [Header("标签是否可以移动")]
    public bool isCanMove = true;

    [Header("移动速度")]
    public float moveSpeed = 1.5f;

    [Header("隐藏的时间系数")]
    public float hideTimeFactor = 5f;

    [Header("标签自身上下切换限制范围")]
    public float upOrDownClamp = 5;

    [Header("目标水平限制范围")]
    public float targetScreenWidthMin = 0.49f;
    public float targetScreenWidthMax = 0.5f;

    [Header("目标垂直限制范围")]
    public float targetScreenHeightMin = 0.39f;
    public float targetScreenHeightMax = 0.4f;

    [Header("标签水平方向限制")]
    public float tagScreenWidthMin = 0.25f;
    public float tagScreenWidthMax = 0.8f;

    [Header("标签垂直方向限制")]
    public float tagScreenHeightMin = 0.35f;
    public float tagScreenHeightMax = 0.85f;

    [Header("目标位置监测")]
    public float targetScreenWidth = 0.5f;
    public float targetScreenHeight = 0.4f;

    [Header("线宽度")]
    public float lineWidth = 3;

    [Header("线颜色")]
    public Color lineColor = Color.white;

    [Header("圆点宽度")]
    public float circleWidth = 12;

    [Header("圆点颜色")]
    public Color circleColor = Color.white;


    [Header("标签隐藏策略")]
    public GarbeTecTagHideStrategy tagHideStrategy;

    [Header("标签ID")]
    public int id;

    [Header("对应目标位置")]
    public Transform[] targets;

    [Header("是否需要旋转角色")]
    public bool isRotateCharacter = false;

    [Header("要旋转的角色")]
    public Transform character;


    /// <summary>
    /// Countdown in seconds for OnTimeOutHide; set from showTime in Start and again each time it
    /// runs out.
    /// </summary>
    private float _Timer = 0;
    /// <summary>
    /// Y of the flattened camera forward crossed with the target forward; its sign picks the turn
    /// direction, and only CalRotate writes it.
    /// </summary>
    private float _CrossY;
    private float _StartPosY;
    private float _TagPosY;
    /// <summary>
    /// Dot of the flattened camera forward with the target forward; a positive value means the
    /// target faces away from the camera.
    /// </summary>
    private float _LookAt;
    /// <summary>
    /// Angle in degrees, 0 to 180, between the same two vectors; 180 means the target looks
    /// straight back at the camera.
    /// </summary>
    private float _Angle;

    /// <summary>
    /// Cleared when the target leaves the screen, so LateUpdate stops moving the label.
    /// </summary>
    private bool _IsInScreen = true;
    /// <summary>
    /// Records the pivot CalUpOrDown last set; true means the bottom pivot, with the label above
    /// the point.
    /// </summary>
    private bool _IsUpFlag = true;

    private CanvasGroup _Group;
    private RectTransform _Circle;
    private RectTransform _LineRect;
    private RectTransform _TagRect;

    private Transform _CurrTarget;
    private Camera _Camera;
    /// <summary>
    /// _StartPos is the target's screen point in pixels, with depth in z. _Forward is the camera
    /// forward projected onto the horizontal plane and normalized.
    /// </summary>
    private Vector3 _StartPos, _EndPos, _Forward;

    /// <summary>
    /// Starts fully transparent and not blocking raycasts, so nothing shows or catches clicks until
    /// a strategy raises the alpha.
    /// </summary>
    void Awake()
    {
        _TagRect = GetComponent<RectTransform>();
        _Group = GetComponent<CanvasGroup>();
        if (_Group)
        {
            _Group.blocksRaycasts = false;
            _Group.interactable = false;
            _Group.alpha = 0;
        }
    }

    void OnEnable()
    {
        // Cached on every enable. Without a main camera nothing is set up, and Update returns
        // early because _Camera is null.
        _Camera = Camera.main;
        if (_Camera)
        {
            if (targets != null && targets.Length > 0)
            {
                CalTarget();
            }

            // CalRotate runs after CalTarget, so it uses the target chosen on this enable.
            CalRotate();

            ShowTagItemNearby();
        }
    }

    void Start()
    {
        // With showTime at zero or below the timer stays 0, so OnTimeOutHide deactivates the label
        // on its first visible frame.
        if (showTime > 0)
        {
            _Timer = showTime;
        }

        MakeCircle();
        MakeLine();
    }

    void Update()
    {
        if (_Group && _Camera && _CurrTarget)
        {
            _StartPos = _Camera.WorldToScreenPoint(_CurrTarget.position);
        }
        else
        {
            return;
        }

        // A negative z marks a point behind the camera. That case, like any point outside the
        // pixel rectangle, hides the label at once, skips the strategy and the pivot update, and
        // stops movement through _IsInScreen.
        if (_StartPos.z < 0 || _StartPos.x > Screen.width || _StartPos.x < 0 ||
            _StartPos.y > Screen.height || _StartPos.y < 0)
        {
            _IsInScreen = false;
            _Group.alpha = 0;
            return;
        }

        _IsInScreen = true;


        // CalAngle refreshes _LookAt and _Angle before the switch. OnDirDownHide then replaces
        // _LookAt with its own flattened value, and the distance and timer strategies read
        // neither.
        CalLinePos();
        CalAngle();

        switch (tagHideStrategy)
        {
            case GarbeTecTagHideStrategy.AlwaysShow:
                AlwaysShow();
                break;
            case GarbeTecTagHideStrategy.OnOppositeDirHide:
                OnOppositeDirHide();
                break;
            case GarbeTecTagHideStrategy.OnOppositeDirChangeAlpha:
                OnOppositeDirChangeAlpha();
                break;
            case GarbeTecTagHideStrategy.OnChangeAngleHide:
                OnChangeAngleHide();
                break;
            case GarbeTecTagHideStrategy.AlwaysShowAndOnChangeAngleHide:
                AlwaysShowAndOnChangeAngleHide();
                break;
            case GarbeTecTagHideStrategy.OnOverDistanceHide:
                OnOverDistanceHide();
                break;
            case GarbeTecTagHideStrategy.OnTimeOutHide:
                OnTimeOutHide();
                break;
            case GarbeTecTagHideStrategy.OnDirDownHide:
                OnDirDownHide();
                break;
        }

        CalUpOrDown();
    }

    void LateUpdate()
    {
        // Runs after Update, so it uses the _StartPos and _IsInScreen values set this frame.
        MoveTagItem();
    }

    void OnDisable()
    {
        // Only the downward strategy adjusts here. When the target forward points upward (positive
        // dot with up), the character turns about X by 180 minus that forward's angle from up,
        // with the sign taken from the cross product's X.
        if (tagHideStrategy == GarbeTecTagHideStrategy.OnDirDownHide)
        {
            if (_CurrTarget)
            {
                float crossY2 = Vector3.Dot(Vector3.up, _CurrTarget.forward);
                float angle2 = Vector3.Angle(Vector3.up, _CurrTarget.forward);
                float crossY = Vector3.Cross(Vector3.up, _CurrTarget.forward).x;
                if (crossY2 > 0)
                {
                    RotateCharacterX(crossY > 0 ? 180 - angle2 : angle2 - 180);
                }
            }
        }
    }

    private void AlwaysShow()
    {
        _Group.alpha = 1;
        if (targets != null && targets.Length > 1)
        {
            // While the current target faces away and more than one target exists, the nearest
            // target is picked again every frame, so the label can jump to another transform.
            if (_LookAt > 0)
            {
                CalTarget();
            }
        }
    }

    /// <summary>
    /// 离相机角度越来越远 越来越透明 角度越小越显示出来
    /// </summary>
    private void OnOppositeDirChangeAlpha()
    {
        if (_LookAt > 0)
        {
            // _LookAt is positive here, so _Angle is under 90 and alpha stays between 0 and 1. For
            // example, 45 degrees gives 0.5, and a target facing exactly away gives 0.
            _Group.alpha = _Angle / 90;
        }
        else
        {
            _Group.alpha = 1;
        }
    }

    /// <summary>
    /// 超过标签距离隐藏
    /// </summary>
    private void OnOverDistanceHide()
    {
        float dis = DistancePow(_Camera.transform.position, _CurrTarget.position);
        if (dis < cameraDistance)
        {
            _Group.alpha = 1;
        }
        else
        {
            HideTagItem();
        }
    }

    /// <summary>
    /// 背对相机方向隐藏
    /// </summary>
    private void OnOppositeDirHide()
    {
        if (_LookAt > 0)
        {
            HideTagItem();
        }
        else
        {
            _Group.alpha = 1;
        }
    }

    /// <summary>
    /// 背对下方方向隐藏
    /// </summary>
    private void OnDirDownHide()
    {
        // Uses the target forward flattened onto the horizontal plane, so a tilted target counts
        // as facing the camera when its horizontal heading does. This overwrites the value
        // CalAngle set this frame.
        _LookAt = Vector3.Dot(_Forward, Vector3.ProjectOnPlane(_CurrTarget.forward, Vector3.up).normalized);

        //向下的内积 相机前方Xz平面的内积
        if (Vector3.Dot(Vector3.down, _CurrTarget.forward) <= 0 && _LookAt <= 0)
        {
            _Group.alpha = 1;
        }
        else
        {
            HideTagItem();
        }
    }

    /// <summary>
    /// 视角改变侧偏隐藏
    /// </summary>
    private void OnChangeAngleHide()
    {
        // With showAngle 60 the label shows only while the target faces the camera within 60
        // degrees: _Angle of exactly 120 hides and 121 shows.
        if (_LookAt > 0 || (180 - _Angle) >= showAngle)
        {
            HideTagItem();
        }
        else
        {
            _Group.alpha = 1;
        }
    }

    /// <summary>
    /// 单指向性内容 默认正对  视角过大隐藏
    /// </summary>
    private void AlwaysShowAndOnChangeAngleHide()
    {
        // Hides only in the side-on band where _Angle lies strictly between showAngle and 180
        // minus showAngle. With 60, angles from 61 to 119 fade, while near-facing and near-away
        // views stay visible.
        if ((180 - _Angle) > showAngle && _Angle > showAngle)
        {
            HideTagItem();
        }
        else
        {
            _Group.alpha = 1;
        }
    }

    /// <summary>
    /// 时间到隐藏
    /// </summary>
    private void OnTimeOutHide()
    {
        _Group.alpha = 1;
        _Timer -= Time.deltaTime;
        if (_Timer <= 0)
        {
            _Timer = showTime;
            // Deactivating triggers OnDisable, and a later re-enable runs OnEnable again with a
            // full timer.
            gameObject.SetActive(false);
        }
    }


    //-----------------------------------------------------------
    //----------------------界面动画------------------------------
    //-----------------------------------------------------------

    private void MakeCircle()
    {
        // Looks up an existing child named Circle, whereas the line object is created from scratch
        // below.
        _Circle = transform.Find("Circle").GetComponent<RectTransform>();

        if (_Circle)
        {
            _Circle.sizeDelta = new Vector2(circleWidth, circleWidth);
            _Circle.GetComponent<Image>().color = circleColor;
        }
    }

    private void MakeLine()
    {
        GameObject lineObj = new GameObject("Line");
        _LineRect = lineObj.AddComponent<RectTransform>();
        // A left-middle pivot makes the rect grow from _StartPos toward the label once CalLinePos
        // sets its width.
        _LineRect.pivot = new Vector2(0, 0.5f);
        _LineRect.localScale = Vector3.one;
        Image linkImg = lineObj.AddComponent<Image>();
        linkImg.color = lineColor;
        linkImg.raycastTarget = false;
        // Zero size keeps the line invisible until CalLinePos gives it a length.
        _LineRect.sizeDelta = Vector2.zero;

        _LineRect.SetParent(transform);
        // As the first sibling the line is drawn behind the circle and the label's other children.
        _LineRect.SetAsFirstSibling();
        _LineRect.position = _StartPos;
    }

    private void MoveTagItem()
    {
        if (_IsInScreen && isCanMove)
        {
            // Example: with a width of 1920, a target at x 1200 is past 960 (0.5) and a label at
            // 1000 is under 1536 (0.8), so the label tweens to 1536.
            if (_StartPos.x > Screen.width * targetScreenWidthMax && _TagRect.position.x < Screen.width * tagScreenWidthMax)
            {
                //目标右侧了
                _TagRect.DOMoveX(Screen.width * tagScreenWidthMax, moveSpeed);
            }
            else if (_StartPos.x < Screen.width * targetScreenWidthMin && _TagRect.position.x > Screen.width * tagScreenWidthMin)
            {
                _TagRect.DOMoveX(Screen.width * tagScreenWidthMin, moveSpeed);
            }

            // Same rule vertically, using the height fractions.
            if (_StartPos.y > Screen.height * targetScreenHeightMax && _TagRect.position.y < Screen.height * tagScreenHeightMax)
            {
                _TagRect.DOMoveY(Screen.height * tagScreenHeightMax, moveSpeed);
            }
            else if (_StartPos.y < Screen.height * targetScreenHeightMin && _TagRect.position.y > Screen.height * tagScreenHeightMin)
            {
                _TagRect.DOMoveY(Screen.height * tagScreenHeightMin, moveSpeed);
            }
        }
    }

    private void ShowTagItemNearby()
    {
        if (_CurrTarget && _TagRect)
        {
            _StartPos = _Camera.WorldToScreenPoint(_CurrTarget.position);

            //标签X
            if (_StartPos.x > Screen.width * targetScreenWidth)
            {
                // Random.Range on floats returns a value between the two bounds, so the label
                // starts somewhere between the target and the outer tag bound on that side; z is
                // forced to 0.
                _TagRect.position = new Vector3(UnityEngine.Random.Range(_StartPos.x, Screen.width * tagScreenWidthMax),
                    _TagRect.position.y, 0);
            }
            else
            {
                _TagRect.position = new Vector3(UnityEngine.Random.Range(Screen.width * tagScreenWidthMin, _StartPos.x),
                    _TagRect.position.y, 0);
            }

            //标签Y
            if (_StartPos.y > Screen.height * targetScreenHeight)
            {
                _TagRect.position = new Vector3(_TagRect.position.x,
                    UnityEngine.Random.Range(_StartPos.y, Screen.height * tagScreenHeightMax), 0);
            }
            else
            {
                _TagRect.position = new Vector3(_TagRect.position.x,
                    UnityEngine.Random.Range(Screen.height * tagScreenHeightMin, _StartPos.y), 0);
            }

            // Refreshes the circle and line for the new position. On the first enable Unity runs
            // OnEnable before Start, so both are still missing and are skipped.
            CalLinePos();
        }
    }

    private void HideTagItem()
    {
        if (_Group.alpha != 0)
        {
            // Exponential fade. With deltaTime 0.02 and factor 5 each frame keeps 90 percent (1,
            // 0.9, 0.81, and so on) until the alpha drops under 0.01 and snaps to 0, since Lerp
            // alone only approaches zero.
            _Group.alpha = Mathf.Lerp(_Group.alpha, 0, Time.deltaTime * hideTimeFactor);
            if (_Group.alpha < 0.01f)
            {
                _Group.alpha = 0;
            }
        }
    }

    private void CalAngle()
    {
        // Flattening ignores camera pitch, so looking up or down leaves the facing values
        // unchanged; the target forward itself is not flattened.
        _Forward = Vector3.ProjectOnPlane(_Camera.transform.forward, Vector3.up).normalized;
        _LookAt = Vector3.Dot(_Forward, _CurrTarget.forward);
        _Angle = Vector3.Angle(_Forward, _CurrTarget.forward);
    }

    //------------------------------------------------------
    //--------------------数学相关--------------------------
    //------------------------------------------------------

    /// <summary>
    /// 角色朝向相机
    /// </summary>
    private void CalRotate()
    {
        // Facing values are computed once per enable from the target chosen by CalTarget.
        // Rotations use WorldAxisAdd, so each one adds a turn to the character's current rotation.
        _Forward = Vector3.ProjectOnPlane(_Camera.transform.forward, Vector3.up).normalized;
        if (isRotateCharacter && _CurrTarget && character)
        {
            _LookAt = Vector3.Dot(_Forward, _CurrTarget.forward);
            _Angle = Vector3.Angle(_Forward, _CurrTarget.forward);
            _CrossY = Vector3.Cross(_Forward, _CurrTarget.forward).y;

            switch (tagHideStrategy)
            {
                case GarbeTecTagHideStrategy.OnOppositeDirChangeAlpha:

                    break;
                case GarbeTecTagHideStrategy.OnOppositeDirHide:
                    if (_LookAt > 0)
                    {
                        // The turn size, 180 minus _Angle, is the angle between the target forward
                        // and the reversed flattened camera forward. For example, _Angle 30 with a
                        // positive _CrossY gives a 150-degree turn.
                        RotateCharacterY(_CrossY > 0 ? 180 - _Angle : _Angle - 180);
                    }

                    break;
                case GarbeTecTagHideStrategy.OnChangeAngleHide:
                    if (_LookAt > 0 || (_LookAt < 0 && (180 - _Angle) > showAngle))
                    {
                        RotateCharacterY(_CrossY > 0 ? 180 - _Angle : _Angle - 180);
                    }

                    break;
                case GarbeTecTagHideStrategy.AlwaysShowAndOnChangeAngleHide:
                    if (_LookAt > 0 && (_Angle > showAngle))
                    {
                        // When the target faces away beyond showAngle, a turn of _Angle swings it
                        // toward the camera's own heading, which this strategy shows. When it
                        // faces the camera beyond showAngle, the 180-minus turn swings it toward
                        // the camera.
                        RotateCharacterY(_CrossY > 0 ? -_Angle : _Angle);
                    }
                    else if (_LookAt < 0 && (180 - _Angle) > showAngle)
                    {
                        RotateCharacterY(_CrossY > 0 ? 180 - _Angle : _Angle - 180);
                    }

                    break;
                case GarbeTecTagHideStrategy.OnDirDownHide:
                    // A positive dot with down means the target forward tilts downward. angle2 is
                    // that forward's angle from straight down, and the cross product's X picks the
                    // sign.
                    float crossY2 = Vector3.Dot(Vector3.down, _CurrTarget.forward);
                    float angle2 = Vector3.Angle(Vector3.down, _CurrTarget.forward);
                    float crossY = Vector3.Cross(Vector3.down, _CurrTarget.forward).x;
                    Vector3 dir = Vector3.ProjectOnPlane(_CurrTarget.forward, Vector3.up).normalized;
                    _LookAt = Vector3.Dot(_Forward, dir);
                    _Angle = Vector3.Angle(_Forward, dir);
                    _CrossY = Vector3.Cross(_Forward, dir).y;
                    if (crossY2 > 0)
                    {
                        float ang = crossY > 0 ? 180 - angle2 : angle2 - 180;
                        // The Y turn waits for the X tilt tween to finish. The callback reads
                        // _LookAt, _Angle and _CrossY when it fires; by then Update may have
                        // rewritten _LookAt and _Angle each frame, while _CrossY is written only
                        // by CalRotate.
                        character.DOLocalRotate(new Vector3(ang, 0, 0), rotateDuration, RotateMode.WorldAxisAdd).OnComplete(() =>
                        {
                            if (_LookAt > 0)
                            {
                                RotateCharacterY(_CrossY > 0 ? 180 - _Angle : _Angle - 180);
                            }
                        });
                        
                    }
                    else
                    {
                        if (_LookAt > 0)
                        {
                            RotateCharacterY(_CrossY > 0 ? 180 - _Angle : _Angle - 180);
                        }
                    }
                    break;
            }
        }
    }

    private void RotateCharacterY(float angle)
    {
        character.DOLocalRotate(new Vector3(0, angle, 0), rotateDuration, RotateMode.WorldAxisAdd);
    }

    private void RotateCharacterX(float angle)
    {
        character.DOLocalRotate(new Vector3(angle, 0, 0), rotateDuration, RotateMode.WorldAxisAdd);
    }

    private void CalLinePos()
    {
        if (_Circle)
        {
            _Circle.position = _StartPos;
        }

        if (_LineRect)
        {
            _LineRect.position = _StartPos;

            _EndPos = _TagRect.position;
            Vector3 direction = _EndPos - _StartPos;
            // Example: a label 300 pixels right of and 400 pixels above the point gives a
            // 500-pixel line rotated 53.13 degrees.
            _LineRect.sizeDelta = new Vector2(direction.magnitude, lineWidth); //两点距离作为线段长度
            float newAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            _LineRect.localRotation = Quaternion.Euler(0, 0, newAngle);
        }
    }

    private void CalUpOrDown()
    {
        _StartPosY = _StartPos.y;
        _TagPosY = _TagRect.position.y;
        // With upOrDownClamp 5, a label at y 303 over a point at 300 keeps its pivot. At 306 it
        // switches to the bottom pivot so it sits above its position, and it flips back to the top
        // pivot only once it is more than 5 pixels below the point.
        if (!_IsUpFlag && _TagPosY > _StartPosY && Mathf.Abs(_StartPosY - _TagPosY) > upOrDownClamp)
        {
            _TagRect.pivot = new Vector2(0.5f, 0);
            _IsUpFlag = true;
        }
        else if (_IsUpFlag && _TagPosY < _StartPosY && Mathf.Abs(_StartPosY - _TagPosY) > upOrDownClamp)
        {
            _TagRect.pivot = new Vector2(0.5f, 1);
            _IsUpFlag = false;
        }
    }

    private void CalTarget()
    {
        // Linear scan for the smallest squared distance, where ties keep the earlier entry. Both
        // callers first check that the array is non-empty.
        _CurrTarget = targets[0];
        float dis = DistancePow(_Camera.transform.position, _CurrTarget.position);
        for (int i = 1; i < targets.Length; i++)
        {
            float targetDis = DistancePow(_Camera.transform.position, targets[i].position);
            if (targetDis < dis)
            {
                _CurrTarget = targets[i];
                dis = targetDis;
            }
        }
    }

    /// <summary>
    /// 距离平方
    /// </summary>
    private float DistancePow(Vector3 a, Vector3 b)
    {
        // Equals (a - b).sqrMagnitude; comparisons with cameraDistance therefore use squared
        // units.
        return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z);
    }
}
