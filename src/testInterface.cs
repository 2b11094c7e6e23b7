/*
 * Offers public methods, likely for test buttons, that call the web request models once each.
 * Their inputs come from fixed strings or from the InputFields below. Every callback logs only the
 * reason text and ignores the success flag and the result.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class testInterface : MonoBehaviour
{
    /// <summary>
    /// Read as the code or text argument by sms, regist and findpsd.
    /// </summary>
    public InputField input;
    public InputField sizeinput;
    public InputField cpinput;
    public InputField sizeinput1;
    public InputField cpinput1;
    public InputField idinput;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void sms()
    {
        NewWebRequestModel.sendSms("13000000000", input.text, (success, result, reson) => {
            Debug.Log("reson:" + reson);
        });
    }

    public void regist()
    {
        NewWebRequestModel.doRegist("13000000000", "123456", input.text,"", (success, result, reson) => {
            Debug.Log("reson:" + reson);
        });
    }

    public void login()
    {
        NewWebRequestModel.doLogin("13000000000","654321",(success, result, reson) => {
            Debug.Log("reson:" + reson);
        });
    }

    public void resetpsd()
    {
        NewWebRequestModel.resetpsd("123456","123456", (success, result, reson) => {
            Debug.Log("reson:" + reson);
        });
    }

    public void findpsd()
    {
        NewWebRequestModel.findpsd("13000000000","123456",input.text,"", (success, result, reson) => {
            Debug.Log("reson:" + reson);
        });
    }

    public void doLoginOut()
    {
        NewWebRequestModel.doLoginOut((success, result,reson) => {
            Debug.Log("reson:" + reson);
        });
    }

    public void getfenlei()
    {
        // int.Parse throws FormatException on empty or non-numeric text, so both fields need whole
        // numbers before this runs. The first argument is fixed at 0.
        ZhiShiWebRequestModel.getMainPageCategoryList(0,int.Parse(sizeinput.text),int.Parse(cpinput.text), (success, result, reson) => {
            Debug.Log("reson:" + reson);
        });
    }

    public void getProductByCategaryId()
    {
        // idinput gives the category id and the other two fields give numeric paging values. Both
        // flags are passed as false.
        ZhiShiWebRequestModel.getMainPageProductList(int.Parse(idinput.text), int.Parse(sizeinput1.text), int.Parse(cpinput1.text), false,false, (success, result, reson) => {
            Debug.Log("reson:" + reson);
        });
    }

    public void qiuzhishi()
    {
        UserWebRequestModel.qiuzhishi("测试title","测试content", (success, result, reson) => {
            Debug.Log("reson:" + reson);
        });
    }

    public void updateUserInfo()
    {
    }
    
    public void addCollection()
    {
        UserWebRequestModel.addCollection("3","0", (success, result, reson) => {
            Debug.Log("reson:" + reson);
        });
    }
    
}
