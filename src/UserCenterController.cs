/*
 * Drives the user center scene. On Start it loads the profile, either from the static copy or by a
 * request, and fills the profile, coin and membership texts, unless the scene was opened only for
 * the download page. Sub-pages open by activating their objects with the shared slide-in
 * animation. The edit page is one panel reused for nickname, gender, education and birthday, and
 * the title text set when it opens decides what page2Submit sends. The cache page builds its rows
 * once, Update ties the delete button to the row checkboxes, and deleteCache removes the checked
 * files.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class UserCenterController : MonoBehaviour
{
    /// <summary>
    /// Static profile copy: when it is set, getData uses it instead of a request, and loginOut
    /// clears it.
    /// </summary>
    public static UserInfoBean cacheUserData;

    /// <summary>
    /// Native iOS entry point: takephoto passes 0 and openGallery passes 1.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _GetPhotoControl(int index);

    public Text kexuebiNum;

    //members
    public GameObject memberSign;
    public Text memberTitle;
    public Text memberTime;

    //ziliao
    public GameObject ziliaoPage;
    //first page
    public Text nichengText;
    public Text xingbieText;
    public Text xueliText;
    public Text diquText;
    public Text shengriText;
    private string selectDate, selectDateFormat;

    public GameObject headImgFromChose;

    //second Page
    public GameObject ziliaoSecondPage;
    public Text ziliao2Title;
    public InputField ziliao2Input;
    public GameObject checkGroup;
    public GameObject xueliCheckGroup;
    public GameObject datePicker;
    Calendar calendar;

    //page
    public GameObject xiaoxiPage ;

    public GameObject fankuiPage ;

    public GameObject guanyuPage ;

    public GameObject shezhiPage ;
    public GameObject zhishiFeedPage;

    public GameObject orderPage;

    public GameObject huancunPage;



    public Text appVersion;



    public Text telText;
    //datapage
    public Text gerenxinxi_haitunhao;
    public Text gerenxinxi_shoujihao;


    //feedback
    public InputField name, tel, email, message;

    UserInfoBean mUserData;

    public RectTransform mainRectTransform;


    //cache
    bool cacheInit;
    public Transform cacheUiParent;
    public GameObject cacheItemPre;
    public Button deleteCacheBtn;

    public Text kexuehaoText;

    public RectTransform rt1, rt2, rt3, settingRt;

    public GameObject page2SubmitBtn;


    //head img to oss
    public CircleImage headImgFromChoseImg;
    public CircleImage trueImg;
    public GameObject[] canvasSet;


    /// <summary>
    /// When set before this scene opens, the scene serves only the download page. Start then
    /// returns early, and backFromdownload unloads the scene instead of leaving the download page.
    /// </summary>
    public static bool toDownloadPageFlag = false;

    MyDownloadPage downloadPage;

    public MemberController memberController;

    public ZhiShiFeedBackController zhiShiFeedBackController;

    BindAndPhoneController bindAndPhoneController;

    public Button feedbackCommitBtn;


    private void Awake()
    {
        // On notched iPhones the panels shift right by liuhaiWid. rt1's left offset is replaced,
        // while the others add to their own: with liuhaiWid 80 and an rt2 left offset of 20, rt2
        // ends at 100 and rt1 at 80.
        if (PublicFunction.isIOsLiuHaiPhone())
        {
            rt1.offsetMin = new Vector2(AppSetting.liuhaiWid, rt1.offsetMin.y);

            rt2.offsetMin = new Vector2(AppSetting.liuhaiWid + rt2.offsetMin.x, rt2.offsetMin.y);
            rt3.offsetMin = new Vector2(AppSetting.liuhaiWid + rt3.offsetMin.x, rt3.offsetMin.y);

            settingRt.offsetMin = new Vector2(AppSetting.liuhaiWid + settingRt.offsetMin.x, settingRt.offsetMin.y);
        }
        PublicFunction.SceneInAni(mainRectTransform);

    }

    private void Start()
    {
        bindAndPhoneController = GetComponent<BindAndPhoneController>();
        downloadPage = GetComponent<MyDownloadPage>();
        // In download-only mode the version text, calendar, profile and feedback data are never
        // set up.
        if (toDownloadPageFlag)
        {
            return;
        }
        downloadPage.refreshDownloadCountShow();

        appVersion.text = Application.version;
        calendar = datePicker.GetComponent<Calendar>();
        // Each day click stores a display string for the birthday label and a server string for
        // page2Submit. Both stay until the next click, or until birthdayClick clears selectDate.
        calendar.onDayClick.AddListener((DateTime dateTime) =>
        {
            selectDateFormat = dateTime.Year + "年" + dateTime.Month + "月" + dateTime.Day + "日";
            selectDate = dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
        );
        getData();
    }

    public void developingToast()
    {
        PublicFunction.Toast("此功能将在近期推出");
    }

    public void back()
    {
        SceneManager.UnloadScene("UserSettingScene");
    }

    public void loginOut()
    {
        // The logout request is not awaited. The app moves to the login scene at once and clears
        // the static member and profile state whatever the server answers.
        NewWebRequestModel.doLoginOut((bool success, object result, string reson) =>
        {
            ;
        });
        PublicFunction.toLoginScene();
        MainPageController.isComplete = false;
        MainPageController.memBerInfo = null;
        cacheUserData = null;
    }


    //page set
    public void toXiaoxiPage()
    {
        PublicFunction.SceneInAni(xiaoxiPage.GetComponent<RectTransform>());

        xiaoxiPage.SetActive(true);
        GetComponent<MessagePageController>().fillLayout();
    }



    public void toShezhiPage()
    {
        PublicFunction.SceneInAni(shezhiPage.GetComponent<RectTransform>());
        shezhiPage.SetActive(true);
    }
    public void tozhishiFeedPage()
    {
        PublicFunction.SceneInAni(zhishiFeedPage.GetComponent<RectTransform>());
        zhishiFeedPage.SetActive(true);

    }

    public void toOrderPage()
    {
        PublicFunction.SceneInAni(orderPage.GetComponent<RectTransform>());
        orderPage.SetActive(true);
        GetComponent<OrderController>().initData();
    }


    public void toZiliaoPage()
    {
        ziliaoPage.SetActive(true);
        PublicFunction.SceneInAni(ziliaoPage.GetComponent<RectTransform>());
    }


    public void toGuanyuPage()
    {
        guanyuPage.SetActive(true);
        PublicFunction.SceneInAni(guanyuPage.GetComponent<RectTransform>());
    }
    public void toFanKuiPage()
    {
        fankuiPage.SetActive(true);
        PublicFunction.SceneInAni(fankuiPage.GetComponent<RectTransform>());
    }

    public void tohuancunPage()
    {
        huancunPage.SetActive(true);
        PublicFunction.SceneInAni(huancunPage.GetComponent<RectTransform>());
        // The list is built only on the first visit; later visits show the same rows, minus those
        // removed by deleteCache.
        if (!cacheInit)
        {
            cacheInit = true;

            // Candidates are a copy of totalDatas with as many leading entries dropped as the
            // recommended list holds, followed by the subject data. With 10 total and 3
            // recommended, entries 3 to 9 remain and the subject items come after them.
            List<ZhiShiItemBean> fromAll = NewCategaryDataSource.totalDatas;
            List<ZhiShiItemBean> fromThree = TuiJianXinPinDataSource.tuijianAndxinpinDatas;
            List<ZhiShiItemBean> fromTwo = new List<ZhiShiItemBean>();
            foreach (ZhiShiItemBean sc in fromAll)
            {
                fromTwo.Add(sc);
            }
            fromTwo.RemoveRange(0, fromThree.Count);

            fromTwo.AddRange(XueKeCategaryDataSource.getTotalData());

            List<ZhiShiItemBean> cached = new List<ZhiShiItemBean>();
            foreach (var x in fromTwo)
            {
                if (ZhishiCacheManager.getInstance().resourceHaveExist(x))
                {
                    cached.Add(x);
                }
            }

            // With nothing cached, a toast is shown, delete is disabled and no rows are made.
            if (cached.Count == 0)
            {
                PublicFunction.Toast("没有缓存");
                deleteCacheBtn.interactable = false;
            }
            foreach (var scene in cached)
            {
                GameObject go = Instantiate(cacheItemPre);
                go.GetComponent<UserCenterCacheItemUI>().init(scene);
                // Setting parent keeps the world scale, so the local scale is reset to 1.
                // SetAsFirstSibling puts each new row above the earlier ones, so the last cached
                // item appears first.
                go.transform.parent = cacheUiParent;
                go.transform.localScale = new Vector3(1, 1, 1);
                go.transform.SetAsFirstSibling();
            }
        }
    }
    public void backFromdownload()
    {
        // In download-only mode, leaving the download page closes the whole scene, and the flag is
        // cleared for the next opening.
        if (toDownloadPageFlag)
        {
            toDownloadPageFlag = false;
            back();
            return;
        }
        downloadPage.back();
    }



    private void Update()
    {
        // Each frame while the cache page is shown, delete is enabled only if at least one row is
        // checked. This overrides on the next frame whatever tohuancunPage or deleteCache set.
        if (huancunPage.activeSelf)
        {
            bool canActive = false;
            UserCenterCacheItemUI[] ls = cacheUiParent.GetComponentsInChildren<UserCenterCacheItemUI>();
            if (ls != null && ls.Length != 0)
            {
                foreach (var x in ls)
                {
                    if (x.check.isOn)
                    {
                        canActive = true;
                    }
                }
            }
            deleteCacheBtn.interactable = canActive;
        }
    }

    public void deleteCache()
    {
        bool delCurCache = false;

        UserCenterCacheItemUI[] ls = cacheUiParent.GetComponentsInChildren<UserCenterCacheItemUI>();
        // remainingCount counts the rows that remain; at zero the delete button is disabled.
        int remainingCount = ls.Length;
        foreach (var x in ls)
        {
            if (x.check.isOn)
            {
                ZhishiCacheManager.getInstance().deleteCache(x.getDirName());
                // Destroy takes effect at frame end, so the button state is set from remainingCount
                // rather than from a recount.
                Destroy(x.gameObject);
                remainingCount--;
                delCurCache = true;
            }
        }
        PublicFunction.Toast("删除成功！");

        if (remainingCount == 0)
        {
            deleteCacheBtn.interactable = false;
        }

        // When any row was removed, the main page list redraws its shown items, but only if its
        // manager object can be found.
        if (delCurCache)
        {
            GameObject emptyGo = GameObject.Find("FirstSceneManager");
            if(emptyGo!=null)
            {
                emptyGo.GetComponent<MainPageController>().mLoopListView.RefreshAllShownItem();
            }
        }

    }

    public void VersionInfoClick()
    {
        PublicFunction.Toast("当前是" + Application.version + "版本");
    }

    void getData()
    {
        // The cached profile is applied at once. Otherwise the request fills the page in its
        // callback, and a failure only toasts the reason.
        if (cacheUserData != null)
        {
            onUserInfoBack(true, cacheUserData, "");
        }
        else
        {
            //获取个人资料
            UserWebRequestModel.getUserInfo((bool success, object result, string reson) =>
            {
                if (success)
                {
                    onUserInfoBack(success, (UserInfoBean)result, reson);
                }
                else
                {
                    PublicFunction.Toast(reson);
                }
            });
        }



        // Feedback data is initialised right away, without waiting for the profile request.
        zhiShiFeedBackController.initData();

    }

    public void setPhone(string phone)
    {
        telText.text = phone;
        gerenxinxi_shoujihao.text = phone;
    }

    void onUserInfoBack(bool success, UserInfoBean result, string reson)
    {
        // A null profile leaves every label as it was. Each text field falls back to the unset
        // placeholder when it is null or empty.
        if (result != null)
        {
            UserInfoBean uib = result;
            mUserData = result;

            kexuehaoText.text ="科学号："+ result.KXnumber;

            notifyCoinAndHuiyuanState(uib);


            gerenxinxi_haitunhao.text = result.KXnumber;
            setPhone(uib.telphone);
            bindAndPhoneController.setPhoneNum(uib.telphone);
            if (uib.userarea == null || uib.userarea == "")
            {
                diquText.text = "未设置";
            }
            else
            {
                diquText.text = uib.userarea.ToString();
            }

            if (uib.aliasname == null || uib.aliasname == "")
            {
                nichengText.text = "未设置";
            }
            else
            {
                nichengText.text = uib.aliasname;
            }

            if (uib.usersex == null || uib.usersex == "")
            {
                xingbieText.text = "未设置";
            }
            else
            {
                xingbieText.text = uib.usersex;
            }

            if (uib.education == null || uib.education == "")
            {
                xueliText.text = "未设置";
            }
            else
            {
                xueliText.text = uib.education;
            }

            if (uib.formatedBirthday == null || uib.formatedBirthday == "")
            {
                shengriText.text = "未设置";
            }
            else
            {
                shengriText.text = uib.formatedBirthday;
            }

        }
    }





    void notifyCoinAndHuiyuanState(UserInfoBean uib)
    {
        // Membership is parsed from the profile. The badge, title and expiry text are only
        // switched on here and stay as they are when the check fails. memberController receives
        // the member and the profile either way.
        MemBerInfo member = PublicFunction.parseMemBerInfo(uib);
        kexuebiNum.text = PublicFunction.getUserCoins(uib) + "科学币";

        if (PublicFunction.huiyuanStateCheck(member))
        {
            memberSign.SetActive(true);
            memberTitle.text = "我的会员";
            string timeOutDate = PublicFunction.memberTimeOutDate(member);
            memberTime.text = "会员有效期:" + timeOutDate;
        }

        memberController.initUIState(member,uib);
    }


    //ziliao




    public void feedBackBtnClick()
    {
        // All four fields are required; if any is empty, no request is sent.
        if (string.IsNullOrEmpty(name.text) || string.IsNullOrEmpty(tel.text) || string.IsNullOrEmpty(email.text) || string.IsNullOrEmpty(message.text))
        {
            PublicFunction.Toast("未填写完整信息");
            return;
        }
        // The button is disabled while the request runs and re-enabled in the callback on both
        // outcomes, which prevents a double submission.
        feedbackCommitBtn.interactable = false;
        UserWebRequestModel.feedBack(name.text, tel.text, email.text, message.text, (bool success, object result, string reson) =>
        {
            if (success)
            {
                // On success the reason is replaced so the toast shows the success text, and the
                // form is cleared.
                reson = "提交成功";
                name.text = "";
                tel.text = "";
                email.text = "";
                message.text = "";
            }
            PublicFunction.Toast(reson);
            feedbackCommitBtn.interactable = true;
        });
    }

    //page1
    public void nichengClick()
    {
        // The four profile buttons share this panel. Each sets the title string that page2Submit
        // compares against, so the titles here and in page2Submit must stay identical.
        PublicFunction.SceneInAni(ziliaoSecondPage.GetComponent<RectTransform>());

        ziliaoSecondPage.SetActive(true);
        ziliao2Title.text = "昵称";
        checkGroup.SetActive(false);
        xueliCheckGroup.SetActive(false);
        ziliao2Input.gameObject.SetActive(true);
        datePicker.SetActive(false);

        page2SubmitBtn.SetActive(false);

    }
    public void xingbieClick()
    {
        PublicFunction.SceneInAni(ziliaoSecondPage.GetComponent<RectTransform>());

        ziliaoSecondPage.SetActive(true);
        ziliao2Title.text = "性别";
        checkGroup.SetActive(true);
        xueliCheckGroup.SetActive(false);
        ziliao2Input.gameObject.SetActive(false);
        datePicker.SetActive(false);
        page2SubmitBtn.SetActive(true);
        Toggle[] tgs = checkGroup.GetComponentsInChildren<Toggle>();
        // Pre-selects the toggle that matches the current label: toggle 0 for the first label,
        // toggle 1 for the second. An unset label selects neither.
        if (xingbieText.text == "男")
        {
            tgs[0].isOn = true;
        }
        else if (xingbieText.text == "女")
        {
            tgs[1].isOn = true;
        }

    }
    /// <summary>
    /// Also clears the nickname input, so the next opening starts empty.
    /// </summary>
    public void SecondPageBack()
    {
        ziliaoSecondPage.SetActive(false);
        ziliao2Input.text = "";
    }


    public void page2Submit()
    {
        // An empty nickname sends nothing. Only the field being edited is filled in the request;
        // the others go as empty strings and null.
        if (ziliao2Title.text == "昵称" && !string.IsNullOrEmpty(ziliao2Input.text))
        {
            UserWebRequestModel.submitUserInfo(ziliao2Input.text, "", "", "", null, (bool success, object result, string reson) =>
            {
                if (success)
                {
                    nichengText.text = ziliao2Input.text;
                    SecondPageBack();
                    PublicFunction.Toast("修改成功");
                }
                else
                {
                    PublicFunction.Toast(reson);
                }
            });
        }
        else if (ziliao2Title.text == "性别")
        {
            Toggle[] tgs = checkGroup.GetComponentsInChildren<Toggle>();
            string xingbie;
            // Any state other than toggle 0 being on sends "20". The callback maps the code back
            // to its label: "10" gives the first label and "20" the second.
            xingbie = tgs[0].isOn ? "10" : "20";

            UserWebRequestModel.submitUserInfo("", xingbie, "", "", null, (bool success, object result, string reson) =>
            {
                if (success)
                {
                    if (xingbie == "10")
                    {
                        xingbie = "男";
                    }
                    if (xingbie == "20")
                    {
                        xingbie = "女";
                    }
                    xingbieText.text = xingbie;
                    SecondPageBack();
                    PublicFunction.Toast("修改成功");
                }
                else
                {
                    PublicFunction.Toast(reson);
                }
            });
        }
        else if (ziliao2Title.text == "学历")
        {
            // The toggles' child order must match these parallel arrays. If the first toggle found
            // on is at index 2, "30" is sent and the third label is shown. Only that first checked
            // toggle is sent, and none checked sends nothing.
            string[] xueliValArr = { "10", "20", "30", "40", "90" };
            string[] xueliArr = { "幼儿园", "小学", "初中", "高中", "其他" };
            Toggle[] tgs = xueliCheckGroup.GetComponentsInChildren<Toggle>();
            for (int i = 0; i < tgs.Length; i++)
            {
                if (tgs[i].isOn)
                {
                    string xueliVal = xueliValArr[i];
                    string check = xueliArr[i];
                    UserWebRequestModel.submitUserInfo("", "", xueliVal, "", null, (bool success, object result, string reson) =>
                    {
                        if (success)
                        {
                            xueliText.text = check;
                            SecondPageBack();
                            PublicFunction.Toast("修改成功");
                        }
                        else
                        {
                            PublicFunction.Toast(reson);
                        }
                    });
                    break;
                }
            }
        }
        else if (ziliao2Title.text == "生日" && selectDate != null)
        {
            // selectDate stays null until a day is clicked after birthdayClick, so submitting
            // without a pick sends nothing. On success the label takes the display form stored
            // with that pick.
            UserWebRequestModel.submitUserInfo("", "", "", selectDate, null, (bool success, object result, string reson) =>
            {
                if (success)
                {
                    shengriText.text = selectDateFormat;
                    SecondPageBack();
                    PublicFunction.Toast("修改成功");
                }
                else
                {
                    PublicFunction.Toast(reson);
                }
            });
        }
    }
    public void xueliClick()
    {
        PublicFunction.SceneInAni(ziliaoSecondPage.GetComponent<RectTransform>());

        ziliaoSecondPage.SetActive(true);
        ziliao2Title.text = "学历";
        checkGroup.SetActive(false);
        ziliao2Input.gameObject.SetActive(false);
        xueliCheckGroup.SetActive(true);
        datePicker.SetActive(false);
        page2SubmitBtn.SetActive(true);
    }
    public void birthdayClick()
    {
        PublicFunction.SceneInAni(ziliaoSecondPage.GetComponent<RectTransform>());

        ziliaoSecondPage.SetActive(true);
        ziliao2Title.text = "生日";
        checkGroup.SetActive(false);
        ziliao2Input.gameObject.SetActive(false);
        xueliCheckGroup.SetActive(false);
        datePicker.SetActive(true);
        // Clears any earlier pick so an old date cannot be submitted from this opening.
        selectDate = null;
        page2SubmitBtn.SetActive(true);

    }

    void queryCoinValue()
    {
        UserWebRequestModel.getUserInfo((bool success, object result, string reson) =>
        {
            if (success)
            {
                UserInfoBean res = (UserInfoBean)result;
                mUserData = res;
                notifyCoinAndHuiyuanState(res);
            }
        });
    }

    /// <summary>
    /// On iPhone the profile is fetched at once; elsewhere it is fetched after 2 seconds. Invoke
    /// finds queryCoinValue by its name string, so renaming the method breaks the delayed refresh.
    /// </summary>
    public void PaySuccessRefresh(bool success)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            queryCoinValue();
        }
        else
        {
            Invoke("queryCoinValue", 2f);
        }
    }

    public void toPurchasePage()
    {
        Application.LoadLevelAdditiveAsync("ChargePage");
    }


    public void saveQRcode()
    {
        save1105QRCode("gongzhonghao", "am1105QRCode");
    }

    public void save1105QRCode(string resourceName, string saveFileName)
    {
        //利用Resources API加载
        var img = (Texture2D)Resources.Load(resourceName, typeof(Texture2D));

        // The path climbs four directories up from persistentDataPath and then into DCIM. The
        // directory is created if absent, and an existing file is overwritten.
        string picPath = "/../../../../DCIM/" + saveFileName + ".jpg";
        string path = Application.persistentDataPath + picPath;
        System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));

        // EncodeToJPG needs the texture to be readable, which depends on its import settings.
        byte[] bytes = img.EncodeToJPG();
        //覆盖写，则文件存在就覆盖，不存在则创建
        System.IO.File.WriteAllBytes(path, bytes);

        // The success toast is shown as soon as the coroutine starts, not when it finishes.
        StartCoroutine(ScreenshotManager.SaveExisting(path, false));
        PublicFunction.Toast("保存成功，请在相册中查看。");

    }
    public void changeHeadImage()
    {
        // Opens the chooser only when it is closed, and copies the current head image into its
        // preview.
        if (!headImgFromChose.activeSelf)
        {
            headImgFromChose.SetActive(true);
            headImgFromChoseImg.sprite = trueImg.sprite;
        }
    }
    public void takephoto()
    {
        // On platforms other than Android and iPhone nothing is launched, but the chooser still
        // closes. openGallery follows the same pattern.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.GetInstance().takePhoto();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _GetPhotoControl(0);
        }
        headImgFromChose.SetActive(false);
    }

    public void openGallery()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.GetInstance().openGallery();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _GetPhotoControl(1);
        }
        headImgFromChose.SetActive(false);
    }

    public void toResourseItemView(bool to)
    {
        // true hides every canvas in canvasSet, and false shows them all again.
        foreach (var x in canvasSet)
        {
            x.SetActive(to ? false : true);
        }

    }

    /// <summary>
    /// Passes the scanned result straight to memberController.
    /// </summary>
    void memberScancodeBack(string result)
    {
        memberController.ScancodeBack(result);
    }
}
