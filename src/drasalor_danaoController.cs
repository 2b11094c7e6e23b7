/*
 * Drives an AR or skybox view of a brain model with six labelled parts. checkAREnable picks the
 * mode, and skybox mode goes straight to groundPlaneFirstUse. That shows the main introduction,
 * plays the opening clip and runs onfound's one-time bounce-in of the model, after which the game
 * and construct buttons unlock. From then on clickModel opens a detail panel whose next and
 * previous buttons cycle mCurIndex through introduceTxts, and every change goes through
 * clickConstruct, which plays that part's clip, fades materials and shows only the matching tag.
 * Awake must record the model's rest position before onfound runs.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public partial class drasalor_danaoController : MonoBehaviour
{
    //marterial
    public Material[] ConstructMaterialList;

    //tags
    public GameObject[] Tags;

    public Transform arCamera;
    public float aniDuration = 2;

    /// <summary>
    /// Local Y the model starts from before it bounces down to its recorded rest height.
    /// </summary>
    public float chuachangY;
    private Vector3 modelOrginalP;
    /// <summary>
    /// Set on the first onfound call, so the entrance animation plays once.
    /// </summary>
    bool istracked;
    public GameObject chuchangCube;
    public Transform danao;
    public GameObject chuchangParticle;

    //UI
    //introduce text
    string[] introduceTxts = {
        "<color=#FFFFFF00>缩进</color>【大脑顶叶】顶叶能处理触摸、温度、疼痛、声音以及有关物体和环境有关的视觉信息，帮助我们理解形状、大小、质地和方向等。",
        "<color=#FFFFFF00>缩进</color>【大脑枕叶】枕叶包含主要的视觉处理中心以及帮助我们识别物体和理解书面文字意思的部位。",
        "<color=#FFFFFF00>缩进</color>【大脑额叶】额叶能控制运动，并且在讲话、定制计划、解决问题、社会和情感行为、自我意识以及自我控制等方面起重要作用。",
        "<color=#FFFFFF00>缩进</color>【大脑颞叶】颞叶负责记忆有关的事实和事件，它对听觉来说非常重要，能帮助我们理解听到的声音和语言。",
        "<color=#FFFFFF00>缩进</color>【小脑】小脑位于脑的基底部位，在脑干的后方，主要协调运动和平衡。小脑的大脑上都存在脑沟和脑回。",
        "<color=#FFFFFF00>缩进</color>【脑干】脑干负责控制那些无需有意识控制的基本功能，如心跳、呼吸和消化等。它将脑部与脊髓连接起来。"
    };

    private GameObject commonBtnAudio;

    //particle
    public Material[] ParticleMs;


    //UI
    int mCurIndex = 0;
    public GameObject mainIntroduceObj;
    public GameObject itemZhishiIndtroduceObj;
    public Text itemIntroduceText;
    public Text progressText;
    public Button nextBtn;
    public Button preBtn;
    public Button gameBtn;
    public Button construBtn;
    /// <summary>
    /// True until the entrance animation finishes, which keeps clickModel from opening details
    /// early; afterwards it tracks whether the detail panel is open.
    /// </summary>
    bool inDetailState = true;
    bool inArMode = true;
    public GameObject skyboxCamera;


    //audio
    public AudioClip[] tagAudios;
    public AudioClip firstAudio;
    AudioSource audioPlayer;
    void Awake()
    {
        audioPlayer = GetComponent<AudioSource>();
        // The rest position is captured here, before onfound moves the model to chuachangY.
        modelOrginalP = danao.localPosition;

    }

    public void checkAREnable(bool isar, Camera arCamera1)
    {
        inArMode = isar;
        if (isar)
        {
            //ar
            arCamera = arCamera1.transform;
        }
        else
        {
            //skybox
            inSkyBoxMode();
        }
    }

    void playAuido(AudioClip a)
    {
        audioPlayer.clip = a;
        audioPlayer.Play();
    }
    void inSkyBoxMode()
    {
        // Tagging the skybox camera MainCamera lets Camera.main resolve to it.
        skyboxCamera.tag = "MainCamera";
        groundPlaneFirstUse();
    }

    void Start()
    {
        commonBtnAudio = GameObject.Find("CommonAudioManager");
        initMaterialShader();
        nextBtn.onClick.AddListener(nextZhishi);
        preBtn.onClick.AddListener(preZhishi);
    }

    void onfound()
    {
        if (!istracked)
        {
            istracked = true;
            danao.localPosition = new Vector3(danao.localPosition.x, chuachangY, danao.localPosition.z);
            // DOTween moves the local Y back to the rest height over aniDuration seconds with a
            // bouncing ease. The completion callback hides the entrance cube, destroys the
            // particle one second later and unlocks the buttons.
            danao.DOLocalMoveY(modelOrginalP.y, aniDuration, false).SetEase(Ease.OutBounce).OnComplete(delegate ()
            {
                chuchangCube.SetActive(false);
                Destroy(chuchangParticle, 1);
                gameBtn.interactable = true;
                construBtn.interactable = true;
                inDetailState = false;
            });
        }
    }
    void onlost()
    {

    }
    public void clickConstruct(int index)
    {
        // index selects the clip, material and tag, so tagAudios and Tags must cover every index
        // passed in; the detail buttons pass 0 to 5.
        playAuido(tagAudios[index]);

        for (int i = 0; i < ConstructMaterialList.Length; i++)
        {
            Material temp = ConstructMaterialList[i];
            // Selecting index 4 or 5 fades every other part to alpha 0.2 and keeps the chosen one
            // opaque; any other index leaves all parts fully opaque.
            if (index != i && (index == 5 || index == 4))
            {
                //halfshow
                temp.SetColor("_Color", new Color(1, 1, 1, 0.2f));
            }
            else
            {
                //restall
                temp.SetColor("_Color", new Color(1, 1, 1, 1));
            }
        }
        // Only the tag at the same index stays active.
        for (int i = 0; i < Tags.Length; i++)
        {
            GameObject temp = Tags[i];
            if (index == i)
            {
                //in View
                temp.SetActive(true);
            }
            else
            {
                //view clear
                temp.SetActive(false);
            }
        }
    }

    public void initMaterialShader()
    {
        for (int i = 0; i < ConstructMaterialList.Length; i++)
        {
            Material temp = ConstructMaterialList[i];
            // Every construct material is switched to this named shader and reset to opaque white,
            // and all tags start hidden.
            temp.shader = Shader.Find("Transparent/BiaoQianTranslate");
            temp.SetColor("_Color", new Color(1, 1, 1, 1));
        }

        for (int i = 0; i < Tags.Length; i++)
        {
            GameObject temp = Tags[i];
                temp.SetActive(false);
        }
    }

    public void groundPlaneFirstUse()
    {
        mainIntroduceObj.SetActive(true);
        playAuido(firstAudio);
        onfound();
    }
    public void clickModel()
    {
        // Ignored until the entrance finishes and while details are already showing.
        if (!inDetailState)
        {
            showDetailsTxts(true);
            clickConstruct(mCurIndex);
        }
    }

    public void showDetailsTxts(bool show)
    {
        inDetailState = show;
        mainIntroduceObj.SetActive(!show);
        itemZhishiIndtroduceObj.SetActive(show);
        if (!show)
        {
            // Closing the panel stops the part's narration clip.
            audioPlayer.Stop();
        }
    }

    public void nextZhishi()
    {
        // Wraps forward: 5 becomes -1 and then 0, so the index stays within 0 to 5; otherwise, for
        // example, 2 goes to 3.
        if (mCurIndex > introduceTxts.Length - 2)
        {
            mCurIndex = -1;
        }
        mCurIndex++;
        preBtn.interactable = true;
        changeDetailsShowState();
    }

    public void preZhishi()
    {
        if (mCurIndex < 1)
        {
            // Wraps backward: 0 becomes 6 and then 5; the literal 6 matches the six entries of
            // introduceTxts.
            mCurIndex = 6;
        }
        mCurIndex--;
        nextBtn.interactable = true;
        changeDetailsShowState();
    }
    void changeDetailsShowState()
    {
        if (commonBtnAudio != null)
        {
            commonBtnAudio.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
        }
        // Progress is shown one-based, so index 3 appears as 4/6.
        progressText.text = (mCurIndex + 1) + "/" + introduceTxts.Length;
        itemIntroduceText.text = introduceTxts[mCurIndex];
        clickConstruct(mCurIndex);
    }

}
