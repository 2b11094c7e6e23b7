/*
 * Runs a mass-measurement lesson scene on top of PhysicsCharacterBase. The base class calls the
 * overridden click and start hooks, and this class responds by showing or hiding scene objects,
 * playing named animations and running coroutines. Concept mode moves through numbered steps, and
 * the left and right buttons each rebuild the state of a given step. App mode lets the user stack
 * weights on a balance through toggles: toggleChanged turns the ordered list curSelectToggle plus
 * the changed toggle into a key, and caozuoani maps that key to a clip, plays it, locks or unlocks
 * toggles and prints the summed mass. InitScene resets all of this and depends on OnStart having
 * cached famaText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.App;
using DRASALOR.Core;
using DG.Tweening;

/// <summary>
/// Every mode entry begins from InitScene, but the per-step Concept cases edit the current scene in
/// place, so each step case touches only the objects that differ from the neighbouring step.
/// </summary>
public class TestMassController : PhysicsCharacterBase
{
    /// <summary>
    /// 操作UI面板
    /// </summary>
    public GameObject caozuoUIPanel;
    /// <summary>
    /// 砝码选择按钮
    /// </summary>
    public Button famaUIbtn;
    /// <summary>
    /// 砝码展开背景
    /// </summary>
    private Transform famaExtendUIbg;

    /// <summary>
    /// 铁锤，底座
    /// </summary>
    public GameObject tiechui_dingzi;

    /// <summary>
    /// 电子秤
    /// </summary>
    public GameObject dianzicheng;

    /// <summary>
    /// 铁块
    /// </summary>
    public GameObject tiekuai;

    /// <summary>
    /// 山
    /// </summary>
    public GameObject shan;

    /// <summary>
    /// 烧杯与水
    /// </summary>
    public GameObject shui;

    /// <summary>
    /// 天平
    /// </summary>
    public GameObject tianping;

    /// <summary>
    /// 黑板与对话
    /// </summary>
    public GameObject heiban;

    /// <summary>
    /// 黑板上的数据
    /// </summary>
    public GameObject heibanshuju;

    /// <summary>
    /// 细节--可视化集合
    /// </summary>
    public GameObject xijie;

    /// <summary>
    /// 重量显示
    /// </summary>
    public GameObject Text100g;

    /// <summary>
    /// 砝码标签
    /// </summary>
    public GameObject tag1;

    /// <summary>
    /// 学生实验标签
    /// </summary>
    public GameObject tag2;

    /// <summary>
    /// 展台动画脚本
    /// </summary>
    public InterfaceAnimManager xijieScript;

    /// <summary>
    /// 当前选择要去的砝码列表
    /// </summary>
    private List<Toggle> curSelectToggle;
    /// <summary>
    /// 砝码展开UI是否展开
    /// </summary>
    private bool isfamaUIExtend = false;
    /// <summary>
    /// 放置的底座
    /// </summary>
    public GameObject[] dingzis;
    /// <summary>
    /// 砝码相关的文字
    /// </summary>
    private TextMesh famaText;
    /// <summary>
    /// 放置的镊子
    /// </summary>
    public MeshRenderer[] nieziMeshs;
    /// <summary>
    /// 山上的三个标签
    /// </summary>
    public GameObject[] shanHightTexts;
    #region override 父类方法
    /// <summary>
    ///  整合点击右按钮事件
    /// </summary>
    /// <param name="btnState">当前主按钮状态</param>
    /// <param name="progress">进度，从0开始计数</param>
    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        // Right-button cases move forward: each numbered Concept case builds its step from the
        // state left by the previous step, while App always restarts the weighing exercise.
        switch (btnState)
        {
            case BtnState.Concept:
                // Progress 0 restarts the lesson from a clean scene through ClickConcept; the
                // later cases only change what differs from the step before.
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        // Step 1 swaps the hammer and base for the electronic scale and blackboard
                        // and resets changjing2. It starts conCeptAni1 by its string name, because
                        // Unity's StopCoroutine with a string only stops coroutines that were
                        // started with that string, and the next step relies on that.
                        SetObjActive(tiechui_dingzi,false);
                        SetObjActive(dianzicheng,true);
                        SetObjActive(heiban, true);
                        ResetAnim("changjing2");
                        StartCoroutine("conCeptAni1");
                        DOShowCharacter();
                        break;
                    case 2:
                        // Stopping conCeptAni1 first prevents its one-second wait from later
                        // activating heibanshuju after this step has hidden the blackboard.
                        StopCoroutine("conCeptAni1");
                        SetObjActive(xijie, false);
                        SetObjActive(heiban, false);
                        ResetAnim("resettianping");
                        StartCoroutine("conCeptAni2");
                        break;
                    case 3:
                        // Step 3 closes the tag panel that conCeptAni2 may have opened and stops
                        // that coroutine so it cannot swap in the balance or show tags afterwards.
                        // The label text is set to 100g before chengtiekuai plays, and that clip's
                        // end event registered in OnStart makes Text100g visible.
                        CloseUIView(UIPanelName.TagPanel);
                        famaText.text = "100g";
                        StopCoroutine("conCeptAni2");
                        SetObjActive(dianzicheng, false);
                        SetObjActive(tianping, true);
                        PlayAnim("chengtiekuai");
                        break;
                    case 4:
                        // Step 4 resets every animation and the balance before weighing the
                        // beaker, and hides Text100g so it only reappears when chengshaobeishui
                        // ends. The right button passes 0.36f to PlayAnim here, while the
                        // left-button entry to the same step passes 0.7f.
                        ResetAllAnim();
                        SetObjActive(tiekuai, false);
                        ResetAnim("resettianping");
                        SetObjActive(Text100g, false);
                        SetObjActive(shui, true);
                        PlayAnim("chengshaobeishui", 0.36f);
                        break;
                    case 5:
                        // Step 5 shows the mountain. The start event, the 2.2 s event and the end
                        // event that OnStart registers for the shan clip reveal shanHightTexts[0],
                        // [1] and [2] in turn.
                        SetObjActive(shan, true);
                        SetObjActive(shui, false);
                        SetObjActive(tianping, false);
                        DOShowCharacter();
                        PlayAnim("shan");
                        break;
                }
                break;
            // App ignores progress and always restarts through ClickApp.
            case BtnState.App:
                ClickApp();
                break;
            default: break;
        }
    }

    /// <summary>
    /// 整合左按钮点击事件
    /// </summary>
    /// <param name="btnState">当前主按钮状态</param>
    /// <param name="progress">进度，从0开始计数</param>
    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
        // Left-button cases move backward. Each Concept case builds the same step as the
        // right-button case with the same number, and it also undoes what the following step had
        // shown, because the scene is not reset first.
        switch (btnState)
        {
            // The Introduce state is rebuilt from scratch on every left click.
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
                        // Returning to step 1 from step 2 closes the tag panel and stops
                        // conCeptAni2, which opens it. It also hides the balance and the
                        // blackboard data before restarting conCeptAni1 exactly as the right
                        // button does.
                        CloseUIView(UIPanelName.TagPanel);
                        StopCoroutine("conCeptAni2");
                        SetObjActive(tianping, false);
                        SetObjActive(heibanshuju, false);
                        SetObjActive(dianzicheng, true);
                        SetObjActive(heiban, true);
                        ResetAnim("changjing2");
                        StartCoroutine("conCeptAni1");
                        DOShowCharacter();
                        break;
                    case 2:
                        // Going back to step 2 stops chengtiekuai from step 3 and hides the
                        // balance. conCeptAni2 then runs again from its start, so the scale clip,
                        // tag and balance sequence repeat.
                        StopAnim("chengtiekuai");
                        ResetAnim("resettianping");
                        SetObjActive(Text100g, false);
                        SetObjActive(tianping, false);
                        SetObjActive(dianzicheng, true);
                        DOShowCharacter();
                        StartCoroutine("conCeptAni2");
                        break;
                    case 3:
                        // Going back to step 3 from step 4 stops the beaker clip, shows the iron
                        // block again and hides the water. chengtiekuai then replays with Text100g
                        // hidden until its end event fires.
                        StopAnim("chengshaobeishui");
                        famaText.text = "100g";
                        SetObjActive(tiekuai, true);
                        SetObjActive(shui, false);
                        ResetAnim("resettianping");
                        SetObjActive(Text100g, false);
                        PlayAnim("chengtiekuai");
                        DOShowCharacter();
                        break;
                    case 4:
                        // Going back to step 4 from step 5 hides the mountain and its three height
                        // labels and resets all animations. The beaker weighing then replays, this
                        // time with 0.7f passed to PlayAnim.
                        SetObjActive(tianping, true);
                        SetObjActive(shan, false);
                        SetObjActive(tiekuai, false);
                        famaText.text = "100g";
                        StopAnim("shan");
                        DOShowCharacter();
                        SetObjsActive(shanHightTexts, false);
                        ResetAllAnim();
                        ResetAnim("resettianping");
                        SetObjActive(Text100g, false);
                        SetObjActive(shui, true);
                        PlayAnim("chengshaobeishui",0.7f);
                        break;
                    case 5:
                        // Entering step 5 from the left also hides the weighing panel and stops
                        // every coroutine and animation, so no running caozuoani or step coroutine
                        // can change objects behind the mountain clip.
                        SetObjActive(caozuoUIPanel, false);
                        StopAllCoroutines();
                        StopAllAnim();
                        SetObjActive(shan, true);
                        SetObjActive(tianping, false);
                        DOShowCharacter();
                        PlayAnim("shan");
                        break;
                }
                break;
            default: break;
        }
    }

    /// <summary>
    /// 讲解模式按钮点击
    /// </summary>
    protected override void ClickIntroduce()
    {
        // Introduce resets the scene and shows only the hammer and base before the first scene
        // clip; unlike ClickConcept it leaves the dingzis array hidden.
        InitScene();
        SetObjActive(tiechui_dingzi, true);
        PlayAnim("changjing1");
        DOShowCharacter();
    }

    /// <summary>
    /// 实验心得按钮点击事件
    /// </summary>
    protected override  void ClickConcept()
    {
        // Does the same as ClickIntroduce and also activates every entry of dingzis, which
        // InitScene has just hidden.
        InitScene();
        SetObjActive(tiechui_dingzi, true);
        SetObjsActive(dingzis, true);
        PlayAnim("changjing1");
        DOShowCharacter();
    }

    /// <summary>
    /// 下架App按钮点击事件
    /// </summary>
    protected override void ClickApp()
    {
        // Shows the balance without the iron block. The caozuostart clip's end event, registered
        // in OnStart, is what makes caozuoUIPanel and its weight toggles visible, so the toggles
        // cannot be used while that clip plays.
        InitScene();
        SetObjActive(tiekuai, false);
        SetObjActive(tianping, true);
        ResetAnim("resettianping");
        PlayAnim("caozuostart", 1f);
    }

    /// <summary>
    /// 开场动画结束后的播放动画
    /// </summary>
    protected override void OpenAnimEnd()
    {
        // Replays the first scene clip once the opening animation has finished.
        PlayAnim("changjing1");
    }

    /// <summary>
    /// 原来的启动方法
    /// </summary>
    protected override void OnStart()
    {
        // This must run before any click hook, because InitScene, the step cases and
        // setfamaMassText all write famaText, and famaText is assigned only here.
        famaText = Text100g.GetComponent<TextMesh>();
        // Looks up the expand background by the child path xuanfamaBtn then bg. If xuanfamaBtn is
        // missing, the first Find returns null and the chained Find throws.
        famaExtendUIbg = caozuoUIPanel.transform.Find("xuanfamaBtn").Find("bg");
        famaUIbtn.onClick.AddListener(famaBtnClick);
        // The weighing clips reveal the mass label only when they end, so the label never shows a
        // reading while the pan is still moving. The end of caozuostart opens the weight panel.
        AddAnimEndEvent("chengtiekuai", delegate () { SetObjActive(Text100g, true); });
        AddAnimEndEvent("chengshaobeishui", delegate () { SetObjActive(Text100g, true); });
        AddAnimEndEvent("caozuostart", delegate () { SetObjActive(caozuoUIPanel, true); });
        // The three height labels appear at the end, the start and 2.2 s into shan, so
        // shanHightTexts needs at least three elements.
        AddAnimEndEvent("shan", delegate () { SetObjActive(shanHightTexts[2], true); });
        AddAnimStartEvent("shan", delegate () { SetObjActive(shanHightTexts[0], true); });
        AddAnimEvent("shan", 2.2f, delegate() { SetObjActive(shanHightTexts[1], true); });
    }
    #endregion



    #region 私有方法
    /// <summary>
    /// Returns the scene to its common base: the iron block is visible, every other prop, label and
    /// panel is hidden, all coroutines and animations are stopped, and the weight toggles are
    /// cleared. Every mode entry calls this first.
    /// </summary>
    private void InitScene() {
        //放置铁块
        SetObjActive(tiekuai, true);
        
        SetObjActive(tiechui_dingzi, false);
        SetObjActive(shui, false);
        SetObjActive(dianzicheng, false);
        SetObjActive(shan,false);
        SetObjActive(tianping, false);
        SetObjActive(xijie, false);
        SetObjActive(heiban, false);
        SetObjsActive(dingzis,false);
        SetObjActive(heibanshuju, false);
        SetObjActive(Text100g, false);
        CloseUIView(UIPanelName.TagPanel);
        SetObjActive(caozuoUIPanel, false);
        SetObjsActive(shanHightTexts, false);
        // Stopping all coroutines here cancels conCeptAni1, conCeptAni2 and any running caozuoani,
        // so none of them can re-show objects after the reset.
        StopAllCoroutines();
        StopAllAnim();
        // A fresh list empties the placed-weight stack that toggleChanged reads by position.
        // enableAllToggle then turns every toggle back on, makes it interactable and switches it
        // off.
        curSelectToggle = new List<Toggle>();
        enableAllToggle(true,true);
        famaText.text ="100g";
    }
    /// <summary>
    /// Shows the detail group with its appear animation, then reveals the blackboard data after one
    /// second. Step 2 stops this coroutine by name, so the data never appears if the user moves on
    /// within that second.
    /// </summary>
    private IEnumerator conCeptAni1() {
        SetObjActive(xijie, true);
        xijieScript.startAppear(true);
        yield return new WaitForSeconds(1);
        SetObjActive(heibanshuju, true);
    }
    /// <summary>
    /// Runs the scale-then-balance part of step 2. Each wait is a clip length divided by 0.36, so
    /// for example a 1.8 s clip gives a 5 s wait. The first tag shows for 1.5 s, then the scale is
    /// replaced by the balance and tiekuaipingheng plays.
    /// </summary>
    private IEnumerator conCeptAni2() {
        PlayAnim("changjing2");
        yield return new WaitForSeconds(GetAnimLength("changjing2")/0.36f);
        // This tag panel is closed again by InitScene, by right step 3 and by left step 1.
        OpenUIView(UIPanelName.TagPanel);
        SetObjActive(tag1, true);
        yield return new WaitForSeconds(1.5f);
        SetObjActive(tag1, false);
        SetObjActive(dianzicheng, false);
        ResetAnim("changjing2");
        SetObjActive(tianping, true);
        DOShowCharacter(tianping.transform);
        PlayAnim("tiekuaipingheng");
        // tag2 appears only after the balancing clip's scaled length has passed, and this
        // coroutine does not hide it.
        yield return new WaitForSeconds(GetAnimLength("tiekuaipingheng") / 0.36f);
        SetObjActive(tag2, true);
    }
    
    /// <summary>
    /// 砝码选择改变事件
    /// </summary>
    /// <param name="param">砝码按钮的名称、状态与按钮</param>
    private void toggleChanged(TestSolidMassToggleParam param) {
        // Treats curSelectToggle as an ordered stack of placed weights, with names matched by
        // substrings such as 20g or 100g. A toggle turned on builds a key from the masses already
        // placed, in order, plus the new one, ending in f. A toggle turned off builds the key of
        // the current stack ending in q, and only the most recently placed weight may be removed.
        string name = param.name;
        bool isOn = param.change;
        Toggle toggle = param.toggle;
        if (isOn)
        {
            // For the first weight the key is just its mass, for example 100f. caozuoani flags
            // 100f and 200f as overweight and then locks every other toggle, so the later cases
            // only branch from 50 g, 20 g or 10 g starts.
            if (curSelectToggle.Count == 0)
            {  
                /////////直接放砝码/////////
                if (name.Contains("100g"))
                {
                    // caozuoani is started from its IEnumerator rather than by name, so only
                    // StopAllCoroutines, in InitScene or in left step 5, can cancel it.
                    StartCoroutine(caozuoani("100f"));
                }
                else if (name.Contains("200g"))
                {
                    StartCoroutine(caozuoani("200f"));
                }
                else if (name.Contains("50g")) {
                    StartCoroutine(caozuoani("50f"));
                }
                else if (name.Contains("20g"))
                {
                    StartCoroutine(caozuoani("20f"));
                }
                else if(name.Contains("10g")) {
                    StartCoroutine(caozuoani("10f"));
                }
            }
            else if (curSelectToggle.Count == 1)
            {   
                ////////放第二个砝码///////
                if (curSelectToggle[0].gameObject.name.Contains("50g"))
                {
                    // For a second weight on a 50 g start, the key lists both masses in placing
                    // order, such as 50_200f. All four sums exceed 50 g, so caozuoani flags each
                    // one as overweight and locks out any third weight.
                    if (name.Contains("200g"))
                    {
                        StartCoroutine(caozuoani("50_200f"));
                    }
                    else if (name.Contains("100g"))
                    {
                        StartCoroutine(caozuoani("50_100f"));
                    }

                    else if (name.Contains("20g"))
                    {
                        StartCoroutine(caozuoani("50_20f"));
                    }
                    else if (name.Contains("10g")) {
                        StartCoroutine(caozuoani("50_10f"));
                    }
                }
                else if (curSelectToggle[0].gameObject.name.Contains("20g"))
                {
                    // On a 20 g start, 20_20f (40 g) and 20_10f (30 g) are the only second
                    // placements that are not flagged overweight, so only they lead on to the
                    // three-weight cases below.
                    if (name.Contains("200g"))
                    {
                        StartCoroutine(caozuoani("20_200f"));
                    }
                    else if (name.Contains("100g"))
                    {
                        StartCoroutine(caozuoani("20_100f"));
                    }
                    else if (name.Contains("50g"))
                    {
                        StartCoroutine(caozuoani("20_50f"));
                    }
                    else if (name.Contains("20g"))
                    {
                        StartCoroutine(caozuoani("20_20f"));
                    }
                    else if (name.Contains("10g")) {
                        StartCoroutine(caozuoani("20_10f"));
                    }
                }
                else if (curSelectToggle[0].gameObject.name.Contains("10g"))
                {
                    // On a 10 g start, 10_20f (30 g) is the only pair that is not flagged
                    // overweight; there is no 10_10 key.
                    if (name.Contains("20g"))
                    {
                        StartCoroutine(caozuoani("10_20f"));
                    }
                    else if (name.Contains("200g"))
                    {
                        StartCoroutine(caozuoani("10_200f"));
                    }
                    else if (name.Contains("100g"))
                    {
                        StartCoroutine(caozuoani("10_100f"));
                    }
                    else if (name.Contains("50g"))
                    {
                        StartCoroutine(caozuoani("10_50f"));
                    }
                }
            }
            else if (curSelectToggle.Count == 2)
            {
                ////放第三个砝码///////
                if (curSelectToggle[0].gameObject.name.Contains("20g"))
                {
                    // Only the stacks 20_20, 20_10 and 10_20 reach the third weight. Adding 10 g
                    // to 20_20, or 20 g to 20_10 or 10_20, makes exactly 50 g and stays unflagged,
                    // while any 50, 100 or 200 g addition is flagged overweight.
                    if (curSelectToggle[1].gameObject.name.Contains("20g"))
                    {
                        if (name.Contains("10g"))
                        {
                            StartCoroutine(caozuoani("20_20_10f"));
                        }
                        else if (name.Contains("50g"))
                        {
                            StartCoroutine(caozuoani("20_20_50f"));
                        }
                        else if (name.Contains("100g"))
                        {
                            StartCoroutine(caozuoani("20_20_100f"));
                        }
                        else if (name.Contains("200g"))
                        {
                            StartCoroutine(caozuoani("20_20_200f"));
                        }
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("10g"))
                    {
                        if (name.Contains("20g"))
                        {
                            StartCoroutine(caozuoani("20_10_20f"));
                        }
                        else if (name.Contains("50g"))
                        {
                            StartCoroutine(caozuoani("20_10_50f"));
                        }
                        else if (name.Contains("100g"))
                        {
                            StartCoroutine(caozuoani("20_10_100f"));
                        }
                        else if (name.Contains("200g"))
                        {
                            StartCoroutine(caozuoani("20_10_200f"));
                        }
                    }
                }
                else if (curSelectToggle[0].gameObject.name.Contains("10g"))
                {
                    if (curSelectToggle[1].gameObject.name.Contains("20g"))
                    {
                        if (name.Contains("20g"))
                        {
                            StartCoroutine(caozuoani("10_20_20f"));
                        }
                        else if (name.Contains("50g"))
                        {
                            StartCoroutine(caozuoani("10_20_50f"));
                        }
                        else if (name.Contains("100g"))
                        {
                            StartCoroutine(caozuoani("10_20_100f"));
                        }
                        else if (name.Contains("200g"))
                        {
                            StartCoroutine(caozuoani("10_20_200f"));
                        }
                    }
                }
            }
            else if (curSelectToggle.Count == 3)
            {
                ///放第4个砝码///////
                if (curSelectToggle[0].gameObject.name.Contains("20g"))
                {
                    ////第4个可能质量小于200g的情况/////
                    if (curSelectToggle[1].gameObject.name.Contains("20g"))
                    {
                        // The fourth weight is reachable only from the 50 g stacks 20_20_10,
                        // 20_10_20 and 10_20_20, and every addition here (50, 100 or 200 g) is
                        // flagged overweight.
                        if (curSelectToggle[2].gameObject.name.Contains("10g"))
                        {
                            if (name.Contains("200g"))
                            {
                                StartCoroutine(caozuoani("20_20_10_200f"));
                            }
                            else if (name.Contains("100g"))
                            {
                                StartCoroutine(caozuoani("20_20_10_100f"));
                            }
                            else if (name.Contains("50g")) {
                                StartCoroutine(caozuoani("20_20_10_50f"));
                            }

                        }
                        
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("10g"))
                    {
                        if (curSelectToggle[2].gameObject.name.Contains("20g"))
                        {
                            if (name.Contains("200g"))
                            {
                                StartCoroutine(caozuoani("20_10_20_200f"));
                            }
                            else if (name.Contains("100g"))
                            {
                                StartCoroutine(caozuoani("20_10_20_100f"));
                            }
                            else if (name.Contains("50g")) {
                                StartCoroutine(caozuoani("20_10_20_50f"));
                            }

                        }
                    }
                }
                else if (curSelectToggle[0].gameObject.name.Contains("10g"))
                {
                    if (curSelectToggle[1].gameObject.name.Contains("20g") && curSelectToggle[2].gameObject.name.Contains("20g"))
                    {
                        if (name.Contains("200g"))
                        {
                            StartCoroutine(caozuoani("10_20_20_200f"));
                        }
                        else if (name.Contains("100g"))
                        {
                            StartCoroutine(caozuoani("10_20_20_100f"));
                        }
                        else if (name.Contains("50g")) {
                            StartCoroutine(caozuoani("10_20_20_50f"));
                        }
                    }
                }
            }
            // The toggle is pushed even when no key matched. caozuoani has already run up to its
            // first wait before this line, so when it later calls jinyongOtherTG the new toggle is
            // in the list and stays interactable.
            curSelectToggle.Add(toggle);
        }
        else  {
            /////////移出砝码/////////
            if (curSelectToggle.Count == 1)
            {
                // Removing the only weight builds keys such as 100q. caozuoani then shows 0g,
                // because a key without an underscore adds nothing on the removal path.
                if (name.Contains("100g"))
                {
                    StartCoroutine(caozuoani("100q"));
                }
                else if (name.Contains("200g"))
                {
                    StartCoroutine(caozuoani("200q"));
                }
                else if (name.Contains("50g")) {
                    StartCoroutine(caozuoani("50q"));
                }
                else if (name.Contains("20g"))
                {
                    StartCoroutine(caozuoani("20q"));
                }
                else if (name.Contains("10g")) {
                    StartCoroutine(caozuoani("10q"));
                }

            }
            else if (curSelectToggle.Count == 2)
            {   
                ////取走第二个砝码///////
                if (curSelectToggle[0].gameObject.name.Contains("50g"))
                {
                    // With two weights placed, turning off the top (second-placed) weight builds
                    // keys such as 50_200q. Turning off the bottom weight calls setStillisOn on
                    // its TestSolidMassFamaToggle and returns before Remove, so the stack is left
                    // unchanged.
                    if (curSelectToggle[1].gameObject.name.Contains("200g"))
                    {
                        if (name.Contains("200g"))
                        {
                            StartCoroutine(caozuoani("50_200q"));
                        }
                        else if (name.Contains("50g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                        
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("100g"))
                    {
                        if (name.Contains("100g"))
                        {
                            StartCoroutine(caozuoani("50_100q"));
                        }
                        else if (name.Contains("50g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("20g"))
                    {
                        if (name.Contains("20g"))
                        {
                            StartCoroutine(caozuoani("50_20q"));
                        }
                        else if (name.Contains("50g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("10g"))
                    {
                        if (name.Contains("10g"))
                        {
                            StartCoroutine(caozuoani("50_10q"));
                        }
                        else if (name.Contains("50g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                    }
                }
                if (curSelectToggle[0].gameObject.name.Contains("20g"))
                {
                    if (curSelectToggle[1].gameObject.name.Contains("200g"))
                    {
                        if (name.Contains("200g"))
                        {
                            StartCoroutine(caozuoani("20_200q"));
                        }
                        else if (name.Contains("20g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("100g"))
                    {
                        if (name.Contains("100g"))
                        {
                            StartCoroutine(caozuoani("20_100q"));
                        }
                        else if (name.Contains("20g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("50g"))
                    {
                        if (name.Contains("50g"))
                        {
                            StartCoroutine(caozuoani("20_50q"));
                        }
                        else if (name.Contains("20g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("10g"))
                    {
                        if (name.Contains("10g"))
                        {
                            StartCoroutine(caozuoani("20_10q"));
                        }
                        else if (name.Contains("20g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                    }
                    else if(curSelectToggle[1].gameObject.name.Contains("20g"))
                    {
                        // Both 20 g toggles pass this check, so either one removes a 20 g weight.
                        // Remove then takes out whichever toggle was actually turned off, and the
                        // other one becomes the single entry.
                        if (name.Contains("20g"))
                        {
                            StartCoroutine(caozuoani("20_20q"));
                        }
                    }
                }
                // A 10 g start follows the same pattern as the blocks above, with 10g as the
                // protected bottom weight.
                if (curSelectToggle[0].gameObject.name.Contains("10g"))
                {
                    if (curSelectToggle[1].gameObject.name.Contains("20g"))
                    {
                        if (name.Contains("20g"))
                        {
                            StartCoroutine(caozuoani("10_20q"));
                        }
                        else if (name.Contains("10g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("200g"))
                    {
                        if (name.Contains("200g"))
                        {
                            StartCoroutine(caozuoani("10_200q"));
                        }
                        else if (name.Contains("10g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("100g"))
                    {
                        if (name.Contains("100g"))
                        {
                            StartCoroutine(caozuoani("10_100q"));
                        }
                        else if (name.Contains("10g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("50g"))
                    {
                        if (name.Contains("50g"))
                        {
                            StartCoroutine(caozuoani("10_50q"));
                        }
                        else if (name.Contains("10g")) {
                            toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                            return;
                        }
                    }
                }
            }
            else if (curSelectToggle.Count == 3)
            {
                /////////第3个砝码的情况//////
                if (curSelectToggle[0].gameObject.name.Contains("10g"))
                {
                    // With three weights, only the top weight, matched by its mass, may go, and
                    // names that match a lower weight are refused. For 10_20_20 either 20 g toggle
                    // passes, for the same reason as in 20_20q.
                    if (curSelectToggle[1].gameObject.name.Contains("20g"))
                    {
                        if (curSelectToggle[2].gameObject.name.Contains("20g"))
                        {
                            if (name.Contains("20g"))
                            {
                                StartCoroutine(caozuoani("10_20_20q"));
                            }
                            else if (name.Contains("10g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                        else if (curSelectToggle[2].gameObject.name.Contains("50g"))
                        {
                            if (name.Contains("50g"))
                            {
                                StartCoroutine(caozuoani("10_20_50q"));
                            }
                            else if (name.Contains("10g") || name.Contains("20g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                        else if (curSelectToggle[2].gameObject.name.Contains("100g"))
                        {
                            if (name.Contains("100g"))
                            {
                                StartCoroutine(caozuoani("10_20_100q"));
                            }
                            else if (name.Contains("10g") || name.Contains("20g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                        else if (curSelectToggle[2].gameObject.name.Contains("200g"))
                        {
                            if (name.Contains("200g"))
                            {
                                StartCoroutine(caozuoani("10_20_200q"));
                            }
                            else if (name.Contains("10g") || name.Contains("20g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                    }
                }
                else if (curSelectToggle[0].gameObject.name.Contains("20g"))
                {
                    // The 20_20 and 20_10 bases follow the same rule. Where the top weight is 50,
                    // 100 or 200 g under 20_10, both lower masses are refused.
                    if (curSelectToggle[1].gameObject.name.Contains("20g"))
                    {
                        if (curSelectToggle[2].gameObject.name.Contains("10g"))
                        {
                            if (name.Contains("10g"))
                            {
                                StartCoroutine(caozuoani("20_20_10q"));
                            }
                            else if (name.Contains("20g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                        else if (curSelectToggle[2].gameObject.name.Contains("50g"))
                        {
                            if (name.Contains("50g"))
                            {
                                StartCoroutine(caozuoani("20_20_50q"));
                            }
                            else if (name.Contains("20g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                        else if (curSelectToggle[2].gameObject.name.Contains("100g"))
                        {
                            if (name.Contains("100g"))
                            {
                                StartCoroutine(caozuoani("20_20_100q"));
                            }
                            else if (name.Contains("20g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                        else if (curSelectToggle[2].gameObject.name.Contains("200g"))
                        {
                            if (name.Contains("200g"))
                            {
                                StartCoroutine(caozuoani("20_20_200q"));
                            }
                            else if (name.Contains("20g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("10g"))
                    {
                        if (curSelectToggle[2].gameObject.name.Contains("20g"))
                        {
                            if (name.Contains("20g"))
                            {
                                StartCoroutine(caozuoani("20_10_20q"));
                            }
                            else if (name.Contains("10g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                        else if (curSelectToggle[2].gameObject.name.Contains("50g"))
                        {
                            if (name.Contains("50g"))
                            {
                                StartCoroutine(caozuoani("20_10_50q"));
                            }
                            else if (name.Contains("10g") || name.Contains("20g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                        else if (curSelectToggle[2].gameObject.name.Contains("100g"))
                        {
                            if (name.Contains("100g"))
                            {
                                StartCoroutine(caozuoani("20_10_100q"));
                            }
                            else if (name.Contains("10g") || name.Contains("20g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                        else if (curSelectToggle[2].gameObject.name.Contains("200g"))
                        {
                            if (name.Contains("200g"))
                            {
                                StartCoroutine(caozuoani("20_10_200q"));
                            }
                            else if (name.Contains("10g") || name.Contains("20g")) {
                                toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn();
                                return;
                            }
                        }
                    }
                }
            }
            else if (curSelectToggle.Count == 4)
            {
                ////取走第四个砝码/////
                if (curSelectToggle[0].gameObject.name.Contains("20g"))
                {
                    // With four weights the top weight is always 50, 100 or 200 g, and any other
                    // name is refused with setStillisOn followed by an early return.
                    if (curSelectToggle[1].gameObject.name.Contains("20g"))
                    {
                        if (curSelectToggle[2].gameObject.name.Contains("10g"))
                        {
                            if (curSelectToggle[3].gameObject.name.Contains("200g"))
                            {
                                if (name.Contains("200g"))
                                {
                                    StartCoroutine(caozuoani("20_20_10_200q"));
                                }
                                else { toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn(); return; }
                            }
                            else if (curSelectToggle[3].gameObject.name.Contains("100g"))
                            {
                                if (name.Contains("100g"))
                                {
                                    StartCoroutine(caozuoani("20_20_10_100q"));
                                }
                                else { toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn(); return; }
                            }
                            else if (curSelectToggle[3].gameObject.name.Contains("50g")) {
                                if (name.Contains("50g"))
                                {
                                    StartCoroutine(caozuoani("20_20_10_50q"));
                                }
                                else { toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn(); return; }
                            }
                        }
                        
                    }
                    else if (curSelectToggle[1].gameObject.name.Contains("10g"))
                    {
                        if (curSelectToggle[2].gameObject.name.Contains("20g"))
                        {
                            if (curSelectToggle[3].gameObject.name.Contains("200g"))
                            {
                                if (name.Contains("200g"))
                                {
                                    StartCoroutine(caozuoani("20_10_20_200q"));
                                }
                                else { toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn(); return; }
                            }
                            else if (curSelectToggle[3].gameObject.name.Contains("100g"))
                            {
                                if (name.Contains("100g"))
                                {
                                    StartCoroutine(caozuoani("20_10_20_100q"));
                                }
                                else { toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn(); return; }
                            }
                            else if (curSelectToggle[3].gameObject.name.Contains("50g")) {
                                if (name.Contains("50g"))
                                {
                                    StartCoroutine(caozuoani("20_10_20_50q"));
                                }
                                else { toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn(); return; }
                            }
                        }
                    }
                }
                else if (curSelectToggle[0].gameObject.name.Contains("10g"))
                {
                    if (curSelectToggle[1].gameObject.name.Contains("20g") && curSelectToggle[2].gameObject.name.Contains("20g"))
                    {
                        if (curSelectToggle[3].gameObject.name.Contains("200g"))
                        {
                            if (name.Contains("200g"))
                            {
                                StartCoroutine(caozuoani("10_20_20_200q"));
                            }
                            else { toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn(); return; }
                        }
                        else if (curSelectToggle[3].gameObject.name.Contains("100g"))
                        {
                            if (name.Contains("100g"))
                            {
                                StartCoroutine(caozuoani("10_20_20_100q"));
                            }
                            else { toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn(); return; }
                        }
                        else if (curSelectToggle[3].gameObject.name.Contains("50g")) {
                            if (name.Contains("50g"))
                            {
                                StartCoroutine(caozuoani("10_20_20_50q"));
                            }
                            else { toggle.GetComponent<TestSolidMassFamaToggle>().setStillisOn(); return; }
                        }
                    }
                }
            }
            // This is reached only when no refusal returned early, and the toggle is removed even
            // if no key matched.
            curSelectToggle.Remove(toggle);
        }
    }
    /// <summary>
    /// 砝码展开按钮点击事件
    /// </summary>
    private void famaBtnClick() {
        // Switches the weight panel background between scale 0 and 1.3 over 0.4 s with an InBack
        // ease. The null-conditional skips SetEase when DOScale returns null, and the flag flips
        // either way.
        if (isfamaUIExtend)
        {
            DOScale(famaExtendUIbg,0f,0.4f)?.SetEase(Ease.InBack);
        }
        else {
            DOScale(famaExtendUIbg,1.3f,0.4f)?.SetEase(Ease.InBack);
        }
        isfamaUIExtend = !isfamaUIExtend;
    }
    /// <summary>
    /// 启用或禁用按钮
    /// </summary>
    private void enableAllToggle(bool enable,bool reset) {
        // Searches every toggle under famaUIbtn, including inactive ones. With reset, each toggle
        // is enabled, made interactable and switched off. Without reset, only interactable toggles
        // get enabled set to the given value, so toggles locked by jinyongOtherTG stay locked;
        // caozuoani uses this to freeze input while a clip plays.
        Toggle[] toggles = famaUIbtn.GetComponentsInChildren<Toggle>(true);
        foreach (Toggle to in toggles)
        {
            if (reset)
            {
                to.enabled = true;
                to.interactable = true;
                to.isOn = false;
            }
            else {
                if (to.interactable)
                {
                    to.enabled = enable;
                }
                else { continue; }
            }
            
        }
    }
    /// <summary>
    /// 禁用其他的按钮
    /// </summary>
    private void jinyongOtherTG() {
        // Locks every toggle and then unlocks those in curSelectToggle, so after an overweight
        // placement only the placed weights can be clicked, which means the next action must be a
        // removal.
        Toggle[] toggles = famaUIbtn.GetComponentsInChildren<Toggle>(true);
        foreach (Toggle to in toggles)
        {
            to.interactable = false;
        }
        foreach (Toggle to in curSelectToggle) {
            to.interactable = true;
        }
    }
    /// <summary>
    /// 开启所有的按钮
    /// </summary>
    private void qiyongOtherTG() {
        // Unlocks every toggle after a placement or removal that is not flagged overweight.
        Toggle[] toggles = famaUIbtn.GetComponentsInChildren<Toggle>(true);
        foreach (Toggle to in toggles)
        {
            to.interactable = true;
        }
    }
    /// <summary>
    /// 砝码操作携程
    /// </summary>
    /// <param name="name">动画名称</param>
    private IEnumerator caozuoani(string name) {
        // Three outputs come from the key: an is the clip to play, chaozhong marks a placement
        // flagged as overweight, and quChu marks a removal that is shown by running a placing clip
        // backwards.
        bool chaozhong = false;
        bool quChu = false;
        string an = "";
        ////类比放砝码的情况
        if (name == "200f")
        {
            // Every key flagged chaozhong in this chain sums to more than 50 g, and every
            // unflagged placement sums to 50 g or less. For example, 20_20_10f totals 50 g and
            // stays unflagged, while 50_10f totals 60 g and is flagged.
            chaozhong = true;
            an = "200fangzhi";
        }
        else if (name == "100f")
        {
            chaozhong = true;
            an = "100gfangzhi";
        }
        else if (name == "200q")
        {
            // The removal keys up to the rewind block each have a quchu clip of their own, which
            // is played forwards.
            an = "200gquchu";
        }
        else if (name == "100q")
        {
            an = "100gquchu";
        }
        else if (name == "50f")
        {
            an = "50gfangzhi";
        }
        else if (name == "50q")
        {
            an = "50quchu";
        }
        else if (name == "50_200f")
        {
            chaozhong = true;
            an = "50_200gfanzhi";
        }
        else if (name == "50_200q")
        {
            an = "50_200quchu";
        }
        else if (name == "50_100q")
        {
            an = "50_100quchu";
        }
        else if (name == "50_100f")
        {
            chaozhong = true;
            an = "50_100gfanzhi";
        }
        else if (name == "50_20q")
        {
            an = "50_20quchu";
        }
        else if (name == "50_20f")
        {
            chaozhong = true;
            an = "50_20gfanzhi";
        }
        else if (name == "50_10q")
        {
            an = "50_10quchu";
        }
        else if (name == "50_10f")
        {
            chaozhong = true;
            an = "50_10gfanzhi";
        }
        else if (name == "20f")
        {
            an = "20gfangzhi";
        }
        else if (name == "20q")
        {
            an = "20quchu";
        }
        else if (name == "20_200f")
        {
            chaozhong = true;
            an = "20_200gfanzhi";
        }
        else if (name == "20_200q")
        {
            an = "20_200quchu";
        }
        else if (name == "20_100f")
        {
            chaozhong = true;
            an = "20_100gfanzhi";
        }
        else if (name == "20_100q")
        {
            an = "20_100quchu";
        }
        else if (name == "20_50f")
        {
            chaozhong = true;
            an = "20_50gfanzhi";
        }
        else if (name == "20_50q")
        {
            an = "20_50quchu";
        }
        else if (name == "20_20f")
        {
            // 20_20f (40 g) is unflagged, which keeps the third-weight cases reachable.
            an = "20_20gfanzhi";
        }
        else if (name == "20_20q")
        {
            an = "20_20quchu";
        }
        else if (name == "20_20_10f")
        {
            an = "20_20_10gfanzhi";
        }
        else if (name == "20_20_10q")
        {
            an = "20_20_10quchu";
        }
        else if (name == "20_20_10_200f")
        {
            // Every four-weight placement is flagged overweight, and their removal keys map to
            // dedicated quchu clips.
            chaozhong = true;
            an = "20_20_10_200gfanzhi";
        }
        else if (name == "20_20_10_200q")
        {
            an = "20_20_10_200quchu";
        }
        else if (name == "20_10_20_200f")
        {
            chaozhong = true;
            an = "20_10_20_200gfanzhi";
        }
        else if (name == "20_10_20_200q")
        {
            an = "20_10_20_200quchu";
        }
        else if (name == "10_20_20_200f")
        {
            chaozhong = true;
            an = "10_20_20_200gfanzhi";
        }
        else if (name == "10_20_20_200q")
        {
            an = "10_20_20_200quchu";
        }
        else if (name == "10_20_20_100f")
        {
            chaozhong = true;
            an = "10_20_20_100gfanzhi";
        }
        else if (name == "10_20_20_100q")
        {
            an = "10_20_20_100quchu";
        }
        else if (name == "10_20_20_50f")
        {
            chaozhong = true;
            an = "10_20_20_50gfanzhi";
        }
        else if (name == "10_20_20_50q")
        {
            an = "10_20_20_50quchu";
        }
        else if (name == "20_10_20_100f")
        {
            chaozhong = true;
            an = "20_10_20_100gfanzhi";
        }
        else if (name == "20_10_20_100q")
        {
            an = "20_10_20_100quchu";
        }
        else if (name == "20_10_20_50f")
        {
            chaozhong = true;
            an = "20_10_20_50gfanzhi";
        }
        else if (name == "20_10_20_50q")
        {
            an = "20_10_20_50quchu";
        }
        else if (name == "20_20_10_100f")
        {
            chaozhong = true;
            an = "20_20_10_100gfanzhi";
        }
        else if (name == "20_20_10_100q")
        {
            an = "20_20_10_100quchu";
        }
        else if (name == "20_20_10_50f")
        {
            chaozhong = true;
            an = "20_20_10_50gfanzhi";
        }
        else if (name == "20_20_10_50q")
        {
            an = "20_20_10_50quchu";
        }
        else if (name == "20_10f")
        {
            an = "20_10gfanzhi";
        }
        else if (name == "20_10q")
        {
            an = "20_10quchu";
        }
        else if (name == "20_10_20f")
        {
            an = "20_10_20gfanzhi";
        }
        else if (name == "20_10_20q")
        {
            an = "20_10_20quchu";
        }
        else if (name == "10_20_20f")
        {
            an = "10_20_20gfanzhi";
        }
        else if (name == "10_20_20q")
        {
            an = "10_20_20quchu";
        }
        else if (name == "10f")
        {
            an = "10gfanzhi";
        }
        else if (name == "10_200f")
        {
            chaozhong = true;
            an = "10_200gfanzhi";
        }
        else if (name == "10_100f")
        {
            chaozhong = true;
            an = "10_100gfanzhi";
        }
        else if (name == "10_50f")
        {
            chaozhong = true;
            an = "10_50gfanzhi";
        }
        else if (name == "20_20_200f")
        {
            chaozhong = true;
            an = "20_20_200gfanzhi";
        }
        else if (name == "20_20_100f")
        {
            chaozhong = true;
            an = "20_20_100gfanzhi";
        }
        else if (name == "20_20_50f")
        {
            chaozhong = true;
            an = "20_20_50gfanzhi";
        }
        else if (name == "20_10_50f")
        {
            chaozhong = true;
            an = "20_10_50gfanzhi";
        }
        else if (name == "20_10_100f")
        {
            chaozhong = true;
            an = "20_10_100gfanzhi";
        }
        else if (name == "20_10_200f")
        {
            chaozhong = true;
            an = "20_10_200gfanzhi";
        }
        else if (name == "10_20_50f")
        {
            chaozhong = true;
            an = "10_20_50gfanzhi";
        }
        else if (name == "10_20_100f")
        {
            chaozhong = true;
            an = "10_20_100gfanzhi";
        }
        else if (name == "10_20_200f")
        {
            chaozhong = true;
            an = "10_20_200gfanzhi";
        }
        ////倒带的情况
        else if (name == "10_20_50q")
        {
            // Three-weight removals, and the 10_50, 10_200 and 10_100 removals, have no quchu clip
            // here. quChu makes each of them reuse the matching placing clip in reverse.
            quChu = true;
            an = "10_20_50gfanzhi";
        }
        else if (name == "10_20_100q")
        {
            quChu = true;
            an = "10_20_100gfanzhi";
        }
        else if (name == "10_20_200q")
        {
            quChu = true;
            an = "10_20_200gfanzhi";
        }
        else if (name == "20_10_50q")
        {
            quChu = true;
            an = "20_10_50gfanzhi";
        }
        else if (name == "20_10_100q")
        {
            quChu = true;
            an = "20_10_100gfanzhi";
        }
        else if (name == "20_10_200q")
        {
            quChu = true;
            an = "20_10_200gfanzhi";
        }
        else if (name == "20_20_200q")
        {
            quChu = true;
            an = "20_20_200gfanzhi";
        }
        else if (name == "20_20_100q")
        {
            quChu = true;
            an = "20_20_100gfanzhi";
        }
        else if (name == "20_20_50q")
        {
            quChu = true;
            an = "20_20_50gfanzhi";
        }
        else if (name == "10_50q")
        {
            quChu = true;
            an = "10_50gfanzhi";
        }
        else if (name == "10_200q")
        {
            quChu = true;
            an = "10_200gfanzhi";
        }
        else if (name == "10_100q")
        {
            quChu = true;
            an = "10_100gfanzhi";
        }
        else if (name == "10q")
        {
            // 10q and 10_20q come after the rewind block but still use forward quchu clips.
            an = "10quchu";
        }
        else if (name == "10_20f")
        {
            an = "10_20gfanzhi";
        }
        else if (name == "10_20q")
        {
            an = "10_20quchu";
        }

        if (quChu)
        {
            // For a rewind, the clip time is first set to the clip's length, and then PlayAnim is
            // given -0.36f.
            SetAnimTime(an, GetAnimLength(an));
            PlayAnim(an, -0.36f);
        }
        else
        {
            PlayAnim(an);
        }
        // All interactable toggles are disabled while the clip plays, so no toggle responds until
        // the wait below is over.
        enableAllToggle(false,false);
        // The wait is the clip length divided by 0.36; for example, a 0.9 s clip keeps the toggles
        // frozen for 2.5 s.
        yield return new WaitForSeconds(GetAnimLength(an)/0.36f);
        // Only toggles that are still interactable are re-enabled, and the lock or unlock below
        // then decides which of them remain usable.
        enableAllToggle(true,false);
        if (chaozhong)
        {
            // The 60 g pairs 50_10f and 10_50f open TipPanel with argument 0, other overweight
            // placements open it with 2, and every step that is not overweight, removals included,
            // opens it with 1.
            if (name == "50_10f" || name == "10_50f")
            {
                OpenUIView(UIPanelName.TipPanel,0);
            }
            else
            {
                OpenUIView(UIPanelName.TipPanel, 2);
            }
            jinyongOtherTG();

        }
        else
        {
            OpenUIView(UIPanelName.TipPanel,1);
            qiyongOtherTG();
        }
        // All animations are stopped and every tweezers renderer is hidden before the reading is
        // shown.
        hideAllNiezi();
        string massText = "0g";
        // Placement keys end in f: the trailing letter is dropped and every underscore-separated
        // mass is summed, so 20_20_10f gives 20+20+10 = 50 and the label reads 50g.
        if (name.EndsWith("f"))
        {
            string grams = name.Remove(name.Length - 1);
            int add = 0;
            if (grams.Contains("_"))
                foreach (string Str in grams.Split('_'))
                {
                    // int.Parse throws on any segment that is not a plain integer, so every key
                    // must be masses joined by underscores plus one trailing letter.
                    add += int.Parse(Str);
                }
            else
            {
                add += int.Parse(grams);
            }
            massText = add + "g";
        }
        else
        {
            // Removal keys end in q: the last mass, the one being taken off, is replaced by 0
            // before summing, so 20_20_10q gives 20+20+0 = 40g. A single-weight key such as 100q
            // has no underscore, skips the sum and shows 0g.
            string grams = name.Remove(name.Length - 1);
            int add = 0;
            if (grams.Contains("_"))
            {   
                string[] gramValues = grams.Split('_');
                gramValues[gramValues.Length - 1] = "0";
                foreach (string Str in gramValues)
                {
                    add += int.Parse(Str);
                }
            }
            massText = add + "g";
        }
        setfamaMassText(massText);
    }

    /// <summary>
    /// Makes the mass label visible and sets its text; famaText must already have been cached by
    /// OnStart.
    /// </summary>
    private void setfamaMassText(string text) {
        SetObjActive(Text100g, true);
        famaText.text = text;
    }
    /// <summary>
    /// 隐藏所有的镊子
    /// </summary>
    private void hideAllNiezi() {
        // StopAllAnim runs first, and then each tweezers MeshRenderer is disabled so the tool is
        // no longer shown once the reading appears.
        StopAllAnim();
        foreach (var i in nieziMeshs)
        {
            i.enabled = false;
        }
    }
    #endregion

    //消息参数缓冲区，用来使用消息参数
    MsgParam<int> _MsgP = new MsgParam<int>();

}
