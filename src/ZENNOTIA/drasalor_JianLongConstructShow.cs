/*
 * Drives a step-by-step presentation. A step index goes to clickConstruct_Child, which locks both
 * arrow buttons and then runs a fixed series of per-step blocks. Each block either shows and
 * animates its objects for the chosen index or resets them to the base state. Scene objects come
 * from a drasalor_baolong and motion calls from a BaolongRunController on the same GameObject,
 * both cached in Start, so Start must run before either public method. backformConstruct_Child
 * undoes every step at once and unlocks the buttons immediately.
 */
using DG.Tweening;
using UnityEngine;

namespace ZENNOTIA
{
    public class drasalor_JianLongConstructShow : MonoBehaviour
    {
        /// <summary>
        /// Holds every scene reference used here (objects, arrow buttons, AR camera, shared
        /// tweens), so the two public methods only work once Start has filled it.
        /// </summary>
        private drasalor_baolong mainScript;
        /// <summary>
        /// The running counter tween for Text3d, kept so a new count-up or count-down can kill the
        /// old one before both write the same text.
        /// </summary>
        private DG.Tweening.Tweener length3dTween;
        private BaolongRunController runManager;
        private Animator renLengthAni;
        /// <summary>
        /// Both arrays are written at indexes 0 and 1 with the same text, so each length object
        /// needs at least two TextMesh children; inactive ones count because of the true argument.
        /// </summary>
        private TextMesh[] renText3d;
        private TextMesh[] Text3d;
        private GameObject aniText;
        private Animator lengthAni;

        void Start()
        {
            mainScript = GetComponent<drasalor_baolong>();
            runManager = GetComponent<BaolongRunController>();
            renLengthAni = mainScript.renLengthObj.GetComponent<Animator>();
            Text3d = mainScript.lengthObj.GetComponentsInChildren<TextMesh>(true);
            renText3d = mainScript.renLengthObj.GetComponentsInChildren<TextMesh>(true);
            // lengthObj must have a child named text, or this line throws and the remaining caches
            // stay unset.
            aniText = mainScript.lengthObj.transform.Find("text").gameObject;
            lengthAni = mainScript.lengthObj.GetComponent<Animator>();
        }

        /// <summary>
        /// 简龙进食动画处理
        /// </summary>
        public void introduceEat()
        {
            //view朝向摄像头
            mainScript.doRotate2ARCamera(runManager.obj).OnComplete(() =>
            {
                mainScript.rouObj.SetActive(true);
            });
            // Grows rouObj to 0.3 over 5 seconds and stores the tween in toushiTweer so other
            // steps can kill it; only when the growth finishes does aniEat start.
            mainScript.toushiTweer = mainScript.rouObj.transform.DOScale(new Vector3(0.1f * 3f, 0.1f * 3f, 0.1f * 3f), 5f).OnComplete(delegate ()
            {
                runManager.aniEat();
            });
            // Runs at once, before the turn and the growth finish, so the creature stands still
            // while rouObj grows.
            runManager.aniStop();
        }

