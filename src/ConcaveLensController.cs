/*
 * Stages a lens demonstration in three modes by switching which scene objects are active and by
 * playing or freezing clips on two Animation components. Every mode entry first runs InitScene,
 * which hides all groups, stops clips, coroutines and Invoke calls, turns the three toggles off
 * and recentres the slider, so each mode starts from the same state. In Concept mode, progress
 * picks a step on fixedAni, played at speed 0.36. In App mode, the toggles and the arc slider pose
 * clips on m_Animation through setanitimeState, and sliderPointUp adds an end pose only when
 * kaiguan1 and kaiguan3 are both on and the slider sits at an end.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

public class ConcaveLensController : PhysicsCharacterBase
{
	public Animation ani;
	public Animation fixedAni;
	public GameObject fixedModel;
	public GameObject shiyanqicai;
	public GameObject xuanzhuanLight;
	public GameObject yanjing;
	public GameObject jingpian;
	public GameObject caozuoUI;
	public GameObject famauibtn;
	private bool isfamaUIExtend=false;
	private Transform famaExtendUIbg;
	public SToggle kaiguan1;
	public SToggle kaiguan2;
	public SToggle kaiguan3;
	public ArcSlider slider;
	private bool isIncaozuo;
	/// <summary>
	/// Last slider value, compared with 0.99 and 0.01 in sliderPointUp; InitScene puts it back to
	/// the midpoint along with the slider.
	/// </summary>
	private float sliderCurV=0.5f;
	public MeshRenderer[] yanjingmeshs;

	private Tweener startTweener;
	private Vector3 yanjingInitPosition;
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
						PlayAnim(fixedAni, "yanshi2", 0.36f, PlayMode.StopAll);
						break;
					case 2:
						PlayAnim(fixedAni, "yanshi3", 0.36f, PlayMode.StopAll);
						break;
					case 3:
						StartCoroutine(yanshi4Action());
						SetObjActive(xuanzhuanLight, true);
						break;
					case 4:
						// Stops yanshi4Action first so its delayed switch to yanshi4 cannot
						// replace yanshi5ani.
						StopAllCoroutines();
						StartCoroutine(yanshi5Action());
						break;
					case 5:
						StopAllCoroutines();
						PlayAnim(fixedAni, "yanshi6", 0.36f, PlayMode.StopAll);
						break;
				}
				break;
			case BtnState.App:
				ClickApp();
				break;
			default:
				break;
		}
	}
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
						PlayAnim(fixedAni, "yanshi2", 0.36f, PlayMode.StopAll);
						break;
					case 2:
						// Stepping back here also stops a running yanshi4Action and hides the
						// light that progress 3 turned on.
						StopAllCoroutines();
						PlayAnim(fixedAni, "yanshi3", 0.36f, PlayMode.StopAll);
						SetObjActive(xuanzhuanLight, false);
						break;
					case 3:
						StopAllCoroutines();
						StartCoroutine(yanshi4Action());
						break;
					case 4:
						StartCoroutine(yanshi5Action());
						break;
					case 5:
						// Rebuilds the step from a cleared scene, rewinding yanshi2 and yanshi6 so
						// that yanshi6 replays from its start.
						InitScene();
						SetObjActive(fixedModel, true);
						ResetAnim(fixedAni, "yanshi2");
						ResetAnim(fixedAni, "yanshi6");
						PlayAnim(fixedAni, "yanshi6", 0.36f, PlayMode.StopAll);
						break;
				}
				break;
			default:
				break;
		}
	}

	/**
	 * 开场按钮
	 */
	protected override void ClickIntroduce()
	{
		InitScene();
		SetObjActive(yanjing, true);
		StartCoroutine(startAction());

	}

	/**
	 * 概念按钮
	 */
	protected override void ClickConcept()
	{
		InitScene();
		SetObjActive(fixedModel, true);
		ResetAnim(fixedAni, "yanshi2");
		PlayAnim(fixedAni, "yanshi1", 0.36f, PlayMode.StopAll);

	}

	/**
	 * 应用按钮
	 */
	protected override void ClickApp()
	{
		InitScene();
		SetObjActive(shiyanqicai, true);
		SetObjActive(xuanzhuanLight, true);
		ResetAnim("yanshi4");
		SetObjActive(caozuoUI,true);
		SetObjActive(famauibtn,true);
	}


	/**
	 * 视频播放结束回调
	 */
	protected override void OpenAnimEnd()
	{
		ClickIntroduce();
	}

	/**
	 * 脚本开始运行回调
	 */
	protected override void OnStart()
	{
		// Cached once so startAction can return jingpian to this spot before every replay of its
		// move.
		yanjingInitPosition = jingpian.transform.localPosition;
		famaExtendUIbg=famauibtn.transform.Find("bg");
		famauibtn.GetComponent<Button>().onClick.AddListener(famaBtnClick);
		kaiguan1.onValueChange.AddListener(toggle1);
		kaiguan2.onValueChange.AddListener(toggle2);
		kaiguan3.onValueChange.AddListener(toggle3);
		slider.onValueChanged.AddListener(sliderchange);
		InitScene();
		SetObjActive(yanjing,true);
	}

	/**
	 * 场景初始化
	 */
	void InitScene()
	{
		SetObjActive(shiyanqicai, false);
		SetObjActive(fixedModel, false);
		SetObjActive(yanjing, false);
		SetObjActive(xuanzhuanLight, false);
		SetObjActive(xuanzhuanLight, false);
		SetObjActive(caozuoUI,false);
		SetObjActive(famauibtn,false);
		CancelInvoke();
		kaiguan1.IsOn = false;
		kaiguan2.IsOn = false;
		kaiguan3.IsOn = false;
		// famaBtnClick toggles, so it is called only while the panel is open, which collapses it.
		if(isfamaUIExtend){
			famaBtnClick();
		}
		slider.Init();
		sliderCurV = 0.5f;
		slider.initAngle=90f;
		StopAllAnim();
		StopAllCoroutines();
		ResetAllAnim();
		ResetAnim("start");
	}
	private void toggle1(bool ison)
	{
		if (ison)
		{
			// On, the clip is posed at its last frame; off, the yc poses are cleared and the clip
			// goes back to frame 0.
			setanitimeState("kaiguan1", GetAnimLength("kaiguan1"));
			sliderPointUp();
		}
		else
		{
			resetycAni();
			setanitimeState("kaiguan1", 0f);
		}
	}
	private void toggle2(bool ison)
	{
		if (ison)
		{
			setanitimeState("kaiguan2", GetAnimLength("kaiguan2"));
		}
		else
		{
			setanitimeState("kaiguan2", 0f);
		}
	}
	private void toggle3(bool ison)
	{
		if (ison)
		{
			setanitimeState("kaiguan3", GetAnimLength("kaiguan3"));
			sliderPointUp();
		}
		else
		{
			resetycAni();
			setanitimeState("kaiguan3", 0f);
		}
	}
	private void resetycAni()
	{
		ResetAnim("yc1");
		ResetAnim("yc2");
	}
	private void sliderchange(float v)
	{
		if(isfamaUIExtend){
			famaBtnClick();
		}
		// The value maps inversely onto clip time: with a 2 s clip, v = 0.25 samples 1.5 s and v =
		// 1 samples 0 s. The yc poses are then cleared and checked again for the new value.
		setanitimeState("xuanzhuan2", GetAnimLength("xuanzhuan2") * (1 - v));
		sliderCurV = v;
		resetycAni();
		sliderPointUp();
	}
	public void sliderPointUp()
	{
		// Needs both kaiguan1 and kaiguan3 on; at 0.99 or above yc1 is posed at its end, at 0.01
		// or below yc2, and in between nothing is added.
		if (sliderCurV >= 0.99f && kaiguan1.isOn && kaiguan3.isOn)
		{
			setanitimeState("yc1", GetAnimLength("yc1"));
		}
		else if (sliderCurV <= 0.01f && kaiguan1.isOn && kaiguan3.isOn)
		{
			setanitimeState("yc2", GetAnimLength("yc2"));
		}
	}
	IEnumerator startAction()
	{
		ResetAnim(ani, "start");
		SetMonosEnabled(yanjingmeshs,true);
		jingpian.transform.localPosition=yanjingInitPosition;
		// Moves the lens 0.1 up and 0.05 along z in local space over one second; the one-second
		// wait lets the move finish before start plays.
		startTweener=DOLocalMove(jingpian.transform, new Vector3(yanjingInitPosition.x,yanjingInitPosition.y+0.1f,yanjingInitPosition.z+0.05f), 1f);
		yield return new WaitForSeconds(1);
		ani.Play("start");
	}
	IEnumerator yanshi4Action()
	{
		PlayAnim(fixedAni, "yanshi4_1", 0.36f, PlayMode.StopAll);
		// Clip length is divided by the 0.36 speed to get real time, so a 1.8 s clip waits 5 s
		// before yanshi4 follows.
		yield return new WaitForSeconds(GetAnimLength(fixedAni, "yanshi4_1") / 0.36f);
		PlayAnim(fixedAni, "yanshi4", 0.36f, PlayMode.StopAll);
	}
	IEnumerator yanshi5Action()
	{
		PlayAnim(fixedAni, "yanshi5ani", 0.36f, PlayMode.StopAll);
		// Plays yanshi5ani for 0.6 s, holds it still for 2 s by setting its speed to 0, then
		// resumes at 0.36.
		yield return new WaitForSeconds(0.6f);
		fixedAni["yanshi5ani"].speed = 0;
		yield return new WaitForSeconds(2f);
		fixedAni["yanshi5ani"].speed = 0.36f;
	}
	#region famaUI
	public void famaBtnClick(){
		if(isfamaUIExtend){
			// Scales the bg child to 0 or 1 over 0.4 s, then flips the flag that records which
			// state was asked for.
			DOScale(famaExtendUIbg,0,0.4f,0)?.SetEase(Ease.InBack);
		}else{
			DOScale(famaExtendUIbg,1,0.4f,0)?.SetEase(Ease.InBack);
		}
		isfamaUIExtend=!isfamaUIExtend;

	}
	#endregion

	#region 方法
	/// <summary>
	/// Poses a clip at a fixed time without letting it run: Sample applies that frame while the
	/// state is enabled, and disabling the state afterwards keeps playback from moving it on.
	/// </summary>
	void setanitimeState(string aniname, float curtime)
	{
		m_Animation.Play(aniname);
		m_Animation[aniname].time = curtime;
		m_Animation[aniname].enabled = true;
		m_Animation.Sample();
		m_Animation[aniname].enabled = false;
		m_Animation[aniname].time = curtime;
	}
	void setFixedanitimeState(string aniname, float curtime)
	{
		fixedAni.Play(aniname);
		fixedAni[aniname].time = curtime;
		fixedAni[aniname].enabled = true;
		fixedAni.Sample();
		fixedAni[aniname].enabled = false;
		fixedAni[aniname].time = curtime;
	}
	#endregion
}
