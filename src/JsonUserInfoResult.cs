/*
 * Response wrapper carrying a UserInfoBean as data, with a status and message.
 */
using UnityEngine;
public class JsonUserInfoResult
{
    public string status;
    public string msg;
    public UserInfoBean data;
}
