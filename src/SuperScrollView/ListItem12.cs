/*
 * Shows one question row from a QiuzhishiFeedBackBean and passes button clicks to handlers set by
 * the caller. Call Init once to wire both buttons, and SetClickCallBack to supply the handlers.
 * SetItemData fills the texts and caches the bean id and tree index, and both click paths report
 * those cached values. Clicking the row hides the unread flag and reports the tree index and id.
 * The delete button reports only the id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class ListItem12 : MonoBehaviour
    {
        private int id;
        /// <summary>
        /// Stays -1 until SetItemData runs, so a click before that reports -1 as the tree index.
        /// </summary>
        private int mTreeItemIndex = -1;
        public int TreeItemIndex
        {
            get { return mTreeItemIndex; }
        }
        public Text mTitleText;
        public Text mContentText;
        public Text mDateText;
        public Text mExtendBtnText;
        public GameObject noFeedBtn;
        public GameObject expandBtn;
        public GameObject newMessageFlag;
        public GameObject mainContentObj;
        public Button mButton;
        public Button mdeleteBtn;

        Action<int, int> mClickHandler = null;
        Action<int> mDeleteClickHandler = null;

        public void Init()
        {
            mButton.onClick.AddListener(OnButtonClicked);
            mdeleteBtn.onClick.AddListener(OnDeleteClicked);
        }
        public void SetClickCallBack(Action<int,int> clickHandler, Action<int> deleteHandler)
        {
            mClickHandler = clickHandler;
            mDeleteClickHandler = deleteHandler;
        }
        void OnButtonClicked()
        {
            // The flag is hidden here, before any handler runs, so the row looks read even when no
            // handler is set.
            newMessageFlag.SetActive(false);
            if (mClickHandler != null)
            {
                mClickHandler(mTreeItemIndex,id);
            }
        }


        void OnDeleteClicked()
        {
            if (mDeleteClickHandler != null)
            {
                mDeleteClickHandler(id);
            }
        }

        /// <summary>
        /// Only changes the label text; showing or hiding the reply rows is left to the caller.
        /// </summary>
        public void SetExpand(bool expand)
        {
            if (expand)
            {
                mExtendBtnText.text = "收起回复";
            }
            else
            {
                mExtendBtnText.text = "查看回复";
            }
        }

        public void SetItemData(int treeItemIndex, bool expand,QiuzhishiFeedBackBean data)
        {
            id = data.id;
            mTreeItemIndex = treeItemIndex;
            SetExpand(expand);
            mTitleText.text = data.askTitle;
            mContentText.text = data.askContent;
            mDateText.text = data.askTime;
            // noFeedBtn and expandBtn are set opposite to each other, so exactly one is visible,
            // chosen by whether answerList is empty.
            noFeedBtn.SetActive(data.answerList.Count == 0);
            expandBtn.SetActive(data.answerList.Count != 0);
            // Uses answerCount rather than answerList. For example, isReaded false with
            // answerCount 2 shows the flag, while answerCount 0 hides it.
            newMessageFlag.SetActive(!data.isReaded && data.answerCount>0);
        }
    }
}
