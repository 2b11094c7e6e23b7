/*
 * Response wrapper whose data is a list of ZhiShiItemBean entries, with a status and message.
 */
using System.Collections.Generic;
using UnityEngine;

public class JsonHistoryBean
{
    public string status;
    public string msg;
    public List< ZhiShiItemBean> data;
}
