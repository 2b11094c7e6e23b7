/*
 * Drives a lesson scene in stages: in the concept stage the left and right buttons step through
 * seven animation objects, and in the app stage the user can move bi across a grid of points or
 * scrub the "app" animation with cs. InitCharacter is the shared reset that each stage entry calls
 * first. It hides every anim object and kills running tweens. Direction events from t change
 * _BiPos, and SetBiPos then places bi. Confirm and PUP check for the start state; otherwise they
 * tween bi back to the transform recorded in OnStart before reopening the operate panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App {
  public class CongruentTriangleController : MathCharacterBase {
    [Foldout("对象", true)]
    public GameObject anim1, anim2, anim3, anim4, anim5, anim6, anim7, app;
    [Foldout("App", true)] public MIIToggle t;
    public CircleSlider cs;
    public GameObject s;
    public Transform bi;
    public GameObject[] mesh;
    /// <summary>
    /// OnStart maps keys 0 to 5 onto Row1, Row2, Row4, Row5, Row6 and Row7 in that order. SetBiPos
    /// reads element y of the chosen array, so each array needs at least seven transforms for y in
    /// 0..6.
    /// </summary>
    public Transform[] Row1, Row2, Row4, Row5, Row6, Row7;
    /// <summary>
    /// Snapshot of bi taken in OnStart, which Confirm and PUP tween bi back to; it stays null when
    /// bi is unassigned at start.
    /// </summary>
    private TransformRecord _Record;
    /// <summary>
    /// Current grid cell of bi: x picks a row array (0..5) and y an element in it (0..6). (1,1) is
    /// the start cell used by ClickApp, Confirm and SetBiPos.
    /// </summary>
    private RecordPos _BiPos = new RecordPos(1, 1);
    private Dictionary<int, Transform[]> _Dians = new Dictionary<int, Transform[]>(7);

    /// <summary>
    /// In the concept stage, progress n passes anim(n+3) then anim(n+2), the reverse of the right
    /// button's pair; for example, progress 2 passes anim5 then anim4. Progress 5 instead resets
    /// everything and shows anim7.
    /// </summary>
    protected override void ClickBtnLeft(BtnState btnState, int progress) {
      switch (btnState) {
        case BtnState.Introduce:
          ClickIntroduce();
          break;
        case BtnState.Concept: {
          switch (progress) {
            case 0:
              CommonProgress(anim3, anim2, true);
              break;
            case 1:
              CommonProgress(anim4, anim3, true);
              break;
            case 2:
              CommonProgress(anim5, anim4, true);
              break;
            case 3:
              CommonProgress(anim6, anim5, true);
              break;
            case 4:
              CommonProgress(anim7, anim6, true);
              break;
            case 5:
              InitCharacter();
              SetObjActive(anim7);
              DOShowCharacter(1f, 0.5f, true);
              break;
          }

          break;
        }
      }
    }

    /// <summary>
    /// Progress n passes anim(n+1) then anim(n+2), so progress 0 goes from anim1 to anim2 and
    /// progress 5 from anim6 to anim7.
    /// </summary>
    protected override void ClickBtnRight(BtnState btnState, int progress) {
      switch (btnState) {
        case BtnState.Concept: {
          switch (progress) {
            case 0:
              CommonProgress(anim1, anim2, true);
              break;
            case 1:
              CommonProgress(anim2, anim3, true);
              break;
            case 2:
              CommonProgress(anim3, anim4, true);
              break;
            case 3:
              CommonProgress(anim4, anim5, true);
              break;
            case 4:
              CommonProgress(anim5, anim6, true);
              break;
            case 5:
              CommonProgress(anim6, anim7, true);
              break;
          }

          break;
        }
        case BtnState.App:
          ClickApp();
          break;
      }
    }

    public override void InitCharacter() {
      // Killing coroutines and tweens first keeps a pending OnComplete from Confirm or PUP from
      // reopening panels after the reset, since DOKill does not complete tweens by default.
      StopAllCoroutines();
      m_Character.DOKill();
      if (bi) bi.DOKill();
      SetObjActive(anim1, false);
      SetObjActive(anim2, false);
      SetObjActive(anim3, false);
      SetObjActive(anim4, false);
      SetObjActive(anim5, false);
      SetObjActive(anim6, false);
      SetObjActive(anim7, false);
      SetObjActive(app, false);
      CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
    }

    protected override void ClickIntroduce() {
      InitCharacter();
      SetObjActive(anim1);
      DOShowCharacter();
    }

    protected override void ClickConcept() {
      InitCharacter();
      SetObjActive(anim2);
      DOShowCharacter();
    }

    protected override void ClickApp() {
      InitCharacter();
      SetObjActive(s);
      SetObjActive(app);
      SetObjsActive(mesh, false);
      if (bi) bi.DOKill();
      if (cs) cs.Init();
      if (t) t.Init(false);
      StopAnim("app");
      ResetAnim("app");
      // Returning to the start cell before SetBiPos makes s active again.
      _BiPos.SetPos(1, 1);
      SetBiPos();
      // The operate panel opens only after the show tween finishes, and not at all here if
      // DOShowCharacter returns null.
      DOShowCharacter()?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
    }

    protected override void OnStart() {
      if (app) m_Animation = app.GetComponent<Animation>();
      if (bi) _Record = new TransformRecord(bi);
      // Up and down change x, the row, while left and right change y, the element within a row.
      t.onUpHandler.AddListener(UP);
      t.onDownHandler.AddListener(DOWN);
      t.onLeftHandler.AddListener(LEFT);
      t.onRightHandler.AddListener(RIGHT);
      t.onConfirmHandler.AddListener(Confirm);
      cs.onValueChanged.AddListener(VC);
      cs.onPointerUp.AddListener(PUP);
      // Pressing the slider shows the meshes and starts "app" from time 0 so VC can scrub it.
      cs.onPointerDown.AddListener(() => {
        SetObjsActive(mesh);
        PlayAnim("app", 0, PlayMode.StopSameLayer);
        SetAnimNormalizedTime("app", 0);
      });
      _Dians.Add(0, Row1);
      _Dians.Add(1, Row2);
      _Dians.Add(2, Row4);
      _Dians.Add(3, Row5);
      _Dians.Add(4, Row6);
      _Dians.Add(5, Row7);
      SetObjActive(anim2, false);
      SetObjActive(anim3, false);
      SetObjActive(anim4, false);
      SetObjActive(anim5, false);
      SetObjActive(anim6, false);
      SetObjActive(anim7, false);
      SetObjActive(app, false);
    }

    private void Confirm() {
      // Confirming on the start cell opens tip 2 and moves nothing.
      if (_BiPos.x == 1 && _BiPos.y == 1) {
        OpenUIView(UIPanelName.TipPanel, 2);
      } else {
        OpenUIView(UIPanelName.TipPanel, 0);
        CloseUIView(UIPanelName.OperatePanel);
        if (bi) {
          bi.DOLocalRotate(_Record.LocalRotate, 4)?.SetEase(Ease.Linear);
          // Both tweens take four seconds. Only the move's completion resets _BiPos and shows s,
          // so the operate panel stays closed until bi is back.
          bi.DOLocalMove(_Record.LocalPosition, 4)?.SetEase(Ease.Linear)?.OnComplete(() => {
            _BiPos.SetPos(1, 1);
            SetObjActive(s);
            OpenUIView(UIPanelName.OperatePanel);
          });
        }
      }
    }

    private void RIGHT() => CalPosYAdd();
    private void LEFT() => CalPosYSub();
    private void UP() => CalPosXSub();
    private void DOWN() => CalPosXAdd();

    /// <summary>
    /// y wraps within 0..6: from 6 it goes to 0, and CalPosYSub takes 0 back to 6.
    /// </summary>
    private void CalPosYAdd() {
      _BiPos.y++;
      if (_BiPos.y > 6) _BiPos.y = 0;
      SetBiPos();
    }

    private void CalPosYSub() {
      _BiPos.y--;
      if (_BiPos.y < 0) _BiPos.y = 6;
      SetBiPos();
    }

    /// <summary>
    /// x wraps within 0..5, matching the six keys in _Dians.
    /// </summary>
    private void CalPosXAdd() {
      _BiPos.x++;
      if (_BiPos.x > 5) _BiPos.x = 0;
      SetBiPos();
    }

    private void CalPosXSub() {
      _BiPos.x--;
      if (_BiPos.x < 0) _BiPos.x = 5;
      SetBiPos();
    }

    private void SetBiPos() {
      // s is active only on the start cell.
      SetObjActive(s, _BiPos.x == 1 && _BiPos.y == 1);
      // When _Dians has no row for x, bi goes to Vector3.zero instead.
      SetLocalPos(bi, _Dians.IsNullOrEmpty() == false && _Dians.ContainsKey(_BiPos.x)
                                                      ? _Dians[_BiPos.x][_BiPos.y].localPosition
                                                      : Vector3.zero);
    }

    /// <summary>
    /// Slider value f is used directly as normalized time, so 0.25 shows the frame a quarter of the
    /// way in.
    /// </summary>
    private void VC(float f) {
      PlayAnim("app", 0, PlayMode.StopSameLayer);
      SetAnimNormalizedTime("app", f);
    }

    private void PUP() {
      // A release within 0.005 of either end counts as untouched or complete: 0.003 or 0.997 opens
      // tip 2 and rewinds, while 0.5 takes the other branch.
      if ((cs.Progress >= 0 && cs.Progress < 0.005f) || (cs.Progress <= 1 && cs.Progress > 0.995f)) {
        StopAnim("app");
        ResetAnim("app");
        OpenUIView(UIPanelName.TipPanel, 2);
      } else {
        // Here the slider is reset and bi is sent back over four seconds. On completion the
        // animation resets and the meshes and operate panel return.
        SetObjsActive(mesh, false);
        StopAnim("app");
        if (cs) cs.Init();
        OpenUIView(UIPanelName.TipPanel, 1);
        CloseUIView(UIPanelName.OperatePanel);
        if (bi) {
          bi.DOLocalRotate(_Record.LocalRotate, 4)?.SetEase(Ease.Linear);
          bi.DOLocalMove(_Record.LocalPosition, 4)?.SetEase(Ease.Linear)?.OnComplete(() => {
            ResetAnim("app");
            SetObjsActive(mesh);
            OpenUIView(UIPanelName.OperatePanel);
          });
        }
      }
    }

    /// <summary>
    /// Mutable pair of grid indices, where SetPos writes both at once.
    /// </summary>
    private class RecordPos {
      public int x, y;

      public RecordPos(int x, int y) {
        this.x = x;
        this.y = y;
      }

      public void SetPos(int x, int y) {
        this.x = x;
        this.y = y;
      }
    }
  }
}
