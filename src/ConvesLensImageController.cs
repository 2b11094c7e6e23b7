/*
 * Runs one interactive lens scene in three modes: Introduce plays an opening clip, Concept steps
 * through a chain of clips, and App lets the user pick one of two lenses and drag two sliders.
 * Every mode entry calls InitScene first, which hides all objects, stops clips and coroutines,
 * zeroes the sliders and clears the lens flags, so no state carries over between modes. In
 * Concept, ClickBtnRight and ClickBtnLeft use the progress index to move the clip chain forward or
 * back. In App, the lens toggles start the lens clip coroutine and set istu10 or istu5. Slider
 * callbacks snap and scrub clips, and up turns the two slider values into the shown image and the
 * results table rows.
 */
using DG.Tweening;
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
/// <summary>
/// Scene controller built on PhysicsCharacterBase, which supplies the clip, panel and object
/// helpers it calls. OnStart must run before any slider or toggle callback, because it fetches
/// _ShowPanel and wires the listeners.
/// </summary>
public class ConvesLensImageController : PhysicsCharacterBase
{
    public GameObject aniObj;
    public GameObject shiyanqicai;
    public GameObject heiban;
    public GameObject caozuoUI;
    public GameObject fire;
    public GameObject firexuxiang;
    public GameObject shuju5cm;
    public GameObject shuju10cm;
    public GameObject[] shuju1;
    public GameObject[] shuju4;
    public GameObject[] shuju2;
    public GameObject[] shuju3;
    public GameObject[] shuju5;
    public GameObject caozuoLens10;
    public GameObject caozuoLens5;
    public GameObject aniLens;
    /// <summary>
    /// True while the famaExtendUIbg panel is, or is being, scaled open. Only objBtnClick flips it.
    /// InitScene and both toggle handlers call objBtnClick when it is true, so the panel collapses.
    /// </summary>
    bool isfamaUIExtend;
    /// <summary>
    /// Found in OnStart as the "bg" child of caozuoUI's "xuanfamaBtn" child. It is the only
    /// transform objBtnClick scales.
    /// </summary>
    Transform famaExtendUIbg;
    public Slider sliderLz;
    public Slider slidergp;
    /// <summary>
    /// istu10 and istu5 choose which table of stops DingSliderlazhu snaps to and which block of up
    /// runs. When both are false, no snapping happens and up changes nothing.
    /// </summary>
    bool istu10;
    bool istu5;
    public CToggle tu10tg;
    public CToggle tu5tg;
    public Animation zhutaiani;
    public Animation baipingani;
    /// <summary>
    /// Its localScale carries the shown image size: 0 hides it, and 1, 1.5 and 4 are the sizes used
    /// in up.
    /// </summary>
    public Transform fireRawImage;

    public GameObject xuxiang10;
    public GameObject xuxiang5;

    public Text fTextTitle;
    PhysicsSortShowPanel _ShowPanel;
    /// <summary>
    /// The row-filled flags make each results row be written to _ShowPanel at most once per lens
    /// selection. Turning a lens toggle on clears them.
    /// </summary>
    bool reducedRowFilled = false;
    bool sameSizeRowFilled = false;
    bool enlargedRowFilled = false;
    bool noImageRowFilled = false;
    bool virtualRowFilled = false;
    public PhysicsGuidePanel _GuidePanel;
    public PhysicsGuidePanel _GuidePanel2;
    /// <summary>
    /// Kept so objBtnClick can ignore clicks while a scale tween is still running.
    /// </summary>
    Tweener uiScaleTween;
    /// <summary>
    /// Moves Concept forward. Case N jumps the clip the previous step started to its last frame,
    /// shows that step's data rows, then plays the next clip. Example: progress 3 shows shuju1,
    /// freezes yanshi3 at its end and plays yanshi4. The same rows are also shown by the end events
    /// added in OnStart, so both paths leave them visible: letting a clip finish, or skipping it.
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
                        // Freezes yanshi1 at its end, then lets the coroutine play yanshi2 and
                        // show fire after its wait.
                        ResetAnim("yanshi1");
                        setanitimeState("yanshi1", GetAnimLength("yanshi1"));
                        StartCoroutine(yanshi2Action());
                        break;
                    case 2:
                        // Cancels a pending yanshi2Action before yanshi2 is frozen at its end, so
                        // that coroutine cannot finish later on top of this step.
                        StopAllCoroutines();
                        SetObjActive(fire, true);
                        SetObjActive(heiban, true);
                        SetObjActive(shuju10cm, true);
                        DOShowCharacter(heiban.transform, 1, 0.5f);
                        ResetAnim("yanshi2");
                        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
                        PlayAnim("yanshi3");
                        break;
                    case 3:

