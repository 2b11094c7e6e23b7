/*
 * Coordinates the child animation components under one object: rings, rectangles, text meshes,
 * fixed-size texts and slider lines are collected in OnStart, reset in Init and played forward or
 * back together. PlayAnim measures the horizontal angle between the camera's view and the object's
 * facing. With isCalAngle and no character rotation it hands control to Update, which plays
 * forward when that angle enters the showAngle range and back when it leaves. For characters it
 * instead reports the needed turn through messages. OnStart must precede PlayAnim, since the play
 * loops use counts cached by Init.
 */
using UnityEngine;

namespace DRASALOR.Legacy
{
    //计算角度动画仅适合对称mesh
    public partial class LegacyMeshAnim : LegacyApplicationBase
    {
        public int id;
        public bool isRotateCharacter = true;
        public bool isCalAngle;
        /// <summary>
        /// In range means within showAngle degrees of 0 or of 180: with 45, angles of 30 and 150
        /// show and 90 hides.
        /// </summary>
        public float showAngle = 45.0f;
        public LegacyAnimRotateStrategy rotateStrategy;

        private int _TxtLen;
        private int _InvariantTxtLen;
        private int _ImaginaryLineLen;
        private int _RectLen;
        private int _RingLen;
        /// <summary>
        /// _IsExcute lets Update run the angle test; _IsForward and _IsBack ensure each direction
        /// plays once per crossing of the range.
        /// </summary>
        private bool _IsExcute;
        private bool _IsForward = true;
        private bool _IsBack = true;
        /// <summary>
        /// _LookAt is the cosine and _Angle the unsigned degrees between the two flattened
        /// directions; the sign of _CrossY tells which side the object's facing lies on.
        /// </summary>
        private float _LookAt;
        private float _Angle;
        private float _CrossY;
        private Vector3 _TargetPos;
        private Vector3 _Forward;
        private Vector3 _TargetForward;
        private LegacyRectMesh[] _RectMeshes;
        private LegacyRingMesh[] _RingMeshes;
        private LegacyTxtMesh[] _TxtMeshes;
        private LegacyInvariantTxtMesh[] _InvariantTxtMeshes;
        private LegacyImaginaryLine[] _ImaginaryLines;
        private Camera _Camera;

        private void Awake()
        {
            m_Msg = new LegacyMsgBase();
            m_MsgF = new LegacyMsgFloat();
            m_MsgV2 = new LegacyMsgVector2();
        }

        public void OnStart()
        {
            _RingMeshes = transform.GetComponentsInChildren<LegacyRingMesh>(true);
            _RectMeshes = transform.GetComponentsInChildren<LegacyRectMesh>(true);
            _TxtMeshes = transform.GetComponentsInChildren<LegacyTxtMesh>(true);
            _InvariantTxtMeshes = transform.GetComponentsInChildren<LegacyInvariantTxtMesh>(true);
            _ImaginaryLines = transform.GetComponentsInChildren<LegacyImaginaryLine>(true);
            Init();
        }

        private void Update()
        {
            if (_IsExcute && isCalAngle && _Camera)
            {
                _TargetPos = _Camera.WorldToScreenPoint(transform.position);
                CalAngle();
                // Only the OnChangeAngleRotate strategy acts on the per-frame angle; any other
                // strategy computes it and stops there.
                switch (rotateStrategy)
                {
                    case LegacyAnimRotateStrategy.OnChangeAngleRotate:
                        OnChangeAngleRotate();
                        break;
                }
            }
        }
        /// <summary>
        /// Disarms the per-frame test, re-arms both flags, resets every child and caches each
        /// array's length; a null or empty array leaves its count untouched.
        /// </summary>
        public void Init()
        {
            _IsExcute = false;
            _IsForward = true;
            _IsBack = true;
            if (_TxtMeshes != null && _TxtMeshes.Length > 0)
            {
                _TxtLen = _TxtMeshes.Length;
                for (int i = 0; i < _TxtLen; i++)
                {
                    _TxtMeshes[i].ResetTxt();
                }
            }
            if (_InvariantTxtMeshes != null && _InvariantTxtMeshes.Length > 0)
            {
                _InvariantTxtLen = _InvariantTxtMeshes.Length;
                for (int i = 0; i < _InvariantTxtLen; i++)
                {
                    _InvariantTxtMeshes[i].ResetTxt();
                }
            }
            if (_ImaginaryLines != null && _ImaginaryLines.Length > 0)
            {
                _ImaginaryLineLen = _ImaginaryLines.Length;
                for (int i = 0; i < _ImaginaryLineLen; i++)
                {
                    _ImaginaryLines[i].ResetLine();
                }
            }
            if (_RectMeshes != null && _RectMeshes.Length > 0)
            {
                _RectLen = _RectMeshes.Length;
                for (int i = 0; i < _RectLen; i++)
                {
                    _RectMeshes[i].ResetLength();
                }
            }
            if (_RingMeshes != null && _RingMeshes.Length > 0)
            {
                _RingLen = _RingMeshes.Length;
                for (int i = 0; i < _RingLen; i++)
                {
                    _RingMeshes[i].ResetAngle();
                }
            }
        }

