/*
 * Checks each decoded QR string: it must contain bookId and productId, and its bookId must equal
 * the current resource id before its query string is sent to the server. On success, the
 * platform's file URL and the item go into static fields, scanning stops and LoadingScene loads.
 * Failures show the dialog with a contact message, or toast the reason and reset the scanner so it
 * can read again. The back button stops scanning and returns to ARLibResourceOpen with its close
 * flag set.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TushuQRcodeController : MonoBehaviour
{

    public QRCodeDecodeController qrcodecontroller;
    public Button backBtn;
    public GameObject dig;
    public GameObject progress;
    public Text digText;

    void Start()
    {
        qrcodecontroller.onQRScanFinished += onScanFinished;
        backBtn.onClick.AddListener(back);

    }
    /// <summary>
    /// Removes the handler added in Start so the scanner no longer calls into this destroyed
    /// object.
    /// </summary>
    private void OnDestroy()
    {
        qrcodecontroller.onQRScanFinished -= onScanFinished;
    }

    void onScanFinished(string str)
    {
        if (str.Contains("bookId") && str.Contains("productId"))
        {
            // Parsing traced: "a?bookId=12&productId=3" splits on '?' into para2
            // "bookId=12&productId=3", then on '&' into "bookId=12" and "productId=3". The first
            // piece containing bookId gives "12".
            string[] strArr = str.Split('?');
            string para2 = strArr[1];
            string[] strArr2 = para2.Split('&');
            string bookid = "";
            foreach (string a in strArr2)
            {
                if (a.Contains("bookId"))
                {
                    bookid = a.Split('=')[1];
                    break;
                }
            }
            // Appending "" turns the resource id into a string so it can be compared with the
            // parsed text. A different id shows the mismatch dialog and returns without a request.
            if (bookid != DeviceIdGetUtils.getResourceId11() + "")
            {
                dig.SetActive(true);
                digText.text = "二维码与图书不匹配，请确认选择的图书是否与当前图书一致。";
                return;
            }

            dig.SetActive(false);
            progress.SetActive(true);
            // The whole query string is sent, not only the bookId. The progress indicator is
            // hidden first in the callback on both outcomes.
            ZhiShiWebRequestModel.tushuBResourceget(para2, (bool success, object result, string reson) =>
            {
                progress.SetActive(false);
                if (success)
                {
                    ZhiShiItemBean itemdata = (ZhiShiItemBean)result;
                    string url;
                    if (PublicFunction.getPlatform() == "android")
                    {
                        url = itemdata.resourcefileAndroid;
                    }
                    else
                    {
                        url = itemdata.resourcefileIos;
                    }
                    // An item with no file for this platform is reported, and the scanner is reset
                    // so another code can be read.
                    if(string.IsNullOrEmpty(url))
                    {
                        qrcodecontroller.Reset();
                        PublicFunction.Toast("没有找到对应的资源");
                        return;
                    }

                    // These statics hand the URL and item to the next scene, so they are set
                    // before scanning stops and the scene loads.
                    LoadingScreen.url = url;
                    OpenItemAction.mData = itemdata;
                    qrcodecontroller.StopWork();
                    SceneManager.LoadScene("LoadingScene");
                }
                else
                {
                    // A failure with a JSON payload carries a contact name and phone, and a
                    // missing field stays empty in the message. The reason text picks between the
                    // expired message and the used-up message.
                    if(result!=null)
                    {
                        JSONObject js = (JSONObject)result;
                        string name = "", phone = "";
                        if(js.HasField("name"))
                        {
                            name = js["name"].str;
                        }
                        if(js.HasField("phone"))
                        {
                            phone = js["phone"].str;
                        }
                        dig.SetActive(true);
                        if (reson.Contains("授权期限"))
                        {
                            digText.text = string.Format("图书授权已过期，请联系{0}，\n联系电话:{1}", name, phone);
                        }
                        else
                        {
                            digText.text = string.Format("图书授权次数已用完，请联系{0}，\n联系电话:{1}", name, phone);
                        }

                    }
                    else
                    {
                        // Without a payload, the reason is toasted and scanning resumes.
                        PublicFunction.Toast(reson);
                        qrcodecontroller.Reset();
                    }
                }
            });
        }
        else
        {
            dig.SetActive(true);
            digText.text = "二维码与图书不匹配，请确认选择的图书是否与当前图书一致。";
        }
    }

    void back()
    {
        close();
    }

    /// <summary>
    /// Shared exit path: it stops the scanner, sets ARLibResourceOpen.needClose, then loads that
    /// scene asynchronously.
    /// </summary>
    void close()
    {
        qrcodecontroller.StopWork();
        ARLibOpenResource.needClose = true;
        SceneManager.LoadSceneAsync("ARLibResourceOpen");
    }
}
