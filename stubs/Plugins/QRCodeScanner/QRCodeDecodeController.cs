// Stand-in for the QR scanner asset's QRCodeDecodeController and its QRCode and QRCodeScan
// namespaces (plugin stand-in): there is no camera, so nothing is scanned. A test gives a scan
// result with ScanFinished(text), which raises onQRScanFinished as the real controller does when a
// frame decodes: only while working (Start or StartWork to StopWork) and once until Reset.
// DecodeByStaticPic really decodes a texture's pixels with ZXing.Net.
using System.Collections.Generic;
using UnityEngine;
using ZXing;

public class QRCodeDecodeController : MonoBehaviour
{
    public delegate void QRScanFinished(string str);

    public event QRScanFinished onQRScanFinished;

    bool isWorking;
    bool decoded;

    void Start()
    {
        StartWork();
    }

    public void StartWork()
    {
        isWorking = true;
        decoded = false;
    }

    public void StopWork()
    {
        isWorking = false;
    }

    public void Reset()
    {
        decoded = false;
    }

    public bool ScanFinished(string text)
    {
        if (!isWorking || decoded)
        {
            return false;
        }
        decoded = true;
        onQRScanFinished?.Invoke(text);
        return true;
    }

    public static string DecodeByStaticPic(Texture2D tex)
    {
        if (tex == null)
        {
            return "";
        }
        int w = tex.width, h = tex.height;
        var bytes = new byte[w * h * 4];
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                Color32 c = tex.GetPixel(x, h - 1 - y);
                int i = (y * w + x) * 4;
                bytes[i] = c.r;
                bytes[i + 1] = c.g;
                bytes[i + 2] = c.b;
                bytes[i + 3] = c.a;
            }
        }
        var reader = new BarcodeReaderGeneric();
        reader.Options.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE };
        reader.Options.TryHarder = true;
        Result result = reader.Decode(new RGBLuminanceSource(bytes, w, h, RGBLuminanceSource.BitmapFormat.RGBA32));
        return result != null ? result.Text : "";
    }
}

namespace QRCode
{
    internal static class NamespaceMarker
    {
    }
}

namespace QRCodeScan
{
    internal static class NamespaceMarker
    {
    }
}
