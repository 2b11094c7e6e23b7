/*
 * Screen-space label joined by a line to a world target. OnEnable picks the target nearest the
 * camera, puts the label on the same screen half as that target, and may turn a character. Start
 * builds the line Image as the first child. Each frame, Update projects the target, hides the
 * group when it is off screen, redraws circle and line, flips the pivot and fades by facing;
 * LateUpdate then eases the label toward the target inside screen-fraction limits. Awake caches
 * the CanvasGroup and RectTransform and must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 标签线类
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public partial class TagLine : MonoBehaviour
{
    [Header("标签ID")]
    public int ID;


    /// <summary>
    /// Candidates for the target; CalTarget picks the one nearest Camera.main.
    /// </summary>
    [Header("对应目标位置")]
    public Transform[] targets;

    /// <summary>
    /// Moved to the target's screen point and tinted with lineColor in Start.
    /// </summary>
    [Header("圆点位置")]
    public RectTransform circle;


    #region 目标
    /// <summary>
    /// Used only in OnEnable, and only when the current target faces away from the camera.
    /// </summary>
    [Header("是否需要旋转角色")]
    public bool isRotateCharacter;
    [Header("要旋转的角色")]
    public Transform character;
    #endregion

    #region 标签
    [Header("标签一直显示")]
    public bool isAlwaysShow = false;

    [Header("标签是否可以移动")]
    public bool isCanMove = true;

    [Header("移动X轴偏移量")]
    public float moveOffsetX = 100f;

    [Header("移动Y轴偏移量")]
    public float moveOffsetY = 80f;

    [Header("移动速度")]
    public float moveSpeed = 5f;

    /// <summary>
    /// Fractions of Screen.width. When the target's screen x is above max or below min, LateUpdate
    /// pushes the label right or left.
    /// </summary>
    [Header("目标水平限制范围")]
    public float targetScreenWidthMin = 0.49f;
    public float targetScreenWidthMax = 0.5f;

    [Header("目标垂直限制范围")]
    public float targetScreenHeightMin = 0.39f;
    public float targetScreenHeightMax = 0.4f;

    /// <summary>
    /// Fractions of Screen.width that clamp the label's own x. On a 1000 px wide screen, the label
    /// stays between 250 and 800.
    /// </summary>
    [Header("标签水平方向限制")]
    public float tagScreenWidthMin = 0.25f;
    public float tagScreenWidthMax = 0.8f;

    [Header("标签垂直方向限制")]
    public float tagScreenHeightMin = 0.35f;
    public float tagScreenHeightMax = 0.85f;

    /// <summary>
    /// Shows the label fully while the target faces the camera (negative dot) and fades it
    /// otherwise.
    /// </summary>
    [Header("方向相反立即隐藏")]
    public bool isHideAtOnce = false;

    [Header("根据角度隐藏")]
    public bool isHideWithAngle = false;

    /// <summary>
    /// Multiplies deltaTime in the fade Lerp. At 60 fps with 5, each frame removes about 1/12 of
    /// the remaining alpha.
    /// </summary>
    [Header("隐藏的时间系数")]
    public float hideTimeFactor = 5f;


    [Range(30f, 80f)]
    [Header("隐藏的角度")]
    public float showAngle = 60f;

    #endregion

    #region 线
    [Range(2f, 10f)]
    [Header("线宽度")]
    public float lineWidth = 3f;
    [Header("线颜色")]
    public Color lineColor = Color.white;
    #endregion

    /// <summary>
    /// Written by Update and read by LateUpdate, so the label does not move while the target is off
    /// screen.
    /// </summary>
    bool _IsInScreen = true;





    /// <summary>
    /// Remembers which pivot is set, so the pivot is only reassigned when the label crosses the
    /// target's y.
    /// </summary>
    private bool _IsUpFlag = true;

    private CanvasGroup _Group;
    private RectTransform _LineRect;
    private RectTransform _TagRect;

    private Transform _CurrTarget;
    /// <summary>
    /// _StartPos is the target in screen pixels, with z as depth, and _EndPos is the label's
    /// position; the line spans them.
    /// </summary>
    private Vector3 _StartPos, _EndPos;
    private void Awake()
    {
        _TagRect = GetComponent<RectTransform>();
        _Group = GetComponent<CanvasGroup>();
        if (_Group)
        {
            // The label starts invisible and ignores input until OnEnable or Update raises alpha.
            _Group.blocksRaycasts = false;
            _Group.interactable = false;
            _Group.alpha = 0f;
        }
    }

    private void OnEnable()
    {

        if (isAlwaysShow)
        {
            _Group.alpha = 1f;
        }

        //点击小标签，角色面向小标签显示的面
        if (isRotateCharacter && _CurrTarget != null && Vector3.Dot(Camera.main.transform.forward, _CurrTarget.forward) > 0f)
        {
            float tempCross = Vector3.Cross(Camera.main.transform.forward, _CurrTarget.forward).y;
            if (character)
            {
                // The sign of the cross product's y picks the turn direction. With 150° between
                // the forwards, positive y gives 180 - 150 = 30 and negative gives 150 - 180 =
                // -30.
                float angle = tempCross > 0 ? 180 - Vector3.Angle(Camera.main.transform.forward, _CurrTarget.forward) : Vector3.Angle(Camera.main.transform.forward, _CurrTarget.forward) - 180;
                character.DORotate(new Vector3(0, character.localEulerAngles.y + angle), 0.3f);
            }

        }

        //没有看见标签之前，动态改变标签位置
        CalTarget();
        if (_CurrTarget)
        {
            _StartPos = Camera.main.WorldToScreenPoint(_CurrTarget.position);
            // Target on the right half: random x between 0.6 of the width and tagScreenWidthMax.
            // Otherwise x is between tagScreenWidthMin and 0.4. Only x changes.
            if (_StartPos.x > Screen.width * 0.5f)
            {
                _TagRect.position = new Vector3(UnityEngine.Random.Range(Screen.width * 0.6f, Screen.width * tagScreenWidthMax), _TagRect.position.y, 0f);
            }
            else
            {
                _TagRect.position = new Vector3(UnityEngine.Random.Range(Screen.width * tagScreenWidthMin, Screen.width * 0.4f), _TagRect.position.y, 0f);
            }
            // On the first enable Start has not run yet, so _LineRect is null and only the circle
            // moves.
            CalLinePos();
        }

    }
    // Use this for initialization
    void Start()
    {
        if (circle)
        {
            circle.GetComponent<Image>().color = lineColor;
        }


        //创建线段
        GameObject tempObj = new GameObject("Line");
        _LineRect = tempObj.AddComponent<RectTransform>();
        // The left-middle pivot makes the line grow from _StartPos toward the label as its width
        // is set.
        _LineRect.pivot = new Vector2(0f, 0.5f);
        _LineRect.localScale = Vector3.one;
        Image tempImg = tempObj.AddComponent<Image>();
        tempImg.color = lineColor;
        tempImg.raycastTarget = false;
        _LineRect.sizeDelta = Vector2.zero;

        _LineRect.SetParent(transform);
        // As first sibling the line is drawn before, and so behind, the label's other children.
        _LineRect.SetAsFirstSibling();
        _LineRect.position = _StartPos;
    }

    // Update is called once per frame
    void Update()
    {
        if (_CurrTarget)
        {
            // Without a target, _StartPos keeps its last value.
            _StartPos = Camera.main.WorldToScreenPoint(_CurrTarget.position);
        }

        //不在屏幕中显示
        if (_StartPos.z < 0f || _StartPos.x > Screen.width || _StartPos.x < 0f || _StartPos.y > Screen.height || _StartPos.y < 0f)
        {
            _IsInScreen = false;
            if (_Group)
            {
                _Group.alpha = 0f;
            }

        }
        else
        {
            _IsInScreen = true;
            //标签限制在屏幕中
            CalLinePos();

            // A label above the target gets a bottom pivot and one below gets a top pivot, so it
            // extends away from the line's end.
            if (_TagRect.position.y > _StartPos.y)
            {
                if (!_IsUpFlag)
                {
                    _TagRect.pivot = new Vector2(0.5f, 0f);
                    _IsUpFlag = true;
                }


            }
            else
            {
                if (_IsUpFlag)
                {
                    _TagRect.pivot = new Vector2(0.5f, 1f);
                    _IsUpFlag = false;
                }

            }

            if (!isAlwaysShow)
            {
                float dot = Vector3.Dot(Camera.main.transform.forward, _CurrTarget.forward);
                // While the target faces away, CalTarget may switch to a nearer target, and the
                // dot is recomputed for whichever is current.
                if (_CurrTarget != null && dot > 0)
                {
                    //当切换目标
                    CalTarget();
                    dot = Vector3.Dot(Camera.main.transform.forward, _CurrTarget.forward);
                }

                if (isHideWithAngle)
                {
                    // Trace with showAngle 60: 150° between the forwards gives 180 - 150 = 30 <
                    // 60, so the label is shown.
                    if (dot < 0 && (180 - Vector3.Angle(Camera.main.transform.forward, _CurrTarget.forward)) < showAngle)
                    {
                        _Group.alpha = 1f;
                    }
                    else if (_Group.alpha != 0f)
                    {
                        _Group.alpha = Mathf.Lerp(_Group.alpha, 0f, Time.deltaTime * hideTimeFactor);
                        // The Lerp only approaches 0, so alpha is snapped to 0 once it falls under
                        // 0.01.
                        if (_Group.alpha < 0.01f)
                        {
                            _Group.alpha = 0f;
                        }
                    }
                }

                // When both flags are set, both blocks run and this one writes alpha last.
                if (isHideAtOnce)
                {
                    //方向相反隐藏
                    if (dot < 0f)
                    {
                        _Group.alpha = 1f;
                    }
                    else if (_Group.alpha != 0f)
                    {
                        _Group.alpha = Mathf.Lerp(_Group.alpha, 0f, Time.deltaTime * hideTimeFactor);
                        if (_Group.alpha < 0.01f)
                        {
                            _Group.alpha = 0f;
                        }
                    }
                }
            }
            else
            {
                //一直显示
                if (_Group.alpha != 1f)
                {
                    _Group.alpha = 1f;
                }
            }
        }
    }

    private void LateUpdate()
    {
        if (_IsInScreen && isCanMove)
        {
            // Each axis gets its own Lerp toward a point one offset beyond the label, clamped to
            // the tag limits. On a 1000 px screen with the target at x 600, the aim is min(x +
            // 100, 800), so the label keeps drifting until the clamp.
            if (_StartPos.x > Screen.width * targetScreenWidthMax)
            {
                float tempWidth = Mathf.Clamp(_TagRect.position.x + moveOffsetX, Screen.width * tagScreenWidthMin, Screen.width * tagScreenWidthMax);
                _TagRect.position = Vector3.Lerp(_TagRect.position, new Vector3(tempWidth, _TagRect.position.y, 0), Time.deltaTime * moveSpeed);
            }
            else if (_StartPos.x < Screen.width * targetScreenWidthMin)
            {
                float tempWidth = Mathf.Clamp(_TagRect.position.x - moveOffsetX, Screen.width * tagScreenWidthMin, Screen.width * tagScreenWidthMax);
                _TagRect.position = Vector3.Lerp(_TagRect.position, new Vector3(tempWidth, _TagRect.position.y, 0), Time.deltaTime * moveSpeed);
            }


            if (_StartPos.y > Screen.height * targetScreenHeightMax)
            {
                float tempHeight = Mathf.Clamp(_TagRect.position.y + moveOffsetY, Screen.height * tagScreenHeightMin, Screen.height * tagScreenHeightMax);
                _TagRect.position = Vector3.Lerp(_TagRect.position, new Vector3(_TagRect.position.x, tempHeight, 0), Time.deltaTime * moveSpeed);
            }
            else if (_StartPos.y < Screen.height * targetScreenHeightMin)
            {
                float tempHeight = Mathf.Clamp(_TagRect.position.y - moveOffsetY, Screen.height * tagScreenHeightMin, Screen.height * tagScreenHeightMax);
                _TagRect.position = Vector3.Lerp(_TagRect.position, new Vector3(_TagRect.position.x, tempHeight, 0), Time.deltaTime * moveSpeed);
            }



        }

    }

    /// <summary>
    /// 计算线的位置
    /// </summary>
    void CalLinePos()
    {
        if (circle)
        {
            circle.position = _StartPos;
        }
        if (_LineRect)
        {
            _LineRect.position = _StartPos;
            _EndPos = _TagRect.position;
            // The vector from the target to the label gives the line's length and angle. For
            // example, (100, 100) gives about 141.4 px at 45°.
            Vector3 dir = _EndPos - _StartPos;
            _LineRect.sizeDelta = new Vector2(dir.magnitude, lineWidth);
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            _LineRect.localRotation = Quaternion.Euler(0, 0, angle);
        }

    }

    /// <summary>
    /// 计算要显示的目标
    /// </summary>
    void CalTarget()
    {
        // With no targets or no main camera, _CurrTarget keeps its previous value.
        if (targets == null || targets.Length == 0 || Camera.main == null)
        {
            return;
        }
        Transform target = targets[0];
        float minDis = Vector3.Distance(Camera.main.transform.position, target.position);
        for (int i = 1; i < targets.Length; i++)
        {
            // Only strictly shorter distances replace the choice, so ties keep the earlier array
            // entry.
            if (Vector3.Distance(Camera.main.transform.position, targets[i].position) < minDis)
            {
                target = targets[i];
                minDis = Vector3.Distance(Camera.main.transform.position, target.position);
            }
        }
        if (_CurrTarget != target)
        {
            _CurrTarget = target;
        }
    }
}
