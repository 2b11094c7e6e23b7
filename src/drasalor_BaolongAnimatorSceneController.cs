/*
 * Runs a five-stage narrated animation sequence. startPlay shows the first caption and huoshanObj;
 * after that, each clickNextBtn hides the next button, advances curStep and runs the next stage,
 * and each stage shows the button again when its timed part ends. Each timed part uses DOScale(1f,
 * n) on this transform only for its OnComplete after n seconds. The second stage is finished by a
 * call to pathOver, and reset puts the shared objects and curStep back to their start state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class drasalor_BaolongAnimatorSceneController : MonoBehaviour
{
    public Text introduceText;
    public Animator ani;
    public Animator flyAni;
    public GameObject huoshanObj;
    public GameObject nextBtn;
    DOTweenPath flyPath;
    GameObject yilong;
    public GameObject effect;
    int curStep = 0;
    public GameObject yunshiObj;
    public GameObject backBtn;
    public GameObject baozhaEffect;
    /// <summary>
    /// Captured in Start so that reset can put yunshiObj back after the stage-five tween has moved
    /// it to the origin.
    /// </summary>
    Vector3 yunshiStartPos;

    string[] introduceTxts;

    void Start()
    {
        yilong = flyAni.gameObject;
        flyPath = yilong.GetComponent<DOTweenPath>();
        // Requires a drasalor_baolongTexts component on this object; the stages read indices 0, 1,
        // 2, 3 and 5 of its aniStepTexts.
        introduceTxts = GetComponent<drasalor_baolongTexts>().aniStepTexts;
        yunshiStartPos = yunshiObj.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //开始播放
    public void startPlay()
    {
        huoshanObj.SetActive(true);
        nextBtn.SetActive(false);
        introduceText.text = introduceTxts[0];
        ani.SetInteger("Move", 1);
        // Scaling to 1 over 4 seconds acts as a 4-second timer; the Move/Idle switch and the next
        // button wait for it.
        transform.DOScale(1f, 4f).OnComplete(() => {
            ani.SetInteger("Move", 0);
            ani.SetInteger("Idle", 1);
            nextBtn.SetActive(true);
        });
    }

    void sccondStep()
    {
        introduceText.text = introduceTxts[1];
        yilong.SetActive(true);
        // This stage leaves the next button hidden; pathOver shows it again 6 seconds after it is
        // called.
        flyPath.DOPlay();
        ani.SetInteger("Idle", 1);
    }

    public void pathOver()
    {
        yilong.transform.DOLocalMove(new Vector3(2.4f, -5.5f, 12.6f), 4f);
        ani.SetInteger("Idle", 0);
        ani.SetBool("Attack",true);
        ani.SetInteger("Move", 2);
        transform.DOScale(1f, 6f).OnComplete(() => {
            ani.SetInteger("Move", 0);
            ani.SetBool("Attack", false);
            ani.SetInteger("Idle", 5);
            flyAni.SetInteger("Idle", 0);
            flyAni.SetInteger("Move", 0);
            flyAni.Play("Ptera|Flight");
            nextBtn.SetActive(true);
        });
    }

    void thirdStep()
    {
        yilong.SetActive(false);
        introduceText.text = introduceTxts[2];
        ani.SetBool("Attack", false);
        ani.SetInteger("Move", 1);
        transform.DOScale(1f, 4f).OnComplete(() => {
            ani.SetInteger("Move", 0);
            ani.SetInteger("Idle", 4);
            nextBtn.SetActive(true);
        });
    }

    void fourStep()
    {
        introduceText.text = introduceTxts[3];
        effect.SetActive(true);
        transform.DOScale(1f, 4f).OnComplete(() => {
        nextBtn.SetActive(true);
        });
    }

    void fiveStep()
    {
        introduceText.text = introduceTxts[5];
        ani.SetInteger("Move", 2);
        yunshiObj.SetActive(true);
        // Both tweens target the origin. The 5-second one fires the baozhaEffect and AniDead2, and
        // the 6-second one ends the sequence a second later by showing backBtn instead of the next
        // button.
        yunshiObj.transform.DOLocalMove(new Vector3(0,0,0),5f).OnComplete(()=> {
            baozhaEffect.SetActive(true);
            gameObject.SendMessage("AniDead2", SendMessageOptions.DontRequireReceiver);
        });

        yunshiObj.transform.DOLocalMove(new Vector3(0, 0, 0), 6f).OnComplete(() => {
            backBtn.SetActive(true);
            yunshiObj.SetActive(false);
        });

    }

    public void clickNextBtn()
    {
        nextBtn.SetActive(false);
        curStep++;
        // Only values 1 to 4 run a stage; later clicks just keep the next button hidden until
        // reset sets curStep back to 0.
        if (curStep == 1)
        {
            sccondStep();
        }
        else if (curStep == 2)
        {
            thirdStep();
        }
        else if (curStep == 3)
        {
            fourStep();
        }
        else if (curStep == 4)
        {
            fiveStep();
        }
    }

    public void reset()
    {
        // Sends fuhuoBtnClick to this object's components; reset leaves introduceText and nextBtn
        // as they are.
        gameObject.SendMessage("fuhuoBtnClick", SendMessageOptions.DontRequireReceiver);
        yilong.SetActive(false);
        flyAni.SetInteger("Idle", -1);
        flyAni.SetInteger("Move", 1);
        effect.SetActive(false);
        baozhaEffect.SetActive(false);
        yunshiObj.SetActive(false);
        yunshiObj.transform.localPosition = yunshiStartPos;
        curStep = 0;
        huoshanObj.SetActive(false);
        backBtn.SetActive(false);
    }
}
