/*
 * Runs the per-page effects of a paged introduction for one model, calling into drasalor_baolong
 * for buttons, UI objects and helpers and BaolongRunController for the model transform, animations
 * and ground. clickConstruct_Child takes the new page index, locks both arrow buttons, starts or
 * tears down each page's effect, and unlocks the arrows after a page-specific delay.
 * backformConstruct_Child undoes every page effect and re-enables the arrows at once. Length
 * readouts are DOTween counters writing into paired TextMesh objects found in Start, so Start must
 * run before either method.
 */
namespace DALVIDOR
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    public class Drasalor_JiLongCtl : MonoBehaviour
    {
        private drasalor_baolong mainScript;
        /// <summary>
        /// Each new length count kills this one first, so only one tween writes Text3d at a time.
        /// </summary>
        private Tweener length3dTween;
        private BaolongRunController runManager;
        private Animator renLengthAni;
        /// <summary>
        /// Text3d and renText3d need at least two entries; both get the same text on every update.
        /// </summary>
        private TextMesh[] renText3d;
        private TextMesh[] Text3d;
        private GameObject aniText;
        private Animator lengthAni;
        /// <summary>
        /// Must parse with float.Parse. It is the end value of the length count-up and the start of
        /// the count-down.
        /// </summary>
        [Header("长度数值：")]
        public string txtLen;
        [Header("草生长脚本")]
        public FeedGrass grass;
        [Header("是否是肉食性：")]
        public bool isEatRou = true;
        /// <summary>
        /// When set, entering page 5 also plays the eat animation.
        /// </summary>
        [Header("是否播放牙齿动画：")]
        public bool isPlay;

        /// <summary>
        /// Leaving the page view re-enables the arrows at once, kills running tweens and puts the
        /// model back in place of tianpingObj. If the length readout is showing, it counts from
        /// txtLen down to 0 in 0.2 s, and every page object is hidden.
        /// </summary>
        public void backformConstruct_Child()
        {
            this.mainScript.leftArrowBtn.interactable = true;
            this.mainScript.rightArrowBtn.interactable = true;
            if (this.mainScript.tianpingQueue != null)
            {
                this.mainScript.tianpingQueue.Kill(false);
            }
            this.runManager.obj.gameObject.SetActive(true);
            this.mainScript.tianpingObj.gameObject.SetActive(false);
            if (this.aniText.activeSelf)
            {
                if (this.length3dTween != null)
                {
                    this.length3dTween.Kill(false);
                }
                float length = float.Parse(this.txtLen);
                this.length3dTween = DOTween.To(delegate (float _len) {
                    this.Text3d[0].text = _len.ToString("f1") + "米";
                    this.Text3d[1].text = _len.ToString("f1") + "米";
                }, length, 0f, 0.2f).SetEase<Tweener>(Ease.Linear).OnComplete<Tweener>(delegate {
                    this.aniText.SetActive(false);
                });
                this.lengthAni.Play("baolonglength");
            }
            if (this.mainScript.toushiTweer != null)
            {
                this.mainScript.toushiTweer.Kill(false);
            }
            this.mainScript.rouObj.SetActive(false);
            this.runManager.aniStop();
            this.mainScript.kejiActionManage.gameObject.SetActive(false);
            this.mainScript.kejiActionManage.startDisappear(true);
            this.mainScript.yachiCamera.SetActive(false);
            this.mainScript.renObj.SetActive(false);
            this.mainScript.shiqiName3d.DOLocalRotate(new Vector3(0f, -90f, 0f), 0.5f, RotateMode.Fast);
            // The scale is captured before shrinking to 0 so the completion callback can restore
            // it. The next page-3 entry then grows shiqi3dUI from 0 back to that size.
            float scaleV = this.mainScript.shiqi3dUI.transform.localScale.x;
            this.mainScript.shiqi3dUI.transform.DOScale(0f, 0.5f).OnComplete(delegate {
                this.mainScript.shiqi3dUI.transform.localScale = new Vector3(scaleV, scaleV, scaleV);
                this.mainScript.shiqi3dUI.SetActive(false);
            });
            this.runManager.ground.SetActive(true);
            this.EatGrass(false);
        }

        /// <summary>
        /// Entering page curindex: every branch below either starts that page's effect or tears it
        /// down, so moving between any two pages leaves no leftovers. arrowLockTime is the seconds the
        /// arrows stay locked.
        /// </summary>
        public void clickConstruct_Child(int curindex)
        {
            // Parsed before the arrows are locked, so a non-numeric txtLen throws and leaves them
            // unlocked.
            float length = float.Parse(this.txtLen);
            // Used when no page overrides it: pages 0 and 1 use 1.5, page 2 uses 1.7, page 5 uses
            // 2, and page 3 and the rest use 1.
            float arrowLockTime = 1f;
            this.mainScript.leftArrowBtn.interactable = false;
            this.mainScript.rightArrowBtn.interactable = false;
            if (curindex == 0)
            {
                arrowLockTime = 1.5f;
                if (this.length3dTween != null)
                {
                    this.length3dTween.Kill(false);
                }
                // LookAt is applied only to read the camera-facing yaw. The rotation is then
                // restored so the tween starts from the old pose and turns to that yaw plus 90
                // degrees, keeping the x and z angles.
                Quaternion originalRotation = this.runManager.obj.localRotation;
                this.runManager.obj.LookAt(this.mainScript.arCamera.position);
                float cameraYaw = this.runManager.obj.localRotation.eulerAngles.y;
                this.runManager.obj.localRotation = originalRotation;
                this.runManager.obj.DOLocalRotate(new Vector3(originalRotation.eulerAngles.x, cameraYaw + 90f, originalRotation.eulerAngles.z), 0.5f, RotateMode.Fast);
                this.mainScript.renObj.SetActive(true);
                this.mainScript.renLengthObj.SetActive(false);
                Transform renTransform = this.mainScript.renObj.transform;
                // Lifts renObj 23 units, then tweens it back down over 1 s; its own length readout
                // starts only when that drop completes.
                renTransform.localPosition = new Vector3(renTransform.localPosition.x, renTransform.localPosition.y + 23f, renTransform.localPosition.z);
                Tweener dropTweener = this.mainScript.renObj.transform.DOLocalMoveY(this.mainScript.renObj.transform.localPosition.y - 23f, 1f, false);
                dropTweener.OnComplete<Tweener>(delegate {
                    this.runManager.anifangyu();
                    this.mainScript.renLengthObj.SetActive(true);
                    this.renLengthAni.Play("baolonglength 1");
                    DOTween.To(delegate (float pNewValue) {
                        // Truncates to one decimal instead of rounding: 1.87 becomes 18.7, then
                        // 18, then 1.8. The count runs from 0 to 1.9 in 0.5 s.
                        float rounded = ((int)(pNewValue * 10f)) / 10f;
                        this.renText3d[0].text = rounded + "米";
                        this.renText3d[1].text = rounded + "米";
                    }, 0f, 1.9f, 0.5f).SetEase<Tweener>(Ease.Linear);
                });
                this.aniText.SetActive(true);
                // Counts the model's length from 0 to txtLen over 1 s. The f1 format rounds, so
                // 12.36 shows as 12.4, unlike the truncated readout above.
                this.length3dTween = DOTween.To(delegate (float pNewValue) {
                    this.Text3d[0].text = pNewValue.ToString("f1") + "米";
                    this.Text3d[1].text = pNewValue.ToString("f1") + "米";
                }, 0f, length, 1f).SetEase<Tweener>(Ease.Linear);
                this.lengthAni.Play("baolonglength 1");
            }
            else if (this.aniText.activeSelf && ((curindex == 1) || (curindex == (this.mainScript.introduceTxts.Length - 1))))
            {
                // Reached only when the readout is visible and the page is 1 or the last page. It
                // counts down to 0 in 0.5 s, hides the text at the end and plays the reverse
                // length animations; other pages leave the readout as it is.
                if (this.length3dTween != null)
                {
                    this.length3dTween.Kill(false);
                }
                this.length3dTween = DOTween.To(delegate (float pNewValue) {
                    this.Text3d[0].text = pNewValue.ToString("f1") + "米";
                    this.Text3d[1].text = pNewValue.ToString("f1") + "米";
                }, length, 0f, 0.5f).SetEase<Tweener>(Ease.Linear).OnComplete<Tweener>(delegate {
                    this.aniText.SetActive(false);
                });
                this.mainScript.renObj.SetActive(false);
                this.lengthAni.Play("baolonglength");
                this.mainScript.renObj.SetActive(false);
                this.renLengthAni.Play("baolonglength");
            }
            // Page 2 swaps the model for tianpingObj at the same local position and turns it
            // toward the AR camera. Every other page kills the tianping sequence and swaps the
            // model back.
            if (curindex == 2)
            {
                arrowLockTime = 1.7f;
                this.runManager.obj.gameObject.SetActive(false);
                this.mainScript.tianpingObj.localPosition = this.runManager.obj.localPosition;
                this.mainScript.tianpingObj.gameObject.SetActive(true);
                this.mainScript.doRotate2ARCamera(this.mainScript.tianpingObj);
                this.mainScript.daxiangObj.localPosition = new Vector3(this.mainScript.daxiangObj.localPosition.x, this.mainScript.daxiangObj.localPosition.y + 0.07f, this.mainScript.daxiangObj.localPosition.z);
                this.mainScript.qiaoqiaobanAniPlay(false);
            }
            else
            {
                if (this.mainScript.tianpingQueue != null)
                {
                    this.mainScript.tianpingQueue.Kill(false);
                }
                this.runManager.obj.gameObject.SetActive(true);
                this.mainScript.tianpingObj.gameObject.SetActive(false);
            }
            // Page 1 starts the eating effect chosen by isEatRou, and any other page stops that
            // same kind, so the other kind is never stopped here.
            if (curindex == 1)
            {
                arrowLockTime = 1.5f;
                if (this.isEatRou)
                {
                    this.EatRou(true);
                }
                else
                {
                    this.runManager.aniEat();
                    this.EatGrass(true);
                }
            }
            else if (this.isEatRou)
            {
                this.EatRou(false);
            }
            else
            {
                this.EatGrass(false);
            }
            // Page 3 hides the ground, grows shiqi3dUI from 0 to its current scale, then springs
            // shiqiName3d to shiqiRotateVy. Other pages rotate the name to -90 and shrink the UI,
            // restoring its scale after hiding it.
            if (curindex == 3)
            {
                arrowLockTime = 1f;
                this.runManager.ground.SetActive(false);
                this.mainScript.doRotate2ARCamera(this.runManager.obj);
                this.mainScript.shiqi3dUI.SetActive(true);
                float scaleV = this.mainScript.shiqi3dUI.transform.localScale.x;
                this.mainScript.shiqi3dUI.transform.localScale = new Vector3(0f, 0f, 0f);
                this.mainScript.shiqi3dUI.transform.DOScale(scaleV, 0.5f).OnComplete(delegate {
                    this.mainScript.shiqiName3d.DOLocalRotate(new Vector3(0f, this.mainScript.shiqiRotateVy, 0f), 1f, RotateMode.Fast).SetEase(Ease.OutElastic);
                });
            }
            else
            {
                this.runManager.ground.SetActive(true);
                float scaleV = this.mainScript.shiqi3dUI.transform.localScale.x;
                this.mainScript.shiqiName3d.DOLocalRotate(new Vector3(0f, -90f, 0f), 0.5f, RotateMode.Fast);
                this.mainScript.shiqi3dUI.transform.DOScale(0f, 0.5f).OnComplete(delegate {
                    this.mainScript.shiqi3dUI.transform.localScale = new Vector3(scaleV, scaleV, scaleV);
                    this.mainScript.shiqi3dUI.SetActive(false);
                });
            }
            if (curindex == 4)
            {
                this.runManager.AnmIdles(2);
            }
            // Page 5 turns the model to the camera and shows yachiCamera and kejiActionManage; any
            // other page calls startDisappear and hides yachiCamera.
            if (curindex == 5)
            {
                this.mainScript.doRotate2ARCamera(this.runManager.obj);
                arrowLockTime = 2f;
                if (this.isPlay)
                {
                    this.runManager.aniEat();
                }
                this.mainScript.yachiCamera.SetActive(true);
                this.mainScript.kejiActionManage.gameObject.SetActive(true);
                this.mainScript.kejiActionManage.startAppear(true);
            }
            else
            {
                this.mainScript.kejiActionManage.startDisappear(true);
                this.mainScript.yachiCamera.SetActive(false);
            }
            if ((curindex == 6) || ((curindex == 7) || (curindex == 8)))
            {
                this.runManager.toogleIdleAni(true, 4f, 6f);
            }
            else
            {
                this.runManager.toogleIdleAni(false, 10f, 20f);
            }
            // A scale tween to 1 used as a timer: this assumes the object is already at scale 1,
            // so it changes nothing visible and only re-enables the arrows after arrowLockTime seconds.
            base.transform.DOScale(1f, arrowLockTime).OnComplete(delegate {
                this.mainScript.leftArrowBtn.interactable = true;
                this.mainScript.rightArrowBtn.interactable = true;
            });
        }

        /// <summary>
        /// Grass grows only after the turn toward the AR camera finishes, using the tweener that
        /// doRotate2ARCamera returns. Stopping removes the grass and stops the run animation at
        /// once.
        /// </summary>
        private void EatGrass(bool _isEat)
        {
            if (_isEat)
            {
                Tweener tweener = this.mainScript.doRotate2ARCamera(this.runManager.obj);
                tweener.OnComplete<Tweener>(delegate {
                    this.grass.GrassGrow();
                });
            }
            else
            {
                this.grass.GrassDisappear();
                this.runManager.aniStop();
            }
        }

        /// <summary>
        /// Starting hands off to introduceEat. Stopping kills toushiTweer and hides rouObj, the
        /// same teardown backformConstruct_Child does.
        /// </summary>
        private void EatRou(bool _isEat)
        {
            if (_isEat)
            {
                this.mainScript.introduceEat();
            }
            else
            {
                if (this.mainScript.toushiTweer != null)
                {
                    this.mainScript.toushiTweer.Kill(false);
                }
                this.mainScript.rouObj.SetActive(false);
            }
        }

        private void Start()
        {
            // Expects drasalor_baolong and BaolongRunController on the same GameObject, and a child
            // named "text" under lengthObj.
            this.mainScript = base.GetComponent<drasalor_baolong>();
            this.runManager = base.GetComponent<BaolongRunController>();
            this.renLengthAni = this.mainScript.renLengthObj.GetComponent<Animator>();
            this.Text3d = this.mainScript.lengthObj.GetComponentsInChildren<TextMesh>(true);
            this.renText3d = this.mainScript.renLengthObj.GetComponentsInChildren<TextMesh>(true);
            this.aniText = this.mainScript.lengthObj.transform.Find("text").gameObject;
            this.lengthAni = this.mainScript.lengthObj.GetComponent<Animator>();
        }
    }
}