        /// <summary>
        /// 点击构件按钮事件
        /// </summary>
        public void clickConstruct_Child(int curindex)
        {
            // Each matching step block overwrites this and the last assignment wins; it sets how
            // long the buttons stay locked, e.g. index 2 gives 1.7 seconds and an unlisted index
            // keeps 1 second.
            float sacleTime = 1f;
            mainScript.leftArrowBtn.interactable = false;
            mainScript.rightArrowBtn.interactable = false;

            //进食
            if (curindex == 0)
            {
                sacleTime = 1.5f;

                if (length3dTween != null)
                    length3dTween.Kill(false);

                // Aims with LookAt only to read the yaw that faces the camera, then restores the
                // rotation so the turn can be tweened instead of snapping; if facing gives y=30,
                // the target here is 120.
                Quaternion tmpRotation = runManager.obj.localRotation;
                runManager.obj.LookAt(mainScript.arCamera.position);
                float childRotateY = runManager.obj.localRotation.eulerAngles.y;
                runManager.obj.localRotation = tmpRotation;

                runManager.obj.DOLocalRotate(new Vector3(tmpRotation.eulerAngles.x, childRotateY + 90f, tmpRotation.eulerAngles.z), 0.5f);

                mainScript.renObj.SetActive(true);
                mainScript.renLengthObj.SetActive(false);
                // Lifts renObj 23 units so the next line, which reads the lifted height, drops it
                // back to its starting height over 1 second, e.g. 5 to 28 and back to 5.
                mainScript.renObj.transform.localPosition = new Vector3(mainScript.renObj.transform.localPosition.x, mainScript.renObj.transform.localPosition.y + 23f, mainScript.renObj.transform.localPosition.z);
                mainScript.renObj.transform.DOLocalMoveY(mainScript.renObj.transform.localPosition.y - 23f, 1f, false).OnComplete(() =>
                {
                    runManager.anifangyu();
                    mainScript.renLengthObj.SetActive(true);
                    renLengthAni.Play("baolonglength 1");
                    // Counts the second label from 0 to 1.9 over half a second, cutting to one
                    // decimal: 1.87 becomes 18.7, then 18, then 1.8.
                    DOTween.To(delegate (float pNewValue)
                    {
                        float value = (int)(pNewValue * 10f) / 10f;
                        renText3d[0].text = value + "米";
                        renText3d[1].text = value + "米";
                    }, 0f, 1.9f, 0.5f).SetEase(Ease.Linear);
                });
                aniText.SetActive(true);
                // Counts the main length label from 0 to 9 over 1 second, flooring each frame so
                // 8.6 shows as 8.
                length3dTween = DOTween.To(delegate (float pNewValue)
                {
                    float value = Mathf.Floor(pNewValue);
                    Text3d[0].text = value + "米";
                    Text3d[1].text = value + "米";
                }, 0f, 9f, 1f).SetEase(Ease.Linear);
                lengthAni.Play("baolonglength 1");
            }
            else
            {
                if (aniText.activeSelf == true)
                {
                    // The count-down runs only when the label is showing and the new index is 1 or
                    // the last index of introduceTxts; other indexes leave the length display as
                    // it is.
                    if (curindex == 1 || curindex == mainScript.introduceTxts.Length - 1)
                    {
                        if (length3dTween != null)
                            length3dTween.Kill(false);

                        // Counts 9 back to 0 over half a second and hides the label only at the
                        // end, so killing this tween early leaves the label visible.
                        length3dTween = DOTween.To(delegate (float pNewValue)
                        {
                            float value = Mathf.Floor(pNewValue);
                            Text3d[0].text = value + "米";
                            Text3d[1].text = value + "米";
                        }, 9f, 0f, 0.5f).SetEase(Ease.Linear).OnComplete(delegate ()
                        {
                            aniText.SetActive(false);
                        });
                        mainScript.renObj.SetActive(false);
                        lengthAni.Play("baolonglength");
                        mainScript.renObj.SetActive(false);
                    }
                }
            }

            //天平
            if (curindex == 2)
            {
                sacleTime = 1.7f;
                runManager.obj.gameObject.SetActive(false);
                // The balance object takes the creature's local position while the creature is
                // hidden, so it appears in the same spot.
                mainScript.tianpingObj.localPosition = runManager.obj.localPosition;
                mainScript.tianpingObj.gameObject.SetActive(true);
                mainScript.doRotate2ARCamera(mainScript.tianpingObj);
                // Raises daxiangObj by 0.07 from its current height each time step 2 is entered;
                // nothing in this file lowers it.
                mainScript.daxiangObj.localPosition = new Vector3(mainScript.daxiangObj.localPosition.x, mainScript.daxiangObj.localPosition.y + 0.07f, mainScript.daxiangObj.localPosition.z);

                mainScript.qiaoqiaobanAniPlay(false);
            }
            else
            {
                // Leaving step 2 kills the balance sequence without completion callbacks and swaps
                // the creature back in.
                if (mainScript.tianpingQueue != null)
                    mainScript.tianpingQueue.Kill(false);
                runManager.obj.gameObject.SetActive(true);
                mainScript.tianpingObj.gameObject.SetActive(false);
            }

            //逗喂
            if (curindex == 1)
            {
                sacleTime = 1.5f;
                introduceEat();
            }
            else
            {
                if (mainScript.toushiTweer != null)
                    mainScript.toushiTweer.Kill(false);

                mainScript.rouObj.SetActive(false);

                // Shrinks rouObj back to 0.1 so the next introduceEat grows it from there to 0.3.
                mainScript.toushiTweer = mainScript.rouObj.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.1f);

                runManager.aniStop();
            }

