/*
 * Runs an instrument-recognition lesson with three modes, switched by the base class's button
 * callbacks. Introduce reveals step objects one at a time, concept steps through the yanshi demo
 * clips by progress index, and app makes the user click scene objects in a shuffled order. Every
 * mode entry goes through InitScene, which stops animations, coroutines and invokes and restores
 * all objects, so switching modes mid-way never keeps a half-played state. In app mode, ClickApp
 * shuffles instrumentCaozuoitems and fills the order labels. clicktest then checks each click
 * against the item at _curIndex and either advances or counts an error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.App.Character;
using DRASALOR.Core;

/// <summary>
/// One step of the click exercise. target is the scene object whose name a click must match.
/// showName is written to the step's order label and is also used by RandomSortList to order two
/// particular entries.
/// </summary>
[System.Serializable]
public class StudySimpleInstrumentCaozuoitem{

    public GameObject paopao;
    public Transform target;
    public string showName;

}
public class StudySimpleInstrumentController : ChemistryCharacterBase
{
    /// <summary>
    /// ClickApp replaces this list with a shuffled copy. Entry i pairs with orderTexts[i] and
    /// orderAnis[i], so those arrays need at least as many entries as this list.
    /// </summary>
    public List<StudySimpleInstrumentCaozuoitem> instrumentCaozuoitems=new List<StudySimpleInstrumentCaozuoitem>();
    public GameObject[] stepShowObjs;
    public FadeColor2 fadeColor;
    public FadeColor2 fadeColor2;
    public FadeColor2 fadeColor3;
    public GameObject operateUI;
    public GameObject handClickObj;
    public GameObject xuanzeP;
    /// <summary>
    /// OnStart overwrites this field and orderAnis with the components found under xuanzeP, so
    /// values set in the inspector do not survive.
    /// </summary>
    public TextMesh[] orderTexts;
    public GameObject[] otherObj;
    public Animation[] orderAnis;

    /// <summary>
    /// Index of the step that must be clicked next. ClickApp resets it to 0, and only a correct
    /// click advances it.
    /// </summary>
    private int _curIndex = 0;
    /// <summary>
    /// Counts wrong clicks on the current step and is reset when the step advances. At exactly 3,
    /// the expected target is highlighted.
    /// </summary>
    private int _errorCount=0;
    /// <summary>
    /// Gates clicktest. It is true only between ClickApp and the final correct click, and InitScene
    /// clears it.
    /// </summary>
    private bool _caozuoEnable;

    public AudioClip rightAC;
    public AudioClip errorAC;
    /// <summary>
    /// Each forward concept step first snaps to the end pose of the matching Reset clip via
    /// setanitimeState and then plays the demo clip, so the demo starts from a known pose. Case 1
    /// stops coroutines so the timed yanshi1 sequence cannot keep firing during yanshi2.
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
                        StopAllCoroutines();
                        setanitimeState("yanshi2Reset",GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2", 0.36f);
                        break;
                    case 2:
                        // The 12 callback on yanshi2 in OnStart also starts this fade; doing it
                        // here covers a jump into yanshi3 before that point is reached.
                        fadeColor2.reStart();
                        setanitimeState("yanshi3Reset",GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 0.36f);
                        break;
                    case 3:
                        fadeColor3.reStart();
                        setanitimeState("yanshi4Reset",GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.36f);
                        break;
                    case 4:
                        setanitimeState("yanshi5Reset",GetAnimLength("yanshi5Reset"));
                        PlayAnim("yanshi5", 0.36f);
                        break;
                    default:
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

    /// <summary>
    /// Stepping back mirrors ClickBtnRight but also undoes fades. Back at 1, fadeColor2 is cleared;
    /// back at 2, fadeColor3 is cleared and fadeColor2 restarted. Each step therefore shows the
    /// fade state it had when reached going forward.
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
                        fadeColor2.resetColor();
                        setanitimeState("yanshi2Reset",GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2", 0.36f);
                        break;
                    case 2:
                        fadeColor3.resetColor();
                        fadeColor2.reStart();
                        setanitimeState("yanshi3Reset",GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 0.36f);
                        break;
                    case 3:
                        setanitimeState("yanshi4Reset",GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.36f);
                        break;
                    case 4:
                        // Going back to the last step resets the whole scene before yanshi5 plays.
                        InitScene();
                        setanitimeState("yanshi5Reset",GetAnimLength("yanshi5Reset"));
                        PlayAnim("yanshi5", 0.36f);
                        break;
                    default:
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// InitScene shows stepShowObjs, and stepShow then hides them again and brings them back one by
    /// one.
    /// </summary>
    protected override void ClickIntroduce()
    {
        InitScene();
        ResetAnim("yanshi1");
        CloseUIView(UIPanelName.ShowPanel);
        StartCoroutine(stepShow());
    }

    protected override void ClickConcept()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        // yanshi1 is a timed coroutine, so any later InitScene, which stops all coroutines,
        // cancels the rest of the sequence.
        StartCoroutine(yanshi1());
    }

    /// <summary>
    /// InitScene must run first because it re-shows otherObj and hides operateUI and xuanzeP, which
    /// the following lines then flip for the exercise.
    /// </summary>
    protected override void ClickApp()
    {
        _curIndex = 0;
        _errorCount = 0;
        InitScene();
        SetObjsActive(otherObj, false);
        ResetAllAnim();
        SetObjActive(operateUI, true);
        SetObjActive(handClickObj, true);
        SetObjActive(xuanzeP, true);
        OpenUIView(UIPanelName.TipPanel,0);
        // RandomSortList empties the list it is given and returns a new one, so the field has to
        // take the result.
        instrumentCaozuoitems = RandomSortList(instrumentCaozuoitems);
        for(int i = 0; i < instrumentCaozuoitems.Count;i++)
        {
            orderTexts[i].text = instrumentCaozuoitems[i].showName;
            // Only the first step's label group (the label's grandparent) is shown. clicktest
            // reveals each following one after a correct click.
            if(i == 0)
            {
                SetObjActive(orderTexts[i].transform.parent.parent, true);
            }else
            {
                SetObjActive(orderTexts[i].transform.parent.parent, false);
            }
        }
        PlayAnim(orderAnis[0], "paopaoMove", 0.5f);
        _caozuoEnable = true;
    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    protected override void OnStart()
    {
        orderTexts = xuanzeP.GetComponentsInChildren<TextMesh>();
        orderAnis = xuanzeP.GetComponentsInChildren<Animation>();
        // The AddClipCallback calls are chained, each result passed as the first argument of the
        // next. They add fadeColor2 restarting at 12 into yanshi2, fadeColor3 restarting at 17
        // into yanshi3, and fadeColor2 resetting at 6.87 into yanshi4.
        AnimationEx.AddClipCallback(AnimationEx.AddClipCallback(AnimationEx.AddClipCallback(m_Animation, "yanshi2", 12, () =>
        {
            fadeColor2.reStart();
        }), "yanshi3", 17, () =>
        {
            fadeColor3.reStart();
        }), "yanshi4", 6.87f, () =>
        {
            fadeColor2.resetColor();
        });
        InitScene();
    }

    /// <summary>
    /// Restores the state every mode expects: all step targets visible with highlights off, demo
    /// objects shown, exercise UI hidden and clicking disabled. Stopping coroutines here is what
    /// cancels a running yanshi1 or stepShow on a mode switch.
    /// </summary>
    private void InitScene()
    {
        foreach(StudySimpleInstrumentCaozuoitem item in instrumentCaozuoitems){
            SetObjActive(item.target,true);
            SetMonoEnabled(item.target.GetComponent<HighlightEffect>(),false);
        }
        SetObjsActive(stepShowObjs, true);
        SetObjsActive(otherObj, true);
        SetObjActive(operateUI, false);
        SetObjActive(xuanzeP, false);
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("yanshi1");
        CancelInvoke();
        fadeColor.resetColor();
        fadeColor2.resetColor();
        fadeColor3.resetColor();
        _caozuoEnable = false;
    }

    /// <summary>
    /// Poses the object at curtime in the named clip without letting the clip run, because the
    /// state is enabled only for the single Sample call. Callers pass a Reset clip's own length to
    /// apply that clip's final pose.
    /// </summary>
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
    /// Same posing as above, for an Animation other than m_Animation.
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

    /// <summary>
    /// With n objects the reveal takes n * 0.5 s, and the first object appears 0.5 s after start.
    /// </summary>
    IEnumerator stepShow()
    {
        SetObjsActive(stepShowObjs, false);
        foreach (GameObject go in stepShowObjs)
        {
            yield return new WaitForSeconds(0.5f);
            SetObjActive(go, true);
        }
    }

    /// <summary>
    /// Each wait after a PlayAnim is counted from that clip's start, using the clip length divided
    /// by the 0.5 passed to PlayAnim. Example: a yanshi1 10 long lasts 20 s, and 5 s plus 20 + 3 -
    /// 5 = 18 s puts yanshi1_2 3 s after yanshi1 ends.
    /// </summary>
    IEnumerator yanshi1()
    {
        setanitimeState("yanshi1Reset",GetAnimLength("yanshi1Reset"));
        yield return new WaitForSeconds(9.7f);
        PlayAnim("yanshi1", 0.5f);
        yield return new WaitForSeconds(5);
        // Effect audio is paused 5 s into yanshi1 and resumed when yanshi1_2 starts. The same
        // pause and resume pair brackets the tail of yanshi1_2 and the fade.
        PauseUIEffectMusic();
        yield return new WaitForSeconds(GetAnimLength("yanshi1")/0.5f+3-5);
        PlayAnim("yanshi1_2", 0.5f);
        UnpauseUIEffectMusic();
        yield return new WaitForSeconds(10.5f);
        PauseUIEffectMusic();
        // Adds up to length / 0.5 - 2 since yanshi1_2 began, so the fade starts 2 s before that
        // clip ends. For a clip 15 long this wait is 30 - 2 - 10.5 = 17.5 s.
        yield return new WaitForSeconds(GetAnimLength("yanshi1_2")/0.5f-2-10.5f);
        fadeColor.reStart();
        yield return new WaitForSeconds(5);
        UnpauseUIEffectMusic();
        setanitimeState("yanshi1_3Reset",GetAnimLength("yanshi1_3Reset"));
        PlayAnim("yanshi1_3", 0.5f);
    }

    /// <summary>
    /// Each round draws a random remaining entry and moves it from the input list to the new one.
    /// The input therefore ends empty, and the result holds every entry once.
    /// </summary>
    List<StudySimpleInstrumentCaozuoitem> RandomSortList(List<StudySimpleInstrumentCaozuoitem> item)
    {
        List<StudySimpleInstrumentCaozuoitem> newList = new List<StudySimpleInstrumentCaozuoitem>();
        int count = item.Count;
        while (newList.Count < count)
        {
            int index = Random.Range(0, item.Count);
            if (!newList.Contains(item[index]))
            {
                newList.Add(item[index]);
                item.Remove(item[index]);
            }
        }
        // The "漏斗" entry is made to come before the "试管架" entry by swapping the two when "试管架"
        // comes first. With duplicate names the last occurrence counts. An absent name keeps index
        // 0, so if only "漏斗" is present, at say index 3, it is swapped with index 0.
        int _loudouOrder = 0;
        int _shiguanjiaOrder = 0;
        for(int i = 0; i < newList.Count; i++)
        {
            if(newList[i].showName == "漏斗")
            {
                _loudouOrder = i;
            }
            if(newList[i].showName == "试管架")
            {
                _shiguanjiaOrder = i;
            }
        }
        if(_shiguanjiaOrder < _loudouOrder)
        {
            StudySimpleInstrumentCaozuoitem _shiguanjia = newList[_shiguanjiaOrder];
            StudySimpleInstrumentCaozuoitem _loudou = newList[_loudouOrder];
            newList[_shiguanjiaOrder] = _loudou;
            newList[_loudouOrder] = _shiguanjia;
        }
        return newList;
    }

    /// <summary>
    /// Retry entry point: closes the result panel, reruns ClickApp with a fresh shuffle and plays
    /// the App0 effect sound.
    /// </summary>
    public void zailaiyici()
    {
        CloseUIView(UIPanelName.ShowPanel);
        ClickApp();
        PlayUIEffectMusic("App0",false);
    }

    public void cancelReport()
    {
        CloseUIView(UIPanelName.ShowPanel);
    }

    /// <summary>
    /// Handles a click on the object named str and does nothing unless the exercise is running. A
    /// match hides that target and its label. On the last step the result panel opens, clicking
    /// turns off and every target returns with its highlight off. Otherwise the next label appears
    /// and its paopaoMove animation plays.
    /// </summary>
    public void clicktest(string str)
    {
        if (!_caozuoEnable)
            return;
        Debug.Log("click name:" + str);
        // The hand hint hides on the first click, whether it is right or wrong.
        SetObjActive(handClickObj, false);
        if(instrumentCaozuoitems[_curIndex].target.name == str)
        {
            OpenUIView(UIPanelName.TipPanel,1);
            PlayOtherEffectMusic(rightAC,false);
            SetObjActive(instrumentCaozuoitems[_curIndex].target,false);
            SetObjActive(orderTexts[_curIndex].transform.parent.parent,false);
            if(_curIndex == instrumentCaozuoitems.Count-1)
            {
                OpenUIView(UIPanelName.ShowPanel);
                _caozuoEnable = false;
                foreach (StudySimpleInstrumentCaozuoitem item in instrumentCaozuoitems)
                {
                    SetObjActive(item.target, true);
                    SetMonoEnabled(item.target.GetComponent<HighlightEffect>(), false);
                }
            }else
            {
                _curIndex++;
                _errorCount = 0;
                SetObjActive(orderTexts[_curIndex].transform.parent.parent, true);
                PlayAnim(orderAnis[_curIndex], "paopaoMove", 0.5f);
                // Clears the highlight that a third wrong click may have turned on for the step
                // just finished.
                SetMonoEnabled(instrumentCaozuoitems[_curIndex-1].target.GetComponent<HighlightEffect>(), false);
            }
        }else{
            _errorCount++;
            // The check is for exactly 3, so the highlight is enabled once; later misses only
            // replay the error sound and tip.
            if (_errorCount == 3)
            {
                Debug.Log("error 3");
                SetMonoEnabled(instrumentCaozuoitems[_curIndex].target.GetComponent<HighlightEffect>(), true);
            }
            PlayOtherEffectMusic(errorAC,false);
            OpenUIView(UIPanelName.TipPanel,2);
        }
    }
}
