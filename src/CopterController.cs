/*
 * Drives a helicopter model through a show mode and a joystick-controlled play mode. toPlayScene
 * and toShowScene swap the two roots behind a fade of the shared canvas image, and isPlay gates
 * Update. Update spins the rotors every frame, climbs or descends the copter, yaws it, and moves
 * it forward or back while tilting actionMain with a tween. Reaching minHeight calls stopSmoothly,
 * which sets stopFlag and winds the rotors down; pushing up while landed calls startSmoothly,
 * whose startFlag blocks input until the take-off clip ends. showTagOrder fades the part materials
 * in one group at a time.
 */
using UnityEngine;
using ETCInputType = ETCInput.InputType;
using UnityEngine.UI;
using DG.Tweening;

public partial class CopterController : MonoBehaviour
{
    public GameObject copter;
    public Transform actionMain;
    /// <summary>
    /// Spun about its local Y axis on each play frame by xuanyiRotateSpeed degrees.
    /// </summary>
    public GameObject xuanyi;
    /// <summary>
    /// Spun about its local X axis on each play frame by weiyiRotateSpeed degrees.
    /// </summary>
    public GameObject weiyi;
    public GameObject showMain;
    public GameObject playMain;

    public GameObject playBtns;
    public GameObject showBtns;
    public GameObject Joystick;
    /// <summary>
    /// Image on CommonUICanvas; its alpha is faded to 1 and back to 0 so that mode switches happen
    /// while the screen is covered.
    /// </summary>
    Image fadeImage;

    /// <summary>
    /// Set true only inside the fade callback of toPlayScene, and cleared by toShowScene and
    /// groundPlaneChangeInitLocalPosition; Update does nothing while it is false.
    /// </summary>
    bool isPlay;

    /// <summary>
    /// Looked up lazily inside toPlayScene, so both stay null until play mode is first entered.
    /// </summary>
    ETCJoystick moveControl;
    ETCJoystick upDownControl;

    /// <summary>
    /// Local Y at or below which flight ends with stopSmoothly; Start assigns the same value again.
    /// </summary>
    float minHeight = 0.019f;
    /// <summary>
    /// Captured in Start before any movement and restored by resetPlayScene and
    /// groundPlaneChangeInitLocalPosition.
    /// </summary>
    Vector3 originalPosition, originalRotate;
    Animation copterAni;
    /// <summary>
    /// Last tilt tween on actionMain; Update starts a new tilt only when this one is null or
    /// finished, so held stick input does not restart the tween on every frame.
    /// </summary>
    Tweener playingTween;
    AudioSource commonBtnAudio;
    AudioSource flyingAudio;

    /// <summary>
    /// Set on landing; while it is set, Update ignores all input except an upward push, which
    /// starts take-off.
    /// </summary>
    public bool stopFlag;
    /// <summary>
    /// True during the take-off spin-up; Update and moveend ignore input until its tween clears it.
    /// </summary>
    public bool startFlag;
    float fadeDuration = 0.5f;
    /// <summary>
    /// Per-frame rotation steps in degrees that are not scaled by deltaTime. Landing tweens them to
    /// 0 and take-off tweens them back to 20 and 7.
    /// </summary>
    float xuanyiRotateSpeed = 20;
    float weiyiRotateSpeed = 7;

    /// <summary>
    /// True while the 4-second rotor wind-down after landing runs; it stops a take-off from
    /// starting before the wind-down ends.
    /// </summary>
    bool isduration;
    float peminValue;
    float pemaxValue = 40;

    public AudioClip qifeiClip;
    public AudioClip jiangluoClip;
    public peiyinAudioPlayController peiyin;
    public GameObject biaoqians;

    private CommonPlaneGroundScript gps;
    bool isTracked;

    void Start()
    { 
        GameObject gpsGameObj = GameObject.Find("GroundPlaneManager");
        if (gpsGameObj != null)
        {
            gps = gpsGameObj.GetComponent<CommonPlaneGroundScript>();
        }
        gps.imagePlaneToggleActive(true);

        GameObject find = GameObject.Find("CommonUICanvas");
         fadeImage = find.GetComponent<Image>();

        minHeight = 0.019f;
       
        // Starting pose, taken before the copter can move, so that every reset returns here.
        originalPosition = copter.transform.localPosition;
        originalRotate = copter.transform.localRotation.eulerAngles;

        
        commonBtnAudio = GameObject.Find("CommonAudioManager").GetComponent<AudioSource>();
        flyingAudio = playMain.GetComponent<AudioSource>();
        // Every part starts fully transparent so that showTagOrder can fade the parts in.
        getAllMaterialHide();

        // These subscriptions are static events, removed again in OnDestroy.
        DefaultTrackableEventHandler.onfoundEvent += onFound;
        DefaultTrackableEventHandler.onlostEvent += onLost;
    }

