/*
 * Runs a scene controller with three modes, Introduce, Concept and App, chosen through the
 * overridden left and right button handlers. Each mode first calls InitScene to stop animations,
 * coroutines and pending invokes and to hide operateUI. Introduce and Concept then close
 * ShowPanel, while App shows operateUI. OpenAnimEnd leads straight into Introduce, and zailaiyici
 * re-enters App after closing the report panel.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//固液不加热制取气体                    
//2-6  GasProduceOfSolidLiquidNoHotController
public class GasProduceOfSolidLiquidNoHotController : ChemistryCharacterBase
{
    public GameObject operateUI;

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
                }

                break;
            case BtnState.App:
                ClickApp();
                break;
        }
    }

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
                    case 5:
                        // Going left at Concept progress 5 only resets the scene and leaves
                        // ShowPanel as it is.
                        InitScene();
                        break;
                }

                break;
        }
    }

    protected override void ClickIntroduce()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        ResetAnim("yanshi1");
    }

    protected override void ClickConcept()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
    }

    protected override void ClickApp()
    {
        InitScene();
        ResetAllAnim();
        SetObjActive(operateUI, true);
    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    protected override void OnStart()
    {
        InitScene();
    }

    /// <summary>
    /// Every mode entry uses this reset. ClickApp shows operateUI after calling it, so App is the
    /// only mode that leaves operateUI visible.
    /// </summary>
    private void InitScene()
    {
        SetObjActive(operateUI, false);
        StopAllAnim();
        StopAllCoroutines();

        ResetAllAnim();
        ResetAnim("yanshi1");
        CancelInvoke();
    }

    #region 方法

    /// <summary>
    /// Poses the object at curtime of the clip without letting it run. Play selects the clip,
    /// enabling it and calling Sample applies that frame, and disabling it stops further advance.
    /// The time is set again afterwards so the state still holds curtime.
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

    /// <summary>
    /// Uses the same posing steps on a caller-supplied Animation instead of m_Animation.
    /// </summary>
    private void setanitimeState(Animation animation, string aniname, float curtime)
    {
        animation.Play(aniname);
        animation[aniname].time = curtime;
        animation[aniname].enabled = true;
        animation.Sample();
        animation[aniname].enabled = false;
        animation[aniname].time = curtime;
    }

    #endregion


    public void zailaiyici()
    {
        CloseUIView(UIPanelName.ShowPanel);
        ClickApp();
    }

    public void cancelReport()
    {
        CloseUIView(UIPanelName.ShowPanel);
    }
}
