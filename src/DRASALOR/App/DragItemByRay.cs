/*
 * Makes a part draggable by ray. While dragging, the part is moved to the position CalMousePos
 * gives, and a ray from the camera through it decides which piece under the replace object it is
 * over. Pieces are found by name. A piece is tinted green when the hit collider has this item's
 * own name, red for another name when isChangeRed is set, and cleared over the shadow plane or an
 * obstacle. On release, a matched item glides back to its start position and reports success by
 * message; an unmatched one snaps back and deactivates.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class DragItemByRay : ApplicationBase
    {
        [Foldout("Drag Params", true)]
        [Tooltip("是否变色")]
        public bool isChangeRed = true;
        private Vector3 _OriginalPos;
        [Tooltip("松手后还原位置移动时长")]
        public float resetMoveDuration = 0.2f;

        private bool _IsMatch;
        private bool _IsCanDrag;
        /// <summary>
        /// _IsPlane and _IsCurrent latch the last region, so the clear and green tints are applied
        /// once on entering a region rather than every frame.
        /// </summary>
        private bool _IsPlane = true;
        private bool _IsCurrent = true;
        private int _Len;

        /// <summary>
        /// Name of the piece last tinted red, so the red tint is set only when the hit moves to a
        /// different piece.
        /// </summary>
        private string _CurrentHitName = "";
        private RaycastHit _Hit;
        private Renderer[] _Meshes;

        public Transform MeshObj { get; private set; }

        public void InitItem()
        {
            _IsPlane = true;
            _IsCurrent = true;
            _IsMatch = false;
            _IsCanDrag = false;
            _CurrentHitName = "";

            SetSharedMaterialsColor(_Meshes, new Color(0, 0, 0, 0));
            SetObjActive(MeshObj, true);
            SetActive(false);
        }

        public void DragStart()
        {
            _IsCanDrag = true;

            if (MeshObj)
            {
                SetPos(CalMousePos(MeshObj.transform));
            }
        }

        public void DragEnd()
        {
            _IsCanDrag = false;
            SetSharedMaterialsColor(_Meshes, new Color(0, 0, 0, 0));

            // A match tweens back to the start position and only then reports success; the item
            // stays active during the tween.
            if (_IsMatch)
            {
                DOLocalMove(_OriginalPos, resetMoveDuration).OnComplete(() =>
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

        /// <summary>
        /// Hides the matching replace piece and sends this item's name with 3018 and 6038.
        /// CommonCharacterPackBase handles 6038 in PackFinish. The item itself stays active.
        /// </summary>
        private void MatchSuccess()
        {
            SetObjActive(MeshObj, false);
            //通知解禁装机
            SendStringMsg(3018, name);
            //拖拽项打勾
            SendStringMsg(6038, name);
        }

        #region 拖拽
        /// <summary>
        /// Records the start position and gathers every Renderer under replace, including inactive
        /// ones. It takes the replace child with this item's name as MeshObj, and sets _Len only
        /// when renderers were found.
        /// </summary>
        public void OnStart(Transform replace)
        {
            _OriginalPos = this.Transform.localPosition;

            if (replace)
            {
                _Meshes = replace.GetComponentsInChildren<Renderer>(true);
                MeshObj = replace.GetAssignChild(name);
                if (!_Meshes.IsNullOrEmpty())
                    _Len = _Meshes.Length;
            }
            SetMaterialColor(GetRendererByObjName(name), new Color(0, 0, 0, 0));
            SetActive(false);
        }

        private void Update()
        {
            if (_IsCanDrag && MeshObj && CurrentCam)
            {
                SetPos(CalMousePos(MeshObj.transform));
                // Cast from the camera through this item's position, up to 1000 units with layer
                // mask 32768; the hit collider's name picks the case.
                if (Physics.Raycast(CurrentCam.transform.position, this.Transform.position - CurrentCam.transform.position, out _Hit, 1000, 32768))
                {
                    // This local name shadows the item's own name, which is why the match test
                    // below uses this.name.
                    string name = _Hit.collider.name;
                    if (name.Equals("shadowPlane") || name.Equals("obstacle"))
                    {
                        _IsCurrent = true;
                        _IsMatch = false;
                        _CurrentHitName = "";
                        if (_IsPlane)
                        {
                            _IsPlane = false;
                            SetSharedMaterialsColor(_Meshes, new Color(0, 0, 0, 0));
                        }
                    }
                    else if (name.Equals(this.name))
                    {
                        _IsPlane = true;
                        _IsMatch = true;
                        _CurrentHitName = "";
                        if (_IsCurrent)
                        {
                            _IsCurrent = false;
                            // Green with alpha 100/255, about 0.39; SetMeshRendererByObjName
                            // clears every other piece at the same time.
                            SetMeshRendererByObjName(name, new Color(0, 1, 0, 100.0f / 255.0f));
                        }
                    }
                    else
                    {
                        _IsPlane = true;
                        _IsCurrent = true;
                        _IsMatch = false;
                        if (isChangeRed && _CurrentHitName != name)
                        {
                            _CurrentHitName = name;
                            SetMeshRendererByObjName(name, new Color(1, 0, 0, 100.0f / 255));
                        }
                    }
                }
            }
        }

        private Renderer GetRendererByObjName(string name)
        {
            if (!_Meshes.IsNullOrEmpty())
            {
                for (int i = 0; i < _Len; i++)
                {
                    if (name.Equals(_Meshes[i].name))
                    {
                        return _Meshes[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tints the renderers whose name equals name and clears all others, so only the named
        /// pieces keep a colour.
        /// </summary>
        private void SetMeshRendererByObjName(string name, Color color)
        {
            if (!_Meshes.IsNullOrEmpty())
            {
                for (int i = 0; i < _Len; i++)
                {
                    if (name.Equals(_Meshes[i].name))
                    {
                        SetSharedMaterialColor(_Meshes[i], color);
                    }
                    else
                    {
                        SetSharedMaterialColor(_Meshes[i], new Color(0, 0, 0, 0));
                    }
                }
            }
        }
        #endregion
    }
}
