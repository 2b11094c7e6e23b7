/*
 * Displays the winnowing mini-game state: a wind slider and label, the remaining grain percentage,
 * and an end panel that appears once the grain is used up. The owner pushes values in through
 * UpdateSliderValues, UpdateWindText and SetSurplus. It also subscribes onOnceEvent and
 * onClosedGameEvent, which the end panel's two buttons raise after hiding the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR
{
    /// <summary>
    /// 扇车小游戏的信息面板：风力条、风力文字、剩余稻谷，以及结束弹窗
    /// </summary>
    public class SC_RiceInfo : MonoBehaviour
    {
        public Slider windSlider;
        public Text windTxt;
        public Text surplusTxt;
        [Header("稻谷清理完后的弹窗：")]
        public GameObject finishPanel;
        public Button onceBtn;
        public Button closeBtn;

        /// <summary>
        /// Both callbacks are checked for null before they are invoked, so subscribing to them is
        /// optional.
        /// </summary>
        public Action onClosedGameEvent;
        public Action onOnceEvent;

        private void Start()
        {
            // SC_UIPage caps the wind level at 18.
            windSlider.maxValue = 18;
            onceBtn.onClick.AddListener(() =>
            {
                finishPanel.SetActive(false);
                if (onOnceEvent != null) onOnceEvent();
            });
            closeBtn.onClick.AddListener(() =>
            {
                finishPanel.SetActive(false);
                if (onClosedGameEvent != null) onClosedGameEvent();
            });
        }

        public void UpdateSliderValues(float _value)
        {
            windSlider.value = _value;
        }

        public void UpdateWindText(string _str)
        {
            windTxt.text = "风力：" + _str;
        }

        /// <summary>
        /// 剩余稻谷百分比；清理完时弹出结束面板
        /// </summary>
        public void SetSurplus(float _value)
        {
            // A negative value shows as 0%, and the value is rounded to a whole number, e.g. 42.6
            // shows as 43%.
            surplusTxt.text = Mathf.Max(0, _value).ToString("0") + "%";
            // This uses the unclamped value, so anything at or below zero, including a negative
            // overshoot, opens the panel, and a positive value closes it again.
            finishPanel.SetActive(_value <= 0);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            // The end panel is hidden as well, so a later Show never brings back a leftover end
            // panel.
            finishPanel.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
