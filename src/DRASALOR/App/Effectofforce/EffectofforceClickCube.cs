/*
 * Lets the user click a physics cube, glides it to the toTiejia object's local position, and keeps
 * a floating UI label above it. A click freezes the rigidbody and switches off the controller's
 * swipe and pinch. Release tweens the cube over 1.2 s and then hands it back to physics. Update
 * returns the cube to the pose captured on its first enable if it drops below local y 0. It also
 * hides the label while the cube is moving, and places and scales the label on screen every frame.
 * Scaling differs between AR and non-AR mode.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App.Effectofforce
{
    public class EffectofforceClickCube : ApplicationBase
    {
        /// <summary>
        /// Object whose local position is the tween target on release; it is read in this object's
        /// own local space, so both should share a parent for the move to land on it.
        /// </summary>
        public GameObject toTiejia;

        private EffectofforceController effectofforceController;
        private float m_scale = 1.0f;

        private bool orgFlag = false;
        /// <summary>
        /// lastpos is the reference for the label's 1.5 s motion check.
        /// </summary>
        private Vector3 clickDownPosition, lastpos, orginPosition;
        private Quaternion orginRotation;


        #region arui

        /// <summary>
        /// In AR mode the label scale comes from _ARScaleFactor set in Start, and is then clamped
        /// to scaleRange. noarScaleFactor and nScaleRange apply only outside AR.
        /// </summary>
        [Foldout("UIFollow Params", true)] public float arScaleFactor = 0.9f;
        public float noarScaleFactor = 0.8f;
        public FloatRange scaleRange = new FloatRange(0.5f, 2.0f);
        public FloatRange nScaleRange = new FloatRange(0.2f, 1.6f);

        public GameObject followUI;

        #endregion


        private Transform _trans;
        private float _CurentDistance;
        /// <summary>
        /// Initial label scale multiplied by initial camera distance, so dividing it by a later
        /// distance shrinks the label as the camera moves away.
        /// </summary>
        private float _ARScaleFactor;
        /// <summary>
        /// Time of the last label visibility check, compared against Time.time in Update.
        /// </summary>
        private float checktime;

        public void SetEffectofforceController(EffectofforceController e)
        {
            effectofforceController = e;
        }


        void Awake()
        {
            _trans = transform;
            lastpos = transform.position;
        }


        /// <summary>
        /// Runs as a coroutine for the whole press. The body stays kinematic until release, and the
        /// loop yields once per physics step only to keep the press alive.
        /// </summary>
        IEnumerator OnMouseDown()
        {
            if (effectofforceController)
            {
                effectofforceController.DisableSwipeAndPinch();
            }

            GetComponent<Rigidbody>().isKinematic = true;
            clickDownPosition = _trans.localPosition;

            while (Input.GetMouseButton(0))
            {
                yield return new WaitForFixedUpdate();
            }
        }

        /// <summary>
        /// Restores the captured pose on demand, the same way a re-enable does.
        /// </summary>
        public void onRefresh()
        {
            OnEnable();
        }

        /// <summary>
        /// The first enable only records the starting pose. Every later enable teleports back to
        /// that pose. The body is made kinematic so it holds still there, and Timer returns it to
        /// physics 0.2 s later.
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


        /// <summary>
        /// The cube is kinematic for the 1.2 s tween so gravity does not fight it, and MoveComplete
        /// is scheduled for the same 1.2 s. Resetting checktime puts off the next label check for a
        /// full 1.5 s.
        /// </summary>
        void OnMouseUp()
        {
            GetComponent<Rigidbody>().isKinematic = true;
            followUI.SetActive(false);
            transform.DOLocalMove(toTiejia.transform.localPosition, 1.2f);
            Invoke("MoveComplete", 1.2f);
            lastpos = transform.position;
            checktime = Time.time;
        }

        void MoveComplete()
        {
            GetComponent<Rigidbody>().isKinematic = false;
        }

        void Update()
        {
            // Catches a cube that fell below local y 0 after the first enable. It snaps back and
            // is held kinematic until Timer fires 0.2 s later. While the cube stays below zero,
            // this repeats and schedules Timer again each frame.
            if (transform.localPosition.y < 0f && orgFlag)
            {
                transform.localPosition = orginPosition;
                transform.localRotation = orginRotation;

                Invoke("Timer", 0.2f);
                GetComponent<Rigidbody>().isKinematic = true;
            }

            // Every 1.5 s: a squared move above 0.0001 means the cube travelled more than 0.01
            // units since the last check, so the label is hidden; otherwise it is shown.
            if (Time.time - checktime > 1.5f)
            {
                checktime = Time.time;
                if (((transform.localPosition - lastpos).sqrMagnitude) > 0.0001f)
                {
                    followUI.SetActive(false);
                }
                else
                {
                    followUI.SetActive(true);
                }

                lastpos = transform.localPosition;
            }


            // The label is pinned 30 screen pixels above the cube, times the "Character" object's
            // x scale when one exists. For example, a scale of 2 gives a 60 px lift.
            Vector3 screenPos = CurrentCam.WorldToScreenPoint(Transform.position);
            GameObject character = GameObject.Find("Character");

            if (character)
            {
                screenPos.y += 30 * character.transform.localScale.x;
            }
            else
            {
                screenPos.y += 30;
            }


            followUI.transform.position = screenPos;

            if (IsARMode)
            {
                float curDistance = MainCharacter.position.DistancePow(CurrentCam.transform.position);

                // The stored distance only follows changes of at least 0.1, so small jitter does
                // not make the label pulse.
                if (Mathf.Abs(_CurentDistance - curDistance) >= 0.1f)
                {
                    _CurentDistance = curDistance;
                }

                // For example, with a starting label scale of 1 at distance 2, the factor is 2. At
                // distance 4 with character scale 1, the result is 0.5, which is then clamped into
                // 0.5..2.
                followUI.transform.localScale =
                    Mathf.Clamp(_ARScaleFactor / _CurentDistance * MainCharacter.localScale.x, scaleRange.Min,
                        scaleRange.Max) * Vector3.one;
            }
            else
            {
                // Without AR the label scale depends only on the character scale. For example, 0.8
                // × 1 = 0.8, clamped into 0.2..1.6.
                followUI.transform.localScale = Mathf.Clamp(noarScaleFactor * MainCharacter.localScale.x,
                    nScaleRange.Min, nScaleRange.Max) * Vector3.one;
            }
        }

        /// <summary>
        /// Must run before the AR branch of Update is useful, because _ARScaleFactor and
        /// _CurentDistance are both seeded here from the scene's starting character-to-camera
        /// distance.
        /// </summary>
        void Start()
        {
            _CurentDistance = SceneMgr.DistanceFromCharacterToCamera;
            _ARScaleFactor = followUI.transform.localScale.x * _CurentDistance;
        }

        /// <summary>
        /// Ends the short kinematic hold set by a pose reset, letting the cube fall under physics
        /// again.
        /// </summary>
        void Timer()
        {
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
