/*
 * Result of a scan, holding a success flag, a ZhiShiItemBean payload and a reason text.
 */
using UnityEngine;

public class JiGouScanResult
{
    public bool result;
    public ZhiShiItemBean data;
    public string reason;
}
