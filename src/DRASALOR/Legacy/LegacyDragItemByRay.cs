/*
 * Lets a scene item be dragged under the pointer and judges the drop by casting a ray from the
 * current camera through the item. OnStart caches the start position and the renderers under the
 * replace transform. While DragStart has dragging on, Update makes the item follow the pointer and
 * tints a hit renderer green when it has this item's name, or red when it has another name.
 * DragEnd then either tweens back and reports success, or snaps back and hides.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy
{
    public class LegacyDragItemByRay : LegacyApplicationBase
    {
        /// <summary>
        /// _IsPlane and _IsCurrent are one-shot flags: each is cleared when its branch first
        /// paints, so the shadow-plane clear and the green tint run once per entry rather than
        /// every frame.
        /// </summary>
        private bool _IsPlane = true;
        private bool _IsCurrent = true;
        private bool _IsMatch = false;
        private bool _IsCanDrag = false;
        /// <summary>
        /// Renderer count cached in OnStart and used as the loop bound by both lookups below; it
        /// stays 0 when replace has no renderers.
        /// </summary>
        private int _Len;
        private RaycastHit _Hit;
        /// <summary>
        /// Name of the renderer last painted red; emptying it makes the next non-matching hit
        /// repaint.
        /// </summary>
        private string _CurrentHitName = "";
        private Transform _MeshObj;
        private Vector3 _OriginalPos;
        private Renderer[] _Meshes;
        public bool isChangeRed = true;
        [Tooltip("松手后还原位置移动时长")]
        public float resetMoveDuration = 0.2f;

        public void InitItem()
        {
            _IsPlane = true;
            _IsCurrent = true;
            _IsMatch = false;
            _IsCanDrag = false;
            _CurrentHitName = "";
            SetSharedMaterialsColor(_Meshes, new Color(0, 0, 0, 0));
            SetObjActive(_MeshObj, true);
            SetActive(false);
        }

        public void DragStart()
        {
            _IsCanDrag = true;
            if (_MeshObj)
            {
                SetPos(CalMousePos(_MeshObj.transform));
            }
        }

        public void DragEnd()
        {
            _IsCanDrag = false;
            SetSharedMaterialsColor(_Meshes, new Color(0, 0, 0, 0));
            // On a match the item stays visible while it eases back over resetMoveDuration
            // seconds, and only then are both messages sent; on a miss it returns at once.
            if (_IsMatch)
            {
                transform.DOLocalMove(_OriginalPos, resetMoveDuration).OnComplete(() =>
                {
                    MatchSuccess();
                });
            }
            else
            {
                SetLocalPos(_OriginalPos);
                SetActive(false);
            }
        }

        private void MatchSuccess()
        {
            SetObjActive(_MeshObj, false);
            SendStringMsg((ushort)LegacyGameMsgID.DragItemOnComplete, name);
            SendStringMsg((ushort)LegacyGameMsgID.MatchSuccessResp, name);
        }

        public void OnStart(Transform replace)
        {
            m_Msg = new LegacyMsgBase();
            m_MsgS = new LegacyMsgString();
            _OriginalPos = transform.localPosition;
            if (replace)
            {
                _Meshes = replace.GetComponentsInChildren<Renderer>(true);
                _MeshObj = replace.GetChildEx(name);
                if (_Meshes != null && _Meshes.Length > 0)
                {
                    _Len = _Meshes.Length;
                }
            }
            SetMaterialColor(GetRendererByObjName(name), new Color(0, 0, 0, 0));
            SetActive(false);
        }

        void Update()
        {
            if (_IsCanDrag && _MeshObj && LegacySceneMgr.Instance && LegacySceneMgr.Instance.CurrentCam)
            {
                SetPos(CalMousePos(_MeshObj.transform));
                // The ray runs from the camera toward the item's position, up to 1000 units,
                // against layer 15 only; a frame with no hit leaves the flags from the last hit,
                // so a match survives it.
                if (Physics.Raycast(LegacySceneMgr.Instance.CurrentCam.transform.position, transform.position - LegacySceneMgr.Instance.CurrentCam.transform.position, out _Hit, 1000f, 1 << 15))
                {
                    string hitName = _Hit.collider.name;
                    switch (hitName)
                    {
                        case "shadowPlane":
                            _IsCurrent = true;
                            _IsMatch = false;
                            _CurrentHitName = "";
                            if (_IsPlane)
                            {
                                _IsPlane = false;
                                SetSharedMaterialsColor(_Meshes, new Color(0, 0, 0, 0));
                            }
                            break;
                        // A collider named like this item is its drop target: it turns green once,
                        // and _IsPlane is set again so a later shadow-plane hit clears the tint.
                        case var _ when hitName == name:
                            _IsPlane = true;
                            _IsMatch = true;
                            _CurrentHitName = "";
                            if (_IsCurrent)
                            {
                                _IsCurrent = false;
                                SetMeshRendererByObjName(hitName, new Color(0, 1.0f, 0, 0.392f));
                            }
                            break;
                        default:
                            _IsPlane = true;
                            _IsCurrent = true;
                            _IsMatch = false;
                            // Red is painted only when the hit name changes: hovering B paints B
                            // once, moving to C leaves only C red, staying on C paints nothing
                            // more.
                            if (isChangeRed && _CurrentHitName != hitName)
                            {
                                _CurrentHitName = hitName;
                                SetMeshRendererByObjName(hitName, new Color(1, 0, 0, 0.392f));
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the first cached renderer whose object name equals the argument, or null when
        /// there is none.
        /// </summary>
        private Renderer GetRendererByObjName(string name)
        {
            if (_Meshes != null && _Meshes.Length > 0)
            {
                for (int i = 0; i < _Len; i++)
                {
                    if (name == _Meshes[i].name)
                    {
                        return _Meshes[i];
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Gives the color to every renderer with the given name and full transparency to all
        /// others.
        /// </summary>
        private void SetMeshRendererByObjName(string name, Color color)
        {
            if (_Meshes != null && _Meshes.Length > 0)
            {
                for (int i = 0; i < _Len; i++)
                {
                    SetSharedMaterialColor(_Meshes[i], name == _Meshes[i].name ? color : new Color(0, 0, 0, 0));
                }
            }
        }
    }
}
