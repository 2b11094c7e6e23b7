/*
 * Runs a stepwise demonstration with three modes, Introduce, Concept and App, each entered through
 * ClickIntroduce, ClickConcept or ClickApp. Each entry first calls InitScene, which hides every
 * prop, stops clips and coroutines and clears rawImage's material. Concept steps come as progress
 * values through ClickBtnRight and ClickBtnLeft, and each case rebuilds its step directly: it
 * poses earlier clips at their final frame through setanitimeState, then plays or schedules the
 * next clip. Timed follow-ups run as coroutines, so most steps that start one first stop the
 * others. In App mode a random choice of yuan sets a target slider value, and caozuoOnValueChange
 * scrubs the "app" clip and adjusts mohuM's _Distance as the slider moves toward that target.
 */
using UnityEngine;
using System.Collections;
using DRASALOR.App;
using DRASALOR.Core;
using DRASALOR;
using UnityEngine.UI;
using DG.Tweening;

public class GlassesAndFixVisionController : PhysicsCharacterBase
{
    public GameObject aniObj;
    public GameObject guangyuanObj;
    public GameObject tubiao;
    public GameObject heiban;
    public GameObject caozuoUI;
    public GameObject xijie;
    public GameObject tag1;
    public GameObject tag2;
    public GameObject shuju1;
    public GameObject shuju2;
    public GameObject biaozhu;
    /// <summary>
    /// When set through showGuangxianByIndex only one entry is active at a time; the steps use
    /// indices 0 to 7.
    /// </summary>
    public GameObject[] guangxianObjs;
    /// <summary>
    /// Shown one at a time through showToujingByIndex with indices 0 to 3; some steps hide them all
    /// with SetObjsActive instead.
    /// </summary>
    public GameObject[] jingpianObjs;

    /// <summary>
    /// True while famaExtendUIbg is scaled up; only objBtnClick flips it, and InitScene calls
    /// objBtnClick to collapse the panel.
    /// </summary>
    private bool isfamaUIExtend;
    private Transform famaExtendUIbg;
    public RawImage rawImage;
    /// <summary>
    /// Assigned to rawImage by imgMohu(true); caozuoOnValueChange writes its _Distance, and
    /// InitScene sets it to 0.018.
    /// </summary>
    public Material mohuM;
    public Transform jingzhuangtiT;

