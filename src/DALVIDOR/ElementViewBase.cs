/*
 * Text page viewer: knowList holds the paragraphs, curIndex points at the one shown, and the next
 * and previous buttons move it with wrap-around before ChangedPage writes the paragraph and an
 * "n/total" counter. Subclasses override GameEvent, ShowTable and ChangedPage to add behaviour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR
{
    /// <summary>
    /// 元素视图基类
    /// </summary>
    public class ElementViewBase : BaseView
    {
        [SerializeField]
        private Text txtStr;  //文本内容
        [SerializeField]
        private Text topicTxt; //文本标题
        [SerializeField]
        private Text txtNumber;   //索引文本
        [SerializeField]
        private Button nextBtn;   //下一页按钮
        [SerializeField]
        private Button preBtn;    //上一页按钮
        [SerializeField]
        private Button tableBtn;  //知识按钮
        [SerializeField]
        private Button gameBtn;   //游戏按钮
        [SerializeField]
        private List<string> knowList;
        public int curIndex =0;
        public bool isInit = true;
        [SerializeField]
        private bool isFrist = true;
        private void Awake()
        {
       
        }
        // Use this for initialization
        void Start()
        {
            nextBtn.onClick.AddListener(NextPage);
            preBtn.onClick.AddListener(PrePage);
            gameBtn.onClick.AddListener(GameEvent);
        }

        public void TableOrGameButtonShow(bool _istableShow, bool _isGameShow)
        {
            // Only three combinations are handled. Passing true for both changes neither button.
            if (_istableShow == true && _isGameShow == false)
            {
                tableBtn.gameObject.SetActive(true);
                gameBtn.gameObject.SetActive(false);
            }
            if (_istableShow == false && _isGameShow == true)
            {
                tableBtn.gameObject.SetActive(false);
                gameBtn.gameObject.SetActive(true);
            }
            if (_istableShow == false && _isGameShow == false)
            {
                gameBtn.gameObject.SetActive(false);
                tableBtn.gameObject.SetActive(false);
            }

        }

        public virtual void GameEvent()
        {
            gameBtn.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides this page, the view tags and the common UI together.
        /// </summary>
        public virtual void ShowTable()
        {
            HidePage();
            TagManager.Instance.HideTag();//关闭所有的视角按钮
            PageUIManager.Instance.ShowOrHideCommonUI(false);
        }


        /// <summary>
        /// Wraps from the first paragraph to the last. With 4 paragraphs at index 0, it moves to 3
        /// and shows "4/4".
        /// </summary>
        private void PrePage()
        {
            curIndex--;
            if (curIndex == -1)
            {
                curIndex = knowList.Count - 1;
            }
            ChangedPage(curIndex + 1);
        }

        /// <summary>
        /// With 4 paragraphs at index 3, the index moves to 4, wraps to 0 and shows "1/4".
        /// </summary>
        private void NextPage()
        {
            if (curIndex < knowList.Count)
            {
                curIndex++;
            }
            if (curIndex == knowList.Count)
            {
                curIndex = 0;
            }

            // Passes a 1-based number for the counter only, since SetTextInfo reads the text from
            // curIndex.
            ChangedPage(curIndex + 1);
        }

        /// <summary>
        /// A null or empty list leaves the text unchanged.
        /// </summary>
        public virtual void ChangedPage(int _index)
        {
            if (knowList == null || knowList.Count == 0)
            {
                return;
            }
            SetTextInfo(_index);
        }
  
        protected void ShowTopic(string _str,bool _isShow)
        {
            if (_isShow)
            {
                topicTxt.gameObject.SetActive(true);
                topicTxt.text = _str;
            }
            else
            {
                topicTxt.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 指定页码的信息
        /// </summary>
        public void SetTextInfo(int _index)
        {
            // The paragraph comes from curIndex with an indent prefix, while _index only feeds the
            // counter.
            txtStr.text = "　　" + knowList[curIndex];
            txtNumber.text = _index.ToString() + "/" + knowList.Count.ToString();
        }

        public override void ShowPage()
        {
            gameObject.SetActive(true);
        }

        public override void HidePage()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 按钮的切换适用于动画过程不能点击的情况
        /// </summary>
        public void ChangedButtonState(bool _flag)
        {
            // The table button is not affected by this.
            nextBtn.interactable = _flag;
            preBtn.interactable = _flag;
            gameBtn.interactable = _flag;
        }
    }
}