    /// <summary>
    /// Activates the voice-over object on the first found event only; later found events and all
    /// lost events have no effect.
    /// </summary>
    void onFound(string ss)
    {
        if (!isTracked)
        {
            isTracked = true;
            peiyin.gameObject.SetActive(true);
        }
    }

    void onLost()
    {

    }

    void OnDestroy()
    {
        DefaultTrackableEventHandler.onfoundEvent -= onFound;
        DefaultTrackableEventHandler.onlostEvent -= onLost;
    }

    /// <summary>
    /// The order of checks matters: the rotors spin even during take-off and landing, startFlag
    /// then freezes all input, and stopFlag lets through only the take-off trigger.
    /// </summary>
    void Update()
    {
        if (!isPlay)
            return;
        // Pitch returns to 1 on every frame, so the raised 1.3 pitch lasts only while forward
        // input is held.
        flyingAudio.pitch = 1;
        xuanyi.transform.Rotate(new Vector3(0, xuanyiRotateSpeed, 0));
        weiyi.transform.Rotate(new Vector3(weiyiRotateSpeed, 0, 0));

        if (startFlag)
            return;

        float Mrx = moveControl.axisX.axisValue;
        float Mry = moveControl.axisY.axisValue;
        // Only the sign of the vertical axis is used: a positive value climbs 0.0025 and a
        // negative value descends 0.00175 local units per frame.
        float upDownY = upDownControl.axisY.axisValue;

        if(stopFlag)
        {
            // isduration keeps a take-off from starting before the landing wind-down has finished.
            if (upDownY > 0&&!isduration) 
            {
                startSmoothly();
                return;
            }
            return;
        }


        if (upDownY > 0)
        {
            copter.transform.Translate(0, 0.0025f,0);
        }

        // Checked after the climb but before the descent. From y 0.015, a climb reaches only
        // 0.0175, which is still at or below 0.019, so the copter lands even with the stick pushed
        // up. A descent below the limit is caught on the next frame.
        if (copter.transform.localPosition.y <= minHeight)
        {
            stopSmoothly();
            return;
        }

        if (upDownY < 0)
        {
            copter.transform.Translate(0, -0.00175f, 0);
        }



        // The dominant stick axis wins. With Mrx 0.6 and Mry -0.3 the copter yaws 2 degrees right;
        // equal magnitudes, including a centred stick, move nothing.
        if (Mathf.Abs(Mrx) > Mathf.Abs(Mry))
        {
            if (Mrx > 0)
            {
                copter.transform.Rotate(new Vector3(0, 2, 0));
                if (playingTween == null || !playingTween.IsPlaying())
                {
                    // Every tilt target keeps Y at 23.162: roll is ±18 for turns, pitch is -15 for
                    // forward and 12 for back.
                    playingTween = actionMain.DOLocalRotate(new Vector3(0, 23.162f, 18f), 0.5f);
                }
                xuanyiRotateSpeed = 20;
                weiyiRotateSpeed = 7;
            }
            else if (Mrx < 0)
            {
                copter.transform.Rotate(new Vector3(0, -2, 0));
                if (playingTween == null || !playingTween.IsPlaying())
                {
                    playingTween = actionMain.DOLocalRotate(new Vector3(0, 23.162f, -18f), 0.5f);
                }
                xuanyiRotateSpeed = 20;
                weiyiRotateSpeed = 7;
            }
        }
        else if (Mathf.Abs(Mrx) < Mathf.Abs(Mry))
        {
            if (Mry > 0)
            {
                flyingAudio.pitch = 1.3f;
                // Forward stick moves toward local -Z at 0.2 units per second and back stick
                // toward +Z at 0.1, both frame-rate independent, unlike the yaw and climb steps.
                copter.transform.Translate(Vector3.forward * Time.deltaTime * -0.2f);
                if (playingTween == null || !playingTween.IsPlaying())
                {
                    playingTween = actionMain.DOLocalRotate(new Vector3(-15f, 23.162f, 0), 0.5f);
                }
                xuanyiRotateSpeed = 30;
                weiyiRotateSpeed = 10;
            }
            else if (Mry < 0)
            {
                copter.transform.Translate(Vector3.forward * Time.deltaTime * 0.1f);
                if (playingTween == null || !playingTween.IsPlaying())
                {
                    playingTween = actionMain.DOLocalRotate(new Vector3(12f, 23.162f, 0), 0.5f);
                }
                xuanyiRotateSpeed = 20;
                weiyiRotateSpeed = 7;
            }
        }
    }