            //石器
            if (curindex == 3)
            {
                sacleTime = 1.0f;
                runManager.ground.gameObject.SetActive(false);
                mainScript.doRotate2ARCamera(runManager.obj);

                mainScript.shiqi3dUI.SetActive(true);
                // Reads the panel's current x scale as the pop-in target, so it expects the panel
                // at full scale when step 3 is entered.
                float scaleV = mainScript.shiqi3dUI.transform.localScale.x;
                mainScript.shiqi3dUI.transform.localScale = new Vector3(0, 0, 0);
                mainScript.shiqi3dUI.transform.DOScale(scaleV, 0.5f).OnComplete(delegate ()
                {
                    // The name plate turns to shiqiRotateVy only after the panel has fully popped
                    // in; other steps turn it back to -90.
                    mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, mainScript.shiqiRotateVy, 0), 1f).SetEase(Ease.OutElastic);
                });
            }
            else
            {
                runManager.ground.gameObject.SetActive(true);
                mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, -90f, 0), 0.5f);
                float scaleV = mainScript.shiqi3dUI.transform.localScale.x;
                mainScript.shiqi3dUI.transform.DOScale(0f, 0.5f).OnComplete(delegate ()
                {
                    // Restores the full scale after hiding, so the next entry into step 3 reads
                    // the right target at the earlier scale read.
                    mainScript.shiqi3dUI.transform.localScale = new Vector3(scaleV, scaleV, scaleV);
                    mainScript.shiqi3dUI.SetActive(false);
                });
            }

            //打络 打糍
            if (curindex == 4)
            {
                Quaternion tmpRotation = runManager.obj.localRotation;
                runManager.obj.LookAt(mainScript.arCamera.position);
                float childRotateY = runManager.obj.localRotation.eulerAngles.y;
                runManager.obj.localRotation = tmpRotation;

                // Same camera-yaw trick as step 0, but turning the creature a half turn (+180)
                // away from the facing direction.
                runManager.obj.DOLocalRotate(new Vector3(tmpRotation.eulerAngles.x, childRotateY + 180, tmpRotation.eulerAngles.z), 0.5f);

                runManager.AnmIdles(3);
            }

            // Only steps 5 and 6 switch idle toggling on with 4 and 6; every other index switches
            // it off with 10 and 20.
            if (curindex == 5)
            {
                mainScript.doRotate2ARCamera(runManager.obj);
                runManager.AnmIdles(1);
                runManager.toogleIdleAni(true, 4f, 6f);

            }
            else if (curindex == 6)
            {
                runManager.AnmIdles(3);
                runManager.toogleIdleAni(true, 4f, 6f);
            }
            else
            {
                runManager.toogleIdleAni(false, 10f, 20f);
            }

            //科技亚驰
            if (curindex == 7)
            {
                Quaternion tmpRotation = runManager.obj.localRotation;
                runManager.obj.LookAt(mainScript.arCamera.position);
                float childRotateY = runManager.obj.localRotation.eulerAngles.y;
                runManager.obj.localRotation = tmpRotation;

                runManager.obj.DOLocalRotate(new Vector3(tmpRotation.eulerAngles.x, childRotateY + 180, tmpRotation.eulerAngles.z), 0.5f);

                sacleTime = 2;
                runManager.AnmIdles(2);
                mainScript.yachiCamera.SetActive(true);
                mainScript.kejiActionManage.gameObject.SetActive(true);
                // The technology scene is activated before it starts appearing. Every other step
                // calls its disappear routine and turns the teeth camera off.
                mainScript.kejiActionManage.startAppear(true);
            }
            else
            {
                mainScript.kejiActionManage.startDisappear(true);
                mainScript.yachiCamera.SetActive(false);
            }

            // Tweens this transform's scale to 1 over sacleTime; when the scale is already 1 this
            // only waits, then unlocks both arrows.
            transform.DOScale(1, sacleTime).OnComplete(() =>
            {
                mainScript.leftArrowBtn.interactable = true;
                mainScript.rightArrowBtn.interactable = true;
            });
        }

        /// <summary>
        /// 点击返回形态
        /// </summary>
        public void backformConstruct_Child()
        {
            if (mainScript.toushiTweer != null)
                mainScript.toushiTweer.Kill(false);
            // Cancels any eating growth and shrinks rouObj; the completion handler then hides it
            // and stops the creature, so the hide waits 0.1 seconds.
            mainScript.toushiTweer = mainScript.rouObj.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.1f).OnComplete(delegate ()
            {
                if (mainScript.toushiTweer != null)
                    mainScript.toushiTweer.Kill(false);

                mainScript.rouObj.SetActive(false);
                runManager.aniStop();
            });

            // Unlike clickConstruct_Child, the arrows unlock immediately rather than after a timed
            // tween.
            mainScript.leftArrowBtn.interactable = true;
            mainScript.rightArrowBtn.interactable = true;

            if (mainScript.tianpingQueue != null)
                mainScript.tianpingQueue.Kill(false);
            runManager.obj.gameObject.SetActive(true);
            mainScript.tianpingObj.gameObject.SetActive(false);

            // Counts the length label down whenever it is showing, whatever step was active.
            if (aniText.activeSelf == true)
            {
                if (length3dTween != null)
                    length3dTween.Kill(false);

                length3dTween = DOTween.To(delegate (float pNewValue)
                {
                    float value = Mathf.Floor(pNewValue);
                    Text3d[0].text = value + "米";
                    Text3d[1].text = value + "米";
                }, 9f, 0f, 0.5f).SetEase(Ease.Linear).OnComplete(delegate ()
                {
                    aniText.SetActive(false);
                });
                lengthAni.Play("baolonglength");
            }
            mainScript.kejiActionManage.gameObject.SetActive(false);
            mainScript.kejiActionManage.startDisappear(true);
            mainScript.yachiCamera.SetActive(false);

            mainScript.renObj.SetActive(false);

            // Mirrors the non-step-3 reset: ground back on, name plate to -90, panel shrunk then
            // hidden at its stored scale.
            runManager.ground.gameObject.SetActive(true);
            mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, -90f, 0), 0.5f);
            float scaleV = mainScript.shiqi3dUI.transform.localScale.x;
            mainScript.shiqi3dUI.transform.DOScale(0f, 0.5f).OnComplete(delegate ()
            {
                mainScript.shiqi3dUI.transform.localScale = new Vector3(scaleV, scaleV, scaleV);
                mainScript.shiqi3dUI.SetActive(false);
            });
        }
    }
}