    /// <summary>
    /// Chosen at random in ClickApp: true makes 30 the slider target and false makes 10, in both
    /// caozuoOnValueChange and onpointup.
    /// </summary>
    private bool yuan;

    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        {
                            SetObjActive(biaozhu, false);
                            // Case 1 freezes yanshi1 at its last frame, and yanshi2Action plays
                            // yanshi2 three seconds later.
                            imgMohu(true);
                            ResetAnim("yanshi1");
                            setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                            StartCoroutine(yanshi2Action());
                        }
                        break;
                    case 2:
                        {
                            // Stopping first keeps a pending yanshi2Action from showing its lens
                            // and clearing the material after this step has begun.
                            StopAllCoroutines();
                            SetObjActive(biaozhu, true);
                            ResetAnim("yanshi2");
                            setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                            imgMohu(false);
                            // yanshi2Action may already have shown jingpianObjs[0], so all of them
                            // are hidden here.
                            SetObjsActive(jingpianObjs, false);
                            showGuangxianByIndex(3);
                            StartCoroutine(yanshi3Action());
                        }
                        break;
                    case 3:
                        {
                            StopAllCoroutines();

                            SetObjActive(biaozhu, false);
                            imgMohu(true);
                            ResetAnim("yanshi3");
                            setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                            StartCoroutine(yanshi4Action());
                        }
                        break;
                    case 4:
                        {
                            StopAllCoroutines();

                            SetObjActive(aniObj, false);
                            SetObjActive(xijie, false);
                            SetObjActive(heiban, true);
                            SetObjActive(guangyuanObj, true);
                            SetObjActive(shuju1, true);

                            SetObjActive(tubiao, true);
                            DOShowCharacter(heiban.transform, 1, 0.5f);
                            DOShowCharacter(guangyuanObj.transform, 1, 0.5f);
                            DOShowCharacter(tubiao.transform, 1, 0.5f);

                            ResetAnim("start");
                            PlayAnim("yanshi5", 0.36f);
                        }
                        break;
                    case 5:
                        {
                            imgMohu(true);
                            SetObjActive(shuju1, false);
                            SetObjActive(guangyuanObj, false);
                            SetObjActive(shuju2, true);
                            SetObjActive(aniObj, true);
                            SetObjActive(xijie, true);
                            showToujingByIndex(2);
                            showGuangxianByIndex(5);

                            // Poses start through yanshi4 at their final frames in this order, so
                            // where two clips animate the same property the later clip's end pose
                            // remains; yanshi6 then plays, and its end event from OnStart removes
                            // mohuM from rawImage.
                            setanitimeState("start", GetAnimLength("start"));
                            setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                            setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                            setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                            setanitimeState("yanshi4", GetAnimLength("yanshi4"));
                            PlayAnim("yanshi6", 0.36f);
                        }
                        break;
                }
                break;

            case BtnState.App:
                ClickApp();
                break;
        }
    }

    /// <summary>
    /// Handles the same progress values as ClickBtnRight but differs in what it turns off: for
    /// example case 3 hides heiban, guangyuanObj, tubiao and shuju1, which case 4 of either method
    /// shows.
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
                        ClickConcept();
                        break;
                    case 1:
                        {
                            StopAllCoroutines();

                            SetObjActive(biaozhu, false);
                            imgMohu(true);
                            showGuangxianByIndex(1);
                            ResetAnim("yanshi1");
                            setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                            StartCoroutine(yanshi2Action());
                        }
                        break;
                    case 2:
                        {
                            SetObjActive(biaozhu, true);
                            StopAllCoroutines();
                            ResetAnim("yanshi2");
                            setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                            imgMohu(false);
                            SetObjsActive(jingpianObjs, false);
                            showGuangxianByIndex(3);
                            StartCoroutine(yanshi3Action());
                        }
                        break;
                    case 3:
                        {
                            SetObjActive(aniObj, true);
                            SetObjActive(xijie, true);
                            SetObjActive(shuju1, false);
                            imgMohu(true);
                            SetObjsActive(jingpianObjs, false);
                            SetObjActive(heiban, false);
                            SetObjActive(guangyuanObj, false);
                            SetObjActive(tubiao, false);
                            DOShowCharacter(aniObj.transform, 1, 0.5f);
                            showGuangxianByIndex(3);
                            // Poses start, yanshi1 and yanshi2 at their last frames and yanshi3
                            // after rewinding it, so the scene shows the end of every earlier clip
                            // before yanshi4Action runs.
                            setanitimeState("start", GetAnimLength("start"));
                            setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                            setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                            ResetAnim("yanshi3");
                            setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                            StartCoroutine(yanshi4Action());
                        }
                        break;
                    case 4:
                        {
                            SetObjActive(aniObj, false);
                            SetObjActive(xijie, false);
                            // Hides shuju2 as well, which case 5 of either method shows.
                            SetObjActive(shuju2, false);
                            SetObjActive(guangyuanObj, true);
                            SetObjActive(shuju1, true);
                            DOShowCharacter(guangyuanObj.transform, 1, 0.5f);
                            ResetAnim("start");
                            PlayAnim("yanshi5", 0.36f);
                        }
                        break;
                    case 5:
                        {
                            // InitScene clears everything, including the App panel and slider,
                            // before this step re-enables its own props.
                            InitScene();

                            imgMohu(true);
                            SetObjActive(biaozhu, false);
                            SetObjActive(heiban, true);
                            SetObjActive(shuju2, true);
                            SetObjActive(aniObj, true);
                            SetObjActive(xijie, true);
                            SetObjActive(tubiao, true);
                            showToujingByIndex(2);
                            showGuangxianByIndex(5);

                            setanitimeState("start", GetAnimLength("start"));
                            setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                            setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                            setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                            setanitimeState("yanshi4", GetAnimLength("yanshi4"));

                            PlayAnim("yanshi6", 0.36f);
                        }
                        break;
                }
                break;
        }
    }

    protected override void ClickIntroduce()
    {
        InitScene();
        SetObjActive(aniObj, true);

        showGuangxianByIndex(0);
        // startAction plays the intro; a later InitScene stops it through StopAllCoroutines and
        // hides tag1 and tag2 wherever it had got to.
        StartCoroutine(startAction());
    }
    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(aniObj, true);
        SetObjActive(xijie, true);

        showGuangxianByIndex(1);
        // Shows the end pose of start and plays yanshi1; the yanshi1 event registered in OnStart
        // reapplies mohuM at 1.2.
        setanitimeState("start", GetAnimLength("start"));
        PlayAnim("yanshi1", 0.36f);
    }
    protected override void ClickApp()
    {
        InitScene();
        SetObjActive(aniObj, true);
        SetObjActive(caozuoUI, true);
        SetObjActive(xijie, true);
        SetObjActive(biaozhu, false);

        showToujingByIndex(3);

        setanitimeState("start", GetAnimLength("start"));

        ResetAnim("yanshi1");

        // Random.Range with int arguments excludes the maximum, so it returns 0 or 1 and each
        // branch is taken about half the time.
        yuan = (Random.Range(0, 2) == 0) ? true : false;
        if (yuan)
        {
            showGuangxianByIndex(6);
            // The branches differ in guangxianObjs index and jingzhuangtiT's z scale: 0.75 goes
            // with a slider target of 30, and 1.25 with a target of 10.
            jingzhuangtiT.SetScaleZ(0.75f);
        }
        else
        {
            showGuangxianByIndex(7);
            jingzhuangtiT.SetScaleZ(1.25f);
        }
        // Half the clip matches the slider value 20 set by InitScene: caozuoOnValueChange maps v
        // to v * length / 40, and 20 * length / 40 is length / 2.
        setanitimeState("app", GetAnimLength("app") / 2);

        // Applied last because InitScene cleared rawImage's material; with the slider at 20, the
        // target is 10 away, never within 1.
        imgMohu(true);
    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    protected override void OnStart()
    {
        slider.onValueChanged.AddListener(caozuoOnValueChange);

        // famaExtendUIbg is found by the child path xuanfamaBtn/bg under caozuoUI; Transform.Find
        // returns null if that path is absent.
        famaExtendUIbg = caozuoUI.transform.Find("xuanfamaBtn").Find("bg");

        caozuoUI.transform.Find("xuanfamaBtn").GetComponent<Button>().onClick.AddListener(objBtnClick);
        InitScene();
        SetObjActive(aniObj, true);
        showGuangxianByIndex(0);

        // These clip events switch mohuM on and off at fixed points: yanshi1 at 1.2, yanshi3 at
        // 0.4, and off when yanshi6 ends.
        AddAnimEndEvent("yanshi6", () => { imgMohu(false); });
        AddAnimEvent("yanshi1", 1.2f, () => { imgMohu(true); });
        AddAnimEvent("yanshi3", 0.4f, () => { imgMohu(true); });
    }

    private void InitScene()
    {
        SetObjActive(heiban, false);
        SetObjActive(aniObj, false);
        SetObjActive(guangyuanObj, false);
        SetObjActive(tubiao, false);
        SetObjActive(caozuoUI, false);
        SetObjActive(xijie, false);
        SetObjActive(tag1, false);
        SetObjActive(tag2, false);
        SetObjActive(shuju1, false);
        SetObjActive(shuju2, false);
        SetObjsActive(guangxianObjs, false);
        SetObjsActive(jingpianObjs, false);
        SetObjActive(biaozhu, true);

        StopAllAnim();
        StopAllCoroutines();

        ResetAllAnim();
        ResetAnim("start");

        CancelInvoke();

        // objBtnClick toggles, so it is called only while the panel is open; calling it otherwise
        // would open it.
        if (isfamaUIExtend)
        {
            objBtnClick();
        }

        imgMohu(false);

        // Setting the value without notification keeps onValueChanged from switching blur on
        // again after the imgMohu(false) above.
        slider.SetValueWithoutNotify(20);
        // Written directly because the notification-free slider change skips caozuoOnValueChange,
        // which otherwise sets _Distance.
        mohuM.SetFloat("_Distance", 0.018f);
    }

    /// <summary>
    /// Poses the object at curtime of the clip without leaving it running: Sample applies the
    /// enabled state once, then the state is disabled so it does not advance. With curtime equal to
    /// GetAnimLength, the result is the clip's final frame. Animation.Play stops other clips in the
    /// same layer by default, so this also stops whatever was playing there.
    /// </summary>
    private void setanitimeState(string aniname, float curtime)
    {
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime;
    }

    private IEnumerator startAction()
    {
        PlayAnim("start", 0.5f);
        // Each wait divides the clip length by the same 0.5 passed to PlayAnim, so a 2 s clip
        // waits 4 s; tag1 stays up for 3 s between start and start1.
        yield return new WaitForSeconds(GetAnimLength("start") / 0.5f);
        SetObjActive(tag1, true);
        yield return new WaitForSeconds(3.0f);
        SetObjActive(tag1, false);
        PlayAnim("start1", 0.5f);

        yield return new WaitForSeconds(GetAnimLength("start1") / 0.5f);
        SetObjActive(tag2, true);
    }

    /// <summary>
    /// Finds the yaw that LookAt gives toward CurrentCam, subtracts 90, restores the original
    /// rotation and tweens only the local y angle over 0.5 s; a LookAt yaw of 120 tweens y to 30,
    /// while x and z keep their initial values.
    /// </summary>
    private DG.Tweening.Tweener doRotate2ARCamera(Transform obj)
    {
        Quaternion initRot = obj.localRotation;
        obj.LookAt(CurrentCam.transform.position);
        var toy = obj.localRotation.eulerAngles.y - 90;
        obj.localRotation = initRot;
        return obj.DOLocalRotate(new Vector3(initRot.eulerAngles.x, toy, initRot.eulerAngles.z), 0.5f);
    }

    private DG.Tweening.Tweener uiScaleTween;
    void objBtnClick()
    {
        // Ignores clicks while the previous scale tween runs, so isfamaUIExtend stays in step with
        // the panel's scale.
        if (uiScaleTween != null && uiScaleTween.IsPlaying()) return;
        if (isfamaUIExtend)
        {
            //bg收缩
            uiScaleTween = DOScale(famaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
        }
        else
        {
            //bg出现

            uiScaleTween = DOScale(famaExtendUIbg, 1, 0.4f)?.SetEase(Ease.InBack);
        }

        // Flips even when DOScale returns null, since the ?. only skips SetEase.
        isfamaUIExtend = !isfamaUIExtend;
    }

    /// <summary>
    /// Activates the entry at index and deactivates the rest; an index outside the array, such as 8
    /// with eight entries, hides them all.
    /// </summary>
    private void showGuangxianByIndex(int index)
    {
        for (int i = 0; i < guangxianObjs.Length; i++)
        {
            if (i == index)
            {
                SetObjActive(guangxianObjs[i], true);
            }
            else
            {
                SetObjActive(guangxianObjs[i], false);
            }
        }
    }

    /// <summary>
    /// Same pattern as showGuangxianByIndex, applied to jingpianObjs.
    /// </summary>
    private void showToujingByIndex(int index)
    {
        for (int i = 0; i < jingpianObjs.Length; i++)
        {
            if (i == index)
            {
                SetObjActive(jingpianObjs[i], true);
            }
            else
            {
                SetObjActive(jingpianObjs[i], false);
            }
        }
    }

    /// <summary>
    /// Removing the material leaves mohuM's _Distance unchanged, so reapplying it shows the last
    /// value written.
    /// </summary>
    private void imgMohu(bool mohu)
    {
        if (mohu)
        {
            rawImage.material = mohuM;
        }
        else
        {
            rawImage.material = null;
        }
    }

    /// <summary>
    /// Waits 3 s, shows lens 0 and light 2 and plays yanshi2, then clears the material after the
    /// clip length divided by 0.36, e.g. 3.6 s for a 1.296 s clip.
    /// </summary>
    private IEnumerator yanshi2Action()
    {
        yield return new WaitForSeconds(3);
        showToujingByIndex(0);
        showGuangxianByIndex(2);
        PlayAnim("yanshi2", 0.36f);

        yield return new WaitForSeconds(GetAnimLength("yanshi2") / 0.36f);
        imgMohu(false);
    }

    /// <summary>
    /// Starts yanshi3 and holds it at speed 0 for 3 s, then resumes at 0.36; the yanshi3 event at
    /// 0.4 reapplies mohuM.
    /// </summary>
    private IEnumerator yanshi3Action()
    {
        PlayAnim("yanshi3", 1);
        SetAnimSpeed("yanshi3", 0);
        yield return new WaitForSeconds(3);
        SetAnimSpeed("yanshi3", 0.36f);
        PlayAnim("yanshi3", 0.36f);
    }

    /// <summary>
    /// Same sequence as yanshi2Action, using lens 1, light 4 and yanshi4.
    /// </summary>
    private IEnumerator yanshi4Action()
    {
        yield return new WaitForSeconds(3);
        showToujingByIndex(1);
        showGuangxianByIndex(4);
        PlayAnim("yanshi4", 0.36f);

        yield return new WaitForSeconds(GetAnimLength("yanshi4") / 0.36f);
        imgMohu(false);
    }

    /// <summary>
    /// Applies mohuM, sets _Distance to 0.002 per unit between v and the target, and removes the
    /// material when v is within 1 of it. For target 10, v = 14 gives 0.008 and keeps the material;
    /// v = 10.5 gives 0.001 and removes it.
    /// </summary>
    private void caozuoOnValueChange(float v)
    {
        imgMohu(true);
        if (!yuan)
        {
            float dis = Mathf.Abs(v - 10) * 0.002f;
            mohuM.SetFloat("_Distance", dis);
            if (Mathf.Abs(v - 10) < 1)
            {
                imgMohu(false);
            }
        }
        else
        {
            float dis = Mathf.Abs(v - 30) * 0.002f;
            mohuM.SetFloat("_Distance", dis);
            if (Mathf.Abs(v - 30) < 1)
            {
                imgMohu(false);
            }
        }
        // Scrubs the app clip in proportion to v: v = 40 poses its final frame and v = 0 its
        // first.
        setanitimeState("app", v * GetAnimLength("app") / 40);
    }

    /// <summary>
    /// Opens TipPanel with 0 for target 10 or 1 for target 30, and only when the slider sits within
    /// 1 of that target; otherwise nothing opens.
    /// </summary>
    void onpointup()
    {
        if (!yuan)
        {
            if (Mathf.Abs(slider.value - 10) < 1)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
        }
        else
        {
            if (Mathf.Abs(slider.value - 30) < 1)
            {
                OpenUIView(UIPanelName.TipPanel, 1);
            }
        }
    }

    /// <summary>
    /// Must be assigned in the scene before OnStart registers caozuoOnValueChange on it.
    /// </summary>
    public Slider slider;
}