    /// <summary>
    /// UI that must vanish at once is hidden before the fade. The mode roots swap only while the
    /// screen is fully covered, and flight volume returns once the fade back out completes.
    /// </summary>
    public void toPlayScene()
    {
        commonBtnAudio.Play();
        biaoqians.SetActive(false);
        constructObj.SetActive(false);
        if (peiyin.audio.isPlaying)
        {
            peiyin.audio.Stop();
        }
        showBtns.SetActive(false);
        fadeImage.DOFade(1, fadeDuration).OnComplete(()=>
        {
            showMain.SetActive(false);
            playMain.SetActive(true);
            if (copterAni == null)
                copterAni = copter.GetComponent<Animation>();

            // Set in the same callback as the joystick lookup below, so Update never runs in play
            // mode with null controls.
            isPlay = true;

            playBtns.SetActive(true);
            Joystick.SetActive(true);
            if (moveControl == null || upDownControl == null)
            {
                moveControl = ETCInput.GetControlJoystick("moveController");
                upDownControl = ETCInput.GetControlJoystick("upDownController");
            }

            fadeImage.DOFade(0, fadeDuration).OnComplete(() =>
            {
                flyingAudio.volume = 1;
            });
        });
        
    }

    /// <summary>
    /// Input UI hides at once. isPlay clears under full cover, and the copter pose resets only
    /// after the fade out, once play mode is already hidden.
    /// </summary>
    public void toShowScene()
    {
        commonBtnAudio.Play();
        playBtns.SetActive(false);
        Joystick.SetActive(false);
        fadeImage.DOFade(1, fadeDuration).OnComplete(() =>
        {
            isPlay = false;
            showMain.SetActive(true);
            playMain.SetActive(false);
            showBtns.SetActive(true);

            fadeImage.DOFade(0, fadeDuration).OnComplete(() =>
            {
                resetPlayScene();
            });
        });
    }

    /// <summary>
    /// Restores the pose, clears stopFlag, restores the default rotor speeds and shows the labels
    /// and the structure object again; startFlag, isduration and any running rotor tweens are left
    /// as they are.
    /// </summary>
    void resetPlayScene()
    {
        copter.transform.localPosition = originalPosition;
        copter.transform.localRotation = Quaternion.Euler(originalRotate);
        stopFlag = false;
        xuanyiRotateSpeed = 20;
        weiyiRotateSpeed = 7;
        biaoqians.SetActive(true);
        constructObj.SetActive(true);
    }

    /// <summary>
    /// Levels actionMain back to its rest tilt and restores normal rotor speed unless a landing or
    /// take-off is in progress; it replaces playingTween without waiting for a running tilt to
    /// finish.
    /// </summary>
    public void moveend()
    {
        if (stopFlag||startFlag)
            return;
        playingTween = actionMain.DOLocalRotate(new Vector3(0, 23.162f, 0), 0.5f);
        xuanyiRotateSpeed = 20;
        weiyiRotateSpeed = 7;
    }

    /// <summary>
    /// Runs once per landing, because Update returns on stopFlag before it reaches the height check
    /// again. Flight audio mutes, the rotors wind down to 0 over 4 seconds, and isduration clears
    /// when the main rotor tween ends.
    /// </summary>
    void stopSmoothly()
    {
        flyingAudio.volume = 0;
        commonBtnAudio.PlayOneShot(jiangluoClip);
        isduration = true;
        stopFlag = true;
        DOTween.To(() => xuanyiRotateSpeed, x => xuanyiRotateSpeed = x, 0, 4).OnComplete(() =>
        {
            isduration = false;
        });
        DOTween.To(() => weiyiRotateSpeed, x => weiyiRotateSpeed = x, 0, 4f);

        peminValue = 17.5f;
        pemaxValue = 40;
        DOTween.To(() => peminValue, x => peminValue = x, 0, 2);
        DOTween.To(() => pemaxValue, x => pemaxValue = x, 0, 2);
    }

    /// <summary>
    /// Rotor spin-up lasts as long as the take-off clip, and startFlag and flight volume are
    /// restored only when it finishes. The 4-second climb to local Y 0.1 runs on its own, so input
    /// can resume while the copter is still rising if the clip is shorter.
    /// </summary>
    void startSmoothly()
    {
        
        stopFlag = false;
        startFlag = true;
        commonBtnAudio.PlayOneShot(qifeiClip);
        DOTween.To(()=>xuanyiRotateSpeed,x=>xuanyiRotateSpeed=x,20, qifeiClip.length).OnComplete(()=> 
        {
            startFlag = false;
            flyingAudio.volume = 1;
        });
        DOTween.To(() => weiyiRotateSpeed, x => weiyiRotateSpeed = x, 7, qifeiClip.length);
        copter.transform.DOLocalMoveY(0.1f, 4);
    }