        public void PlayAnim(bool isForward = true)
        {
            // Without a scene camera the one stored by an earlier call is kept; with none at all
            // the call does nothing.
            if (LegacySceneMgr.Instance && LegacySceneMgr.Instance.CurrentCam)
            {
                _Camera = LegacySceneMgr.Instance.CurrentCam;
            }
            if (_Camera)
            {
                _TargetPos = _Camera.WorldToScreenPoint(transform.position);
                CalAngle();
                if (isForward)
                {
                    // Behind the camera (negative z) or off the screen rectangle only sends a
                    // notice; the animation still proceeds.
                    if (_TargetPos.z < 0 || _TargetPos.x > Screen.width || _TargetPos.x < 0 || _TargetPos.y > Screen.height || _TargetPos.y < 0)
                    {
                        SendMsg((ushort)LegacyGameMsgID.PlayMeshAnimOutScreenResp);
                    }
                    //如果是人物要旋转到正视角
                    if (isRotateCharacter)
                    {
                        // CalRotate reads the directions CalAngle has just set, so this order must
                        // stay.
                        CalRotate();
                        ForwardAnim();
                    }
                    else
                    {
                        if (isCalAngle)
                        {
                            // With _IsForward true and _IsBack false, Update's first in-range
                            // frame plays forward, and nothing plays back before that.
                            _IsExcute = true;
                            _IsForward = true;
                            _IsBack = false;
                        }
                        else
                        {
                            ForwardAnim();
                        }
                    }
                }
                else
                {
                    if (isCalAngle)
                    {
                        // Backward play stops per-frame tracking and runs BackAnim only if the
                        // current angle is in range.
                        _IsExcute = false;
                        if (180 - _Angle <= showAngle || _Angle <= showAngle)
                        {
                            BackAnim();
                        }
                    }
                    else
                    {
                        BackAnim();
                    }
                }
            }
        }
        private void OnChangeAngleRotate()
        {
            if (180 - _Angle <= showAngle || _Angle <= showAngle)
            {
                if (_IsForward)
                {
                    _IsForward = false;
                    _IsBack = true;
                    ForwardAnim();
                }
            }
            else
            {
                if (_IsBack)
                {
                    _IsForward = true;
                    _IsBack = false;
                    BackAnim();
                }
            }
        }

        /// <summary>
        /// Each child starts its own tween, so all run in parallel; rings animate both their begin
        /// and end angles.
        /// </summary>
        private void ForwardAnim()
        {
            if (_TxtMeshes != null && _TxtMeshes.Length > 0)
            {
                for (int i = 0; i < _TxtLen; i++)
                {
                    _TxtMeshes[i].DoTextForward();
                }
            }
            if (_InvariantTxtMeshes != null && _InvariantTxtMeshes.Length > 0)
            {
                for (int i = 0; i < _InvariantTxtLen; i++)
                {
                    _InvariantTxtMeshes[i].DoTextForward();
                }
            }
            if (_ImaginaryLines != null && _ImaginaryLines.Length > 0)
            {
                _ImaginaryLineLen = _ImaginaryLines.Length;
                for (int i = 0; i < _ImaginaryLineLen; i++)
                {
                    _ImaginaryLines[i].DoLineForward();
                }
            }
            if (_RectMeshes != null && _RectMeshes.Length > 0)
            {
                for (int i = 0; i < _RectLen; i++)
                {
                    _RectMeshes[i].DoLengthForward();
                }
            }
            if (_RingMeshes != null && _RingMeshes.Length > 0)
            {
                for (int i = 0; i < _RingLen; i++)
                {
                    _RingMeshes[i].DoBeginAngleForward();
                    _RingMeshes[i].DoEndAngleForward();
                }
            }
        }

