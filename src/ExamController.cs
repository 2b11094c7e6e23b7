/*
 * Loads a stored exam result when the scene starts and hands its score and data to the view.
 */
using UnityEngine;

public class ExamController : MonoBehaviour
{
    public ExamView mExamView;

    void Start()
    {
        request();
    }

    void initView()
    {
        
    }

    void request()
    {
        // Only the "path" open type sends the request; any other value, or a failed request,
        // leaves the view unchanged.
        if (OpenItemAction.libOPenType == "path")
        {
            UserWebRequestModel.exam(OpenItemAction.mData.id, (success, result, reson) =>
            {
                ExamBean temp = null;
                if (success)
                {
                    temp = (ExamBean)result;
                    mExamView.setBtnStar(temp.score, temp);
                }
            });
        }
    }
}
