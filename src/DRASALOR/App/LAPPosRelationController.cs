/*
 * Runs the same five-step concept sequence (anim1 to anim5) and the same slider-driven angle
 * exercise as the parallel-determination controller, but with a single fixed figure and no random
 * target. Dragging the circular slider s scrubs the "app" animation on app. The z angle of t1 is
 * shown in one label and its complement in the other. Releasing the slider opens one of four tips,
 * chosen by the angle.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
  public class LAPPosRelationController : MathCharacterBase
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

    #endregion


    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
      switch (btnState)
      {
        case BtnState.Introduce:
          ClickIntroduce();
          break;
        case BtnState.Concept:
          // Left at progress p passes anim(p+3) as the step being left and anim(p+2) as the step
          // entered. At p=3 the character resets to anim5 alone.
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
          // Right at progress p passes anim(p+1) as the step being left and anim(p+2) as the step
          // entered.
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
      // The animation is held at speed 0 and normalized time 0, so it starts at the slider's
      // initial position. The panel opens only after the show tween completes.
      PlayAnim("app", 0, PlayMode.StopSameLayer);
      SetAnimNormalizedTime("app", 0);
      DOShowCharacter(1, 0.5f, false)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
    }

    protected override void OnStart()
    {
      // PlayAnim and SetAnimNormalizedTime without an explicit Animation act on this component
      // from app.
      if (app)
        m_Animation = app.GetComponent<Animation>();
      if (s)
      {
        s.onValueChanged.AddListener(S);
        s.onPointerUp.AddListener(Up);
      }

      SetObjActive(anim2, false);
      SetObjActive(anim3, false);
      SetObjActive(anim4, false);
      SetObjActive(anim5, false);
      SetObjActive(app, false);
    }

    private void S(float f)
    {
      PlayAnim("app", 0, PlayMode.StopSameLayer);
      SetAnimNormalizedTime("app", f);
      Check();
    }

    private int Check()
    {
      // The angle is rounded to whole degrees. For example, z=239.7 gives 240, so the labels show
      // "240°" and "120°".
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
      // Tips 0 and 1 each accept an angle or the angle plus 180. Tip 2 accepts only 150, and every
      // other angle, including 330, falls through to tip 3.
      if (f == 60 || f == 240)
      {
        OpenUIView(UIPanelName.TipPanel, 0);
      }
      else if (f == 30 || f == 270)
      {
        OpenUIView(UIPanelName.TipPanel, 1);
      }
      else if (f == 150)
      {
        OpenUIView(UIPanelName.TipPanel, 2);
      }
      else
      {
        OpenUIView(UIPanelName.TipPanel, 3);
      }
    }
  }
}
