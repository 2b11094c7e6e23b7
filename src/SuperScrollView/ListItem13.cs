/*
 * Shows one row under a question: a reply with its author and date, an empty placeholder, or a
 * reply input box. SetItemData picks the layout from type and caches the tree index and question
 * id. Call Init once to wire the reply button. A reply with non-empty text is passed to the
 * handler together with those cached values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class ListItem13 : MonoBehaviour
    {
        public Text mNameText;
        public Text mDateText;
        public GameObject lineImg;
        public Text formUser;
        public GameObject inputObj;
        public InputField inputText;
        public Button replyBtn;
        private Action<int, int, string> mReplyHandler = null;

        private int mTreeItemIndex = 0;
        private int mid = 0;
        public GameObject emptyObj;
        public void Init()
        {
            replyBtn.onClick.AddListener(OnReplyButtonClicked);
        }
        public void SetClickCallBack(Action<int,int, string> replyHandler)
        {
            mReplyHandler = replyHandler;
        }
        /// <summary>
        /// Empty or null input returns early and keeps the field as it is. Otherwise the field is
        /// cleared before the handler runs, so the handler gets the only copy of the text.
        /// </summary>
        void OnReplyButtonClicked()
        {
            string content = inputText.text;
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            inputText.text = "";
            if (mReplyHandler != null)
            {
                mReplyHandler(mTreeItemIndex, mid, content);
            }
        }
        public void SetItemData(int type, string content,string date,string id,int treeItemIndex,int questionId)
        {
            // Type 0 shows the input, 1 hides both the input and the placeholder, and 2 shows only
            // the placeholder. Any other value leaves whatever visibility the row already had.
            if (type == 0)
            {
                emptyObj.SetActive(false);
                inputObj.SetActive(true);
            }
            else if (type == 1)
            {
                emptyObj.SetActive(false);
                inputObj.SetActive(false);
            }
            else if (type == 2)
            {
                emptyObj.SetActive(true);
                inputObj.SetActive(false);
            }
            mTreeItemIndex = treeItemIndex;
            mid = questionId;
            mDateText.text = date;
            mNameText.text = content;
            // A null id is compared as an empty string. The own-user label is used only when it
            // equals NewWebRequestModel.UserId.
            if ((id ?? "") == NewWebRequestModel.UserId)
            {
                formUser.text = "您：";
            }
            else
            {
                formUser.text = "pelrorex:";
            }
        }
    }
}
