/*
 * Parses one question with its answers into a flat list that the view can render by item type.
 */
using UnityEngine;
using System.Collections.Generic;

public class QiuzhishiFeedBackBean
{
    public string askTitle;

    public string askContent;

    public List<qiuzhishiAnswerItem> answerList;

    public string askTime;

    public int answerCount;

    public int id;
    public bool isReaded;

    public void parseJsonObject(JSONObject data)
    {
        // answerList is rebuilt on every call, so a second parse drops the previous items.
        id = (int)data["id"].i;
        answerList = new List<qiuzhishiAnswerItem>();
        askTitle = data["title"].str;
        askContent = data["detail"].str;
        askTime = data["askTime"].str;
        answerCount = (int)data["answerCount"].i;

        // Answers are read only when answerList is an array; each becomes a type 1 item, with the
        // numeric user id turned into text.
        if (data["answerList"].type == JSONObject.Type.ARRAY)
        {
            List<JSONObject> list = data["answerList"].list;
            foreach (JSONObject item in list)
            {
                qiuzhishiAnswerItem tempItem = new qiuzhishiAnswerItem();
                tempItem.content = item["content"].str;
                tempItem.answerUserId = item["answerUserId"].i + "";
                tempItem.data = item["createTime"].str;
                tempItem.type = 1;
                answerList.Add(tempItem);

            }

        }
        // Two fixed items are always appended after the answers, so the list always has the answer
        // count plus two entries.
        qiuzhishiAnswerItem item1 = new qiuzhishiAnswerItem();
        item1.type = 2;//问题
        answerList.Add(item1);

        qiuzhishiAnswerItem item2 = new qiuzhishiAnswerItem();
        item2.type = 0;//回馈输入
        answerList.Add(item2);
        if (data.HasField("userReadStatus"))
        {

            // A value of 10 means unread and any other value means read; if the field is missing,
            // isReaded keeps its previous value.
            isReaded = data["userReadStatus"].i == 10 ? false : true;

        }


      

    }

}




public class qiuzhishiAnswerItem
{
    public string content;
    public string data;
    public string answerUserId;
    public int type;//0  回馈输入，1回馈内容，2问题

}
