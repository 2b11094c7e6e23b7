/*
 * Runs the engine page UI. ShowPage wires the buttons, and the principle path walks pzIndex
 * through six stages, each playing a model or clip and updating tip texts through SetPageInfo. The
 * assembly path slides RecttransForm in to show the part buttons, while EngineModeManager plays
 * the assembly clips and later calls pingzhuangComplete through its pzFinisd delegate once the
 * closing clip ends. OnBackEvent resets the index, the panel, the materials and PlaneController's
 * progress. Instance is a first-come singleton that EngineModeManager reads in its Start.
 */
using UnityEngine;
using jixie;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 发动机原理页面
/// </summary>
public class EngineMainUI1 : UIBaseMachine{
    /// <summary>
    /// Only the first Awake sets it; later instances leave it unchanged.
    /// </summary>
    public static EngineMainUI1 Instance;
    public Button btn_xiayibu, btn_zailaiyichi, btn_zanting, btn_zhijizuzhuang;
    public GameObject RecttransForm;
    public Button[] btn1;
    /// <summary>
    /// Btn_zanting toggles this label between the play text and the pause text.
    /// </summary>
    public Text text_donghua;
    /// <summary>
    /// Stage of the principle walkthrough to run next, from 0 to 5. Btn_xiayibu reads it and then
    /// increments it.
    /// </summary>
    public int pzIndex=0;
    public int jgIndex=0;
    /// <summary>
    /// Playback speed applied to each of the four principle clips in anim_yuanli, a quarter of
    /// normal speed.
    /// </summary>
    float speed = 0.25f;
    public int zzIndex=0;
    //是不是播放动画
    bool isPlay = true;
    public Animation anim_yuanli;
    bool ispingzhuang = false;
    public GameObject pingzhuang;
    public Button pingzhuangBtn, pzCsBtn;
    public GameObject wancheng;
    public EngineAnimaModelPlay engineAnimModePlay;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Removes the old listeners before adding new ones, so calling ShowPage more than once does
    /// not stack duplicate handlers.
    /// </summary>
    private void AddEvent()
    {
        btn_xiayibu.onClick.RemoveAllListeners();
        btn_xiayibu.onClick.AddListener(Btn_xiayibu);
        btn_zailaiyichi.onClick.RemoveAllListeners();
        btn_zailaiyichi.onClick.AddListener(Btn_zailaiyichi);
        btn_zanting.onClick.RemoveAllListeners();
        btn_zanting.onClick.AddListener(Btn_zanting);
        btn_zhijizuzhuang.onClick.RemoveAllListeners();
        btn_zhijizuzhuang.onClick.AddListener(Btn_zhijizhuzhuang);
        pingzhuangBtn.onClick.RemoveAllListeners();
        pingzhuangBtn.onClick.AddListener(PingzhuangBtn);
        pzCsBtn.onClick.RemoveAllListeners();
        pzCsBtn.onClick.AddListener(OnBackEvent);
    }

    /// <summary>
    /// Clears PlaneController progress and flicks the panel to x 2000 in 0.1 s. On completion it
    /// runs Assembly, which slides the panel back to 0, and plays '拆开' with the index 0 materials.
    /// Meanwhile wancheng shrinks to zero and rotation of the assembly model is enabled.
    /// </summary>
    void PingzhuangBtn()
    {
        PlaneController.Instance.OnRestData();
        RecttransForm.transform.DOLocalMoveX(2000, 0.1f).SetEase(Ease.InOutBack).OnComplete(()=> 
        {
            Assembly();
            EngineModeManager.Instance.PingZhuangModel("拆开", 0);
        });
        wancheng.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
        EngineModeManager.Instance.Despinning();
    }

    /// <summary>
    /// Reached through EngineModeManager.pzFinisd after the '合上' clip. It bounces the model and
    /// locks its rotation, then grows wancheng after a 0.7 s delay. backBtn is enabled again only
    /// when the 1 s scale finishes, because PingZhuangComplete disabled it.
    /// </summary>
    public void pingzhuangComplete()
    {
        EngineModeManager.Instance.piangzhuangAccomplis();
        wancheng.SetActive(true);
        wancheng.transform.DOScale(new Vector3(1, 1, 1), 1f).SetDelay(0.7f).OnComplete(() =>
        {
            backBtn.interactable = true;
        });
    }

