/*
 * Builds an exam from JSON. parse reads the id, an optional score and the product name, then
 * creates a QuestionItem for each questionList entry and lets it parse itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExamBean
{
    public int id;
    public int score;
    public string productName;

    public List<QuestionItem> questionList;

    public void parse(JSONObject obj)
    {
        id = (int) obj["id"].i;
        // score stays 0 unless the field is a number.
        if (obj["score"].IsNumber)
        {
            score = (int) obj["score"].i;
        }

        productName = obj["productName"].str;
        // questionList is always replaced, so it is empty rather than null when the JSON has no
        // questions.
        questionList = new List<QuestionItem>();
        List<JSONObject> tempList = obj["questionList"].list;
        if (tempList != null && tempList.Count > 0)
        {
            for (int j = 0; j < tempList.Count; j++)
            {
                QuestionItem q = new QuestionItem();
                JSONObject item = tempList[j];
                q.parse(item);
                questionList.Add(q);
            }
        }
    }
}
