/*
 * Response wrapper holding a status, a message and a ZhiShiListBean; unlike the other wrappers, it
 * derives from MonoBehaviour.
 */
using UnityEngine;

public class JsonZhiShiListResult : MonoBehaviour
{
    public string status;
    public string msg;
    public ZhiShiListBean data;
}
