/*
 * Runs a stepped telescope demo. Concept steps 0 to 5 toggle objects and play "yanshi1" to
 * "yanshi6". App mode shows the controls: the CountToggle count and one of three position buttons
 * pick a frozen frame of "position1", "position2" or "position3". curPosition is shared between
 * the position buttons and setCaozuoState. The hidden position button marks the current position.
 * InitScene is the common reset used by the Introduce, Concept and App entry points.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

public class TelescopeController : PhysicsCharacterBase
{
    public GameObject aniObj;
    public GameObject guangluObj;
    public GameObject xiangziObj;
    public GameObject caozuoObj;
    public GameObject heiban;
    public GameObject caozuoUI; 
    public GameObject xijie;
    public GameObject xijie2;
    public GameObject tag1;

    public GameObject shuju1;
    public GameObject shuju2;
    public GameObject shuju3;

    /// <summary>
    /// Visible through steps 0 to 2. Step 3 hides these objects and returning to step 2 shows them
    /// again.
    /// </summary>
    public GameObject[] noyanshi4objs;
    /// <summary>
    /// Hidden only while App mode is shown. InitScene restores them.
    /// </summary>
    public GameObject[] appHideObjs;

    bool isfamaUIExtend = false;
    Transform famaExtendUIbg;

    public CountToggle ct;
    public Button p1btn;
    public Button p2btn;
    public Button p3btn;

    /// <summary>
    /// Default position. InitScene restores "2", and ClickApp poses "position2" at half length to
    /// match.
    /// </summary>
    string curPosition = "2";
    /// <summary>
    /// Forward navigation, where progress is the step being entered.
    /// </summary>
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
                        // tag1 is shown by the "yanshi1" end event and hidden when leaving step 0.
                        SetObjActive(tag1, false);
                        SetObjActive(aniObj, false);
                        SetObjActive(guangluObj, true);
                        SetObjActive(heiban, true);
                        SetObjActive(shuju1, true);
                        DOShowCharacter(heiban.transform, 1, 0.5f,true);
                        PlayAnim("yanshi2", 0.36f, PlayMode.StopAll);
                        break;
                    case 2:
                        SetObjActive(heiban, false);
                        SetObjActive(xiangziObj, true);
                        SetObjActive(guangluObj, false);
                        PlayAnim("yanshi3", 0.36f, PlayMode.StopAll);
                        break;
                    case 3:
                        SetObjActive(xiangziObj, false);
                        SetObjActive(caozuoObj, true);
                        SetObjActive(guangluObj, true);
                        SetObjsActive(noyanshi4objs, false);
                        // Resetting yanshi2 stops that earlier clip's pose from staying on
                        // caozuoObj.
                        ResetAnim("yanshi2");
                        PlayAnim("yanshi4", 0.36f, PlayMode.StopAll);
                        break;
                    case 4:
                        SetObjActive(heiban, true);
                        SetObjActive(shuju1, true);
                        SetObjActive(shuju2, true);
                        SetObjActive(caozuoObj, false);
                        DOShowCharacter(heiban.transform, 1, 0.5f, true);
                        ResetAnim("yanshi2");
                        PlayAnim("yanshi5", 0.36f, PlayMode.StopAll);
                        break;
                    case 5:
                        SetObjActive(heiban, false);
                        SetObjActive(caozuoObj, true);
                        // Freezes yanshi5 at its end before yanshi6 plays, so step 5 starts from
                        // step 4's final state.
                        setanitimeState("yanshi5", GetAnimLength("yanshi5"));
                        PlayAnim("yanshi6", 0.36f, PlayMode.StopAll);
                        break;
                }
                break;
            case BtnState.App:
                //体验教程
                ClickApp();
                break;
        }
    }

    /// <summary>
    /// Backward navigation. Each case restores what the later step changed, for example re-showing
    /// noyanshi4objs when returning to step 2.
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
                        SetObjActive(heiban, true);
                        SetObjActive(shuju1, true);
                        SetObjActive(shuju2, false);
                        DOShowCharacter(heiban.transform, 1, 0.5f,true);
                        SetObjActive(guangluObj, true);
                        SetObjActive(xiangziObj, false);
                        PlayAnim("yanshi2", 0.36f, PlayMode.StopAll);
                        break;
                    case 2:
                        SetObjActive(xiangziObj,true);
                        SetObjsActive(noyanshi4objs, true);
                        SetObjActive(guangluObj, false);
                        SetObjActive(caozuoObj, false);
                        PlayAnim("yanshi3", 0.36f, PlayMode.StopAll);
                        break;
                    case 3:
                        SetObjActive(caozuoObj, true);
                        SetObjActive(heiban, false);
                        ResetAnim("yanshi2");
                        PlayAnim("yanshi4", 0.36f, PlayMode.StopAll);
                        break;
                    case 4:
                        SetObjActive(caozuoObj, false);
                        SetObjActive(heiban, true);
                        SetObjActive(shuju1, true);
                        SetObjActive(shuju2, true);
                        DOShowCharacter(heiban.transform, 1, 0.5f,true);
                        ResetAnim("yanshi2");
                        PlayAnim("yanshi5", 0.36f, PlayMode.StopAll);
                        break;
                    case 5:
                        // A full reset clears App-mode objects, then step 5's objects are shown
                        // and posed.
                        InitScene();
                        SetObjActive(caozuoObj, true);
                        SetObjsActive(noyanshi4objs, false);
                        SetObjActive(guangluObj, true);
                        setanitimeState("yanshi5", GetAnimLength("yanshi5"));
                        PlayAnim("yanshi6", 0.36f, PlayMode.StopAll);
                        break;
                }
                break;
        }
    }

    protected override void ClickIntroduce()
    {
        InitScene();
        SetObjActive(aniObj, true);
        SetObjActive(xijie, true);
        StartCoroutine(this.startAction());
    }

    /// <summary>
    /// Freezes "start" at its end and plays yanshi1. Its end event shows tag1.
    /// </summary>
    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(aniObj, true);
        setanitimeState("start", GetAnimLength("start"));
        PlayAnim("yanshi1", 0.36f, PlayMode.StopAll);

    }

    /// <summary>
    /// Hides appHideObjs and poses position2 at half its length. That is the pose setCaozuoState
    /// gives for count 4 at position 2: dur / 6 × 3.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();
        SetObjActive(caozuoObj, true);
        SetObjActive(heiban, true);
        SetObjActive(shuju3, true);
        SetObjActive(caozuoUI, true);
        SetObjActive(xijie2, true);
        SetObjsActive(appHideObjs,false);
        ResetAnim("app");

        setanitimeState("position2", GetAnimLength("position2")/2);
    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }
    /// <summary>
    /// The add and subtract buttons both pass the new count to setCaozuoState. Each position button
    /// stores its position, re-poses at the current count, hides itself, shows the other two, and
    /// closes the weight panel.
    /// </summary>
    protected override void OnStart()
    {
        //增减按钮监听 一个加1个减
        ct.onAddHandler.AddListener(addBtnClick);
        ct.onSubHandler.AddListener(lessBtnClick);
        //坐标位置切换监听
        p1btn.onClick.AddListener(()=> {
            curPosition = "1";
            setCaozuoState(ct.Num);
            SetObjActive(p2btn,true);
            SetObjActive(p3btn, true);
            SetObjActive(p1btn, false);
            if (isfamaUIExtend)
            {
                objBtnClick();
            }
        });
        p2btn.onClick.AddListener(()=> {
            curPosition = "2";
            setCaozuoState(ct.Num);                    
            SetObjActive(p1btn,true);
            SetObjActive(p3btn, true);
            SetObjActive(p2btn,false);
            if (isfamaUIExtend)
            {
                objBtnClick();
            }
        });
        p3btn.onClick.AddListener(()=> {
            curPosition = "3";
            setCaozuoState(ct.Num);
            SetObjActive(p1btn,true);
            SetObjActive(p2btn,true);
            SetObjActive(p3btn, false);
            if (isfamaUIExtend)
            {
                objBtnClick();
            }
        });


        famaExtendUIbg = caozuoUI.transform.Find("xuanfamaBtn").Find("bg");
        caozuoUI.transform.Find("xuanfamaBtn").GetComponent<Button>().onClick.AddListener(objBtnClick);             //法码控制
        InitScene();
        SetObjActive(aniObj, true);
        SetObjActive(xijie, true);

        AddAnimEndEvent("yanshi1", delegate () { SetObjActive(tag1, true); });
    }
    /// <summary>
    /// Shows nothing but the base state, collapses the panel, resets the counter, and returns to
    /// position 2 with its button hidden.
    /// </summary>
    void InitScene()
    {
        SetObjActive(heiban, false);
        SetObjActive(aniObj, false);

        SetObjActive(caozuoObj, false);
        SetObjActive(guangluObj, false);
        SetObjActive(xiangziObj, false);
        SetObjActive(caozuoUI, false);
        SetObjActive(xijie, false);
        SetObjActive(xijie2, false);
        SetObjActive(tag1, false);
        SetObjActive(shuju1, false);
        SetObjActive(shuju2, false);
        SetObjActive(shuju3, false);
        SetObjsActive(noyanshi4objs, true);
        SetObjsActive(appHideObjs, true);
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");
        CancelInvoke();
        if (isfamaUIExtend)
        {
            objBtnClick();
        }
        ct.Init();
        curPosition = "2";
        SetObjActive(p1btn, true);
        SetObjActive(p3btn, true);
        SetObjActive(p2btn, false);
    }

    /// <summary>
    /// Freezes a clip at curtime by sampling one pose and then disabling the state.
    /// </summary>
    void setanitimeState(string aniname,float curtime)
    {
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime;
    }
    /// <summary>
    /// Waits 2 s before playing "start" at speed 0.36.
    /// </summary>
    IEnumerator startAction()
    {
        yield return new WaitForSeconds(2);
        PlayAnim("start",0.36f, PlayMode.StopAll);
    }

    Tweener doRotate2ARCamera(Transform obj)
    {
        Quaternion oldrot = obj.localRotation;
        obj.LookAt(CurrentCam.transform.position);
        float y = obj.localRotation.eulerAngles.y-90;
        obj.localRotation = oldrot;
        return obj.DOLocalRotate(new Vector3(oldrot.eulerAngles.x,y,oldrot.eulerAngles.z),0.5f);
    }

    /// <summary>
    /// Unlike a guarded toggle, this flips the panel on every click, even mid-tween.
    /// </summary>
    void objBtnClick()
    {
        if (isfamaUIExtend)
        {
            DOScale(famaExtendUIbg, 0f, 0.4f)?.SetEase(Ease.InOutQuint);
        }
        else
        {
            DOScale(famaExtendUIbg, 1f, 0.4f)?.SetEase(Ease.InOutQuint);
        }
        isfamaUIExtend = !isfamaUIExtend;
    }

    void addBtnClick(int num)
    {
        setCaozuoState(num);
    }

    void lessBtnClick(int num)
    {
        setCaozuoState(num);
    }

    /// <summary>
    /// Splits the clip into six intervals, so counts 1 to 7 cover the whole length. Position 2 runs
    /// forward: num = 1 gives 0 and num = 7 gives dur. Positions 1 and 3 run backward: num = 4
    /// gives dur / 2. A tip panel opens at count 1 for position 1 and at count 7 for position 3.
    /// </summary>
    void setCaozuoState(int num)
    {
        string aniname = "position" + curPosition;
        float dur = GetAnimLength(aniname);
        if (curPosition == "1")
        {
            if(num == 1)
            {
                OpenUIView(UIPanelName.TipPanel, 1);
            }
            setanitimeState(aniname, dur / 6 * (7 - num));
        }
        else if (curPosition == "2")
        {
            setanitimeState(aniname, dur / 6 * (num - 1));
        }
        else if (curPosition == "3")
        {
            if(num == 7)
            {
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            setanitimeState(aniname, dur / 6 * (7 - num));
        }
    }
}
