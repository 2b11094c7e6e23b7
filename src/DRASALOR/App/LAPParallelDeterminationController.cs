/*
 * Runs a five-step concept sequence and an angle exercise. The concept buttons walk anim1 to anim5
 * through CommonProgress. App mode picks one random target object from mian and lets the user drag
 * the circular slider s to scrub the "app" animation; the z angle of t1 is read back into two
 * labels. When the slider is released, the angle is compared with the target's name. A match shows
 * tip 0, waits, plays "s" and restarts the exercise with a new random target; a miss shows tip 1.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
  public class LAPParallelDeterminationController : MathCharacterBase
  {
    #region  物体

    [Foldout("对象", true)] public GameObject anim1;
    public GameObject anim2;
    public GameObject anim3;

    public GameObject anim4;

    public GameObject anim5;

    public GameObject app;

    #endregion

    #region  控件

    [Foldout("App", true)] public CircleSlider s;

    public TextMesh txt1;
    public TextMesh txt2;

    public Transform t1;

    /// <summary>
    /// Candidate targets for the exercise. Up only recognises the names "30", "45", "60" and "90";
    /// a target with any other name gets neither a success nor a tip.
    /// </summary>
    public GameObject[] mian;

    #endregion

    /// <summary>
    /// Set by ClickApp and read by Up, so ClickApp must run before the slider can be released.
    /// </summary>
    private GameObject _CurrentObj;

    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
      switch (btnState)
      {
        case BtnState.Introduce:
          ClickIntroduce();
          break;
        case BtnState.Concept:
          // Both buttons pass the step being left first and the step entered second. Left at
          // progress p goes from anim(p+3) back to anim(p+2); for example, p=0 goes from anim3 to
          // anim2.
          switch (progress)
          {
            case 0:
              CommonProgress(anim3, anim2);
              break;
            case 1:
              CommonProgress(anim4, anim3);
              break;
            case 2:
              CommonProgress(anim5, anim4);
              break;
            // At the last step the character is reset and anim5 is shown alone rather than passed
            // through CommonProgress.
            case 3:
              InitCharacter();
              SetObjActive(anim5);
              DOShowCharacter(1, 0.5f, true);
              break;
          }

          break;
      }
    }

    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
      switch (btnState)
      {
        case BtnState.Concept:
          // Right at progress p moves forward from anim(p+1) to anim(p+2); for example, p=3 moves
          // from anim4 to anim5.
          switch (progress)
          {
            case 0:
              CommonProgress(anim1, anim2);
              break;
            case 1:
              CommonProgress(anim2, anim3);
              break;
            case 2:
              CommonProgress(anim3, anim4);
              break;
            case 3:
              CommonProgress(anim4, anim5);
              break;
          }

          break;
        case BtnState.App:
          ClickApp();
          break;
      }
    }

    public override void InitCharacter()
    {
      StopAllCoroutines();
      DOKill(m_Character);
      SetObjActive(anim1, false);
      SetObjActive(anim2, false);
      SetObjActive(anim3, false);
      SetObjActive(anim4, false);
      SetObjActive(anim5, false);
      SetObjActive(app, false);
      CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
    }


    protected override void ClickIntroduce()
    {
      InitCharacter();
      SetObjActive(anim1);
      DOShowCharacter(1, 0.5f, false);
    }

    protected override void ClickConcept()
    {
      InitCharacter();
      SetObjActive(anim2);
      DOShowCharacter(1, 0.5f, false);
    }

    protected override void ClickApp()
    {
      InitCharacter();
      if (s)
        s.Init();
      if (txt1)
        txt1.text = "0°";
      if (txt2)
        txt2.text = "360°";
      SetObjActive(app);
      // All candidates are hidden first, so only the randomly chosen one stays visible.
      SetObjsActive(mian, false);
      _CurrentObj = mian.GetRandom();
      SetObjActive(_CurrentObj);
      PlayAnim("app", 0, PlayMode.StopSameLayer);
      SetAnimNormalizedTime("app", 0);
      // The operate panel opens only after the show tween completes. If DOShowCharacter returns
      // null, the panel is never opened.
      DOShowCharacter(1, 0.5f, false)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
    }

    protected override void OnStart()
    {
      if (app)
        m_Animation = app.GetComponent<Animation>();
      if (s)
      {
        // Slider drags scrub the exercise animation, and the answer is checked only when the
        // pointer is lifted.
        s.onValueChanged.AddListener(S);
        s.onPointerUp.AddListener(Up);
      }

      SetObjActive(anim2, false);
      SetObjActive(anim3, false);
      SetObjActive(anim4, false);
      SetObjActive(anim5, false);
      SetObjActive(app, false);
      SetObjsActive(mian, false);
    }

    private void S(float f)
    {
      // Speed 0 freezes "app", so the slider value f sets the pose directly as a normalized time.
      // Check runs afterwards so it reads t1 in that pose.
      PlayAnim("app", 0, PlayMode.StopSameLayer);
      SetAnimNormalizedTime("app", f);
      Check();
    }

    private int Check()
    {
      // The angle is clamped and rounded to whole degrees, and the second label shows its
      // complement. For example, z=29.6 gives 30, so the labels read "30°" and "330°".
      var f = Mathf.RoundToInt(Mathf.Clamp(t1.localEulerAngles.z, 0, 360));
      if (txt1)
        txt1.text = f + "°";
      if (txt2)
        txt2.text = 360 - f + "°";
      return f;
    }

    private void Up()
    {
      var f = Check();
      // Each target accepts its own angle or that angle plus 180. For the "45" target, either 45
      // or 225 counts.
      switch (_CurrentObj.name)
      {
        case "30":
        {
          if (f == 30 || f == 210)
          {
            Finish();
          }
          else
            OpenUIView(UIPanelName.TipPanel, 1);

          break;
        }
        case "45":
        {
          if (f == 45 || f == 225)
          {
            Finish();
          }
          else
            OpenUIView(UIPanelName.TipPanel, 1);

          break;
        }
        case "60":
        {
          if (f == 60 || f == 240)
          {
            Finish();
          }
          else
            OpenUIView(UIPanelName.TipPanel, 1);

          break;
        }
        case "90":
        {
          if (f == 90 || f == 270)
          {
            Finish();
          }
          else
            OpenUIView(UIPanelName.TipPanel, 1);

          break;
        }
      }
    }

    private void Finish()
    {
      CloseUIView(UIPanelName.OperatePanel);
      OpenUIView(UIPanelName.TipPanel, 0);
      // Started by name, so StopAllCoroutines in InitCharacter also cancels a pending restart.
      StartCoroutine("CS");
    }

    private IEnumerator CS()
    {
      // Over about 12 seconds the result plays, and then ClickApp restarts the exercise with a
      // fresh random target.
      yield return new WaitForSeconds(4);
      PlayAnim("s", 1, PlayMode.StopSameLayer);
      yield return new WaitForSeconds(8);
      ClickApp();
    }
  }
}
