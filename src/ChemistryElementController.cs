/*
 * Drives a chemistry lesson scene in three modes: an intro that freezes the yanshi1 clip on its
 * first frame, a stepped demo that shows or hides scene objects and plays clips yanshi1 to
 * yanshi5, and a practice mode where the learner clicks two element objects to combine them. Every
 * mode entry first runs InitScene, which relies on _GuidePanel. OnStart therefore fetches that
 * panel before its own InitScene call. Timed clip callbacks registered in OnStart toggle labels
 * and the O2 material while demo clips play. The zuhe coroutine plays the reaction clip for a
 * picked pair and reports the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DRASALOR.App;
using UnityEngine.UI;
using HighlightPlus;
using DRASALOR.Core;
public class ChemistryElementController : ChemistryCharacterBase
{
    public GameObject caozuoObj;//操作小助手
    public GameObject huaxueyuansubiao;//化学元素后面的表格
    public GameObject[] yanshi1objs;
    public GameObject bingzhuangtu;
    public GameObject yanshi5Obj;
    public GameObject[] yanshi2Objs;
    public MeshRenderer[] shiyanqicai1;
    /// <summary>
    /// Index 0 is the resting material that InitScene restores; index 1 is worn from 3.26 s to 7.47
    /// s of yanshi1, so at least two entries are needed.
    /// </summary>
    public Material[] o2Ms;
    public MeshRenderer o2MR;
    public GameObject operateUI;
    public GameObject handUI;
    public Button refreshBtn;
    private PhysicsGuidePanel _GuidePanel;
    public Transform guideTarget;

    public HighlightEffect[] fxs;
    public ParticleSystem lightFx;
    public GameObject fireFx;
    /// <summary>
    /// Names of the picked element objects in practice mode, at most two; ClickApp creates it, so
    /// clickYuanZi needs practice mode to have started.
    /// </summary>
    private List<string> _checkElementList;
    public GameObject yanshi1Tag;
    public GameObject yanshi2Tag;
    public GameObject h2oTag;
    public GameObject co2Tag;
    public GameObject h2sTag;
    public GameObject so2Tag;
    public GameObject cs2Tag;
    public GameObject NaTag;
    public GameObject yanshi5Tag;
    public GameObject fireH;
    public GameObject fire;
    /// <summary>
    /// Right button. In the demo, progress 1 to 4 hides what the previous step left visible and
    /// plays yanshi(progress+1); for example, progress 2 hides the desk and shows the element table
    /// before yanshi3. Progress 0 restarts the demo.
    /// </summary>
    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            //简介
            case BtnState.Introduce:
                break;
            //演示
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        // The yanshi1 callback at 9.35 s leaves this label shown, so step 2 hides
                        // it itself.
                        SetObjActive(yanshi1Tag, false);

                        SetObjsActive(yanshi1objs, false);
                        SetObjsActive(yanshi2Objs, true);
                        PlayAnim("yanshi2", 0.3f);
                        break;
                    case 2:

                        SetObjActive(NaTag, false);
                        SetObjActive(yanshi2Tag, false);

                        SetObjsActive(yanshi2Objs, false);
                        SetObjActive(m_Desk.gameObject, false);
                        SetObjActive(huaxueyuansubiao, true);
                        PlayAnim("yanshi3", 0.3f);

                        break;
                    case 3:

                        SetObjActive(m_Desk.gameObject, true);
                        SetObjActive(huaxueyuansubiao, false);

                        SetObjActive(bingzhuangtu, true);
                        PlayAnim("yanshi4", 0.3f);
                        break;
                    case 4:

                        SetObjActive(yanshi5Tag, true);

                        SetObjActive(bingzhuangtu, false);


                        SetObjActive(yanshi5Obj, true);
                        PlayAnim("yanshi5", 0.5f);
                        break;
                }
                break;
            //App
            case BtnState.App:
                ClickApp();
                break;


        }
    }

    /// <summary>
    /// Left button. It rebuilds demo step progress+1 by undoing what the right-button case for the
    /// following step changed; for example, progress 3 hides the yanshi5 objects and flames and
    /// shows bingzhuangtu again before replaying yanshi4. It does nothing in practice mode.
    /// </summary>
    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            //简介
            case BtnState.Introduce:
                this.ClickIntroduce();
                break;
            //演示
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:

                        SetObjActive(m_Desk.gameObject, true);
                        SetObjsActive(yanshi2Objs, true);
                        SetObjActive(huaxueyuansubiao, false);
                        PlayAnim("yanshi2", 0.3f);
                        break;
                    case 2:

                        SetObjActive(m_Desk.gameObject, false);
                        SetObjActive(huaxueyuansubiao, true);


                        SetObjActive(bingzhuangtu, false);
                        PlayAnim("yanshi3", 0.3f);
                        break;
                    case 3:

                        SetObjActive(yanshi5Tag, false);

                        SetObjActive(fireH, false);
                        SetObjActive(fire, false);
                        SetObjActive(yanshi5Obj, false);

                        SetObjActive(bingzhuangtu, true);
                        PlayAnim("yanshi4", 0.3f);
                        break;

                }
                break;
            //App
            case BtnState.App:
                break;


        }
    }

    /// <summary>
    /// Enables the shiyanqicai1 renderers that InitScene hid and poses the scene at frame 0 of
    /// yanshi1 without playing it.
    /// </summary>
    protected override void ClickIntroduce()
    {
        InitScene();
        CloseUIView(UIPanelName.ShowPanel);

        SetMonosEnabled(shiyanqicai1, true);
        setanitimeState("yanshi1", 0);
    }

    protected override void ClickConcept()
    {
        InitScene();
        SetObjsActive(yanshi1objs, true);
        CloseUIView(UIPanelName.ShowPanel);
        PlayAnim("yanshi1", 0.4f);
    }

    /// <summary>
    /// The hand hint stays hidden until caozuo1 ends, when its end callback shows it. The pair
    /// clips are reset, and a fresh empty pick list is created.
    /// </summary>
    protected override void ClickApp()
    {
        InitScene();

        SetObjActive(operateUI, true);
        SetObjActive(handUI, false);
        SetObjActive(refreshBtn.gameObject, false);
        StopAllAnim();

        resetani();


        SetObjActive(caozuoObj, true);
        PlayAnim("caozuo1");
        _checkElementList = new List<string>();
    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }
    protected override void OnStart()
    {

        refreshBtn.onClick.AddListener(refreshClick);

        // Fetched here before the InitScene call below, because InitScene closes this panel.
        _GuidePanel = GetUIViewT<PhysicsGuidePanel>(UIPanelName.GuidePanel);
        // The yanshi2 and yanshi5 clips continue with their _1 follow-up clips, and the end of
        // caozuo1 reveals the hand hint.
        m_Animation.AddClipEndCallback("yanshi2", () =>
        {
            PlayAnim("yanshi2_1");
        }).AddClipEndCallback("yanshi5", () =>
        {
            PlayAnim("yanshi5_1");
        }).AddClipEndCallback("caozuo1", () =>
        {
            //操作
            SetObjActive(handUI, true);
        });


        // Times are seconds into each clip and are registered out of order. In yanshi1 the label
        // shows at 0.48 s, hides at 1.82 s and shows again at 9.35 s. In yanshi2 its label shows
        // from 0.67 s to 5.5 s and NaTag from 8 s to 13.3 s.
        m_Animation.AddClipCallback("yanshi1", 1.82f, () =>
        {
            SetObjActive(yanshi1Tag, false);
        }).AddClipCallback("yanshi1", 0.48f, () =>
        {
            SetObjActive(yanshi1Tag, true);
        }).AddClipCallback("yanshi1", 3.26f, () =>
        {
            o2MR.material = o2Ms[1];
        }).AddClipCallback("yanshi1", 7.47f, () =>
        {
            o2MR.material = o2Ms[0];
        }).AddClipCallback("yanshi1", 9.35f, () =>
        {
            SetObjActive(yanshi1Tag, true);
        }).AddClipCallback("yanshi2", 5.5f, () =>
        {
            SetObjActive(yanshi2Tag, false);
        }).AddClipCallback("yanshi2", 0.67f, () =>
        {

            SetObjActive(yanshi2Tag, true);
        }).AddClipCallback("yanshi2", 8, () => { SetObjActive(NaTag, true); }).AddClipCallback("yanshi2", 13.3f, () => { SetObjActive(NaTag, false); });

        InitScene();
    }

    /// <summary>
    /// Stops coroutines, clips and pending Invoke calls, so a running zuhe or timed step cannot act
    /// on the newly entered mode.
    /// </summary>
    private void InitScene()
    {
        SetMonosEnabled(shiyanqicai1, false);
        SetObjActive(caozuoObj, false);
        SetObjActive(lightFx.gameObject, false);
        SetObjActive(fireFx, false);
        SetObjActive(operateUI, false);
        SetObjActive(huaxueyuansubiao, false);
        SetObjActive(m_Desk.gameObject, true);
        SetObjActive(yanshi5Obj, false);
        SetObjActive(bingzhuangtu, false);
        SetObjActive(yanshi1Tag, false);
        SetObjActive(yanshi2Tag, false);
        SetObjActive(h2oTag, false);
        SetObjActive(co2Tag, false);
        SetObjActive(NaTag, false);
        SetObjActive(yanshi5Tag, false);
        SetObjActive(h2sTag, false);
        SetObjActive(so2Tag, false);
        SetObjActive(cs2Tag, false);
        SetObjActive(fireH, false);
        SetObjActive(fire, false);
        SetObjsActive(yanshi2Objs, false);
        SetObjsActive(yanshi1objs, false);
        SetMonosEnabled(fxs, false);
        StopAllCoroutines();
        StopAllAnim();
        CancelInvoke();
        _GuidePanel.ClosePanel();
        o2MR.material = o2Ms[0];
    }
    /// <summary>
    /// 控制动画到特定时间
    /// </summary>
    /// <param name="aniname"></param>
    /// <param name="curtime"></param>
    private void setanitimeState(string aniname, float curtime)
    {
        // Setting the time and sampling once writes that frame's pose; disabling the state again
        // leaves the object frozen at curtime.
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime;
    }
    /// <summary>
    /// 控制动画到特定时间
    /// </summary>
    /// <param name="aniname"></param>
    /// <param name="curtime"></param>
    private void setanitimeState(Animation animation, string aniname, float curtime)
    {
        animation.Play(aniname);
        animation[aniname].time = curtime;
        animation[aniname].enabled = true;
        animation.Sample();
        animation[aniname].enabled = false;
        animation[aniname].time = curtime;
    }

    /// <summary>
    /// Clicks are ignored while two elements are picked, that is while zuhe runs, or after a
    /// successful reaction until practice mode restarts.
    /// </summary>
    public void clickYuanZi(GameObject yuanzi)
    {
        if (_checkElementList.Count == 2)
        {
            return;
        }
        SetObjActive(handUI, false);
        HighlightEffect hf = yuanzi.GetComponent<HighlightEffect>();
        // The highlight doubles as the picked flag, so clicking the same element again adds no
        // duplicate name and only reopens the tip.
        if (!hf.enabled)
        {
            hf.enabled = true;
            _checkElementList.Add(yuanzi.name);
        }

        if (_checkElementList.Count == 2)
        {
            StartCoroutine(zuhe());
        }
        else
        {
            OpenUIView(UIPanelName.TipPanel, 2);
        }


    }
    /// <summary>
    /// Pairs match in either order because only Contains is checked. C with H has a clip but counts
    /// as a failure, and any pair not listed has no clip at all.
    /// </summary>
    IEnumerator zuhe()
    {
        string aniname = "";
        bool success = true;
        if (_checkElementList.Contains("C") && _checkElementList.Contains("H"))
        {
            aniname = "h_c";
            success = false;
        }
        else if (_checkElementList.Contains("C") && _checkElementList.Contains("O"))
        {
            aniname = "o_c";
        }
        else if (_checkElementList.Contains("C") && _checkElementList.Contains("S"))
        {
            aniname = "c_s";
        }
        else if (_checkElementList.Contains("H") && _checkElementList.Contains("O"))
        {
            aniname = "h_o";
        }
        else if (_checkElementList.Contains("H") && _checkElementList.Contains("S"))
        {
            aniname = "h_s";
        }
        else if (_checkElementList.Contains("S") && _checkElementList.Contains("O"))
        {
            aniname = "o_s";
        }
        else
        {
            success = false;
        }
        // After a one-second pause the highlights clear. The fire effect then runs for the first
        // 65% of the clip and stays off for the last 35%; a 4 s clip gives 2.6 s of fire followed
        // by 1.4 s without.
        yield return new WaitForSeconds(1f);
        SetMonosEnabled(fxs, false);
        if (!string.IsNullOrEmpty(aniname))
        {
            PlayAnim(aniname);
            SetObjActive(fireFx, true);
            yield return new WaitForSeconds(GetAnimLength(aniname) * 0.65f);
            SetObjActive(fireFx, false);
            yield return new WaitForSeconds(GetAnimLength(aniname) * 0.35f);
            if (success)
            {
                // The pick list keeps both names on success, which blocks further clicks until
                // ClickApp.
                SetObjActive(lightFx.gameObject, true);
                lightFx.Play();
                if (aniname == "o_c")
                {
                    SetObjActive(co2Tag, true);
                }
                if (aniname == "c_s")
                {
                    SetObjActive(cs2Tag, true);
                }
                if (aniname == "h_o")
                {
                    SetObjActive(h2oTag, true);
                }
                if (aniname == "h_s")
                {
                    SetObjActive(h2sTag, true);
                }
                if (aniname == "o_s")
                {
                    SetObjActive(so2Tag, true);
                }
                OpenUIView(UIPanelName.TipPanel, 0);
                yield return new WaitForSeconds(2f);
                OpenUIView(UIPanelName.ShowPanel);
            }
            else
            {
                // Only C with H reaches this branch; the picks are cleared and the refresh button
                // is offered.
                OpenUIView(UIPanelName.TipPanel, 1);
                _checkElementList.Clear();
                SetObjActive(refreshBtn.gameObject, true);
            }
        }
        else {
            // Pairs without a clip just clear the picks; the highlights are already off, so
            // picking can restart at once.
            _checkElementList.Clear();
        }

    }

    private void refreshClick()
    {
        SetObjActive(refreshBtn.gameObject, false);
        SetObjActive(handUI, true);
        resetani();
        SetAnimTime("caozuo1", 1f);
    }


    /// <summary>
    /// Resets caozuo1 and all six pair clips so the next pair starts from the untouched layout.
    /// </summary>
    private void resetani()
    {
        ResetAnim("caozuo1");
        ResetAnim("h_c");
        ResetAnim("o_c");
        ResetAnim("c_s");
        ResetAnim("h_o");
        ResetAnim("h_s");
        ResetAnim("o_s");
    }

    public void zailaiyici()
    {
        CloseUIView(UIPanelName.ShowPanel);
        ClickApp();
    }

    public void cancelReport()
    {
        CloseUIView(UIPanelName.ShowPanel);
    }

}
