/*
 * Runs a lesson scene with an intro, a series of concept steps and an app mode. The concept steps
 * play clips, swap the mesh between two materials, fade a screen effect, and finally show a
 * television whose video starts after its clip. Value is the single point through which fade
 * opacity changes: its setter writes fadeFX.opacity, and _Tweener animates it toward opactiy.
 * InitCharacter stops the coroutines, the fade tween and the video, and restores the normal
 * material and full opacity. In AR, the fade effect is moved onto the AR camera, and FinishAllDrag
 * chooses a tip by comparing the drag order with one fixed string.
 */
using System.Collections;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Video;

namespace DRASALOR.App
{
    public class InfraredRayController : PhysicsFreedomDragCharacterBase
    {
        public GameObject seshang;

        public GameObject xiaoren;

        public GameObject dianshi;

        public VideoPlayer video;

        public Material normal;

        public Material replace;

        public MeshRenderer mesh;

        public FadeFX fadeFX;

        [Foldout("对象")]
        public float opactiy = 0.66f;

        private float _Value = 1f;

        /// <summary>
        /// The running fade tween; it is killed and nulled before Value is reset, so that it cannot
        /// overwrite the reset on its next update.
        /// </summary>
        private Tweener _Tweener;

        /// <summary>
        /// Assigning Value also pushes it to fadeFX, which lets DOTween.To animate the effect
        /// through this getter and setter; when fadeFX is null, the value is only stored.
        /// </summary>
        public float Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
                if (fadeFX)
                {
                    fadeFX.opacity = _Value;
                }
            }
        }

        /// <summary>
        /// Steps back through the concept sequence. Progress 3 cancels the fade and restores the
        /// normal material; progress 4 stops the pending video and fades from 1 to opactiy;
        /// progress 5 does a full reset before showing the television.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;

                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step2", 0.300f);
                            break;

                        case 1:
                            PlayAnim("step3", 0.300f);
                            break;

                        case 2:
                            SetObjActive(xiaoren, false);
                            SetObjActive(seshang, true);
                            PlayAnim("step4", 0.300f);
                            DOShowCharacter(1f, 0.5f, true);
                            break;

                        case 3:
                            _Tweener?.Kill();
                            _Tweener = null;
                            Value = 1f;

                            SetSharedMaterial(mesh, normal);
                            break;

                        case 4:
                            // The pending Dian coroutine is stopped here, so the video cannot
                            // start after the scene has left the television step.
                            StopAllCoroutines();
                            if (video)
                            {
                                video.Stop();
                            }

                            SetObjActive(video, false);
                            SetObjActive(dianshi, false);
                            SetSharedMaterial(mesh, replace);

                            SetObjActive(xiaoren, true);
                            PlayAnim("xiaoren", 0.300f);
                            Value = 1f;
                            // Tweens Value from 1 to opactiy (0.66 by default) over 1.2 s, dimming
                            // the fade effect while the replace material is shown.
                            _Tweener = DOTween.To(() => Value, g => Value = g, opactiy, 1.200f);

                            DOShowCharacter(1f, 0.5f, true);

                            break;

                        case 5:
                            InitCharacter();
                            SetObjActive(dianshi, true);

                            PlayAnim("dianshi", 0.300f);
                            StartCoroutine("Dian");

                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Steps forward through the concept sequence and enters app mode on App; the fade started
        /// at progress 4 is killed at progress 5 before the television appears.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {


            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step2", 0.300f);
                            break;

                        case 1:
                            PlayAnim("step3", 0.300f);
                            break;

                        case 2:

                            PlayAnim("step4", 0.300f);

                            break;

                        case 3:

                            SetObjActive(seshang, false);

                            SetSharedMaterial(mesh, normal);
                            SetObjActive(xiaoren, true);
                            PlayAnim("xiaoren", 0.300f);

                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 4:
                            Value = 1f;
                            _Tweener = DOTween.To(() => Value, g => Value = g, opactiy, 1.200f);
                            SetSharedMaterial(mesh, replace);
                            break;
                        case 5:
                            _Tweener?.Kill();
                            _Tweener = null;
                            Value = 1f;


                            SetObjActive(xiaoren, false);
                            SetObjActive(dianshi, true);
                            PlayAnim("dianshi", 0.300f);
                            StartCoroutine("Dian");

                            DOShowCharacter(1f, 0.5f, true);

                            break;
                    }


                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Waits the length of the dianshi clip divided by 0.3, the same value passed to PlayAnim
        /// for that clip, plus 2 s. For example, a 1.5 s clip gives a 7 s wait; the video object is
        /// then activated and played.
        /// </summary>
        private IEnumerator Dian()
        {
            yield return new WaitForSeconds(GetAnimLength("dianshi") / 0.300f + 2f);
            SetObjActive(video, true);
            if (video)
            {
                video.Play();
            }
        }


        public override void InitCharacter()
        {
            // Coroutines are stopped first, so a pending Dian cannot reactivate the video after
            // the reset hides it.
            StopAllCoroutines();

            base.InitCharacter();
            _Tweener?.Kill();
            _Tweener = null;

            Value = 1f;
            if (fadeFX)
            {
                fadeFX.opacity = 1f;
            }
            if (video)
            {
                video.Stop();
            }
            SetObjActive(seshang, false);
            SetObjActive(xiaoren, false);
            SetObjActive(dianshi, false);
            SetObjActive(video, false);
            SetSharedMaterial(mesh, normal);
            CloseUIView(UIPanelName.TipPanel);
            StopAllAnim();
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();

            SetObjActive(seshang, true);

            PlayAnim("step1", 0.300f);

            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(seshang, true);

            PlayAnim("step2", 0.300f);

            DOShowCharacter();
        }

        /// <summary>
        /// Opens tip 0 when the drag order string matches the single expected order, and tip 1 for
        /// any other order.
        /// </summary>
        protected override void FinishAllDrag()
        {
            var order = GetDragOrder();
            if (order == "wroygbip")
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else
            {
                OpenUIView(UIPanelName.TipPanel, 1);
            }
        }

        protected override void OpenAnim()
        {
            base.OpenAnim();
            PlayAnim("step1", 0.300f);
        }

        /// <summary>
        /// In AR, when both a camera and fadeFX exist, the method ensures the camera has a
        /// FlareLayer and a FadeFX. It copies opacity, color and shader into that FadeFX and points
        /// fadeFX at it, so later Value writes drive the camera's copy; Value then resets to 1.
        /// </summary>
        protected override void OnCheckARCallBack(bool IsAR, Camera camera)
        {
            base.OnCheckARCallBack(IsAR, camera);
            if (IsAR && camera && fadeFX)
            {
                if (!camera.gameObject.GetComponent<FlareLayer>())
                {
                    camera.gameObject.AddComponent<FlareLayer>();
                }

                var tempFade = camera.gameObject.AddTIfNotExist<FadeFX>();
                tempFade.opacity = fadeFX.opacity;
                tempFade.color = fadeFX.color;
                tempFade.CurShader = fadeFX.CurShader;
                fadeFX = tempFade;
                Value = 1f;
            }
        }

        /// <summary>
        /// Points the video at startApp.mp4 in streaming assets by URL, so nothing plays until Dian
        /// activates it, and hides the figure, television and video.
        /// </summary>
        protected override void OnStart()
        {
            SetSharedMaterial(mesh, normal);
            if (video)
            {
                video.source = VideoSource.Url;
                video.url = UnityTool.StreamingAssetsFullPath("startApp.mp4");
            }

            SetObjActive(xiaoren, false);
            SetObjActive(dianshi, false);
            SetObjActive(video, false);
        }


    }
}
