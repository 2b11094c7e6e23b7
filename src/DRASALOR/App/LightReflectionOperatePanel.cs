/*
 * Runs a panel with an arc slider and two toggle buttons. OnStart finds the buttons by child name,
 * wires their click handlers, then hides the panel. InitPanel clears both flags, re-inits the
 * slider and sets Btn1's BG to scale 0, matching the off state. Btn1 toggles a scale animation on
 * its BG; Btn2 toggles a flag and sends it as a bool message with id 6074.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
	public class LightReflectionOperatePanel : PhysicsUIBase
	{
		public ArcSlider circleSlider;

		/// <summary>
		/// These flags hold the toggle state between clicks; only InitPanel and the click handlers
		/// change them.
		/// </summary>
		bool _Btn1Flag = false;
		bool _Btn2Flag = false;
		Button _Btn1;
		Button _Btn2;
		Transform _Btn1Bg;

		public override void InitPanel(params object[] objs)
		{
			_Btn1Flag = false;
			_Btn2Flag = false;
			if (circleSlider)
			{
				circleSlider.Init();
			}
			SetObjActive(_Btn1, true);
			SetObjActive(_Btn2, true);
			
			// Stops any running BG tween before zeroing the scale, so an unfinished scale-in
			// cannot grow it again.
			DOKill(_Btn1Bg, false);
			SetScale(_Btn1Bg, Vector3.zero);
		}

		protected override void OnStart()
		{
			_Btn1 = this.GetAssignChildT<Button>("Btn1");
			_Btn2 = this.GetAssignChildT<Button>("Btn2");
			if (_Btn1)
			{
				_Btn1Bg = _Btn1.transform.GetAssignChild("BG");
			}

			AddBtnClickEvent(_Btn1, () =>
			{
				_Btn1Flag = !_Btn1Flag;
				// The running tween is stopped first, so rapid clicks reverse from the current
				// scale instead of letting two tweens fight. Turning on always restarts from zero;
				// turning off shrinks from wherever the scale is.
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

			AddBtnClickEvent(_Btn2, () =>
			{
				_Btn2Flag = !_Btn2Flag;
				// The flag is sent after toggling, so the first click after InitPanel sends true.
				SendBoolMsg(6074, _Btn2Flag);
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

		void OnBtn2()
		{
			_Btn2Flag = !_Btn2Flag;
			SendBoolMsg(6074, _Btn2Flag);
		}
	}
}
