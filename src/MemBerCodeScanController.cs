/*
 * Overlays a QR scan scene on the app. On start it hides the main page, the user center and every
 * ItemScene-tagged canvas, then waits for the decoder's scan event. When that event fires, back()
 * restores those views, sends the result to the two manager objects by message and unloads the
 * scene. The subscription made in Start is removed in OnDestroy, so the handler cannot fire on a
 * destroyed controller.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MemBerCodeScanController : MonoBehaviour
{
    public QRCodeDecodeController qrcodecontroller;

    private GameObject uc;
    private GameObject ic;

    private UserCenterController settingPage;
    private MainPageController firstPage;

    // Use this for initialization
    void Start()
    {
        qrcodecontroller.onQRScanFinished += onScanFinished;
        // Kept for back(), which forwards the scan result to whichever of these objects exists; a
        // missing one is skipped.
        uc = GameObject.Find("userCenterManager");
        ic = GameObject.Find("ItemSceneManager");
        GameObject fc = GameObject.Find("FirstSceneManager");
        if (fc != null)
        {
            firstPage = fc.GetComponent<MainPageController>();
        }

        GameObject userCenter = GameObject.Find("userCenterManager");
        if (userCenter != null)
        {
            settingPage = userCenter.GetComponent<UserCenterController>();
        }
        if (firstPage != null)
        {
            firstPage.toResourseItemView(true);

        }

        var goList = GameObject.FindGameObjectsWithTag("ItemScene");
        foreach (var go in goList)
        {
            go.GetComponent<ItemSceneController>().mainCanvas.SetActive(false);
        }

        if (settingPage != null)
        {
            settingPage.toResourseItemView(true);
        }
    }

    void OnDestroy()
    {
        qrcodecontroller.onQRScanFinished -= onScanFinished;
    }
    public void back()
    {
        if (firstPage != null)
        {
            firstPage.toResourseItemView(false);
        }
        if (settingPage != null)
        {
            settingPage.toResourseItemView(false);

        }

        var goList = GameObject.FindGameObjectsWithTag("ItemScene");
        foreach (var go in goList)
        {
            go.GetComponent<ItemSceneController>().mainCanvas.SetActive(true);
        }

        if (uc != null)
        {
            // DontRequireReceiver lets an object without a memberScancodeBack method ignore the
            // message instead of logging an error; if back runs before any scan, the empty string
            // is sent.
            uc.SendMessage("memberScancodeBack",scanResult, SendMessageOptions.DontRequireReceiver);
        }

        if (ic != null)
        {
            ic.SendMessage("memberScancodeBack", scanResult, SendMessageOptions.DontRequireReceiver);
        }
        qrcodecontroller.StopWork();
        SceneManager.UnloadScene("MemberCodeScanScene");
    }

    string  scanResult = "";

    void onScanFinished(string str)
    {
        PublicFunction.Toast("扫描成功");
        // Stored before back() because back reads this field when it sends the result.
        scanResult = str;
        back();
    }

}
