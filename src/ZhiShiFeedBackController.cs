/*
 * initData loads the requests and rebuilds treeDatas, one tree per request with its replies as
 * children, then calls refreshList. refreshList flattens the trees into rows, and LoopListView2
 * asks onGetItemByIndex for each visible row. expandedIds holds request ids, not tree indexes, so
 * expansion survives every reload. Each click handler ends by rebuilding rows or reloading from
 * the server, which keeps rows and treeDatas in step.
 */
using System.Collections.Generic;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Answers to the user's "ask for new knowledge" requests in the user centre: the count, with a
/// red dot while some are unread, and the list page, a tree of one ListItem12 row per request
/// ("ItemPrefab1") with, when expanded, one ListItem13 row per reply ("ItemPrefab2"). Expanding an
/// unread request marks it read; a request can be deleted, and a follow-up question sent.
/// </summary>
public class ZhiShiFeedBackController : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares, and overwrites, the last loaded list.
    /// </summary>
    public static List<QiuzhishiFeedBackBean> feedBackList = new List<QiuzhishiFeedBackBean>();

    public Text feedBackCountText;
    public GameObject unreadDot;
    public LoopListView2 mLoopListView;

    List<TreeViewItemData> treeDatas = new List<TreeViewItemData>();
    HashSet<int> expandedIds = new HashSet<int>();
    // One entry per shown row: the request's tree index and the reply index (-1 for the request).
    List<KeyValuePair<int, int>> rows = new List<KeyValuePair<int, int>>();
    bool listInit;

    public void initData()
    {
        if (!PublicFunction.isLogined())
        {
            return;
        }
        // A failed load returns early, keeping the previous list, count text and rows.
        UserWebRequestModel.qiuzhishi_feedBack(100, 1, (bool success, object result, string reson) =>
        {
            if (!success)
            {
                return;
            }
            feedBackList = (List<QiuzhishiFeedBackBean>)result;
            feedBackCountText.text = feedBackList.Count.ToString();
            // The dot shows only for a request that is unread and has at least one reply; unread
            // requests without replies do not count.
            unreadDot.SetActive(feedBackList.Exists(b => !b.isReaded && b.answerCount > 0));
            treeDatas = new List<TreeViewItemData>();
            foreach (QiuzhishiFeedBackBean bean in feedBackList)
            {
                TreeViewItemData tree = new TreeViewItemData();
                tree.data = bean;
                tree.AddChild(bean.answerList);
                treeDatas.Add(tree);
            }
            refreshList();
        });
    }

    void refreshList()
    {
        rows.Clear();
        // E.g. two requests, with the first expanded and holding two replies, give rows (0,-1),
        // (0,0), (0,1), (1,-1), so the list gets four items.
        for (int i = 0; i < treeDatas.Count; i++)
        {
            rows.Add(new KeyValuePair<int, int>(i, -1));
            if (expandedIds.Contains(treeDatas[i].data.id))
            {
                for (int j = 0; j < treeDatas[i].ChildCount; j++)
                {
                    rows.Add(new KeyValuePair<int, int>(i, j));
                }
            }
        }
        // The list view is initialised once with the callback; later calls only change the item
        // count, and false keeps the current scroll position.
        if (!listInit)
        {
            listInit = true;
            mLoopListView.InitListView(rows.Count, onGetItemByIndex);
        }
        else
        {
            mLoopListView.SetListItemCount(rows.Count, false);
        }
    }

    LoopListViewItem2 onGetItemByIndex(LoopListView2 listView, int index)
    {
        // Indexes outside rows yield null, meaning no item.
        if (index < 0 || index >= rows.Count)
        {
            return null;
        }
        TreeViewItemData tree = treeDatas[rows[index].Key];
        int child = rows[index].Value;
        LoopListViewItem2 item = listView.NewListViewItem(child < 0 ? "ItemPrefab1" : "ItemPrefab2");
        if (child < 0)
        {
            ListItem12 row = item.GetComponent<ListItem12>();
            // Pooled items are reused, so Init and the click callbacks are bound only the first
            // time an item is created; data is set on every call.
            if (!item.IsInitHandlerCalled)
            {
                item.IsInitHandlerCalled = true;
                row.Init();
                row.SetClickCallBack(onExpandClicked, onDeleteClicked);
            }
            row.SetItemData(rows[index].Key, expandedIds.Contains(tree.data.id), tree.data);
        }
        else
        {
            ListItem13 row = item.GetComponent<ListItem13>();
            if (!item.IsInitHandlerCalled)
            {
                item.IsInitHandlerCalled = true;
                row.Init();
                row.SetClickCallBack(onReplyClicked);
            }
            qiuzhishiAnswerItem answer = tree.GetChild(child);
            row.SetItemData(answer.type, answer.content, answer.data, answer.answerUserId, rows[index].Key, tree.data.id);
        }
        return item;
    }

    void onExpandClicked(int treeIndex, int id)
    {
        QiuzhishiFeedBackBean bean = treeDatas[treeIndex].data;
        // Remove returns true if the request was expanded, which collapses it; otherwise it is
        // added and so expanded.
        if (!expandedIds.Remove(id))
        {
            expandedIds.Add(id);
            if (!bean.isReaded)
            {
                // Marked read locally before the server call, whose result is ignored, so the dot
                // updates at once even if that call fails.
                bean.isReaded = true;
                UserWebRequestModel.refreshqiuzhishiReadState(id + "", "20", null);
                unreadDot.SetActive(feedBackList.Exists(b => !b.isReaded && b.answerCount > 0));
            }
        }
        refreshList();
    }

    void onDeleteClicked(int id)
    {
        UserWebRequestModel.deleteQiuzhishi(id, (bool success, object result, string reson) =>
        {
            // Reloads whether or not the delete succeeded; on failure the toast shows the server's
            // reason.
            PublicFunction.Toast(success ? "删除成功" : reson);
            initData();
        });
    }

    void onReplyClicked(int treeIndex, int questionId, string content)
    {
        // The follow-up is sent against questionId, then the whole list reloads as after a delete.
        UserWebRequestModel.qiuzhishiAddQuestion(content, questionId, (bool success, object result, string reson) =>
        {
            PublicFunction.Toast(success ? "提交成功" : reson);
            initData();
        });
    }
}
