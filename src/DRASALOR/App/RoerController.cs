/*
 * Runs a shooting mini-game. On entering operate mode, the model is parented to the camera and
 * tweened into a fixed pose in front of it. The camera also moves when not in AR. The target
 * "bazi" is placed at a random point, and message 3019 then shows the aiming panel. Each frame
 * while aiming, a ray through aimPos turns the model toward whatever it hits on layer 15. Firing
 * launches a fresh rigidbody on the ammo. A hit reported by message 6050 either explodes the
 * target or reports whether the aim was on it. The open animation's end event re-arms the next
 * shot.
 */
using System;
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DRASALOR.App
{
    public class RoerController : CommonCharacterPackBase
    {
        /// <summary>
        /// Message ids shared with other components: 6050 reports what the ammo touched, 3007
        /// carries the aim result, and 3019 tells the operate panel to enable its controls.
        /// </summary>
        private const ushort TIEJIA_TRIGGER_ENTER = 6050;
        private const ushort ROER_AIM_RESULT = 3007;
        private const ushort SHOW_ROER_OPERATE_PANEL = 3019;

        [Foldout("Roer Params", true)] public float moveDuration = 0.6f;
        /// <summary>
        /// Range of random force used for AR shots, scaled by 1.5 in OperateHandle.
        /// </summary>
        public IntRange force = new IntRange(800, 1000);

        [Foldout("射击", true)] public Transform[] randomPos;

        public Transform target;
        public Transform bazi;
        public Transform aimPos;
        public Transform ammo;
        public ParticleSystem explode;

        private bool _IsLookAt;
        private bool _IsAim;
        /// <summary>
        /// Name compared against both hit message values and raycast colliders to decide whether
        /// the target was struck.
        /// </summary>
        private readonly string BAZI = "bazi";
        /// <summary>
        /// Local pose under the camera in AR and non-AR mode. The AR pose sits farther forward in
        /// z, at 0.9 versus 0.48. camPos and camRot are the camera pose used only outside AR.
        /// </summary>
        private Vector3 ARPos, ARRot, NOARPos, NOARRot, camPos, camRot;

        public RoerController()
        {
            NOARPos = new Vector3(0.01f, -0.21f, 0.48f);
            NOARRot = new Vector3(338.6012f, 359.1064f, 2.546477f);
            ARPos = new Vector3(0.01f, -0.21f, 0.9f);
            ARRot = new Vector3(338.6012f, 359.1064f, 2.546477f);
            camPos = new Vector3(0.03f, 0.3f, -0.6f);
            camRot = new Vector3(26f, 358.5391f, 357.6116f);
        }

        #region 射击

        private MeshExploder _Exploder;
        private TransformRecord _TargetPRS;
        private TransformRecord _AmmoPRS;
        private Transform _Parent;

        /// <summary>
        /// Records the parent at placement time so ResetCharacter can re-attach the model to it in
        /// AR mode after operate mode reparented it to the camera.
        /// </summary>
        protected override void OnPlacedCallBack()
        {
            _Parent = Transform.parent;
            base.OnPlacedCallBack();
        }

        /// <summary>
        /// Undoes operate mode after the base reset. It stops aiming and restores the parent (the
        /// placement parent in AR, none otherwise). It then removes the ammo's rigidbody so it
        /// stops moving, returns ammo and target to their recorded transforms, and hides the game
        /// objects.
        /// </summary>
        protected override void ResetCharacter()
        {
            base.ResetCharacter();
            _IsLookAt = false;
            _IsAim = false;
            if (IsARMode && _Parent)
            {
                Transform.SetParent(_Parent);
            }
            else
            {
                SetParentNull(Transform);
            }

            DestroyT<Rigidbody>(ammo, true);

            _AmmoPRS?.ResetPRS();
            _TargetPRS?.ResetPRS();

            SetObjActive(ammo, false);
            SetObjActive(bazi, false);
            SetObjActive(target, false);
            SetObjActive(ShadowPlane, true);

            SetLocalRotate(m_OriginalRot);
            PlayAnim(AnimNames.idle, 0);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            Bind(TIEJIA_TRIGGER_ENTER);
        }

        /// <summary>
        /// The message value is the name of what the ammo struck.
        /// </summary>
        protected override void HandleEvent(ushort msgId, MsgBase msg)
        {
            base.HandleEvent(msgId, msg);
            if (msgId == TIEJIA_TRIGGER_ENTER)
            {
                TriggerEnter(((MsgString) msg).Value);
            }
        }

        /// <summary>
        /// The ammo's rigidbody is removed first so the projectile stops, and the explosion plays
        /// where the ammo is. Hitting "bazi" shatters and hides the target. Any other hit opens the
        /// tip panel and sends 1 or 0, depending on whether the last raycast was on "bazi". The
        /// ammo then returns to its recorded start transform in both cases.
        /// </summary>
        private void TriggerEnter(string name)
        {
            DestroyT<Rigidbody>(ammo, true);
            if (explode && ammo)
            {
                explode.transform.position = ammo.position;
                explode.Play();
                SetObjActive(ammo, false);
            }

            if (name == BAZI)
            {
                if (_Exploder)
                {
                    _Exploder.Explode();
                }

                SetObjActive(target, false);
            }
            else
            {
                OpenUIView(UIPanelName.TipPanel);

                SendIntMsg(ROER_AIM_RESULT, _IsAim ? 1 : 0);
            }

            _AmmoPRS?.ResetPRS();
        }

        /// <summary>
        /// Swipe and pinch are disabled so gestures do not move the model while aiming. Parenting
        /// to the camera makes the local pose tweens relative to the view. Aiming and the panel are
        /// enabled only when the move tween completes.
        /// </summary>
        protected override void ClickOperate()
        {
            SetMonoEnabled(m_Swipe, false);
            SetMonoEnabled(m_Pinch, false);

            SetObjActive(ShadowPlane, false);
            SetObjActive(target, true);
            SetObjActive(bazi, true);

            SetPos(bazi, randomPos.GetRandom().position);

            Transform.parent = CurrentCam.transform;

            if (!IsARMode)
            {
                DOMove(CurrentCam.transform, camPos, 0.4f);
                DORotate(CurrentCam.transform, camRot, 0.4f);
            }

            DOScale(1, moveDuration);
            DOLocalRotate(IsARMode ? ARRot : NOARRot, moveDuration);
            DOLocalMove(IsARMode ? ARPos : NOARPos, moveDuration).OnComplete(() =>
            {
                _IsLookAt = true;
                SendMsg(SHOW_ROER_OPERATE_PANEL);
            });
        }

        /// <summary>
        /// Aiming stops as the shot fires. Any old rigidbody is replaced with a new one, so no
        /// velocity from the previous shot carries over. The ammo is also reset to its start
        /// transform before the force is applied.
        /// </summary>
        protected override void OperateHandle()
        {
            _IsLookAt = false;
            if (ammo)
            {
                SetObjActive(ammo, true);
                ammo.DestroyT<Rigidbody>(true);
                Rigidbody ammoRbd = ammo.gameObject.AddComponent<Rigidbody>();

                _AmmoPRS?.ResetPRS();

                if (ammoRbd)
                {
                    ammoRbd.useGravity = true;
                    ammoRbd.isKinematic = false;
                    ammoRbd.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

                    // The force is applied once in a single call. In AR it is 1.5 times a random
                    // value from force: with the 800..1000 default, that is 1200 to 1500. Outside
                    // AR it is a fixed 1500.
                    if (IsARMode)
                    {
                        ammoRbd.AddForce(ammo.forward * 1.5f * force.RandomInclusive, ForceMode.Force);
                    }
                    else
                    {
                        ammoRbd.AddForce(ammo.forward * 1500f, ForceMode.Force);
                    }
                }
            }

            StartCoroutine("Test");
        }

        /// <summary>
        /// Half a second after a shot, the open animation is rewound and played. Its end event,
        /// registered in OnStart, calls Reload.
        /// </summary>
        private IEnumerator Test()
        {
            yield return new WaitForSeconds(0.5f);
            ResetAnim(AnimNames.open);
            PlayAnim(AnimNames.open, 1.5f);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }

        /// <summary>
        /// Records the target and ammo transforms once, so later ResetPRS calls can restore them.
        /// It also links the open animation's end to Reload and hides the shooting objects until
        /// operate mode.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            if (target != null) _TargetPRS = new TransformRecord(target);
            if (ammo != null) _AmmoPRS = new TransformRecord(ammo);
            if (bazi != null) _Exploder = bazi.GetT<MeshExploder>(true);

            AddAnimEndEvent(AnimNames.open, Reload);
            SetObjActive(ammo, false);
            SetObjActive(target, false);
            SetObjActive(bazi, false);
        }

        private void Update()
        {
            // aimPos.position is used as a screen point. The ray reaches up to 2000 units and
            // tests only layer 15, so colliders on other layers neither aim the model nor count as
            // on target.
            if (_IsLookAt && Physics.Raycast(CurrentCam.ScreenPointToRay(aimPos.position), out RaycastHit hit, 2000f,
                1 << 15))
            {
                _IsAim = hit.collider.name == BAZI;
                Transform.LookAt(hit.point);
            }
        }

        /// <summary>
        /// Re-arms after each shot. It resumes aiming, moves the target to a new random point,
        /// shows it again, and re-enables the panel controls through message 3019.
        /// </summary>
        private void Reload()
        {
            _IsLookAt = true;
            SetPos(bazi, randomPos.GetRandom().position);
            SetObjActive(target, true);
            SendMsg(SHOW_ROER_OPERATE_PANEL);
        }

        #endregion
    }
}
