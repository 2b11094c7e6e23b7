/// <summary>
/// Holds a remaining time, a product id and a device id, all kept as strings.
/// </summary>
public class JiGouBean
{

    public string lefttime;

    public string proid;

    public string deviceID;
}
