/*
 * Response wrapper with a status and message; its data is a list of zhuTiBean entries.
 */
using System.Collections.Generic;
using UnityEngine;
public class JsonZhuTiListResult
{
    public string status;
    public string msg;
    public List< zhuTiBean> data;
}
