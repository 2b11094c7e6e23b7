/*
 * Runs a staged scene from the two side buttons, using the button state and a progress index. For
 * Concept, each case sets the visible objects, the animation clip, TagPanel and the video to match
 * that stage. InitCharacter is the shared reset that both entry points call first. The Timer
 * coroutine, started on introduction and from OpenAnimEnd, swaps caihong for shuizhu after 30
 * seconds. FinishAllDrag compares the drag order string with a fixed list to pick the TipPanel
 * variant.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.Video;

namespace DRASALOR.App
{
	public class LightDispersionController : PhysicsFreedomDragCharacterBase
	{
		[Foldout("对象", true)]
		public GameObject caihong;
		public GameObject shuizhu;
		public GameObject yiqi;
		public GameObject cangjing;
		public GameObject heiban;
		public GameObject dianshi;
		public VideoPlayer video;

		/// <summary>
		/// Each Concept case rebuilds the scene for its progress value instead of undoing one
		/// change. For example, progress 2 hides heiban and cangjing, shows yiqi, plays step2 and
		/// reopens TagPanel, which is the state that the right button's case 3 replaced.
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
							StopAllAnim();
							PlayAnim("step1", 0.5f, PlayMode.StopSameLayer);
							break;
						case 1:
							CloseUIView(UIPanelName.TagPanel);
							break;
						case 2:
							SetObjActive(heiban, false);
							SetObjActive(cangjing, false);
							SetObjActive(yiqi, true);
							StopAllAnim();
							PlayAnim("step2", 1, PlayMode.StopSameLayer);
							OpenUIView(UIPanelName.TagPanel);

							DOShowCharacter(1, 0.5f, true);
							break;
						case 3:
							SetObjActive(dianshi, false);
							SetObjActive(heiban, true);
							SetObjActive(cangjing, true);
							StopAllAnim();
							PlayAnim("step3", 0.5f, PlayMode.StopSameLayer);
							DOShowCharacter(1, 0.5f, true);

							// The video field may be unassigned, so every access checks it;
							// stopping here ends the playback that stage 4 started.
							if (video)
							{
								video.Stop();
							}
							break;
						case 4:
							InitCharacter();
							SetObjActive(dianshi, true);
							// With the null-conditional, a null tween from DOShowCharacter means
							// no callback is registered and the video never starts; otherwise it
							// starts only after the show tween completes.
							DOShowCharacter(1, 0.5f, true)?.OnComplete(() =>
							{
								if (video)
								{
									video.Play();
								}
							});
							break;
					}
					break;
			}
		}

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
							StopAllAnim();
							PlayAnim("step2", 1, PlayMode.StopSameLayer);
							break;
						case 2:
							OpenUIView(UIPanelName.TagPanel);
							break;
						case 3:
							CloseUIView(UIPanelName.TagPanel);
							SetObjActive(yiqi, false);
							SetObjActive(heiban, true);
							SetObjActive(cangjing, true);
							StopAllAnim();
							PlayAnim("step3", 0.5f, PlayMode.StopSameLayer);
							DOShowCharacter(1, 0.5f, true);
							break;
						case 4:
							SetObjActive(heiban, false);
							SetObjActive(cangjing, false);
							SetObjActive(dianshi, true);
							DOShowCharacter(1, 0.5f, true)?.OnComplete(() =>
							{
								if (video)
								{
									video.Play();
								}
							});
							break;
					}
					break;
				case BtnState.App:
					ClickApp();
					break;
			}
		}

		/// <summary>
		/// Coroutines are stopped before anything else, so a pending Timer from an earlier
		/// introduction cannot switch on shuizhu after this reset.
		/// </summary>
		public override void InitCharacter()
		{
			StopAllCoroutines();
			base.InitCharacter();

			if (video)
			{
				video.Stop();
			}
			SetObjActive(caihong, false);
			SetObjActive(shuizhu, false);
			SetObjActive(yiqi, false);
			SetObjActive(cangjing, false);
			SetObjActive(heiban, false);
			SetObjActive(dianshi, false);
			CloseUIView(UIPanelName.TagPanel);
			CloseUIView(UIPanelName.TipPanel);
			StopAllAnim();
		}

		protected override void ClickIntroduce()
		{
			InitCharacter();
			SetObjActive(caihong, true);
			// InitCharacter has just stopped any earlier Timer, so restarting the introduction
			// restarts the 30-second countdown from zero.
			StartCoroutine("Timer");
			DOShowCharacter(1, 0.5f, false);
		}

		protected override void ClickConcept()
		{
			InitCharacter();
			SetObjActive(yiqi, true);
			PlayAnim("step1", 0.5f, PlayMode.StopSameLayer);
			DOShowCharacter(1, 0.5f, false);
		}

		protected override void FinishAllDrag()
		{
			// The comparison uses string ==, which is ordinal and case-sensitive. Only an exact
			// match with one of the six strings passes; any other string, an empty one or null
			// falls through to variant 1.
			var passOrder = new string[6] { "rblgypqw", "rgblpyqw", "grblqypw", "gblryqpw", "blgrpqyw", "blrgqpyw" };
			var order = GetDragOrder();
			if (order == passOrder[0] || order == passOrder[1] || order == passOrder[2] ||
				order == passOrder[3] || order == passOrder[4] || order == passOrder[5])
			{
				// Argument 0 is passed for a listed order and 1 for any other order.
				OpenUIView(UIPanelName.TipPanel, 0);
			}
			else
			{
				OpenUIView(UIPanelName.TipPanel, 1);
			}
		}

		protected override void OpenAnimEnd()
		{
			StartCoroutine("Timer");
		}

		IEnumerator Timer()
		{
			// Waits 30 seconds of scaled game time, since WaitForSeconds follows Time.timeScale.
			yield return new WaitForSeconds(30);
			SetObjActive(caihong, false);
			SetObjActive(shuizhu, true);
		}

		/// <summary>
		/// Hides every scene object except caihong at startup; caihong stays as the scene leaves it
		/// until introduction or the timer changes it.
		/// </summary>
		protected override void OnStart()
		{
			if (video)
			{
				video.source = VideoSource.Url;
				// The video is switched to URL source, so it plays the named file from the
				// streaming-assets path instead of an assigned clip.
				video.url = UnityTool.StreamingAssetsFullPath("startApp.mp4");
			}
			SetObjActive(shuizhu, false);
			SetObjActive(yiqi, false);
			SetObjActive(cangjing, false);
			SetObjActive(heiban, false);
			SetObjActive(dianshi, false);
		}
	}
}
