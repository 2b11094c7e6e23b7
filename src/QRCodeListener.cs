/*
 * Subscribes onScanFinished to the assigned controller's onQRScanFinished event in Start, so each
 * finished scan hands its string to that method.
 */
using UnityEngine;

public class QRCodeListener : MonoBehaviour
{

    public QRCodeDecodeController qrcodecontroller;
    void Start()
    {
        qrcodecontroller.onQRScanFinished += new QRCodeDecodeController.QRScanFinished(onScanFinished);

    }
    void onScanFinished(string str)
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
}
