/*
 * Holds the fields of a WeChat Pay order response, such as prepay_id.
 */
using UnityEngine;

public class WeiXinOrderBean {

    public string return_code;
    public string return_msg;
    public string prepay_id;
    public string nonce_str;
    public string sign;

}
