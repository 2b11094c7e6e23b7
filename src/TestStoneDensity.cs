/*
 * Drives a Unity experiment scene for measuring a stone's density, in three modes chosen by the
 * inherited left and right navigation buttons: an introduction, a narrated demo and an interactive
 * run. The demo plays the legacy clips "yanshi1" to "yanshi3", and events registered in OnStart
 * update the 3D text readouts at fixed clip times. The interactive run is a chain of coroutines,
 * each started by a UI button or a slider release, and each reports its step number through
 * SendParamMsg. InitScene puts every object, readout, toggle, timer and card back to its starting
 * state, and every mode entry calls it first.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

public class TestStoneDensity : PhysicsCharacterBase
{
    private TextMesh famatext;
    private TextMesh youmatext;
    private TextMesh shiguantext;
    public GameObject shiyanqicai1;
    public GameObject shiyanqicai2;
    public GameObject kapian;
    /// <summary>
    /// Local positions of the card children under kapian, captured once in OnStart; InitScene
    /// writes them back by child index, so the child count must not change after start.
    /// </summary>
    private Vector3[] cardsPosition;

    /// <summary>
    /// Card collider components under kapian, filled in OnStart; InitScene resets each one and
    /// triggerIn reads their empty and ok states.
    /// </summary>
    private TestStoneCardCollider[] cardTrack;

    public GameObject xijie;
    public GameObject famatextMesh;
    public GameObject youmatextMesh;
    public GameObject shitoutextMesh;
    public GameObject shiguantextMesh;

    public MeshRenderer[] niezis;

    public GameObject shuju_1;
    public GameObject shuju_2;
    public GameObject shuju_3;
    public GameObject shuju_4;
    public GameObject shuju_5;
    public GameObject shuju_biaoge;
    public GameObject shuju_gongshi;

    public GameObject changBiaozhu;
    public GameObject kuanBiaozhu;
    public GameObject gaoBiaozhu;
    #region  界面显示相关
    public GameObject caozuoUI;

    public GameObject famauibtn;
    public GameObject youmauibtn;

    public GameObject shikuaiuibtn;
    public GameObject shaobeiuibtn;
    public GameObject carduibtn;

    public Slider youmaSlider;

    /// <summary>
    /// Whether the weight panel or the rider panel is currently scaled open; each open handler
    /// closes the other, so at most one is open through these handlers.
    /// </summary>
    private bool isfamaUIExtend;
    private bool isyoumaUIExtend;
    private Transform famaExtendUIbg;
    private Transform youmaExtendUIbg;

    /// <summary>
    /// Toggles accepted onto the balance in this run, in placement order; the first entry is the
    /// rejected 50 g weight and the substring checks below read this list.
    /// </summary>
    private List<Toggle> curSelectToggle;

    #endregion
    /// <summary>
    /// Set once a second 20 g weight has been tried and taken off; only then is a 10 g weight
    /// accepted.
    /// </summary>
    private bool isfangzhi20g_2;
    private bool isfangzhi100;

    // 显示数据面板
    private PhysicsSortShowPanel _ShowPanel;

    /// <summary>
    /// One message object reused for every progress report this class sends.
    /// </summary>
    private MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();

    /// <summary>
    /// Empty means no balance interaction is running, and the slider handlers and weight placement
    /// then do nothing; "shikuai" is set by appstep2 and cleared again in sliderPointUp once the
    /// reading is done.
    /// </summary>
    private string isIncaozuoName = "";

    // UI 是否点击了 
    private bool uibtnHasClicked = false;

    public HighlightPlus.HighlightEffect[] tianpingEffrcts;

    public HighlightPlus.HighlightEffect famaEffect;
    public HighlightPlus.HighlightEffect shaobeiEffect;
    public HighlightPlus.HighlightEffect liangtongEffect;
    public HighlightPlus.HighlightEffect shitouEffect;

    /// <summary>
    /// For the demo mode, progress selects the step to jump to: 0 restarts the demo, 1 plays the
    /// weighing, 2 plays the volume step, and 3 shows the finished state at once.
    /// </summary>
    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept(); DOShowCharacter(1);
                        break;
                    case 1: // 演示步骤1
                        // This also cuts off the highlight coroutine partway, so every highlight
                        // is switched off by hand after it, in case one was left on.
                        StopAllCoroutines();

                        SetMonoEnabled(shaobeiEffect, false);
                        SetMonoEnabled(famaEffect, false);
                        SetMonoEnabled(liangtongEffect, false);
                        SetMonoEnabled(shitouEffect, false);
                        SetMonosEnabled(tianpingEffrcts, false);

                        SetObjActive(famatextMesh, true);
                        SetObjActive(youmatextMesh, true);
                        PlayAnim("yanshi2");
                        break;
                    case 2: // 演示步骤2
                        SetObjActive(shuju_1, true);

                        // Sets the readouts to the final values the "yanshi2" events would have
                        // reached, because the step was skipped rather than played.
                        famatext.text = "20g";
                        youmatext.text = "0.2g";
                        SetObjActive(shitoutextMesh, false);

                        StopAnim("yanshi2");
                        PlayAnim("yanshi3");
                        break;
                    case 3:
                        SetObjActive(shuju_2, true);
                        SetObjActive(shuju_3, true);
                        SetObjActive(shuju_4, true);
                        SetObjActive(shuju_5, true);

                        famatext.text = "0g";
                        youmatext.text = "0g";
                        shiguantext.text = "61";
                        SetObjActive(famatextMesh,false);
                        SetObjActive(youmatextMesh,false);
                        // Poses "yanshi3" at its full length, so the scene shows the last frame
                        // without playing the clip.
                        setanitimeState("yanshi3", GetAnimLength("yanshi3"));
                        break;
                }
                break;
            case BtnState.App:
                ClickApp();
                break;

        }
    }

    /// <summary>
    /// Reverses the demo steps: each case hides the data rows and readouts that were added after
    /// that step and replays its clip from the start.
    /// </summary>
    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Introduce:
                ClickIntroduce();
                DOShowCharacter(1);
                break;
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();

                        SetObjActive(famatextMesh, false);
                        SetObjActive(youmatextMesh, false);
                        SetObjActive(shitoutextMesh, false);
                        break;
                    case 1: // 回退步骤1
                        SetObjActive(shuju_1, false);
                        
                        famatext.text = "0g";
                        youmatext.text = "0g";
                        shiguantext.text = "0g";
                        SetObjActive(shiguantextMesh, false);
                        SetObjActive(shitoutextMesh, false);
                        PlayAnim("yanshi2");
                        break;
                    case 2:
                        famatext.text = "20g";
                        youmatext.text = "0.2g";

                        // The clip is rewound before it is replayed, so the timed readout events
                        // fire again from 0 g.
                        ResetAnim("yanshi3");
                        SetObjActive(shuju_2, false);
                        SetObjActive(shuju_3, false);
                        SetObjActive(shuju_4, false);
                        SetObjActive(shuju_5, false);
                        SetObjActive(famatextMesh, true);
                        SetObjActive(youmatextMesh, true);
                        PlayAnim("yanshi3");
                        break;
                    // Restores the finished table with no animation; the rows shown here match
                    // what the forward steps leave visible.
                    case 3:
                        SetObjActive(famatextMesh, false);
                        SetObjActive(youmatextMesh, false);
                        SetObjActive(shitoutextMesh, false);
                        SetObjActive(shuju_1, true);
                        SetObjActive(shuju_2, true);
                        SetObjActive(shuju_3, true);
                        SetObjActive(shuju_4, true);
                        SetObjActive(shuju_5, true);
                        
                        break;
                }
                break;
        }
    }
    #region 演示基础
    protected override void ClickIntroduce()
    {
        InitScene();
        PlayAnim("start");
        SetObjActive(shiyanqicai1, true);
    }

    /// <summary>
    /// Resets the scene, then plays "yanshi1" alongside a timed highlight tour of the apparatus.
    /// </summary>
    protected override void ClickConcept()
    {
        InitScene();

        SetObjActive(xijie, true);
        SetObjActive(shiyanqicai2, true);
        SetObjActive(shuju_biaoge, true);

        ResetAnim("yanshi2");
        PlayAnim("yanshi1");

        StartCoroutine(showHighLightEffectOneByOne());
    }

    /// <summary>
    /// Timeline: after 3.4 s the balance is lit for 0.9 s, then the weights for 0.8 s, the beaker
    /// for 1.2 s, the measuring cylinder for 0.9 s and the stone for 0.9 s, ending 8.1 s after the
    /// start. Each highlight goes off before the next comes on.
    /// </summary>
    private IEnumerator showHighLightEffectOneByOne()
    {
        yield return new WaitForSeconds(3.4f);
        SetMonosEnabled(tianpingEffrcts, true);
        yield return new WaitForSeconds(0.9f);
        SetMonosEnabled(tianpingEffrcts, false);

        SetMonoEnabled(famaEffect, true);
        yield return new WaitForSeconds(0.8f);
        SetMonoEnabled(famaEffect, false);

        SetMonoEnabled(shaobeiEffect, true);
        yield return new WaitForSeconds(1.2f);
        SetMonoEnabled(shaobeiEffect, false);

        SetMonoEnabled(liangtongEffect, true);
        yield return new WaitForSeconds(0.9f);
        SetMonoEnabled(liangtongEffect, false);

        SetMonoEnabled(shitouEffect, true);
        yield return new WaitForSeconds(0.9f);
        SetMonoEnabled(shitouEffect, false);
    }
    /// <summary>
    /// Sets up the same apparatus as the demo, without the highlight tour, and hands control to the
    /// appstep1 coroutine.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();

        ResetAnim("yanshi2");
        SetObjActive(xijie, true);
        SetObjActive(shiyanqicai2, true);
        SetObjActive(shuju_biaoge, true);
        StartCoroutine(appstep1());
    }
    #endregion
    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }
    #region 核心逻辑
    /// <summary>
    /// Caches components and wires the UI listeners, then registers the timed clip events and
    /// finally resets the scene; InitScene needs the text references and card data set up above it.
    /// </summary>
    protected override void OnStart()
    {
        cardTrack = kapian.GetComponentsInChildren<TestStoneCardCollider>();
        _ShowPanel = GetUIViewT<PhysicsSortShowPanel>(UIPanelName.ShowPanel);

        famatext = famatextMesh.GetComponent<TextMesh>();
        youmatext = youmatextMesh.GetComponent<TextMesh>();
        shiguantext = shiguantextMesh.GetComponent<TextMesh>();

        famaExtendUIbg = famauibtn.transform.Find("bg");
        youmaExtendUIbg = youmauibtn.transform.Find("bg");

        famauibtn.GetComponent<Button>().onClick.AddListener(famaBtnClick);
        youmauibtn.GetComponent<Button>().onClick.AddListener(youmamaBtnClick);
        shikuaiuibtn.GetComponent<Button>().onClick.AddListener(shikuaiuiBtnClicked);
        shaobeiuibtn.GetComponent<Button>().onClick.AddListener(shaobeiBtnClicked);

        youmaSlider.onValueChanged.AddListener(OnvalueChanged);

        // Positions are read here, before any clip or drag has moved the cards.
        cardsPosition = new Vector3[kapian.transform.childCount];
        for (int i = 0; i < kapian.transform.childCount; i++)
        {
            cardsPosition[i] = kapian.transform.GetChild(i).localPosition;
        }


        // During "start", the length, height and width labels appear in turn, and the formula row
        // appears with the width label.
        AddAnimEvent("start", 1.665f, () =>
        {
            changBiaozhu.SetActive(true);
        });
        AddAnimEvent("start", 2.475f, () =>
        {
            gaoBiaozhu.SetActive(true);
        });
        AddAnimEvent("start", 3.335f, () =>
        {
            kuanBiaozhu.SetActive(true);
            SetObjActive(shuju_gongshi, true);
        });


        // These events make the weight readout follow the "yanshi2" clip: 50 g is put on and taken
        // off (50 g, then 0 g), 20 g is added, a second 20 g shows 40 g and is removed, 10 g
        // brings it to 30 g, and the rider reading turns to 0.2 g near the end.
        AddAnimEvent("yanshi2", 1.935f, () =>
        {
            shitoutextMesh.SetActive(true);
        });
        AddAnimEvent("yanshi2", 2.740f, () =>
        {
            famatext.text = "50g";
        });
        AddAnimEvent("yanshi2", 3.000f, () =>
        {
            famatext.text = "0g";
        });
        AddAnimEvent("yanshi2", 4.647f, () =>
        {
            famatext.text = "20g";
        });
        AddAnimEvent("yanshi2", 5.423f, () =>
        {
            famatext.text = "40g";
        });
        AddAnimEvent("yanshi2", 5.673f, () =>
        {
            famatext.text = "20g";
        });
        AddAnimEvent("yanshi2", 7.522f, () =>
        {
            famatext.text = "30g";
        });
        AddAnimEvent("yanshi2", 8.787f, () =>
        {
            youmatext.text = "0.2g";
        });

        AddAnimEndEvent("yanshi2", () =>
        {
            shuju_1.SetActive(true);
        });

        AddAnimEvent("yanshi3", 0.898f, () =>
        {
            famatext.text = "0g";
        });
        AddAnimEvent("yanshi3", 2.496f, () =>
        {
            youmatext.text = "0g";
        });
        AddAnimEvent("yanshi3", 4.234f, () =>
        {
            shuju_2.SetActive(true);
        });
        AddAnimEvent("yanshi3", 5.652f, () =>
        {
            shuju_3.SetActive(true);
        });
        // Counts the cylinder readout from 0 to 50 linearly over 1.111111 s, so it reads 50 at
        // about 4.873 s and jumps to 61 at 5.628 s.
        AddAnimEvent("yanshi3", 3.762f, () =>
        {
            DOTween.To(delegate (float pNewValue)
            {
                shiguantext.text = pNewValue.ToString("0");
            }, 0f, 50f, 1.111111f).SetEase(Ease.Linear);
        });
        AddAnimEvent("yanshi3", 5.628f, () =>
        {
            shiguantext.text = "61";
        });
        #endregion
        // The scene starts in the introduction layout, with the first apparatus group showing.
        InitScene();
        SetObjActive(shiyanqicai1, true);
    }

    /// <summary>
    /// Returns every object, readout, highlight, clip, coroutine, pending Invoke, toggle, slider
    /// and card to its starting state, so any mode can be entered from any point.
    /// </summary>
    private void InitScene()
    {
        SetObjActive(xijie, false);
        SetObjActive(famatextMesh, false);
        SetObjActive(youmatextMesh, false);
        SetObjActive(shitoutextMesh, false);

        SetObjActive(shiyanqicai1, false);
        SetObjActive(shiyanqicai2, false);
        SetObjActive(kapian, false);

        SetObjActive(changBiaozhu, false);
        SetObjActive(kuanBiaozhu, false);
        SetObjActive(gaoBiaozhu, false);


        SetObjActive(shuju_1, false);
        SetObjActive(shuju_2, false);
        SetObjActive(shuju_3, false);
        SetObjActive(shuju_4, false);
        SetObjActive(shuju_5, false);
        SetObjActive(shuju_biaoge, false);
        SetObjActive(shuju_gongshi, false);

        SetObjActive(caozuoUI, false);
        SetObjActive(famauibtn, false);
        SetObjActive(youmauibtn, false);
        SetObjActive(shikuaiuibtn, false);
        SetObjActive(shaobeiuibtn, false);
        SetObjActive(carduibtn, false);

        SetMonosEnabled(niezis, false);
        SetObjActive(shiguantextMesh, false);

        // 去掉页面的一些特效
        SetMonoEnabled(shaobeiEffect, false);
        SetMonoEnabled(famaEffect, false);
        SetMonoEnabled(liangtongEffect, false);
        SetMonoEnabled(shitouEffect, false);
        SetMonosEnabled(tianpingEffrcts, false);

        // Animations and coroutines are stopped before the clips are rewound, so that no running
        // coroutine starts a clip again after the reset.
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();


        ResetAnim("start");

        famatext.text = "0g";
        youmatext.text = "0g";
        shiguantext.text = "0g";

        // A new list drops all placed weights, and enableAllToggle with reset makes every weight
        // toggle enabled, interactable and off again.
        curSelectToggle = new List<Toggle>();
        enableAllToggle(true, true);
        // SetValueWithoutNotify keeps OnvalueChanged from firing and showing the rider text during
        // the reset.
        youmaSlider.SetValueWithoutNotify(0);

        isfangzhi20g_2 = false;
        isfangzhi100 = false;
        isIncaozuoName = "";
        uibtnHasClicked = false;
        // Drops any pending hideyoumatext call left over from a slider drag.
        CancelInvoke();
        foreach (TestStoneCardCollider t in cardTrack)
        {
            t.Reset();
        }
        // Moves each card back to the position recorded for its child index.
        for (int i = 0; i < kapian.transform.childCount; i++)
        {
            kapian.transform.GetChild(i).localPosition = cardsPosition[i];
        }

    }
    #region 核心协程
    /// <summary>
    /// Waits a fixed 20.48 s for the "yanshi1" clip, then reports step 1 and shows the button that
    /// starts the weighing.
    /// </summary>
    private IEnumerator appstep1()
    {
        var tem = PlayAnim("yanshi1");
        yield return new WaitForSeconds(20.48f);
        SendParamMsg(_MsgP, DemoMsgPortType.ProgressChange, BtnState.Concept, 1);
        SetObjActive(caozuoUI, true);
        SetObjActive(shikuaiuibtn, true);
    }
    /// <summary>
    /// Plays "step2" at normal speed and waits its full length, then opens the weight and rider
    /// panels and sets the "shikuai" mode so that placements and slider moves are accepted.
    /// </summary>
    private IEnumerator appstep2()
    {
        PlayAnim("step2", 1f);
        yield return new WaitForSeconds(GetAnimLength("step2"));
        famatext.text = "0g";
        youmatext.text = "0g";
        SetObjActive(famatextMesh, true);
        SetObjActive(shitoutextMesh, true);
        SendParamMsg(_MsgP, DemoMsgPortType.ProgressChange, BtnState.Concept, 2);

        SetObjActive(famauibtn, true);
        SetObjActive(youmauibtn, true);
        isIncaozuoName = "shikuai";
    }

    /// <summary>
    /// Runs the volume measurement: it reports step 4, animates the stone going into the cylinder
    /// while the level is counted up, fills the data table, and after a 7 s pause reports step 5
    /// and brings out the cards.
    /// </summary>
    private IEnumerator appstep5()
    {
        // Setting value fires onValueChanged, but sliderPointUp has already cleared
        // isIncaozuoName, so OnvalueChanged returns at once and no rider text appears.
        youmaSlider.value = 0;

        famatext.text = "0g";
        youmatext.text = "0g";
        shiguantext.text = "0";
        SetObjActive(shitoutextMesh, false);
        SetObjActive(shiguantextMesh, true);
        SetObjActive(famatextMesh, false);
        SetObjActive(youmatextMesh, false);

        SendParamMsg(_MsgP, DemoMsgPortType.ProgressChange, BtnState.Concept, 4);
        PlayAnim("step5", 0.35f);

        // The clip plays at 0.35 speed, so the counting is timed to start 1.7428572 s into it.
        yield return new WaitForSeconds(1.7428572f);

        DOTween.To(delegate(float pNewValue)
            {
                shiguantext.text = pNewValue.ToString("0");
            }, 0f, 50f, 1.111111f)
            .SetEase(Ease.Linear);

        // The waits add up to the clip's full duration at 0.35 speed; for example, a 1 s clip
        // lasts about 2.857 s, which leaves about 1.114 s after the first wait.
        yield return new WaitForSeconds(GetAnimLength("step5") / 0.35f - 1.7428572f); 
        if(_ShowPanel)
        {
            _ShowPanel.SetString("", "50");
            SetObjActive(shuju_2, true);
        }

        PlayAnim("step5_2", 0.35f);
        yield return new WaitForSeconds(GetAnimLength("step5_2") / 0.35f);
        shiguantext.text = "61";
        if (_ShowPanel)
        {
            SetObjActive(shuju_3, true);
            SetObjActive(shuju_4, true);
            _ShowPanel.SetString("", "61");
            // 11 is the cylinder reading of 61 minus the 50 before the stone went in.
            _ShowPanel.SetString("", "11");
        }

        yield return new WaitForSeconds(7);

        SendParamMsg(_MsgP, DemoMsgPortType.ProgressChange, BtnState.Concept, 5);
        SetObjActive(shiyanqicai2, false);

        SetObjActive(xijie, false);
        SetObjActive(kapian, true);
        SetObjActive(carduibtn, true);
    }

    /// <summary>
    /// Shows the first data row, plays "guizhi" to put the weights away, then offers the beaker
    /// button that leads to appstep5.
    /// </summary>
    private IEnumerator celiangover()
    {
        SetObjActive(shuju_1, true);
        PlayAnim("guizhi", 1f);
        yield return new WaitForSeconds(GetAnimLength("guizhi"));

        SetObjActive(shaobeiuibtn, true);
    }
    #endregion
    #region  核心主干方法

    private void shikuaiuiBtnClicked()
    {
        SetObjActive(shikuaiuibtn, false);
        StartCoroutine(appstep2());
    }

    private void shaobeiBtnClicked()
    {
        SetObjActive(shaobeiuibtn, false);
        StartCoroutine(appstep5());
    }

    // 1.打开砝码 UI
    public void famaBtnClick()
    {
        // A click closes the weight panel if it is open. Otherwise it opens it at scale 1.3 and
        // closes the rider panel if that is open. The ?. skips the ease when the helper returns no
        // tween.
        if (isfamaUIExtend)
        {
            DOScale(famaExtendUIbg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
        }
        else
        {
            DOScale(famaExtendUIbg, 1.3f, 0.4f, 0)?.SetEase(Ease.InBack);
            if (isyoumaUIExtend)
            {
                DOScale(youmaExtendUIbg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                isyoumaUIExtend = false;
            }
        }
        isfamaUIExtend = !isfamaUIExtend;
    }

    // 2.打开游码 UI
    public void youmamaBtnClick()
    {
        // Mirrors famaBtnClick for the rider panel, which opens at scale 1 and closes the weight
        // panel.
        if (isyoumaUIExtend)
        {
            DOScale(youmaExtendUIbg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
        }
        else
        {
            DOScale(youmaExtendUIbg, 1, 0.4f, 0)?.SetEase(Ease.InBack);
            if (isfamaUIExtend)
            {
                isfamaUIExtend = false;
                DOScale(famaExtendUIbg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
            }
        }
        isyoumaUIExtend = !isyoumaUIExtend;
    }

    /// <summary>
    /// Shows the slider value as the rider reading, and once 20 g and 10 g are both placed, it
    /// scrubs the "30.2slide" clip to match, so the beam moves with the slider.
    /// </summary>
    public void OnvalueChanged(float numf)
    {
        if (isIncaozuoName == "")
        {
            return;
        }
        // Each change restarts the one-second hide timer, so the text stays up while the slider
        // keeps moving.
        CancelInvoke("hideyoumatext");

        string num = numf.ToString("0.0");
        SetObjActive(youmatextMesh, true);
        youmatext.text = num + "g";

        // The clip time is the clip length × value / 2, so a value of 0.2 poses the clip at one
        // tenth of its length and 0.1 at one twentieth.
        if (isIncaozuoName == "shikuai" && checkListHas20and10())
        {
            // 0-0.2——>0-30.2
            float rot = GetAnimLength("30.2slide") / 10f * (numf * 5);
            setanitimeState("30.2slide", rot);
        }

        Invoke("hideyoumatext", 1);
    }

    /// <summary>
    /// When the pointer is released, a reading of 0.2 g with 20 g and 10 g on the pan completes the
    /// weighing at 30.2 g: it reports step 3, closes the panels, resets the weights and starts
    /// celiangover.
    /// </summary>
    public void sliderPointUp()
    {
        if (isIncaozuoName == "")
        {
            return;
        }
        string num = youmaSlider.value.ToString("0.0");
        // The comparison uses the value rounded to one decimal, so any value that formats as "0.2"
        // (0.18, for example) counts.
        if (isIncaozuoName == "shikuai" && checkListHas20and10() && num == "0.2")
        {
            if (_ShowPanel)
            {
                _ShowPanel.SetString("", "30.2");
            }

            SendParamMsg(_MsgP, DemoMsgPortType.ProgressChange, BtnState.Concept, 3);

            SetObjActive(famauibtn, false);
            SetObjActive(youmauibtn, false);
            SetObjActive(youmatextMesh, false);
            SetObjActive(famatextMesh, false);
            if (isyoumaUIExtend)
            {
                DOScale(youmaExtendUIbg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                isyoumaUIExtend = false;
            }
            if (isfamaUIExtend)
            {
                isfamaUIExtend = false;
                DOScale(famaExtendUIbg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
            }
            isIncaozuoName = "";
            curSelectToggle = new List<Toggle>();
            enableAllToggle(true, true);
            CancelInvoke("hideyoumatext");

            isfangzhi20g_2 = false;
            isfangzhi100 = false;

            // Clears every pending Invoke on this component, not only the hide timer cancelled
            // above.
            CancelInvoke();
            StartCoroutine(celiangover());
        }
    }

    private void hideyoumatext()
    {
        SetObjActive(youmatextMesh, false);
    }

    #endregion

    #region 每个试块 toggle 点击事件
    /// <summary>
    /// Handles a weight toggle being switched on (switching off is ignored). The accepted order is
    /// 50 g (rejected with an animation), 20 g, a second 20 g (tried and removed), then 10 g. 100
    /// g, 200 g, a first pick other than 50 g, and 10 g taken out of turn each bring up a tip and
    /// are refused.
    /// </summary>
    private void toggleChanged(TestSolidMassToggleParam param)
    {
        string indexStr = param.name;
        bool change = param.change;
        Toggle t = param.toggle;

        if (!change)
        {
            return;
        }
        // The 100 and 200 checks must run first, because the later substring tests for "10" and
        // "20" would also match "100" and "200".
        if (indexStr.Contains("100") || indexStr.Contains("200") || (curSelectToggle.Count == 0 && !indexStr.Contains("50")))
        {
            if (indexStr.Contains("100"))
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                t.isOn = false;
            }
            else if (indexStr.Contains("200"))
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                t.isOn = false;
            }
            else
            {
                OpenUIView(UIPanelName.TipPanel, 1);
                t.isOn = false;
            }
            return;
        }

        // The list is empty here only when the pick is the 50 g weight. It is added to the list
        // even though its animation takes it back off, so later picks pass the first-pick check.
        if (curSelectToggle.Count == 0)
        {
            if (isIncaozuoName == "shikuai")
            {
                StartCoroutine(fama50gani(t));
                curSelectToggle.Add(t);
            }

            return;
        }

        // A 10 g weight before any 20 g weight is shown going on and coming off, with tip 1.
        if (indexStr.Contains("10") && !checkListHas20())
        {
            StartCoroutine(fama10ganitest(t));
            OpenUIView(UIPanelName.TipPanel, 1);
            return;
        }

        // 放置20g，计算出结果——>显示 40g 放——>20 g
        if (indexStr.Contains("20"))
        {
            // The first 20 g weight stays on the pan. A second one is animated on and off (the
            // readout goes from 40 g back to 20 g) and sets the flag that allows 10 g next.
            if (isIncaozuoName == "shikuai")
            {
                if (!checkListHas20())
                {
                    StartCoroutine(fama20gani1(t));
                    curSelectToggle.Add(t);
                }
                else
                {
                    isfangzhi20g_2 = true;
                    StartCoroutine(fama20gani2_diss(t));
                }

            }
        }
        else if (indexStr.Contains("10"))
        {
            // Reaching here means a 20 g weight is already on; 10 g is kept only after the second
            // 20 g has been tried.
            if (isIncaozuoName == "shikuai")
            {
                if (isfangzhi20g_2)
                {
                    StartCoroutine(fama20_10(t));
                    curSelectToggle.Add(t);
                }
                else
                {
                    StartCoroutine(fama10ganitest(t));
                    OpenUIView(UIPanelName.TipPanel, 1);
                }
            }
        }
    }
    /// <summary>
    /// Matches by substring of the toggle's GameObject name, so a name that contains "200" would
    /// also count.
    /// </summary>
    private bool checkListHas20()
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

    private bool checkListHas50()
    {
        foreach (Toggle t in curSelectToggle)
        {
            if (t.gameObject.name.Contains("50"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the list holds a name containing "20" and a name containing "10". A single name
    /// that contains both substrings would satisfy both.
    /// </summary>
    private bool checkListHas20and10()
    {
        bool hasten = false;
        bool hastwo = false;
        foreach (Toggle t in curSelectToggle)
        {
            if (t.gameObject.name.Contains("20"))
            {
                hasten = true;
            }
            if (t.gameObject.name.Contains("10"))
            {
                hastwo = true;
            }
        }

        return hasten && hastwo;
    }

    #region 各种 toggle 协程动画
    /// <summary>
    /// Plays the 200 g put-on-and-remove clip at half speed; the readout shows 200 g with tip 0 at
    /// the halfway point, goes back to 0 g at the end, and the toggle is left off and no longer
    /// clickable.
    /// </summary>
    private IEnumerator fama200fq(Toggle t, string incaozuoname)
    {
        string songqianani = "200gfangqu";
        PlayAnim(songqianani, 0.5f);
        enableAllToggle(false, false);

        float dur = GetAnimLength(songqianani) / 0.5f;
        yield return new WaitForSeconds(dur / 2);
        famatext.text = "200g";
        OpenUIView(UIPanelName.TipPanel, 0);
        yield return new WaitForSeconds(dur / 2);
        famatext.text = "0g";

        enableAllToggle(true, false);
        t.isOn = false;
        t.interactable = false;
    }
    private IEnumerator fama100fq(Toggle t, string incaozuoname)
    {
        string songqianani = "100gfangqu";
        PlayAnim(songqianani, 0.5f);
        enableAllToggle(false, false);

        float dur = GetAnimLength(songqianani) / 0.5f;
        yield return new WaitForSeconds(dur / 2);
        famatext.text = "100g";
        OpenUIView(UIPanelName.TipPanel, 0);
        yield return new WaitForSeconds(dur / 2);
        famatext.text = "0g";

        enableAllToggle(true, false);
        t.isOn = false;
        t.interactable = false;
    }
    /// <summary>
    /// The wait assumes the clip runs at 0.36 speed. For example, a 1.8 s clip gives a 5 s wait,
    /// then the clip is played backwards at -0.36 for another 5 s before the toggle is turned off
    /// and locked.
    /// </summary>
    private IEnumerator fama200(Toggle t)
    {
        PlayAnim("200gNoTest");
        enableAllToggle(false, false);

        float dur = GetAnimLength("200gNoTest") / 0.36f;
        yield return new WaitForSeconds(dur);
        OpenUIView(UIPanelName.TipPanel, 0);
        PlayAnim("200gNoTest", -0.36f);
        yield return new WaitForSeconds(dur);
        enableAllToggle(true, false);
        t.isOn = false;
        t.interactable = false;
    }

    private IEnumerator fama100(Toggle t)
    {
        PlayAnim("100gNoTest");
        enableAllToggle(false, false);

        float dur = GetAnimLength("100gNoTest") / 0.36f;
        yield return new WaitForSeconds(dur);
        OpenUIView(UIPanelName.TipPanel, 0);
        PlayAnim("100gNoTest", -0.36f);
        yield return new WaitForSeconds(dur);
        enableAllToggle(true, false);
        t.isOn = false;
        t.interactable = false;
    }

    /// <summary>
    /// The 50 g weight is shown too heavy: the readout shows 50 g and tip 0 halfway through,
    /// returns to 0 g, and the toggle is switched off and locked, while it stays in
    /// curSelectToggle.
    /// </summary>
    private IEnumerator fama50gani(Toggle t)
    {
        PlayAnim("50gfama");

        enableAllToggle(false, false);
        float dur = GetAnimLength("50gfama") / 0.36f;
        yield return new WaitForSeconds(dur / 2);
        famatext.text = "50g";
        OpenUIView(UIPanelName.TipPanel, 0);
        yield return new WaitForSeconds(dur / 2);
        famatext.text = "0g";
        enableAllToggle(true, false);
        t.isOn = false;
        t.interactable = false;
    }

    /// <summary>
    /// Animates the 10 g weight on and then backwards off. The toggle is switched off but left
    /// clickable, so the user can try it again later.
    /// </summary>
    private IEnumerator fama10ganitest(Toggle t)
    {
        PlayAnim("10gNoTest");
        enableAllToggle(false, false);
        yield return new WaitForSeconds(GetAnimLength("10gNoTest") / 0.36f);
        PlayAnim("10gNoTest", -0.3f);
        yield return new WaitForSeconds(GetAnimLength("10gNoTest") * 3);
        enableAllToggle(true, false);
        t.isOn = false;
    }

    /// <summary>
    /// Puts the first 20 g weight on. The toggle stays on and is locked, so it cannot be clicked
    /// again.
    /// </summary>
    private IEnumerator fama20gani1(Toggle t)
    {
        PlayAnim("20gfangzhi");
        enableAllToggle(false, false);
        yield return new WaitForSeconds(GetAnimLength("20gfangzhi") / 0.36f);
        famatext.text = "20g";
        enableAllToggle(true, false);
        t.interactable = false;
    }

    /// <summary>
    /// Shows 40 g and tip 2 halfway through, then goes back to 20 g; the second 20 g toggle ends up
    /// off and locked.
    /// </summary>
    private IEnumerator fama20gani2_diss(Toggle t)
    {
        PlayAnim("fama20_20fangqu");
        enableAllToggle(false, false);

        float tfama20goutdur = GetAnimLength("fama20_20fangqu") / 0.36f;
        yield return new WaitForSeconds(tfama20goutdur / 2);
        famatext.text = "40g";
        OpenUIView(UIPanelName.TipPanel, 2);
        yield return new WaitForSeconds(tfama20goutdur / 2);
        famatext.text = "20g";
        t.isOn = false;

        enableAllToggle(true, false);
        t.interactable = false;
    }
    /// <summary>
    /// Puts 10 g on top of the 20 g, so the readout shows 30 g. Disabling the toggle component
    /// (rather than setting interactable) keeps it on but ignores further clicks.
    /// </summary>
    private IEnumerator fama20_10(Toggle t)
    {
        PlayAnim("20_10fangzhi");
        enableAllToggle(false, false);


        yield return new WaitForSeconds(GetAnimLength("20_10fangzhi") / 0.36f);
        famatext.text = "30g";
        enableAllToggle(true, false);
        // The beam is then posed for the current slider value using the same mapping as
        // OnvalueChanged, so a rider moved early is still reflected.
        t.enabled = false;

        // 此时识块为彻底放下
        float currot = GetAnimLength("30.2slide") / 10f * youmaSlider.value * 5;
        setanitimeState("30.2slide", currot);
    }
    #endregion

    #region 各种动画状态
    /// <summary>
    /// Legacy Animation posing: the state is enabled just long enough for Sample to apply the
    /// chosen time, then disabled so it does not advance, leaving the object frozen at that frame.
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
    /// Checks the cards after one is placed. When every slot is filled but the placement is wrong
    /// (or same is false), it shows tip 5. When same is true and every card is correct, it shows
    /// tip 4 and the density row, 2.75. With no card colliders at all, both checks pass.
    /// </summary>
    private void triggerIn(bool same)
    {
        bool here = true;
        foreach (TestStoneCardCollider t in cardTrack)
        {
            if (t.isEmpty())
            {
                here = false;
                break;
            }
        }
        if (!same)
        {
            if (here)
            {
                OpenUIView(UIPanelName.TipPanel, 5);
            }
            return;
        }
        bool allok = true;
        foreach (TestStoneCardCollider t in cardTrack)
        {
            if (!t.isok())
            {
                allok = false;
                break;
            }
        }
        // Success takes priority over the filled-but-wrong tip, and a partly filled set with same
        // true shows no tip.
        if (allok)
        {
            OpenUIView(UIPanelName.TipPanel, 4);
            SetObjActive(shuju_5, true);
            if (_ShowPanel)
            {
                _ShowPanel.SetString("", "2.75");
            }
        }
        else if (here)
        {
            OpenUIView(UIPanelName.TipPanel, 5);
        }
    }


    #endregion
    #endregion
    /// <summary>
    /// Covers toggles under the weight panel, including inactive ones. With reset, every toggle is
    /// restored. Without it, only toggles that are still interactable have their enabled flag
    /// changed, so locked toggles keep their state.
    /// </summary>
    private void enableAllToggle(bool enable, bool reset)
    {
        foreach (Toggle t in famauibtn.GetComponentsInChildren<Toggle>(true))
        {
            if (reset)
            {
                t.enabled = true;
                t.interactable = true;
                t.isOn = false;
            }
            else
            {
                // This is how the coroutines block all clicks during an animation and unblock them
                // afterwards, without re-enabling weights that were already used.
                if (t.interactable)
                {
                    t.enabled = enable;
                }
            }
        }
    }
}
