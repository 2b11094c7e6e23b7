/*
 * Runs a short quiz in a popup. initData resets the state for one attempt and shows the first
 * question. An option click reaches ItemClick, which records the choice and plays a right or wrong
 * sound and star animation; after a delay, aniEnd either shows the next question or fills the
 * result page and submits all choices. The arrow buttons revisit answered questions in review
 * mode, the explanation panel shows the right option, and each question's audio is streamed with
 * UnityWebRequest. The navigation and scoring code assume three questions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ExamView : MonoBehaviour
{
    public AudioClip examOverClip;
    public AudioClip examErrorClip;
    public AudioClip examRightClip;
    public AudioClip exam0Clip;
    public AudioClip exam1Clip;
    public AudioClip exam2Clip;
    public AudioClip exam3Clip;
    public AudioSource player;
    public Button digExitBtn;
    public GameObject exitDig;
    public Button examBtn;
    public Button closebtn;
    public Toggle[] btnStarsTg;
    public Transform bg;
    public Text questionText;
    public Text title;
    public Text progressText;
    public Slider progressSlider;
    public ExamQuestionGalleryView questionGalleryView;
    public ExamPicOptionView picView;
    public ExamTextOptionView textViewShort;
    public ExamTextOptionView textViewMid;
    public ExamTextOptionView textViewLong;
    /// <summary>
    /// The exam being answered. setBtnStar and updateExamData assign it; initData never does.
    /// </summary>
    ExamBean mdata;
    public Animation starAni;

    public GameObject resultPage;
    public GameObject question_top;
    public GameObject question_content;
    public Text resultPageTitleText;
    public Text resultPageMiaoshuText;
    public Image resultScoreImage;
    public Sprite[] startImgs;
    //重新组卷还有退出答题事件
    public Button backformResultBtn;
    public Button resetBtn;

    //做题向前向后跳转
    public Button leftArrowBtn;
    public Button rightArrowBtn;
    //解析界面
    public Button jiexiBtn;
    public Button jiexibackBtn;
    public Text jiexiheaderText;
    public Text jiexidaanText;
    public Text jiexiText;
    public GameObject jiexiObj;
    public Transform jiexiBg;

    public RectTransform marginLayout;
    public ContentSizeFitter mainfitter;

    public GameObject progress;  // 加载条

    bool answerHasCommit; //当前试题是否已经回答并提交服务器

    /// <summary>
    /// Chosen option ids in answer order. Index i belongs to question i, and the arrows and
    /// explanation panel read it back with curIndex.
    /// </summary>
    List<int> historycheckedOPtionId;
    /// <summary>
    /// Zero-based index of the question on screen; rightBtnClick keeps it at most 2.
    /// </summary>
    int curIndex;
    int rightCount;

    /// <summary>
    /// Maps each question id to the chosen option's sequence string. It is sent in one batch once
    /// the last answer is in.
    /// </summary>
    Dictionary<int, string> userSelectData;
    /// <summary>
    /// The audio request in flight, if any. Replacing or clearing it makes a waiting playAudio
    /// coroutine give up.
    /// </summary>
    UnityWebRequest uwr;


    void Start()
    {        
        digExitBtn.onClick.AddListener(()=> 
        {
            exitDig.SetActive(false);
            openExamView(false);
        });
        examBtn.onClick.AddListener(() =>
        {
            updateExamData(() =>
            {
                openExamView(true);
            });                        
        });

      


        closebtn.onClick.AddListener(()=> {

            // With fewer than three answers, closing asks for confirmation first; digExitBtn then
            // closes the popup.
            if (historycheckedOPtionId.Count < 3)
            {
                exitDig.SetActive(true);
                return;
            }

            openExamView(false);
        });


        backformResultBtn.onClick.AddListener(() => {
            showResultPage(false);
            jiexiBtn.gameObject.SetActive(true);
        });


        //重置从服务器拉取
        resetBtn.onClick.AddListener(() => { updateExamData(null); });

        leftArrowBtn.onClick.AddListener(leftBtnClick);
        rightArrowBtn.onClick.AddListener(rightBtnClick);
        jiexiBtn.onClick.AddListener(jiexiBtnClick);
        jiexibackBtn.onClick.AddListener(jiexiBackBtnClick);
    }

  

    void ItemClick(int questionid, int id, bool isright, string selectSeq)
    {
        PublicFunction.Log("questionid:" + questionid + "   id:" + id);

        QuestionItem nextQuestion = null;

        //记录答过的条目，便于前一题和后一题
        historycheckedOPtionId.Add(id);
        //记录服务器要提交的数据 选项顺序号
        userSelectData.Add(questionid, selectSeq);
        // Finds the question after the answered one by its id; it stays null for the last
        // question, which makes aniEnd show the results. The Dictionary.Add above throws if the
        // same question id is recorded twice in one attempt.
        for (int i = 0; i < mdata.questionList.Count; i++)
        {
            if (questionid == mdata.questionList[i].questionId)
            {
                if (i + 1 < mdata.questionList.Count)
                {
                    nextQuestion = mdata.questionList[i + 1];
                }
            }
        }
         
        //是否是正确结果
        if (isright)
        {
            player.PlayOneShot(examRightClip);
            rightCount++;
            // The star animation chosen depends on the slider value 0, 1 or 2. This file never
            // raises that value itself; it only resets it to 0 in initData.
            if (progressSlider.value == 0)
            {
                starAni.Play("examstar1");
                // Waits for the clip's length, so the next question appears only after the star
                // animation ends.
                StartCoroutine(aniEnd(starAni.GetClip("examstar1").length, nextQuestion));
            }
            if (progressSlider.value == 1)
            {
                starAni.Play("examstar2");
                StartCoroutine(aniEnd(starAni.GetClip("examstar2").length, nextQuestion));
            }
            if (progressSlider.value == 2)
            {
                starAni.Play("examstar3");
                StartCoroutine(aniEnd(starAni.GetClip("examstar3").length,nextQuestion));
            }
        }
        else
        {
            player.PlayOneShot(examErrorClip);
            // A wrong answer waits a fixed 2 seconds before moving on.
            StartCoroutine(aniEnd(2,nextQuestion));
        }
    }

    /// <summary>
    /// Runs after the feedback delay. When there is a next question, it shows that question
    /// unanswered and advances curIndex; otherwise it finishes the attempt.
    /// </summary>
    System.Collections.IEnumerator aniEnd(float time,QuestionItem nextQuestion)
    {
        yield return new WaitForSeconds(time);


        if (nextQuestion != null)
        {
            fillExamView(nextQuestion,false,0);
            curIndex++;
        }
        else
        {
            //填写计分页
            setResultPage();
            showResultPage(true);

            //提交答案
            UserWebRequestModel.examCommit(mdata.questionList[0].examId, userSelectData, null);
            // The exam id comes from the first question. Setting this flag makes the next
            // updateExamData fetch a new paper instead of replaying this one.
            answerHasCommit = true;

            //不同答题的声音提示  star替换
            setBtnStar(rightCount,mdata);
            // The closing sound depends on the number of correct answers from 0 to 3; any other
            // count plays nothing.
            switch (rightCount)
            {
                case 0: player.PlayOneShot(exam0Clip); break;
                case 1: player.PlayOneShot(exam1Clip); break;
                case 2: player.PlayOneShot(exam2Clip); break;
                case 3: player.PlayOneShot(exam3Clip); break;
            }

            rightArrowBtn.gameObject.SetActive(true);
        }

        progressText.text = progressSlider.value + "";
        // Once past the first question, the left arrow is shown so earlier answers can be
        // reviewed.
        if (curIndex > 0)
        {
            leftArrowBtn.gameObject.SetActive(true);
        }
    }

    void showResultPage(bool show)
    {
        question_top.SetActive(!show);
        question_content.SetActive(!show);
        resultPage.SetActive(show);
        if (show)
        {
            stopCurAudio();
            // The score image pops in from zero to full size with a bounce over 0.5 seconds.
            resultScoreImage.transform.localScale = new Vector3(0, 0, 0);
            resultScoreImage.transform.DOScale(1, 0.5f).SetEase(Ease.OutBounce);
        }
    }

    void setResultPage()
    {
        // The slider value, truncated to an int, picks the sprite, so startImgs needs entries for
        // 0 to 3 stars.
        resultScoreImage.sprite = startImgs[(int)progressSlider.value];

        if (progressSlider.value == 0)
        {
            resultPageMiaoshuText.text = "题可能认识我，但我并不认识题~";
        }
        if (progressSlider.value == 1)
        {
            resultPageMiaoshuText.text = "答题尚未成功，同志仍需努力~";
        }
        if (progressSlider.value == 2)
        {
            resultPageMiaoshuText.text = "成功往往就差小小的一步~";
        }
        if (progressSlider.value == 3)
        {
            resultPageMiaoshuText.text = "无敌，是多么多么的寂寞~";
        }
    }

    /// <summary>
    /// Clears the answers, index and counters and hides the arrows and explanation button. With
    /// null data, it hides the exam button and closes the popup instead.
    /// </summary>
    public void initData(ExamBean data)
    {
        //缓存集合数据初始化
        historycheckedOPtionId = new List<int>();
        userSelectData = new Dictionary<int, string>();
        curIndex = 0;
        rightCount = 0;
        leftArrowBtn.gameObject.SetActive(false);
        rightArrowBtn.gameObject.SetActive(false);
        jiexiBtn.gameObject.SetActive(false);

        if (data != null)
        {
            showResultPage(false);
            shouJiexiPage(false);
            progressSlider.value = 0;
            progressText.text = "0";

            // Rewinds all three star animations to their first frame, so stars from an earlier
            // attempt disappear.
            setanitimeState("examstar3", 0);
            setanitimeState("examstar2", 0);
            setanitimeState("examstar1", 0);

            title.text = data.productName;
            resultPageTitleText.text = data.productName;

            fillExamView(data.questionList[0],false,0);
            examBtn.gameObject.SetActive(true);
        }
        else
        {
            examBtn.gameObject.SetActive(false);
            openExamView(false);
        }
    }



    /// <summary>
    /// Poses an animation at a given time without letting it run. It samples the clip once at
    /// curtime, then disables the state so the pose stays frozen.
    /// </summary>
    void setanitimeState(string aniname ,float curtime)
    {
        starAni.Play(aniname);
        starAni[aniname].time = curtime;
        starAni[aniname].enabled = true;
        starAni.Sample();
        starAni[aniname].enabled = false;
        starAni[aniname].time = curtime;
    }

    /// <summary>
    /// Also stores data as the current exam. A score of 1 to 3 turns on that many toggles from the
    /// start of btnStarsTg, and any other score leaves all of them off, so btnStarsTg needs at
    /// least three entries.
    /// </summary>
    public void setBtnStar(int score, ExamBean data)
    {
        mdata = data;
        if (data == null)
        {
            examBtn.gameObject.SetActive(false);
        }
        else
        {
            examBtn.gameObject.SetActive(true);
        }

        foreach (var item in btnStarsTg)
        {
            item.isOn = false;
        }
        if (score != 0)
        {
            if (score == 1)
            {
                btnStarsTg[0].isOn = true;
            }

            if (score == 2)
            {
                btnStarsTg[0].isOn = true;
                btnStarsTg[1].isOn = true;
            }

            if (score == 3)
            {
                btnStarsTg[0].isOn = true;
                btnStarsTg[1].isOn = true;
                btnStarsTg[2].isOn = true;
            }
        }
    }

    void openExamView(bool open)
    {
        if (open)
        {
            bg.gameObject.SetActive(true);
            bg.GetChild(0).localScale = new Vector3(0, 0, 0);
            // The panel grows from nothing to 0.8 scale with an overshoot over 0.5 seconds.
            bg.GetChild(0).DOScale(0.8f, 0.5f).SetEase(Ease.OutBack);


            if(MgrSingletonBase<AudioMgr>.Instance)
            {
                // Global sound effects are muted and stopped while the exam is open, and closing
                // restores them at volume 1.
                MgrSingletonBase<AudioMgr>.Instance.SetAllEffectVolume(0);
                MgrSingletonBase<AudioMgr>.Instance.StopAllEffectMusic();
            }
            
        }
        else
        {
            stopCurAudio();
            // The panel is hidden and effects are restored only when the shrink tween completes,
            // so the close animation stays visible.
            bg.GetChild(0).DOScale(0f, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                bg.gameObject.SetActive(false);
                if(MgrSingletonBase<AudioMgr>.Instance)
                {
                    MgrSingletonBase<AudioMgr>.Instance.SetAllEffectVolume(1);
                    MgrSingletonBase<AudioMgr>.Instance.PlayCurrentUIEffectMusic(true);
                }                
            });
        }
    }

    void fillExamView(QuestionItem data, bool replay, int checkedid)
    {
        questionText.text = data.questionStr;
        questionGalleryView.initGalleryView(data.picUrls);
        setTypeShow(ansyleQuestionType(data, replay, checkedid));
        // Invoke names the method as a string, so renaming refresh silently stops this layout
        // rebuild, which runs 0.1 seconds later.
        Invoke("refresh", 0.1f);


        // Only URLs starting with http start audio; anything else stops the previous question's
        // sound.
        if (!string.IsNullOrEmpty(data.audioUrl) && data.audioUrl.StartsWith("http"))
        {
            StartCoroutine(playAudio(data.audioUrl));
        }
        else
        {
            stopCurAudio();
        }
    }

    /// <summary>
    /// Fills one of four option layouts and returns its number: 0 when any option has an image,
    /// otherwise 1 when no text exceeds 12 characters, 2 when some exceed 12 but none exceed 24,
    /// and 3 when any exceeds 24. For example, texts of length 5 and 15 with no images give 2.
    /// </summary>
    int ansyleQuestionType(QuestionItem data, bool replay, int checkedid)
    {
        bool haspic = false;
        bool haschar = false;
        bool charMid = false;
        foreach (var item in data.optionList)
        {
            if (!string.IsNullOrEmpty(item.imgUrl)) haspic = true;
            if (item.content.Length > 12)
            {
                haschar = true;
                if (item.content.Length > 24)
                    charMid = true;
            }
        }

        if (haspic)
        {
            picView.init(data.optionList, ItemClick, replay, checkedid);
            return 0;
        }

        if (!haschar)
        {
            textViewShort.init(data.optionList, ItemClick, replay, checkedid);
            return 1;
        }

        if (!charMid)
        {
            textViewMid.init(data.optionList, ItemClick, replay, checkedid);
            return 2;
        }       

        textViewLong.init(data.optionList, ItemClick, replay, checkedid);

        return 3;
    }


    void setTypeShow(int type)
    {
        // The image layout gets a margin height of 40; the text layouts get 10.
        if(type==0)
        {
            marginLayout.sizeDelta=new Vector2(marginLayout.sizeDelta.x,40);
        }
        else
        {
            marginLayout.sizeDelta = new Vector2(marginLayout.sizeDelta.x, 10);
        }
        PublicFunction.Log("type: " + type);
        picView.gameObject.SetActive(type == 0);
        textViewShort.gameObject.SetActive(type == 1);
        textViewMid.gameObject.SetActive(type == 2);
        textViewLong.gameObject.SetActive(type == 3);
    }

    /// <summary>
    /// Steps back to the previous question and shows it in review mode with the option recorded at
    /// that index.
    /// </summary>
    void leftBtnClick()
    {
        shouJiexiPage(false);
        curIndex--;
        if (curIndex <= 0)
        {
            leftArrowBtn.gameObject.SetActive(false);
        }

        rightArrowBtn.gameObject.SetActive(true);
        fillExamView(mdata.questionList[curIndex], true, historycheckedOPtionId[curIndex]);

        jiexiBtn.gameObject.SetActive(true);
    }
    /// <summary>
    /// Moving past the third question opens the result page and pins curIndex at 2, so a left click
    /// returns to the third question.
    /// </summary>
    void rightBtnClick()
    {
        shouJiexiPage(false);
        curIndex++;
        //如果越界，则显示结果页
        if (curIndex == 3)
        {
            rightArrowBtn.gameObject.SetActive(true);
            leftArrowBtn.gameObject.SetActive(true);
            curIndex = 2;
            showResultPage(true);
            return;
        }

        // The right arrow hides on the last question, or when the next question has not been
        // answered yet, so unanswered questions cannot be skipped past.
        if (curIndex >= 2 || historycheckedOPtionId.Count <= curIndex) rightArrowBtn.gameObject.SetActive(false);
        
        // On the last question with all three answered, the arrow stays visible and leads to the
        // result page.
        if(curIndex==2 && historycheckedOPtionId.Count==3)
        {
            rightArrowBtn.gameObject.SetActive(true);
        }
        
        leftArrowBtn.gameObject.SetActive(true);

        // An unanswered question is shown fresh with the explanation button hidden; an answered
        // one is shown in review mode with its recorded option.
        if (historycheckedOPtionId.Count <= curIndex)
        {
            fillExamView(mdata.questionList[curIndex], false, 0);
            jiexiBtn.gameObject.SetActive(false);
        }
        else
        {
            fillExamView(mdata.questionList[curIndex], true, historycheckedOPtionId[curIndex]);
            jiexiBtn.gameObject.SetActive(true);
        }
    }


    void jiexiBtnClick()
    {
        jiexiBtn.gameObject.SetActive(false);
        shouJiexiPage(true);

        jiexiheaderText.text = "";
        jiexidaanText.text = "";
        jiexiText.text = "";

        // The Y scale snaps to 0 and grows to 1 over 0.5 seconds, and the texts are filled only
        // when that growth completes.
        jiexiBg.DOScaleY(0,0);
        jiexiBg.DOScaleY(1, 0.5f).OnComplete
        (() => 
        {
            // If several options are flagged right, the last one wins; with none, only the
            // explanation text is filled.
            optionItem rightoption = null;
            foreach (var item in mdata.questionList[curIndex].optionList)
            {
                if (item.isrightChose)
                {
                    rightoption = item;
                }
            }

            if (rightoption != null)
            {
                jiexidaanText.text = "答案：" + rightoption.xuanxiang;
                // Compares the option id recorded for this question with the right one to choose
                // the green or red header.
                if (historycheckedOPtionId[curIndex] == rightoption.id)
                {
                    jiexiheaderText.color = new Color(0.5272656f, 1f, 0.2313725f, 1f);
                    jiexiheaderText.text = "恭喜您答对了";
                  
                }
                else
                {
                    jiexiheaderText.color = new Color(1f, 0.2313726f, 0.2313726f, 1f);
                    jiexiheaderText.text = "很遗憾，您答错了！";
                   
                }
            }

            jiexiText.text = "试题解析:\n　　" + mdata.questionList[curIndex].answerExplain;
        });
    }

    void shouJiexiPage(bool show)
    {
        progressSlider.gameObject.SetActive(!show);
        question_content.SetActive(!show);
        jiexiObj.SetActive(show);
    }
 
    void jiexiBackBtnClick()
    {
        shouJiexiPage(false);
        jiexiBtn.gameObject.SetActive(true);
    }


    /// <summary>
    /// Each call stores its own request in uwr. After the download, a mismatch means a newer call
    /// or stopCurAudio took over, so this call exits without playing. The clip is decoded as MPEG,
    /// and errors are only logged.
    /// </summary>
    IEnumerator playAudio(string url)
    {
        stopCurAudio();

        uwr = new UnityWebRequest(url);
        PublicFunction.Log("play exam audio:" + url);
        DownloadHandlerAudioClip downloadAudioClip = new DownloadHandlerAudioClip(url, AudioType.MPEG);
        uwr.downloadHandler = downloadAudioClip;
        UnityWebRequest request = uwr;
        yield return request.SendWebRequest();
        if (uwr != request) yield break;

        AudioClip audioClip = null;
        string errorStr = null;
        if (!uwr.isNetworkError && !uwr.isHttpError)
        {
            audioClip = downloadAudioClip.audioClip;
            player.clip = audioClip;
            player.Play();
        }
        else
        {
            errorStr = uwr.error;
            PublicFunction.Log("play exam audio error:" + errorStr);
        }
    }
    void stopCurAudio()
    {
        // Disposing and clearing the pending request makes a waiting playAudio coroutine bail out
        // instead of playing stale audio.
        if (uwr != null)
        {
            uwr.Dispose();
            uwr = null;
        }
        player.Stop();
    }


    void refresh()
    {
        // Turning the ContentSizeFitter off and on forces it to recompute sizes after the content
        // changed.
        mainfitter.enabled = false;//先关
        mainfitter.enabled = true;//再打开，更新界面
    }

    /// <summary>
    /// Fetches a new paper for OpenItemAction.mData.id only after the current one was submitted;
    /// otherwise it restarts mdata. On failure it logs, hides the progress bar and never calls
    /// overHandler.
    /// </summary>
    void updateExamData(Action overHandler)
    {
        if (answerHasCommit)
        {
            progress.SetActive(true);

            UserWebRequestModel.exam(OpenItemAction.mData.id, (bool success, object result, string reson) =>
            {
                ExamBean examBean = null;
                if (success)
                {
                    examBean = (ExamBean)result;
                    mdata = examBean;
                    answerHasCommit = false;
                    initData(mdata);
                    if (overHandler != null) overHandler();
                }
                else
                {
                    PublicFunction.Log("组卷失败");
                }
                progress.SetActive(false);
            });
        }
        else
        {
            initData(mdata);
            if (overHandler != null) overHandler();
        }
    }
}
