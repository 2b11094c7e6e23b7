/// <summary>
/// One coin price option, holding an id, a name, an integer price and an OS type code.
/// </summary>
public class CoinInfo
{
	public int id;
	public string name;
	public int price;
    public int osType;
}
