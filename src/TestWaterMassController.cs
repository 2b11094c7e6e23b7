/*
 * Runs a staged Unity scene with three modes: an introduction animation, a concept demo that the
 * left and right buttons step through clips "yanshi1" to "yanshi5", and an app mode where the user
 * picks toggles and drags youmaSlider until a gram readout hits a target value. The modes share
 * state through isIncaozuoName, curSelectToggle and a few flags, and InitScene resets all of it
 * before each mode starts. OnStart must run first: it caches the TextMesh components and wires the
 * buttons, the slider and the animation-time callbacks. Each toggle choice starts a coroutine that
 * plays a clip, locks the toggles, updates the readout and then unlocks them. App progress is
 * reported with SendParamMsg as a step number from 1 to 7.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

public class TestWaterMassController : PhysicsCharacterBase
{
	/// <summary>
	/// Message id sent with BtnState.Concept and an app step number from 1 to 7 (steps 1, 2, 4, 5
	/// and 6 from the appstep coroutines, 3 and 7 from sliderPointUp).
	/// </summary>
	private const ushort DisplayTipsMsgId = 3008;

	/// <summary>
	/// Forward step: progress names the concept stage being entered, and each case clears what the
	/// previous stage left visible before it plays the next clip; progress 0 restarts the demo.
	/// </summary>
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
						// Stops showHighLightEffectOneByOne if it is still waiting, so a pending
						// step cannot switch back on the highlights that are disabled here.
						StopAllCoroutines();
						SetMonoEnabled(famaeffet,false);
						SetMonosEnabled(shaobeieffets,false);
						SetMonosEnabled(tianpingeffets,false);
						famatext.text = "0g";
						youmatext.text = "0g";
						SetObjActive(famatextMesh, true);
						SetObjActive(youmatextMesh, true);
						PlayAnim("yanshi2");
						break;
					case 2:
						// The renderer is enabled as well as the object, because activating a
						// GameObject does not turn a disabled MeshRenderer back on.
						shuju_kongshaobei.GetComponent<MeshRenderer>().enabled = true;
						SetObjActive(shuju_kongshaobei, true);
						StopAnim("yanshi2");
						SetObjActive(shaobeitextMesh, false);
						SetObjActive(famatextMesh, false);
						SetObjActive(youmatextMesh, false);
						PlayAnim("yanshi3");
						break;
					case 3:
						famatext.text = "0g";
						youmatext.text = "0g";
						SetObjActive(famatextMesh, true);
						SetObjActive(youmatextMesh, true);
						PlayAnim("yanshi4");
						break;
					case 4:
						shuju_shuishaobei.GetComponent<MeshRenderer>().enabled = true;
						shuju_shuimassandgongshi[0].GetComponent<MeshRenderer>().enabled = true;
						shuju_shuimassandgongshi[1].GetComponent<MeshRenderer>().enabled = true;
						StopAnim("yanshi4");
						SetObjActive(shaobei_shuitextMesh, false);
						SetObjActive(famatextMesh, false);
						SetObjActive(youmatextMesh, false);
						SetObjActive(shuju_shuishaobei, true);
						SetObjsActive(shuju_shuimassandgongshi, true);
						PlayAnim("yanshi5");
						break;
				}

				break;
			case BtnState.App:
				ClickApp();
				break;
		}
	}

	/// <summary>
	/// Backward step: progress names the stage being returned to, so each case undoes what the
	/// later stage showed and replays the earlier clip.
	/// </summary>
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
						SetObjActive(shuju_kongshaobei, false);
						famatext.text = "0g";
						youmatext.text = "0g";
						SetObjActive(famatextMesh, true);
						SetObjActive(youmatextMesh, true);
						PlayAnim("yanshi2");
						break;
					case 2:
						SetObjActive(shuju_shuishaobei, false);
						
						StopAnim("yanshi4");
						SetObjActive(shaobei_shuitextMesh, false);
						SetObjActive(famatextMesh, false);
						SetObjActive(youmatextMesh, false);
						PlayAnim("yanshi3");
						break;
					case 3:
						SetObjActive(shuju_shuishaobei, false);
						SetObjsActive(shuju_shuimassandgongshi, false);
						StopAnim("yanshi5");
						famatext.text = "0g";
						youmatext.text = "0g";
						SetObjActive(famatextMesh, true);
						SetObjActive(youmatextMesh, true);
						PlayAnim("yanshi4");
						break;
					case 4:
						SetObjActive(shuju_kongshaobei, true);
						SetObjActive(shuju_shuishaobei, true);
						SetObjsActive(shuju_shuimassandgongshi, true);
						PlayAnim("yanshi5");
						break;
				}

				break;
		}
	}

	/// <summary>
	/// Resets the scene and plays "start"; the readout changes come from the events OnStart
	/// registers on that clip.
	/// </summary>
	protected override void ClickIntroduce()
	{
		InitScene();
		PlayAnim("start");
		famatextMesh.SetActive(true);
		youmatextMesh.SetActive(true);
		SetObjActive(lvkuai, true);
	}

	protected override void ClickConcept()
	{
		InitScene();
		SetObjActive(shaobei_shui, true);
		SetObjActive(shaobei, true);
		SetObjActive(xijie, true);
		SetObjActive(heiban, true);
		PlayAnim("yanshi1");
		DOShowCharacter(heiban.transform, 1, 0.5f);
		// The highlight sequence runs alongside yanshi1, and the StopAllCoroutines in InitScene
		// cancels it.
		StartCoroutine(showHighLightEffectOneByOne());
	
	}

	/// <summary>
	/// Timeline: waits 4.3 s, then highlights tianpingeffets for 0.8 s, famaeffet for 0.7 s and
	/// shaobeieffets for 0.9 s, switching each group off before the next one, so it ends 6.7 s
	/// after the start.
	/// </summary>
	private IEnumerator showHighLightEffectOneByOne()
	{
		yield return new WaitForSeconds(4.3f);
		SetMonosEnabled(tianpingeffets,true);
		yield return new WaitForSeconds(.8f);
		SetMonosEnabled(tianpingeffets,false);
		SetMonoEnabled(famaeffet,true);
		yield return new WaitForSeconds(.7f);
		SetMonoEnabled(famaeffet,false);
		SetMonosEnabled(shaobeieffets,true);
		yield return new WaitForSeconds(.9f);
		SetMonosEnabled(shaobeieffets,false);
	}

	protected override void ClickApp()
	{
		InitScene();
		// These labels are set after InitScene, so they override its defaults of "50~60g" and
		// "30~40g" in app mode only.
		shuihsaobeitext.text = "50~100g";
		shaobeitext.text = "30~50g";
		SetObjActive(shaobei, true);
		SetObjActive(shaobei_shui, true);
		SetObjActive(xijie, true);
		SetObjActive(heiban, true);	
		StartCoroutine(appstep1());
	}

	/// <summary>
	/// Waits a fixed 20.297 s after starting yanshi1 before it reveals the operation UI and reports
	/// step 1.
	/// </summary>
	private IEnumerator appstep1()
	{
		PlayAnim("yanshi1");
		yield return new WaitForSeconds(20.297f);
		
		this.SendParamMsg<BtnState,int>(_MsgP, DisplayTipsMsgId, BtnState.Concept, 1);
		SetObjActive(caozuoUI,true);
		SetObjActive(shaobeiUIBtn, true);
	}


	/// <summary>
	/// The wait is the clip length divided by 0.36, for example about 2.78 s for a 1 s clip.
	/// isIncaozuoName becomes "kong" only at the end, so slider and toggle input is ignored until
	/// the clip is done.
	/// </summary>
	private IEnumerator appstep2()
	{
		PlayAnim("step2");
		yield return new WaitForSeconds(GetAnimLength("step2") / 0.36f);
		shaobeitextMesh.SetActive(true);
		famatext.text = "0g";
		SetObjActive(famatextMesh, true);
		this.SendParamMsg<BtnState,int>(_MsgP, DisplayTipsMsgId, BtnState.Concept, 2);
		SetObjActive(famauibtn, true);
		SetObjActive(youmauibtn, true);
		isIncaozuoName = "kong";
	}
	
	/// <summary>
	/// Clears the slider and the readouts, plays step5 at speed 0.7 and waits its length divided by
	/// 0.7 before it offers shuishaobeiuibtn.
	/// </summary>
	private IEnumerator appstep5()
	{
		youmaSlider.value = 0;
		famatext.text = "0g";
		youmatext.text = "0g";
		
		SetObjActive(shaobeitextMesh, false);
		SetObjActive(famatextMesh, false);
		SetObjActive(youmatextMesh, false);
		
		this.SendParamMsg<BtnState, int>(_MsgP, DisplayTipsMsgId, BtnState.Concept, 4);
		PlayAnim("step5", 0.7f);
		yield return new WaitForSeconds(GetAnimLength("step5")/0.7f);
		SetObjActive(shuishaobeiuibtn, true);
		
		this.SendParamMsg<BtnState,int>(_MsgP, DisplayTipsMsgId, BtnState.Concept, 5);
	}

	/// <summary>
	/// Enters the "shui" measurement once step6 has finished, which lets OnvalueChanged and
	/// toggleChanged use their "shui" branches.
	/// </summary>
	private IEnumerator appstep6()
	{
		PlayAnim("step6");
		yield return new WaitForSeconds(GetAnimLength("step6") / 0.36f);
		isIncaozuoName = "shui";
		this.SendParamMsg<BtnState,int>(_MsgP, DisplayTipsMsgId, BtnState.Concept, 6);
		
		
		SetObjActive(famauibtn, true);
		SetObjActive(youmauibtn, true);
		SetObjActive(shaobei_shuitextMesh, true);
		
		SetObjActive(famatextMesh, true);
		famatext.text = "0g";
		youmatext.text = "0g";
		
	}

	private void shuishaobeiuiBtnClicked()
	{
		SetObjActive(shuishaobeiuibtn, false);
		StartCoroutine(appstep6());
	}

	/// <summary>
	/// shaobeiUIBtn is used twice: the first click runs appstep2, and after sliderPointUp shows the
	/// button again on a correct "kong" reading, the second click runs appstep5. InitScene clears
	/// uibtnHasClicked.
	/// </summary>
	private void shaobeiuiBtnClicked()
	{
		SetObjActive(shaobeiUIBtn, false);
		if (!uibtnHasClicked)
		{
			StartCoroutine(appstep2());
		}
		else
		{
			StartCoroutine(appstep5());
		}
		uibtnHasClicked = true;
		
	}

	protected override void OpenAnimEnd()
	{
		ClickIntroduce();
	}

	protected override void OnStart()
	{
		// The TextMesh and bg references cached below are used by every later handler, including
		// InitScene at the end of this method.
		_ShowPanel = GetUIViewT<PhysicsSortShowPanel>(UIPanelName.ShowPanel, true);
		famatext = famatextMesh.GetComponent<TextMesh>();
		youmatext = youmatextMesh.GetComponent<TextMesh>();
		shaobeitext = shaobeitextMesh.GetComponent<TextMesh>();
		shuihsaobeitext = shaobei_shuitextMesh.GetComponent<TextMesh>();
		famaExtendUIbg = famauibtn.transform.Find("bg");
		youmaExtendUIbg = youmauibtn.transform.Find("bg");
		famauibtn.GetComponent<Button>().onClick.AddListener(famaBtnClick);
		youmauibtn.GetComponent<Button>().onClick.AddListener(youmamaBtnClick);
		shaobeiUIBtn.GetComponent<Button>().onClick.AddListener(shaobeiuiBtnClicked);
		shuishaobeiuibtn.GetComponent<Button>().onClick.AddListener(shuishaobeiuiBtnClicked);
		youmaSlider.onValueChanged.AddListener(OnvalueChanged);
		
		// start --------------------
		AddAnimEvent("start", 0.84f, () => { famatext.text = "20g"; });
		AddAnimEvent("start", 1.879f, () => { famatext.text = "30g"; });
		AddAnimEvent("start", 2.51f, () => { youmatext.text = "0.2g"; });
		// start ----- end ------------

		// yanshi2 ---- start -------
		AddAnimEvent("yanshi2", 1.29f, () => { SetObjActive(shaobeitextMesh, true); });
		// The yanshi2 events replay the readout changes at fixed times, in seconds, into the clip.
		AddAnimEvent("yanshi2", 2.362f, () => { famatext.text = "50g"; });
		AddAnimEvent("yanshi2", 3.04f, () => { famatext.text = "0g"; });
		AddAnimEvent("yanshi2", 4.6f, () => { famatext.text = "20g"; });
		AddAnimEvent("yanshi2", 5.469f, () => { famatext.text = "30g"; });
		AddAnimEvent("yanshi2", 6.7f, () => { youmatext.text = "0.8g"; });
		// When yanshi2 finishes, the beaker label is hidden and shuju_kongshaobei is shown.
		AddAnimEndEvent("yanshi2", () =>
		{
			SetObjActive(shaobeitextMesh, false);
			SetObjActive(shuju_kongshaobei,true);
		});
		
		//水实验
		AddAnimEndEvent("yanshi4", () =>
		{
			SetObjActive(shuju_shuishaobei,true);
		});
		
		// The yanshi4 events set the readouts in the same way for the second run of the demo.
		AddAnimEvent("yanshi4", 1.225f, () => { SetObjActive(shaobei_shuitextMesh, true); });
		AddAnimEvent("yanshi4", 2.374f, () => { famatext.text = "100g"; });
		AddAnimEvent("yanshi4", 2.6f, () => { famatext.text = "0g"; });
		AddAnimEvent("yanshi4", 4.22f, () => { famatext.text = "50g"; });
		AddAnimEvent("yanshi4", 5.226f, () => { youmatext.text = "3.4g"; });

		// Called last because it writes to the TextMesh references cached above.
		InitScene();
	}

	/// <summary>
	/// Hides the scene objects and UI this controller uses, stops animations, coroutines and
	/// pending Invokes, and restores the readouts, labels, toggles, slider and flags.
	/// </summary>
	private void InitScene()
	{
		SetObjActive(xijie, false);
		SetObjActive(heiban, false);
		SetObjActive(lvkuai, false);
		SetObjActive(famatextMesh, false);
		SetObjActive(youmatextMesh, false);
		SetObjActive(shaobei_shui, false);
		SetObjActive(shaobeitextMesh, false);
		SetObjActive(shaobei_shuitextMesh, false);
		SetObjActive(shuju_kongshaobei, false);
		SetObjActive(shuju_shuishaobei, false);
		SetObjActive(caozuoUI, false);
		SetObjActive(shaobeiUIBtn, false);
		SetObjActive(shuishaobeiuibtn, false);
		SetObjActive(famauibtn, false);
		SetObjActive(youmauibtn, false);
		SetObjsActive(shuju_shuimassandgongshi, false);
		SetObjActive(shaobei,false);
		SetMonosEnabled(niezis,false);
		
		SetMonoEnabled(famaeffet,false);
		SetMonosEnabled(shaobeieffets,false);
		SetMonosEnabled(tianpingeffets,false);
		StopAllAnim();
		StopAllCoroutines();
		ResetAllAnim();
		ResetAnim("start");
		famatext.text     = "0g";
		youmatext.text    = "0g";
		shuihsaobeitext.text = "50~60g";
		shaobeitext.text     = "30~40g";
		// The selection list is replaced, and enableAllToggle(true, true) turns every toggle under
		// famauibtn back on and unchecked.
		curSelectToggle = new List<Toggle>();
		enableAllToggle(true,true);
		// SetValueWithoutNotify keeps OnvalueChanged from firing during the reset.
		youmaSlider.SetValueWithoutNotify(0);
		isfangzhi20g_2=false;
		isfangzhi100=false;
		isIncaozuoName = "";
		uibtnHasClicked = false;
		CancelInvoke();
	}

	//游码界面
	public void famaBtnClick()
	{
		// Opens or closes the fama panel by scaling its bg. Opening it (to 1.3) also closes the
		// youma panel, so at most one panel is open; the ?. allows DOScale to return null.
		if (isfamaUIExtend)
		{
			DOScale(famaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
		}
		else
		{
			DOScale(famaExtendUIbg, 1.3f, 0.4f)?.SetEase(Ease.InBack);
			if (isyoumaUIExtend)
			{
				DOScale(youmaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
				isyoumaUIExtend = false;
			}
		}

		isfamaUIExtend = !isfamaUIExtend;
	}

	public void youmamaBtnClick()
	{
		// Mirrors famaBtnClick, but this panel opens to scale 1 and closes the fama panel.
		if (isyoumaUIExtend)
		{
			DOScale(youmaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
		}
		else
		{
			DOScale(youmaExtendUIbg, 1, 0.4f)?.SetEase(Ease.InBack);
			if (isfamaUIExtend)
			{
				isfamaUIExtend = false;

				DOScale(famaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
			}
		}

		isyoumaUIExtend = !isyoumaUIExtend;
	}

	//游码滑动
	public void OnvalueChanged(float numf)
	{
		// Slider moves are ignored while no measurement ("kong" or "shui") is active.
		if (isIncaozuoName == "")
		{
			return;
		}
		
		CancelInvoke("hideyoumatext");
		
		// One decimal place is shown, so both 0.84 and 0.78 display as "0.8g".
		var curnum = numf.ToString("0.0");
		
		SetObjActive(youmatextMesh, true);
		youmatext.text = curnum + "g";
		if (isIncaozuoName == "kong")
		{
		
			if(checkListHas20and10())
			{
				// Scrubs the clip to (length / 10) × (value + 0.2); with a 2 s clip and a value of
				// 0.8 this is 0.2 × 1.0 = 0.2 s. It only happens once both a 20 and a 10 toggle
				// are selected.
				var dura = GetAnimLength("30.8slide") / 10f * (numf + 0.2f);
				setanitimeState("30.8slide",dura);
			}
		}
		else if(isIncaozuoName == "shui")
		{
			if (checkListHas50())
			{
				var dura = GetAnimLength("53.4slide") / 10f * (numf + 0.2f);
				setanitimeState("53.4slide",dura);
			}
		}
		
		// Restarts a 1 s timer that hides the readout; the CancelInvoke above ensures only the
		// latest move counts.
		Invoke("hideyoumatext",1);
	}


	
	//游码滑动抬手
	public void sliderPointUp()
	{
		// Checks the released slider against a target by string, so any value that formats to
		// "0.8" (kong) or "3.4" (shui) is accepted, and only when the matching toggles are
		// selected.
		if (isIncaozuoName == "")
		{
			return;
		}
		
		var curnum = youmaSlider.value.ToString("0.0");
		
		
		if (isIncaozuoName == "kong")
		{
			if(checkListHas20and10())
			{
				if(curnum == "0.8")
				{
					// A correct "kong" reading shows 30.8g, reports step 3, collapses both panels,
					// resets the toggles, flags and timers, and shows shaobeiUIBtn again for the
					// water stage.
					if (_ShowPanel) _ShowPanel.SetString("", "30.8g");
					
					this.SendParamMsg<BtnState,int>(_MsgP, DisplayTipsMsgId, BtnState.Concept, 3);	
					
				
					SetObjActive(shuju_kongshaobei, true);
					shuju_kongshaobei.GetComponent<MeshRenderer>().enabled = true;

					SetObjActive(famauibtn, false);
					SetObjActive(youmauibtn, false);
					SetObjActive(youmatextMesh, true);
					SetObjActive(shaobeitextMesh,false);
					if (isyoumaUIExtend)
					{
						DOScale(youmaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
						isyoumaUIExtend = false;
					}

					if (isfamaUIExtend)
					{
						isfamaUIExtend = false;
						DOScale(famaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
					}
					
					isIncaozuoName = "";
					curSelectToggle = new List<Toggle>();
					
					enableAllToggle(true,true);
					
					CancelInvoke("hideyoumatext");

					isfangzhi20g_2=false;
					isfangzhi100=false;
					CancelInvoke();
					SetObjActive(shaobeiUIBtn,true);
				}
			}
			
		}
		else if (isIncaozuoName == "shui")
		{
			if (checkListHas50())
			{
				if(curnum == "3.4")
				{
					// A correct "shui" reading shows two values, reports step 7 and reveals the
					// result objects. Unlike the "kong" case, it leaves the toggles and the
					// selection list as they are.
					if (_ShowPanel)
					{
						_ShowPanel.SetString("", "53.4g");
						_ShowPanel.SetString("", "22.6g");
					}	
					
					isIncaozuoName = "";
					SetObjActive(shaobei_shuitextMesh, false);
					this.SendParamMsg<BtnState,int>(_MsgP, DisplayTipsMsgId, BtnState.Concept, 7);
					
					SetObjActive(shuju_shuishaobei, true);
					shuju_shuishaobei.GetComponent<MeshRenderer>().enabled = true;
					SetObjActive(shuju_shuimassandgongshi[0], true);
					shuju_shuimassandgongshi[0].GetComponent<MeshRenderer>().enabled = true;
					SetObjActive(shuju_shuimassandgongshi[1], true);
					shuju_shuimassandgongshi[1].GetComponent<MeshRenderer>().enabled = true;
					
					CancelInvoke("hideyoumatext");
					SetObjActive(youmatextMesh, true);
					
					SetObjActive(famauibtn, false);
					SetObjActive(youmauibtn, false);
					
					if (isyoumaUIExtend)
					{
						DOScale(youmaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
						isyoumaUIExtend = false;
					}

					if (isfamaUIExtend)
					{
						isfamaUIExtend = false;
						DOScale(famaExtendUIbg, 0, 0.4f)?.SetEase(Ease.InBack);
					}
				}
			}
		}
	}
	
	private void hideyoumatext()
	{
		SetObjActive(youmatextMesh,false);
	}
	
	/// <summary>
	/// Only a toggle turning on is handled. Toggles are recognised by name substrings, so "100" and
	/// "200" are tested first, because they also contain "10" and "20".
	/// </summary>
	private void toggleChanged(TestSolidMassToggleParam param)
	{
		var curbtnname = param.name;
		var change = param.change;
		Toggle curToggle = param.toggle;

		if (change)
		{		
			// The first branch takes 100 and 200, and also a first pick that is not 50; that case
			// shows tip 0 and unchecks the toggle.
			if (curbtnname.Contains("100") || curbtnname.Contains("200") || (curSelectToggle.Count == 0 && !curbtnname.Contains("50")))
			{ 
				if (curbtnname.Contains("100"))
				{ 
					isfangzhi100 = true;	
					// With nothing selected, or only a 50, the "fq" variant runs and briefly shows
					// the heavier readout; otherwise the NoTest clip plays forward and then
					// backward.
					if (curSelectToggle.Count == 0 || (curSelectToggle.Count == 1 && curSelectToggle[0].gameObject.name.Contains("50")))
					{
						StartCoroutine(fama100fq(curToggle,isIncaozuoName));
					}
					else
					{
						StartCoroutine(fama100(curToggle));
					}
							
				}
				else if (curbtnname.Contains("200"))
				{ 
					if (curSelectToggle.Count == 0 || (curSelectToggle.Count == 1 && curSelectToggle[0].gameObject.name.Contains("50")))
					{
						StartCoroutine(fama200fq(curToggle,isIncaozuoName));
					}
					else
					{
						StartCoroutine(fama200(curToggle));
					}
				}
				else
				{
					OpenUIView(UIPanelName.TipPanel, new object[] {0});
					curToggle.isOn = false;
				}
			}
			else
			{
				// A 50 is only accepted as the first pick. In "shui" mode it also needs a 100 to
				// have been tried first (isfangzhi100); otherwise tip 0 is shown.
				if (curSelectToggle.Count == 0) 
				{
					if (isIncaozuoName == "kong")
					{
						StartCoroutine(fama50gani(curToggle));
						curSelectToggle.Add(curToggle);
					}
					else if (isIncaozuoName == "shui")
					{
						if (isfangzhi100)
						{
							StartCoroutine(shuifama50gani(curToggle));
							curSelectToggle.Add(curToggle);
						}
						else
						{
							OpenUIView(UIPanelName.TipPanel, new object[] {0});
							curToggle.isOn = false;
						}
					}
				}
				else
				{
					// A 10 chosen before any 20 plays a trial clip with tip 1 and is not added to
					// the selection.
					if (curbtnname.Contains("10") && !checkListHas20())
					{
						StartCoroutine(fama10ganitest(curToggle));
					
						OpenUIView(UIPanelName.TipPanel, new object[] {1});
					}
					else if (curbtnname.Contains("20"))
					{
						if (isIncaozuoName == "kong")
						{
							if (!checkListHas20())
							{
								StartCoroutine(fama20gani1(curToggle));
								curSelectToggle.Add(curToggle);
							}
							else
							{ 
								// A second 20 in "kong" mode is shown and then removed, but it
								// sets isfangzhi20g_2, which the 10 branch below requires.
								isfangzhi20g_2 = true;
								StartCoroutine(fama20gani2_diss(curToggle));
							}
						}
						else if (isIncaozuoName == "shui")
						{
							// In "shui" mode, adding 20 or 10 is refused with tip 3 once the
							// slider is above 3.8.
							if (youmaSlider.value > 3.8f)
							{
								curToggle.isOn = false;
								OpenUIView(UIPanelName.TipPanel, new object[] {3});
							}
							else
							{
								StartCoroutine(shuifamadissani(curToggle,"shui20gfangqu"));
								curSelectToggle.Add(curToggle);
							}

							
						}
					}
					else if (curbtnname.Contains("10"))
					{
						if (isIncaozuoName == "kong")
						{
							if (isfangzhi20g_2)
							{
								StartCoroutine(fama20_10(curToggle));
								curSelectToggle.Add(curToggle);
							}
							else
							{
								StartCoroutine(fama10ganitest(curToggle));
								OpenUIView(UIPanelName.TipPanel, new object[] {1});
							}
						}
						else if (isIncaozuoName == "shui")
						{
							if (youmaSlider.value > 3.8f)
							{
								curToggle.isOn = false;
								OpenUIView(UIPanelName.TipPanel, new object[] {3});
							}
							else
							{
								StartCoroutine(shuifamadissani(curToggle,"shui10gfangqu"));
								curSelectToggle.Add(curToggle);
							}
						}
					}
				}
			}
			
		}

	}


	/// <summary>
	/// Substring match on toggle names; toggles whose names contain "200" are never added to the
	/// list, so only 20 toggles count here.
	/// </summary>
	private bool checkListHas20()
	{
		foreach (var VARIABLE in curSelectToggle)
		{
			if (VARIABLE.gameObject.name.Contains("20"))
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool checkListHas50()
	{
		foreach (var VARIABLE in curSelectToggle)
		{
			if (VARIABLE.gameObject.name.Contains("50"))
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Scans the whole list and reports true only if both a "20" name and a "10" name were seen.
	/// </summary>
	private bool checkListHas20and10()
	{
		bool has20 = false;
		bool has10 = false;
		foreach (var VARIABLE in curSelectToggle)
		{
			if (VARIABLE.gameObject.name.Contains("20"))
			{
				has20 = true;
			}

			if (VARIABLE.gameObject.name.Contains("10"))
			{
				has10 =  true;
			}
		}
		
		return has20 & has10;
	}


	#region  Method

	/// <summary>
	/// Plays at speed 0.5, so the scaled duration is length / 0.5. A 1 s clip gives 2 s, with
	/// "200g" shown after 1 s and reverted after 2 s. The toggle is then unchecked and made
	/// non-interactable.
	/// </summary>
	IEnumerator fama200fq(Toggle t,string incaozuoname)
	{
		var aniname = "200gfangqu";
		if (incaozuoname == "shui")
		{
			aniname = "shui200gfangqu";
		}
		PlayAnim(aniname, 0.5f);
		
		enableAllToggle(false,false);
		
		float dura = GetAnimLength(aniname) / 0.5f;
		yield return new WaitForSeconds(dura/2);
		famatext.text = "200g";
		OpenUIView(UIPanelName.TipPanel, new object[] {0});
		yield return new WaitForSeconds(dura/2);
		
		famatext.text = "0g";
		// Re-enables only the toggles that are still interactable; t is made non-interactable
		// afterwards, so it stays out of later picks.
		enableAllToggle(true,false);
		
		t.isOn = false;
		t.interactable = false;
	}
	
	/// <summary>
	/// Same sequence as fama200fq, using the 100 clips and a "100g" readout.
	/// </summary>
	IEnumerator fama100fq(Toggle t,string incaozuoname)
	{
		var aniname = "100gfangqu";
		if (incaozuoname == "shui")
		{
			aniname = "shui100gfangqu";
		}
		PlayAnim(aniname, 0.5f);
		
		enableAllToggle(false,false);
		
		float dura = GetAnimLength(aniname) / 0.5f;
		yield return new WaitForSeconds(dura/2);
		famatext.text = "100g";
		OpenUIView(UIPanelName.TipPanel, new object[] {0});
		yield return new WaitForSeconds(dura/2);
		
		famatext.text = "0g";
		enableAllToggle(true,false);
		
		t.isOn = false;
		t.interactable = false;
	}

	/// <summary>
	/// Plays the clip forward, shows tip 0, then plays it in reverse at -0.36 for the same duration
	/// before it releases the toggles.
	/// </summary>
	IEnumerator fama200(Toggle t)
	{
		PlayAnim("200gNoTest");
		enableAllToggle(false,false);
		
		float dura = GetAnimLength("200gNoTest") / 0.36f;
		yield return new WaitForSeconds(dura);
		OpenUIView(UIPanelName.TipPanel, new object[] {0});
		PlayAnim("200gNoTest", -0.36f);
		yield return new WaitForSeconds(dura);
		enableAllToggle(true,false);
		t.isOn = false;
		t.interactable = false;
	}
	
		/// <summary>
		/// Same forward-then-reverse sequence as fama200, using the 100g clip.
		/// </summary>
		IEnumerator fama100(Toggle t)
	{
		PlayAnim("100gNoTest");
		enableAllToggle(false,false);
		
		float dura = GetAnimLength("100gNoTest") / 0.36f;
		yield return new WaitForSeconds(dura);
		OpenUIView(UIPanelName.TipPanel, new object[] {0});
		PlayAnim("100gNoTest", -0.36f);
		yield return new WaitForSeconds(dura);
		enableAllToggle(true,false);
		t.isOn = false;
		t.interactable = false;
	}


	/// <summary>
	/// Shows "50g" halfway through the clip, then returns to "0g" and locks this toggle. The toggle
	/// stays in curSelectToggle, added by the caller.
	/// </summary>
	IEnumerator fama50gani(Toggle t)
	{
		PlayAnim("50gfama");
		
		enableAllToggle(false,false);
		
		float dura = GetAnimLength("50gfama") / 0.36f;
		yield return new WaitForSeconds(dura/2);
		famatext.text = "50g";
		OpenUIView(UIPanelName.TipPanel, new object[] {0});
		yield return new WaitForSeconds(dura/2);
		famatext.text = "0g";
		
		enableAllToggle(true,false);
		t.isOn = false;
		t.interactable = false;
	}


	/// <summary>
	/// Plays the clip forward, then reverses it at -0.3 and waits three clip lengths. The toggle is
	/// unchecked but stays interactable, so it can be tried again.
	/// </summary>
	IEnumerator fama10ganitest(Toggle t)
	{
		PlayAnim("10gNoTest");
		
		enableAllToggle(false,false);
		yield return new WaitForSeconds(GetAnimLength("10gNoTest") / 0.36f);
		PlayAnim("10gNoTest",-.3f);
		yield return new WaitForSeconds(GetAnimLength("10gNoTest")*3);
		enableAllToggle(true,false);
		t.isOn = false;
	}

	/// <summary>
	/// Sets "20g" once the clip has finished and keeps the toggle checked but non-interactable.
	/// </summary>
	IEnumerator fama20gani1(Toggle t)
	{
		PlayAnim("20gfangzhi");
		
		enableAllToggle(false,false);
		yield return new WaitForSeconds(GetAnimLength("20gfangzhi") / 0.36f);
		famatext.text = "20g";
		
		enableAllToggle(true,false);
		t.interactable = false;
	}
	
	
	/// <summary>
	/// After placing, scrubs "53.4slide" to the slider's current value so the scene matches a
	/// slider moved earlier.
	/// </summary>
	IEnumerator shuifama50gani(Toggle t)
	{
		PlayAnim("shui50gfangzhi");
		
		enableAllToggle(false,false);
		yield return new WaitForSeconds(GetAnimLength("shui50gfangzhi") / 0.36f);
		
		enableAllToggle(true,false);
		t.interactable = false;
		famatext.text = "50g";
		float dura = GetAnimLength("53.4slide") / 10f * (youmaSlider.value + 0.2f);
		setanitimeState("53.4slide",dura);
	}

	//20g+"fangzhi-20g"->40g
	IEnumerator fama20gani2_diss(Toggle t)
	{
		// Shows "40g" halfway through, then drops back to "20g" and unchecks the toggle, as the
		// clip removes the second 20 again.
		PlayAnim("fama20_20fangqu");
		
		enableAllToggle(false,false);
		float dura = GetAnimLength("fama20_20fangqu") / 0.36f;
		yield return new WaitForSeconds(dura/2);
		famatext.text = "40g";
		OpenUIView(UIPanelName.TipPanel, new object[] {2});
		yield return new WaitForSeconds(dura/2);
		famatext.text = "20g";
		t.isOn = false;
		enableAllToggle(true,false);
		t.interactable = false;
	}

	//水+"shui10gfangqu"->60g
	IEnumerator shuifamadissani(Toggle t,string aniname)
	{
		// The mid-clip readout is 60g for "shui10gfangqu" and 70g for any other clip name. It then
		// returns to 50g and the toggle is unchecked.
		PlayAnim(aniname);
		
		enableAllToggle(false,false);
		float dura = GetAnimLength(aniname) / 0.36f;
		yield return new WaitForSeconds(dura/2);
		if (aniname == "shui10gfangqu")
		{
			famatext.text = "60g";
		}
		else
		{
			famatext.text = "70g";
		}
		
		OpenUIView(UIPanelName.TipPanel, new object[] {2});
		yield return new WaitForSeconds(dura/2);
		famatext.text = "50g";
		t.isOn = false;
		enableAllToggle(true,false);
		t.interactable = false;
	}

	IEnumerator fama20_10(Toggle t)
	{
		// Sets "30g" and disables the toggle component rather than its interactable flag, then
		// positions the slide clip at the current slider value.
		PlayAnim("20_10fangzhi");
		
		enableAllToggle(false,false);
		yield return new WaitForSeconds(GetAnimLength("20_10fangzhi") / 0.36f);
		famatext.text = "30g";
		enableAllToggle(true,false);
		t.enabled = false;

		float dura = GetAnimLength("32gslide") / 10f * (youmaSlider.value + 0.2f);
		setanitimeState("30.8slide",dura);
	}

	/// <summary>
	/// Plays the clip, sets its time, enables it just long enough for Sample to pose the model,
	/// then disables it, so the pose stays frozen at curtime.
	/// </summary>
	private void setanitimeState(string aniname,float curtime)
	{
		this.m_Animation.Play(aniname);
		this.m_Animation[aniname].time = curtime;
		m_Animation[aniname].enabled = true; 
		m_Animation.Sample(); 
		m_Animation[aniname].enabled = false;
		this.m_Animation[aniname].time = curtime;
	}

	/// <summary>
	/// With reset, every toggle under famauibtn is restored, including inactive ones, because of
	/// the true argument. Without reset, only interactable toggles change their enabled state, so
	/// toggles a coroutine has used stay locked.
	/// </summary>
	private void enableAllToggle(bool enable, bool reset)
	{
		var allToggle = famauibtn.GetComponentsInChildren<Toggle>(true);
		foreach (var VARIABLE in allToggle)
		{
			if (reset)
			{
				VARIABLE.enabled = true;
				VARIABLE.interactable = true;
				VARIABLE.isOn = false;
			}
			else
			{
				if (VARIABLE.interactable)
				{
					VARIABLE.enabled = enable;
				}
			}
		}
	}

	#endregion
	
	/// <summary>
	/// Message carrier reused for every SendParamMsg call.
	/// </summary>
	private MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();

	/// <summary>
	/// "" means no measurement is active, "kong" is set by appstep2 and "shui" by appstep6. It
	/// gates the slider and toggle handlers.
	/// </summary>
	private string isIncaozuoName = "";

	#region Field

	#region SerializeField

	public GameObject xijie;
	public GameObject heiban;
	#endregion

	private PhysicsSortShowPanel _ShowPanel;

    public GameObject shaobeitextMesh;
    public GameObject famatextMesh;
    public GameObject youmatextMesh;
    public GameObject shaobei_shuitextMesh;
    public HighlightEffect[] shaobeieffets;
    public HighlightEffect[] tianpingeffets;
    public HighlightEffect famaeffet;
    public GameObject shaobei_shui;
    public GameObject shaobei;
    public GameObject lvkuai;
    public MeshRenderer[] niezis;
    public GameObject shuju_kongshaobei;
    public GameObject shuju_shuishaobei;
    public GameObject caozuoUI;
    public GameObject shaobeiUIBtn;
    public GameObject shuishaobeiuibtn;
    public GameObject famauibtn;
    public GameObject youmauibtn;
    public Slider youmaSlider;
    public GameObject[] shuju_shuimassandgongshi;
    
    /// <summary>
    /// Child "bg" transforms scaled to open and close the two panels; the bools track which panel
    /// is open.
    /// </summary>
    private Transform famaExtendUIbg;
    private Transform youmaExtendUIbg;
    private bool isfamaUIExtend;
    private bool isyoumaUIExtend;


    /// <summary>
    /// Toggles counted as placed. InitScene and a correct "kong" reading replace it rather than
    /// clear it.
    /// </summary>
    private List<Toggle> curSelectToggle;

    /// <summary>
    /// isfangzhi20g_2 allows a 10 after a second 20 was tried; isfangzhi100 allows a 50 in "shui"
    /// mode after a 100 was tried.
    /// </summary>
    private bool isfangzhi20g_2;
    private bool isfangzhi100;
    private TextMesh famatext;
    private TextMesh youmatext;
    /// <summary>
    /// Chooses between appstep2 and appstep5 on the next shaobeiUIBtn click.
    /// </summary>
    private bool uibtnHasClicked;
    private TextMesh shaobeitext;
    private TextMesh shuihsaobeitext;
#endregion
}
