/// <summary>
/// Kind of an order, set by the OrderBean parse method that read it: product, membership, coins;
/// vip is the membership kind the order list also checks for.
/// </summary>
public enum OrderType
{
    chanpin,
    huiyuan,
    kexuebi,
    vip
}
