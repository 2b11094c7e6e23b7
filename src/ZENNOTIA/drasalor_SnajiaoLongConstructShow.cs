/*
 * Drives the scene changes for each entry of an indexed introduction menu on an AR creature model,
 * using DOTween for the timed moves, scales and counters. Start caches components and child text
 * meshes from the sibling drasalor_baolong and BaolongRunController, so it must run before either
 * public method is called. clickConstruct_Child turns on the props and animations of the chosen
 * index and puts back those of the other indexes. backformConstruct_Child resets them all when
 * leaving the menu. Tween handles held here and on mainScript are killed before being replaced, so
 * an older OnComplete cannot overwrite a newer state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace ZENNOTIA
{
    public class drasalor_SnajiaoLongConstructShow : MonoBehaviour
    {

        /// <summary>
        /// Handle of the counting tween on the length labels; it is killed before any new counter
        /// starts, so two counters never write the same text.
        /// </summary>
        Tweener length3dTween;
        BaolongRunController runManager;
        Animator renLengthAni;

        /// <summary>
        /// Text meshes under renLengthObj; indexes 0 and 1 are always written with the same value,
        /// so at least two must exist.
        /// </summary>
        TextMesh[] renText3d;
        /// <summary>
        /// Text meshes under lengthObj, written in pairs like renText3d.
        /// </summary>
        TextMesh[] Text3d;
        /// <summary>
        /// Child named "text" of lengthObj; its active state tells both public methods whether a
        /// length counter is showing and needs counting down.
        /// </summary>
        GameObject aniText;
        drasalor_baolong mainScript;
        Animator lengthAni;

        void Start()
        {
            mainScript = GetComponent<drasalor_baolong>();
            runManager=GetComponent<BaolongRunController>();
            renLengthAni = mainScript.renLengthObj.GetComponent<Animator>();
            // Passing true includes inactive children, so the labels are found even while
            // lengthObj is hidden.
            Text3d=mainScript.lengthObj.GetComponentsInChildren<TextMesh>(true);
            renText3d = mainScript.renLengthObj.GetComponentsInChildren<TextMesh>(true);
            aniText = mainScript.lengthObj.transform.Find("text").gameObject;
            lengthAni = mainScript.lengthObj.GetComponent<Animator>();
        }

        public void introduceEat()
        {
            //小精灵落地点动画，归正动画先
            mainScript.doRotate2ARCamera(runManager.obj).OnComplete(delegate
            {
                //食物
                mainScript.rouObj.SetActive(true);                
            });

            // Starts alongside the rotation, not after it: the food grows to 0.3 over 5 s even
            // while still inactive, and the eat animation starts only when that ends. The handle
            // is stored on mainScript so other paths can kill it before it fires.
            mainScript.toushiTweer = mainScript.rouObj.transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 5f).OnComplete(delegate ()
            {
                runManager.aniEat();
            });
            // Both tweens are only scheduled at this point, so the creature stands still through
            // the 5 s of growth.
            runManager.aniStop();

        }

        /*
        通用 点击目录
        */
        public void clickConstruct_Child(int curindex)
        {

            //缩放时间
            var scaletime = 1f;
            // Both arrows stay disabled until the scale tween at the end finishes, which blocks
            // another click while this index's tweens run.
            mainScript.leftArrowBtn.interactable = false;
            mainScript.rightArrowBtn.interactable = false;
            if (curindex == 0)
            {
                scaletime = 1.5f;
                #region 长度参照

                //2018.3.1前我是在Active中使用的yield return new WaitForSeconds时间切换lengthObj的ani的，现在什么参照物都没有就加载完成了，我无法区分是直角聚焦成功了还是没聚焦。所以动画时序也需要插入onCompelete
                if (length3dTween != null)
                    length3dTween.Kill();
                //小精灵身体归为
                var localRotation = runManager.obj.localRotation;
                // LookAt only measures the yaw that faces the camera; the saved rotation is put
                // back at once, so only the tween below turns the object, to that yaw plus 90
                // degrees.
                runManager.obj.LookAt(mainScript.arCamera.transform.position);
                var transformRotationY = runManager.obj.localRotation.eulerAngles.y;
                runManager.obj.localRotation = localRotation;

                //再换算
                runManager.obj.DOLocalRotate(new Vector3(localRotation.eulerAngles.x, transformRotationY + 90, localRotation.eulerAngles.z), 0.5f);
                mainScript.renObj.SetActive(true);
                mainScript.renLengthObj.SetActive(false);
                // Lifts renObj 23 local units and tweens it back down over 1 s, so it seems to
                // drop into place; its length bar and label are revealed only once it lands.
                mainScript.renObj.transform.localPosition = new Vector3(mainScript.renObj.transform.localPosition.x, mainScript.renObj.transform.localPosition.y + 23, mainScript.renObj.transform.localPosition.z);                
                mainScript.renObj.transform.DOLocalMoveY(mainScript.renObj.transform.localPosition.y - 23, 1f).OnComplete(delegate ()
                {
                    runManager.anifangyu();
                    #region 表现
                    mainScript.renLengthObj.SetActive(true);
                    renLengthAni.Play("baolonglength 1");
                    DOTween.To(delegate (float pNewValue)
                    {
                        // Truncates to one decimal: 1.87 gives (int)18.7 = 18, then 1.8; the count
                        // ends at 1.9.
                        float Value = (int)(pNewValue * 10) / 10f;
                        renText3d[0].text = Value + "米";
                        renText3d[1].text = Value + "米";

                    }, 0, 1.9f, 0.5f).SetEase(Ease.Linear);
                    #endregion
                });
                aniText.SetActive(true);
                // Counts whole numbers from 0 to 8 over 1 s, then swaps the number for the fixed
                // range text.
                length3dTween = DOTween.To(delegate (float pNewValue)
                {
                    float Value = Mathf.Floor(pNewValue);
                    Text3d[0].text = Value + "米";
                    Text3d[1].text = Value + "米";

                }, 0, 8, 1f).SetEase(Ease.Linear).OnComplete(delegate ()
                {
                    Text3d[0].text = "7～10米";
                    Text3d[1].text = "7～10米";
                });
                lengthAni.Play("baolonglength 1");
                #endregion
            }
            else
            {
                #region 
                // An active counter is counted down only when moving to index 1 or to the last
                // index of introduceTxts; other indexes leave the length display as it is.
                if (aniText.activeSelf)
                {
                    if (curindex == 1 || curindex == mainScript.introduceTxts.Length - 1)
                    {
                        if (length3dTween != null)
                            length3dTween.Kill();
                        // Counts from 10 down to 0 over 0.5 s and hides the label only at the end,
                        // so it stays visible during the count.
                        length3dTween = DOTween.To(delegate (float pNewValue)
                        {
                            float Value = Mathf.Floor(pNewValue);
                            Text3d[0].text = Value + "米";
                            Text3d[1].text = Value + "米";

                        }, 10, 0, .5f).SetEase(Ease.Linear).OnComplete(delegate ()
                        {
                            aniText.SetActive(false);
                        });
                        //本身形态已经动过了
                        mainScript.renObj.SetActive(false);
                        lengthAni.Play("baolonglength");
                        mainScript.renObj.SetActive(false);
                    }
                }
                #endregion
            }
            #region 替身（陶器）
            if (curindex == 2)
            {
                scaletime = 1.7f;
                //本身1.5
                //三只小精灵归位，
                runManager.obj.gameObject.SetActive(false);
                mainScript.tianpingObj.localPosition = runManager.obj.localPosition;

                mainScript.tianpingObj.gameObject.SetActive(true);

                mainScript.doRotate2ARCamera(mainScript.tianpingObj);


                // Raises daxiangObj 0.07 local units from wherever it currently is.
                mainScript.daxiangObj.localPosition = new Vector3(mainScript.daxiangObj.localPosition.x, mainScript.daxiangObj.localPosition.y + 0.07f, mainScript.daxiangObj.localPosition.z);


                mainScript.qiaoqiaobanAniPlay(false);
            }
            else
            {
                if (mainScript.tianpingQueue != null)
                    mainScript.tianpingQueue.Kill();
                runManager.obj.gameObject.SetActive(true);
                mainScript.tianpingObj.gameObject.SetActive(false);
            }
            #endregion

            #region 进食
            if (curindex == 1)
            {
                scaletime = 1.5f;
                //本身1.5
                introduceEat();
            }
            else
            {
                // Killed first so the eat callback from introduceEat cannot fire; the food then
                // shrinks to 0.1 in 0.1 s while hidden, ready to grow again next time.
                if (mainScript.toushiTweer != null)
                    mainScript.toushiTweer.Kill();
                mainScript.rouObj.SetActive(false);
                mainScript.toushiTweer = mainScript.rouObj.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.1f);
                runManager.aniStop();
            }
            #endregion


            #region 听声识棋
            if (curindex == 3)
            {
                scaletime = 1f;
                runManager.ground.SetActive(false);
                mainScript.doRotate2ARCamera(runManager.obj);
                #region UI缩放
                mainScript.shiqi3dUI.SetActive(true);
                // The current x scale is taken as the target size; the UI is set to zero, grown
                // back uniformly to it over 0.5 s, then the name board turns to shiqiRotateVy.
                float scaleV = mainScript.shiqi3dUI.transform.localScale.x;
                mainScript.shiqi3dUI.transform.localScale = new Vector3(0, 0, 0);
                mainScript.shiqi3dUI.transform.DOScale(scaleV, 0.5f).OnComplete(delegate () {
                    //售棋转过来
                    mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, mainScript.shiqiRotateVy, 0), 1).SetEase(Ease.InOutElastic);
                }); ;
                #endregion
                //转身
            }
            else
            {
                runManager.ground.SetActive(true);
                mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, -90, 0), 0.5f);

                // Shrinks to zero, then restores the saved scale on the now inactive UI, so the
                // next show at index 3 reads the full size rather than zero.
                float scaleV = mainScript.shiqi3dUI.transform.localScale.x;
                mainScript.shiqi3dUI.transform.DOScale(0, 0.5f).OnComplete(delegate () {

                    mainScript.shiqi3dUI.transform.localScale = new Vector3(scaleV, scaleV, scaleV);
                    mainScript.shiqi3dUI.SetActive(false);
                });
            }
            #endregion
            /*见面*/
            if (curindex == 4)
            {
                mainScript.doRotate2ARCamera(runManager.obj);
                runManager.AnmIdles(2);
            }
            /*芭蕾*/
            if (curindex == 5)
            {
                mainScript.doRotate2ARCamera(runManager.obj);
                runManager.AnmIdles(1);
                runManager.toogleIdleAni(true, 4, 6);
            }
            else if (curindex == 6)
            {
                var localRotation = runManager.obj.localRotation;
                runManager.obj.LookAt(mainScript.arCamera.transform.position);
                var transformRotationY = runManager.obj.localRotation.eulerAngles.y;
                runManager.obj.localRotation = localRotation;

                // Same yaw measurement as index 0, but turns 180 degrees past the camera-facing
                // yaw, so the creature faces away.
                runManager.obj.DOLocalRotate(new Vector3(localRotation.eulerAngles.x, transformRotationY + 180, localRotation.eulerAngles.z), 0.5f);
                runManager.AnmIdles(4);
                runManager.toogleIdleAni(true, 4, 6);

            }
            else
            {
                // Index 4 also lands here, so it runs with toogleIdleAni(false, 10, 20); only
                // indexes 5 and 6 pass true with 4 and 6.
                runManager.toogleIdleAni(false, 10, 20);
            }
            /*空竹*/
            if (curindex == 7)
            {
                mainScript.doRotate2ARCamera(runManager.obj);
                runManager.AnmIdles(3);
                scaletime = 2f;
                mainScript.yachiCamera.SetActive(true);
                mainScript.kejiActionManage.gameObject.SetActive(true);
                mainScript.kejiActionManage.startAppear(true);
            }
            else
            {
                // Every index except 7 calls startDisappear, even if the manager was never shown.
                mainScript.kejiActionManage.startDisappear(true);
                mainScript.yachiCamera.SetActive(false);
            }


            // The scale tween serves as a timer: its duration scaletime, set per index above (1 by
            // default, 1.5 for 0 and 1, 1.7 for 2, 2 for 7), decides when the arrows come back.
            transform.DOScale(1, scaletime).OnComplete((delegate ()
            {

                mainScript.leftArrowBtn.interactable = true;
                mainScript.rightArrowBtn.interactable = true;
            }));
        }

        /// <summary>
        /// 将需要归位的都定义一遍
        /// </summary>
        public void backformConstruct_Child()
        {
            //食物刚刚拿没有动「。。」会触发onComplete,可能是dotween的一贯作风吧，kill
            if (mainScript.toushiTweer != null)
                mainScript.toushiTweer.Kill();
            // A new 0.1 s shrink replaces the killed tween; its callback hides the food and stops
            // the creature's animation once the shrink ends.
            mainScript.toushiTweer = mainScript.rouObj.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.1f).OnComplete(delegate ()
            {

                if (mainScript.toushiTweer != null)
                    mainScript.toushiTweer.Kill();
                mainScript.rouObj.SetActive(false);
                runManager.aniStop();
            });
            // Unlike clickConstruct_Child, the arrows come back at once rather than after a timer.
            mainScript.leftArrowBtn.interactable = true;
            mainScript.rightArrowBtn.interactable = true;
            //替身（陶器）
            if (mainScript.tianpingQueue != null)
                mainScript.tianpingQueue.Kill();
            runManager.obj.gameObject.SetActive(true);
            mainScript.tianpingObj.gameObject.SetActive(false);

            #region 长度参照
            // Same 10-to-0 count-down as in clickConstruct_Child, but run for any active counter
            // whatever the index.
            if (aniText.activeSelf)
            {
                if (length3dTween != null)
                    length3dTween.Kill();
                length3dTween = DOTween.To(delegate (float pNewValue) {
                    float Value = Mathf.Floor(pNewValue);
                    Text3d[0].text = Value + "米";
                    Text3d[1].text = Value + "米";

                }, 10, 0, .5f).SetEase(Ease.Linear).OnComplete(delegate () {
                    aniText.SetActive(false);
                });

            }
            //不管有没有缩小#科技#-字母形态了
            lengthAni.Play("baolonglength");


            #endregion



            #region 科技
            mainScript.kejiActionManage.gameObject.SetActive(false);
            mainScript.kejiActionManage.startDisappear(true);
            #endregion
            #region 芭蕾
            mainScript.yachiCamera.SetActive(false);
            #endregion
            #region 听声识棋

            mainScript.renObj.SetActive(false);
            //售棋转过去
            mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, -90, 0), .5f);

            // Same shrink-and-restore as the index-3 exit, so the UI keeps its full scale for its
            // next show.
            float scaleV = mainScript.shiqi3dUI.transform.localScale.x;

            mainScript.shiqi3dUI.transform.DOScale(0, .5f).OnComplete(delegate () {

                mainScript.shiqi3dUI.transform.localScale = new Vector3(scaleV, scaleV, scaleV);
                mainScript.shiqi3dUI.SetActive(false);
            });
            //转身
            runManager.ground.SetActive(true);
            #endregion
        }


    }

}
