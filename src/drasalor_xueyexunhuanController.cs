/*
 * Runs the heart and circulation lesson: an intro tween raises modelMain from chuachangY to 0 and
 * then unlocks the buttons and model clicks. A toggle plays the circulation animation with
 * half-transparent materials, and a fade switches to the heart model view and back again. Text,
 * font size and narration change together with each view, taken from parallel arrays indexed by
 * view or by detail page. audioPlayer, fetched in Awake, has to exist before any playAuido call,
 * and checkAREnable(false) leads through inSkyBoxMode and groundPlaneFirstUse to onfound. The
 * flags btn1state, inDetailState and istracked, together with the page index mCurIndex, decide
 * what each button does next.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class drasalor_xueyexunhuanController : MonoBehaviour
{
    public GameObject modelMain;
    Animation modelAni;
    public Animation xinzangAni;
    public GameObject xinzangModel;
    public GameObject SecondUi;

    public Material[] needChangeMaterial;
    public float aniDuration = 2f;
    private bool istracked = false;

    public float chuachangY;
    public GameObject chuchangCube;
    public bool btn1state=false;
    public GameObject uiAniMain;
    public GameObject xunhuandain;
    public GameObject scene1Aniui;
    Image fadeImage;
    float FadeDuration = 1;
    public GameObject chuchangParticle;


    void Update()
    {
        // Shows xinzangFlag only while the heart's local Y angle is strictly between 180 and 360;
        // eulerAngles reports values from 0 to 360, so 270 shows the flag while 90 or exactly 180
        // hides it.
        if (xinzangModel.activeSelf)
        {
            var y = xinzangModel.transform.localRotation.eulerAngles.y;
            if (y<360&&y>180)
            {
                xinzangFlag.SetActive(true);
            }
            else
            {
                xinzangFlag.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Detail page texts indexed by mCurIndex; their count sets the paging wrap and the denominator
    /// of the progress text. The leading rich-text span is coloured fully transparent, so it takes
    /// up space on screen without being visible.
    /// </summary>
    string[] introduceTxts = { "<color=#FFFFFF00>缩进</color>【心脏】我们的心脏位于胸部，夹在两肺之间，有拳头那么大。心脏每分钟会跳动60~100次，运动的时候可达每分钟200次，大约会泵出4.7升血液。",
                           "<color=#FFFFFF00>缩进</color>【动脉】动脉血管壁具有弹性且很厚，能够承受心脏输出血液时的强大压力。",
                           "<color=#FFFFFF00>缩进</color>【静脉】静脉血管壁较薄，具有静脉瓣，可以防止血液回流。",
                           "<color=#FFFFFF00>缩进</color>【毛细血管】毛细血管是最细也最脆弱的血管，它们负责把能量和氧气运送到每一个细胞周围。" };
    /// <summary>
    /// Main panel texts by view: 0 is the starting view, 1 is set while the circulation animation
    /// is on, and 2 is the heart model view; mainIntroduceTextSizes holds the font size for the
    /// same index.
    /// </summary>
    string[] mainIntroduceTxts = { "<color=#FFFFFF00>缩进</color>心脏是我们体内最重要的器官之一，它勤勤恳恳地将血液输送到身体的每一个角落。它和全身的血管共同构成了血液循环系统。",
                                    "<color=#FFFFFF00>缩进</color>血液通过两条环路流经我们全身，一条由右心室出发，通过肺动脉流向肺部，经过肺部的气体交换后，富含氧气的血液流回左心房，称肺循环；另一条由左心室出发，通过主动脉，使富氧血流经全身各处，最后汇集为静脉血回到右心房，称体循环。",
                                  "<color=#FFFFFF00>缩进</color>心肌放松，来自肺部的富氧血进入左心房，来自其它部位的乏氧血进入右心房。\n<color=#FFFFFF00>缩进</color>心房收缩，左心房的富氧血进入左心室，右心房的乏氧血进入右心室。\n<color=#FFFFFF00>缩进</color>心室收缩，右心室将乏氧血送到肺部，左心室将富氧血送到全身各处。"};
    int[] mainIntroduceTextSizes = { 55, 46, 38 };
    string backtext = "<color=#FFFFFF00>缩进</color>操作提示：点击初始按钮回到初始页面";
    string normalText = "<color=#FFFFFF00>缩进</color>操作提示：1.点击结构、2.点击血液循环、心脏跳动按钮（发现更多知识）";
    

    public void checkAREnable(bool isar, Camera arCamera1)
    {
        inArMode = isar;
        // Only the non-AR case acts here, switching straight to skybox mode, which also starts the
        // intro.
        if (!isar)
        {
            inSkyBoxMode();
        }
    }

    private void inSkyBoxMode()
    {
        // Tagging the skybox camera MainCamera makes Camera.main return it.
        skyboxCamera.tag = "MainCamera";
        groundPlaneFirstUse();
    }

    void Start()
    {
        // The heart clip runs at half speed; indexing an Animation by a clip name it does not
        // contain gives null, so the speed assignment needs that exact clip name.
        xinzangModel.GetComponent<Animation>()["xinzangani"].speed = 0.5f;
        // The Image on the object named CommonUICanvas becomes the overlay that xinzangbtnclick
        // and back fade in and out.
        GameObject bgrootCanvas = GameObject.Find("CommonUICanvas");
        fadeImage = bgrootCanvas.GetComponent<Image>();
        modelAni = modelMain.GetComponent<Animation>();
        modelAni["xueyexunhuanAni"].speed = 1;
        xinzangAni["xueyexunhuanAni"].speed = 1;
        // Every listed material starts fully opaque; playAni later switches them between alpha 0.5
        // and 1.
        foreach (var item in needChangeMaterial)
        {

            SetMaterialRenderingMode(item, false);
        }
    }

    private void onfound()
    {

       
        // istracked makes the intro run only once, even if groundPlaneFirstUse is called again.
        if (!istracked)
        {
            istracked = true;
            {
                showPeiyinAboutBtns();
                this.modelMain.transform.localPosition = new Vector3(modelMain.transform.localPosition.x, chuachangY, modelMain.transform.localPosition.z);
                // Linear tween from chuachangY to 0 over aniDuration: with a chuachangY of -3 and
                // the default 2 seconds, the model rises 1.5 units per second. Buttons and model
                // clicks stay locked until it completes, because inDetailState starts true.
                modelMain.transform.DOLocalMoveY(0, aniDuration).SetEase(Ease.Linear).OnComplete(() =>
                {
                    chuchangCube.SetActive(false);
                    foreach (var btn in chuchangBtns)
                    {
                        btn.interactable = true;
                    }
                    inDetailState = false;
                    Destroy(chuchangParticle, 1);
                });
            }
        }
        
    }

    
    public void playAni()
    {
        // btn1state false means the animation is off, so this branch turns it on; the flip at the
        // end makes the next call take the other branch.
        if (!btn1state)
        {
            playAuido(btn1Clip);
            // Both animations start only when modelAni is not already playing.
            if (!modelAni.isPlaying)
            {
                modelAni.Play();
                xinzangAni.Play();
            }
            xunhuandain.SetActive(true);
            uiAniMain.SetActive(true);
            foreach (var item in needChangeMaterial)
            {
                SetMaterialRenderingMode(item, true);
            }
            mainInduceText.text = mainIntroduceTxts[1];
            mainInduceText.fontSize = mainIntroduceTextSizes[1];
            mainTipText.text = backtext;
            uiAniMain.SetActive(true);
        }
        else
        {
            // Turning off stops the narration and both animations, then restores the view 0 text
            // and tip and full opacity.
            audioPlayer.Stop();
            xunhuandain.SetActive(false);
            modelAni.Stop();
            xinzangAni.Stop();
            uiAniMain.SetActive(false);
            mainInduceText.text = mainIntroduceTxts[0];
            mainInduceText.fontSize = mainIntroduceTextSizes[0];
            mainTipText.text = normalText;
            foreach (var item in needChangeMaterial)
            {
                SetMaterialRenderingMode(item, false);
            }
            uiAniMain.SetActive(false);
        }
        btn1state = !btn1state;
    }

    
    public void xinzangbtnclick()
    {
        // The main model and its UI hide at once, before the overlay has faded in.
        modelMain.SetActive(false);
        scene1Aniui.SetActive(false);
        fadeImage.DOFade(1, FadeDuration).OnComplete(() => {
            // If the circulation animation is on, playAni turns it off, which flips btn1state and
            // writes the view 0 text; the lines after it must stay below so that the view 2 text
            // and size overwrite that.
            if (btn1state)
            {
                playAni();
            }
            mainInduceText.text = mainIntroduceTxts[2];
            mainInduceText.fontSize = mainIntroduceTextSizes[2];
            mainTipText.text = backtext;
            xinzangModel.SetActive(true);
            playAuido(btn2Clip);
            SecondUi.SetActive(true);
            fadeImage.DOFade(0, FadeDuration).OnComplete(() => {
            });
        });
    }

    public void back()
    {
        // Narration stops and the heart view hides immediately; the main view returns only once
        // the overlay is fully opaque, and then the overlay fades back out.
        audioPlayer.Stop();
        xinzangModel.SetActive(false);
        SecondUi.SetActive(false);
        fadeImage.DOFade(1, FadeDuration).OnComplete(() => {
             modelMain.SetActive(true);
            mainInduceText.text = mainIntroduceTxts[0];
            mainInduceText.fontSize = mainIntroduceTextSizes[0];
            mainTipText.text = normalText;
            scene1Aniui.SetActive(true);
            fadeImage.DOFade(0, FadeDuration).OnComplete(() => {
            });
        });
    }

    /// <summary>
    /// Keeps the RGB of _Color and changes only alpha: 0.5 when isTranslate is true, 1 otherwise.
    /// </summary>
    public static void SetMaterialRenderingMode(Material material, bool isTranslate)
    {
        if (!isTranslate)
        {
            var oldColor = material.GetColor("_Color");
            material.SetColor("_Color", new Color(oldColor.r, oldColor.g, oldColor.b, 1));
        }
        else
        {
            var oldColor = material.GetColor("_Color");
            material.SetColor("_Color", new Color(oldColor.r, oldColor.g, oldColor.b, 0.5f));
        }
    }

    public void SetValue(float max,float min,Material m)
    {
        m.SetFloat("_MaxY", max);
        m.SetFloat("_MinY", min);
    }
    
    public void groundPlaneFirstUse()
    {
        // firstAudio plays on every call, while onfound starts the intro only the first time.
        playAuido(firstAudio);
        onfound();
    }


    #region Tag Click 具体器官介绍 button
    /// <summary>
    /// Tags, tagAudios and the detail texts share one index; clickConstruct shows the matching Tag
    /// and plays the matching narration for it.
    /// </summary>
    public GameObject[] Tags;
    public Material[] ParticleMs;
    public Material plane;
    public GameObject skyboxCamera;
    public Button[] chuchangBtns;
    public  GameObject xinzangFlag;
    public AudioClip[] tagAudios;
    public AudioClip firstAudio;


    /// <summary>
    /// 点关键词，模型跟着变化
    /// </summary>
    /// <param name="index"></param>
    public void clickConstruct(int index)
    {
        
        // The audio lookup comes first, so an index outside tagAudios throws before any Tag
        // changes; otherwise only Tags[index] is left active.
        playAuido(tagAudios[index]);
        for (int i = 0; i < Tags.Length; i++)
        {
            GameObject go = Tags[i];
            if (index == i)
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }

    public void initMaterialShader()
    {
        for (int i = 0; i < Tags.Length; i++)
        {
            Tags[i].SetActive(false);
        }
    }
    #endregion



    #region peiyin

    public GameObject peiyinAboutBtns;
    /// <summary>
    /// Starts true so that clickModel does nothing until the intro tween finishes and clears it.
    /// </summary>
    private bool inDetailState = true;

    public void clickModel()
    {
        Debug.Log("clickModel.......................");
        // Clicks are ignored while details are already showing or before the intro completes;
        // otherwise the detail panel opens on the current page's Tag and narration.
        if (inDetailState)
        {
            return;
        }
        showDetailsTxts(true);
        clickConstruct(mCurIndex);
    }

    AudioSource audioPlayer;

    private void Awake()
    {
        // Set in Awake so that, with four detail texts, the label reads 1/4 from the start.
        progressText.text = (mCurIndex+1) +"/" + introduceTxts.Length;
        audioPlayer = this.GetComponent<AudioSource>();
    }

    void playAuido(AudioClip a)
    {
        // Replaces the clip and restarts playback, cutting off any narration still playing.
        audioPlayer.clip = a;
        audioPlayer.Play();
    }
    private void showPeiyinAboutBtns()
    {
        peiyinAboutBtns.SetActive(true);
    }

    public Text mainTipText;
    int mCurIndex = 0;
    public AudioClip btn1Clip;
    public AudioClip btn2Clip;

    public GameObject mainIntroduceObj;
    public Text mainInduceText;

    public GameObject itemZhishiIndtroduceObj;
    public Text itemIntroduceText;
    public Text progressText;
    public Button nextBtn;
    public Button preBtn;

    private bool inArMode = true;

    public void showDetailsTxts(bool show)
    {
        // Set first so that clickModel sees the new state; leaving the detail view also stops the
        // narration.
        inDetailState = show;
        if (show)
        {
            mainIntroduceObj.SetActive(false);
            itemZhishiIndtroduceObj.SetActive(true);
        }
        else
        {
            mainIntroduceObj.SetActive(true);
            itemZhishiIndtroduceObj.SetActive(false);
            audioPlayer.Stop();
        }
    }


    public void nextZhishi()
    {
        // Wraps forward: with four texts, index 3 is above 2, so it becomes -1 and the increment
        // lands on 0.
        if (mCurIndex >introduceTxts.Length-2)
        {
            mCurIndex = -1;
        }
        mCurIndex++;
        preBtn.interactable = true;
        changeDetailsShowState();

    }

    public void preZhishi()
    {
        // Wraps backward: index 0 becomes 4, and the decrement lands on 3, the last page.
        if (mCurIndex <1)
        {
            mCurIndex = introduceTxts.Length;
        }
        mCurIndex--;
        nextBtn.interactable = true;
        changeDetailsShowState();
    }

    private void changeDetailsShowState()
    {
        // Progress is shown one-based, so index 2 reads 3/4; the text, Tag and narration all
        // follow the same index.
        progressText.text = (mCurIndex + 1) + "/" + introduceTxts.Length;
        itemIntroduceText.text = introduceTxts[mCurIndex];
        clickConstruct(mCurIndex);
    }
    #endregion
}
