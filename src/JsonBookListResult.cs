/// <summary>
/// Response wrapper that puts status and message strings around one page of book results.
/// </summary>
public class JsonBookListResult
{
    public string status;
    public string msg;
    public BookResultBean data;
}
