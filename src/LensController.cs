/*
 * Runs a lens demonstration with Introduce, Concept and App modes. Each entry calls InitScene,
 * which hides props, disables toujingEffects, stops clips and coroutines and returns every
 * draggable lens under caozuoObj to its recorded position. Concept steps from ClickBtnLeft and
 * ClickBtnRight rebuild each step by posing earlier clips and playing the next, and several turn
 * m_Character toward the camera with doRotate2ARCamera. In App mode, lenses dropped in a
 * non-matching place come back through triggerIn, which opens a TipPanel chosen by the lens name.
 * OnStart fills caozuoInits before calling InitScene, which loops over it.
 */
using HighlightPlus;
using DRASALOR;
using DRASALOR.App;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class LensController : PhysicsCharacterBase
{
    public GameObject aniObj;
    public GameObject[] panzi;//平行光源
    public GameObject yanshiObj;
    public GameObject caozuoObj;
    public GameObject heiban;
    public GameObject caozuoUI;
    public GameObject xijie;
    /// <summary>
    /// Switched on and off together through SetMonosEnabled; the yanshi2 clip event also turns them
    /// on.
    /// </summary>
    public HighlightEffect[] toujingEffects;
    public GameObject[] guangyuans;
    public GameObject tag1;
    public GameObject[] tag2;
    /// <summary>
    /// Filled once from caozuoObj's children in OnStart; InitScene resets every entry.
    /// </summary>
    private LensInitPositionReset[] caozuoInits;

    public GameObject[] yanshiObjs;//透镜作用演示用到的物体

    /// <summary>
    /// Handles the same progress values as ClickBtnRight; case 4 here starts from InitScene and
    /// re-enables only what the step shows, while ClickBtnRight's case 4 adjusts the current scene.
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
                        {
                            SetObjActive(heiban, false);
                            SetMonosEnabled(toujingEffects,false);
                            ResetAnim("yanshi3");
                            PlayAnim("yanshi2", 0.36f);
                        }
                        break;
                    case 2:
                        {
                            doRotate2ARCamera(m_Character.transform);
                            SetObjActive(tag1, false);
                            // Stops and rewinds yanshi4 so it is not left running alongside
                            // yanshi3.
                            StopAnim("yanshi4");
                            ResetAnim("yanshi4");
                            PlayAnim("yanshi3", 0.36f);
                        }
                        break;
                    case 3:
                        {
                            doRotate2ARCamera(m_Character.transform);
                            SetObjsActive(tag2, false);
                            SetObjsActive(guangyuans, false);
                            SetMonosEnabled(toujingEffects, true);
                            StopAnim("yanshi5");
                            ResetAnim("yanshi3");
                            
                            PlayAnim("yanshi4", 0.36f);
                            SetObjsActive(yanshiObjs, true);
                        }
                        break;
                    case 4:
                        {
                            InitScene();
                            // InitScene leaves yanshiObjs active, so this step turns them off
                            // again.
                            SetObjsActive(yanshiObjs, false);
                            SetObjsActive(tag2, true);
                            SetObjActive(yanshiObj, true);
                            SetObjsActive(guangyuans,true);
                            SetObjActive(heiban, true);
                            // Poses yanshi2's final frame, then plays yanshi5 at 0.1.
                            setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                            ResetAnim("yanshi4");
                            PlayAnim("yanshi5", 0.1f);
                        }
                        break;
                }
                break;

            case BtnState.App:
                ClickApp();
                break;
        }
    }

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
                        {
                            SetObjActive(aniObj, false);
                            SetObjsActive(panzi, false);
                            SetObjActive(yanshiObj, true);
                            ResetAnim("yanshi3");
                            PlayAnim("yanshi2", 0.36f);
                        }
                        break;
                    case 2:
                        {
                            doRotate2ARCamera(m_Character.transform);
                            // The yanshi2 event at 2.953 also enables these; enabling them here
                            // shows them even if yanshi2 never reached that point.
                            SetMonosEnabled(toujingEffects, true);
                            SetObjActive(heiban, true);
                            DOShowCharacter(heiban.transform, 1, 0.5f);
                            setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                            PlayAnim("yanshi3", 0.36f);
                        }
                        break;
                    case 3:
                        {
                            doRotate2ARCamera(m_Character.transform);
                            ResetAnim("yanshi3");
                            PlayAnim("yanshi4", 0.36f);
                        }
                        break;
                    case 4:
                        {
                            SetObjsActive(yanshiObjs, false);
                            SetMonosEnabled(toujingEffects, false);
                            SetObjActive(tag1, false);
                            SetObjsActive(tag2, true);
                            SetObjsActive(guangyuans, true);
                            StopAnim("yanshi4");
                            ResetAnim("yanshi4");
                            
                            // After rewinding, yanshi4 is posed at its final frame, so the scene
                            // shows that end pose while yanshi5 plays at 0.1.
                            setanitimeState("yanshi4", GetAnimLength("yanshi4"));

                            PlayAnim("yanshi5", 0.1f);
                        }
                        break;
                }
                break;

            case BtnState.App:
                ClickApp();
                break;
        }
    }

    protected override void ClickIntroduce()
    {
        InitScene();
        SetObjActive(aniObj, true);
        // xijie is shown here and then hidden by the start clip event at 0.45, which can fire only
        // after startAction's 2 s delay.
        SetObjActive(xijie, true);
        StartCoroutine(startAction());
    }
    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(aniObj, true);
        SetObjsActive(panzi, true);
        setanitimeState("start", GetAnimLength("start"));
        PlayAnim("yanshi1", 0.36f);
    }
    protected override void ClickApp()
    {
        InitScene();
        // Only caozuoObj is shown; InitScene has already returned its lenses to their recorded
        // positions.
        SetObjActive(caozuoObj, true);
    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    protected override void OnStart()
    {
        // Positions are recorded from the layout as it is now, so each later reset returns a lens
        // to where it stood when OnStart ran.
        caozuoInits = caozuoObj.GetComponentsInChildren<LensInitPositionReset>();
        foreach (var item in caozuoInits)
        {
            item.onStart();
        }

        InitScene();

        SetObjActive(aniObj, true);
        SetObjActive(xijie, true);
        // Clip events tie props to clip times: start hides xijie at 0.45, yanshi2 enables
        // toujingEffects at 2.953, yanshi4 shows tag1 at 1.033, and the end of yanshi2 turns
        // m_Character toward the camera.
        AddAnimEvent("start", 0.45f, () => { SetObjActive(xijie, false); });
        AddAnimEvent("yanshi2", 2.953f, () => {
            SetMonosEnabled(toujingEffects, true);
        });
        AddAnimEvent("yanshi4", 1.033f, () => { SetObjActive(tag1, true); });

        AddAnimEndEvent("yanshi2", () => { doRotate2ARCamera(m_Character.transform); });
    }

    private void InitScene()
    {
        SetObjActive(heiban, false);
        SetObjActive(aniObj, false);
        SetObjActive(caozuoObj, false);
        SetObjActive(yanshiObj, false);
        SetObjActive(caozuoUI, false);
        SetObjActive(xijie, false);
        SetObjActive(tag1, false);
        SetObjsActive(tag2, false);
        SetObjsActive(panzi, false);
        SetObjsActive(guangyuans, false);
        // Unlike the other props, yanshiObjs are left active.
        SetObjsActive(yanshiObjs, true);
        SetMonosEnabled(toujingEffects, false);

        StopAllAnim();
        StopAllCoroutines();

        ResetAllAnim();
        ResetAnim("start");

        CancelInvoke();

        foreach (var item in caozuoInits)
        {
            item.reset();
        }
    }

    /// <summary>
    /// Poses the clip at curtime by sampling it once with its state enabled, then disables the
    /// state so it stays there; Animation.Play's default mode stops other clips in the same layer.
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

    private IEnumerator startAction()
    {
        // InitScene's StopAllCoroutines cancels this wait if another mode is entered first, so
        // start does not play.
        yield return new WaitForSeconds(2);

        PlayAnim("start", 0.36f);
    }

    /// <summary>
    /// Restores the original rotation after LookAt and tweens only the local y angle to the
    /// camera-facing yaw minus 90 over 0.5 s; for a LookAt yaw of 30 the target is -60, and x and z
    /// keep their values.
    /// </summary>
    private DG.Tweening.Tweener doRotate2ARCamera(Transform obj)
    {
        Quaternion initRot = obj.localRotation;
        obj.LookAt(CurrentCam.transform.position);
        var toy = obj.localRotation.eulerAngles.y - 90;
        obj.localRotation = initRot;
        return obj.DOLocalRotate(new Vector3(initRot.eulerAngles.x, toy, initRot.eulerAngles.z), 0.5f);
    }

    /// <summary>
    /// Receives lens names sent by LensColliderTrack. The first two checks match by substring and
    /// the last two only by exact name; the index 0 to 3 is passed to OpenUIView with TipPanel, and
    /// an unmatched name opens nothing.
    /// </summary>
    private void triggerIn(string name)
    {
        if (name.Contains("凸透镜"))
        {
            OpenUIView(UIPanelName.TipPanel, 0);
        }
        else if (name.Contains("凹透镜"))
        {
            OpenUIView(UIPanelName.TipPanel, 1);
        }
        else if (name == "三棱镜")
        {
            OpenUIView(UIPanelName.TipPanel, 2);
        }
        else if (name == "平面镜")
        {
            OpenUIView(UIPanelName.TipPanel, 3);
        }
    }
}
