/*
 * Adds an SMS-code login beside password login. A toggle switches the visible labels and the SMS
 * page. getyzm requests a code and starts the CountDownBtn on yzmBtn, and smslogin sends the phone
 * and code to NewWebRequestModel.doSMSLogin. Success is handed to the static
 * LoginScript.loginSuccess, so no LoginScript instance is needed.
 */
using System.Security.Cryptography;
using BestHTTP;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LoginScriptExe : MonoBehaviour
{

    public GameObject smmLoginPage;
    public Text pswtext;
    public Text smstext;
    public Toggle tabchangetg;
    public HideVirtualKeyboard phoneInput;
    public HideVirtualKeyboard smsInput;

    public Button LoginBtn;
    public Button yzmBtn;

    public GameObject progressDig;
    void Start()
    {
        tabchangetg.onValueChanged.AddListener(onVChange);
        LoginBtn.onClick.AddListener(smslogin);
        yzmBtn.onClick.AddListener(getyzm);
    }
    private void onVChange(bool ison)
    {
       
        // When ison is true, the SMS label and page are shown; when false, the password label is
        // shown and the page is hidden.
        pswtext.enabled = !ison;
        smstext.enabled = ison;

        smmLoginPage.SetActive(ison);

    }

    public void setLoginBtnActiveState()
    {


        bool phoneEmpty = string.IsNullOrEmpty(phoneInput.text);
        bool psdEmpty = string.IsNullOrEmpty(smsInput.text);
        // This is fixed at false, so the button depends only on the phone and code fields. Exactly
        // one of the two branches runs.
        bool yzmempty = false;


        if (!phoneEmpty && !psdEmpty && !yzmempty)
        {

            LoginBtn.interactable = true;
        }


        if (phoneEmpty || psdEmpty || yzmempty)
        {

            LoginBtn.interactable = false;
        }
    }

    //验证码登陆

    void smslogin()
    {
        // The button stays disabled and progress shown until the reply; only failure re-enables
        // the button.
        LoginBtn.interactable = false;
        progressDig.SetActive(true);
        NewWebRequestModel.doSMSLogin(phoneInput.text, smsInput.text, (bool success, object result, string reson) =>
        {

            progressDig.SetActive(false);
            if (success)
            {

                LoginScript.loginSuccess(false);
              
            }
            else {

                LoginBtn.interactable = true;
                PublicFunction.Toast(reson);
            }

        });

             
    }



    //获取验证码
    void getyzm()
    {
        // Only emptiness is checked before the code request.
        if (string.IsNullOrEmpty(phoneInput.text))
        {
            PublicFunction.Toast("请输入手机号");
            return;
        }

        NewWebRequestModel.sendSms(phoneInput.text, "70", (bool success, object result, string reson) =>
        {

            if (success)
            {
                PublicFunction.Toast("验证码已发送，请查收!");

                // yzmBtn must carry a CountDownBtn component, since GetComponent's result is used
                // directly.
                yzmBtn.GetComponent<CountDownBtn>().startCountDown();
            }
            else
            {
                PublicFunction.Toast(reson);
            }

        });
       
    }

   
}
