/// <summary>
/// Card of a product borrowed from an institution: the same card as ResourceItem, in the
/// institution page's rows.
/// </summary>
public class JiGouResourceItem : ResourceItem
{
}
