/*
 * Maps the base class's left and right button callbacks, per button state and progress step, onto
 * scene setups for introduce, concept and app modes. Every mode starts with InitScene, which hides
 * operateUI, stops animations, coroutines and pending Invoke calls, and rewinds the yanshi1 clip;
 * app mode then shows operateUI again. The two setanitimeState helpers pose an animation at a
 * given time without letting it play on.
 */
using UnityEngine;
using DRASALOR.App;
using UnityEngine.UI;
using DG.Tweening;

public class DifferenceGassController : ChemistryCharacterBase
{
    public GameObject operateUI;

    /// <summary>
    /// Right button: concept step 0 and app mode rebuild their scene; introduce and other concept
    /// steps do nothing.
    /// </summary>
    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Introduce:
                break;
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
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
    /// Left button: introduce rebuilds its setup, concept steps 0 and 5 reset the scene, and other
    /// states are ignored.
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
                    case 5:
                        InitScene();
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        break;
                    case 0:
                        ClickConcept();
                        break;
                    default:
                        break;
                }
                break;

            default:
                break;
        }
    }

    protected override void ClickIntroduce()
    {
        InitScene();
        ResetAnim("yanshi1");
    }

    protected override void ClickConcept()
    {
        InitScene();
    }

    protected override void ClickApp()
    {
        InitScene();
        
        ResetAllAnim();
        SetObjActive(operateUI, true);
    }

    /// <summary>
    /// When the opening animation ends, the scene starts in introduce mode.
    /// </summary>
    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    protected override void OnStart()
    {
        InitScene();
    }
    /// <summary>
    /// Clears running state before each mode is set up, so animations and delayed calls from the
    /// previous mode cannot act on the new one.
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

    /// <summary>
    /// Samples the clip at curtime while the state is enabled, then disables it so the sampled pose
    /// holds instead of advancing; the time is written again after disabling.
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
    /// Does the same on a given Animation instead of m_Animation.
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

}
