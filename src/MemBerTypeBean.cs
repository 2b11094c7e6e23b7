/// <summary>
/// One membership type, holding a name, a numeric type id and its Android price.
/// </summary>
public class MemBerTypeBean
{
    public string name;
    public int typeId;
    public int androidPrice;
}
