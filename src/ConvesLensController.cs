/*
 * Drives a staged lab demonstration by switching scene objects on and off and by playing, stopping
 * or freezing named clips for each mode and step that the base class reports through the button
 * overrides. Introduce, Concept and App each start from InitScene, which hides everything, halts
 * animations, coroutines and invokes, and restores the switch and lid state. In App mode two
 * buttons swap between a "10" and a "5" object through the qufang coroutine. caozuoObj10 tracks
 * which object is placed, so the three toggles pick the matching clip suffix, and when all three
 * are on the matching yc clip is frozen at its last frame.
 */
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ConvesLensController : PhysicsCharacterBase
{
    public GameObject aniObj;
    public GameObject shiyanqicai;
    public GameObject heiban;
    public GameObject yanjing;
    public GameObject zhizhang;
    public GameObject caozuoUI;
    /// <summary>
    /// Tracks whether famaExtendUIbg is scaled open; objBtnClick flips it, and InitScene and
    /// fBtnClick call objBtnClick only when it is true, so the panel always ends closed there.
    /// </summary>
    private bool isfamaUIExtend = false;
    private Transform famaExtendUIbg; //法码盖子展开后的按钮界面
    public GameObject famauibtn;//法码盖子展开后的按钮

    public SToggle kaiguan1;
    public SToggle kaiguan2;
    public SToggle kaiguan3;

    //标注物体
    public GameObject[] biaozhuObjs;
    public Button f10Btn;
    public Button f5Btn;
    /// <summary>
    /// True while the 10 object is placed (after InitScene and after every second swap); it picks
    /// the "_10" or "_5" clips and which swap button is shown.
    /// </summary>
    private bool caozuoObj10 = true;//用了两个物体，这个bool就是来判断是哪个的 

    /// <summary>
    /// Steps forward through Concept: each progress value sets up that step's clip; step 4 freezes
    /// yanshi4 on its last frame before playing yanshi5, so the earlier result stays visible.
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
                        SetObjActive(shiyanqicai, true);
                        SetObjActive(aniObj, false);
                        PlayAnim("yanshi2", 0.36f, PlayMode.StopSameLayer);//开启法码
                        break;
                    case 2:
                        StopAnim("yanshi2");
                        PlayAnim("yanshi3", 0.36f, PlayMode.StopSameLayer);//法码
                        break;
                    case 3:
                        PlayAnim("yanshi4", 0.36f, PlayMode.StopSameLayer);//法码
                        break;

                    case 4:
                        SetObjsActive(biaozhuObjs, true);
                        StopAnim("yanshi4");
                        ResetAnim("yanshi4");
                        setanitimeState("yanshi4", GetAnimLength("yanshi4"));
                        PlayAnim("yanshi5", 0.36f, PlayMode.StopSameLayer);
                        break;

                }

                break;
            case BtnState.App:
                ClickApp();
                break;

        }
    }
    /// <summary>
    /// Steps back: each case undoes the step after it, e.g. progress 3 stops and rewinds yanshi5,
    /// replays yanshi4 and hides the markers shown at step 4.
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
                        PlayAnim("yanshi2", 0.36f, PlayMode.StopSameLayer);//开启法码
                        break;
                    case 2:
                        StopAnim("yanshi4");
                        PlayAnim("yanshi3", 0.36f, PlayMode.StopSameLayer);//法码
                        break;
                    case 3:
                        StopAnim("yanshi5");
                        ResetAnim("yanshi5");
                        PlayAnim("yanshi4", 0.36f, PlayMode.StopSameLayer);//法码
                        SetObjsActive(biaozhuObjs, false);
                        break;
                    case 4:
                        // Rebuilds step 4 from a clean scene: the same as forward case 4, plus
                        // showing shiyanqicai, which InitScene just hid.
                        InitScene();
                        SetObjsActive(biaozhuObjs, true);
                        ResetAnim("yanshi4");
                        setanitimeState("yanshi4", GetAnimLength("yanshi4"));
                        SetObjActive(shiyanqicai, true);
                        PlayAnim("yanshi5", 0.36f, PlayMode.StopSameLayer); 
                        break;

                }
                break;
        }
    }

    /// <summary>
    /// Each mode entry resets with InitScene before showing its own objects and clip.
    /// </summary>
    protected override void ClickIntroduce()
    {
        InitScene();
        SetObjActive(aniObj, true);
        SetObjActive(heiban, true);
        SetObjActive(yanjing, true);
        PlayAnim("start", 0.36f, PlayMode.StopSameLayer);    
    }
    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(aniObj, true);
        SetObjActive(zhizhang, true);
        PlayAnim("yanshi1", 0.36f, PlayMode.StopSameLayer);//法码
    }
    /// <summary>
    /// f5Btn is the one shown because InitScene leaves caozuoObj10 true, i.e. the 10 object placed.
    /// </summary>
    protected override void ClickApp()
    {
          InitScene();
        SetObjActive(caozuoUI, true);
        SetObjActive(shiyanqicai, true);
        ResetAnim("app");
        SetObjsActive(biaozhuObjs, true);
        SetObjActive(f5Btn, true);
    }


    /// <summary>
    /// Starts Introduce once the opening animation ends.
    /// </summary>
    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }


    protected override void OnStart()
    {
        // Looks up the child named bg, which objBtnClick scales open and shut.
        famaExtendUIbg = famauibtn.transform.Find("bg");

        famauibtn.GetComponent<Button>().onClick.AddListener(objBtnClick);
        // Both swap buttons share fBtnClick; the handler tells them apart through caozuoObj10.
        f10Btn.onClick.AddListener(fBtnClick);
        f5Btn.onClick.AddListener(fBtnClick);

        kaiguan1.onValueChange.AddListener(toggle1);
        kaiguan2.onValueChange.AddListener(toggle2);
        kaiguan3.onValueChange.AddListener(toggle3);

        InitScene();
        SetObjActive(aniObj, true);
        SetObjActive(yanjing, true);
    }

    //初始化，重置类物体和状态
    private void InitScene()
    {
        SetObjActive(heiban, false);
        SetObjActive(aniObj, false);
        SetObjActive(f10Btn, false);
        SetObjActive(f5Btn, false);

        SetObjActive(zhizhang, false);
        SetObjActive(shiyanqicai, false);
        SetObjActive(caozuoUI, false);

        SetObjActive(yanjing, false);
        SetObjsActive(biaozhuObjs, false);//标注

        StopAllAnim();
        // Halts a running qufang swap; caozuoObj10 is reset to true below so the flag matches the
        // cleared scene again.
        StopAllCoroutines();
        ResetAllAnim();//停止动画
        ResetAnim("start");
        CancelInvoke();//退出界面之前 将正在执行的所有东西都结束

        // objBtnClick both shrinks the panel and clears isfamaUIExtend, keeping the flag in step
        // with the scale.
        if (isfamaUIExtend)//物体收回原处
        {
            objBtnClick();
        }
        kaiguan1.IsOn = false;
        kaiguan2.IsOn = false;
        kaiguan3.IsOn = false;

        caozuoObj10 = true;
    }

    /// <summary>
    /// 设置物体到某个进度 
    /// </summary>
    /// <param name="aniname"></param>
    /// <param name="curtime"></param>
    private void setanitimeState(string aniname, float curtime)
    {

        // Freezes the clip at curtime: the state is enabled only for Sample(), which applies that
        // pose, then disabled so it does not advance; e.g. curtime = GetAnimLength shows the last
        // frame, 0 the first.
        m_Animation.Play(aniname);
        m_Animation[aniname].time = curtime;
        m_Animation[aniname].enabled = true;
        m_Animation.Sample();
        m_Animation[aniname].enabled = false;
        m_Animation[aniname].time = curtime;
    }






    #region objBtnClick_fBtnClick  开关及操作
    /// <summary>
    /// Opens or closes the panel by tweening its scale to 1 or 0 over 0.4 s; the null-conditional
    /// skips SetEase when DOScale returns null.
    /// </summary>
    private void objBtnClick()
    {
        if (isfamaUIExtend)
        {
            
            DOScale(famaExtendUIbg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
        }
        else
        {
            
            DOScale(famaExtendUIbg, 1, 0.4f, 0)?.SetEase(Ease.InBack);

        }

        isfamaUIExtend = !isfamaUIExtend;
    }

    private void fBtnClick()
    {
        // Swapping is refused while any switch is on, showing TipPanel instead.
        if (kaiguan1.isOn || kaiguan3.isOn || kaiguan2.isOn)
        {
            OpenUIView(UIPanelName.TipPanel, 0);
            return;
        }

      

        if (isfamaUIExtend)
        {
            objBtnClick();
        }
        

        // Hides the clicked button during the swap; the coroutine shows the other one when its
        // clips finish.
        if (caozuoObj10)
        {
            SetObjActive(f5Btn, false);
        }
        else
        {
            SetObjActive(f10Btn, false);
        }
        // StartCoroutine runs qufang up to its first yield at once, so qufang reads caozuoObj10
        // before the flip below; e.g. with true it takes back the 10 object and places the 5, and
        // the flag ends false.
        StartCoroutine(qufang());
        caozuoObj10 = !caozuoObj10;
    }
    //这个位置把挪过去的东西再挪回来 就完成替换了
    private IEnumerator qufang()
    {
        // Jumps the current object's clip to its end and plays it at speed -1 to take the object
        // back, waits that clip's length, then plays the other object's clip forward and waits its
        // length.
        if (caozuoObj10) //切换物体
        {
            SetAnimTime("qu10", GetAnimLength("qu10"));
            PlayAnim("qu10", -1, PlayMode.StopSameLayer);//倒着放阻取出，恢复
            yield return new WaitForSeconds(GetAnimLength("qu10"));//物体回归
            PlayAnim("qu5", 1, PlayMode.StopSameLayer);
            yield return new WaitForSeconds(GetAnimLength("qu5"));//物体放回  


            SetObjActive(f10Btn, true);
        }
        else
        {
            SetAnimTime("qu5", GetAnimLength("qu5"));
            PlayAnim("qu5", -1, PlayMode.StopSameLayer);//倒着放阻取出，恢复
            yield return new WaitForSeconds(GetAnimLength("qu5"));//物体回归
            PlayAnim("qu10", 1, PlayMode.StopSameLayer);
            yield return new WaitForSeconds(GetAnimLength("qu10"));//物体放回 

            SetObjActive(f5Btn, true);
        }

    }


    private void toggle1(bool ison)
    {

        // Clip name follows the placed object, e.g. caozuoObj10 true gives kaiguan1_10.
        string k1 = "kaiguan1_" + (caozuoObj10 ? "10" : "5");

        if (ison)
        {
            setanitimeState(k1, GetAnimLength(k1));

            // On: freezes the switch clip at its last frame, then checks whether all three
            // switches are now on.
            sliderPointUp();
        }
        else
        {
            // Off: clears both yc clips since the full combination no longer holds, then returns
            // the switch clip to frame 0.
            ResetAnim("yc10");
            ResetAnim("yc5");
            setanitimeState("kaiguan1_" + (caozuoObj10 ? "10" : "5"), 0);
        }

    }
    private void toggle2(bool ison)
    {
        if (ison)
        {
            // Uses one clip for both objects, unlike toggles 1 and 3.
            setanitimeState("kaiguan2", GetAnimLength("kaiguan2"));
            sliderPointUp();
        }
        else
        {
            ResetAnim("yc10");
            ResetAnim("yc5");
            setanitimeState("kaiguan2", 0);
        }

    }
    private void toggle3(bool ison)
    {
        string k1 = "kaiguan3_" + (caozuoObj10 ? "10" : "5");
        if (ison)
        {
            setanitimeState(k1, GetAnimLength(k1));

            sliderPointUp();
        }
        else
        {
            ResetAnim("yc10");
            ResetAnim("yc5");
            setanitimeState("kaiguan3_" + (caozuoObj10 ? "10" : "5"), 0);
        }
       

    }

    /// <summary>
    /// Only when all three toggles are on, freezes yc10 or yc5 on its last frame, chosen by
    /// caozuoObj10.
    /// </summary>
    private void sliderPointUp()
    {
        if (kaiguan1.isOn && kaiguan3.isOn && kaiguan2.isOn)
        {
            if (caozuoObj10)          
                setanitimeState("yc10", GetAnimLength("yc10"));                         
            else            
                setanitimeState("yc5", GetAnimLength("yc5"));              
        }
    }
    #endregion



}
