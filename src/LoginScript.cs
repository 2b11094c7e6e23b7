/*
 * Login screen logic: password login, device-based login, links to the register and password-reset
 * scenes, and a binding page that ties a phone number and SMS code to a third-party login. Every
 * successful login ends in the static loginSuccess. It either refreshes the FirstPage scene and
 * its loaded sub-scenes and then unloads LoginScene, or switches to the main scene. Failed
 * requests toast the server reason; password login also re-enables its button and fetches a new
 * image. The static fields nextSceneName, showLoginDig and youkedengluIfShow carry state between
 * scenes.
 */
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginScript : MonoBehaviour
{
    public HideVirtualKeyboard phoneNum;

    public HideVirtualKeyboard psd;

    public HideVirtualKeyboard yzm;

    public Button LoginBtn;

    public yzmWebRequest yzmRequest;

    /// <summary>
    /// 下一查看的
    /// </summary>
    public static string nextSceneName;

    public GameObject progressDig;

    /// <summary>
    /// Set to true at the end of every loginSuccess call; nothing in this class resets it.
    /// </summary>
    public static bool showLoginDig;


    /// <summary>
    /// 游客登录按钮，苹果登录
    /// </summary>
    public GameObject youkedenglu;
    /// <summary>
    /// This is static so it can be set before this scene loads. Awake reads it once to show or hide
    /// both the youkedenglu object and the Apple button.
    /// </summary>
    public static bool youkedengluIfShow;

    /// <summary>
    /// 快速登录页
    /// </summary>
    public GameObject kuaisudengluPage;

    public Button weixindengluBtn;
    public Button qqdengluBtn;
    public Button AppledengluBtn;

    private void Awake()
    {
        youkedenglu.SetActive(youkedengluIfShow);


        AppledengluBtn.gameObject.SetActive(youkedengluIfShow);
    }

    void Start()
    {
        weixindengluBtn.onClick.AddListener(wxLoginClicked);
        qqdengluBtn.onClick.AddListener(qqLoginClicked);
        AppledengluBtn.onClick.AddListener(appleLoginClicked);
        // bangdingSmsBtn and bangdingbtn are inspector fields declared further down with the
        // binding page.
        bangdingSmsBtn.onClick.AddListener(bangdingSmsBtnClicked);
        bangdingbtn.onClick.AddListener(bangdingbtnClicked);
    }

    public void noAcountLogin()
    {
        // The device identifier from DeviceIdGetUtils is the only credential. Success goes to
        // loginSuccess(true), and failure only toasts.
        NewWebRequestModel.noAccountLogin(DeviceIdGetUtils.deviceUniqueIdentifier(), (bool success, object result, string reson) =>
        {

            if (success)
            {

                loginSuccess(true);

            }
            else
            {
                PublicFunction.Toast(reson);
            }

        });
    }


    public void toRegistPage()
    {
       PublicFunction.toRegistScene();
    }

    public void toFindPsdPage()
    {
        // The additive load keeps this scene underneath; ForgetPsdController.close unloads it
        // again.
        Application.LoadLevelAdditiveAsync("ForgetPsdScene");
    }


    public void Exit()
    {
        // If FirstPage is already loaded, this scene is an overlay and is simply unloaded.
        // Otherwise FirstPage is loaded as the only scene.
        if (SceneManager.GetSceneByName("FirstPage").isLoaded)
        {
            SceneManager.UnloadScene("LoginScene");
        }
        else
        {
            SceneManager.LoadScene("FirstPage");
        }

    }




    public void doLogin()
    {

        if (!checkInput())
        {
            return;
        }

        // The button stays disabled and the progress view visible until onLoginBack runs. Only its
        // failure branch re-enables the button.
        LoginBtn.interactable = false;
        progressDig.SetActive(true);

        NewWebRequestModel.doLogin(phoneNum.text, psd.text, (bool success, object result, string reson) =>
        {


            onLoginBack(success, result, reson);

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

    public void setLoginBtnActiveState()
    {


        bool phoneEmpty = string.IsNullOrEmpty(phoneNum.text);
        bool psdEmpty = string.IsNullOrEmpty(psd.text);
        // yzmempty is fixed at false, so only the phone and password decide the state. The two
        // conditions are opposites, so exactly one applies.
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


    private void onLoginBack(bool success, object result, string reson)
    {
        // Hidden before branching because both callers, doLogin and thirdLogin, show progressDig
        // before their request and rely on this call to clear it on success.
        progressDig.SetActive(false);

        if (success)
        {
            string phone = phoneNum.text;
            if(phone == null || phone == "")
            {
                phone = bangdingPhone.text;
            }


            // Password and binding logins pass false; only noAcountLogin passes true.
            loginSuccess(false);



            return;
        }
        else
        {
            LoginBtn.interactable = true;

            string tip = reson;
            // A new image is requested on every failed login here.
            yzmRequest.getYzmPic();

            PublicFunction.Toast(tip);
        }
    }



    /// <summary>
    /// 登录成功后逻辑
    /// </summary>
    public static void loginSuccess(bool youke)
    {
        // If FirstPage is loaded, login was opened on top of it: that scene is refreshed in place
        // and LoginScene is unloaded. Otherwise PublicFunction.toMainScene handles the switch.
        if (SceneManager.GetSceneByName("FirstPage").isLoaded)
        {
            
            // When set, nextSceneName is opened additively after login. It is not cleared here.
            if(nextSceneName != null )
            {
                Application.LoadLevelAdditiveAsync(nextSceneName);

            }
            


            // Controllers are found by GameObject name, and each lookup is skipped when the object
            // is absent.
            GameObject go = GameObject.Find("FirstSceneManager");

            if (go != null)
            {
                MainPageController ctl = go.GetComponent<MainPageController>();
                ctl.refreshAll();
                ctl.successLoginDigAnition();
                ctl.refreshJiGouData();
            }
            

            
            // ItemScene and zhutiItemScene are refreshed only when they are loaded alongside
            // FirstPage.
            if (SceneManager.GetSceneByName("ItemScene").isLoaded)
            {
                GameObject go2 = GameObject.Find("ItemSceneManager");

                if(go2 != null)
                {
                    ItemSceneController ctl = go2.GetComponent<ItemSceneController>();

                    ctl.refreAfterLogin();

                }
                
             
            }


            if (SceneManager.GetSceneByName("zhutiItemScene").isLoaded)
            {
                GameObject go2 = GameObject.Find("zhutiSceneManager");

                if(go2 != null)
                {
                    ZhuTiSceneController ctl = go2.GetComponent<ZhuTiSceneController>();

                    ctl.refreAfterLogin();
                }
                
                
            }




            // LoginScene is unloaded only after all the refresh calls above have been made.
            SceneManager.UnloadScene("LoginScene");

        }
        else
        {

            PublicFunction.toMainScene();
           
        }

        // Runs on both branches.
        showLoginDig = true;

    }


    /// <summary>
    /// Seconds left on the bangdingSmsBtn countdown; reset to 60 whenever countDownTimer starts.
    /// </summary>
    private int countDownTotalTime = 60;




    //-------- 微信/qq登陆逻辑 --------

    /// <summary>
    /// Login type
    /// </summary>
    private int Ltype = 10;

    /// <summary>
    /// nickname
    /// </summary>
    private string nickName = "",

                    /// <summary>
                    /// union id
                    /// </summary>
                    unionid = "",

                    /// <summary>
                    /// head pic url
                    /// </summary>
                    headimgurl = "";


    /// <summary>
    /// 微信登录
    /// </summary>
    private void wxLoginClicked()
    {

    }

    /// <summary>
    /// QQ登录
    /// </summary>
    private void qqLoginClicked()
    {
      
    }

    /// <summary>
    /// 苹果登录
    /// </summary>
    private void appleLoginClicked()
    {
      
    }


    //----- 微信/QQ绑定 ------------

    /// <summary>
    /// 绑定界面
    /// </summary>
    public GameObject bangdingPage;

    /// <summary>
    /// The phone number for the binding flow. It is sent with the SMS code request and passed to
    /// thirdLogin.
    /// </summary>
    public HideVirtualKeyboard bangdingPhone;

    public HideVirtualKeyboard bangdingSms;
    public Button bangdingSmsBtn;

    public Button bangdingbtn;

    /// <summary>
    /// Clears both binding inputs and disables the bind button. This matches the state
    /// setbangdingBtnActiveState gives for empty fields.
    /// </summary>
    private void resetBanddingPage()
    {
        bangdingPhone.text = "";
        bangdingSms.text = "";
        bangdingbtn.interactable = false;
    }

    public void setbangdingBtnActiveState()
    {
        bool phoneEmpty = string.IsNullOrEmpty(bangdingPhone.text);
        bool smsEmpty = string.IsNullOrEmpty(bangdingSms.text);

        // The conditions are opposites, so the bind button is enabled only while both fields hold
        // text.
        if (!phoneEmpty && !smsEmpty)
        {

            bangdingbtn.interactable = true;
        }


        if (phoneEmpty || smsEmpty)
        {

            bangdingbtn.interactable = false;
        }

    }
    private void bangdingSmsBtnClicked()
    {
        // Only emptiness is checked; the phone format is not validated on this path.
        if (string.IsNullOrEmpty(bangdingPhone.text))
        {
            PublicFunction.Toast("请输入手机号");
            return;
        }

        // On success the countdown locks bangdingSmsBtn for 60 seconds. Failure toasts the reason
        // and leaves the button alone.
        NewWebRequestModel.sendSms(bangdingPhone.text, "70", (bool success, object result, string reson) =>
        {
            if (success)
            {
                PublicFunction.Toast("验证码已发送，请查收!");
                StartCoroutine(countDownTimer());
            }
            else
            {
                PublicFunction.Toast(reson);
              
            }
        });

    }

    private void bangdingbtnClicked()
    {
        // progressDig stays visible only on the path into thirdLogin, where that callback or
        // onLoginBack hides it. Every other branch below hides it directly.
        progressDig.SetActive(true);

        UserWebRequestModel.checkPhoneNumHasBindedAndRegisted(bangdingPhone.text, (bool success, object result, string reson) => {

            if (success)
            {
                // result is cast straight to JSONObject, so this callback expects that type on
                // success.
                JSONObject js = (JSONObject)result;

                // If flagBinded is true, the number is already bound and the flow stops here. If
                // it is false, the flow continues to thirdLogin. A missing field is treated as a
                // failure.
                if (js.HasField("flagBinded"))
                {
                    if (js["flagBinded"].b)
                    {
                        progressDig.SetActive(false);
                        PublicFunction.Toast("该手机号已经绑定");
                    }
                    else
                    {
                        thirdLogin(bangdingPhone.text, bangdingSms.text);

                    }
                   
                }
                else
                {
                    progressDig.SetActive(false);
                    PublicFunction.Toast("绑定失败");
                }
            }
            else
            {
                progressDig.SetActive(false);
                PublicFunction.Toast("绑定失败");
            }

        });
    }

    /// <summary>
    /// The same 60-second countdown as the register and reset screens, but driving bangdingSmsBtn.
    /// For example, after 1 s the label reads 59s, and after 60 s it resets and the button is
    /// enabled.
    /// </summary>
    IEnumerator countDownTimer()
    {

        countDownTotalTime = 60;

        Button smsBtn = bangdingSmsBtn.GetComponent<Button>();
        smsBtn.interactable = false;

        Text smsText = bangdingSmsBtn.GetComponentInChildren<Text>();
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
    /// 第二部 三方登录
    /// </summary>
    /// <param name="phone"></param>
    /// <param name="sms"></param>
    private void thirdLogin(string phone, string sms)
    {
        // Sends the phone and SMS code together with the unionid, headimgurl, Ltype and nickName
        // fields held on this object.
        UserWebRequestModel.thirdLogin(phone, sms, unionid, headimgurl, Ltype, nickName, (bool success1, object result1, string reson1) => {


            if (success1)
            {

                // Ltype is stored under AppSetting.bangdingTypeKey before the shared onLoginBack
                // handling runs.
                PlayerPrefs.SetInt(AppSetting.bangdingTypeKey, Ltype);

                onLoginBack(success1, result1, reson1);
            }
            else
            {
                progressDig.SetActive(false);

               
                // When NewUrlUtils.isDebug is set, the toast also lists the values that were sent.
                if (NewUrlUtils.isDebug)
                {
                    reson1 += "  phone:" + phone + ";sms:" + sms + ";unionid:" + unionid + ";Ltype:" + Ltype + ";nickName:" + nickName + ";token:"+NewWebRequestModel.Token+";headimgurl:"+headimgurl;
                }
                PublicFunction.Toast( reson1);

                
            }
        }); 
         
    }

}
