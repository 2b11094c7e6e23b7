/// <summary>
/// Response wrapper with a status and message; its data is left untyped as object.
/// </summary>
public class JsonRegistResult
{

    public string status;
    public string msg;
    public object data;
}
