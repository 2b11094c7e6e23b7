/*
 * A serializable struct that groups one page's text boxes with its panel object and fills them
 * from the page-text dictionary, using DOTween fades for the title and main text. SetPageInfo
 * looks the page up by name and uses a target number to pick which box receives the string at the
 * given index. Any call that finds the page ends by activating the panel, so filling text and
 * showing the page happen together.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR
{
    [System.Serializable]
    public struct PageInfoPanel
    {
        [Header("页面标题：")]
        public string pageName;
        [Header("顶部标题文字文本框：")]
        public Text titleTxt;
        [Header("中间主描述文字文本框：")]
        public Text mainTxt;
        [Header("结构页数文字文本框：")]
        public Text numberTxt;
        [Header("底部提示文字文本框：")]
        public Text tipsTxt;
        [Header("当前页面：")]
        public GameObject thisPanel;

        public void Show()
        {
            thisPanel.SetActive(true);
        }

        public void Hide()
        {
            thisPanel.SetActive(false);
        }

        /// <summary>
        /// 标题显示或隐藏
        /// </summary>
        /// <param name="_isShow"></param>
        public void HideTitle(bool _isShow)
        {
            // True fades the title to full opacity over 0.8 s. False fades it to transparent over
            // 1.2 s. The text object stays active in both cases.
            if (_isShow)
            {
                titleTxt.DOFade(1f, 0.8f);
            }
            else
            {
                titleTxt.DOFade(0.0f, 1.2f);
            }
        }



        /// <summary>
        /// 设置切片的信息
        /// </summary>
        /// <param name="_pageName"></param>
        /// <param name="_index"></param>
        public void SetPageInfo(Dictionary<string, DGH_PageInfo> _inofsDic, string _pageName, int _targetIndex, int _index)
        {
            // An unknown page name returns before Show, so the panel keeps its previous text and
            // visibility.
            if (!_inofsDic.ContainsKey(_pageName))
            {
                Debug.LogError("页面信息设置错误，此页面不在信息字典中...");
                return;
            }

            // Target 0 is the title, 1 the main text, 2 the tips and 3 the page counter. Any other
            // value changes no text but still shows the panel.
            switch (_targetIndex)
            {
                case 0:
                    // An index past the end only logs, so the box keeps whatever text it had.
                    if (_index >= _inofsDic[_pageName].TopStr.Length)
                    {
                        Debug.LogError("信息索引越界...");
                    }
                    else
                    {
                        titleTxt.text = _inofsDic[_pageName].TopStr[_index];
                    }

                    break;
                case 1:
                    if (_index >= _inofsDic[_pageName].mainStr.Length)
                    {
                        Debug.Log("信息索引越界...");
                    }
                    else
                    {
                        // Alpha is set to zero before the text changes, so every new entry fades
                        // in from transparent over 1.2 s.
                        mainTxt.color = new Color(1, 1, 1, 0);
                        // The two ideographic spaces indent the paragraph's first line.
                        mainTxt.text = "\u3000\u3000" + _inofsDic[_pageName].mainStr[_index];
                        mainTxt.DOFade(1, 1.2f);
                    }
                    break;
                case 2:
                    if (_index >= _inofsDic[_pageName].tipsStr.Length)
                    {
                        // An out-of-range tips index deactivates the tips box. The in-range branch
                        // sets only the text and does not reactivate it.
                        tipsTxt.gameObject.SetActive(false);
                        Debug.Log("信息索引越界...");
                    }
                    else
                    {
                        tipsTxt.text = "\u3000\u3000" + _inofsDic[_pageName].tipsStr[_index];
                    }
                    break;
                case 3:
                    // Callers pass a 1-based index, so 3 with five main entries shows "3/5". The
                    // total is always the main-text count.
                    numberTxt.text = _index + "/" + _inofsDic[_pageName].mainStr.Length;
                    break;
            }
            Show();
        }


        /// <summary>
        /// 中间文字的淡入淡出
        /// </summary>
        /// <param name="_isShow"></param>
        private void MainTextFade(bool _isShow)
        {
            if (_isShow)
            {
                mainTxt.DOFade(0, 0.1f);
            }
            else
            {
                mainTxt.DOFade(1, 0.15f);
            }
        }
    }
}
