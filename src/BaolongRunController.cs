/*
 * Drives a dinosaur model through the Animator parameters Move, Idle, Attack and Turn in response
 * to taps. Update turns a screen tap into either a ground target or a body hit. FixedUpdate moves
 * obj forward while walk or run clips play, and it detects the end of a death clip. The public
 * ani* methods set one-shot poses that share a single reset tween. doShow must finish before body
 * taps respond, and ground taps also need startWalk to set walkState; a death after seven body
 * taps is undone by fuhuoBtnClick.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using EasyWebCam;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;

public partial class BaolongRunController : MonoBehaviour
{
    /// <summary>
    /// Multiplied by deltaTime as the Lerp factor toward the Turn yaw in FixedUpdate, so at 50 fps
    /// a value of 5 closes a tenth of the remaining angle each step.
    /// </summary>
    [Header("设定恐龙的转向速度")]
    public float ang_t;
    private EventSystem eventSystem;
    /// <summary>
    /// A hit on any graphic of this canvas raycaster makes Update ignore taps in walk mode.
    /// </summary>
    public GraphicRaycaster RaycastInCanvas;
    public Animator ani;
    /// <summary>
    /// Used as a divisor, not a speed: each fixed step moves obj by deltaTime times the Move value
    /// (or 2 when running) divided by this, so larger values move more slowly.
    /// </summary>
    [Header("设定恐龙的合适行走速度，防止滑步")]
    public float moveSpeed = 7;
    /// <summary>
    /// The transform that is moved, rotated and measured against tap points; Start also reads its
    /// AudioSource from it.
    /// </summary>
    public Transform obj;
    /// <summary>
    /// Start puts this on layer 2, the only layer the tap raycasts with mask 4 can hit; ground taps
    /// are recognized by this object's name.
    /// </summary>
    public GameObject ground;
    /// <summary>
    /// 点击水波特效
    /// </summary>
    public GameObject prefabRippleEffect;
    [Header("设定恐龙的动画名称前缀")]
    public string aniName = "Rex";

    [Header("吃东西的动画值")]
    public int eatAniIntValue = 5;
    [Header("睡觉的动画值")]
    public int sleepAniIntValue = 7;
    
    /// <summary>
    /// 设定松开动作之前至少点击的次数
    /// </summary>
    private int releaseClickTime = 3;
    /// <summary>
    /// 击中恐龙时的特效
    /// </summary>
    public GameObject clickBodyEffect;
    /// <summary>
    /// The last tapped ground or body point; while running, the walk stops once obj is within
    /// fixedValue of it.
    /// </summary>
    private Vector3 clickPosion;
    /// <summary>
    /// 恐龙会走路时才响应用户点击地面
    /// </summary>
    private bool walkState;
    /// <summary>
    /// 恐龙正在跑动
    /// </summary>
    private bool running;
    /// <summary>
    /// 恐龙是否需要奔跑
    /// </summary>
    private bool paobuAction;
    /// <summary>
    /// 保存角度的属性
    /// </summary>
    private float turnYangle;

    [Header("出场动画 ture：走  false:跑")]
    public bool walkStart = true;
    /// <summary>
    /// Read for inArMode in FixedUpdate.
    /// </summary>
    private drasalor_baolong controller;
    /// <summary>
    /// Body colliders are matched by name; Update reads elements 0 and 1, so the array needs at
    /// least two.
    /// </summary>
    public GameObject[] modelCollider;
    /// <summary>
    /// Counts body taps in walk mode: 3 attacks, 7 kills, and counting stops at 7 until
    /// fuhuoBtnClick resets it to 0.
    /// </summary>
    private int clickModelCount;
    private float lastClickTime;
    /// <summary>
    /// 复活按钮
    /// </summary>
    public GameObject fuhuoBtn;
    /// <summary>
    /// 相机距离
    /// </summary>
    private float lastDistance;
    /// <summary>
    /// Hidden by AniDead and shown again when the revive fade completes.
    /// </summary>
    public GameObject playUI;
    /// <summary>
    /// 差值
    /// </summary>
    private float fixedValue;
    /// <summary>
    /// 复活动作完成标记
    /// </summary>
    private bool fuohuoActionOver = true;
    /// <summary>
    /// 显示结束标记
    /// </summary>
    private bool showend;
    /// <summary>
    /// When true, idle-mode taps look only for the object named qiaoqiaoban instead of the body.
    /// </summary>
    public bool isInShowModel;
    private float orginalY;
    //缓存音乐源
    private AudioSource mAS;
    /// <summary>
    /// 保存独立的动画UI单独控制
    /// </summary>
    private Tweener onceAniTweer;
    //松开动作控制计数
    private int releaxIndex;

    /// <summary>
    /// Layer 2 for the ground matches the raycast mask 4 (1 &lt;&lt; 2) used in Update.
    /// </summary>
    void Start()
    {
        ground.layer = 2;
        controller = GetComponent<drasalor_baolong>();
        orginalY = obj.localPosition.y;
        mAS = obj.GetComponent<AudioSource>();
    }
    void Update()
    {

        // Runs after doShow ends but outside walk mode: a body tap plays a random idle, and it
        // wakes a sleeping model by walking it for one second.
        if (!walkState && showend && Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Mask 4 selects only layer 2, so only colliders on that layer, the ground among them,
            // can be hit.
            if (Physics.Raycast(ray, out hit, 1000f, 4))
            {
                if (!isInShowModel)
                {
                    // Idle -1 is the dead pose set through AnmIdles(-1), so a dead model ignores
                    // taps.
                    if (ani.GetInteger("Idle") != -1 && (hit.collider.gameObject.name == modelCollider[0].name || hit.collider.gameObject.name == modelCollider[1].name))
                    {
                        Destroy(Instantiate(clickBodyEffect,
                            new Vector3(hit.point.x, hit.point.y + 0.01f, hit.point.z),
                            Quaternion.Euler(0, 0, 0)), 2f);
                        startRandomIdle();
                        if (ani.GetCurrentAnimatorStateInfo(0).IsName(aniName + "|Sleep"))
                        {
                            ani.SetInteger("Move", 1);
                            // The OnComplete fires after 1 second and sets Move back to 0, which
                            // ends the wake-up step.
                            transform.DOScale(1f, 1f).OnComplete(() =>
                            {
                                ani.SetInteger("Move", 0);
                            });
                        }
                    }
                }
                else if(hit.collider.gameObject.name == "qiaoqiaoban")
                {
                    gameObject.SendMessage("qiaoqiaobanAniPlay", true, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        // Everything below needs walk mode, and a tap over the UI canvas is dropped so that
        // pressing a button does not also move the dinosaur.
        if (!walkState || CheckGuiRaycastObjects())
        {
            return;
        }

        //扫描得到平面、进入走路状态时才响应点击
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000f, 4))
            {
                if (hit.collider.gameObject.name == ground.gameObject.name)
                {
                    //走路状态保存位置、保存将控制旋转的角度
                    clickPosion = hit.point;
                    running = true;
                    GameObject waterRipple = Instantiate(prefabRippleEffect,
                        new Vector3(clickPosion.x, clickPosion.y + 0.03f, clickPosion.z), Quaternion.Euler(0, 0, 0));
                    waterRipple.GetComponentInChildren<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent");
                    // The ripple is destroyed after half the length of its ClickEffect2 clip.
                    float time2 = waterRipple.GetComponentInChildren<Animation>()["ClickEffect2"].length;
                    Destroy(waterRipple, time2 / 2);
                    //单位是米
                    float dis = Vector3.Distance(clickPosion, obj.position);
                    Debug.Log("dis  "+dis);
                    // For example, a tap 2 m away gives run (Move 2) with a stop tolerance of 0.3
                    // m, a tap 3 m away runs and stops within 1 m, and a tap 1 m away walks.
                    if (dis > 1.2f)
                    {
                        paobuAction = true;
                    }
                    else
                    {
                        paobuAction = false;
                    }

                    if (dis > 2.5f)
                    {
                        fixedValue = 1;
                    }
                    else
                    {
                        fixedValue = 0.3f;
                    }
                    // Only the yaw is used; FixedUpdate turns obj toward this Turn value.
                    Vector3 lookXZ = GetLookAtEuler(obj, clickPosion);
                    turnYangle = lookXZ.y;
                    ani.SetFloat("Turn", turnYangle);
                    Debug.Log("lookat set turn:"+ turnYangle);
                    // Clears any pose set by the ani* methods before the walk starts.
                    ani.SetInteger("Idle", 0);
                    ani.SetBool("Attack", false);
                }

                // Body taps count only while the model is alive (Idle not -1) and standing (Move
                // 0).
                if (ani.GetInteger("Idle") != -1 && ani.GetInteger("Move") == 0)
                {
                    if(hit.collider.gameObject.name == modelCollider[0].name ||hit.collider.gameObject.name == modelCollider[1].name)
                    {
                        clickPosion = hit.point;
                        Destroy(Instantiate(clickBodyEffect,
                            new Vector3(clickPosion.x, clickPosion.y + 0.01f, clickPosion.z),
                            Quaternion.Euler(0, 0, 0)), 2f);
                        // Counts run 1 to 7: count 3 calls aniAttack, count 7 calls AniDead, and
                        // every other count calls anifangyu; at 7 this test fails, so further taps
                        // only spawn the effect.
                        if (clickModelCount <= 6)
                        {
                            clickModelCount++;
                            Debug.Log("点击延时：" + clickModelCount);
                            if (clickModelCount == 3)
                            {
                                aniAttack();
                            }
                            else if(clickModelCount == 7)
                            {
                                AniDead();

                            }
                            else
                            {
                                anifangyu();
                            }

                        }

                    }
                   
                }

            }
        }

        //走路状态检测松开和进入走路动画
        //检测是否已经走到点击位置
        if (running)
        {
            // Arrival test on every frame: beyond fixedValue, Move stays 1 (walk) or 2 (run);
            // inside it, the model stops with Move 0.
            if (Vector3.Distance(clickPosion, obj.position) > fixedValue)
            {
                if (paobuAction == false)
                {
                    ani.SetInteger("Move", 1);
                }
                else
                {
                    ani.SetInteger("Move", 2);
                }
            }
            else
            {
                running = false;
                //还原为原来的待机状态
                ani.SetInteger("Move", 0);
            }
        }
        
    }

    /// <summary>
    /// Raycasts the current mouse position against RaycastInCanvas; any result means the pointer is
    /// over UI.
    /// </summary>
    bool CheckGuiRaycastObjects()
    {
        PointerEventData eventData = new PointerEventData(eventSystem);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;

        List<RaycastResult> list = new List<RaycastResult>();
        RaycastInCanvas.Raycast(eventData, list);
        return list.Count > 0;
    }

    /*
     不转换为四元数，求出当前脚本挂载的gameObject指向target3D方向的的欧拉角Vector3
    */
    public static Vector3 GetLookAtEuler(Transform  originalObj,Vector3 targetPoint)
    {
        // For example, a target 1 m along world +X from obj gives a yaw (y) of 90; a target above
        // or below also tilts x.
        Vector3 toTarget = targetPoint - originalObj.position;
        Quaternion qua = Quaternion.LookRotation(toTarget);
        return qua.eulerAngles;
    }

    void FixedUpdate()
    {
        var clipInfo = ani.GetCurrentAnimatorStateInfo(0);
        
        // Plays the obj AudioSource while the Idle1B clip is in its first tenth.
        if (clipInfo.IsName(aniName + "|Idle1B") && clipInfo.normalizedTime <= 0.1 && mAS != null)
        {
            mAS.Play();
        }
        
        // fuohuoActionOver is cleared here and by fuhuoBtnClick, so the death handling runs once
        // per death and not during a revive.
        if (fuohuoActionOver)
        {
            if (clipInfo.IsName(aniName + "|Die") && clipInfo.normalizedTime >= 0.9 || 
                clipInfo.IsName(aniName + "|Die1") && clipInfo.normalizedTime >= 0.9 ||
                clipInfo.IsName(aniName + "|Die2") && clipInfo.normalizedTime >= 0.9)
            {
                // Fades the camera's ColorCorrectionCurves saturation to 0 over 2 seconds;
                // fuhuoBtnClick fades it back to 1.
                DOTween.To(() => { return Camera.main.gameObject.GetComponent<ColorCorrectionCurves>().saturation; },
                    x => { Camera.main.gameObject.GetComponent<ColorCorrectionCurves>().saturation = x; }, 0f, 2f);
                fuohuoActionOver = false;
                fuhuoBtn.SetActive(true);
            }

        }

        // Outside AR mode, once the show has ended and walk mode is off, no clip moves the model.
        if (!controller.inArMode && !walkState && showend)
        {
            return;
        }
        //请同步修改 BaolongRunController 恐龙走路行走模型的动画名称后面的增加速度的值
        if (clipInfo.IsName(aniName + "|Walk") |
            clipInfo.IsName(aniName + "|WalkGrowl") | 
            (clipInfo.IsName(aniName + "|Step1+") && clipInfo.normalizedTime < 0.5) | 
            (clipInfo.IsName(aniName + "|Step2+") && clipInfo.normalizedTime < 0.5) | 
            (clipInfo.IsName(aniName + "|ToIdle2B") && clipInfo.normalizedTime < 0.5) |
            (clipInfo.IsName(aniName + "|ToIdle1C") && clipInfo.normalizedTime < 0.5) |
            (clipInfo.IsName(aniName + "|ToIdle2D") && clipInfo.normalizedTime < 0.5) |
            (clipInfo.IsName(aniName + "|ToEatA") && clipInfo.normalizedTime < 0.5) |
            (clipInfo.IsName(aniName + "|ToEatC") && clipInfo.normalizedTime < 0.5) |
            clipInfo.IsName(aniName + "|Step1") |
            clipInfo.IsName(aniName + "|Step2")
            )
        {
            // Move 0 counts as 1 so that transition clips still advance; with Move 1, a moveSpeed
            // of 7 and a 0.02 s step, obj moves about 0.0029 m per step.
            obj.Translate(Vector3.forward * Time.deltaTime * (ani.GetInteger("Move") == 0 ? 1 : ani.GetInteger("Move")) /
                          moveSpeed);
            obj.rotation = Quaternion.Lerp(obj.rotation,
                Quaternion.Euler(obj.eulerAngles.x, ani.GetFloat("Turn"), obj.eulerAngles.z), Time.deltaTime * ang_t);
        }
        //请同步修改 BaolongRunController 恐龙跑动动画的名称
        if (clipInfo.IsName(aniName + "|Run") |
            clipInfo.IsName(aniName + "|RunGrowl") |
            clipInfo.IsName(aniName + "|WalkAtk1") |
            clipInfo.IsName(aniName + "|WalkAtk2") |
            (clipInfo.IsName(aniName + "|StepAtk1") && clipInfo.normalizedTime < 0.6) |
            (clipInfo.IsName(aniName + "|StepAtk2") && clipInfo.normalizedTime < 0.6)
            )
        {
            //保持朝向
            obj.rotation = Quaternion.Lerp(obj.rotation,
                Quaternion.Euler(obj.eulerAngles.x, ani.GetFloat("Turn"), obj.eulerAngles.z), Time.deltaTime * ang_t);
            // Running clips use a fixed factor of 2 whatever Move is: 2 × 0.02 / 7 ≈ 0.0057 m per
            // 0.02 s step.
            obj.Translate(Vector3.forward * Time.deltaTime * 2 /
                          moveSpeed);
        }
    }

    /// <summary>
    /// Entry show: Turn is set to the current yaw so the heading is kept, the model walks or runs
    /// for 1 second, plays Idle 1 for 3 seconds, then ends the show and calls listener.
    /// </summary>
    public void doShow(System.Action listener)
    {
        float rotY = obj.rotation.eulerAngles.y;
        ani.SetFloat("Turn",rotY);
        Debug.Log("doShow set turn:" + rotY);
        if (walkStart)
        {
            ani.SetInteger("Move", 1);
        }
        else
        {
            ani.SetInteger("Move", 2);
        }

        // Tweening the X scale to its own current value acts only as a 1-second timer, and the Y
        // tween inside acts as a 3-second timer in the same way.
        obj.DOScaleX(obj.localScale.x, 1f).OnComplete(()=> {
            ani.SetInteger("Move", 0);
            ani.SetInteger("Idle",1);
            //原地跳跃表演
            obj.DOScaleY(obj.localScale.y, 3f).OnComplete(()=> {
                ani.SetInteger("Idle",0);
                // From here Update answers body taps, and random idles begin after 10 seconds and
                // repeat every 20.
                showend = true;
               
                //开启 转换抖动或尾巴动作
                toogleIdleAni(true,10,20);
                listener();
            });
        });
    }
    /// <summary>
    /// CancelInvoke stops every pending Invoke on this component, including a queued
    /// resetRandomIdle.
    /// </summary>
    public void startWalk()
    {
        toogleIdleAni(false, 10, 20);
        walkState = true;
    }
    /// <summary>
    /// Leaves walk mode: random idles restart, the movement parameters are cleared and Idle is set
    /// to 0 through case 1.
    /// </summary>
    public void endWalk()
    {
        toogleIdleAni(true, 10, 20);
        walkState = false;
        aniStop();

        AnmIdles(0);
    }

    /// <summary>
    /// Clears running so that Update stops its arrival checks, then sets Idle to 0 for rndIdle 0 or
    /// to idle1..idle4 for 1..4; any other value leaves Idle unchanged.
    /// </summary>
    void AnmIdles(int rndIdle,int idle1, int idle2,int idle3,int idle4)
    {
        running = false;
        ani.SetBool("Attack", false);
        ani.SetInteger("Move", 0);
        switch (rndIdle)
        {
            case 0:
                ani.SetInteger("Idle", 0);
                break;
            case 1:
                ani.SetInteger("Idle", idle1);
                break;
            case 2:
                ani.SetInteger("Idle", idle2);
                break;
            case 3:
                ani.SetInteger("Idle", idle3);
                break;
            case 4:
                ani.SetInteger("Idle", idle4);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Sets Idle to exactly idle1: AnmIdles(-1) gives the dead pose, and AnmIdles(7) gives the
    /// default sleep value.
    /// </summary>
    public void AnmIdles(int idle1)
    {
        AnmIdles(1,idle1,0,0,0);
    }
     //随机执行抖动或尾巴动作
    void startRandomIdle()
    {
        // Random.Range with ints excludes the upper bound, so rndIdle is 1..4 and Idle takes the
        // same value until resetRandomIdle sets it to 0 after 2 seconds.
        int rndIdle = Random.Range(1, 5);
        AnmIdles(rndIdle, 1, 2, 3, 4);
        Invoke("resetRandomIdle", 2f);
    }

    void resetRandomIdle()
    {
        AnmIdles(0, 1, 2, 3, 4);
    }

    /// <summary>
    /// When toogle is true, startRandomIdle runs after delay seconds and then every eachTime
    /// seconds; when false, all pending invokes on this component are cancelled.
    /// </summary>
    public void toogleIdleAni(bool toogle,float delay=10,float eachTime=20)
    {
        if (toogle)
        {
            InvokeRepeating("startRandomIdle", delay, eachTime);
            Debug.Log("开启随机播放");
        }
        else
        {
            CancelInvoke();
            Debug.Log("关闭随机播放");
        }
    }

    /// <summary>
    /// Kills the pending one-shot tween so its OnComplete cannot reset Idle from -1 to 0;
    /// FixedUpdate then catches the end of a Die clip and shows fuhuoBtn.
    /// </summary>
    public void AniDead()
    {
 
        if (onceAniTweer != null)
        {
            onceAniTweer.Kill();
        }
        walkState = false;
        playUI.SetActive(false);
        AnmIdles(-1);
    }
    

    /// <summary>
    /// Works like AniDead but keeps playUI visible and starts the desaturation right away.
    /// </summary>
    public void AniDead2()
    {
        if (onceAniTweer != null)
        {
            onceAniTweer.Kill();
        }

        walkState = false;
        AnmIdles(-1);
        DOTween.To(() => { return Camera.main.gameObject.GetComponent<ColorCorrectionCurves>().saturation; },
            x => { Camera.main.gameObject.GetComponent<ColorCorrectionCurves>().saturation = x; }, 0f, 2f).OnComplete(() => {
            });
    }

    /// <summary>
    /// Revive: the flag stays false during the 2-second saturation fade so the Die check cannot
    /// reopen fuhuoBtn, and anifangyu replaces Idle -1 with 1.
    /// </summary>
    public void fuhuoBtnClick()
    {
        fuohuoActionOver = false;
        fuhuoBtn.SetActive(false);
            Debug.Log("fuhuo");
            anifangyu();
        
        ani.SetInteger("Move", 1);
        DOTween.To(() => { return Camera.main.gameObject.GetComponent<ColorCorrectionCurves>().saturation; },
            x => { Camera.main.gameObject.GetComponent<ColorCorrectionCurves>().saturation = x; }, 1f, 2f)
            .OnComplete(() => {
            fuohuoActionOver = true;
            clickModelCount = 0;
            playUI.SetActive(true);
            Debug.Log("fuhuoover");
                // Walk mode resumes only if the aniUI of drasalor_baolong is active.
                walkState = gameObject.GetComponent<drasalor_baolong>().aniUI.activeSelf;
                ani.SetInteger("Move", 0);
            });
    }

    public void aniStop()
    {
        ani.SetBool("Attack", false);
        ani.SetInteger("Move", 0);
        ani.SetInteger("Idle", 0);
    }

    /// <summary>
    /// Attack stays set for 2 seconds, timed by a tween on the root X scale that is stored in
    /// onceAniTweer so a later one-shot can kill it first.
    /// </summary>
    public void aniAttack()
    {
        if (onceAniTweer != null)
        {
            onceAniTweer.Kill();
        }

        ani.SetBool("Attack", true);
        ani.SetInteger("Move", 0);
        ani.SetInteger("Idle", 0);
        onceAniTweer = transform.DOScaleX(1f, 2f).OnComplete(() =>
        {
            ani.SetBool("Attack", false);
        });
        // A model in the Sleep state is also walked for 1 second to leave it.
        if (ani.GetCurrentAnimatorStateInfo(0).IsName(aniName + "|Sleep"))
        {
            ani.SetInteger("Move", 1);
            transform.DOScale(1f, 1f).OnComplete(() =>
            {
                ani.SetInteger("Move", 0);
            });
        }
    }

    /// <summary>
    /// Sets Idle 1 and returns it to 0 after 2 seconds, and wakes a sleeping model the same way as
    /// aniAttack.
    /// </summary>
    public void anifangyu()
    {
        if (onceAniTweer != null)
        {
            onceAniTweer.Kill();
        }

        AnmIdles(1, 1, 2, 3, 4);
        
        onceAniTweer = transform.DOScaleX(1f, 2f).OnComplete(() =>
        {
            AnmIdles(0, 1, 2, 3, 4);
        });
        if (ani.GetCurrentAnimatorStateInfo(0).IsName(aniName + "|Sleep"))
        {
            ani.SetInteger("Move", 1);
            transform.DOScale(1f, 1f).OnComplete(() =>
            {
                ani.SetInteger("Move", 0);
            });
        }
    }

    /// <summary>
    /// Alternates poses: the first call gives Idle 2, the second Idle 3, the third Idle 2 again,
    /// and each resets to 0 after 2 seconds.
    /// </summary>
    public void aniReleax()
    {
        if (onceAniTweer != null)
        {
            onceAniTweer.Kill();
        }
        
        releaxIndex++;
        if (releaxIndex % 2 == 1)
        {
            AnmIdles(2, 1, 2, 3, 4);
        }
        else
        {
            AnmIdles(3, 1, 2, 3, 4);
        }

        onceAniTweer = transform.DOScaleX(1f, 2f).OnComplete(() =>
        {
            AnmIdles(0, 1, 2, 3, 4);
        });
        if (ani.GetCurrentAnimatorStateInfo(0).IsName(aniName + "|Sleep"))
        {
            ani.SetInteger("Move", 1);
            transform.DOScale(1f, 1f).OnComplete(() =>
            {
                ani.SetInteger("Move", 0);
            });
        }
    }

    /// <summary>
    /// There is no reset tween, so sleepAniIntValue stays as Idle until another call changes it;
    /// killing the old tween stops an earlier reset from ending the sleep.
    /// </summary>
    public void aniSleep()
    {
        if (onceAniTweer != null)
        {
            onceAniTweer.Kill();
        }

        AnmIdles(sleepAniIntValue);
    }

    /// <summary>
    /// Sets Idle 4 with no timed reset.
    /// </summary>
    public void anijingti()
    {
        if (onceAniTweer != null)
        {
            onceAniTweer.Kill();
        }
        AnmIdles(4);
        if (ani.GetCurrentAnimatorStateInfo(0).IsName(aniName + "|Sleep"))
        {
            ani.SetInteger("Move", 1);
            transform.DOScale(1f, 1f).OnComplete(() =>
            {
                ani.SetInteger("Move", 0);
            });
        }
    }

    /// <summary>
    /// Keeps eatAniIntValue as Idle until another call changes it.
    /// </summary>
    public void aniEat()
    {
        if (onceAniTweer != null)
        {
            onceAniTweer.Kill();
        }

        AnmIdles(eatAniIntValue);
    }
}
