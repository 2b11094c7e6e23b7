/*
 * Fills one answer option from JSON. imgUrl is set only when attachmentUrl is a string that
 * PublicFunction.isPicUrl accepts. The choice text, sequence label and ids are always read.
 */
using UnityEngine;
public class optionItem
{
    public string imgUrl;
    public string content;
    public string xuanxiang;
    public bool isrightChose;
    public long id;
    public long questionid;
    public void parse(JSONObject obj)
    {
        if (obj["attachmentUrl"].IsString && PublicFunction.isPicUrl(obj["attachmentUrl"].str))
        {
            imgUrl = obj["attachmentUrl"].str;
        }
        content = obj["choice"].str;
        xuanxiang = obj["seq"].str;
        // flagRight counts as correct only when it equals 1; any other number means the option is
        // wrong.
        isrightChose = obj["flagRight"].i == 1;
        id = obj["id"].i;
        questionid = obj["questionId"].i;
    }
}
