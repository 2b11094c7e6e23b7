/*
 * Drives a single model scene. An intro tween raises the model, then the "ZD" clip plays along
 * with the fire and indicator objects. Awake exposes the first instance through the static
 * Instance. A looping bulb-light tween is built at Start and runs only while the Animation
 * component is playing. When a clip is started with fading, Update lowers its speed each frame
 * until it is no longer positive, then stops everything and calls buttonState.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace DALVIDOR
{
	public class Stl_ModelController : MonoBehaviour
	{
		private string curAniName = "";
		public static Stl_ModelController Instance;
		public Transform mainModel;
		public Animation modelAni;
		public GameObject texiao;
		public GameObject fire;
		public GameObject[] tubiao;
		public Light bulb;
		private Tween bulbTween;
		private Tween liTween;
		private float speed;
		private bool isFade;
		public GameObject liModel;
		public ChangedButtonState buttonState;
		public GameObject xunhuanquan;

		private void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
			}
		}

		// Use this for initialization
		private void Start()
		{
			LightBulbTween();
			// The yoyo tween is built once here and paused; Update then resumes or pauses it, so
			// it must exist before the first Update runs.
			bulbTween.Pause<Tween>();
		}

		// Update is called once per frame
		private void Update()
		{
			if (modelAni.isPlaying)
			{
				bulbTween.Play<Tween>();
			}
			else
			{
				bulb.intensity = 0;
				bulbTween.Pause<Tween>();
			}

			if (isFade)
			{
				// Fade mode lowers the speed by 2 per second, so a clip started at speed 10
				// reaches zero after about 5 seconds, then stops and invokes buttonState.
				if (!(speed > 0))
				{
					isFade = false;
					StopAni();
					bulb.intensity = 0;
					bulbTween.Pause<Tween>();

					buttonState();
				}
				else
				{
					speed -= 2 * Time.deltaTime;
					modelAni[curAniName].speed = speed;
				}
			}
		}

		/// <summary>
		/// 初始化模型
		/// </summary>
		public void InitModel()
		{
			texiao.SetActive(true);
			OnOffFire(false);
			// Moves to 0.15 local Y over 1.5 s; the effect object is hidden, and the clip,
			// indicators and fire start, only once the move completes.
			mainModel.DOLocalMoveY(0.15f, 1.5f).SetEase(Ease.OutBack)
				.OnComplete(delegate
				{
					texiao.SetActive(false);
					PlayAni("ZD", 10);
					// Any index other than 0 or 1 hides both indicators, so 5 here turns both off.
					ShowOrHideTubiao(5);
					OnOffFire(true);
				});
		}

		/// <summary>
		/// 开关火焰显示
		/// </summary>
		/// <param name="_flag">开关</param>
		public void OnOffFire(bool _flag)
		{
			fire.SetActive(_flag);
		}

		/// <summary>
		/// 模型角度改变
		/// </summary>
		/// <param name="_angle"></param>
		/// <param name="_vect"></param>
		public void ModelRotation(float _angle, Vector3 _vect)
		{
			mainModel.rotation = Quaternion.AngleAxis(_angle, _vect);
		}

		/// <summary>
		/// 播放动画
		/// </summary>
		public void PlayAni()
		{
			xunhuanquan.SetActive(true);
			modelAni.Play();
		}

		/// <summary>
		/// 播放动画
		/// </summary>
		/// <param name="_name">动画名称</param>
		/// <param name="_speed">动画速率</param>
		/// <param name="_callBack">回调</param>
		public void PlayAni(string _name, float _speed, Action _callBack = null)
		{
			xunhuanquan.SetActive(true);
			modelAni[_name].speed = _speed;
			modelAni.Play(_name);
			if (_callBack != null)
			{
				// The callback fires after the clip's real duration at this rate; e.g. a 4 s clip
				// at speed 2 calls back after 2 s. Stopping the clip does not cancel this
				// sequence.
				DOTween.Sequence().AppendInterval(modelAni[_name].length / _speed).AppendCallback(delegate { _callBack(); });
			}
		}

		/// <summary>
		/// 使用淡入淡出播放动画
		/// </summary>
		/// <param name="_fade">是否使用淡入淡出</param>
		/// <param name="_name">动画名称</param>
		/// <param name="_speed">动画速率</param>
		public void PlayAni(bool _fade, string _name, float _speed)
		{
			xunhuanquan.SetActive(true);
			curAniName = _name;
			speed = _speed;
			isFade = _fade;
			modelAni.Play(curAniName);
			modelAni[curAniName].speed = speed;
		}

		/// <summary>
		/// 停止动画
		/// </summary>
		public void StopAni()
		{
			modelAni.Stop();
			// The speed of "ZD" is set to zero whichever clip was playing.
			modelAni["ZD"].speed = 0;
		}

		/// <summary>
		/// 六粒的小模型动画
		/// </summary>
		public void LiModelTween()
		{
			ShowOrHideLiModel(true);
			// Loops without end from the start position each time; LiModelTweenStop pauses it and
			// hides the model.
			liTween = liModel.transform.DOLocalMoveY(-0.01f, 0.8f).SetLoops(-1, LoopType.Restart).OnComplete(delegate
			{
				ShowOrHideLiModel(false);
			});
		}

		/// <summary>
		/// 开关图标
		/// </summary>
		/// <param name="_index">图标索引 0 关闭 1开启</param>
		public void ShowOrHideTubiao(int _index)
		{
			if (_index == 0)
			{
				tubiao[0].SetActive(true);
				tubiao[1].SetActive(false);
			}
			else if (_index == 1)
			{
				tubiao[0].SetActive(false);
				tubiao[1].SetActive(true);
			}
			else
			{
				tubiao[0].SetActive(false);
				tubiao[1].SetActive(false);
			}
		}

		/// <summary>
		/// 开关显示六粒模型
		/// </summary>
		/// <param name="_flag">开关</param>
		public void ShowOrHideLiModel(bool _flag)
		{
			liModel.SetActive(_flag);
		}

		/// <summary>
		/// 暂停六粒动画
		/// </summary>
		public void LiModelTweenStop()
		{
			liTween.Pause<Tween>();
			ShowOrHideLiModel(false);
		}

		/// <summary>
		/// 灯泡光源变化
		/// </summary>
		public void LightBulbTween()
		{
			// Ramps intensity to 2 over 0.5 s and back again, repeating without end.
			bulbTween = DOTween.To(() => bulb.intensity, delegate(float x)
			{
				bulb.intensity = x;
			}, 2f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
		}

		public delegate void ChangedButtonState();
	}
}
