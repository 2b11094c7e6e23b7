/*
 * Presents a dinosaur model either in AR or in a fallback skybox scene, and moves the user between
 * a text view, a walking model view and an underground virtual view. checkAREnable picks which
 * camera counts as the AR camera; in skybox mode it also starts the intro at once through
 * groundPlaneFirstUse and onfound. Awake caches components, scales and positions that later tweens
 * and resets return to, so it has to run before any public method. The views share mCurIndex,
 * inVirtualScene and the recorded positions, and exactly one camera holds the "MainCamera" tag at
 * a time, handed over as views change.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;
using System;
using Lean.Touch;
using Random = UnityEngine.Random;
using UnityStandardAssets.ImageEffects;
using DG.Tweening.Core;
using System.Linq;
using Vuforia;
using NPinyin;
using UnityEngine.Rendering;
using DG;

public partial class drasalor_baolong : MonoBehaviour
{

	/// <summary>
	/// Set on the first onfound call so the intro show runs only once.
	/// </summary>
	private bool istracked = false;
	/// <summary>
	/// True between trackInShenmikongjian and modelControlBack; trackedKonglongInit uses it to
	/// choose which of the two to run.
	/// </summary>
	private bool inVirtualScene = false;

    public Transform arCamera;

    public Transform MainModel;

	public GameObject inintShowObj;

	public GameObject controlSceneTitleObj;

    BaolongRunController runManager;
    
    public GameObject FirstUI;

    public GameObject aniUI;

	public Transform shenmikongjian;

	GameObject treeElements;

    public GameObject doorParticle;
    /// <summary>
    /// doorParticleScale and treeElementScale are the Awake scales that shenmikongjianScale grows
    /// back to. rouScale restores the food after it shrinks to zero. showPosition is the model's
    /// position at Awake, and endShowPosition is its position once doShow finishes. konglongScaleV
    /// is the post-show scale that undoes any pinch scaling before walking.
    /// </summary>
    Vector3 doorParticleScale, treeElementScale, rouScale, orginalScale, konglongScaleV, showPosition, endShowPosition;

    public GameObject chufaqi;

	public GameObject fallowCamera;

	public GameObject inTip;

	GameObject camera;

	public GameObject dixing;

	/// <summary>
	/// Index into introduceTxts; nextZhishi and preZhishi wrap it at both ends.
	/// </summary>
	int mCurIndex = 0;

	[HideInInspector]
	public string[] introduceTxts;

	Text progressText;

	Text itemIntroduceText;

	public GameObject detailsUI;

    public GameObject lengthObj;

    private TextMesh[] Text3d;
    
     public GameObject renLengthObj;

    private TextMesh[] renText3d;

    Animator renLengthAni;

    public GameObject renObj;

	[HideInInspector]
	public float shadowPlaneY;

	[HideInInspector]
	public float skyboxCameraX;

	Tweener length3dTween;

	Animator lengthAni;

	GameObject aniText;

	public GameObject rouObj;

	ThrowObj toushiS;


	[HideInInspector]
	public Tweener toushiTweer;

	LeanScale scaleScript;

	LeanTouchRotateX rotateScript;

	public Transform tianpingObj;

	public Transform daxiangObj;

	public Transform tianping_rotateObj;

	[HideInInspector]
	public Sequence tianpingQueue;

	[HideInInspector]
	public drasalor_BaolongAnimatorSceneController aniManager;

	public Text mainIntroduceText;

	drasalor_baolongTexts textManager;

    public InterfaceAnimManager kejiActionManage;

    public Button leftArrowBtn;

    public Button rightArrowBtn;

	public GameObject yachiCamera;

	public GameObject shiqi3dUI;

	[HideInInspector]
	public Transform shiqiName3d;

	[HideInInspector]
	public float shiqiRotateVy;

	public GameObject back2ArTrackedObj;

    public GameObject skyboxCamera;

    public Material clothesMaterial;

    public Texture[] ts;

	public PeiYinAudioManager peiyinController;
    //是否为AR模式
    public bool inArMode = false;

    /// <summary>
    /// Kept so a new title tween can kill the old one; otherwise a stale OnComplete could hide the
    /// title early.
    /// </summary>
    Tweener tileTween2;

    void Awake()
    {
		doorParticleScale = doorParticle.transform.localScale;
        runManager = GetComponent<BaolongRunController>();

        aniManager = GetComponent<drasalor_BaolongAnimatorSceneController>();

		camera = fallowCamera.GetComponentInChildren<Camera>().gameObject;

		textManager = GetComponent<drasalor_baolongTexts>();

		introduceTxts = textManager.introduceTexts;

		progressText = detailsUI.transform.GetChild(0).Find("progressText").GetComponent<Text>();

		itemIntroduceText = detailsUI.transform.GetChild(0).Find("mianIntroduceText").GetComponent<Text>();

		Text3d = lengthObj.GetComponentsInChildren<TextMesh>(true);

        renText3d = renLengthObj.GetComponentsInChildren<TextMesh>(true);
        lengthAni = lengthObj.GetComponent<Animator>();
		
        renLengthAni = renLengthObj.GetComponent<Animator>();

		aniText = lengthObj.transform.Find("text").gameObject;

        // toushiS and rouScale are set only when rouObj is assigned.
        if(rouObj!=null)
		{
			toushiS = rouObj.GetComponent<ThrowObj>();
			rouScale = rouObj.transform.localScale;
		}




		orginalScale = runManager.obj.transform.localScale;

		rotateScript = runManager.obj.GetComponent<LeanTouchRotateX>();

		scaleScript = runManager.obj.GetComponent<LeanScale>();
		// The two ideographic spaces indent the first line of the text.
		mainIntroduceText.text ="　　" +　GetComponent<drasalor_baolongTexts>().mainText;

		shiqiName3d = shiqi3dUI.transform.Find("nameUI");
		shiqiRotateVy = shiqiName3d.localRotation.eulerAngles.y;

        showPosition = runManager.obj.localPosition;
        shadowPlaneY = runManager.ground.transform.localPosition.y;

		skyboxCameraX = skyboxCamera.transform.localRotation.eulerAngles.x;


		treeElements = shenmikongjian.Find("childrenElement").gameObject;

		treeElementScale = treeElements.transform.localScale;
    }

    
    void inSkyBoxMode()
    {
        // Moving the tag makes Camera.main resolve to the skybox camera.
        skyboxCamera.tag = "MainCamera";
        groundPlaneFirstUse();
    }

    /// <summary>
    /// In AR mode this only stores the camera and adds colour correction, without starting the
    /// show. In skybox mode it calls groundPlaneFirstUse immediately.
    /// </summary>
    public void checkAREnable(bool isar, Camera arCamera1){

        inArMode = isar;

        if(isar){

            arCamera = arCamera1.transform;
            
            arCamera1.gameObject.AddComponent<ColorCorrectionCurves>();

        }else{

            arCamera = skyboxCamera.transform;

			inSkyBoxMode();
        }

    }

	public void groundPlaneFirstUse()
	{
        onfound();
		inintShowObj.GetComponentInChildren<Text>().text = textManager.ModelName;
		inintShowObj.SetActive(true);

		// Scaling to 1 over 5 s acts as a timer, so the name banner is hidden once the tween
		// completes.
		transform.DOScale(1f, 5f).OnComplete(()=>{
			inintShowObj.SetActive(false);
		});
		
	}

    // 追踪到场景
    void onfound()
    {
        if (!istracked)
        {

            istracked = true;

            if (inArMode)
            {
                // LookAt followed by keeping only the yaw turns the model to face the camera while
                // it stays upright.
                runManager.obj.LookAt(arCamera.position);
                runManager.obj.localRotation = Quaternion.Euler(0f,runManager.obj.localRotation.eulerAngles.y,0f);

                shenmikongjian.LookAt(arCamera.position);
                // Subtracting 180 makes the scene's +Z axis point away from the camera instead of
                // at it.
                shenmikongjian.localRotation = Quaternion.Euler(0,shenmikongjian.localRotation.eulerAngles.y - 180f,0);
            }
            else
            {
				// In skybox mode the return-to-AR object is destroyed; later code touches it only
				// in AR branches.
				Destroy(back2ArTrackedObj);
            }

            runManager.doShow(() => {

				if(peiyinController!=null)
				{
					peiyinController.playAniClip(0);
				}

				FirstUI.SetActive(true);

				// Recorded after the show ends; the back actions return the model here.
				endShowPosition = runManager.obj.localPosition;

				rotateScript.enabled = true;

				scaleScript.enabled = true;

				konglongScaleV =runManager.obj.localScale;

				// Shrinks the tree elements and door particle to zero over 1 s, then hides the
				// scene until modelControlClick shows it.
				shenmikongjianScale(1f,false).OnComplete(()=>{
					shenmikongjian.gameObject.SetActive(false);
				});
            });
        }
    }



	//------------------- 左下角菜单点击构建各种事件 -------------------
	//从文本浏览界面到模型浏览界面
	public void textControlClick()
	{
	  	// Shows the entry at the current mCurIndex, which also plays its audio and sends
	  	// clickConstruct_Child.
	  	changeDetailsShowState();
		detailsUI.SetActive(true);
		FirstUI.SetActive(false);
		runManager.toogleIdleAni(false, 10, 20);

		runManager.isInShowModel = true;
	}

	//从模型浏览界面到文本浏览界面
	public void backFormTextControl()
	{
		runManager.isInShowModel = false;
		detailsUI.SetActive(false);
		FirstUI.SetActive(true);
		runManager.toogleIdleAni(true, 10, 20);

        if(peiyinController!=null)
		{
			peiyinController.back2StopAudio();
		}

		// With RequireReceiver, Unity logs an error if no component on this GameObject implements
		// backformConstruct_Child.
		SendMessage("backformConstruct_Child", SendMessageOptions.RequireReceiver);
        //简化流程
        if(!inArMode){
            // Only skybox mode snaps the model back; in AR it stays where it is.
            runManager.obj.localPosition = endShowPosition;
        }
    }
    

	//从文本浏览界面到AR模型界面
	public void modelControlClick()
	{
        
        if(peiyinController!=null)
		{
			peiyinController.playAniClip(1);
		}

		runManager.isInShowModel = true;

		if(tileTween2!=null)
		{
			tileTween2.Kill();
		}
		controlSceneTitleObj.SetActive(true);

		controlSceneTitleObj.GetComponentInChildren<Text>().text = textManager.controlSceneTitle;

		// Shows the title for 3 s. If the tip is visible when it ends, the tip slides back to y
		// -115, undoing the -320 shift that trackInShenmikongjian applies while the title is up.
		tileTween2 = controlSceneTitleObj.transform.DOScale(1f, 3f).OnComplete(()=>{
			controlSceneTitleObj.SetActive(false);
			if(inTip.activeSelf)
			{
				inTip.GetComponent<RectTransform>().DOAnchorPosY(-115,0.5f);
			}
		});
		
		// Touch rotate and scale are off while walking and come back on in modelControlBack.
		rotateScript.enabled = false;

		scaleScript.enabled = false;

		//构建走路的设置
		runManager.obj.localScale = konglongScaleV;
		runManager.startWalk();
		FirstUI.SetActive(false);
		aniUI.SetActive(true);	

		treeElements.SetActive(true);

        if (inArMode)
        {
            //改变粒子位置
            doorParticle.transform.localPosition = new Vector3(doorParticle.transform.localPosition.x, doorParticle.transform.localPosition.y, 0.2021f);
            doorParticle.SetActive(true);
            shenmikongjian.gameObject.SetActive(true);

            // In AR the portal grows back over 1 s before the trigger appears; the skybox branch
            // uses a duration of 0 so it completes at once.
            shenmikongjianScale(1f, true).OnComplete(() =>
            {
                chufaqi.SetActive(true);
            });
        }
        else
        {
            doorParticle.SetActive(true);

            runManager.obj.localPosition = showPosition;

            shenmikongjian.gameObject.SetActive(true);

            shenmikongjianScale(0f, true).OnComplete(() =>
            {
                chufaqi.SetActive(true);
            });
        }
    }




    //-------------浏览模型到文本浏览的操作---------------

    public void modelControlBack()
    {

        if (peiyinController != null)
        {
            peiyinController.back2StopAudio();
        }

        // Duration 0 collapses the portal and trees immediately.
        shenmikongjianScale(0f, false);

        runManager.isInShowModel = false;
        rotateScript.enabled = true;
        scaleScript.enabled = true;
        runManager.endWalk();

        dixing.SetActive(false);
        fallowCamera.SetActive(false);
        // The follow camera gives up the tag, and it returns to the AR or skybox camera so that
        // exactly one camera carries it.
        camera.tag = "Untagged";

        if (inArMode)
        {
            arCamera.gameObject.tag = "MainCamera";
            back2ArTrackedObj.SetActive(false);
        }
        else
        {
            skyboxCamera.gameObject.tag = "MainCamera";
        }

        runManager.obj.localPosition = endShowPosition;

        inTip.SetActive(false);

        // Ground scale 2 is the surface view; trackInShenmikongjian shrinks it to about 0.885 for
        // the underground view.
        runManager.ground.transform.localScale = new Vector3(2, 2, 2);

        FirstUI.SetActive(true);
        aniUI.SetActive(false);

        shenmikongjian.gameObject.SetActive(false);
        treeElements.SetActive(false);
        inVirtualScene = false;
    }



    //-------------进入地板之下虚拟视角---------------
    public void trackInShenmikongjian()
    {

        // Sets the trees to unit scale instantly rather than to the cached treeElementScale.
        treeElements.transform.DOScale(1f, 0);

        inVirtualScene = true;
        chufaqi.SetActive(false);

        dixing.SetActive(true);
        fallowCamera.SetActive(true);
        if (inArMode)
        {
			if(peiyinController!=null)
			{
				peiyinController.playAniClip(2);
			}
            arCamera.gameObject.tag = "Untagged";
            back2ArTrackedObj.SetActive(true);
            runManager.AnmIdles(0);
            runManager.obj.localPosition = showPosition;

            runManager.obj.localRotation = Quaternion.Euler(0, runManager.obj.localRotation.eulerAngles.y, 0);

            inTip.SetActive(true);
			if(controlSceneTitleObj.activeSelf)
			{
				// Raises the tip to -320 while the title is still on screen so the two don't
				// overlap. The tip's own completion puts it back at -115.
				inTip.GetComponent<RectTransform>().DOAnchorPosY(-320,0.5f);
			}
           
            inTip.transform.DOScale(1f, 3f).OnComplete(() => {
                inTip.SetActive(false);
                inTip.GetComponent<RectTransform>().DOAnchorPosY(-115, 0f);
            });

        }
        else
        {
            skyboxCamera.gameObject.tag = "Untagged";
        }

        // The follow camera becomes Camera.main in both modes.
        camera.tag = "MainCamera";

        doorParticle.SetActive(false);

    	runManager.ground.transform.localScale = new Vector3(0.8853859f,0.8853859f,0.8853859f);
  
    }

    /// <summary>
    /// Toggles between the underground view and the model view, so calling it twice returns to the
    /// starting view.
    /// </summary>
    public void trackedKonglongInit()
    {
        if (inVirtualScene)
        {
            modelControlBack();
        }
        else
        {
            trackInShenmikongjian();
        }
    }


	//-------------文本说明界面 左右下角进行左右操作------------
	public void nextZhishi()
	{
		// Wraps forward: with 5 texts and index 4, 4 > 3 sets it to -1, and the increment gives 0.
		if(mCurIndex>introduceTxts.Length-2)
		{
			mCurIndex = -1;
		}

		mCurIndex++;

		changeDetailsShowState();
	}

	public void preZhishi()
	{
		// Wraps backward: from index 0 it becomes Length, and the decrement gives Length-1, e.g. 4
		// of 5.
		if(mCurIndex<1)
		{
			mCurIndex = introduceTxts.Length;
		}
		mCurIndex--;

		changeDetailsShowState();
		
	}

	void changeDetailsShowState()
	{

		// Shown 1-based, so index 2 of 5 texts reads "3/5".
		progressText.text = (mCurIndex+1)+"/"+introduceTxts.Length;

		itemIntroduceText.text = "　　"+introduceTxts[mCurIndex];
		clickConstruct(mCurIndex);
	}

	//--------------------------------------模型自动控制-----------------------------------------------
	void clickConstruct(int curindex)
	{
		if(peiyinController!=null)
		{
			// The clip for the current step comes from stepClips[mCurIndex]. DontRequireReceiver
			// means a missing playAudioClip handler is silently ignored.
			peiyinController.gameObject.SendMessage("playAudioClip",peiyinController.stepClips[mCurIndex],SendMessageOptions.DontRequireReceiver);
		}
		
		SendMessage("clickConstruct_Child", curindex,SendMessageOptions.RequireReceiver);

    }
		
	//--------------------------------------翘翘板动画-----------------------------------------------
	public void qiaoqiaobanAniPlay(bool isclick)
	{
		// A press while the seesaw is still moving is ignored instead of restarting it.
		if(tianpingQueue!=null)
		{
			if(tianpingQueue.IsPlaying())
			{
				return;
			}
		}

        
		// Starts tilted at 11° and then swings -7, 4, -2, 1, -1, 0 at 0.2 s each, a 1.2 s damped
		// settle.
		tianping_rotateObj.localRotation = Quaternion.Euler(11,0,0);
        tianpingQueue = DOTween.Sequence();

		if(!isclick)
		{
			// When not started by a click, the elephant first drops 0.07 from its current height
			// over 0.5 s, making the run 1.7 s.
			tianpingQueue.Append(daxiangObj.DOLocalMoveY(daxiangObj.localPosition.y -0.07f,0.5f));
		}
		

		tianpingQueue.Append(tianping_rotateObj.DOLocalRotate(new Vector3(-7,0,0),0.2f,RotateMode.Fast));
		tianpingQueue.Append(tianping_rotateObj.DOLocalRotate(new Vector3(4,0,0),0.2f,RotateMode.Fast));
		tianpingQueue.Append(tianping_rotateObj.DOLocalRotate(new Vector3(-2,0,0),0.2f,RotateMode.Fast));
		tianpingQueue.Append(tianping_rotateObj.DOLocalRotate(new Vector3(1,0,0),0.2f,RotateMode.Fast));
		tianpingQueue.Append(tianping_rotateObj.DOLocalRotate(new Vector3(-1,0,0),0.2f,RotateMode.Fast));
		tianpingQueue.Append(tianping_rotateObj.DOLocalRotate(new Vector3(0,0,0),0.2f,RotateMode.Fast));
		tianpingQueue.Play();
    }
    

    //------------抛出食物--------
    public void introduceEat()
    {

		// Restores the food's size, which the previous run shrank to zero.
		rouObj.transform.localScale = rouScale;

        // The food is thrown only after the 0.5 s turn toward the camera.
        doRotate2ARCamera(runManager.obj).OnComplete(() => {

			toushiS.Throw(arCamera);
			rouObj.SetActive(true);

        });

		// Scaling to 1 serves as a jumpTime timer that starts at the same moment as the turn. On
		// completion the eat animation starts, the food shrinks to zero over 7 s, and then the
		// animation stops; toushiTweer always points at the tween currently running.
		toushiTweer = transform.DOScaleX(1f,toushiS.jumpTime).OnComplete(()=>{
			runManager.aniEat();

			//食物缩放
			toushiTweer = rouObj.transform.DOScale(new Vector3(0, 0, 0), 7f).SetEase(Ease.InQuad ).OnComplete(()=>{
				runManager.aniStop();
			});


		});
    }
    /// <summary>
    /// Returns the turn tween so callers can chain OnComplete. The original pitch and roll are kept
    /// and only the local yaw is animated.
    /// </summary>
    public Tweener doRotate2ARCamera( Transform obj)
    {
        //思路是 将对象的角度重新设置LookAt ARCamera 之后获得rotation
        //然后再重置 lookAt之前的localRoation 然后 设置角度插值到前一次 LookAt ARCamera 之后获得到的 rotation

        Quaternion sourceRotation = obj.localRotation;

        obj.LookAt(arCamera.position);//设置LookAt
        float lookAtRotationY = obj.rotation.eulerAngles.y;
        float lookAtlocalRotationY = obj.localRotation.eulerAngles.y;

        obj.localRotation = sourceRotation;

        // The Animator "Turn" parameter gets the world-space yaw, while the tween uses the local
        // yaw.
        runManager.ani.SetFloat("Turn", lookAtRotationY);
        Debug.Log("doRotate2ARCamera set turn:" + lookAtRotationY);

        return obj.DOLocalRotate(new Vector3(sourceRotation.eulerAngles.x, lookAtlocalRotationY, sourceRotation.eulerAngles.z), 0.5f);
    }

    /// <summary>
    /// Growing restores the cached scales and shrinking goes to zero. Only the door particle tween
    /// is returned; the tree tween has the same duration.
    /// </summary>
    Tweener shenmikongjianScale(float duration, bool zoomIn)
	{
		if (zoomIn)
		{
			treeElements.transform.DOScale(treeElementScale, duration);
            return doorParticle.transform.DOScale(doorParticleScale, duration);
		}
		else
		{
			treeElements.transform.DOScale(0f, duration);
            return doorParticle.transform.DOScale(0f, duration);
        }

	}

	public void changeClothes()
	{
		// Finds the current texture's slot in ts and moves to the next one with wrap-around. With
		// 3 textures on ts[2], x becomes 3 and 3 % 3 gives ts[0]; a texture not in ts leaves x at
		// 0, so ts[1] is chosen.
		int x = 0;
		for(int i =0 ; i < ts.Length; i++)
		{
			if(clothesMaterial.mainTexture == ts[i])
			{
				x = i;
				break;
			}
		}

		x++;

		int index = x % ts.Length;

		clothesMaterial.mainTexture = ts[index];

	}
}
