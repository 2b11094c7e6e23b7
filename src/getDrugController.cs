/*
 * Runs a mass exercise on a balance, with the base class's buttons switching between an introduce
 * pose, concept demo clips chosen by progress index, and an interactive app mode. App mode is a
 * fixed chain in which clip-end callbacks registered in OnStart reveal each next control. The
 * chain goes from slider to luomuslider, then famaBtn's weight toggles, then slider again, then
 * the two arc controls that add and remove powder until _curVolue is exactly 43. slider serves two
 * phases, and _IsTiaoLing and _youmaAni decide which clip it drives. InitScene resets every
 * control and flag so each mode starts from the same state.
 */
using DRASALOR;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using HighlightPlus;
using System.Collections;
using System.Collections.Generic;

public class getDrugController : ChemistryCharacterBase
{

    public GameObject freamyanshi1;
    public GameObject freamyanshi2;
    public GameObject operateUI;
    public Transform guideTarget;//引导点
    public HighlightEffect[] fx3;
    public BalanceExtendUI sliderBtn;
    public BalanceExtendUI famaBtn;
    public Slider slider;
    public CircleSlider luomuslider;
    public ArcSlider quyaoCircle;
    public ArcSlider fangyaoCircle;

    public Text quyaoMassText;
    public Text fangyaoMassText;
    /// <summary>
    /// Toggles accepted so far, in order. The count decides which weights toggleChanged allows
    /// next.
    /// </summary>
    private List<Toggle> curSelectToggle;
    /// <summary>
    /// Clip that slider drives in its second phase. famafang sets it once a full weight set is
    /// placed; it stays null until then, and youmaSlide ignores the slider while it is null.
    /// </summary>
    private string _youmaAni;
    /// <summary>
    /// Powder mass in grams, capped at 50. The exercise ends when it equals 43.
    /// </summary>
    private int _curVolue = 0;
    public Transform scale_yaoshi_fenmo;
    public Transform scale_zuopan_fenmo;
    /// <summary>
    /// True during the first slider phase, which drives caozuo1_2. luomuSlide sets it false,
    /// switching slider over to the _youmaAni clip.
    /// </summary>
    private bool _IsTiaoLing = true;
    /// <summary>
    /// Concept steps snap to the end pose of the matching Reset clip and then play the demo, each
    /// at its own rate. freamyanshi1 and freamyanshi2 are swapped so that only the frame for the
    /// current demo shows.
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
                        SetObjActive(freamyanshi1, false);
                        SetObjActive(freamyanshi2, true);
                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2", 0.1f);
                        break;
                    case 2:
                        SetObjActive(freamyanshi2, false);
                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 0.35f);
                        break;
                    case 3:
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.55f);
                        break;
                    case 4:
                        setanitimeState("yanshi5Reset", GetAnimLength("yanshi5Reset"));
                        PlayAnim("yanshi5", 0.8f);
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
                        // Going back to step 1 re-shows only freamyanshi2, leaving freamyanshi1
                        // hidden as it was after the forward step.
                        SetObjActive(freamyanshi2, true);
                        setanitimeState("yanshi2Reset", GetAnimLength("yanshi2Reset"));
                        PlayAnim("yanshi2", 0.1f);
                        break;
                    case 2:
                        setanitimeState("yanshi3Reset", GetAnimLength("yanshi3Reset"));
                        PlayAnim("yanshi3", 0.35f);
                        break;
                    case 3:
                        setanitimeState("yanshi4Reset", GetAnimLength("yanshi4Reset"));
                        PlayAnim("yanshi4", 0.55f);
                        break;
                    case 4:
                        // Stepping back to the last step resets the scene first, which also hides
                        // both frames.
                        InitScene();
                        setanitimeState("yanshi5Reset", GetAnimLength("yanshi5Reset"));
                        PlayAnim("yanshi5", 0.8f);
                        break;
                    default:
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Only poses the object at the end of yanshi1Reset; no clip plays.
    /// </summary>
    protected override void ClickIntroduce()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
    }

    protected override void ClickConcept()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);
        SetObjActive(freamyanshi1, true);
        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        PlayAnim("yanshi1", 0.169f);
    }

    /// <summary>
    /// Starts the chain: when caozuo1_1 ends, its OnStart callback shows operateUI.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();
        setanitimeState("yanshi1Reset", GetAnimLength("yanshi1Reset"));
        PlayAnim("caozuo1_1", 0.35f);
    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }

    /// <summary>
    /// Each callback here hands control to the next stage when its clip finishes, so an app step
    /// only advances after its animation has played out.
    /// </summary>
    protected override void OnStart()
    {
        AnimationEx.AddClipEndCallback(m_Animation, "caozuo1_1", () =>
        {
            SetObjActive(operateUI, true);
        });
        AnimationEx.AddClipEndCallback(m_Animation, "caozuo1_3", () =>
        {
            SetObjActive(luomuslider.transform.parent.gameObject, true);
            SetMonosEnabled(fx3, true);
        });
        AnimationEx.AddClipEndCallback(m_Animation, "caozuo3Reset", () =>
        {
            SetObjActive(quyaoCircle.transform.parent.gameObject, true);
        });

        // After powder is added, the spoon powder disappears, the add control resets and the total
        // is capped at 50. The pan powder and the balance pose then follow the new total. Exactly
        // 43 succeeds, below 43 offers adding again, and above 43 offers removing.
        AnimationEx.AddClipEndCallback(m_Animation, "yaoshaoAni", () =>
        {
            scale_yaoshi_fenmo.localScale=new Vector3(0,0,0);
            quyaoCircle.Init();
            quyaoMassText.text = "";
            if (_curVolue >= 50){
                _curVolue = 50;
            }
            Debug.Log("yaoshaoAni: _curVolue = " + _curVolue);
            calZuoPanScale();
            // The balance tilt counts only mass above 35, in fifteenths of the clip. 43 g gives
            // 8/15 of the clip, 50 g the full length, and 35 g or less the start.
            int tiltGrams = _curVolue - 35;
            setanitimeState("balance", GetAnimLength("balance")/15 * (tiltGrams<0?0:tiltGrams));
            if(_curVolue == 43){
                Success();
            }else if(_curVolue < 43){
                SetObjActive(quyaoCircle.transform.parent.gameObject, true);
            }else if(_curVolue > 43){
                fangyaoCircle.Init();
                fangyaoMassText.text = "";
                SetObjActive(fangyaoCircle.transform.parent.gameObject, true);
            }
        });
        // After reset1, the reset2 clip matching the placed weight set plays, and the result panel
        // opens 4 s later.
        AnimationEx.AddClipEndCallback(m_Animation, "reset1", () =>
        {
            if (_youmaAni == "20_20_youma")
            {
                PlayAnim("reset2_2020");
            }
            if (_youmaAni == "20_10_5_youma")
            {
                PlayAnim("reset2_20105");
            }
            if (_youmaAni == "20_10_10_youma")
            {
                PlayAnim("reset2_201010");
            }
            StartCoroutine(successResetObj());
        });

        // Removal only begins above 43 and takes 1 g each time, so it reaches 43 exactly instead
        // of passing it.
        AnimationEx.AddClipEndCallback(m_Animation, "yaoshaoAni2", () =>
        {
            fangyaoCircle.Init();
            fangyaoMassText.text = "";
            Debug.Log("yaoshaoAni2: _curVolue = " + _curVolue);
            if(_curVolue == 43){
                Success();
            }else if(_curVolue >= 43){
                SetObjActive(fangyaoCircle.transform.parent.gameObject, true);
            }
        });

        ((UnityEvent<float>)slider.onValueChanged).AddListener(new UnityAction<float>(youmaSlide));
        // The listeners are added before InitScene runs, so InitScene's change to slider.value
        // already goes through youmaSlide.
        luomuslider.onValueChanged.AddListener(new UnityAction<float>(luomuSlide));
        quyaoCircle.onValueChanged.AddListener(new UnityAction<float>(quyaoSlide));
        fangyaoCircle.onValueChanged.AddListener(new UnityAction<float>(fangyaoSlide));
        InitScene();
    }

    /// <summary>
    /// Returns every control to its starting state. Only sliderBtn is visible, the weight toggles
    /// are re-enabled and off, accepted weights are cleared, the powder mass is 0, and the slider
    /// is back in its first phase.
    /// </summary>
    private void InitScene()
    {
        SetObjActive(operateUI,false);
        SetObjActive(freamyanshi1,false);
        SetObjActive(freamyanshi2,false);
        SetObjActive(sliderBtn.gameObject, true);
        SetObjActive(famaBtn.gameObject, false);
        SetObjActive(luomuslider.transform.parent.gameObject, false);
        SetObjActive(quyaoCircle.transform.parent.gameObject, false);
        SetObjActive(fangyaoCircle.transform.parent.gameObject, false);
        HighlightEffect[] highlights = fx3;
        SetMonosEnabled(highlights, false);
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("yanshi1");
        CancelInvoke();
        sliderBtn.close();
        famaBtn.close();
        luomuslider.Init();
        fangyaoCircle.Init();
        quyaoCircle.Init();
        // With reset true, every toggle becomes usable again, including ones locked after use or
        // refusal.
        enableAllToggle(true, true);
        curSelectToggle = new List<Toggle>();
        _IsTiaoLing = true;
        _youmaAni = null;
        // The rider starts at maxValue. youmaSlide treats reaching 0 as zeroed. Set after the flags,
        // so the change samples the zeroing clip at its start instead of ending a weighing.
        slider.value=slider.maxValue;
        quyaoMassText.text = "";
        fangyaoMassText.text = "";
        _curVolue = 0;
    }

    /// <summary>
    /// Samples the clip at curtime and then disables the state, so the object takes that pose
    /// without the clip playing on. The slider handlers use this to scrub clips by value.
    /// </summary>
    void setanitimeState(string aniname,float curtime)
    {
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime;
    }
    /// <summary>
    /// Same posing as above, for an Animation other than m_Animation.
    /// </summary>
    void setanitimeState(Animation animation,string aniname,float curtime)
    {
        animation.Play(aniname);
        animation[aniname].time = curtime;
        animation[aniname].enabled = true;
        animation.Sample();
        animation[aniname].enabled = false;
        animation[aniname].time = curtime;
    }
    /// <summary>
    /// Scrubs the quyao clip to the arc value's share of its length and labels the amount by band.
    /// Above 0.1 and below 0.3 gives +1g, above 0.3 and below 0.7 gives +5g, and above 0.7 gives
    /// +10g. At 0.1 or below, or at exactly 0.3 or 0.7, the label keeps its previous text, so
    /// quyaoPointUp uses the band last entered.
    /// </summary>
    void quyaoSlide(float numf)
    {
        float clipTime = GetAnimLength("quyao")*numf;
        setanitimeState("quyao",clipTime);
        if (numf < 0.3f && numf > 0.1f)
        {
            quyaoMassText.text = "+1g";
        }
        if (numf < 0.7f && numf > 0.3f)
        {
            quyaoMassText.text = "+5g";
        }
        if (numf <= 1f && numf > 0.7f)
        {
            quyaoMassText.text = "+10g";
        }
    }

    /// <summary>
    /// Adds the labelled amount on release, and an empty label does nothing. A +5g or +10g that
    /// would pass 50 is undone with tip 4, and nothing plays. A +1g from 50 gives 51, which is
    /// capped back to 50 when yaoshaoAni ends.
    /// </summary>
    public void quyaoPointUp()
    {
        if (quyaoMassText.text == "+1g")
        {
            _curVolue += 1;
            scale_yaoshi_fenmo.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }
        else if (quyaoMassText.text == "+10g")
        {
            _curVolue += 10;
            if(_curVolue>50){
                OpenUIView(UIPanelName.TipPanel, 4);
                _curVolue -= 10;
                return;
            }
            scale_yaoshi_fenmo.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (quyaoMassText.text == "+5g")
        {
            _curVolue += 5;
            if(_curVolue>50){
                OpenUIView(UIPanelName.TipPanel, 4);
                _curVolue -= 5;
                return;
            }
            scale_yaoshi_fenmo.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
        else
        {
            return;
        }
        // Both arc controls stay hidden while yaoshaoAni plays; its end callback decides which one
        // returns.
        PlayAnim("yaoshaoAni");
        SetObjActive(quyaoCircle.transform.parent.gameObject, false);
        SetObjActive(fangyaoCircle.transform.parent.gameObject, false);
    }

    /// <summary>
    /// Scrubs quyao2 by the arc value. Only values of 0.6 and above arm a 1 g removal.
    /// </summary>
    void fangyaoSlide(float numf)
    {
        float clipTime = GetAnimLength("quyao2") * numf;
        setanitimeState("quyao2",clipTime);
        if (numf < 0.6f)
        {
            fangyaoMassText.text = "";
        }
        else
        {
            fangyaoMassText.text = "-1g";
        }
    }

    /// <summary>
    /// Unlike adding, the pan powder and balance pose update before yaoshaoAni2 plays. For example,
    /// 44 g becomes 43 g, giving a scale of 0.86 and a tilt of 8/15 of the balance clip.
    /// </summary>
    public void fangyaoPointUp()
    {
        if(fangyaoMassText.text == "-1g"){
            _curVolue -= 1;
            calZuoPanScale();
            int tiltGrams = _curVolue - 35;
            setanitimeState("balance",GetAnimLength("balance")/15 * (tiltGrams<0?0:tiltGrams));
        }else{
            return;
        }
        PlayAnim("yaoshaoAni2");
        SetObjActive(quyaoCircle.transform.parent.gameObject, false);
        SetObjActive(fangyaoCircle.transform.parent.gameObject, false);
    }

    /// <summary>
    /// In the first phase, clip time grows as the value falls, by length / 10 per unit below
    /// maxValue, so with maxValue 10 a value of 0 reaches the clip's end. Reaching exactly 0 hides
    /// the slider and plays caozuo1_3. In the second phase the value itself scrubs _youmaAni.
    /// Reaching exactly 10 hides the slider, shows app text 2 and plays caozuo3Reset, whose end
    /// shows the add control.
    /// </summary>
    private void youmaSlide(float numf)
    {

        if (_IsTiaoLing)
        {
            float clipTime = GetAnimLength("caozuo1_2") / 10 * (slider.maxValue - numf);
            setanitimeState("caozuo1_2",clipTime);
            if (numf == 0f)
            {
                SetObjActive(sliderBtn.gameObject, false);
                PlayAnim("caozuo1_3",0.35f);
            }
        }
        else
        {
            if (_youmaAni == null)
            {
                return;
            }
            float clipTime = GetAnimLength(_youmaAni) / 10 * numf;
            setanitimeState(_youmaAni,clipTime);
            if (numf == 10f)
            {
                SetObjActive(sliderBtn.gameObject, false);
                SwitchAppTxt(2);
                PlayAnim("caozuo3Reset", 0.5f);
            }
        }

    }

    /// <summary>
    /// Values above 0.5 are folded back, so 0.7 acts as 0.3 and the clip reaches full length at
    /// 0.5. Once the folded value is within 0.1 of 0.5, meaning a raw value from 0.4 to 0.6, the
    /// step completes.
    /// </summary>
    void luomuSlide(float numf)
    {
        if(numf > 0.5f){
            numf = 1-numf;
        }

        float clipTime = GetAnimLength("caozuo1_4") * numf*2;
        setanitimeState("caozuo1_4",clipTime);
        if(Mathf.Abs(numf-0.5f) <= 0.1f){
            SetObjActive(luomuslider.transform.parent.gameObject, false);
            HighlightEffect[] fx33 = fx3;
            SetMonosEnabled(fx33, false);
            SwitchAppTxt(1);
            SetObjActive(famaBtn.gameObject, true);
            // The value is set while _IsTiaoLing is still true. slider already sits at 0 after the
            // first phase, so the second phase starts from 0.
            slider.value=0f;
            _IsTiaoLing = false;
            setanitimeState("caozuo2Reset",GetAnimLength("caozuo2Reset"));
        }
    }

    /// <summary>
    /// Includes inactive toggles under famaBtn. Without reset, only toggles that are still
    /// interactable are switched, so toggles locked after use or refusal stay locked.
    /// </summary>
    private void enableAllToggle(bool enable, bool reset)
    {
        foreach (Toggle toggle in famaBtn.GetComponentsInChildren<Toggle>(true))
        {

            if (reset)
            {
                toggle.enabled = true;
                toggle.interactable = true;
                toggle.isOn = false;
            }
            else
            {
                if (toggle.interactable)
                {
                    toggle.enabled = enable;
                }
            }

        }
    }

    /// <summary>
    /// Enforces the weight order by toggle name. A name containing 200, 100 or 50 is refused and
    /// locked with tip 3, and the first weight must contain 20. A third weight, reachable only
    /// after 20 and 10 because 20 and 20 completes the set, may be 5 or 10. Other refusals untick
    /// with tip 2. An accepted toggle goes into curSelectToggle right after its placing coroutine
    /// starts.
    /// </summary>
    private void toggleChanged(TestSolidMassToggleParam param)
    {
        string toggleName = param.name;
        bool isOn = param.change;
        Toggle toggle = param.toggle;
        if (isOn)
        {
            if (toggleName.Contains("200") || toggleName.Contains("100") || toggleName.Contains("50"))
            {
                toggle.isOn = false;
                toggle.interactable = false;
                OpenUIView(UIPanelName.TipPanel, 3);
                return;
            }

            if (curSelectToggle.Count == 0)
            {
                if (!toggleName.Contains("20"))
                {
                    toggle.isOn = false;
                    OpenUIView(UIPanelName.TipPanel, 2);
                    return;
                }
                StartCoroutine(famafang(toggle, "20gfang"));
                curSelectToggle.Add(toggle);
            }
            else if (curSelectToggle.Count == 1)
            {
                // 5 is checked first and refused, so after 20 only 10 or 20 can follow.
                if (toggleName.Contains("5"))
                {
                    toggle.isOn = false;
                    OpenUIView(UIPanelName.TipPanel, 2);
                    return;
                }
                else if (toggleName.Contains("10"))
                {
                    StartCoroutine(famafang(toggle, "20g_10gfang"));
                    curSelectToggle.Add(toggle);
                }
                else if (toggleName.Contains("20"))
                {
                    StartCoroutine(famafang(toggle, "20g_20gfang"));
                    curSelectToggle.Add(toggle);
                }
            }
            else if (curSelectToggle.Count == 2)
            {
                if (toggleName.Contains("5"))
                {
                    StartCoroutine(famafang(toggle, "20g_10g_5gfang"));
                    curSelectToggle.Add(toggle);
                }
                else if (toggleName.Contains("10"))
                {
                    StartCoroutine(famafang(toggle, "20g_10g_10gfang"));
                    curSelectToggle.Add(toggle);
                }
            }
        }
    }

    /// <summary>
    /// Plays the placing clip at 0.36 and blocks the other toggles for length / 0.36; a clip 1.8
    /// long locks them for 5 s. The placed toggle is then locked. A complete set of 20+20, 20+10+5
    /// or 20+10+10 hides the toggles, shows the slider and names the clip for the slider's second
    /// phase.
    /// </summary>
    IEnumerator famafang(Toggle t, string incaozuoname)
    {
        PlayAnim(incaozuoname, 0.36f);
        enableAllToggle(false, false);
        yield return new WaitForSeconds(GetAnimLength(incaozuoname) / 0.36f);
        enableAllToggle(true, false);
        t.interactable = false;
        if (incaozuoname == "20g_20gfang")
        {
            famaOver();
            _youmaAni = "20_20_youma";
        }
        else if (incaozuoname == "20g_10g_5gfang")
        {
            famaOver();
            _youmaAni = "20_10_5_youma";
        }
        else if (incaozuoname == "20g_10g_10gfang")
        {
            famaOver();
            _youmaAni = "20_10_10_youma";
        }
    }

    private void famaOver()
    {
        SetObjActive(famaBtn.gameObject, false);
        SetObjActive(sliderBtn.gameObject, true);
    }

    /// <summary>
    /// Closes both arc controls, shows app text 3 and plays reset1, whose end callback runs the
    /// reset2 clip and opens the result panel.
    /// </summary>
    private void Success()
    {
        SetObjActive(quyaoCircle.transform.parent.gameObject, false);
        SetObjActive(fangyaoCircle.transform.parent.gameObject, false);
        SwitchAppTxt(3);
        PlayAnim("reset1");
    }

    IEnumerator successResetObj()
    {
        yield return new WaitForSeconds(4f);
        OpenUIView(UIPanelName.ShowPanel);
    }

    /// <summary>
    /// Restarts app mode from the result panel; the InitScene inside ClickApp clears the weights
    /// and the mass.
    /// </summary>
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
    /// Pan powder grows linearly to full size at 50 g, so 43 g gives 0.86. The float cast matters
    /// because integer 43 / 50 would be 0.
    /// </summary>
    void calZuoPanScale()
    {
        float powderScale = 1f;
        powderScale = (float)_curVolue/50;
        scale_zuopan_fenmo.localScale = new Vector3(powderScale,powderScale,powderScale);
    }
}
