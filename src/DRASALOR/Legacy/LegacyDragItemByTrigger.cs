/*
 * Lets a scene item be dragged under the pointer and judges the drop with its own box trigger: a
 * collider whose object has this item's name counts as a match and tints the linked renderer
 * green. OnStart caches the start position, the box and the renderer found under the replace
 * transform. DragStart enables the box and pointer following; DragEnd disables it, then either
 * tweens back before reporting success or snaps back and hides.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy
{
    public class LegacyDragItemByTrigger : LegacyApplicationBase
    {
        private bool _IsMatch = false;
        private bool _IsCanDrag = false;
        private BoxCollider _Box;
        private Renderer _Mesh;
        private Transform _MeshObj;
        private Vector3 _OriginalPos;
        [Tooltip("松手后还原位置移动时长")]
        public float resetMoveDuration = 0.2f;

        public void InitItem()
        {
            _IsMatch = false;
            _IsCanDrag = false;
            // The box is enabled only during a drag, so the trigger callbacks can change _IsMatch
            // only while dragging.
            SetColliderEnabled(_Box, false);
            SetSharedMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
            SetLocalPos(_OriginalPos);
            SetObjActive(_MeshObj, true);
            SetActive(false);
        }

        public void DragStart()
        {
            _IsCanDrag = true;
            SetColliderEnabled(_Box, true);
            if (_MeshObj)
            {
                SetPos(CalMousePos(_MeshObj.transform));
            }
        }

        public void DragEnd()
        {
            _IsCanDrag = false;
            SetColliderEnabled(_Box, false);
            if (_IsMatch)
            {
                // On a match the item eases back to its start over resetMoveDuration seconds; the
                // tint is cleared and the messages sent only when that tween completes.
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
            SetSharedMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
            SetObjActive(_MeshObj, false);
            SendStringMsg((ushort)LegacyGameMsgID.DragItemOnComplete, name);
            SendStringMsg((ushort)LegacyGameMsgID.MatchSuccessResp, name);
        }

        public void OnStart(Transform replace)
        {
            m_Msg = new LegacyMsgBase();
            m_MsgS = new LegacyMsgString();
            _OriginalPos = transform.localPosition;
            _Box = GetT<BoxCollider>(true);
            if (replace)
            {
                _MeshObj = replace.GetChildEx(name);
                if (_MeshObj)
                {
                    _Mesh = _MeshObj.GetComponentInChildren<Renderer>(true);
                }
            }
            SetMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
            SetColliderEnabled(_Box, false);
            SetActive(false);
        }

        void Update()
        {
            if (_IsCanDrag && _MeshObj)
            {
                SetPos(CalMousePos(_MeshObj.transform));
            }
        }
        private void OnTriggerEnter(Collider other)
        {
            // Matching compares GameObject names only, so any collider carrying this item's name
            // counts.
            if (other.gameObject.name == name)
            {
                _IsMatch = true;
                SetSharedMaterialsColor(_Mesh, new Color(0, 1.0f, 0, 0.392f));
            }
        }

        private void OnTriggerExit(Collider other)
        {
            // Moving off the target undoes the match, so releasing elsewhere counts as a miss.
            if (other.gameObject.name == name)
            {
                _IsMatch = false;
                SetSharedMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
            }
        }
    }
}
