/// <summary>
/// Generic response wrapper holding a status, a message and an untyped data payload.
/// </summary>
public class JsonResultBean
{
    public string status;
    public string msg;
    public object data;
}
