/*
 * Registration form. getSmsCode verifies the yzm text and then requests an SMS code with a
 * 60-second resend countdown. doRegist sends the phone, password, SMS code and yzm text to
 * NewWebRequestModel.doRegist. After a successful registration the scene is unloaded, and the same
 * phone and password are used for an immediate login that ends in LoginScript.loginSuccess. Every
 * failed server step toasts the reason and fetches a new image through yzmRequest.
 */
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RegistScript : MonoBehaviour
{
    public HideVirtualKeyboard phoneNum;

    public HideVirtualKeyboard psd;

    public HideVirtualKeyboard yzm;
    public HideVirtualKeyboard sms;

    public Button RegistBtn;

    public yzmWebRequest yzmRequest;

    public GameObject getSmsYzmBtn;


    public GameObject progressDig;



    /// <summary>
    /// 用户协议文本
    /// </summary>
    public Text protocolText;

    void Start()
    {
        // The agreement text is filled from UserProtocol.content when the scene starts.
        protocolText.text = UserProtocol.content;
    }


    private int countDownTotalTime = 60;



    public void toLoginPage()
    {
        // RegistScene is unloaded rather than replaced, leaving whatever scene lies beneath it in
        // place.
        SceneManager.UnloadScene("RegistScene");
    }

    public void Exit()
    {
        Application.Quit();
    }



    public void doRegist()
    {

        // Only the phone format is checked. Empty fields are handled only by the button state from
        // setRegistBtnActiveState.
        if (!checkInput())
        {
            return;
        }

        // onRegistBack hides the progress view, and it re-enables the button only on failure.
        progressDig.SetActive(true);
        RegistBtn.interactable = false;
        NewWebRequestModel.doRegist(phoneNum.text, psd.text, sms.text, yzm.text, (bool success, object result, string reson) =>
        {

            onRegistBack(success, result, reson);

        });
    }


    private bool checkInput()
    {

        if (!PublicFunction.IsPhoneNumber(phoneNum.text))
        {
            Debug.Log("请输入正确手机号。");
            PublicFunction.Toast("请输入正确的手机号");
            return false;
        }

        return true;
    }

    public void setRegistBtnActiveState()
    {

        bool phoneEmpty = string.IsNullOrEmpty(phoneNum.text);
        bool psdEmpty = string.IsNullOrEmpty(psd.text);
        bool yzmempty = string.IsNullOrEmpty(yzm.text);
        bool smsEmpty = string.IsNullOrEmpty(sms.text);

        // The conditions are opposites, so the button is enabled only when all four fields hold
        // text.
        if (!phoneEmpty && !psdEmpty && !yzmempty && !smsEmpty)
        {
            RegistBtn.interactable = true;
        }

        if (phoneEmpty || psdEmpty || yzmempty || smsEmpty)
        {
            RegistBtn.interactable = false;
        }
    }


    private void onRegistBack(bool success, object result, string reson)
    {

        progressDig.SetActive(false);

        string tip = "";
        if (success)
        {
            // The server reason also serves as the success message and is toasted at the end.
            tip = reson;
            // The scene is unloaded first, and the follow-up login reads phoneNum and psd within
            // this same call.
            toLoginPage();



            // The next screen is opened only once the login reply reports success.
            NewWebRequestModel.doLogin(phoneNum.text, psd.text, (bool success1, object result1, string reson1) =>
            {
                if (success1)
                {
                    LoginScript.loginSuccess(false);
                }
                else
                {
                    PublicFunction.Toast(reson1);
                }
            });
        }
        else
        {
            
            // Failed registration re-enables the button and requests a new image.
            RegistBtn.interactable = true;
            tip = reson;
            yzmRequest.getYzmPic();
            
        }

        PublicFunction.Toast(tip);
    }

    public void getSmsCode()
    {
        bool phone = string.IsNullOrEmpty(phoneNum.text);
        bool yzmempty = string.IsNullOrEmpty(yzm.text);
        // Both the phone and yzm text are required before the check request is sent.
        if (phone || yzmempty)
        {
            PublicFunction.Toast("请输入手机号和图片验证码!");
            return;
        }
        
        // The SMS request is sent only after the server accepts the yzm text. A rejected check
        // toasts its reason and fetches a new image.
        NewWebRequestModel.checkYzm(yzm.text,(bool success1, object result1, string reson1) =>{

            if (success1)
            {
                NewWebRequestModel.sendSms(phoneNum.text, "10", (bool success, object result, string reson) => {
                    HandleOnRequestRegistSMS(success, result, reson);
                });
            }
            else
            {
                PublicFunction.Toast(reson1);
                yzmRequest.getYzmPic();
            }

        });
        
   


    }



    /// <summary>
    /// Success starts the countdown; failure toasts the reason and refreshes the image.
    /// </summary>
    private void HandleOnRequestRegistSMS(bool success, object result, string reson)
    {
        if (success)
        {
            PublicFunction.Toast("验证码已发送，请查收!");
            StartCoroutine(countDownTimer());
        }
        else
        {
            PublicFunction.Toast(reson);
            yzmRequest.getYzmPic();
        }
    }




    /// <summary>
    /// Locks getSmsYzmBtn and counts down once per second from 60, for example 60s, 59s and so on
    /// to 1s. At 0 the label resets and the button is enabled again.
    /// </summary>
    IEnumerator countDownTimer()
    {

        countDownTotalTime = 60;

        Button smsBtn = getSmsYzmBtn.GetComponent<Button>();
        smsBtn.interactable = false;

        Text smsText = getSmsYzmBtn.GetComponentInChildren<Text>();
        smsText.text = "重新发送\n（60s）";
        while (countDownTotalTime >= 1)
        {
            yield return new WaitForSeconds(1f);
            countDownTotalTime -= 1;
            smsText.text = "重新发送\n（" + countDownTotalTime + "s）";
            if (countDownTotalTime <= 0)
            {
                smsText.text = "发送验证码";
                smsBtn.interactable = true;
                break;
            }

        }
        
     
            
    }


    /// <summary>
    /// 用户协议
    /// </summary>
    public void userProtocolClick()
    {
        PublicFunction.Toast("用户协议");
    }




}
