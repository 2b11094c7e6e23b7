/*
 * Builds one exam question from JSON. parse first reads the exam and question ids from the outer
 * object. If a nested question object exists, it then reads the text, explanation, audio URL,
 * picture URLs and answer options. Each option parses itself through optionItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class QuestionItem
{
    public int examId;
    public int questionId;
    //当前问题的id
    public string questionStr;
    public string answerExplain;
    // 解析

    public string audioUrl;
    public List<string> picUrls;
    public List<optionItem> optionList;

    public void parse(JSONObject obj)
    {
        examId = (int) obj["examId"].i;
        JSONObject question = obj["question"];
        // Both ids come from the outer object, so they are set even when the nested question is
        // missing.
        questionId = (int) obj["questionId"].i;

        // When the question is missing, the method returns early and leaves picUrls and optionList
        // null.
        if (question == null)
        {
            return;
        }

        questionStr = question["question"].str;
        answerExplain = question["answerExplain"].str;
        // audioUrl is filled from the videoUrl key.
        audioUrl = question["videoUrl"].str;
        picUrls = new List<string>();
        // attachmentUrl is a comma-separated string, and only the pieces that
        // PublicFunction.isPicUrl accepts are kept.
        string[] tempUrls = question["attachmentUrl"].str.Split(',');
        foreach (string item in tempUrls)
        {
            if (PublicFunction.isPicUrl(item))
            {
                picUrls.Add(item);
            }
        }

        optionList = new List<optionItem>();
        List<JSONObject> tempChoices = question["answers"].list;
        if (tempChoices != null && tempChoices.Count > 0)
        {
            foreach (JSONObject item in tempChoices)
            {
                optionItem options = new optionItem();
                options.parse(item);
                optionList.Add(options);
                
            }
        }
    }
}
