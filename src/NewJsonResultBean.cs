using LitJson;

/// <summary>
/// Response wrapper of the current web API: code 200 means success, message is the server's text
/// and content the payload (object, array or value), which callers read again through JSONObject
/// when they need it.
/// </summary>
public class NewJsonResultBean
{
    public int code;
    public string message;
    public JsonData content;
}