        private void BackAnim()
        {
            if (_TxtMeshes != null && _TxtMeshes.Length > 0)
            {
                for (int i = 0; i < _TxtLen; i++)
                {
                    _TxtMeshes[i].DoTextBack();
                }
            }
            if (_InvariantTxtMeshes != null && _InvariantTxtMeshes.Length > 0)
            {
                for (int i = 0; i < _InvariantTxtLen; i++)
                {
                    _InvariantTxtMeshes[i].DoTextBack();
                }
            }
            if (_ImaginaryLines != null && _ImaginaryLines.Length > 0)
            {
                _ImaginaryLineLen = _ImaginaryLines.Length;
                for (int i = 0; i < _ImaginaryLineLen; i++)
                {
                    _ImaginaryLines[i].DoLineBack();
                }
            }
            if (_RectMeshes != null && _RectMeshes.Length > 0)
            {
                for (int i = 0; i < _RectLen; i++)
                {
                    _RectMeshes[i].DoLengthBack();
                }
            }
            if (_RingMeshes != null && _RingMeshes.Length > 0)
            {
                for (int i = 0; i < _RingLen; i++)
                {
                    _RingMeshes[i].DoBeginAngleBack();
                    _RingMeshes[i].DoEndAngleBack();
                }
            }
        }

        //计算人物需要旋转的角度
        private void CalRotate()
        {
            _CrossY = Vector3.Cross(_Forward, _TargetForward).y;
            switch (rotateStrategy)
            {
                case LegacyAnimRotateStrategy.OnChangeAngleRotate:
                    // Facing with the camera (cosine above 0) the turn is the angle itself, and
                    // facing against it the turn is toward 180, each signed by _CrossY. With
                    // showAngle 45 and an angle of 120: 180 - 120 = 60 > 45, so 60 is sent when
                    // _CrossY > 0 and -60 otherwise. At exactly 90 degrees the cosine is 0 and
                    // nothing is sent.
                    if (_LookAt > 0 && _Angle > showAngle)
                    {
                        SendFloatMsg((ushort)LegacyGameMsgID.PlayMeshAnimAngleResp, _CrossY > 0 ? -_Angle : _Angle);
                    }
                    else if (_LookAt < 0 && 180 - _Angle > showAngle)
                    {
                        SendFloatMsg((ushort)LegacyGameMsgID.PlayMeshAnimAngleResp, _CrossY > 0 ? 180 - _Angle : _Angle - 180);
                    }
                    break;
                case LegacyAnimRotateStrategy.OnDirDownRotate:
                    // The facing is projected onto the plane perpendicular to x and compared with
                    // straight down; 180 minus that angle is its angle from straight up, signed by
                    // the cross product's x. Example: an angle of 30 with positive cross gives
                    // dir1 = 150; dir2 applies the same rule to the horizontal angle.
                    Vector3 projectForward = Vector3.ProjectOnPlane(transform.forward, Vector3.right).normalized;
                    float dot = Vector3.Dot(Vector3.down, projectForward);
                    float angle = Vector3.Angle(Vector3.down, projectForward);
                    float cross = Vector3.Cross(Vector3.down, projectForward).x;
                    // Sent only when the projected facing points partly downward or the object
                    // faces roughly with the camera.
                    if (dot > 0 || _LookAt > 0)
                    {
                        float dir1 = cross > 0 ? 180.0f - angle : angle - 180;
                        float dir2 = _CrossY > 0 ? 180 - _Angle : _Angle - 180;
                        SendV2Msg((ushort)LegacyGameMsgID.PlayMeshAnimAngleList3O, new Vector2(dir1, dir2));
                    } 
                    break;
            }
        }

        private void CalAngle()
        {
            // Both directions are flattened onto the horizontal plane, so pitch does not affect
            // the result, which lies between 0 and 180 degrees.
            _Forward = Vector3.ProjectOnPlane(_Camera.transform.forward, Vector3.up).normalized;
            _TargetForward = Vector3.ProjectOnPlane(transform.forward, Vector3.up).normalized;
            _LookAt = Vector3.Dot(_Forward, _TargetForward);
            _Angle = Vector3.Angle(_Forward, _TargetForward);
        }
    }
}
