/*
 * Runs a panel with an arc slider and one toggle button whose BG scales in or out on each click.
 * OnStart finds Btn1 and its BG child by name, wires the click handler and hides the panel.
 * InitPanel clears the flag, re-inits the slider, shows the button and sets BG to scale 0. Show
 * hides or shows just the button.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
	public class LightRefractionOperatePanel : PhysicsUIBase
	{
		public ArcSlider circleSlider;

		bool _Btn1Flag = false;
		Button _Btn1;
		Transform _Btn1Bg;

		/// <summary>
		/// Show only changes the button's visibility; the flag and BG scale stay as they are until
		/// the next click or InitPanel.
		/// </summary>
		public void Show(bool isShow = true)
		{
			SetObjActive(_Btn1, isShow);
		}

		public override void InitPanel(params object[] objs)
		{
			_Btn1Flag = false;
			if (circleSlider)
			{
				circleSlider.Init();
			}
			SetObjActive(_Btn1, true);
			
			DOKill(_Btn1Bg, false);
			SetScale(_Btn1Bg, Vector3.zero);
		}

		protected override void OnStart()
		{
			_Btn1 = this.GetAssignChildT<Button>("Btn1");
			if (_Btn1)
			{
				_Btn1Bg = _Btn1.transform.GetAssignChild("BG");
			}

			AddBtnClickEvent(_Btn1, () =>
			{
				_Btn1Flag = !_Btn1Flag;
				// The running tween is stopped first, so rapid clicks reverse from the current
				// scale. Turning on restarts from zero; turning off shrinks from the current
				// scale.
				DOKill(_Btn1Bg, false);
				if (_Btn1Flag)
				{
					SetScale(_Btn1Bg, Vector3.zero);
					DOScale(_Btn1Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
				}
				else
				{
					DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
				}
			});

			SetActive(false);
		}

		void OnBtn1()
		{
            _Btn1Flag = !_Btn1Flag;
            DOKill(_Btn1Bg, false);
            if (_Btn1Flag)
            {
                SetScale(_Btn1Bg, Vector3.zero);
                DOScale(_Btn1Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
            }
            else
            {
                DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
            }
        }
	}
}
