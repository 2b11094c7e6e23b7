/*
 * Runs a staged lesson with an introduction, a concept walkthrough stepped by ClickBtnRight and
 * ClickBtnLeft, and an app mode. In app mode a high or low position is chosen and one of three
 * buttons launches a clip family. Concept steps mostly pin the previous clip at its end and
 * schedule the next with delayPlayAni, and StopAllCoroutines cancels schedules made by earlier
 * steps. Each finished launch adds its clip name to caozuoHistory. checkAniHistory then sends
 * message 3030 with 1 or 0 depending on which name combinations are present.
 */
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    public class GeopotentialController : PhysicsCharacterBase
    {
        public Sprite[] pointSprites;
        public GameObject changjing1;
        public GameObject shiyanqicai2;
        public GameObject desk;
        public GameObject xijie;
        public GameObject xiaoqiu1;
        public GameObject xiaoqiu1_2;
        public GameObject xiaoqiu2;
        public GameObject zhongliqi;
        public GameObject caozuoUI;
        public GameObject gaoduuibtn;
        public GameObject gaodu_highuibtn;
        public GameObject gaodu_lowuibtn;
        public GameObject qiu1uibtn;
        public GameObject qiu2uibtn;
        public GameObject qiu3uibtn;
        /// <summary>
        /// True while gaoduExtendUIbg is scaled open; flipped by gaoduBtnClick.
        /// </summary>
        bool isgaoduUIExtend;
        Transform gaoduExtendUIbg;
        /// <summary>
        /// Chooses the "gao" or "di" suffix of the launch clip; set only when shangsheng actually
        /// plays, and cleared by InitScene.
        /// </summary>
        bool isOnHighPosition;


    protected override void ClickBtnRight(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.App:
                ClickApp();
                break;
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        // Cancels conceptstep1 so its staggered reveal does not replay show tweens
                        // on objects already shown here.
                        StopAllCoroutines();
                        SetObjActive(zhongliqi, true);
                        SetObjActive(xiaoqiu1, true);
                        SetObjActive(xiaoqiu1_2, true);
                        SetObjActive(xiaoqiu2, true);
                        SetObjActive(xijie, true);
                        // yanshi2 starts 7 s after entering the step; later steps stop this wait
                        // with StopAllCoroutines.
                        StartCoroutine(delayPlayAni("yanshi2",7));
                        break;
                    case 2:
                        StopAnim("yanshi2");
                        StopAllCoroutines();
                        PlayAnim("yanshi3",0.36f);
                        break;
                    case 3:
                        // Pins yanshi3 at its end so the step opens on its finished pose, then
                        // yanshi4 follows after 4.2 s.
                        setanitimeState("yanshi3",GetAnimLength("yanshi3"));
                        StartCoroutine(delayPlayAni("yanshi4", 4.2f));
                        break;
                    case 4:
                        StopAllCoroutines();
                        setanitimeState("yanshi4",GetAnimLength("yanshi4"));
                        StopAnim("yanshi4");
                        StartCoroutine(delayPlayAni("yanshi5", 2.5f));
                        break;
                    case 5:
                        StopAllCoroutines();
                        setanitimeState("yanshi5",GetAnimLength("yanshi5"));
                        StopAnim("yanshi5");
                        PlayAnim("yanshi6", 0.36f);
                        break;
                }
                break;
        }
    }

    protected override void ClickBtnLeft(BtnState btnState, int progress)
    {
        switch (btnState)
        {
            case BtnState.Introduce:
                ClickIntroduce();
                DOShowCharacter(1, 0.5f);
                break;
            case BtnState.Concept:
                switch (progress)
                {
                    case 0:
                        ClickConcept();
                        break;
                    case 1:
                        // Going back from step 2 stops yanshi3 and resets yanshi2, so yanshi2
                        // replays after the same 7 s delay as the forward path.
                        StopAnim("yanshi3");
                        ResetAnim("yanshi2");
                        StartCoroutine(delayPlayAni("yanshi2",7));
                        break;
                    case 2:
                        StopAllCoroutines();
                       StopAnim("yanshi4");
                        PlayAnim("yanshi3",0.36f);
                        break;
                    case 3:
                        // Cancels the pending yanshi5 start and resets yanshi4 and yanshi5 so
                        // yanshi4 replays after 4.2 s as it does going forward.
                        StopAllCoroutines();
                        StopAnim("yanshi5");
                        ResetAnim("yanshi5");
                        ResetAnim("yanshi4");
                        StartCoroutine(delayPlayAni("yanshi4",4.2f));
                        break;
                    case 4:
                       StopAnim("yanshi6");
                       ResetAnim("yanshi5");
                        StartCoroutine(delayPlayAni("yanshi5",2.5f));
                        break;
                }
                break;
        }
    }
    protected override void ClickIntroduce()
    {
        InitScene();
        PlayAnim("start",0.36f);
        SetObjActive(changjing1, true);
    }
    /// <summary>
    /// conceptstep1 brings in the apparatus in stages instead of showing it at once as ClickApp
    /// does.
    /// </summary>
    protected override void ClickConcept()
    {
        InitScene();
        SetObjActive(shiyanqicai2,true);
        SetObjActive(desk,true);
        StartCoroutine(conceptstep1());
        DOShowCharacter(1, 0.5f);
    }
    protected override void ClickApp()
    {
        InitScene();
        SetObjActive(shiyanqicai2, true);
        SetObjActive(desk, true);
        SetObjActive(xijie, true);
        SetObjActive(zhongliqi,true);
        SetObjActive(xiaoqiu1,true);
        SetObjActive(xiaoqiu1_2,true);
        SetObjActive(xiaoqiu2,true);
        SetObjActive(caozuoUI,true);
        SetObjActive(gaoduuibtn,true);
        DOShowCharacter(1, 0.5f);
    }

    protected override void OpenAnimEnd()
    {
        ClickIntroduce();
    }
    protected override void OnStart()
    {
        gaoduExtendUIbg = gaoduuibtn.transform.Find("bg");
        gaoduuibtn.GetComponent<Button>().onClick.AddListener(gaoduBtnClick);
        gaodu_highuibtn.GetComponent<Button>().onClick.AddListener(shangshengBtnClick);
        gaodu_lowuibtn.GetComponent<Button>().onClick.AddListener(xiajiangBtnClick);
        // The lambdas pass "1", "2" or "3", which become the prefix of the launch clip name in
        // startQiuDonghua.
        qiu1uibtn.GetComponent<Button>().onClick.AddListener(()=> xiaoqiuclick("1"));
        qiu2uibtn.GetComponent<Button>().onClick.AddListener(() => xiaoqiuclick("2"));
        qiu3uibtn.GetComponent<Button>().onClick.AddListener(() => xiaoqiuclick("3"));
        InitScene();
        SetObjActive(changjing1, true);
    }

    void InitScene()
    {
        SetObjActive(xijie,false);
        SetObjActive(changjing1, false);
        SetObjActive(shiyanqicai2, false);
        SetObjActive(zhongliqi, false);
        SetObjActive(xiaoqiu1, false);
        SetObjActive(xiaoqiu1_2, false);
        SetObjActive(xiaoqiu2, false);
        SetObjActive(desk,false);
        SetObjActive(caozuoUI,false);
        SetObjActive(gaoduuibtn,false);
        StopAllAnim();
        StopAllCoroutines();
        ResetAllAnim();
        ResetAnim("start");
        CancelInvoke();
        isOnHighPosition = false;
        // A fresh list means combinations tried before a mode change no longer count toward
        // message 3030.
        caozuoHistory = new List<string>();
    }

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
    /// Plays aniname at speed 0.36 after delayS seconds; as a coroutine, it is dropped by any later
    /// StopAllCoroutines before it fires.
    /// </summary>
    IEnumerator delayPlayAni(string aniname,float delayS)
    {
        yield return new WaitForSeconds(delayS);
        PlayAnim(aniname,0.36f);
    }
    /// <summary>
    /// Reveals zhongliqi at 15 s, xiaoqiu1 at 16 s, xiaoqiu1_2 at 17 s and xiaoqiu2 at 20 s after
    /// the concept starts, each object after the first with a show tween.
    /// </summary>
    IEnumerator conceptstep1()
    {
        yield return new WaitForSeconds(15);
        float time = 1;
        SetObjActive(zhongliqi,true);
        yield return new WaitForSeconds(time);
        SetObjActive(xiaoqiu1, true);
        DOShowCharacter(xiaoqiu1.transform, 1, 0.5f);
        yield return new WaitForSeconds(time);
        SetObjActive(xiaoqiu1_2, true);
        DOShowCharacter(xiaoqiu1_2.transform, 1, 0.5f);
        yield return new WaitForSeconds(3f);
        SetObjActive(xiaoqiu2, true);
        DOShowCharacter(xiaoqiu2.transform, 1, 0.5f);

    }
    /// <summary>
    /// Scales gaoduExtendUIbg to 0 or 1 over 0.4 s and flips isgaoduUIExtend every time it is
    /// called.
    /// </summary>
    void gaoduBtnClick()
    {
        if (isgaoduUIExtend)
        {
            DOScale(gaoduExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);

        }
        else
        {
            DOScale(gaoduExtendUIbg, 1, 0.4f)?.SetEase(Ease.InBack);
        }
        isgaoduUIExtend = !isgaoduUIExtend;
    }

    /// <summary>
    /// Clip names of completed launches, such as "2gao"; duplicates are kept, but checkAniHistory
    /// only tests which names are present.
    /// </summary>
    List<string>  caozuoHistory = new List<string>();
    /// <summary>
    /// Ignored while shangsheng plays or when already high. The two indicator images swap between
    /// pointSprites[1] and [0] to mark the selection, so pointSprites needs at least two entries.
    /// </summary>
    void shangshengBtnClick()
    {
        if (!IsPlaying("shangsheng") && isOnHighPosition == false)
        {
            PlayAnim("shangsheng",1);
            gaodu_highuibtn.transform.Find("L1Img").GetComponent<Image>().sprite = pointSprites[1];
            gaodu_lowuibtn.transform.Find("L2Img").GetComponent<Image>().sprite = pointSprites[0];
            isOnHighPosition = true;
        }
    }
    /// <summary>
    /// Reverses the rise by playing shangsheng backward at -1 from its last frame, and applies the
    /// same play and position guards as the rise.
    /// </summary>
    void xiajiangBtnClick()
    {
        if (!IsPlaying("shangsheng") && isOnHighPosition == true)
        {
            SetAnimTime("shangsheng",GetAnimLength("shangsheng"));
            PlayAnim("shangsheng", -1);
            gaodu_highuibtn.transform.Find("L1Img").GetComponent<Image>().sprite = pointSprites[0];
            gaodu_lowuibtn.transform.Find("L2Img").GetComponent<Image>().sprite = pointSprites[1];
            isOnHighPosition = false;
        }
    }
    /// <summary>
    /// Closes the open position panel before launching so it does not stay over the animation.
    /// </summary>
    void xiaoqiuclick(string qiuname)
    {
        if (isgaoduUIExtend)
        {
            gaoduBtnClick();
        }
        StartCoroutine(startQiuDonghua(qiuname));
    }

    /// <summary>
    /// Builds the clip name from the prefix and the position, for example "2" with high gives
    /// "2gao" and the reset clip "2gaofuwei". caozuoUI stays hidden for the whole run, so no second
    /// launch or position change can start midway. The name is recorded only after the forward clip
    /// ends, followed by a 3 s pause before the reset clip.
    /// </summary>
    IEnumerator startQiuDonghua(string qiuname)
    {
        SetObjActive(caozuoUI, false);
        string aniname = "";
        string haiyuanName = "";
        if (isOnHighPosition == true)
        {
            aniname = qiuname + "gao";
            
        }
        else
        {
            aniname = qiuname + "di";
   
        }
        haiyuanName = aniname + "fuwei";
        PlayAnim(aniname, 1);
        yield return new WaitForSeconds(GetAnimLength(aniname));
        caozuoHistory.Add(aniname);
        checkAniHistory();
        yield return new WaitForSeconds(3);
        PlayAnim(haiyuanName, 1);
        yield return new WaitForSeconds(GetAnimLength(haiyuanName));
        SetObjActive(caozuoUI, true);
    }

    /// <summary>
    /// Sends 1 when one prefix has both "gao" and "di" entries, and 0 when two different prefixes
    /// share a suffix. Both can fire in one call: ["1gao", "1di", "3gao"] sends 1 and then 0,
    /// ["1gao", "1di"] sends only 1, and ["1gao", "2gao"] sends only 0.
    /// </summary>
    void checkAniHistory()
    {
        bool isYiGao = false;
        bool isYiDi = false;
        bool isErGao = false;
        bool isErDi = false;
        bool isSanDi = false;
        bool isSanGao = false;
        foreach (var item in caozuoHistory)
        {
            if (item == "1gao")
            {
                isYiGao = true;
            }
            if (item == "2gao")
            {
                isErGao = true;
            }
            if (item == "3gao")
            {
                isSanGao = true;
            }
            if (item == "3di")
            {
                isSanDi = true;
            }
            if (item == "2di")
            {
                isErDi = true;
            }
            if (item == "1di")
            {
                isYiDi = true;
            }
        }
        if ((isYiGao && isYiDi) || (isErGao && isErDi) || (isSanGao && isSanDi))
        {
            SendIntMsg(3030, 1);
        }
        if ((isYiGao && (isErGao || isSanGao)) || (isErGao && isSanGao) || (isYiDi && (isErDi || isSanDi)) || (isErDi && isSanDi))
        {
            SendIntMsg(3030, 0);
        }
    }
}
