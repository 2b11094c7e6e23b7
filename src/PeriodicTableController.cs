/*
 * Runs a periodic table lesson in three modes by activating object groups, sampling reset poses
 * and chaining clips on m_Animation with coroutines. InitScene is the shared reset: it hides every
 * group, shows only the first marker, disables tap handlers, closes the guide panel and cancels
 * coroutines and pending Invoke calls, so every mode entry and OpenAnimEnd start clean. Concept
 * mode steps by progress through timed clip chains, a page view and the guide panel. App mode is a
 * pairing exercise: caozuoClicked keeps the current selection in mCaozuoList, a correct pair plays
 * that item's clip, and clearList counts it until nine successes open ShowPanel.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
public class PeriodicTableController : ChemistryCharacterBase
{
    public GameObject xingxingfx;
    public GameObject yindaoObj;
    public GameObject yanshiObj;
    public GameObject yanshi2Obj;
    public GameObject yanshi3Obj;
    PhysicsGuidePanel _GuidePanel;
    public PeriodicTablePageView pageView;
    public GameObject[] points;
    public GameObject operateUI;
    public AudioClip rightClip;
    public AudioClip errorClip;
    /// <summary>
    /// Collected once in OnStart from yanshiObj, inactive children included, so ClickApp and
    /// InitScene can switch them as whole sets.
    /// </summary>
    HighlightPlus.HighlightEffect[] fxs;
    HedgehogTeam.EasyTouch.QuickTap[] taps;
    /// <summary>
    /// App-mode selection: empty, one selected item, or two entries while a correct pair's clip
    /// plays; a new list is created in each ClickApp.
    /// </summary>
    List<GameObject> mCaozuoList;
    /**
     * 互动按钮
     */
    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Concept:
                switch (progress)
                    {
                        case 0: // 概念按钮 -- 第一步
                            ClickConcept();
                            break;
                        case 1: // 概念按钮 -- 第二步
                            // Leaving the first step also stops yanshi1Action so its queued clips
                            // do not keep playing.
                            SetObjActive(xingxingfx, false);
                            StopAllCoroutines();
                            SetObjActive(yanshiObj, false);
                            SetObjActive(yanshi2Obj, true);
                            break;
                        case 2: // 概念按钮 -- 第三步
                            SetObjActive(yanshi2Obj, false);
                            SetObjActive(yanshi3Obj, true);
                            pageView.pageTo(0);
                            _GuidePanel.OpenPanel();
                            break;
                        case 3: // 概念按钮 -- 第四步
                            _GuidePanel.ClosePanel();
                            SetObjActive(yanshi3Obj, false);
                            SetObjActive(yanshiObj, true);
                            // yanshi4Reset is sampled at its end to set the start pose, then
                            // yanshi4 plays at half speed.
                            setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                            PlayAnim("yanshi4", 0.5f, PlayMode.StopAll);
                            break;
                        case 4: // 概念按钮 -- 第五步
                            setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
                            StartCoroutine(yanshi5Action());
                            break;
                    }
                break;
            case BtnState.App:
                ClickApp();
                break;
            default:
                break;
        }
    }
    /**
     * 回退按钮
     */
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
                        case 0: // 概念按钮 -- 第一步
                            ClickConcept();
                            break;
                        case 1: // 概念按钮 -- 第二步
                            _GuidePanel.ClosePanel();
                            SetObjActive(yanshi3Obj, false);
                            SetObjActive(yanshi2Obj, true);
                            break;
                        case 2: // 概念按钮 -- 第三步
                            SetObjActive(yanshiObj, false);
                            SetObjActive(yanshi3Obj, true);
                            pageView.pageTo(0);
                            _GuidePanel.OpenPanel();
                            break;
                        case 3: // 概念按钮 -- 第四步
                            // Stops the yanshi5Action chain begun at progress 4 before replaying
                            // yanshi4 from its reset pose.
                            StopAllCoroutines();
                            setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                            PlayAnim("yanshi4", 0.5f, PlayMode.StopAll);
                            break;
                    }
                break;
            default:
                break;
        }
    }
    /**
     * 开场按钮
     */
    protected override void ClickIntroduce()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        SetObjActive(yindaoObj, true);
        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        StartCoroutine(startAction());
    }
    /**
     * 概念按钮
     */
    protected override void ClickConcept()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        SetObjActive(yanshiObj, true);
        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        StartCoroutine(yanshi1Action());
    }

    /**
     * 应用按钮
     */
    protected override void ClickApp()
    {
        InitScene();
        ResetAllAnim();
        SetObjActive(operateUI, true);
        SetObjActive(yanshiObj, true);
        // caozuoReset sampled at its end returns every item to its start pose for a new round.
        setanitimeState("caozuoReset", GetAnimLength("caozuoReset"));
        // Item highlights start off so only the selected item is lit; all target highlights are
        // on.
        SetMonosEnabled(fxs, false);
        SetMonosEnabled(taps, true);
        var fxds = destPositionObj.GetComponentsInChildren<HighlightPlus.HighlightEffect>(true);
        SetMonosEnabled(fxds, true);
        // The target parent stays hidden until an item is selected, but each child is reactivated
        // so targets hidden by earlier matches come back.
        SetObjActive(destPositionObj, false);
        mCaozuoList = new List<GameObject>();
        for (int i = 0; i < destPositionObj.transform.childCount; i++)
        {
            SetObjActive(destPositionObj.transform.GetChild(i), true);
        }
        _count = 0;
    }

    /**
     * 视频播放结束回调
     */
    protected override void OpenAnimEnd()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        SetObjActive(yindaoObj, true);
        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        // Same setup as ClickIntroduce, with the intro run after 2.7 s; InitScene's CancelInvoke
        // drops this pending call if another mode is entered first.
        Invoke("ClickIntroduce", 2.7f);
    }

    /**
     * 脚本开始运行回调
     */
    protected override void OnStart()
    {
        fxs = yanshiObj.GetComponentsInChildren<HighlightPlus.HighlightEffect>(true);
        taps = yanshiObj.GetComponentsInChildren<HedgehogTeam.EasyTouch.QuickTap>(true);
        _GuidePanel = GetUIViewT<PhysicsGuidePanel>(UIPanelName.GuidePanel, true);
        pageView.OnPageChanged = pageChanged;
        InitScene();
    }
    /**
     * 场景初始化
     */
    void InitScene(){
        SetObjActive(operateUI, false);
        SetObjActive(xingxingfx, false);
        SetObjActive(yindaoObj, false);
        SetObjActive(yanshiObj, false);
        SetObjActive(yanshi2Obj, false);
        SetObjActive(yanshi3Obj, false);
        // Leaves only points[0] visible; points needs at least four entries here.
        SetObjActive(points[1], false);
        SetObjActive(points[2], false);
        SetObjActive(points[3], false);
        SetObjActive(points[0], true);
        SetMonosEnabled(taps, false);
        SetObjActive(destPositionObj, false);
        SetObjActive(m_Desk.gameObject, false);
        _GuidePanel.ClosePanel();
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        CancelInvoke();
    }
    /**
     * 设置动画某动画某时间
     */
    void setanitimeState(string aniname, float curtime)
    {
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime;
    }
    /// <summary>
    /// Same posing as the overload above, for any given Animation instead of m_Animation.
    /// </summary>
    void setanitimeState(Animation animation, string aniname, float curtime)
    {
        animation.Play(aniname);
        animation[aniname].time = curtime;
        animation[aniname].enabled = true;
        animation.Sample();
        animation[aniname].enabled = false;
        animation[aniname].time = curtime;
    }
    /**
     * 开场动画协程
     */
    IEnumerator startAction()
    {
        // After 18.6 s, plays start, start1 and start1_1 back to back; at speed 1 each wait equals
        // the clip length.
        yield return new WaitForSeconds(18.6f);
        PlayAnim("start", 1f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("start"));
        PlayAnim("start1", 1f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("start1"));
        PlayAnim("start1_1", 1f, PlayMode.StopAll);
    }
    /**
     * 概念动画协程
     */
    IEnumerator yanshi1Action()
    {
        PlayAnim("yanshi1", 1f, PlayMode.StopAll);
        // Each clip is followed by a 3 s pause, except yanshi1_4, which runs straight into
        // yanshi1_5; with a 4 s yanshi1, yanshi1_1 starts at 7 s.
        yield return new WaitForSeconds(GetAnimLength("yanshi1") + 3);
        PlayAnim("yanshi1_1", 1f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("yanshi1_1") + 3);
        PlayAnim("yanshi1_2", 1f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("yanshi1_2") + 3);
        PlayAnim("yanshi1_3", 1f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("yanshi1_3") + 3);
        PlayAnim("yanshi1_4", 1f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("yanshi1_4"));
        PlayAnim("yanshi1_5", 1f, PlayMode.StopAll);
    }
    /**
     * 概念动画协程
     */
    IEnumerator yanshi5Action()
    {
        PlayAnim("yanshi5", 1f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("yanshi5") + 3);
        PlayAnim("yanshi5_1", 1f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("yanshi5_1") + 3);
        PlayAnim("yanshi5_2", 1f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("yanshi5_2") + 3);
        PlayAnim("yanshi5_3", 1f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("yanshi5_3") + 3);
        PlayAnim("yanshi5_4", 1f, PlayMode.StopAll);
        yield return new WaitForSeconds(GetAnimLength("yanshi5_4") + 3);
        PlayAnim("yanshi5_5", 1f, PlayMode.StopAll);
    }
    /**
     * 2d 翻图页切换
     */
    void pageChanged(int index)
    {
        // Any page turn closes the guide panel and shows only points[index]; an index outside the
        // array hides every marker.
        _GuidePanel.ClosePanel();
        for (int i = 0; i < points.Length; i++)
        {
            if (index == i)
            {
                SetObjActive(points[i], true);
            }
            else
            {
                SetObjActive(points[i], false);
            }
        }
    }
    /**
     * 选择动画
     */
    public void caozuoClicked(GameObject obj)
    {
        SetObjActive(operateUI, false);
        var name = obj.name;
        Debug.Log(name);
        var fx = obj.GetComponent<HighlightPlus.HighlightEffect>();
        // The first click selects any object, lights it and shows the targets.
        if (mCaozuoList.Count == 0)
        {
            mCaozuoList.Add(obj);
            SetMonoEnabled(fx, true);
            SetObjActive(destPositionObj, true);
        }
        else if (mCaozuoList.Count == 1)
        {
            var first = mCaozuoList[0];
            if (first == obj)
            {
                return;
            }
            else
            {
                // A name without an underscore is another item, so the selection moves to it.
                if (!name.Contains("_"))
                {
                    var first_fx = first.GetComponent<HighlightPlus.HighlightEffect>();
                    SetMonoEnabled(first_fx, false);
                    mCaozuoList.Clear();
                    SetMonoEnabled(fx, true);
                    mCaozuoList.Add(obj);
                }
                else
                {
                    mCaozuoList.Add(obj);
                    SetObjActive(destPositionObj, false);
                    // A name with an underscore is a target: the text before its first underscore
                    // must equal the selected name, so after selecting A, clicking A_2 matches and
                    // B_1 does not.
                    var s = name.Split('_');
                    if (s[0] == first.name)
                    {
                        // On a match the target hides, the item stops taking taps and its caozuo
                        // clip plays; the list holds two entries until clearList, so clicks
                        // meanwhile pass every branch and only hide operateUI.
                        SetObjActive(obj, false);
                        PlayOtherEffectMusic(rightClip, false);
                        var first_tap = first.GetComponent<HedgehogTeam.EasyTouch.QuickTap>();
                        SetMonoEnabled(first_tap, false);
                        PlayAnim("caozuo" + first.name, 1f, PlayMode.StopAll);
                        Invoke("clearList", GetAnimLength("caozuo" + first.name));
                    }
                    else
                    {
                        // On a mismatch the tip panel opens and the selection is dropped, with the
                        // targets hidden until the next selection.
                        OpenUIView(UIPanelName.TipPanel, 0);
                        PlayOtherEffectMusic(errorClip, false);
                        mCaozuoList.Clear();
                    }
                    var first_fx = first.GetComponent<HighlightPlus.HighlightEffect>();
                    SetMonoEnabled(first_fx, false);
                }
            }
        }
    }
    /// <summary>
    /// Correct pairs since the last ClickApp.
    /// </summary>
    int _count;
    void clearList()
    {
        mCaozuoList.Clear();
        _count++;
        // Only exactly 9 opens ShowPanel; zailaiyici closes it and starts a new round through
        // ClickApp.
        if(_count==9){
            OpenUIView(UIPanelName.ShowPanel);
        }
    }
    public void yanshi3ValueChanged()
    {
        // Each change disables swipe and pinch and reschedules their re-enable, so they return
        // only 0.1 s after the last change.
        CancelInvoke("EnableSwipeAndPinch");
        DisableSwipeAndPinch();
        Invoke("EnableSwipeAndPinch", 0.1f);
    }
    /**
     * 再来一次
     */
    public void zailaiyici()
    {
        CloseUIView(UIPanelName.ShowPanel);
        ClickApp();
    }
    public void cancelReport()
    {
        CloseUIView(UIPanelName.ShowPanel);
    }
    /// <summary>
    /// Parent of the targets; ClickApp enables its children and their highlights, and caozuoClicked
    /// shows it only while one item is selected.
    /// </summary>
    public GameObject destPositionObj;
}
