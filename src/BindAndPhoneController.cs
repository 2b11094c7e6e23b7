/*
 * Drives a user-centre panel for changing the account's phone number and for showing and removing
 * a third-party account bound to that number. Start wires every button and input to page toggles
 * and web requests, and the callbacks open or close the next page. The current number lives in
 * phoneTexts, and its first entry is the value sent for SMS checks and bind lookups, so
 * setPhoneNum must have filled it before those flows run. Changing the phone runs in order: page
 * 2_1 sends a code to the old number, entering six digits verifies it and opens page 2, then
 * getSms sends a code to the new number and changePhone submits both.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class BindAndPhoneController : MonoBehaviour
{
    public Button openBtn;
    /// <summary>
    /// All entries show the same number, because setPhoneNum writes every one of them; index 0 is
    /// read as the current number, so the array needs at least one element.
    /// </summary>
    public Text[] phoneTexts;
    
    public GameObject mainPage;
    public GameObject changePhonePage1;
    public GameObject changePhonePage2;
    public GameObject changePhonePage2_1;

    public GameObject jiebangPage1;
    public GameObject jiebangPage2;
    
    public Button tochangePhoneBtn;
    public Button tojiebangBtn;
    public Button tochangePhone2Btn;
    //修改手机页面1
    public InputField phoneInput;
    public InputField yzmInput;
    public Button getSmsBtn;
    public Button changeConfirmBtn;
    //修改手机页面2-1
    public Button changePhone2_1SMSbtn;
    public InputField changePhone2_1yzmInput;
    //解绑第三方帐号
    public Button weixinBtn;
    public Text wxBangdingStateText;
    public Button qqBtn;
    public Text qqBangdingStateText;

    public Text nickNameText;
    public Button jiebangBtn;

    public GameObject progress;

    public Image jiebangpage2Img;

    private void Start()
    {
        // The progress overlay is hidden when the panel opens, in case an earlier request left it
        // visible.
        openBtn.onClick.AddListener(delegate
        {
            progress.SetActive(false);
            mainPage.SetActive(true);
        });
        tochangePhoneBtn.onClick.AddListener(delegate { changePhonePage1.SetActive(true); });
        // Both labels are reset to unbound and both buttons lose their listeners before the
        // lookup, so reopening the page neither shows stale state nor stacks handlers;
        // jiebangPage1 opens at once and the labels change only when the reply arrives.
        tojiebangBtn.onClick.AddListener(delegate
        {
            wxBangdingStateText.text = "未绑定";
            qqBangdingStateText.text = "未绑定";
            weixinBtn.onClick.RemoveAllListeners();
            qqBtn.onClick.RemoveAllListeners();
            // The labels change only when the call succeeds and the reply has a flagBinded field.
            // When it is true, the stored bind type is read from PlayerPrefs, defaulting to 20
            // when the key is absent: 20 marks weixinBtn as bound, 30 marks qqBtn, and any other
            // value leaves both unbound.
            UserWebRequestModel.checkPhoneNumHasBindedAndRegisted(phoneTexts[0].text, (bool success, object result, string reson) =>
            {
                if(success)
                {
                    JSONObject data = (JSONObject)result;
                    if(data.HasField("flagBinded"))
                    {
                        if (data["flagBinded"].b)
                        {
                            nickNameText.text = UserCenterController.cacheUserData.aliasname;
                            int bdType = PlayerPrefs.GetInt(AppSetting.bangdingTypeKey, 20);
                            if (bdType == 20)
                            {
                                wxBangdingStateText.text = "已绑定";
                                weixinBtn.onClick.AddListener(delegate
                                {
                                    jiebangPage2.SetActive(true);
                                    // The tapped button's sprite is copied so page 2 shows which
                                    // account is being unbound.
                                    jiebangpage2Img.sprite = weixinBtn.GetComponent<Image>().sprite;
                                    
                                });
                                qqshouquan();

                            }
                            else if (bdType == 30)
                            {
                                qqBangdingStateText.text = "已绑定";
                                qqBtn.onClick.AddListener(delegate
                                {
                                    jiebangPage2.SetActive(true);
                                    jiebangpage2Img.sprite = qqBtn.GetComponent<Image>().sprite;
                                    
                                });
                                wxshouquan();
                            }
                        }
                        else
                        {
                            qqshouquan();
                            wxshouquan();
                        }
                        
                    }
                }
            });
            jiebangPage1.SetActive(true);
        });
        // Clears the new-number inputs and disables confirm before showing page 2_1, then
        // immediately sends a code to the current number; if sending fails, the failure callback
        // closes page 2_1 again.
        tochangePhone2Btn.onClick.AddListener(delegate
        {
            phoneInput.text = "";
            yzmInput.text = "";
            changeConfirmBtn.interactable = false;
            changePhonePage2_1.SetActive(true);
            // The first argument of yanzhengjiushouji runs on failure and the optional second on
            // success, so only the failure case is handled here.
            yanzhengjiushouji(delegate
            {
                changePhonePage2_1.SetActive(false);
            });
        });
        getSmsBtn.onClick.AddListener(getSms);
        changeConfirmBtn.onClick.AddListener(changePhone);
        // Unbinding counts as done only when the call succeeds and result, which must be a boxed
        // bool here, is true; both unbind pages then close, otherwise the server's reason is
        // toasted.
        jiebangBtn.onClick.AddListener(delegate
        {
            progress.SetActive(true);
            UserWebRequestModel.unbindThird((bool success, object result, string reson) =>
            {
                progress.SetActive(false);
                if(success && (bool)result)
                {
                    PublicFunction.Toast("解绑成功");
                    jiebangPage2.SetActive(false);
                    jiebangPage1.SetActive(false);
                }
                else
                {
                    PublicFunction.Toast(reson);
                }
            });
        });
        // Runs on every edit, but a verification request is sent only when the text is exactly six
        // characters long; deleting a character and typing it again sends another request.
        changePhone2_1yzmInput.onValueChanged.AddListener(delegate(string str)
        {
            if (changePhone2_1yzmInput.text.Length == 6)
            {
                NewWebRequestModel.smsChck(phoneTexts[0].text, changePhone2_1yzmInput.text, (bool success, object result, string reson) =>
                {
                    if (success)
                    {
                        changePhonePage2.SetActive(true);
                        changePhonePage2_1.SetActive(false);
                    }
                    else
                    {
                        PublicFunction.Toast(reson);
                    }
                });
            }
        });
        // Resend passes no handlers, so a failure only toasts the reason.
        changePhone2_1SMSbtn.onClick.AddListener(delegate
        {
            yanzhengjiushouji(null);
        });
    }
    /// <summary>
    /// Seconds left on the getSmsBtn countdown; countDownTimer resets it to 60 each time it starts.
    /// </summary>
    int countDownTotalTime = 60;
    /// <summary>
    /// Sets the displayed number on every phone label, including the one the SMS and bind requests
    /// read.
    /// </summary>
    public void setPhoneNum(string phone)
    {
        foreach (Text t in phoneTexts)
        {
            t.text = phone;
        }
        
    }
    //获取验证码
    void getSms()
    {
        // Only an empty field is rejected; the format of the number is not checked before the code
        // is sent to it.
        if (string.IsNullOrEmpty(phoneInput.text))
        {
            PublicFunction.Toast("请输入手机号");
            return;
        }
        NewWebRequestModel.sendSms(phoneInput.text, "30", (bool success, object result, string reson) =>
        {
            if (success)
            {
                PublicFunction.Toast("验证码已发送，请查收!");
                // The countdown starts only after the server accepts the request, so a failed send
                // leaves the button usable.
                StartCoroutine(countDownTimer());
            }
            else
            {
                PublicFunction.Toast(reson);
            }
        });
    }
    
    /// <summary>
    /// Confirm is enabled only when both the new number and the code are non-empty; the two
    /// conditions are complements, so exactly one branch applies.
    /// </summary>
    public void setBtnActiveState()
    {
        bool phoneNull = string.IsNullOrEmpty(phoneInput.text);
        bool yzmNull = string.IsNullOrEmpty(yzmInput.text);
        if (!phoneNull && !yzmNull)
        {
            changeConfirmBtn.interactable = true;
        }
        if (phoneNull || yzmNull)
        {
            changeConfirmBtn.interactable = false;
        }
    }

    /// <summary>
    /// Disables the SMS button and counts down once per second. Example: the label starts at 60s,
    /// reads 59s after the first wait, and after the sixtieth wait the count reaches 0, so the
    /// label is restored and the button re-enabled before the loop breaks.
    /// </summary>
    IEnumerator countDownTimer()
    {
        countDownTotalTime = 60;
        Button smsBtn = getSmsBtn.GetComponent<Button>();
        smsBtn.interactable = false;
        Text smsText = getSmsBtn.GetComponentInChildren<Text>();
        smsText.text = "重新发送\n（60s）";
        while (countDownTotalTime >= 1)
        {
            yield return new WaitForSeconds(1);
            countDownTotalTime--;
            smsText.text = "重新发送\n（"+ countDownTotalTime + "s）";
            if (countDownTotalTime <= 0)
            {
                smsText.text = "发送验证码";
                smsBtn.interactable = true;
                break;
            }
        }
    }

    //变换手机号
    void changePhone()
    {
        progress.SetActive(true);
        UserWebRequestModel.updatePhone(phoneInput.text, yzmInput.text, (bool success, object result, string reson)=>
        {
            progress.SetActive(false);
            if (success && (bool)result)
            {
                setPhoneNum(phoneInput.text);
                // GetComponent looks only on this GameObject, so UserCenterController has to sit
                // on the same object.
                GetComponent<UserCenterController>().setPhone(phoneInput.text);
                changePhonePage2.SetActive(false);
            }
            else
            {
                PublicFunction.Toast(reson);
            }
        });

    }
    /// <summary>
    /// Sends a code to the current number from phoneTexts[0]. On success it starts the countdown on
    /// the resend button, which needs a CountDownBtn component, then calls successHandler; on
    /// failure it toasts the reason and calls fileHandler. Either handler may be null.
    /// </summary>
    void yanzhengjiushouji(System.Action fileHandler, System.Action successHandler = null)
    {
        NewWebRequestModel.sendSms(phoneTexts[0].text, "30", (bool success, object result, string reson) =>
        {
            if (success)
            {
                PublicFunction.Toast("验证码已发送，请查收!");
                changePhone2_1SMSbtn.GetComponent<CountDownBtn>().startCountDown();
                if (successHandler != null)
                {
                    successHandler();
                }
            }
            else
            {
                PublicFunction.Toast(reson);
                if (fileHandler != null)
                {
                    fileHandler();
                }
            }
        });
    }

    string nickName = "";
    string unionid = "";
    string headimgurl = "";
    int Ltype = 10;
    void qqshouquan()
    {
        
    }
    void wxshouquan()
    {
        
    }
}
