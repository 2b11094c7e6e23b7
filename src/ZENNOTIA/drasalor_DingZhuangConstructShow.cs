/*
 * Drives the numbered steps of an AR model introduction. clickConstruct_Child takes a step index
 * and, for each index, shows or hides props, turns the model toward the AR camera, counts length
 * readouts up or down in TextMesh labels, and triggers BaolongRunController animations.
 * backformConstruct_Child undoes every step's changes at once. Tweens that other code must be able
 * to stop, toushiTweer and tianpingQueue, are stored on drasalor_baolong rather than here. The
 * arrow buttons stay disabled while a step plays and come back when a timer tween on this
 * transform completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ZENNOTIA
{
    public class drasalor_DingZhuangConstructShow : MonoBehaviour
    {
        drasalor_baolong mainScript;
        /// <summary>
        /// Current count tween for the main length readout; it is killed before a new one starts so
        /// two tweens never write the labels at the same time.
        /// </summary>
        Tweener length3dTween;
        BaolongRunController runManager;
        Animator renLengthAni;
        TextMesh[] renText3d;
        TextMesh[] Text3d;
        GameObject aniText;
        Animator lengthAni;
        /// <summary>
        /// Relies on drasalor_baolong and BaolongRunController being on the same GameObject; lengthObj
        /// needs a child named "text" and at least two TextMesh children.
        /// </summary>
        private void Start()
        {
            mainScript = GetComponent<drasalor_baolong>();
            runManager = GetComponent<BaolongRunController>();
            renLengthAni = mainScript.renLengthObj.GetComponent<Animator>();
            Text3d = mainScript.lengthObj.GetComponentsInChildren<TextMesh>(true);
            renText3d = mainScript.renLengthObj.GetComponentsInChildren<TextMesh>(true);
            aniText = mainScript.lengthObj.transform.Find("text").gameObject;
            lengthAni = mainScript.lengthObj.GetComponent<Animator>();
        }
        /// <summary>
        /// The model turns to the camera and the meat appears when that turn completes. The meat's
        /// grow tween starts immediately, though, and its completion starts the eating animation.
        /// </summary>
        public void introduceEat()
        {
            mainScript.doRotate2ARCamera(runManager.obj).OnComplete(() =>
            {
                mainScript.rouObj.SetActive(true);
            });
            // Grows from whatever scale it has, 0.1 after the other methods reset it, to 0.3 over
            // 5 seconds. It is stored on mainScript so leaving the step can kill it before aniEat
            // fires.
            mainScript.toushiTweer = mainScript.rouObj.transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 5).OnComplete(() =>
            {
                runManager.aniEat();
            });
            runManager.aniStop();
        }

        public void clickConstruct_Child(int curindex)
        {
            // Becomes the seconds before the arrows come back: index 0 and 1 give 1.5, 2 gives
            // 1.7, 3 gives 1, 7 gives 2, and every other index keeps 1.
            float length = 1;
            mainScript.leftArrowBtn.interactable = false;
            mainScript.rightArrowBtn.interactable = false;
            if (curindex == 0)
            {
                length = 1.5f;
                if (length3dTween != null)
                {
                    // Kill(false) stops the tween without completing it, so its OnComplete handler
                    // does not fire.
                    length3dTween.Kill(false);
                }

                // LookAt is used only to read the yaw toward the camera. The rotation is restored
                // and then only Y is tweened, to that yaw plus 90, keeping X and Z. If the yaw
                // reads 30, the target is 120.
                Quaternion tmprota = runManager.obj.localRotation;
                runManager.obj.LookAt(mainScript.arCamera.position);
                float angle = runManager.obj.localRotation.eulerAngles.y;
                runManager.obj.localRotation = tmprota;
                runManager.obj.DOLocalRotate(new Vector3(tmprota.eulerAngles.x,
                                                           angle + 90,
                                                           tmprota.eulerAngles.z), 0.5f);
                mainScript.renObj.SetActive(true);
                mainScript.renLengthObj.SetActive(false);
                // Raises the figure by 23 local units, then tweens it back to its original height
                // (raised y minus 23), so it drops into place over 1 second.
                mainScript.renObj.transform.localPosition = new Vector3(mainScript.renObj.transform.localPosition.x,
                    mainScript.renObj.transform.localPosition.y + 23,
                    mainScript.renObj.transform.localPosition.z);
                mainScript.renObj.transform.DOLocalMoveY(mainScript.renObj.transform.localPosition.y - 23, 1).OnComplete(() =>
                {
                    runManager.anifangyu();
                    mainScript.renLengthObj.SetActive(true);
                    renLengthAni.Play("baolonglength 1");
                    DOTween.To((pNewValue) =>
                    {
                        // Truncates to one decimal: 1.37 becomes 13, then 1.3, shown as 1.3米.
                        float cur = (int)(pNewValue * 10) / 10.0f;
                        renText3d[0].text = cur + "米";
                        renText3d[1].text = cur + "米";
                    }, 0, 1.9f, 0.5f).SetEase(Ease.Linear);
                });


                aniText.SetActive(true);
                length3dTween = DOTween.To((pNewValue) =>
                {
                    float cur = (int)(pNewValue * 10) / 10.0f;
                    Text3d[0].text = cur + "米";
                    Text3d[1].text = cur + "米";
                }, 0, 4.5f, 1).SetEase(Ease.Linear).OnComplete(() =>
                {
                    // Sets the exact end value, because truncation at the last frames could
                    // otherwise leave 4.4 showing.
                    Text3d[0].text = "4.5米";
                    Text3d[1].text = "4.5米";
                    });
                lengthAni.Play("baolonglength 1");
            }
            else
            {
                if (aniText.activeSelf)
                {
                    // The readout counts down and hides only for index 1 or the last index of
                    // introduceTxts; other indexes leave it as it is.
                    if (curindex == 1 || curindex == mainScript.introduceTxts.Length - 1)
                    {
                        if (length3dTween != null)
                        {
                            length3dTween.Kill(false);
                        }

                        length3dTween = DOTween.To((pNewValue) =>
                        {
                            // The count-down shows whole numbers only, so 4.5 starts at 4.
                            float cur = Mathf.Floor(pNewValue);
                            Text3d[0].text = cur + "米";
                            Text3d[1].text = cur + "米";
                        }, 4.5f, 0f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            aniText.SetActive(false);
                        });
                        mainScript.renObj.SetActive(false);
                        lengthAni.Play("baolonglength");
                        mainScript.renObj.SetActive(false);
                    }
                }
               
            }
            if (curindex == 2)
            {
                length = 1.7f;
                runManager.obj.gameObject.SetActive(false);
                // The balance object takes the model's place and position while the model is
                // hidden.
                mainScript.tianpingObj.localPosition = runManager.obj.localPosition;
                mainScript.tianpingObj.gameObject.SetActive(true);
                mainScript.doRotate2ARCamera(mainScript.tianpingObj);
                // Adds 0.07 to daxiangObj's current local height each time index 2 is shown.
                mainScript.daxiangObj.localPosition = new Vector3(mainScript.daxiangObj.localPosition.x, mainScript.daxiangObj.localPosition.y + 0.07f, mainScript.daxiangObj.localPosition.z);
                mainScript.qiaoqiaobanAniPlay(false);
            }
            else
            {
                // Any index other than 2 stops the balance sequence and swaps the model back.
                if (mainScript.tianpingQueue != null)
                {
                    mainScript.tianpingQueue.Kill(false);
                }
                runManager.obj.gameObject.SetActive(true);
                mainScript.tianpingObj.gameObject.SetActive(false);
            }

            if (curindex == 1)
            {
                length = 1.5f;
                introduceEat();
            }
            else
            {
                // Killing without completion keeps aniEat from firing after leaving step 1. The
                // meat then shrinks to 0.1 within 0.1 seconds, and the next introduceEat grows it
                // from there.
                if (mainScript.toushiTweer != null)
                {
                    mainScript.toushiTweer.Kill(false);
                }
                mainScript.rouObj.SetActive(false);
                mainScript.toushiTweer = mainScript.rouObj.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.1f);
                runManager.aniStop();
            }
            if (curindex == 3)
            {
                length = 1f;
                runManager.ground.SetActive(false);
                mainScript.doRotate2ARCamera(runManager.obj);
                mainScript.shiqi3dUI.SetActive( true);
                // Keeps the configured scale, collapses the panel to zero, and tweens it back.
                // Only after that tween completes does the name spin to shiqiRotateVy with an
                // elastic ease.
                float scaleV = mainScript.shiqi3dUI.transform.localScale.x;
                mainScript.shiqi3dUI.transform.localScale = new Vector3(0, 0, 0);
                mainScript.shiqi3dUI.transform.DOScale(scaleV, 0.5f).OnComplete(() =>
                {
                    mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, mainScript.shiqiRotateVy, 0), 1).SetEase(Ease.OutElastic);
                });
            }
            else
            {
                runManager.ground.SetActive(true);
                mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, -90, 0), 0.5f);
                // The scale is read before shrinking and written back after the panel is hidden,
                // so the next show reads the real size and not zero.
                float scaleV = mainScript.shiqi3dUI.transform.localScale.x;

                mainScript.shiqi3dUI.transform.DOScale(0, 0.5f).OnComplete(() =>
                {
                    mainScript.shiqi3dUI.transform.localScale = new Vector3(scaleV, scaleV, scaleV);
                    mainScript.shiqi3dUI.SetActive(false);
                });
            }
            if (curindex == 4)
            {
                mainScript.doRotate2ARCamera(runManager.obj);
                runManager.AnmIdles(2);
            }

            if (curindex == 5)
            {
                runManager.AnmIdles(1);
            }
            else if (curindex == 6)
            {
                runManager.AnmIdles(4);

                Quaternion tmprota = runManager.obj.localRotation;
                runManager.obj.LookAt(mainScript.arCamera.position);
                float angle = runManager.obj.localRotation.eulerAngles.y;
                runManager.obj.localRotation = tmprota;
                runManager.obj.DOLocalRotate(new Vector3(tmprota.eulerAngles.x,
                                                           angle + 90,
                                                           tmprota.eulerAngles.z), 0.5f);
            }

            if (curindex == 7)
            {
                Quaternion tmprota = runManager.obj.localRotation;
                runManager.obj.LookAt(mainScript.arCamera.position);
                float angle = runManager.obj.localRotation.eulerAngles.y;
                runManager.obj.localRotation = tmprota;
                // Same yaw trick as index 0, but it turns 180 past the camera yaw.
                runManager.obj.DOLocalRotate(new Vector3(tmprota.eulerAngles.x,
                                                           angle + 180,
                                                           tmprota.eulerAngles.z), 0.5f);
                length = 2f;
                runManager.AnmIdles(3);
                mainScript.yachiCamera.SetActive(true);
                mainScript.kejiActionManage.gameObject.SetActive(true);
                mainScript.kejiActionManage.startAppear(true);
            }
            else
            {
                mainScript.kejiActionManage.startDisappear(true);
                mainScript.yachiCamera.SetActive(false);
            }

            // Tweening this transform to scale 1 works only as a timer: once length seconds pass,
            // the arrows are enabled again. For index 2 that is 1.7 seconds.
            this.transform.DOScale(1, length).OnComplete(() =>
            {
                mainScript.leftArrowBtn.interactable = true;
                mainScript.rightArrowBtn.interactable = true;
            });
        }

        /// <summary>
        /// Undoes every step at once. The arrows are enabled immediately rather than after a timer.
        /// </summary>
        public void backformConstruct_Child()
        {
            if (mainScript.toushiTweer != null)
            {
                mainScript.toushiTweer.Kill(false);
            }
            // Hiding the meat and stopping the animation wait until the shrink tween completes.
            mainScript.toushiTweer = mainScript.rouObj.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.1f).OnComplete(()=>{
                if (mainScript.toushiTweer != null)
                {
                    mainScript.toushiTweer.Kill(false);
                }
                mainScript.rouObj.SetActive(false);
                runManager.aniStop();
            });
            mainScript.leftArrowBtn.interactable = true;
            mainScript.rightArrowBtn.interactable = true;
            if (mainScript.tianpingQueue != null)
            {
                mainScript.tianpingQueue.Kill(false);
            }
            runManager.obj.gameObject.SetActive(true);
            mainScript.tianpingObj.gameObject.SetActive(false);
            // The length readout is counted down only if it is currently showing.
            if (aniText.activeSelf)
            {
               
                if (length3dTween != null)
                {
                    length3dTween.Kill(false);
                }

                length3dTween = DOTween.To((pNewValue) =>
                {
                    float cur = Mathf.Floor(pNewValue);
                    Text3d[0].text = cur + "米";
                    Text3d[1].text = cur + "米";
                }, 4.5f, 0f, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    aniText.SetActive(false);
                });
                lengthAni.Play("baolonglength");
               
            }
            mainScript.kejiActionManage.gameObject.SetActive(false);
            mainScript.kejiActionManage.startDisappear(true);
            mainScript.yachiCamera.SetActive(false);
            mainScript.renObj.SetActive(false);

            mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, -90, 0), 0.5f);
            float scaleV = mainScript.shiqi3dUI.transform.localScale.x;

            // Uses the same capture-and-restore of the panel scale as the step handler.
            mainScript.shiqi3dUI.transform.DOScale(0, 0.5f).OnComplete(() =>
            {
                mainScript.shiqi3dUI.transform.localScale = new Vector3(scaleV, scaleV, scaleV);
                mainScript.shiqi3dUI.SetActive(false);
            });
            runManager.ground.SetActive(true);
        }
    }
}
