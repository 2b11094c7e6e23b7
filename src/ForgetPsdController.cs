/*
 * Runs a password-reset form. getSmsCode first checks the yzm text with the server, and only if
 * that passes does it ask for an SMS code and start a 60-second resend countdown. doFindPsd then
 * sends the phone, new password, SMS code and yzm text to NewWebRequestModel.findpsd. Every server
 * failure toasts the returned reason and calls yzmRequest.getYzmPic for a new image. A successful
 * reset unloads the ForgetPsdScene through close.
 */
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ForgetPsdController : MonoBehaviour
{
    public HideVirtualKeyboard phoneNum;

    public HideVirtualKeyboard psd;

    public HideVirtualKeyboard yzm;
    public HideVirtualKeyboard sms;

    public Button RegistBtn;

    public yzmWebRequest yzmRequest;

    public GameObject getSmsYzmBtn;

    void Start()
    {
  
    }

    /// <summary>
    /// Seconds left on the resend button; countDownTimer resets it to 60 each time it starts.
    /// </summary>
    private int countDownTotalTime = 60;

    public void doFindPsd()
    {

        // Only the phone format is checked here. Empty fields are handled only by the button state
        // that setRegistBtnActiveState sets.
        if (!checkInput())
        {
            return;
        }

        NewWebRequestModel.findpsd(phoneNum.text, psd.text, sms.text, yzm.text, (bool success, object result, string reson) =>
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

        // The two conditions are exact opposites, so exactly one branch runs. The button is
        // enabled only when all four fields hold text.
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
        string tip = "";
        // Success unloads the form via close. Failure keeps the form open, shows the server reason
        // and requests a new image from yzmRequest.
        if (success)
        {
            tip = "您已重置密码，请登录。";
            close();
        }
        else
        {
            
            tip = reson;
            yzmRequest.getYzmPic();
        }

        PublicFunction.Toast(tip);
    }

    public void getSmsCode()
    {
        // Both the phone and yzm fields must be non-empty before any request is made. The phone
        // format is not checked on this path.
        bool phone = string.IsNullOrEmpty(phoneNum.text);
        bool yzmempty = string.IsNullOrEmpty(yzm.text);
        if (phone || yzmempty)
        {
            PublicFunction.Toast("请输入手机号和图片验证码!");
            return;
        }

       
        // This is a two-step chain: the yzm text is verified first, and only a successful check
        // triggers sendSms. A failed check shows its reason and fetches a new image.
        NewWebRequestModel.checkYzm(yzm.text,(bool success1, object result1, string reson1) =>{

            if (success1)
            {
                // phoneNum.text is read when the check returns, so any edit made while waiting is
                // what gets sent.
                NewWebRequestModel.sendSms(phoneNum.text, "20", (bool success, object result, string reson) => {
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
    /// Success starts the resend countdown. Failure also refreshes the image, as every other failed
    /// request here does.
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
    /// Disables the SMS button and counts down once per second. For example, the label shows 60s,
    /// then 59s after one second; after about 60 seconds it reaches 0, the default label returns
    /// and the button is enabled again.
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


    public void close()
    {
        // ForgetPsdScene is loaded additively by LoginScript.toFindPsdPage, so unloading it leaves
        // the login scene underneath.
        SceneManager.UnloadScene("ForgetPsdScene");
    }


}
