/*
 * Drives a group of child path pieces (text, invariant text, dashed lines, rectangles and rings)
 * through forward and back animations as one unit. OnStart must run first: it collects these
 * children and calls Init, which resets each piece and caches the counts that ForwardAnim and
 * BackAnim loop over. PlayAnim compares the horizontal facing of the camera and of this object,
 * and on a forward play reports an off-screen object with message 6006. It then sends rotation
 * messages and plays forward, plays forward or back directly, or hands control to Update. Once
 * armed, Update recomputes the angle every frame and OnChangeAngleRotate switches between forward
 * and back as the angle crosses showAngle.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 网格动画管理类，用于路径模式（场景引导模式、虚线模式）
    /// </summary>
    public class MeshAnim : ApplicationBase
    {
        #region Public
        public int id;
        /// <summary>
        /// 判断请求资源是否旋转
        /// </summary>
        public bool isRotateCharacter = true;
        /// <summary>
        /// 判断请求资源是否隐身转角度
        /// </summary>
        public bool isCalAngle;

        /// <summary>
        /// 文本组件转动角度临界值，小于该值则文本会出现抖动现象
        /// </summary>
        public float showAngle = 45f;

        /// <summary>
        /// 动画全局转动策略[OnDirDown :按模型正方形和世界方向重力夹角进行翻转来翻转所有动画, OnChangeAngleRotate:根据模型方向和向量进行偏转翻转动画]
        /// </summary>
        public AnimRotateStrategy rotateStrategy;
        #endregion

        #region Private
        /// <summary>
        /// These flags arm OnChangeAngleRotate's two transitions, so each animation fires once per
        /// crossing of showAngle; Init sets both to true.
        /// </summary>
        private bool _IsForward = true;
        private bool _IsBack = true;

        /// <summary>
        /// Counts cached by Init, which ForwardAnim and BackAnim loop up to. Until Init has run
        /// they stay 0 and those loops do nothing. The dashed-line count is refreshed inside each
        /// loop instead.
        /// </summary>
        private int _TxtLen;
        private int _InvariantTxtLen;
        private int _ImaginaryLineLen;
        private int _RectLen;
        private int _RingLen;
        /// <summary>
        /// True only while Update tracks the angle. A forward PlayAnim sets it when
        /// isRotateCharacter is off and isCalAngle is on; Init and back plays clear it.
        /// </summary>
        private bool _IsExcute;
        /// <summary>
        /// Results of CalAngle: the cosine and the unsigned angle in degrees (0 to 180) between the
        /// camera's and the object's forward directions, both flattened onto the horizontal plane.
        /// </summary>
        private float _LookAt;
        private float _Angle;
        /// <summary>
        /// The Y of the cross product of those directions. Its sign tells which side the object's
        /// facing lies on relative to the camera's, which Vector3.Angle alone cannot give.
        /// </summary>
        private float _CrossY;
        /// <summary>
        /// This object's screen position in pixels; z is depth and is negative when the object is
        /// behind the camera.
        /// </summary>
        private Vector3 _TargetPos;
        private Vector3 _Forward;
        private Vector3 _TargetForward;

        private RectMesh[] _RectMeshes;
        private RingMesh[] _RingMeshes;
        private TxtMesh[] _TxtMeshes;
        private InvariantTxtMesh[] _InvariantTxtMeshes;
        private ImaginaryLine[] _ImaginaryLines;
        /// <summary>
        /// Camera chosen by the last PlayAnim; Update does nothing until it is set.
        /// </summary>
        private Camera _Camera;
        #endregion

        #region Lifecycle

        #region BaseLifecycle
        // 动画参数初始化
        public void OnStart()
        {
            // Passing true includes inactive children, so pieces hidden at start are still reset
            // and animated.
            _RingMeshes = GetComponentsInChildren<RingMesh>(true);
            _RectMeshes = GetComponentsInChildren<RectMesh>(true);
            _TxtMeshes = GetComponentsInChildren<TxtMesh>(true);
            _InvariantTxtMeshes = GetComponentsInChildren<InvariantTxtMesh>(true);
            _ImaginaryLines = GetComponentsInChildren<ImaginaryLine>(true);

            Init();
        }

        void Update()
        {
            // Only OnChangeAngleRotate reacts here; with other strategies the angle is recomputed
            // but nothing is triggered.
            if (_IsExcute && isCalAngle && _Camera)
            {
                _TargetPos = _Camera.WorldToScreenPoint(Transform.position);
                CalAngle();
                switch (rotateStrategy)
                {
                    case AnimRotateStrategy.OnChangeAngleRotate:
                        OnChangeAngleRotate();
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// 动画的初始化
        /// </summary>
        public void Init()
        {
            _IsExcute = false;

            // 设置mesh动画初始化
            _IsForward = true;
            _IsBack = true;

            // Each group is reset to its starting state; a null or empty group is skipped.
            if (null != _TxtMeshes && _TxtMeshes.Length != 0)
            {
                _TxtLen = _TxtMeshes.Length;
                for (int i = 0; i < _TxtLen; i++)
                {
                    _TxtMeshes[i].ResetTxt();
                }
            }

            if (null != _InvariantTxtMeshes && _InvariantTxtMeshes.Length != 0)
            {
                _InvariantTxtLen = _InvariantTxtMeshes.Length;
                for (int i = 0; i < _InvariantTxtLen; i++)
                {
                    _InvariantTxtMeshes[i].ResetTxt();
                }
            }

            if (null != _ImaginaryLines && _ImaginaryLines.Length != 0)
            {
                _ImaginaryLineLen = _ImaginaryLines.Length;
                for (int i = 0; i < _ImaginaryLineLen; i++)
                {
                    _ImaginaryLines[i].ResetLine();
                }
            }

            if (null != _RectMeshes && _RectMeshes.Length != 0)
            {
                _RectLen = _RectMeshes.Length;
                for (int i = 0; i < _RectLen; i++)
                {
                    _RectMeshes[i].ResetLength();
                }
            }

            if (null != _RingMeshes && _RingMeshes.Length != 0)
            {
                _RingLen = _RingMeshes.Length;
                for (int i = 0; i < _RingLen; i++)
                {
                    _RingMeshes[i].ResetAngle();
                }
            }
        }

        /// <summary>
        /// 翻转动画
        /// </summary>
        /// <param name="isForward"></param>
        public void PlayAnim(bool isForward = true)
        {
            // Prefers CurrentCam and falls back to Camera.main.
            _Camera = CurrentCam ? CurrentCam : Camera.main;

            if (_Camera)
            {
                _TargetPos = _Camera.WorldToScreenPoint(Transform.position);

                CalAngle();

                if (isForward)
                {
                    // 首先检测模型资源非屏幕上，则发送请求返回角色植入物
                    if (_TargetPos.z < 0 || _TargetPos.x > Screen.width || _TargetPos.x < 0 || _TargetPos.y > Screen.height || _TargetPos.y < 0)
                    {
                        // Off-screen means behind the camera (z < 0) or outside the
                        // 0..Screen.width by 0..Screen.height pixel rectangle. The message is
                        // sent, and the forward play still proceeds.
                        SendMsg(6006);
                    }

                    // CalRotate sends its rotation messages before the forward animation starts.
                    if (isRotateCharacter)
                    {
                        CalRotate();
                        // 播放箭头动画
                        ForwardAnim();
                    }
                    else
                    {
                        if (isCalAngle)
                        {
                            // Arms per-frame tracking instead of animating now. With _IsBack
                            // false, Update's first effect can only be a forward play, once the
                            // angle comes within showAngle of 0 or 180.
                            _IsExcute = true;
                            _IsForward = true;
                            _IsBack = false;
                        }
                        else
                        {
                            //=============== 播放隐身动画 /*/=>
                            ForwardAnim();
                            //<<<=============
                        }
                    }
                }
                else
                {
                    if (isCalAngle)
                    {
                        // Stops tracking, then plays back only when the current angle is within
                        // showAngle of parallel. With showAngle 45, angles of 30 and 150 play
                        // back, but 90 does not.
                        _IsExcute = false;
                        if ((180 - _Angle) <= showAngle || _Angle <= showAngle)
                        {
                            //=============== 播放隐身动画 <*/=>
                            BackAnim();
                            //<<<=============
                        }
                    }
                    else
                    {
                        // 播放显示动画
                        BackAnim();
                    }
                }
            }
        }
        #endregion

        #region Rotate MeshAnim Relative
        void OnChangeAngleRotate()
        {
            // Near-parallel test: with showAngle 45, an _Angle of 20 passes (20 ≤ 45), and so does
            // 160 (180 − 160 = 20). An _Angle of 100 fails both sides. Entering the band plays
            // forward once and leaving it plays back once. The flags swap each time, so repeated
            // frames on the same side do nothing.
            if ((180 - _Angle) <= showAngle || _Angle <= showAngle)
            {
                if (_IsForward)
                {
                    _IsForward = false;
                    _IsBack = true;
                    //=============== 播放隐身动画 /*/=>
                    ForwardAnim();
                    //<<<=============
                }
            }
            else
            {
                if (_IsBack)
                {
                    _IsForward = true;
                    _IsBack = false;
                    //=============== 播放显示动画
                    BackAnim();
                    // <=============//
                }
            }
        }
        #endregion

        #region Combination MeshAnim Animation
        void ForwardAnim()
        {
            if (null != _TxtMeshes && _TxtMeshes.Length != 0)
            {
                for (int i = 0; i < _TxtLen; i++)
                {
                    _TxtMeshes[i].DoTextForward();
                }
            }

            if (null != _InvariantTxtMeshes && _InvariantTxtMeshes.Length != 0)
            {
                for (int i = 0; i < _InvariantTxtLen; i++)
                {
                    _InvariantTxtMeshes[i].DoTextForward();
                }
            }

            if (null != _ImaginaryLines && _ImaginaryLines.Length != 0)
            {
                _ImaginaryLineLen = _ImaginaryLines.Length;
                for (int i = 0; i < _ImaginaryLineLen; i++)
                {
                    _ImaginaryLines[i].DoLineForward();
                }
            }

            if (null != _RectMeshes && _RectMeshes.Length != 0)
            {
                for (int i = 0; i < _RectLen; i++)
                {
                    _RectMeshes[i].DoLengthForward();
                }
            }

            if (null != _RingMeshes && _RingMeshes.Length != 0)
            {
                for (int i = 0; i < _RingLen; i++)
                {
                    _RingMeshes[i].DoBeginAngleForward();
                    _RingMeshes[i].DoEndAngleForward();
                }
            }
        }
        /// <summary>
        /// Mirrors ForwardAnim group by group, calling each piece's Back counterpart.
        /// </summary>
        void BackAnim()
        {
            if (null != _TxtMeshes && _TxtMeshes.Length != 0)
            {
                for (int i = 0; i < _TxtLen; i++)
                {
                    _TxtMeshes[i].DoTextBack();
                }
            }

            if (null != _InvariantTxtMeshes && _InvariantTxtMeshes.Length != 0)
            {
                for (int i = 0; i < _InvariantTxtLen; i++)
                {
                    _InvariantTxtMeshes[i].DoTextBack();
                }
            }

            if (null != _ImaginaryLines && _ImaginaryLines.Length != 0)
            {
                _ImaginaryLineLen = _ImaginaryLines.Length;
                for (int i = 0; i < _ImaginaryLineLen; i++)
                {
                    _ImaginaryLines[i].DoLineBack();
                }
            }

            if (null != _RectMeshes && _RectMeshes.Length != 0)
            {
                for (int i = 0; i < _RectLen; i++)
                {
                    _RectMeshes[i].DoLengthBack();
                }
            }

            if (null != _RingMeshes && _RingMeshes.Length != 0)
            {
                for (int i = 0; i < _RingLen; i++)
                {
                    _RingMeshes[i].DoBeginAngleBack();
                    _RingMeshes[i].DoEndAngleBack();
                }
            }
        }
        #endregion

        //================================== Calculate Mesh Rotation \=>
        #region Rotation Calculation
        /// <summary>
        /// 计算旋转，目前动画翻转的位置只有进入视野与离开视野点
        /// </summary>
        void CalRotate()
        {
            // 叉乘（s1->rad->s2）通过Y轴判断方向；叉积不具有交换性(s1->rad->s2 trans=> s2->rad->s1)
            _CrossY = Vector3.Cross(_Forward, _TargetForward).y;

            switch (rotateStrategy)
            {
                // 根据角色正方向和面向向量进行转动判断
                case AnimRotateStrategy.OnChangeAngleRotate:
                    // Facing the same general way (_LookAt > 0) beyond showAngle sends the angle
                    // itself, negated when _CrossY > 0, so 60 gives -60 or 60. Opposed facing
                    // beyond showAngle sends the deviation from 180, so 120 gives 60 or -60.
                    // Within showAngle of 0 or 180 nothing is sent.
                    if (_LookAt > 0 && _Angle > showAngle)
                    {
                        SendFloatMsg(6005, _CrossY > 0 ? -_Angle : _Angle);
                    }
                    else if (_LookAt < 0 && 180 - _Angle > showAngle)
                    {
                        SendFloatMsg(6005, _CrossY > 0 ? (180 - _Angle) : (_Angle - 180));
                    }
                    break;
                // 动画全局转动策略，根据模型正方形和世界方向重力夹角进行翻转来翻转所有动画
                case AnimRotateStrategy.OnDirDownRotate:
                    // 注意：当角色Y轴方向转反时可能导致该方法逻辑问题，例如人骑到马上观察时动画会翻转
                    Vector3 projectForward = Vector3.ProjectOnPlane(transform.forward, Vector3.right).normalized;
                    // Flattens the object's forward onto the world YZ plane and measures it
                    // against world down; the sign of the cross product's x gives the side.
                    float dirDownForwardLookAt = Vector3.Dot(Vector3.down, projectForward);
                    float dirDownForwardAngle = Vector3.Angle(Vector3.down, projectForward);
                    float dirDownForwardCrossY = Vector3.Cross(Vector3.down, projectForward).x;
                    // Y < 0 or X > 0 --> 向下与向前平行之间的面与XOZ平面之间的角度在[-90, 90]范围内则翻转路径
                    if (dirDownForwardLookAt > 0 || _LookAt > 0)
                    {
                        // Each component maps an angle a to 180 − a or a − 180 by its cross sign,
                        // so 30 gives 150 or -150. The pair is sent as message 6009 when forward
                        // points partly downward or when camera and object face the same way.
                        float x = dirDownForwardCrossY > 0 ? (180 - dirDownForwardAngle) : (dirDownForwardAngle - 180);
                        float y = _CrossY > 0 ? (180 - _Angle) : (_Angle - 180);
                        SendV2Msg(6009, new Vector2(x, y));
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 动画y方影响旋转因子
        /// </summary>
        void CalAngle()
        {
            // 相机的向量
            _Forward = Vector3.ProjectOnPlane(_Camera.transform.forward, Vector3.up).normalized;
            // Both directions are flattened onto the horizontal plane, so camera pitch and object
            // tilt do not affect _LookAt or _Angle.
            _TargetForward = Vector3.ProjectOnPlane(transform.forward, Vector3.up).normalized;

            // go熟悉的看向前方向与目标看向方向的dot
            _LookAt = Vector3.Dot(_Forward, _TargetForward);

            // 相机与目标物体看向方向的夹角
            _Angle = Vector3.Angle(_Forward, _TargetForward);
        }

        
        #endregion
        //<=================================
    }
}
