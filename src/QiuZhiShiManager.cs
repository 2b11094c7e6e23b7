using UnityEngine;
using UnityEngine.UI;

public class QiuZhiShiManager : MonoBehaviour {

    public GameObject main;
    public InputField name;
    public InputField content;



	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void submit()
    {
		if (!PublicFunction.isLogined())
		{
			Application.LoadLevelAdditiveAsync("LoginScene");
            LoginScript.nextSceneName = null;
            PublicFunction.Toast("请先登录！");
			return;
		}
        if (!checkInput())
        {
            PublicFunction.Toast("请填写完整");
            return;
        }
        // The form is hidden and cleared only once the reply reports success; a failure shows
        // the reason and keeps the input.
        UserWebRequestModel.qiuzhishi(name.text, content.text, (bool success, object result, string reson) =>
        {
            if (success)
            {
                PublicFunction.Toast("提交成功，该知识上架后将通知您");
                hide();
                name.text = "";
                content.text = "";
            }
            else
            {
                PublicFunction.Toast(string.IsNullOrEmpty(reson) ? "提交失败" : reson);
            }
        });
    }


    bool checkInput()
    {
        // A name or content made only of whitespace still passes this check.
        return !string.IsNullOrEmpty(name.text) && !string.IsNullOrEmpty(content.text);
    }


    public void show()
    {
        main.SetActive(true);
    }


    public void hide()
    {
        main.SetActive(false);
    }

}