                        SetObjsActive(shuju1, true);
                        ResetAnim("yanshi3");
                        setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                        PlayAnim("yanshi4");
                        break;
                    case 4:

                        SetObjsActive(shuju2, true);
                        ResetAnim("yanshi4");
                        setanitimeState("yanshi4", GetAnimLength("yanshi4"));
                        PlayAnim("yanshi5");
                        break;
                    case 5:

                        SetObjsActive(shuju3, true);
                        ResetAnim("yanshi5");
                        setanitimeState("yanshi5", GetAnimLength("yanshi5"));
                        PlayAnim("yanshi6");
                        break;
                    case 6:
                        SetObjsActive(shuju4, true);
                        // firexuxiang is shown only between step 6 and step 7. Step 7 hides it
                        // again together with fire.
                        SetObjActive(firexuxiang, true);
                        ResetAnim("yanshi6");
                        setanitimeState("yanshi6", GetAnimLength("yanshi6"));
                        PlayAnim("yanshi7");
                        break;
                    case 7:
                        SetObjsActive(shuju5, true);
                        SetObjActive(firexuxiang, false);
                        SetObjActive(fire, false);
                        ResetAnim("yanshi7");
                        setanitimeState("yanshi7", GetAnimLength("yanshi7"));
                        PlayAnim("yanshi8");
                        break;
                }
                break;
            case BtnState.App:
                ClickApp();
                break;
        }
    }
    /// <summary>
    /// Moves Concept back. Case k restores the state that ClickBtnRight case k+1 started from and
    /// replays the clip that case k+1 froze. Example: case 3 hides shuju2 to shuju5, rewinds
    /// yanshi5 to 0 and replays yanshi4, whose end event shows shuju2 again. There is no App
    /// branch, so the left button does nothing in App.
    /// </summary>
    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Introduce:
                ClickIntroduce();
                break;
            case BtnState.Concept:
                // Progress 0 goes back to the start of Concept by re-entering it through
                // InitScene.
                if (progress == 0)
                {
                    ClickConcept();
                    return;
                }
                switch (progress)
                {
                    // Undoes step 2: hides fire, heiban and shuju1, rewinds yanshi3 and restarts
                    // the yanshi2 coroutine, which turns fire on again when its wait ends.
                    case 1:
                        SetObjActive(fire, false);
                        SetObjActive(heiban, false);
                        SetObjsActive(shuju1, false);

                        ResetAnim("yanshi3");
                        setanitimeState("yanshi3", 0);
                        StartCoroutine(yanshi2Action());
                        break;
                    // Hides every row group because replaying yanshi3 shows shuju1 again through
                    // its end event.
                    case 2:
                        SetObjsActive(shuju5, false);
                        SetObjsActive(shuju4, false);
                        SetObjsActive(shuju3, false);
                        SetObjsActive(shuju1, false);
                        SetObjsActive(shuju2, false);

                        ResetAnim("yanshi4");
                        setanitimeState("yanshi4", 0);
                        PlayAnim("yanshi3");
                        break;
                    case 3:
                        SetObjsActive(shuju5, false);
                        SetObjsActive(shuju4, false);
                        SetObjsActive(shuju3, false);
                        SetObjsActive(shuju2, false);

                        ResetAnim("yanshi5");
                        setanitimeState("yanshi5", 0);
                        PlayAnim("yanshi4");
                        break;
                    case 4:
                        SetObjsActive(shuju5, false);
                        SetObjsActive(shuju4, false);
                        SetObjsActive(shuju3, false);

                        ResetAnim("yanshi6");
                        setanitimeState("yanshi6", 0);
                        PlayAnim("yanshi5");
                        break;
                    case 5:
                        SetObjActive(firexuxiang, false);
                        SetObjsActive(shuju5, false);
                        SetObjsActive(shuju4, false);

                        ResetAnim("yanshi7");
                        setanitimeState("yanshi7", 0);
                        PlayAnim("yanshi6");
                        break;
                    // Step 7 had hidden fire and firexuxiang, so going back re-shows them before
                    // replaying yanshi7.
                    case 6:
                        SetObjActive(firexuxiang, true);
                        SetObjActive(fire, true);
                        SetObjsActive(shuju5, false);

                        ResetAnim("yanshi8");
                        setanitimeState("yanshi8", 0);
                        PlayAnim("yanshi7");
                        break;

                }
                break;
        }

    }

    protected override void ClickIntroduce()
    {
        // Clears whatever the previous mode left before the opening clip plays.
        InitScene();

        SetObjActive(aniObj, true);
        PlayAnim("start");
    }
    protected override void ClickConcept()
    {
        // Concept starts from a clean scene and plays yanshi1. The first right click freezes it at
        // its end.
        InitScene();
        SetObjActive(shiyanqicai, true);
        SetObjActive(aniLens, true);
        PlayAnim("yanshi1");
    }
    /// <summary>
    /// Enters App: shows the apparatus, controls and both lenses, and enables the sliders that
    /// InitScene disabled.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();
        SetObjActive(shiyanqicai, true);
        SetObjActive(caozuoUI, true);
        SetObjActive(fire, true);
        SetObjActive(caozuoLens10, true);
        SetObjActive(caozuoLens5, true);
        SetMonoEnabled(sliderLz, true);
        SetMonoEnabled(slidergp, true);
        SetObjActive(caozuoXijie, true);
        // Freezes yanshi1 and yanshi2 at their last frames, so App starts from the state those
        // clips end in. The two lens clips are then reset.
        ResetAnim("yanshi1");
        setanitimeState("yanshi1", GetAnimLength("yanshi1"));
        ResetAnim("yanshi2");
        setanitimeState("yanshi2", GetAnimLength("yanshi2"));
        ResetAnim("app5anzhuang");
        ResetAnim("app10anzhuang");
        // Title stays empty until a lens toggle writes its label.
        fTextTitle.text = "";
    }
    protected override void OpenAnimEnd()
    {
        // When the opening clip ends, the scene goes straight into Introduce.
        ClickIntroduce();
    }
    protected override void OnStart()
    {
        // Fetched once here. Every results row that up writes goes through this panel.
        _ShowPanel = GetUIViewT<PhysicsSortShowPanel>(UIPanelName.ShowPanel, true);
        famaExtendUIbg = caozuoUI.transform.Find("xuanfamaBtn").Find("bg");
        // The panel button toggles famaExtendUIbg through objBtnClick.
        caozuoUI.transform.Find("xuanfamaBtn").GetComponent<Button>().onClick.AddListener(objBtnClick);
        tu10tg.onValueChange.AddListener(tu10TgValuechange);
        tu5tg.onValueChange.AddListener(tu5TgValuechange);
        // Each clip's end event shows the data rows for that step, so a clip that plays to its end
        // shows the same rows that ClickBtnRight shows when it skips ahead.
        AddAnimEndEvent("yanshi3", () =>
        {
            SetObjsActive(shuju1, true);
        });
        AddAnimEndEvent("yanshi4", () =>
        {
            SetObjsActive(shuju2, true);
        });
        AddAnimEndEvent("yanshi5", () =>
        {
            SetObjsActive(shuju3, true);
        });
        AddAnimEndEvent("yanshi6", () =>
        {
            SetObjsActive(shuju4, true);
        });
        AddAnimEndEvent("yanshi7", () =>
        {
            SetObjsActive(shuju5, true);
        });
        // Resets the scene, then shows aniObj without playing "start". ClickIntroduce later plays
        // that clip.
        InitScene();
        SetObjActive(aniObj, true);
    }
    /// <summary>
    /// Returns the scene to a neutral state. It hides all objects, disables the sliders, highlights
    /// and guides, stops and resets clips, coroutines and invokes, zeroes both sliders, and clears
    /// the lens flags and toggles. Every mode entry relies on it.
    /// </summary>
    void InitScene()
    {
        ResetAnim(zhutaiani, "zhutaiani");
        ResetAnim(baipingani, "baipingani");
        SetObjActive(heiban, false);
        SetObjActive(caozuoXijie, false);
        SetObjActive(aniObj, false);
        SetObjActive(shiyanqicai, false);
        SetObjActive(caozuoUI, false);
        SetObjActive(fire, false);
        SetObjActive(firexuxiang, false);
        SetObjActive(caozuoLens10, false);
        SetObjActive(caozuoLens5, false);
        SetObjActive(aniLens, false);
        SetObjActive(xuxiang10, false);
        SetObjActive(xuxiang5, false);
        SetMonoEnabled(sliderLz, false);
        SetMonoEnabled(slidergp, false);
        SetObjActive(shuju5cm, false);
        SetObjActive(shuju10cm, false);
        SetObjsActive(shuju1, false);
        SetObjsActive(shuju2, false);
        SetObjsActive(shuju3, false);
        SetObjsActive(shuju4, false);
        SetObjsActive(shuju5, false);
        SetMonosEnabled(highlights, false);
        // Clips are stopped and coroutines cancelled before clips are reset, so a running lens
        // coroutine cannot re-enable buttons or open guides afterwards.
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");
        CancelInvoke();
        // With both sliders at 0 and no lens flag set, up hides the image until a lens is chosen.
        sliderLz.value = 0;
        slidergp.value = 0;
        istu10 = false;
        istu5 = false;
        tu10tg.IsOn = false;
        tu5tg.IsOn = false;
        // Toggle buttons are re-enabled here because the lens coroutine disables them and may have
        // been stopped before it turned them back on.
        SetMonoEnabled(tu10tg.GetComponent<Button>(), true);
        SetMonoEnabled(tu5tg.GetComponent<Button>(), true);

        // Collapses the panel if it is open. objBtnClick returns early while a tween is still
        // playing, and then the flag stays true.
        if (isfamaUIExtend)
        {
            objBtnClick();
        }
        // Zero scale hides the image. up scales it up again when the sliders reach a stop.
        fireRawImage.localScale = new Vector3(0, 0, 0);
        sameSizeRowFilled = false;
        enlargedRowFilled = false;
        noImageRowFilled = false;
        virtualRowFilled = false;

        if (_GuidePanel) _GuidePanel.ClosePanel();
        if (_GuidePanel2) _GuidePanel2.ClosePanel();
        baipingRawImg.material = null;

    }
    /// <summary>
    /// Plays yanshi2, then shows fire after the clip length divided by 0.36. For a 3.6 s clip that
    /// wait is 10 s. StopAllCoroutines in InitScene or in ClickBtnRight case 2 cancels the wait.
    /// </summary>
    IEnumerator yanshi2Action()
    {
        PlayAnim("yanshi2");
        yield return new WaitForSeconds(GetAnimLength("yanshi2") / 0.36f);
        SetObjActive(fire, true);
    }
    /// <summary>
    /// Freezes the named clip of m_Animation at curtime. It plays the clip, sets its time, enables
    /// it, samples once so the objects take that frame's pose, then disables it so time no longer
    /// advances. curtime equal to the clip length gives the last frame, and 0 gives the first.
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
    /// Same freeze as the other overload, on a given Animation. It is used for zhutaiani and
    /// baipingani, which the sliders scrub.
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

    void objBtnClick()
    {
        // Ignores clicks while the last scale tween is playing. If DOScale returns null,
        // uiScaleTween is null and the next click is not blocked.
        if (uiScaleTween != null && uiScaleTween.IsPlaying()) return;

        // Scales the panel to 0 when it is open and to 1 when it is closed, over 0.4 s with InBack
        // easing. The flag flips at once, before the tween ends.
        if (isfamaUIExtend)
        {
            uiScaleTween = DOScale(famaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);

        }
        else
        {
            uiScaleTween = DOScale(famaExtendUIbg, 1, 0.4f)?.SetEase(Ease.InBack);
        }
        isfamaUIExtend = !isfamaUIExtend;
    }
    /// <summary>
    /// Runs when a slider handle is pressed. It hides highlights and guide panels and turns swipe
    /// and pinch off until the matching release handler turns them back on.
    /// </summary>
    public void DingDown(PointerEventData e)
    {

        SetMonosEnabled(highlights, false);
        if (_GuidePanel) _GuidePanel.ClosePanel();
        if (_GuidePanel2) _GuidePanel2.ClosePanel();
        DisableSwipeAndPinch();
    }
    /// <summary>
    /// Release on sliderLz: updates the image with needtip false, so no tip opens and no row is
    /// written.
    /// </summary>
    public void DingUplz(PointerEventData e)
    {
        EnableSwipeAndPinch();

        up(false);
    }
    /// <summary>
    /// Release on slidergp is the only path that calls up with needtip true. That call opens the
    /// tip panel and can fill a results row.
    /// </summary>
    public void DingUpgp(PointerEventData e)
    {
        EnableSwipeAndPinch();

        up(true);
    }

    /// <summary>
    /// Snaps sliderLz to the nearest allowed stop for the chosen lens. Each stop falls inside its
    /// own range, so a snapped value maps to itself. Example with istu10: f = 28 lies in (25,
    /// 33.5], so the value becomes 30. f = 0 matches no range and is kept. With no lens chosen, the
    /// raw value is used.
    /// </summary>
    public void DingSliderlazhu(float f)
    {
        if (istu5)
        {
            if (f > 0 && f <= 37.5f)
            {
                sliderLz.value = 35;
            }
            if (f > 37.5 && f <= 41.5f)
            {
                sliderLz.value = 40;
            }
            if (f > 41.5 && f <= 44f)
            {
                sliderLz.value = 43;
            }
            if (f > 44 && f <= 46f)
            {
                sliderLz.value = 45;
            }
            if (f > 46)
            {
                sliderLz.value = 47;
            }
        }
        else if (istu10)
        {
            if (f > 0 && f <= 25f)
            {
                sliderLz.value = 20;
            }
            if (f > 25 && f <= 33.5f)
            {
                sliderLz.value = 30;
            }
            if (f > 33.5 && f <= 38.5f)
            {
                sliderLz.value = 37;
            }
            if (f > 38.5 && f <= 42f)
            {
                sliderLz.value = 40;
            }
            if (f > 42)
            {
                sliderLz.value = 44;
            }
        }
        // Maps the slider range 0 to 48 onto zhutaiani. With a 4.8 s clip and the value 30, the
        // clip freezes at 3.0 s. The snapped value is used, not f.
        setanitimeState(zhutaiani, "zhutaiani", GetAnimLength(zhutaiani, "zhutaiani") / 48 * sliderLz.value);

        Debug.Log("f:" + f);
    }
    /// <summary>
    /// Scrubs baipingani the same way from the unsnapped screen value, then calls up with needtip
    /// false, so the image updates live while dragging.
    /// </summary>
    public void DingSliderguangping(float f)
    {
        // Example: with a 4.8 s clip, f = 35.4 freezes baipingani at 3.54 s.
        setanitimeState(baipingani, "baipingani", GetAnimLength(baipingani, "baipingani") / 48 * f);
        Debug.Log("f:" + f);

        up(false);
    }
    /// <summary>
    /// Handles the f=10cm toggle. It first hides the virtual images and the image and collapses the
    /// panel. Turning on resets the row flags, sets the title, reinitialises ShowPanel, sets istu10
    /// and starts the lens clip coroutine. Turning off clears istu10 and plays app10anzhuang from
    /// its last frame with argument -2.
    /// </summary>
    void tu10TgValuechange(bool on)
    {
        SetObjActive(xuxiang10, false);
        SetObjActive(xuxiang5, false);
        fireRawImage.localScale = new Vector3(0, 0, 0);
        Debug.Log("10tg:" + on);
        if (isfamaUIExtend)
        {
            objBtnClick();
        }
        if (on)
        {
            // Clearing the flags lets each row be written again for this lens.
            reducedRowFilled = false;
            sameSizeRowFilled = false;
            enlargedRowFilled = false;
            noImageRowFilled = false;
            virtualRowFilled = false;
            fTextTitle.text = "f=10cm";
            InitUIView(UIPanelName.ShowPanel);
            istu10 = true;
            StartCoroutine(anzhaungtutoujing(true));
        }
        else
        {
            istu10 = false;
            SetAnimTime("app10anzhuang", GetAnimLength("app10anzhuang"));
            PlayAnim("app10anzhuang", -2);
        }

        // Both toggle buttons stay disabled until the coroutine re-enables them at the end of the
        // lens clip.
        SetMonoEnabled(tu10tg.GetComponent<Button>(), false);
        SetMonoEnabled(tu5tg.GetComponent<Button>(), false);
    }

    /// <summary>
    /// Mirror of tu10TgValuechange for the f=5cm lens: sets istu5, uses app5anzhuang and starts the
    /// coroutine with false.
    /// </summary>
    void tu5TgValuechange(bool on)
    {
        SetObjActive(xuxiang10, false);
        SetObjActive(xuxiang5, false);
        fireRawImage.localScale = new Vector3(0, 0, 0);
        Debug.Log("5tg:" + on);
        if (isfamaUIExtend)
        {
            objBtnClick();
        }
        if (on)
        {
            reducedRowFilled = false;
            sameSizeRowFilled = false;
            enlargedRowFilled = false;
            noImageRowFilled = false;
            virtualRowFilled = false;
            fTextTitle.text = "f=5cm";
            InitUIView(UIPanelName.ShowPanel);
            istu5 = true;
            StartCoroutine(anzhaungtutoujing(false));

        }
        else
        {
            istu5 = false;
            SetAnimTime("app5anzhuang", GetAnimLength("app5anzhuang"));
            PlayAnim("app5anzhuang", -2);
        }

        SetMonoEnabled(tu10tg.GetComponent<Button>(), false);
        SetMonoEnabled(tu5tg.GetComponent<Button>(), false);
    }

    /// <summary>
    /// Plays the chosen lens's clip. If the other lens's clip is still playing, it first waits half
    /// that clip's length, then plays its own clip from time 0 with argument 2 and waits half of
    /// its length. Example: with a 2 s app5anzhuang, each wait is 1 s. The toggle buttons are
    /// re-enabled only after the waits.
    /// </summary>
    IEnumerator anzhaungtutoujing(bool play10)
    {
        if (play10)
        {
            if (IsPlaying("app5anzhuang"))
            {
                yield return new WaitForSeconds(GetAnimLength("app5anzhuang") / 2);
                SetAnimTime("app10anzhuang", 0);
                PlayAnim("app10anzhuang", 2);
                yield return new WaitForSeconds(GetAnimLength("app10anzhuang") / 2);
                SetMonoEnabled(tu10tg.GetComponent<Button>(), true);
                SetMonoEnabled(tu5tg.GetComponent<Button>(), true);

                // After a lens swap, refreshes the image for the current slider positions without
                // opening a tip.
                up(false);
            }
            else
            {
                SetAnimTime("app10anzhuang", 0);
                PlayAnim("app10anzhuang", 2);
                yield return new WaitForSeconds(GetAnimLength("app10anzhuang") / 2);
                SetMonoEnabled(tu10tg.GetComponent<Button>(), true);
                SetMonoEnabled(tu5tg.GetComponent<Button>(), true);
                // When no swap is under way, the guide panels open at caozuoTarget with offset
                // (-180, 0) and at caozuoTarget2 with offset (220, 0), and the highlights are
                // turned on.
                if (_GuidePanel) _GuidePanel.OpenPanel(caozuoTarget, new Vector2(-180, 0));
                if (_GuidePanel2) _GuidePanel2.OpenPanel(caozuoTarget2, new Vector2(220, 0));

                SetMonosEnabled(highlights, true);
            }

        }
        else
        {
            if (IsPlaying("app10anzhuang"))
            {
                yield return new WaitForSeconds(GetAnimLength("app10anzhuang") / 2);
                SetAnimTime("app5anzhuang", 0);
                PlayAnim("app5anzhuang", 2);
                yield return new WaitForSeconds(GetAnimLength("app5anzhuang") / 2);
                SetMonoEnabled(tu10tg.GetComponent<Button>(), true);
                SetMonoEnabled(tu5tg.GetComponent<Button>(), true);

                up(false);
            }
            else
            {
                SetAnimTime("app5anzhuang", 0);
                PlayAnim("app5anzhuang", 2);
                yield return new WaitForSeconds(GetAnimLength("app5anzhuang") / 2);
                SetMonoEnabled(tu10tg.GetComponent<Button>(), true);
                SetMonoEnabled(tu5tg.GetComponent<Button>(), true);

                if (_GuidePanel) _GuidePanel.OpenPanel(caozuoTarget, new Vector2(-180, 0));
                if (_GuidePanel2) _GuidePanel2.OpenPanel(caozuoTarget2, new Vector2(220, 0));

                SetMonosEnabled(highlights, true);
            }

        }
    }


    /// <summary>
    /// Half-width used to match a slider value to a stop. Example: slidergp at 35.0 is within 0.5
    /// of 35.4, so it counts as that stop.
    /// </summary>
    float qujianv = 0.5f;
    /// <summary>
    /// Works out the image for the current candle and screen positions and the chosen lens. Each
    /// candle stop has a sharp screen position, a wider blurred band around it that uses mohuM, and
    /// outside that band no image. needtip is true only when the screen handle is released. Only
    /// then is the tip panel opened and the results table filled, once per row, through reducedRowFilled
    /// to virtualRowFilled.
    /// </summary>
    void up(bool needtip)
    {
        // Table for the 10 cm lens. sliderLz is checked against the stops 20, 30, 37 and 40, and
        // any value above 40. In each stop with an image, the exact slidergp match is tested
        // first, so it takes priority over the band test.
        if (istu10)
        {

            if (Mathf.Abs(sliderLz.value - 20) <= qujianv)
            {
                // sliderLz 20 and slidergp within 35.4 plus or minus 0.5 give the scale-1 image
                // with no material.
                if (Mathf.Abs(slidergp.value - 35.4f) <= qujianv)
                {
                    fireRawImage.localScale = new Vector3(1, 1, 1);
                    baipingRawImg.material = null;
                    if (needtip)
                    {
                        OpenUIView(UIPanelName.TipPanel, 0);
                        if (!reducedRowFilled)
                        {
                            reducedRowFilled = true;
                            _ShowPanel.SetString("30", "倒立", "缩小", "实像", "14.6");
                        }
                    }
                }
                else if (slidergp.value >= 40 || slidergp.value <= 28f)
                {
                    baipingRawImg.material = null;
                    fireRawImage.localScale = new Vector3(0, 0, 0);
                    SetObjActive(xuxiang10, false);
                    SetObjActive(xuxiang5, false);
                }
                else if (slidergp.value < 40 && slidergp.value > 28f)
                {
                    baipingRawImg.material = mohuM;
                    fireRawImage.localScale = new Vector3(1, 1, 1);
                }
            }
            else if (Mathf.Abs(sliderLz.value - 30) <= 0.5f)
            {
                if (Mathf.Abs(slidergp.value - 30) <= 0.5f)
                {
                    baipingRawImg.material = null;
                    if (needtip)
                    {
                        OpenUIView(UIPanelName.TipPanel, 1);
                        if (!sameSizeRowFilled)
                        {
                            sameSizeRowFilled = true;
                            _ShowPanel.SetString("20", "倒立", "等大", "实像", "20");
                        }
                    }
                    // At the exact match the scale is set after the tip, so it is 1.5 whether or
                    // not needtip is true.
                    fireRawImage.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
                else if (slidergp.value >= 35 || slidergp.value <= 23f)
                {
                    baipingRawImg.material = null;
                    fireRawImage.localScale = new Vector3(0, 0, 0);
                    SetObjActive(xuxiang10, false);
                    SetObjActive(xuxiang5, false);
                }
                else if (slidergp.value < 35 && slidergp.value > 23f)
                {
                    baipingRawImg.material = mohuM;
                    fireRawImage.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
            }
            else if (Mathf.Abs(sliderLz.value - 37) <= qujianv)
            {
                // With sliderLz at 37, slidergp within 10 plus or minus 0.5 gives the scale-4
                // image.
                if (Mathf.Abs(slidergp.value - 10) <= qujianv)
                {
                    baipingRawImg.material = null;
                    fireRawImage.localScale = new Vector3(4f, 4f, 4f);
                    if (needtip)
                    {
                        OpenUIView(UIPanelName.TipPanel, 2);
                        if (!enlargedRowFilled)
                        {
                            enlargedRowFilled = true;
                            _ShowPanel.SetString("13", "倒立", "放大", "实像", "40");
                        }
                    }

                }
                else if (slidergp.value >= 20 || slidergp.value <= 0f)
                {
                    baipingRawImg.material = null;
                    fireRawImage.localScale = new Vector3(0, 0, 0);
                    SetObjActive(xuxiang10, false);
                    SetObjActive(xuxiang5, false);
                }
                else if (slidergp.value < 20 && slidergp.value > 0f)
                {
                    baipingRawImg.material = mohuM;
                    fireRawImage.localScale = new Vector3(4f, 4f, 4f);
                }
            }
            else if (Mathf.Abs(sliderLz.value - 40) <= qujianv)
            {
                baipingRawImg.material = null;
                fireRawImage.localScale = new Vector3(0, 0, 0);
                if (needtip)
                {
                    OpenUIView(UIPanelName.TipPanel, 3);
                    if (!noImageRowFilled)
                    {
                        noImageRowFilled = true;
                        _ShowPanel.SetString("10", "不成像", "", "", "");
                    }
                }
            }
            else if (sliderLz.value > 40)
            {
                baipingRawImg.material = null;
                fireRawImage.localScale = new Vector3(0, 0, 0);
                SetObjActive(xuxiang10, true);
                SetObjActive(xuxiang5, false);
                if (needtip)
                {
                    OpenUIView(UIPanelName.TipPanel, 4);
                    if (!virtualRowFilled)
                    {
                        virtualRowFilled = true;
                        _ShowPanel.SetString("6", "正立", "放大", "虚像", "");
                    }
                }
            }
            else
            {
                baipingRawImg.material = null;
                fireRawImage.localScale = new Vector3(0, 0, 0);

                SetObjActive(xuxiang10, false);
                SetObjActive(xuxiang5, false);
            }

        }
        // Table for the 5 cm lens, checked in a separate if. Its stops are 35, 40, 43 and 45, and
        // any value above 45.
        if (istu5)
        {
            if (Mathf.Abs(sliderLz.value - 35) <= qujianv)
            {
                // slidergp within 42.7 plus or minus 0.5 gives the scale-1 image. The band around
                // it is the open range from 39 to 45.
                if (Mathf.Abs(slidergp.value - 42.7f) <= qujianv)
                {
                    baipingRawImg.material = null;
                    fireRawImage.localScale = new Vector3(1, 1, 1);
                    if (needtip)
                    {
                        OpenUIView(UIPanelName.TipPanel, 0);
                        if (!reducedRowFilled)
                        {
                            reducedRowFilled = true;
                            _ShowPanel.SetString("15", "倒立", "缩小", "实像", "7.3");

                        }
                    }
                }
                else if (slidergp.value >= 45 || slidergp.value <= 39f)
                {
                    baipingRawImg.material = null;
                    fireRawImage.localScale = new Vector3(0, 0, 0);
                    SetObjActive(xuxiang10, false);
                    SetObjActive(xuxiang5, false);
                }
                else if (slidergp.value < 45 && slidergp.value > 39f)
                {
                    baipingRawImg.material = mohuM;
                    fireRawImage.localScale = new Vector3(1, 1, 1);
                }
            }
            else if (Mathf.Abs(sliderLz.value - 40) <= 0.5f)
            {
                if (Mathf.Abs(slidergp.value - 40) <= 0.5f)
                {
                    baipingRawImg.material = null;
                    fireRawImage.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    if (needtip)
                    {
                        OpenUIView(UIPanelName.TipPanel, 1);
                        if (!sameSizeRowFilled)
                        {
                            sameSizeRowFilled = true;
                            _ShowPanel.SetString("10", "倒立", "等大", "实像", "10");

                        }
                    }
                }
                else if (slidergp.value >= 42.5f || slidergp.value <= 36.5f)
                {
                    baipingRawImg.material = null;
                    fireRawImage.localScale = new Vector3(0, 0, 0);
                    SetObjActive(xuxiang10, false);
                    SetObjActive(xuxiang5, false);
                }
                else if (slidergp.value < 42.5f && slidergp.value > 36.5f)
                {
                    baipingRawImg.material = mohuM;
                    fireRawImage.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                }
            }
            else if (Mathf.Abs(sliderLz.value - 43) <= qujianv)
            {
                // With sliderLz at 43, slidergp within 30 plus or minus 0.5 gives the scale-4
                // image. The band is the open range from 25 to 35.
                if (Mathf.Abs(slidergp.value - 30) <= qujianv)
                {
                    baipingRawImg.material = null;
                    fireRawImage.localScale = new Vector3(4f, 4f, 4f);
                    if (needtip)
                    {
                        OpenUIView(UIPanelName.TipPanel, 2);
                        if (!enlargedRowFilled)
                        {
                            enlargedRowFilled = true;
                            _ShowPanel.SetString("7", "倒立", "放大", "实像", "20");

                        }
                    }
                }
                else if (slidergp.value >= 35 || slidergp.value <= 25f)
                {
                    baipingRawImg.material = null;
                    fireRawImage.localScale = new Vector3(0, 0, 0);
                    SetObjActive(xuxiang10, false);
                    SetObjActive(xuxiang5, false);
                }
                else if (slidergp.value < 35 && slidergp.value > 25f)
                {
                    baipingRawImg.material = mohuM;
                    fireRawImage.localScale = new Vector3(4f, 4f, 4f);
                }
            } 
            else if (Mathf.Abs(sliderLz.value - 45) <= qujianv)
            {
                baipingRawImg.material = null;
                fireRawImage.localScale = new Vector3(0, 0, 0);
                if (needtip)
                {
                    OpenUIView(UIPanelName.TipPanel, 3);
                    if (!noImageRowFilled)
                    {
                        noImageRowFilled = true;
                        _ShowPanel.SetString("5", "不成像", "", "", "");

                    }
                }
            }
            else if (sliderLz.value > 45)
            {
                baipingRawImg.material = null;
                fireRawImage.localScale = new Vector3(0, 0, 0);
                SetObjActive(xuxiang5, true);
                SetObjActive(xuxiang10, false);
                if (needtip)
                {
                    OpenUIView(UIPanelName.TipPanel, 4);
                    if (!virtualRowFilled)
                    {
                        virtualRowFilled = true;
                        _ShowPanel.SetString("3", "正立", "放大", "虚像", "");

                    }
                }
            }
            else
            {
                baipingRawImg.material = null;
                fireRawImage.localScale = new Vector3(0, 0, 0);

                SetObjActive(xuxiang10, false);
                SetObjActive(xuxiang5, false);
            }
        }

    }

    /// <summary>
    /// Anchors for the two guide panels opened after a lens clip that ran without a swap.
    /// </summary>
    public Transform caozuoTarget;
    public Transform caozuoTarget2;
    /// <summary>
    /// Enabled when those guides open, and disabled on slider press and in InitScene.
    /// </summary>
    public HighlightEffect[] highlights;
    /// <summary>
    /// Shown only in App. InitScene hides it.
    /// </summary>
    public GameObject caozuoXijie;

    /// <summary>
    /// Material assigned to baipingRawImg inside the bands around each exact stop. up sets the
    /// material back to null everywhere else.
    /// </summary>
    public Material mohuM;

    public RawImage baipingRawImg;
}
