/*
 * Runs an animated, step-by-step measuring scene. Button presses in the Introduce, Concept and App
 * states show or hide scene objects, reset and play animation clips, and start timed coroutines.
 * In the App state the user first picks one of three objects (lvkuaiObjs). They then place masses
 * through the toggles under uiBtnfama, which toggleChanged accepts or rejects based on the
 * toggle's name and what curSelectToggle already holds, and finally move youmaSlider, whose value
 * scrubs a slide clip through setanitimeState. sliderPointUp finishes a measurement only when the
 * placed toggles and the slider value match the chosen object, after which celiangComplete
 * restores the toggles and brings back the objects not yet measured. ClickIntroduce, ClickConcept
 * and ClickApp each call resetApp first, so earlier coroutines and selection state are cleared
 * before a new sequence starts.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using DRASALOR.Core;

/// <summary>
/// 测量固体质量--控制器
/// </summary>
public class TestSolidMassController : DRASALOR.App.PhysicsCharacterBase
{
    [Header("黑板上的显示设置")] public GameObject heiban;
    /// <summary>
    /// Board objects that stay hidden until the matching object is measured in sliderPointUp;
    /// resetApp hides all three again.
    /// </summary>
    public GameObject lvkuai1shuju;
    public GameObject lvkuai2shuju;
    public GameObject lvkuai3shuju;
    
    /// <summary>
    /// Fetched once in OnStart and null-checked before use, so a missing show panel only skips the
    /// text update.
    /// </summary>
    DRASALOR.App.PhysicsSortShowPanel _ShowPanel;
    
    
    [Header("实验器材")]
    public GameObject shiyanqicai;
    public GameObject changjing;
    public GameObject xijie;
    public GameObject lvkuaiMassText;
    public GameObject famaMassText;
    public GameObject youmaMassText;
    private TextMesh youmaMassTextMesh;
    /// <summary>
    /// aniLvkuai is the object the placing clips move, while caozuoLvkuai is shown only in the App
    /// state; Concept and Introduce swap them back.
    /// </summary>
    public GameObject aniLvkuai;
    public GameObject caozuoLvkuai;

    [Header("操作界面")] public GameObject caozuoUIPanel;
    public GameObject[] uiBtn_lvkuais;
    public GameObject uiBtnfama;
    public GameObject uiBtnyouma;
    Transform famaExtendUIbg;
    Transform youmaExtendUIbg;
    public Transform hengliangTF;
    TextMesh famaMassTextMesh;
    /// <summary>
    /// Buttons for objects that have not been measured yet: resetApp refills it with all of
    /// uiBtn_lvkuais, lvkuaiBtnClicked removes the chosen one, and showalllvkuai re-shows only what
    /// is left.
    /// </summary>
    private List<GameObject> leftuiBtn_lvkuais = new List<GameObject>();
    
    [Header("不同操作界面的铝块")]
    public HighlightPlus.HighlightEffect dragLvkuai1;
    public HighlightPlus.HighlightEffect dragLvkuai2;
    public HighlightPlus.HighlightEffect dragLvkuai3;
    /// <summary>
    /// Built in OnStart from the three drag highlight objects, in the same index order as
    /// uiBtn_lvkuais, so lvkuaiBtnClicked can use one index for both arrays.
    /// </summary>
    GameObject[] lvkuaiObjs;
    
    /// <summary>
    /// True only in the App state; the lvkuaifangzhi end event reads it so the mass text appears
    /// after that clip in Concept but not in App.
    /// </summary>
    bool isInCaozuo;
    
    #region 操作按钮逻辑相关
    bool isfamaUIExtend;
    bool isyoumaUIExtend;
    /// <summary>
    /// Set once a second toggle with "20" in its name has been tried; from then on a "10" toggle is
    /// handled as the last small mass instead of being rejected.
    /// </summary>
    bool isfangzhi20g_2;
    /// <summary>
    /// Toggles accepted for the current object, in the order they were placed. The name checks
    /// below count entries in this list, and toggles with "100" or "200" in their names are never
    /// added to it.
    /// </summary>
    List<Toggle> curSelectToggle;
    /// <summary>
    /// Null until an object is chosen; OnvalueChanged and sliderPointUp return early while it is
    /// null.
    /// </summary>
    GameObject curSelectLvKuai;
    /// <summary>
    /// Integer slider value from the last OnvalueChanged, used by toggleChanged to refuse a "10"
    /// toggle once the slider has moved too far.
    /// </summary>
    int curYoumaValue;
    public Slider youmaSlider;
    #endregion

    #region 电子白板交互
    /// <summary>
    /// One message object is reused for every SendParamMsg call, which passes the App state and a
    /// step number from 1 to 5.
    /// </summary>
    DRASALOR.Core.MsgParam<DRASALOR.App.BtnState, int> _MsgP = new DRASALOR.Core.MsgParam<DRASALOR.App.BtnState, int>();
    public HighlightPlus.HighlightEffect lvkuaishowEffect;
    public HighlightPlus.HighlightEffect famaEffect;
    public HighlightPlus.HighlightEffect[] tianpingEffects;
    #endregion

    //按钮点击逻辑
    protected override void ClickBtnRight(DRASALOR.App.BtnState btnState, int progress)
    {
        // Concept presses are routed by progress, and each case first stops or resets whatever the
        // previous step left playing; App presses always restart the App sequence.
        switch (btnState)
        {
            case DRASALOR.App.BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        StopAllAnim();
                        ClickConcept();
                        break;
                    case 1:
                        // Stops the highlight sequence started by ClickConcept and then turns off
                        // all three effects, so cutting it short never leaves a part lit.
                        StopAllCoroutines();
                        SetMonoEnabled(lvkuaishowEffect, false);
                        SetMonoEnabled(famaEffect, false);
                        SetMonosEnabled(tianpingEffects, false);
          
                        SetObjActive(xijie,false);
                        PlayAnim("lvkuaifangzhi",0.36f);
                        break;
                    case 2:
                        StopAllAnim();

                        PlayAnim("celiangzhiliang",0.36f);
                        SetObjActive(famaMassText, true);
                        SetObjActive(lvkuaiMassText,false);
                        break;
                    case 3:
                        StopAllAnim();
                       
                        // Shows the final total directly, because this step skips the
                        // celiangzhiliang clip whose events would otherwise set the text.
                        famaMassTextMesh.text = "30g";

                        ResetAnim("qicaiguizhi");
                        SetObjActive(youmaMassText,true);
                        break;
                }

                break;
            case DRASALOR.App.BtnState.App:
                ClickApp();
                break;
        }
    }

    protected override void ClickBtnLeft(DRASALOR.App.BtnState btnState, int progress)
    {
        // The cases here reset clips and texts more fully than ClickBtnRight before playing, so a
        // step starts from its own initial pose whichever step came before it.
        switch (btnState)
        {
            case DRASALOR.App.BtnState.Introduce:
                ClickIntroduce();
                break;
            case DRASALOR.App.BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ResetAnim("lvkuaifangzhi");
                        ClickConcept();
                        break;
                    case 1:
                        ResetAllAnim();
                        ResetAnim("20gfangzhi");
                        ResetAnim("lvkuaifangzhi");
                        // Clears the value that celiangzhiliang's events may have left before
                        // lvkuaifangzhi is replayed.
                        famaMassTextMesh.text = "0g";
                        PlayAnim("lvkuaifangzhi",0.36f,PlayMode.StopAll);
                        SetObjActive(famaMassText, false);
                        break;
                    case 2:
                        ResetAllAnim();
                        ResetAnim("20gfangzhi");
                        ResetAnim("lvkuaifangzhi");
                        PlayAnim("celiangzhiliang",0.36f,PlayMode.StopAll);
                        SetObjActive(famaMassText, true);
                        // Resets to 0g because the anim events registered in OnStart step the text
                        // through 50g, 0g, 20g and 30g as the clip plays.
                        famaMassTextMesh.text = "0g";
                        SetObjActive(youmaMassText, false);
                        break;
                    case 3:
                        StopAllAnim();
                        SetObjActive(aniLvkuai, true);
                        SetObjActive(caozuoLvkuai, false);
                        SetObjActive(xijie,false);
               
                        famaMassTextMesh.text = "30g";
                        ResetAnim("qicaiguizhi");
                        SetObjActive(youmaMassText, true);
                        SetObjActive(famaMassText, true);
                        break;
                }

                break;
        }
    }

    protected override void ClickIntroduce()
    {
        // Runs resetApp first so coroutines from Concept or App are stopped before this state's
        // clip and objects are set up.
        resetApp();
        isInCaozuo = false;
        SetObjActive(caozuoUIPanel, false);
        enableHighLight(false);
        ResetAllAnim();
        ResetAnim("20gfangzhi");
        ResetAnim("lvkuaifangzhi");
        PlayAnim("start", 0.5f);
        SetObjActive(changjing, true);
        SetObjActive(shiyanqicai, false);
        SetObjActive(xijie,false);
        DOShowCharacter(1, 0.5f);
        SetObjActive(youmaMassText, false);
        SetObjActive(famaMassText, false);
    }

    protected override void ClickConcept()
    {
        // The reset comes before the highlight coroutine is started at the end, because resetApp
        // calls StopAllCoroutines and would otherwise cancel it.
        resetApp();
        StopAnim("qicaiguizhi");
        SetObjsActive(lvkuaiObjs,false);
        isInCaozuo = false;
        SetObjActive(caozuoUIPanel, false);
        enableHighLight(false);
        
        // Closes the panel that the "start" clip's end event opened.
        HideUIView(UIPanelName.TagPanel);
        
        ResetAllAnim();
        ResetAnim("20gfangzhi");
        ResetAnim("lvkuaifangzhi");
        SetObjActive(shiyanqicai, true);
        SetObjActive(xijie,true);
        SetObjActive(aniLvkuai, true);
        SetObjActive(caozuoLvkuai, false);
        SetObjActive(changjing, false);
        SetObjActive(lvkuaiMassText, false);
        SetObjsActive(uiBtn_lvkuais,false);
        SetObjActive(famaMassText, false);
        SetObjActive(uiBtnfama, false);
        SetObjActive(uiBtnyouma, false);
        PlayAnim("tianpingtiao0", 0.36f);
        DOShowCharacter(1, 0.5f);
        // Starts the timed highlight sequence; ClickBtnRight progress 1 cancels it.
        StartCoroutine(showHighLightEffectOneByOne());
    }

    //概念展示 逐次展开需要删减的高亮部件
    IEnumerator showHighLightEffectOneByOne()
    {
        // Timeline: lead-in of 3.5 s, then each effect group lit in turn for 0.8 s, 0.8 s and 1.4
        // s, about 6.5 s in all; each step turns the previous group off before lighting the next,
        // so at most one group is lit.
        yield return new WaitForSeconds(3.5f);
        
        SetMonosEnabled(tianpingEffects,true);
        yield return new WaitForSeconds(0.8f);

        SetMonosEnabled(tianpingEffects, false);
        SetMonoEnabled(famaEffect, true);
        yield return new WaitForSeconds(0.8f);

        SetMonoEnabled(famaEffect, false);
        SetMonoEnabled(lvkuaishowEffect, true);
        yield return new WaitForSeconds(1.4f);
        
        SetMonoEnabled(lvkuaishowEffect, false);
    }

    protected override void ClickApp()
    {
        // Sets isInCaozuo after resetApp, so the lvkuaifangzhi end event will not show
        // lvkuaiMassText during the App steps.
        resetApp();
        isInCaozuo = true;
        HideUIView(UIPanelName.TagPanel);
        
        SetObjActive(caozuoUIPanel, false);
        enableHighLight(false);
        ResetAllAnim();
        ResetAnim("20gfangzhi");
        // Rewinds tianpingtiao0 because clickappStep0 plays it again from the start.
        ResetAnim("tianpingtiao0");
        SetObjActive(aniLvkuai, false);
        SetObjActive(uiBtnfama, false);
        SetObjActive(uiBtnyouma, false);
        SetObjActive(caozuoLvkuai, true);
        SetObjActive(youmaMassText, false);
        SetObjActive(famaMassText, false);
        SetObjActive(changjing, false);
        SetObjActive(shiyanqicai, true);
        SetObjActive(xijie,true);
        SetObjActive(heiban,true);
        // The operation panel and object highlights stay hidden until this coroutine finishes its
        // fixed wait.
        StartCoroutine(clickappStep0());
        DOShowCharacter(1, 0.5f);
    }

    protected override void OpenAnimEnd()
    {
        PlayAnim("start", 0.5f);
    }

    protected override void OnStart()
    {
        // Caches lookups that later code reads without null checks (lvkuaiObjs, the two extend
        // backgrounds and both text meshes), so the click handlers and resetApp depend on this
        // having run first.
        _ShowPanel = GetUIViewT<DRASALOR.App.PhysicsSortShowPanel>(DRASALOR.Core.UIPanelName.ShowPanel,true);

        lvkuaiObjs = new GameObject[3];
        lvkuaiObjs[0] = dragLvkuai1.gameObject;
        lvkuaiObjs[1] = dragLvkuai2.gameObject;
        lvkuaiObjs[2] = dragLvkuai3.gameObject;
        // Looks for a child named "bg" under each button; the scale tweens in famaBtnClick and
        // youmamaBtnClick animate these.
        famaExtendUIbg = uiBtnfama.transform.Find("bg");
        youmaExtendUIbg = uiBtnyouma.transform.Find("bg");
        famaMassTextMesh=famaMassText.GetComponent<TextMesh>();
        youmaMassTextMesh=youmaMassText.GetComponent<TextMesh>();
        
        // Anim callbacks are registered once here and stay active for every later play of these
        // clips.
        AddAnimEndEvent("start", () =>
        {
            OpenUIView(UIPanelName.TagPanel);
        });
        AddAnimEndEvent("lvkuaifangzhi", () =>
        {
            if (!isInCaozuo)
            {
                SetObjActive(lvkuaiMassText, true);
            }
        });
        // Event times are in clip seconds, so the text changes 50g, 0g, 20g, 30g at 1.18, 2.17,
        // 5.06 and 7.07 s of celiangzhiliang no matter which step plays it.
        AddAnimEvent("celiangzhiliang", 1.18f, () => { famaMassTextMesh.text = "50g"; });
        AddAnimEvent("celiangzhiliang", 2.17f, () => { famaMassTextMesh.text = "0g"; });
        AddAnimEvent("celiangzhiliang", 5.06f, () => { famaMassTextMesh.text = "20g"; ;});
        AddAnimEvent("celiangzhiliang", 7.07f, () => { famaMassTextMesh.text = "30g"; ;});
    }

    private void enableHighLight(bool enable)
    {
        // Turns the highlight on all three pickable objects on or off together.
        SetMonoEnabled(this.dragLvkuai1, enable);
        SetMonoEnabled(this.dragLvkuai2, enable);
        SetMonoEnabled(this.dragLvkuai3, enable);
    }

    //三个按钮点击
    void lvkuaiBtnClicked(int index)
    {
        // When an object was already chosen, the slider is set back to 0 before the next
        // measurement.
        if (curSelectLvKuai != null)
        {
            youmaSlider.value = 0f;
        }
        // Removing the chosen button here is what keeps it hidden when showalllvkuai later
        // re-shows the rest.
        leftuiBtn_lvkuais.Remove(uiBtn_lvkuais[index]);
        youmaSlider.interactable = true;
        foreach (var go in this.uiBtn_lvkuais)
        {
            SetObjActive(go, false);
        }

        enableHighLight(false);
        
        // The chosen object is hidden and aniLvkuai is shown in its place so the placing clip can
        // move it.
        curSelectLvKuai = lvkuaiObjs[index];
        SetObjActive(lvkuaiObjs[index], false);
        SetObjActive(aniLvkuai, true);
        StartCoroutine(fangzhilvkuai());
    }
    IEnumerator fangzhilvkuai()
    {
        PlayAnim("lvkuaifangzhi", 0.36f);
        // Waits the clip's real playing time: with the 0.36 speed passed to PlayAnim, a 1.8 s clip
        // gives 1.8 / 0.36 = 5 s.
        yield return new WaitForSeconds(GetAnimLength("lvkuaifangzhi")/0.36f);
        
        // The mass and slider buttons appear only after the object has been placed.
        SetObjActive(uiBtnfama, true);
        SetObjActive(uiBtnyouma, true);
        this.SendParamMsg(_MsgP, 3008, DRASALOR.App.BtnState.App, 2);
    }

    IEnumerator fama50gani(Toggle t)
    {
        // Plays the clip, opens tip 0 at its halfway point, and when the clip ends unticks the
        // toggle and makes it non-interactable, leaving it in curSelectToggle.
        PlayAnim("50gfama",0.36f);
        enableAllToggle(false);

        float dur = GetAnimLength("50gfama")/0.36f;
        yield return new WaitForSeconds(dur/2);
        OpenUIView(UIPanelName.TipPanel,0);
        yield return new WaitForSeconds(dur/2);
        
        enableAllToggle(true);
        t.isOn = false;
        t.interactable = false;
    }

    IEnumerator fama200(Toggle t)
    {
        // Plays the clip forward, shows tip 0, then plays it backward at the same speed for the
        // same time, so the scene ends where it began.
        PlayAnim("200gNoTest",0.36f);
        enableAllToggle(false);
        
        float dur = GetAnimLength("200gNoTest")/0.36f;
        yield return new WaitForSeconds(dur);
        OpenUIView(UIPanelName.TipPanel,0);
        // A negative speed runs the clip in reverse.
        PlayAnim("200gNoTest",-1*0.36f);
        yield return new WaitForSeconds(dur);
        enableAllToggle(true);
        t.isOn = false;
        t.interactable = false;
    }

    IEnumerator fama100(Toggle t)
    {
        PlayAnim("100gNoTest",0.36f);
        enableAllToggle(false);
        
        float dur = GetAnimLength("100gNoTest")/0.36f;
        yield return new WaitForSeconds(dur);
        OpenUIView(UIPanelName.TipPanel,0);
        PlayAnim("100gNoTest",-1*0.36f);
        yield return new WaitForSeconds(dur);
        enableAllToggle(true);
        t.isOn = false;
        t.interactable = false;
    }

    IEnumerator fama200fq(Toggle t)
    {
        // Plays at speed 0.5, so the wait uses the same divisor; tip 0 opens halfway through.
        PlayAnim("200gfangqu",0.5f);
        enableAllToggle(false);

        float dur = GetAnimLength("200gfangqu")/0.5f;
        yield return new WaitForSeconds(dur/2);
        OpenUIView(UIPanelName.TipPanel,0);
        yield return new WaitForSeconds(dur/2);
        
        enableAllToggle(true);
        t.isOn = false;
        t.interactable = false;
    }

    IEnumerator fama100fq(Toggle t)
    {
        PlayAnim("100gfangqu",0.5f);
        enableAllToggle(false);
        float dur = GetAnimLength("100gfangqu")/0.5f;
        yield return new WaitForSeconds(dur/2);
        OpenUIView(UIPanelName.TipPanel,0);
        yield return new WaitForSeconds(dur/2);
        
        enableAllToggle(true);
        t.isOn = false;
        t.interactable = false;
    }

    IEnumerator fama20_10(Toggle t)
    {
        // After the placement, the toggle component itself is disabled rather than made
        // non-interactable, and the 32g slide is frozen at the pose for the current slider value.
        PlayAnim("20_10fangzhi", 0.36f);
        enableAllToggle(false);
        yield return new WaitForSeconds(GetAnimLength("20_10fangzhi")/0.36f);
        
        enableAllToggle(true);
        t.enabled = false;

        // Maps the slider value linearly onto the clip: a slider value of 2 gives one fifth of the
        // clip length, and 10 gives its end.
        float curtime = GetAnimLength("32gslide")/10* youmaSlider.value;
        setanitimeState("32gslide", curtime);

    }
    
    IEnumerator fama20double_10(Toggle t)
    {
        // Plays forward at 0.36, then back at 0.3 while tip 3 shows; the reverse wait is three
        // times the clip length, e.g. 6 s for a 2 s clip. The toggle is not added to
        // curSelectToggle.
        PlayAnim("20_20_10fangzhi", 0.36f);
        enableAllToggle(false);
        yield return new WaitForSeconds(GetAnimLength("20_20_10fangzhi")/0.36f);
        
        //先放平
        PlayAnim("20_20_10fangzhi", -1*0.3f);
        OpenUIView(UIPanelName.TipPanel,3);
        yield return new WaitForSeconds(GetAnimLength("20_20_10fangzhi")*3);
        
        enableAllToggle(true);
        t.isOn = false;
        t.interactable = false;
    }
    
    IEnumerator fama20gani2_diss(Toggle t)
    {
        // Runs only for lvkuai (1) when a second "20" toggle is placed; tip 2 opens halfway and
        // the toggle ends unticked, disabled and out of curSelectToggle.
        PlayAnim("fama20_20fangqu", 0.36f);
        enableAllToggle(false);
        float dur = GetAnimLength("fama20_20fangqu")/0.36f;
        yield return new WaitForSeconds(dur/2);
        OpenUIView(UIPanelName.TipPanel,2);
        yield return new WaitForSeconds(dur/2);
        
        t.isOn = false;
        enableAllToggle(true);
        t.interactable = false;
    }

    IEnumerator fama20gani1(Toggle t)
    {
        // The first accepted "20" toggle stays ticked and is only made non-interactable.
        PlayAnim("20gfangzhi", 0.36f);
        enableAllToggle(false);
        yield return new WaitForSeconds(GetAnimLength("20gfangzhi")/0.36f);
        
        enableAllToggle(true);
        t.interactable = false;
    }

    IEnumerator fama20gani2(Toggle t)
    {
        PlayAnim("20g2fangzhi", 0.36f);
        enableAllToggle(false);
        yield return new WaitForSeconds(GetAnimLength("20g2fangzhi")/0.36f);
        
        enableAllToggle(true);
        t.interactable = false;
        
        // For lvkuai (2) and (3) the second "20" toggle is the last large mass, so the matching
        // slide clip is frozen at the current slider position to keep the pose in line with the
        // slider.
        if(curSelectLvKuai.name=="lvkuai (3)")
        {
            float curtime = GetAnimLength("48gslide")/10 * youmaSlider.value;
            setanitimeState("48gslide", curtime);
        }
        if (curSelectLvKuai.name == "lvkuai (2)")
        {
            float curtime = GetAnimLength("44gslide")/10 * youmaSlider.value;
            setanitimeState("44gslide", curtime);
        }
    }

    /// <summary>
    /// Plays forward, then backward for three clip lengths, and unticks the toggle while leaving it
    /// interactable so it can be tried again later.
    /// </summary>
    IEnumerator fama10ganitest(Toggle t)
    {
        PlayAnim("10gNoTest", 0.36f);
        enableAllToggle(false);
        yield return new WaitForSeconds(GetAnimLength("10gNoTest")/0.36f);

        PlayAnim("10gNoTest", -1 * 0.3f);
        yield return new WaitForSeconds(GetAnimLength("10gNoTest")*3);
        
        enableAllToggle(true);
        t.isOn = false;
    }

    //以下为按钮点击逻辑
    //显示移动的按钮
    public void famaBtnClick()
    {
        // Toggles the mass panel's background open (scale 1.3) or closed (scale 0), closing the
        // slider panel if it is open so at most one is expanded.
        if (isfamaUIExtend)
        {
            // The ?. skips SetEase when DOScale returns null.
            DOScale(famaExtendUIbg, 0f, 0.4f)?.SetEase(Ease.InBack);
        }
        else
        {
            DOScale(famaExtendUIbg, 1.3f, 0.4f)?.SetEase(Ease.InBack);
            if (isyoumaUIExtend)
            {
                DOScale(youmaExtendUIbg, 0f, 0.4f)?.SetEase(Ease.InBack);
                isyoumaUIExtend = false;
            }
        }

        isfamaUIExtend = !isfamaUIExtend;
    }

    public void youmamaBtnClick()
    {
        // Mirrors famaBtnClick with an open scale of 1, closing the mass panel if it is open.
        if (isyoumaUIExtend)
        {
            DOScale(youmaExtendUIbg, 0f, 0.4f)?.SetEase(Ease.InBack);
        }
        else
        {
            DOScale(youmaExtendUIbg, 1f, 0.4f)?.SetEase(Ease.InBack);
            if (isfamaUIExtend)
            {
                isfamaUIExtend = false;
                DOScale(famaExtendUIbg, 0f, 0.4f)?.SetEase(Ease.InBack);
            }
        }

        isyoumaUIExtend = !isyoumaUIExtend;
    }
    //放码逻辑
    void toggleChanged(TestSolidMassToggleParam param)
    {
        // Only a change to on is handled; turning a toggle off does nothing here.
        string name = param.name;
        bool change = param.change;
        Toggle t = param.toggle;
        if (change)
        {
            // Names are matched by substring, and "100" contains "10" and "200" contains "20", so
            // the 100 and 200 checks must come before the 10 and 20 checks. With an empty list,
            // anything that is not a 50, 100 or 200 toggle lands in this branch and is refused.
            if (name.Contains("100") || name.Contains("200") ||
                (curSelectToggle.Count == 0 && !name.Contains("50")))
            {
                if (name.Contains("100"))
                {
                    // A 100 or 200 toggle gets the "fangqu" clip when nothing, or only the 50
                    // toggle, has been placed; otherwise it gets the NoTest clip that plays back
                    // and forth.
                    if (curSelectToggle.Count == 0 ||
                        (curSelectToggle.Count == 1 && curSelectToggle[0].gameObject.name.Contains("50")))
                    {
                        //放100平行放置
                        StartCoroutine(fama100fq(t));
                    }
                    else
                    {
                        StartCoroutine(fama100(t));
                    }
                }
                else if (name.Contains("200"))
                {
                    if (curSelectToggle.Count == 0 ||
                        (curSelectToggle.Count == 1 && curSelectToggle[0].gameObject.name.Contains("50")))
                    {
                        //放200平行放置
                        StartCoroutine(fama200fq(t));
                    }
                    else
                    {
                        //跳出200测试不能平放提示框
                        StartCoroutine(fama200(t));
                    }
                }
                else
                {
                    // Refuses the toggle with tip 0 and unticks it at once, without animation.
                    OpenUIView(UIPanelName.TipPanel,0);
                    t.isOn = false;
                }
            }
            else
            {
                // An empty list here means the name contains "50", so the 50 toggle is always the
                // first one recorded.
                if (curSelectToggle.Count == 0)
                {
                    StartCoroutine(fama50gani(t));
                    curSelectToggle.Add(t);
                }
                else
                {
                    // A "10" toggle before any "20" is in the list is refused with tip 1 and the
                    // test clip.
                    if (name.Contains("10") && !checkListHas20())
                    {
                        StartCoroutine(fama10ganitest(t));
                        OpenUIView(UIPanelName.TipPanel,1);
                    }
                    else if (name.Contains("20"))
                    {
                        if (!checkListHas20())
                        {
                            StartCoroutine(fama20gani1(t));
                            curSelectToggle.Add(t);
                        }
                        else
                        {
                            // The flag is set even when lvkuai (1) refuses the second "20", so a
                            // later "10" for that object goes to the fama20_10 path.
                            isfangzhi20g_2 = true;
                            if (curSelectLvKuai.name == "lvkuai (1)")
                            {
                                StartCoroutine(fama20gani2_diss(t));
                            }
                            else
                            {
                                StartCoroutine(fama20gani2(t));
                                curSelectToggle.Add(t);
                            }
                        }
                    }
                    else if (name.Contains("10"))
                    {
                        if (isfangzhi20g_2)
                        {
                            if (checkListHas20double())
                            {
                                // With two "20" toggles already placed, the "10" is refused with
                                // tip 3 once the slider has reached 4 for lvkuai (2) or 8 for
                                // lvkuai (3); below that it plays fama20double_10, which also is
                                // not recorded.
                                if (curSelectLvKuai.name == "lvkuai (2)" && curYoumaValue >= 4)
                                {
                                    t.isOn = false;
                                    OpenUIView(UIPanelName.TipPanel,3);
                                }
                                else if (curSelectLvKuai.name == "lvkuai (3)" && curYoumaValue >= 8)
                                {
                                    t.isOn = false;
                                    OpenUIView(UIPanelName.TipPanel,3);
                                }
                                else
                                {
                                    StartCoroutine(fama20double_10(t));
                                }
                            }
                            else
                            {
                                // For lvkuai (1), with one "20" in the list, the "10" is recorded,
                                // which lets checkListHas20and10 succeed in OnvalueChanged and
                                // sliderPointUp.
                                StartCoroutine(fama20_10(t));
                                curSelectToggle.Add(t);
                            }
                        }
                        else
                        {
                            StartCoroutine(fama10ganitest(t));
                            OpenUIView(UIPanelName.TipPanel,1);
                        }
                    }
                }
            }
        }
    }
    
    //游码
    public void OnvalueChanged(float numf)
    {
        // Slider moves before an object is chosen are ignored.
        if (curSelectLvKuai == null)
        {
            return;
        }

        // Cancelling and rescheduling hideyoumatext hides the text 1 s after the last change
        // rather than after the first.
        CancelInvoke("hideyoumatext");
        // The cast truncates toward zero, so 3.7 shows as 3g; the clip below still uses the
        // unrounded value.
        int value = (int)numf;
        curYoumaValue = value;
        SetObjActive(youmaMassText, true);
        youmaMassTextMesh.text = value + "g";
        // Each object scrubs its own slide clip, and only once the mass toggles that object needs
        // are in curSelectToggle.
        if (curSelectLvKuai.name == "lvkuai (1)")
        {
            if (checkListHas20and10())
            {
                float curtime = GetAnimLength("32gslide")/10 * numf;
                setanitimeState("32gslide", curtime);
            }
        }
        else if (curSelectLvKuai.name == "lvkuai (2)")
        {
            if (checkListHas20double())
            {
                float curtime = GetAnimLength("44gslide")/10 * numf;
                setanitimeState("44gslide", curtime);
            }
        }
        else if (curSelectLvKuai.name == "lvkuai (3)")
        {
            if (checkListHas20double())
            {
                float curtime = GetAnimLength("48gslide")/10 * numf;
                setanitimeState("48gslide", curtime);
            }
        }

        Invoke("hideyoumatext", 1f);
    }

    void setanitimeState(string aniname, float curtime)
    {
        // Freezes a legacy Animation clip at curtime: it enables the clip state, samples the pose
        // at that time, then disables the state so the pose holds instead of playing on.
        m_Animation.Play(aniname);
        
        m_Animation[aniname].time = curtime;
        //m_Animation[aniname].enabled = true;表示改变时间的时候会正常播放
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        //m_Animation[aniname].enabled = false;表示改变完时间定住
        m_Animation[aniname].enabled = false;
        // The time is written again after disabling so the stored state matches the sampled pose.
        m_Animation[aniname].time = curtime;
    }

    public void sliderPointUp()
    {
        if (curSelectLvKuai == null)
        {
            return;
        }

        // Uses the truncated slider value, so finishing needs the slider released at exactly 2, 4
        // or 8 after truncation.
        int realvalue = (int)youmaSlider.value;

        if (curSelectLvKuai.name == "lvkuai (1)")
        {
            // lvkuai (1) completes with "20" and "10" toggles recorded and the slider at 2; lvkuai
            // (2) needs two "20" toggles and 4; lvkuai (3) needs two "20" toggles and 8. Anything
            // else is ignored.
            if (checkListHas20and10() && realvalue == 2)
            {
                if (_ShowPanel)
                {
                    _ShowPanel.SetString(new string[2] { "铝块1", "32g" });
                }

                this.SendParamMsg(_MsgP, 3008, DRASALOR.App.BtnState.App, 3);
                // The slider is locked so the finished value cannot change while celiangComplete
                // runs.
                youmaSlider.interactable = false;
                //铝块一数据显示
                SetObjActive(lvkuai1shuju,true);
                StartCoroutine(celiangComplete());
            }
        }
        else if (curSelectLvKuai.name == "lvkuai (2)")
        {
            if (checkListHas20double() && realvalue == 4)
            {
                if (_ShowPanel)
                {
                    _ShowPanel.SetString(new string[2] { "铝块2", "44g" });
                }
                SetObjActive(lvkuai2shuju, true);
                this.SendParamMsg(_MsgP, 3008, DRASALOR.App.BtnState.App, 4);
                youmaSlider.interactable = false;
                StartCoroutine(celiangComplete());
            }
        }
        else if (curSelectLvKuai.name == "lvkuai (3)")
        {
            if (checkListHas20double() && realvalue == 8)
            {
                if (_ShowPanel)
                {
                    _ShowPanel.SetString(new string[2] { "铝块3", "48g" });
                }
                SetObjActive(lvkuai3shuju, true);
                this.SendParamMsg(_MsgP, 3008, DRASALOR.App.BtnState.App, 5);
                youmaSlider.interactable = false;
                StartCoroutine(celiangComplete());
            }
        }
    }

    /// <summary>
    /// Hides both buttons, waits a fixed 8.777 s, then resets the toggles, selection state and
    /// animations before returning the scene to its idle pose.
    /// </summary>
    IEnumerator celiangComplete()
    {
        SetObjActive(uiBtnfama, false);
        SetObjActive(uiBtnyouma, false);
        yield return new WaitForSeconds(8.777f);
        youmaSlider.interactable = true;
        enableAllToggle(true, true);
        curYoumaValue = 0;
        // A new empty list makes the next object start again from the 50 toggle.
        curSelectToggle = new List<Toggle>();
        isfangzhi20g_2 = false;
        DOScale(youmaExtendUIbg, 0f, 0.4f)?.SetEase(Ease.InBack);
        isfamaUIExtend = false;
        isyoumaUIExtend = false;
        ResetAllAnim();
        ResetAnim("20gfangzhi");
        // Played at speed 1, so showalllvkuai can wait exactly the clip length.
        PlayAnim("qicaiguizhi", 1f);
        StartCoroutine(showalllvkuai());
    }

    IEnumerator showalllvkuai()
    {
        yield return new WaitForSeconds(GetAnimLength("qicaiguizhi"));
        
        // Restores all three scene objects but only the buttons still in leftuiBtn_lvkuais.
        SetObjActive(aniLvkuai, false);
        SetObjsActive(lvkuaiObjs,true);
        foreach (var go in leftuiBtn_lvkuais)
        {
            SetObjActive(go,true);
        }
        enableHighLight(true);
    }

    void hideyoumatext()
    {
        SetObjActive(youmaMassText, false);
    }

    /// <summary>
    /// Name-based checks over curSelectToggle; a single toggle whose name contains both "20" and
    /// "10" would satisfy this check on its own.
    /// </summary>
    bool checkListHas20and10()
    {
        bool has20 = false;
        bool has10 = false;
        foreach (Toggle t in curSelectToggle)
        {
            if (t.gameObject.name.Contains("20"))
            {
                has20 = true;
            }

            if (t.gameObject.name.Contains("10"))
            {
                has10 = true;
            }
        }

        return has20 && has10;
    }

    /// <summary>
    /// True once two or more recorded toggles have "20" in their names.
    /// </summary>
    bool checkListHas20double()
    {
        int count = 0;
        foreach (Toggle t in curSelectToggle)
        {
            if (t.gameObject.name.Contains("20"))
            {
                count++;
            }
        }

        return count >= 2;
    }

    bool checkListHas20()
    {
        foreach (Toggle t in curSelectToggle)
        {
            if (t.gameObject.name.Contains("20"))
            {
                return true;
            }
        }

        return false;
    }
    
    private void resetApp()
    {
        // Refills the remaining-object list with every button, so after a reset all three objects
        // can be measured again.
        leftuiBtn_lvkuais.Clear();
        foreach (GameObject obj in uiBtn_lvkuais)
        {
            leftuiBtn_lvkuais.Add(obj);
        }
        youmaSlider.interactable = true;
        // Cancels a pending text hide and StopAllCoroutines ends any running placing, completion
        // or intro sequence before the state is rebuilt.
        CancelInvoke("hideyoumatext");
        youmaMassTextMesh.text = "2g";
        StopAllCoroutines();
        // Passing reset true re-enables, makes interactable and unticks every toggle, including
        // those on inactive objects.
        enableAllToggle(true, true);
        
        SetObjActive(lvkuai1shuju, false);
        SetObjActive(lvkuai2shuju, false);
        SetObjActive(lvkuai3shuju, false);
        SetObjActive(heiban, false);
        SetObjActive(youmaMassText, false);


        SetMonoEnabled(lvkuaishowEffect, false);
        SetMonoEnabled(famaEffect, false);
        SetMonosEnabled(tianpingEffects, false);
        
        curSelectLvKuai = null;

        foreach (GameObject go in uiBtn_lvkuais)
        {
            SetObjActive(go,true);
        }
        SetObjActive(lvkuaiObjs[0],true);
        SetObjActive(lvkuaiObjs[1],true);
        SetObjActive(lvkuaiObjs[2],true);

        curYoumaValue = 0;
        // Setting the value while curSelectLvKuai is already null means OnvalueChanged, if it is
        // triggered, returns before touching any clip.
        youmaSlider.value = 0f;
        curSelectToggle = new List<Toggle>();
        isfangzhi20g_2 = false;
        isfamaUIExtend = false;
        isyoumaUIExtend = false;

    }

    private void enableAllToggle(bool enable, bool reset = false)
    {
        // Includes inactive children, so toggles inside a collapsed panel are covered too.
        foreach (Toggle t in uiBtnfama.GetComponentsInChildren<Toggle>(true))
        {
            if (reset)
            {
                t.enabled = true;
                t.interactable = true;
                t.isOn = false;
            }
            else
            {
                // Without reset, only interactable toggles get their enabled flag changed; toggles
                // already made non-interactable after a refused placement stay as they are.
                if (t.interactable)
                {
                    t.enabled = enable;
                }
            }
        }
    }

    IEnumerator clickappStep0()
    {
        PlayAnim("tianpingtiao0", 0.36f);
        // Fixed wait for the tianpingtiao0 intro before step 1 is reported and the object
        // highlights and operation panel appear.
        yield return new WaitForSeconds(16.98f);
        this.SendParamMsg(_MsgP, 3008, DRASALOR.App.BtnState.App, 1);
        enableHighLight(true);
        SetObjActive(caozuoUIPanel, true);
    }
}
