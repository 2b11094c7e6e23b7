/*
 * Lets the user drag a physics cube across the horizontal plane, at the screen depth it was
 * grabbed from. Pressing on it suspends the controller's swipe and pinch and freezes the
 * rigidbody; releasing it gives them back. A press released without moving counts as a click. The
 * cube then tweens to toTiejia's local position and returns to physics after 1.2 s. Falling below
 * local y 0 snaps the cube back to the pose captured on its first enable. Entering a trigger
 * tagged "huagui" aligns the cube's local z with that trigger.
 */
using System.Collections;
using DRASALOR.Core;
using UnityEngine;
using DG.Tweening;

namespace DRASALOR.App.Effectofforce
{
    public partial class EffectofforceCubeMove : MonoBehaviour
    {
        public GameObject toTiejia;


        private EffectofforceController effectofforceController;
        private float m_scale = 1.0f;

        private bool orgFlag = false;


        private Transform _trans;

        public void SetEffectofforceController(EffectofforceController e)
        {
            effectofforceController = e;
        }


        void Awake()
        {
            _trans = transform;
        }

        /// <summary>
        /// Coroutine that lasts for the press. The offset between the object and the cursor's world
        /// point, taken at the object's screen depth, keeps the grab point under the cursor instead
        /// of jumping the centre there.
        /// </summary>
        IEnumerator OnMouseDown()
        {
            if (effectofforceController)
            {
                effectofforceController.DisableSwipeAndPinch();
            }

            GetComponent<Rigidbody>().isKinematic = true;
            _vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                _vec3TargetScreenSpace.z);
            _vec3Offset = _trans.position - Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);
            clickDownPosition = _trans.localPosition;

            while (Input.GetMouseButton(0))
            {
                _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                    _vec3TargetScreenSpace.z);
                _vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace) + _vec3Offset;
                // The drag keeps the current height, so the cube moves only in x and z while held.
                _vec3TargetWorldSpace.y = _trans.position.y;
                _trans.position = _vec3TargetWorldSpace;
                yield return new WaitForFixedUpdate();
            }
        }

        public void onRefresh()
        {
            OnEnable();
        }

        /// <summary>
        /// The first enable stores the pose to return to. Later enables restore it and keep the
        /// body kinematic for 0.2 s before Timer releases it.
        /// </summary>
        void OnEnable()
        {
            if (!orgFlag)
            {
                orginPosition = transform.localPosition;

                orginRotation = transform.localRotation;
                orgFlag = true;
            }
            else
            {
                Invoke("Timer", 0.2f);
                GetComponent<Rigidbody>().isKinematic = true;

                transform.localPosition = orginPosition;
                transform.localRotation = orginRotation;
            }
        }


        void OnMouseUp()
        {
            if (effectofforceController)
            {
                effectofforceController.EnableSwipeAndPinch();
            }

            // Unity's Vector3 equality allows a tiny tolerance, so only a press with no visible
            // drag counts as a click. With no toTiejia set, a click simply drops the cube back
            // into physics.
            if (_trans.localPosition == clickDownPosition && toTiejia != null)
            {
                transform.DOLocalMove(toTiejia.transform.localPosition, 1.2f);
                Invoke("MoveComplete", 1.2f);
                return;
            }

            GetComponent<Rigidbody>().isKinematic = false;
        }

        void MoveComplete()
        {
            GetComponent<Rigidbody>().isKinematic = false;
        }

        void Update()
        {
            // Repeats every frame while the cube stays under local y 0, snapping it back and
            // scheduling another kinematic release.
            if (transform.localPosition.y < 0f && orgFlag)
            {
                transform.localPosition = orginPosition;
                transform.localRotation = orginRotation;

                Invoke("Timer", 0.2f);
                GetComponent<Rigidbody>().isKinematic = true;
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // Only the z coordinate is changed, so the cube keeps its x and y and lines up with
            // the "huagui" trigger along z.
            if (other.tag == "huagui")
            {
                var temp = transform.localPosition;
                temp.z = other.gameObject.transform.localPosition.z;
                transform.localPosition = temp;
            }
        }

        void Timer()
        {
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
