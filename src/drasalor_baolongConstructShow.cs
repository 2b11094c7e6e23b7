/*
 * Runs a step-by-step presentation. clickConstruct_Child receives the selected step index, and for
 * each step's feature it either sets that feature up when the index matches or tears it down
 * otherwise, so moving to a step clears the others. Most of the state lives on the
 * drasalor_baolong and BaolongRunController components, which Start reads from this same object.
 * The arrow buttons are locked on entry and unlocked by a timer tween whose length depends on the
 * step. backformConstruct_Child does the same teardowns at once and unlocks the arrows straight
 * away.
 */
using DG.Tweening;
using UnityEngine;

public class drasalor_baolongConstructShow : MonoBehaviour
{
    drasalor_baolong mainScript;
    /// <summary>
    /// Holds the running count-up or count-down of the Text3d labels, so a new count can kill the
    /// old one before writing to the same labels.
    /// </summary>
    Tweener length3dTween;
    BaolongRunController runManager;
    Animator renLengthAni;
    TextMesh[] renText3d;
    TextMesh[] Text3d;
    GameObject aniText;
    Animator lengthAni;

    // Use this for initialization
    void Start()
    {
        mainScript = GetComponent<drasalor_baolong>();
        runManager = GetComponent<BaolongRunController>();
        renLengthAni = mainScript.renLengthObj.GetComponent<Animator>();
        // Includes inactive children. The labels are written in pairs, so each of these arrays
        // needs at least two TextMesh entries.
        Text3d = mainScript.lengthObj.GetComponentsInChildren<TextMesh>(true);
        renText3d = mainScript.renLengthObj.GetComponentsInChildren<TextMesh>(true);
        aniText = mainScript.lengthObj.transform.Find("text").gameObject;
        lengthAni = mainScript.lengthObj.GetComponent<Animator>();
    }

//点击某一步
    public void clickConstruct_Child(int curindex)
    {
        // Seconds the arrows stay locked: 1 by default, 1.5 for step 0, 2 for step 1, 1.7 for step
        // 2, 1 for step 3 and 2 for step 7.
        float diguiTime = 1f;
        mainScript.leftArrowBtn.interactable = false;
        mainScript.rightArrowBtn.interactable = false;
        if (curindex == 0)
        {
            diguiTime = 1.5f;

            if (length3dTween != null)
            {
                length3dTween.Kill();
            }
            // Saves the rotation and uses LookAt only to read the yaw toward the AR camera, then
            // restores the rotation so the model turns smoothly to that yaw plus 70 degrees
            // instead of snapping.
            Quaternion qu = runManager.obj.localRotation;
            runManager.obj.LookAt(mainScript.arCamera.position);
            float rotateY = runManager.obj.localRotation.eulerAngles.y;
            runManager.obj.localRotation = qu;
            runManager.obj.DOLocalRotate(new Vector3(qu.eulerAngles.x, rotateY + 70, qu.eulerAngles.z), 0.5f);
            mainScript.renObj.SetActive(true);
            mainScript.renLengthObj.SetActive(false);
            // Raises renObj by 23 units so the following tween drops it back to its starting
            // height over one second.
            mainScript.renObj.transform.localPosition = new Vector3 (mainScript.renObj.transform.localPosition.x, mainScript.renObj.transform.localPosition.y + 23f, mainScript.renObj.transform.localPosition.z);
            mainScript.renObj.transform.DOLocalMoveY(mainScript.renObj.transform.localPosition.y - 23f,1f).OnComplete(()=> {
                runManager.anifangyu();
                mainScript.renLengthObj.SetActive(true);
                renLengthAni.Play("baolonglength 1");
                DOTween.To((pNewValue) => {
                    // Base 10 keeps one decimal by truncation: at 1.87 the value becomes (int)18.7
                    // = 18, then 1.8, so the label reads 1.8米.
                    float l_Base = 10;
                    float _ = (int)(pNewValue * l_Base);
                    _ = _ / l_Base;
                    renText3d[0].text = _ + "米";
                    renText3d[1].text = _ + "米";
                }, 0, 1.9f, 0.5f).SetEase(Ease.Linear);
            });
            aniText.SetActive(true);
            length3dTween = DOTween.To((pNewValue) => {
                // Base 1 truncates to whole values, so these labels count up from 0米 to 6米 over
                // one second.
                float l_Base = 1;
                float _ = (int)(pNewValue * l_Base);
                _ = _ / l_Base;
                Text3d[0].text = _ + "米";
                Text3d[1].text = _ + "米";
            }, 0, 6f, 1f).SetEase(Ease.Linear);
            lengthAni.Play("baolonglength 1");
        }
        else if (aniText.activeSelf)
        {
            // With aniText showing, moving to step 1 or the last step counts the labels down from
            // 6 and hides them when the count ends; other steps leave them showing.
            if (curindex == 1 || curindex == mainScript.introduceTxts.Length - 1)
            {
                if (length3dTween != null)
                {
                    length3dTween.Kill();
                }
                length3dTween = DOTween.To((pNewValue) => {
                    float l_Base = 1;
                    float _ = (int)(pNewValue * l_Base);
                    _ = _ / l_Base;
                    Text3d[0].text = _ + "米";
                    Text3d[1].text = _ + "米";
                }, 6, 0f, 0.5f).SetEase(Ease.Linear).OnComplete(()=> {
                    aniText.SetActive(false);
                }) ;
                mainScript.renObj.SetActive(false);
                lengthAni.Play("baolonglength");
                mainScript.renObj.SetActive(false);
            }
        }

        if (curindex == 2)
        {
            diguiTime = 1.7f;
            runManager.obj.gameObject.SetActive(false);
            // Places tianpingObj where runManager.obj stood while runManager.obj is hidden.
            mainScript.tianpingObj.localPosition = runManager.obj.localPosition;
            mainScript.tianpingObj.gameObject.SetActive(true);
            mainScript.doRotate2ARCamera(mainScript.tianpingObj);
            mainScript.daxiangObj.localPosition = new Vector3(mainScript.daxiangObj.localPosition.x,mainScript.daxiangObj.localPosition.y+ 0.07f,mainScript.daxiangObj.localPosition.z) ;
            mainScript.qiaoqiaobanAniPlay(false);
        }
        else
        {
            // Every step other than 2 kills tianpingQueue and restores runManager.obj.
            if (mainScript.tianpingQueue != null)
            {
                mainScript.tianpingQueue.Kill();
            }
            runManager.obj.gameObject.SetActive(true);
            mainScript.tianpingObj.gameObject.SetActive(false);
        }
        if (curindex == 1)
        {
            diguiTime = 2f;
            mainScript.introduceEat();
        }
        else
        {
            // Every step other than 1 kills toushiTweer, hides rouObj and calls aniStop.
            if (mainScript.toushiTweer != null)
            {
                mainScript.toushiTweer.Kill();
            }
            mainScript.rouObj.SetActive(false);
            runManager.aniStop();
        }
        if (curindex == 3)
        {
            diguiTime = 1f;
            runManager.ground.SetActive(false);
            mainScript.doRotate2ARCamera(runManager.obj);
            mainScript.shiqi3dUI.SetActive(true);
            // Keeps the current scale so the UI can grow from zero back to it. The hide branch
            // below restores the scale after shrinking for the same reason.
            float scaleV = mainScript.shiqi3dUI.transform.localScale.x;
            mainScript.shiqi3dUI.transform.localScale = new Vector3(0, 0, 0);
            mainScript.shiqi3dUI.transform.DOScale(scaleV, 0.5f).OnComplete(()=> {
                mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, mainScript.shiqiRotateVy, 0), 1f).SetEase(Ease.OutElastic); ;
            });

        }
        else {
            runManager.ground.SetActive(true);
            mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, -90, 0), 0.5f);

            float scaleV = mainScript.shiqi3dUI.transform.localScale.x;
            mainScript.shiqi3dUI.transform.DOScale(0f,0.5f).OnComplete(()=> {
                mainScript.shiqi3dUI.transform.localScale = new Vector3(scaleV, scaleV, scaleV);
                mainScript.shiqi3dUI.SetActive(false);
            });
        }
        if (curindex == 4)
        {
            runManager.AnmIdles(2);
        }
        // Steps 5 and 6 pass true with 4 and 6; every other step passes false with 10 and 20.
        if (curindex == 5 || curindex == 6)
        {
            runManager.toogleIdleAni(true, 4f, 6f);
        }
        else
        {
            runManager.toogleIdleAni(false, 10, 20);
        }
        if (curindex == 7)
        {
            mainScript.doRotate2ARCamera(runManager.obj);
            diguiTime = 2f;
            runManager.AnmIdles(1);
            mainScript.yachiCamera.SetActive(true);
            mainScript.kejiActionManage.gameObject.SetActive(true);
            mainScript.kejiActionManage.startAppear(true);
        }
        else{
            // Any step other than 7 calls startDisappear, even if step 7 was never shown.
            mainScript.kejiActionManage.startDisappear(true);
            mainScript.yachiCamera.SetActive(false);
        }
        // Scaling to 1 only serves as a timer: when it completes after diguiTime seconds, the
        // arrows can be used again.
        transform.DOScale(1f, diguiTime).OnComplete(()=> {
            mainScript.leftArrowBtn.interactable = true;
            mainScript.rightArrowBtn.interactable = true;
        });
    }

    //点击返回
    public void backformConstruct_Child()
    {
        // Unlocks the arrows at once instead of after a timer, then undoes every step's setup,
        // whichever step was showing.
        mainScript.leftArrowBtn.interactable = true;
        mainScript.rightArrowBtn.interactable = true;
        if (mainScript.tianpingQueue != null)
        {
            mainScript.tianpingQueue.Kill();
        }
        runManager.obj.gameObject.SetActive(true);
        mainScript.tianpingObj.gameObject.SetActive(false);
        if (aniText.activeSelf)
        {
            if (length3dTween != null)
            {
                length3dTween.Kill();
            }
            length3dTween = DOTween.To((pNewValue) => {
                float l_Base = 1;
                float _ = (int)(pNewValue * l_Base);
                _ = _ / l_Base;
                Text3d[0].text = _ + "米";
                Text3d[1].text = _ + "米";
            }, 6, 0f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                aniText.SetActive(false);
            });
            lengthAni.Play("baolonglength");
        }
        if (mainScript.toushiTweer != null)
        {
            mainScript.toushiTweer.Kill();
        }
        mainScript.rouObj.SetActive(false);
        runManager.aniStop();
        mainScript.kejiActionManage.gameObject.SetActive(false);
        mainScript.kejiActionManage.startDisappear(true);
        mainScript.yachiCamera.SetActive(false);

        mainScript.renObj.SetActive(false);
        mainScript.shiqiName3d.DOLocalRotate(new Vector3(0, -90, 0), 0.5f);

        // As in the step switch, the scale is restored after shrinking so that a later step 3
        // grows back to the full size.
        float scaleV = mainScript.shiqi3dUI.transform.localScale.x;
        mainScript.shiqi3dUI.transform.DOScale(0f, 0.5f).OnComplete(() => {
            mainScript.shiqi3dUI.transform.localScale = new Vector3(scaleV, scaleV, scaleV);
            mainScript.shiqi3dUI.SetActive(false);
        });

        runManager.ground.SetActive(true);
    }
}
