/*
 * Returns a draggable physics object to its recorded transform after it lands. Awake records the
 * start transform, and drag callbacks switch the Rigidbody between kinematic and gravity-driven.
 * Hitting a collider named "shadowPlane" freezes the body, keeps only its yaw, and leaves the
 * DragItemRaycast layer. After waitTime, ResetPos restores physics and the layer, places the
 * object at the recorded pose raised by upY, and fires onResetFinish. Disabling cancels a pending
 * reset and restores the transform and physics.
 */
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class PhysicsResetModel : ApplicationBase
    {
        [Foldout("Reset Params", true)]
        public float waitTime = 1.0f;
        public float upY = 0.03f;

        [Foldout("Event", true)]
        public UnityEvent onCollisionEnter;
        public UnityEvent onResetFinish;

        private TransformRecord _TRecord;

        private Rigidbody _Rig;

        #region Public Methods

        public void RecordTransform()
        {
            // Replaces the pose that ResetModel and ResetPos return to.
            _TRecord = new TransformRecord(Transform);
        }

        public void OnDragStart()
        {
            if (_Rig)
            {
                _Rig.useGravity = false;
                // Kinematic mode stops gravity and collisions from moving the body while it is
                // dragged.
                _Rig.isKinematic = true;
            }
        }

        public void OnDragEnd()
        {
            if (_Rig)
            {
                _Rig.isKinematic = false;
                _Rig.useGravity = true;
            }
        }

        public void ResetModel()
        {
            // Does nothing if no record exists.
            _TRecord?.ResetPRS();
        }

        #endregion

        #region Mono

        void Awake()
        {
            _TRecord = new TransformRecord(Transform);
            _Rig = this.GetT<Rigidbody>(true);
            if (_Rig)
            {
                // Applied once here, so every later collision uses this mode.
                _Rig.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
            }
        }

        private void OnDisable()
        {
            // This string form matches StartCoroutine("ResetPos") in OnCollisionEnter, so both
            // names must stay in sync.
            StopCoroutine("ResetPos");
            ResetModel();
            GameObject.layer = LayerMask.NameToLayer("DragItemRaycast");
            if (_Rig)
            {
                _Rig.isKinematic = false;
                _Rig.useGravity = true;
                _Rig.constraints = RigidbodyConstraints.None;
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.name == "shadowPlane")
            {
                if (_Rig)
                {
                    _Rig.useGravity = false;
                    _Rig.constraints = RigidbodyConstraints.FreezeAll;
                }
                // Clears pitch and roll, keeping only the y rotation.
                Transform.localEulerAngles = new Vector3(0, Transform.localEulerAngles.y, 0);
                // Stays out of DragItemRaycast until ResetPos restores it.
                GameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
                StartCoroutine("ResetPos");
                onCollisionEnter?.Invoke();
            }
        }

        IEnumerator ResetPos()
        {
            yield return new WaitForSeconds(waitTime);
            GameObject.layer = LayerMask.NameToLayer("DragItemRaycast");
            if(_Rig)
            {
                _Rig.isKinematic = false;
                _Rig.useGravity = true;
                _Rig.constraints = RigidbodyConstraints.None;
            }
            if (_TRecord != null)
            {
                // Gravity is already re-enabled, so the lifted body falls back: a recorded local y
                // of 0.5 becomes 0.53.
                SetLocalPos(_TRecord.LocalPosition.OffsetY(upY));
                SetLocalRotate(_TRecord.LocalRotate);
            }
            onResetFinish?.Invoke();
        }

        #endregion
    }
}
