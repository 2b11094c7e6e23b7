/*
 * Makes a part draggable with a physics trigger. While dragging, the part follows CalMousePos for
 * its matching replace piece. Touching a collider with its own name marks a match and tints the
 * piece green. Its collider is enabled only between DragStart and DragEnd, so matches are detected
 * only during a drag. On release, it reports success as the ray version does, or snaps back and
 * deactivates.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class DragItemByTrigger : ApplicationBase
    {
        [Tooltip("松手后还原位置移动时长")]
        public float resetMoveDuration = 0.2f;
        private Vector3 _OriginalPos;

        private bool _IsMatch;
        private bool _IsCanDrag;

        private Renderer _Mesh;
        private Collider _Collider;

        public Transform MeshObj { get; private set; }
        /// <summary>
        /// Fetched with GetComponent on first use and cached; it is looked up again whenever the
        /// cached value tests false.
        /// </summary>
        public Collider Collider
        {
            get
            {
                if (!_Collider)
                    return _Collider = GetComponent<Collider>();
                else
                    return _Collider;
            }
        }

        /// <summary>
        /// Unlike OnStart, this also returns the item to its recorded start position.
        /// </summary>
        public void InitItem()
        {
            _IsMatch = false;
            _IsCanDrag = false;
            SetColliderEnabled(Collider, false);

            SetSharedMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
            SetLocalPos(_OriginalPos);
            SetObjActive(MeshObj, true);

            SetActive(false);
        }

        public void DragStart()
        {
            _IsCanDrag = true;
            SetColliderEnabled(Collider, true);

            if (MeshObj)
            {
                SetPos(CalMousePos(MeshObj.transform));
            }
        }

        public void DragEnd()
        {
            _IsCanDrag = false;
            SetColliderEnabled(Collider, false);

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

        private void MatchSuccess()
        {
            SetSharedMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
            SetObjActive(MeshObj, false);
            //通知解禁装机
            SendStringMsg(3018, name);
            //拖拽项打勾
            SendStringMsg(6038, name);
        }

        #region 拖拽
        /// <summary>
        /// Must run before InitItem and the drag calls. It records _OriginalPos and finds MeshObj
        /// and _Mesh, the first Renderer under MeshObj, including inactive ones.
        /// </summary>
        public void OnStart(Transform replace)
        {
            _OriginalPos = this.Transform.localPosition;
            if (replace)
            {
                MeshObj = replace.GetAssignChild(name);
                if (MeshObj)
                {
                    _Mesh = MeshObj.GetComponentInChildren<Renderer>(true);
                }
            }
            SetMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
            SetColliderEnabled(Collider, false);
            SetActive(false);
        }

        private void Update()
        {
            if (_IsCanDrag && MeshObj)
            {
                SetPos(CalMousePos(MeshObj.transform));
            }
        }

        /// <summary>
        /// Matching is by GameObject name only. Leaving that collider clears the match and the
        /// tint, so a release after leaving snaps the item back.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name.Equals(name))
            {
                _IsMatch = true;
                SetSharedMaterialsColor(_Mesh, new Color(0, 1, 0, 100.0f / 255.0f));
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.name.Equals(name))
            {
                _IsMatch = false;
                SetSharedMaterialsColor(_Mesh, new Color(0, 0, 0, 0));
            }
        }
        #endregion
    }
}
