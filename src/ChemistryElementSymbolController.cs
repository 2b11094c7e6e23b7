/*
 * Runs an element-symbol lesson with intro, demo and practice modes. Intro and demo steps pose a
 * Reset clip at its last frame, then play timed clip sequences from coroutines. Practice mode is a
 * two-level card game. In level one the learner flips the four cards whose parent is named fe_2,
 * cl_2, h_2 or na_2; after the fourth, hanzi appears and level two matches cards in pairs by
 * parent-name prefix, opening the report panel after eight matches. InitScene cancels coroutines
 * and Invoke calls, so entering any mode drops another mode's pending steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
public class ChemistryElementSymbolController : ChemistryCharacterBase
{
    public GameObject shiyanqicai;
    public GameObject kapian;
    public GameObject startObj;
    public GameObject yanshi2Tag;
    public GameObject yanshi4Tag1;
    public GameObject yanshi4Tag2;
    public AudioClip lingdangClip;
    public GameObject[] Fe_H;
    public GameObject operateUI;
    //【0】：白色，【1】：红色
    public Material[] cardMaterials;
    public GameObject hanzi;
    public AudioClip rightClip;
    public AudioClip errorClip;

    private bool _FirstLevel = true;
    /// <summary>
    /// Colliders of every card under kapian. Each card's parent holds its Animation, and the
    /// parent's name serves as the card's identity.
    /// </summary>
    private BoxCollider[] allCards;
    /// <summary>
    /// Distinct target cards flipped in level one; reaching 4 ends the level.
    /// </summary>
    private int _checkWrongCount;
    private List<string> _wrongClickedList;
    /// <summary>
    /// Level-two selection of zero to two cards; while it holds two, clicks are ignored until
    /// checkRight or checkerror clears it.
    /// </summary>
    private List<GameObject> _Step2ClickedList;
    private int _rightCount;
    /// <summary>
    /// Right button. Demo steps 1 to 3 first pose their Reset clip at its last frame to set the
    /// layout, then play or schedule the step. Progress 0 restarts the demo.
    /// </summary>
    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            //简介
            case BtnState.Introduce:
                break;
            //演示
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        StopAllCoroutines();
                        SetObjActive(m_Desk.gameObject, false);
                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2");
                        break;
                    case 2:
                        SetObjActive(m_Desk.gameObject, false);
                        SetObjActive(yanshi2Tag, false);
                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        // Starts yanshi3 at 17.7 s, yanshi3_1 at 24.3 s and yanshi3_2 at 31.6 s
                        // after the click.
                        StartCoroutine(yanshi3Action());
                        break;
                    case 3:
                        StopAllCoroutines();
                        SetObjsActive(Fe_H, true);
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        // The same 0.36 is passed to SetAnimSpeed when yanshi4 resumes after its
                        // pause.
                        PlayAnim("yanshi4", 0.36f);
                        break;
                }
                break;
            //App
            case BtnState.App:
                ClickApp();
                break;


        }
    }

    /// <summary>
    /// Left button rebuilds steps 2 and 3 the same way; progress 2 also hides the Fe_H objects and
    /// yanshi4 labels that step 4 showed.
    /// </summary>
    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            //简介
            case BtnState.Introduce:
                this.ClickIntroduce();
                break;
            //演示
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        StopAllCoroutines();
                        SetObjActive(m_Desk.gameObject, false);
                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2");
                        break;
                    case 2:
                        SetObjsActive(Fe_H, false);
                        StopAllCoroutines();
                        SetObjActive(m_Desk.gameObject, false);
                        SetObjActive(yanshi4Tag1, false);
                        SetObjActive(yanshi4Tag2, false);
                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        StartCoroutine(yanshi3Action());
                        break;
                }
                break;

        }
    }

    protected override void ClickIntroduce()
    {
        InitScene();
        SetObjActive(m_Desk.gameObject, false);
        SetObjActive(startObj, true);
        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        StartCoroutine(startAction());
    }

    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(shiyanqicai, true);
        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        StartCoroutine(yanshi1Action());
        SetObjActive(m_Desk.gameObject, false);
    }

    /// <summary>
    /// Reactivates and whitens every card. Cards whose parent Animation holds exactly two clips are
    /// posed at frame 0 of cardRotate, which undoes a level-one flip.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();
        ResetAllAnim();
        SetObjActive(operateUI, true);

        SetObjActive(kapian, true);
        _FirstLevel = true;
        _checkWrongCount = 0;
        _rightCount = 0;
        _wrongClickedList = new List<string>();
        _Step2ClickedList = new List<GameObject>();
        foreach (var item in allCards)
        {
            SetObjActive(item.gameObject, true);
            item.gameObject.GetComponent<MeshRenderer>().material = cardMaterials[0];
            Animation animation = item.transform.parent.GetComponent<Animation>();
            if (animation.GetClipCount() == 2)
            {
                setanitimeState(animation, "cardRotate", 0);
            }
        }
    }

    /// <summary>
    /// Enters intro mode 2.7 s later unless an InitScene call cancels the Invoke first.
    /// </summary>
    protected override void OpenAnimEnd()
    {

        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        PlayAnim("start1", 10);

        Invoke("ClickIntroduce", 2.7f);

    }

    protected override void OnStart()
    {
        // Collected before InitScene hides kapian, because GetComponentsInChildren skips inactive
        // objects by default.
        allCards = kapian.GetComponentsInChildren<BoxCollider>();
        m_Animation.AddClipEndCallback("yanshi2", () =>
        {
            SetObjActive(yanshi2Tag, true);
        }).AddClipEndCallback("yanshi4", () =>
        {
            SetObjActive(yanshi4Tag2, true);
        });

        // yanshi4 shows tag1 from 0.2 s to 1.5 s and tag2 when the clip ends.
        m_Animation.AddClipCallback("yanshi4", 0.2f, () =>
         {
             SetObjActive(yanshi4Tag1, true);

         });
        m_Animation.AddClipCallback("yanshi4", 1.5f, () =>
        {
            SetObjActive(yanshi4Tag1, false);

        }); m_Animation.AddClipCallback("yanshi4", 0.83f, () =>
        {
            //暂停点燃的过程
            SetAnimSpeed("yanshi4", 0);
            // Freezes the clip at 0.83 s; the coroutine resumes it 2 s later unless
            // StopAllCoroutines runs first.
            StartCoroutine(yanshi4ReStartAction());
        });

        InitScene();

        SetObjActive(startObj, true);
        SetObjActive(m_Desk.gameObject, false);
    }

    /// <summary>
    /// Hides every step object and cancels clips, coroutines and Invoke calls, including a pending
    /// caozuoStep2, checkRight, checkerror or ClickIntroduce.
    /// </summary>
    private void InitScene()
    {
        SetObjActive(operateUI, false);
        SetObjsActive(Fe_H, false);
        SetObjActive(startObj, false);
        SetObjActive(kapian, false);
        SetObjActive(hanzi, false);

        SetObjActive(shiyanqicai, false);
        SetObjActive(m_Desk.gameObject, true);
        SetObjActive(yanshi2Tag, false);
        SetObjActive(yanshi4Tag1, false);
        SetObjActive(yanshi4Tag2, false);
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("yanshi1");
        CancelInvoke();
    }

    /// <summary>
    /// 控制动画到特定时间
    /// </summary>
    /// <param name="aniname"></param>
    /// <param name="curtime"></param>
    private void setanitimeState(string aniname, float curtime)
    {
        // Plays, samples once at curtime, then disables the state so the pose stays frozen;
        // passing a clip's length shows its last frame.
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime;
    }

    private void setanitimeState(Animation animation, string aniname, float curtime)
    {
        animation.Play(aniname);
        animation[aniname].time = curtime;
        animation[aniname].enabled = true;
        animation.Sample();
        animation[aniname].enabled = false;
        animation[aniname].time = curtime;
    }

    /// <summary>
    /// Plays start1 at 4.9 s, start2 at 9.6 s, start4 with the bell at 16.0 s and start3 at 22.4 s.
    /// </summary>
    IEnumerator startAction()
    {
        yield return new WaitForSeconds(4.9f);
        PlayAnim("start1", 1);

        yield return new WaitForSeconds(4.7f);
        PlayAnim("start2", 1);
        yield return new WaitForSeconds(6.4f);
        PlayAnim("start4", 1);
        PlayOtherEffectMusic(lingdangClip, false);
        yield return new WaitForSeconds(6.4f);
        PlayAnim("start3", 1);
    }

    /// <summary>
    /// Plays yanshi1 at 8.7 s, yanshi1_1 at 16.0 s, yanshi1_2 at 21.8 s and yanshi1_3 at 28.0 s.
    /// </summary>
    IEnumerator yanshi1Action()
    {
        yield return new WaitForSeconds(8.7f);
        PlayAnim("yanshi1", 1);

        yield return new WaitForSeconds(7.3f);
        PlayAnim("yanshi1_1", 1);
        yield return new WaitForSeconds(5.8f);
        PlayAnim("yanshi1_2", 1);
        yield return new WaitForSeconds(6.2f);
        PlayAnim("yanshi1_3", 1);

    }
    IEnumerator yanshi3Action()
    {
        yield return new WaitForSeconds(17.7f);
        PlayAnim("yanshi3", 1);

        yield return new WaitForSeconds(6.6f);
        PlayAnim("yanshi3_1", 1);
        yield return new WaitForSeconds(7.3f);
        PlayAnim("yanshi3_2", 1);
        yield return new WaitForSeconds(1f);

    }

    IEnumerator yanshi4ReStartAction()
    {
        yield return new WaitForSeconds(2f);
        SetAnimSpeed("yanshi4", 0.36f);
    }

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
    /// Receives a card object whose parent carries the card's Animation and name. Behaviour depends
    /// on _FirstLevel.
    /// </summary>
    public void cardClicked(GameObject go)
    {
        SetObjActive(operateUI, false);
        Animation animation = go.transform.parent.GetComponent<Animation>();
        string animationName = go.transform.parent.name;
        bool isRight = true;
        // Only these four parents are level-one targets; any other card just wobbles.
        if (animationName == "fe_2" || animationName == "cl_2" || animationName == "h_2" || animationName == "na_2")
        {
            isRight = false;
        }
        if (_FirstLevel)
        {
            if (!isRight)
            {
                // Flipping an already flipped target is ignored, so each target counts once.
                if (_wrongClickedList.Contains(animationName))
                {
                    return;
                }
                animation.Play("cardRotate");
                _wrongClickedList.Add(animationName);
                _checkWrongCount++;
                if (_checkWrongCount == 4)
                {
                    // Level two begins once the fourth flip has finished.
                    Invoke("caozuoStep2", GetAnimLength(animation, "cardRotate"));
                }
            }
            else
            {
                animation.Play("yaohuang");
            }

        }
        else
        {
            // Re-clicking the first selected card does nothing; a third card fails the Count check
            // below.
            if (_Step2ClickedList.Count == 1 && _Step2ClickedList[0] == go)
            {
                return;
            }
            if (_Step2ClickedList.Count < 2)
            {
                _Step2ClickedList.Add(go);
                go.GetComponent<MeshRenderer>().material = cardMaterials[1];
                if (_Step2ClickedList.Count == 2)
                {
                    // Compares the text before the first underscore; parents fe_2 and fe_1 both
                    // give fe.
                    if (_Step2ClickedList[0].transform.parent.name.Split('_')[0] == _Step2ClickedList[1].transform.parent.name.Split('_')[0])
                    {
                        _rightCount++;
                        PlayOtherEffectMusic(rightClip, false);
                        Invoke("checkRight", 1f);
                    }
                    else
                    {
                        PlayOtherEffectMusic(errorClip, false);
                        _Step2ClickedList[0].transform.parent.GetComponent<Animation>().Play("yaohuang");
                        _Step2ClickedList[1].transform.parent.GetComponent<Animation>().Play("yaohuang");
                        // The wrong pair stays red until the wobble finishes, then checkerror
                        // whitens both cards.
                        Invoke("checkerror", GetAnimLength(animation, "yaohuang"));
                    }

                }
            }
        }
    }

    private void caozuoStep2()
    {
        _FirstLevel = false;
        SetObjActive(hanzi, true);
        OpenUIView(UIPanelName.TipPanel, 0);
    }

    /// <summary>
    /// Runs 1 s after a match, hides both cards and frees the selection; the eighth match opens the
    /// report panel.
    /// </summary>
    private void checkRight()
    {
        SetObjActive(_Step2ClickedList[0], false);
        SetObjActive(_Step2ClickedList[1], false);
        _Step2ClickedList.Clear();

        if (_rightCount == 8)
        {
            OpenUIView(UIPanelName.ShowPanel);
        }
    }

    private void checkerror()
    {
        _Step2ClickedList[0].GetComponent<MeshRenderer>().material = cardMaterials[0];
        _Step2ClickedList[1].GetComponent<MeshRenderer>().material = cardMaterials[0];
        _Step2ClickedList.Clear();
    }

}
