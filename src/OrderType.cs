/// <summary>
/// Kind of an order, set by the OrderBean parse method that read it: product, membership, coins.
/// </summary>
public enum OrderType
{
    chanpin,
    huiyuan,
    kexuebi
}