    /// <summary>
    /// Only indices 0 and 1 of each group are read, so each array needs at least two renderers.
    /// </summary>
    public Renderer[] chuizhiM;
    public Renderer[] weijiangM;
    public Renderer[] xuanyiM;
    public Renderer[] shuipingweiyiM;
    public Renderer[] qiluoM;
    public Renderer[] zidongM;
    public Renderer[] dongliM;
    public Renderer[] jishenM;
    /// <summary>
    /// Runs in Start and whenever the structure is hidden; it sets colour directly and does not
    /// stop fades that showTagOrder has already started.
    /// </summary>
    void getAllMaterialHide() 
    {
        Color c = new Color(1,1,1,0);
        chuizhiM[0].material.color = c;
        chuizhiM[1].material.color = c;

        weijiangM[0].material.color = c;
        weijiangM[1].material.color = c;

        xuanyiM[0].material.color = c;
        xuanyiM[1].material.color = c;

        shuipingweiyiM[0].material.color = c;
        shuipingweiyiM[1].material.color = c;

        qiluoM[0].material.color = c;
        qiluoM[1].material.color = c;

        zidongM[0].material.color = c;
        zidongM[1].material.color = c;

        dongliM[0].material.color = c;
        dongliM[1].material.color = c;

        jishenM[0].material.color = c;
        jishenM[1].material.color = c;
    }

    public Text constructbtn;
    public GameObject constructObj;
    bool isactiving;
    bool flagShow = false;
    /// <summary>
    /// Toggles the structure display. While it is shown, one click hides all parts at once.
    /// Otherwise the eight groups fade to opaque white in sequence at 0.5 s each, 4 s in all.
    /// isactiving blocks clicks during the chain, and flagShow becomes true only when the last
    /// group finishes.
    /// </summary>
    public void showTagOrder() 
    {
        if (isactiving)
            return;
        commonBtnAudio.Play();
        if (flagShow)
        {
            flagShow = false;
            getAllMaterialHide();
            constructbtn.text = "展示结构";
            return;
        }
        else
        {
            constructbtn.text = "隐藏结构";
        }
        isactiving = true;
        Color b= new Color(1, 1, 1,1);
        float duration = 0.5f;
        chuizhiM[0].material.DOColor(b, duration);
        // Each group starts only after the second renderer of the previous group has completed its
        // fade.
        chuizhiM[1].material.DOColor(b, duration).OnComplete(() =>
        {
            weijiangM[0].material.DOColor(b, duration);
            weijiangM[1].material.DOColor(b, duration).OnComplete(() =>
            {
                xuanyiM[0].material.DOColor(b, duration);
                xuanyiM[1].material.DOColor(b, duration).OnComplete(() =>
                {
                    shuipingweiyiM[0].material.DOColor(b, duration);
                    shuipingweiyiM[1].material.DOColor(b, duration).OnComplete(() =>
                    {
                        qiluoM[0].material.DOColor(b, duration);
                        qiluoM[1].material.DOColor(b, duration).OnComplete(() =>
                        {
                            zidongM[0].material.DOColor(b, duration);
                            zidongM[1].material.DOColor(b, duration).OnComplete(() =>
                            {
                                dongliM[0].material.DOColor(b, duration);
                                dongliM[1].material.DOColor(b, duration).OnComplete(() =>
                                {
                                    jishenM[0].material.DOColor(b, duration);
                                    jishenM[1].material.DOColor(b, duration).OnComplete(() =>
                                    {
                                        isactiving = false;
                                        flagShow = true;
                                    });
                                });
                            });
                        });
                    });
                });
            });
        });
    }

    /// <summary>
    /// Returns to show mode at once, with no fades. It also resets the show model's scale and the
    /// zhishengjishow child's rotation to identity, and resetPlayScene restores the pose and the
    /// labels.
    /// </summary>
    public void groundPlaneChangeInitLocalPosition()
    {
        if (isPlay == true)
        {
            copter.transform.localPosition = originalPosition;
            copter.transform.localRotation = Quaternion.Euler(originalRotate);
        }

        playBtns.SetActive(false);
        Joystick.SetActive(false);
        isPlay = false;
        showMain.SetActive(true);
        showMain.transform.localScale = new Vector3(1,1,1);
        showMain.transform.Find("zhishengjishow").localRotation = Quaternion.Euler(0,0,0);
        playMain.SetActive(false);
        showBtns.SetActive(true);
        


        resetPlayScene();
    }

    /// <summary>
    /// Starts flight audio playback; its volume is set elsewhere, to 0 on landing and to 1 after
    /// play-mode entry and after take-off.
    /// </summary>
    public void ObjPlaced()
    {
        flyingAudio.Play();
    }

}