    /// <summary>
    /// Does the same slide and shake as Assembly, and first plays '拆开' with the index 0 materials.
    /// The CancelInvoke inside PingZhuangModel drops any pending PlayInvoke callback.
    /// </summary>
    private void Btn_zhijizhuzhuang()
    {
        pingzhuang.SetActive(false);
        EngineModeManager.Instance.PingZhuangModel("拆开", 0);
        RecttransForm.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            for (int i = 0; i < btn1.Length; i++)
            {
                // Once the panel lands, shakes each part button horizontally by up to 100 units
                // for 0.6 s.
                btn1[i].transform.DOShakePosition(0.6f,new Vector3(100f,0,0));
            }
        });
    }
    /// <summary>
    /// 组装
    /// </summary>
    void Assembly()
    {
        pingzhuang.SetActive(false);
        RecttransForm.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            for (int i = 0; i < btn1.Length; i++)
            {
                btn1[i].transform.DOShakePosition(0.6f, new Vector3(100f, 0, 0));
            }
        });
    }


    /// <summary>
    /// 暂停按钮
    /// </summary>
    private void Btn_zanting()
    {
        //组装动画  正
        if (isPlay)
        {
            // Pausing cancels every pending Invoke on the manager and sets the Take clip's speed
            // to 0. Resuming calls PlayInvoke, which plays Take at speed 1 and runs Assembly after
            // the clip's full length.
            EngineModeManager.Instance.zuzhuangStop();
            text_donghua.text = "播放动画";
            isPlay = false;
        }
        else
        {
            EngineModeManager.Instance.PlayInvoke("Take", 1f, Assembly);
            text_donghua.text = "暂停动画";
            isPlay = true;
        }
    }
    private void Btn_zailaiyichi()
    {
        // Resets to stage 0 and runs it immediately, which leaves pzIndex at 1.
        pzIndex = 0;
        Btn_xiayibu();
        btn_zailaiyichi.gameObject.SetActive(false);
        btn_xiayibu.gameObject.SetActive(true);

    }
    private void Btn_xiayibu()
    {
        // Stays disabled until NexBtnTrue runs. Stage 5 schedules no NexBtnTrue; it hides this
        // button and shows btn_zailaiyichi instead.
        btn_xiayibu.interactable = false;
        // Example: the first click runs case 0 and leaves pzIndex at 1, and the sixth click runs
        // case 5 and leaves it at 6. After that, no case matches until pzIndex is reset.
        switch (pzIndex)
        {
            case 0:
                btn_zailaiyichi.gameObject.SetActive(false);
                btn_xiayibu.gameObject.SetActive(true);
                EngineModeManager.Instance.MainPlay();
                // Stage 0 waits 3 s before the next click is allowed, while clip stages wait 2.6
                // s.
                Invoke(nameof(NexBtnTrue), 3f);
                // Sends the stage number to the object named UIinterface. It does not fail if that
                // object has no playAniClip handler.
                UnityEngine.GameObject.Find("UIinterface").SendMessage("playAniClip", 0, SendMessageOptions.DontRequireReceiver);
                break;
            case 1:
                //播放第一个动画
                engineAnimModePlay.texiaoStop();
                anim_yuanli["进气"].speed = this.speed;
                anim_yuanli.Play("进气");
                Invoke(nameof(NexBtnTrue), 2.6f);
                UnityEngine.GameObject.Find("UIinterface").SendMessage("playAniClip", 1, SendMessageOptions.DontRequireReceiver);
                break;
            case 2:
                //播放第二个动画
                anim_yuanli["压气"].speed = this.speed;
                anim_yuanli.Play("压气");
                Invoke(nameof(NexBtnTrue), 2.6f);
                UnityEngine.GameObject.Find("UIinterface").SendMessage("playAniClip", 2, SendMessageOptions.DontRequireReceiver);
                break;
            case 3:
                //播放第三个动画
                anim_yuanli["燃烧"].speed = this.speed;
                anim_yuanli.Play("燃烧");
                Invoke(nameof(NexBtnTrue), 2.6f);
                UnityEngine.GameObject.Find("UIinterface").SendMessage("playAniClip", 3, SendMessageOptions.DontRequireReceiver);
                break;
            case 4:
                //播放第四个动画
                anim_yuanli["排气"].speed = this.speed;
                anim_yuanli.Play("排气");
                UnityEngine.GameObject.Find("UIinterface").SendMessage("playAniClip", 4, SendMessageOptions.DontRequireReceiver);
                Invoke(nameof(NexBtnTrue), 2.6f);
                break;
            case 5:
                btn_zailaiyichi.gameObject.SetActive(true);
                btn_xiayibu.gameObject.SetActive(false);
                EngineModeManager.Instance.MainPlay();
                UnityEngine.GameObject.Find("UIinterface").SendMessage("playAniClip", 5, SendMessageOptions.DontRequireReceiver);
                break;
        }
        // Shows the tips for the stage that just ran, before the increment, so the index passed
        // here runs from 0 to 5.
        SetPageInfo(UIPageType.原理, pzIndex);
        pzIndex++;
    }
    public void NexBtnTrue()
    {
        btn_xiayibu.interactable = true;
    }
    public override void ShowPage()
    {
        base.ShowPage();
        AddEvent();
    }
    public override void HidePage()
    {
        base.HidePage();
    }
    /// <summary>
    /// Resets pzIndex and flicks the panel out to x 2000. It also shows pingzhuang, restarts the
    /// main engine, puts back the taken-apart materials through ModeBack, hides wancheng, clears
    /// PlaneController progress, stops effects and unlocks model rotation.
    /// </summary>
    public override void OnBackEvent()//返回按钮点击事件
    {
        base.OnBackEvent();
        pzIndex = 0;
        RecttransForm.transform.DOLocalMoveX(2000, 0.1f).SetEase(Ease.InOutBack);
        pingzhuang.SetActive(true);
        EngineModeManager.Instance.MainPlay();
        EngineModeManager.Instance.ModeBack();
        wancheng.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
        PlaneController.Instance.OnRestData();
        engineAnimModePlay.texiaoStop();
        EngineModeManager.Instance.Despinning();
    }
    /// <summary>
    /// Shows the assembly model, hides the main one and plays Take. Assembly slides in the part
    /// buttons once Take's length has elapsed.
    /// </summary>
    public override void OnExperimentEvent()//实验按钮点击事件     
    {
        base.OnExperimentEvent();
        EngineModeManager.Instance.zuzhuang.SetActive(true);
        EngineModeManager.Instance.MainModel.SetActive(false);
        EngineModeManager.Instance.PlayInvoke("Take", 1f, Assembly);
    }
    public override void OnPrincipleEvent()//原理按钮点击事件   
    {
        // Starts the principle walkthrough from stage 0.
        base.OnPrincipleEvent();
        pzIndex = 0;
        Btn_xiayibu();
    }
    /// <summary>
    /// Stops effects, resets jgIndex and shows the first structure tip. It then hides fadongji 1
    /// and 2, stops anim_MainModel and moves every game_Jiegou part back to its local origin.
    /// </summary>
    public override void OnStructEvent()//解剖按钮点击事件     
    {
        engineAnimModePlay.texiaoStop();
        base.OnStructEvent();
        jgIndex = 0;
        SetPageInfo(UIPageType.结构, jgIndex);
        EngineModeManager.Instance.jiantouVanish();
        EngineModeManager.Instance.BackStructure();
    }
    /// <summary>
    /// Prefixes two U+3000 ideographic spaces as a first-line indent. _index selects from the
    /// page's describe and topTips arrays, so it must be within their lengths. On the principle
    /// page, tip 1 receives describe and tip 0 receives topTips.
    /// </summary>
    public override void SetPageInfo(UIPageType _pageType, int _index)
    {
        base.SetPageInfo(_pageType, _index);
        switch (_pageType)
        {
            case UIPageType.结构:
                structPageTips[0].text = "\u3000\u3000" + pagesDic[UIPageType.结构].describe[_index];
                break;
            case UIPageType.原理:
                principlePageTips[1].text = "\u3000\u3000" + pagesDic[UIPageType.原理].describe[_index];
                principlePageTips[0].text = "\u3000\u3000" + pagesDic[UIPageType.原理].topTips[_index];
                break;
        }
    }


}
