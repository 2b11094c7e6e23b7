/*
 * Plays a concept sequence of clips anim1 to anim5 on one object, each at its own speed from the
 * speed array. App mode then runs an angle exercise. Scrubbing the slider poses the separate
 * Animation a, and the mesh turns green whenever t1 sits on a multiple of 30 degrees. On release,
 * each angle pair that differs by 180 degrees opens its own tip and plays its own clip, "b" to
 * "g". During that clip the operate panel is hidden.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
  public class LAPParallelNatureController : MathCharacterBase
  {
    /// <summary>
    /// Element k is the playback speed of clip anim(k+1), so the array needs all five entries.
    /// </summary>
    public float[] speed = new float[5];

    #region  物体

    [Foldout("对象", true)] public GameObject anim;

    public GameObject app;
    /// <summary>
    /// Animation for the app object. It is addressed explicitly because m_Animation belongs to
    /// anim.
    /// </summary>
    public Animation a;

    #endregion

    #region  控件

    [Foldout("App", true)] public CircleSlider s;

    public Transform t1;
    public MeshRenderer mesh;

    #endregion

    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
      switch (btnState)
      {
        case BtnState.Introduce:
          ClickIntroduce();
          break;
        case BtnState.Concept:
          // At the last step the character is reset and anim is shown again before anim5 plays.
          if (progress == 3)
          {
            InitCharacter();
            SetObjActive(anim);
          }

          // Progress p plays anim(p+2) at speed[p+1]. For example, p=1 plays "anim3" at speed[2].
          PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopSameLayer);
          DOShowCharacter(1, 0.5f, true);
          break;
      }
    }

    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
      switch (btnState)
      {
        case BtnState.Concept:
          // At progress 0 the right button fully restarts the concept at anim2. Later steps play
          // anim(p+2) without a reset.
          if (progress == 0)
            ClickConcept();
          else
          {
            PlayAnim("anim" + (progress + 2), speed[progress + 1], PlayMode.StopSameLayer);
            DOShowCharacter(1, 0.5f, true);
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
      SetObjActive(anim, false);
      SetObjActive(app, false);
      CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
    }


    protected override void ClickIntroduce()
    {
      InitCharacter();
      SetObjActive(anim);
      PlayAnim("anim1", speed[0], PlayMode.StopSameLayer);
      DOShowCharacter(1, 0.5f, false);
    }

    protected override void ClickConcept()
    {
      InitCharacter();
      SetObjActive(anim);
      PlayAnim("anim2", speed[1], PlayMode.StopSameLayer);
      DOShowCharacter(1, 0.5f, false);
    }

    protected override void ClickApp()
    {
      InitCharacter();
      if (s)
        s.Init();
      SetObjActive(app, true);
      SetSharedMaterialColor(mesh, Color.red);
      // Speed 0 holds clip "a" at its start, so the slider alone drives the pose.
      PlayAnim(a, "a", 0, PlayMode.StopSameLayer);
      SetAnimNormalizedTime(a, "a", 0);
      DOShowCharacter(1, 0.5f, false)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
    }

    protected override void OpenAnim()
    {
      PlayAnim("anim1", speed[0], PlayMode.StopSameLayer);
      base.OpenAnim();
    }

    protected override void OnStart()
    {
      if (anim)
        m_Animation = anim.GetComponent<Animation>();
      if (s)
      {
        s.onValueChanged.AddListener(SS);
        s.onPointerUp.AddListener(Up);
      }

      SetMaterialColor(mesh, Color.red);
    }

    private void SS(float f)
    {
      PlayAnim(a, "a", 0, PlayMode.StopSameLayer);
      SetAnimNormalizedTime(a, "a", f);
      Check();
    }

    private int Check()
    {
      var i = Mathf.RoundToInt(Mathf.Clamp(t1.localEulerAngles.z, 0, 360));
      // This covers every multiple of 30 from 0 to 360. Each of these values also matches one
      // branch in Up, so a green mesh on release always yields a tip and a clip.
      switch (i)
      {
        case 0:
        case 30:
        case 60:
        case 90:
        case 120:
        case 150:
        case 180:
        case 210:
        case 240:
        case 270:
        case 300:
        case 330:
        case 360:

          SetSharedMaterialColor(mesh, Color.green);
          break;
        default:
          SetSharedMaterialColor(mesh, Color.red);
          break;
      }

      return i;
    }

    private void Up()
    {
      var i = Check();
      // Each branch pairs an angle with the same angle plus 180. Tip indices 0 to 5 go with clips
      // "b" to "g"; for example, 120 or 300 gives tip 1 and clip "c".
      if (i == 90 || i == 270)
      {
        OpenUIView(UIPanelName.TipPanel, 0);
        SetSharedMaterialColor(mesh, Color.green);
        StartCoroutine("S", "b");
      }
      else if (i == 120 || i == 300)
      {
        OpenUIView(UIPanelName.TipPanel, 1);
        SetSharedMaterialColor(mesh, Color.green);
        StartCoroutine("S", "c");
      }
      else if (i == 150 || i == 330)
      {
        OpenUIView(UIPanelName.TipPanel, 2);
        SetSharedMaterialColor(mesh, Color.green);
        StartCoroutine("S", "d");
      }
      else if (i == 0 || i == 180 || i == 360)
      {
        OpenUIView(UIPanelName.TipPanel, 3);
        SetSharedMaterialColor(mesh, Color.green);
        StartCoroutine("S", "e");
      }
      else if (i == 30 || i == 210)
      {
        OpenUIView(UIPanelName.TipPanel, 4);
        SetSharedMaterialColor(mesh, Color.green);
        StartCoroutine("S", "f");
      }
      else if (i == 60 || i == 240)
      {
        OpenUIView(UIPanelName.TipPanel, 5);
        SetSharedMaterialColor(mesh, Color.green);
        StartCoroutine("S", "g");
      }
      else
        SetSharedMaterialColor(mesh, Color.red);
    }

    private IEnumerator S(string s)
    {
      CloseUIView(UIPanelName.OperatePanel);
      // The operate panel stays closed while the clip plays at half speed, so no new input
      // arrives. It reopens after the fixed 8.34-second wait.
      PlayAnim(a, s, 0.5f, PlayMode.StopSameLayer);
      yield return new WaitForSeconds(8.34f);
      OpenUIView(UIPanelName.OperatePanel);
    }
  }
}
