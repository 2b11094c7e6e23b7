/*
 * Operates a slider that, after a delay, is tweened linearly from 0 to 3. Pressing the slider
 * stops that tween, and releasing it resumes toward 3 at the same speed. Every value change falls
 * into one of three bands: entering a band switches the extend text once, and each change
 * recolours bg and fill and forwards the value with SendFloatMsg. A button toggles its BG child
 * between full and zero scale. OnStart caches the button and wires all handlers, and InitPanel
 * later resets the state and restarts the delayed tween.
 */
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

namespace DRASALOR.App
{
    public class EnergyTreasureOperatePanel : PhysicsUIBase
    {
        [Foldout("OperatePanel", true)]
        public Slider slider;

        public Image bg;
        public Image fill;

        /// <summary>
        /// At most one band flag is true at a time, which stops SwitchExtendTxt from repeating
        /// while the value stays inside one band.
        /// </summary>
        private bool _Flag0;
        private bool _Flag1;
        private bool _Flag2;

        private Button _Btn1;
        /// <summary>
        /// True while the button's BG is meant to be at full scale.
        /// </summary>
        private bool _Btn1Flag = true;
        private Transform _Btn1Bg;

        public override void InitPanel(params object[] objs)
        {
            // Stops a pending S and kills the BG and slider tweens, so reopening the panel never
            // leaves an earlier tween running alongside the new one.
            StopAllCoroutines();
            _Btn1Bg.DOKill();

            _Flag1 = false;
            _Flag2 = false;
            _Flag0 = false;
            _Btn1Flag = true;

            _Btn1Bg.SetScale(Vector3.one);
            _Btn1.SetObjActive(true);
            if (bg) bg.color = Color.white;
            if (fill) fill.color = Color.white;

            if (slider)
            {
                slider.DOKill();
                // The flags are cleared before this, so the next band entered switches the text
                // again. A value of 0 falls in no band.
                slider.value = 0;
            }


            StartCoroutine("S");
        }

        /// <summary>
        /// Waits 22.5 s, then tweens the value to 3 over 80.588 s, about 0.037 per second.
        /// </summary>
        IEnumerator S()
        {
            yield return new WaitForSeconds(22.5f);
            slider.DOValue(3, 80.588f)?.SetEase(Ease.Linear);
        }

        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
            }

            if (slider)
            {
                AddPointerDownEvent(slider.transform, (e) =>
                {
                    StopAllCoroutines();
                    slider.DOKill();
                });
                AddPointerUpEvent(slider.transform, (e) =>
                {
                    // The duration scales with the distance left, which keeps the initial speed.
                    // Releasing at 1.5 gives (3 - 1.5) / 3 * 80.588 = 40.294 s.
                    slider.DOValue(3, (3 - slider.value) / 3 * 80.588f).SetEase(Ease.Linear);
                });
                slider.onValueChanged.AddListener((f) =>
                {
                    // The bands are (0, 0.957], (0.957, 2.144] and (2.144, 3]. Each branch sets
                    // its own flag and clears the other two.
                    if (f > 0 && f <= 0.957f)
                    {
                        if (!_Flag0)
                        {
                            SwitchExtendTxt(0);
                            _Flag0 = true;
                            _Flag1 = false;
                            _Flag2 = false;
                        }
                        if (bg && fill)
                        {
                            bg.color = Color.red;
                            fill.color = Color.red;
                        }
                    }
                    else if (f > 0.957f && f <= 2.144f)
                    {
                        if (!_Flag1)
                        {
                            SwitchExtendTxt(1);
                            _Flag1 = true;
                            _Flag0 = false;
                            _Flag2 = false;
                        }
                        if (bg && fill)
                        {
                            bg.color = Color.yellow;
                            fill.color = Color.yellow;
                        }
                    }
                    else if (f > 2.144f && f <= 3)
                    {
                        if (!_Flag2)
                        {
                            SwitchExtendTxt(2);
                            _Flag2 = true;
                            _Flag0 = false;
                            _Flag1 = false;
                        }
                        if (bg && fill)
                        {
                            bg.color = Color.cyan;
                            fill.color = Color.cyan;
                        }
                    }
                    // Sent on every change, including values that fall in no band, such as 0.
                    SendFloatMsg(6078, f);
                });
            }


            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                _Btn1Bg.DOKill();
                if (_Btn1Flag)
                {
                    // Starting from zero makes the grow animation play from nothing, even if a
                    // shrink was interrupted.
                    _Btn1Bg.SetScale(Vector3.zero);
                    DOScale(_Btn1Bg, 1, 0.4f)?.SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                }
            });
          

            // The panel starts hidden.
            SetActive(false);
        }
    }
}
