/// <summary>
/// Card of a product borrowed from an institution, in the institution page's rows: drawn as
/// ResourceItem draws it, a tap opens the item as a borrowed one (return button, no price).
/// </summary>
public class JiGouResourceItem : ResourceItem
{
    public new void init()
    {
        btn.onClick.AddListener(() =>
        {
            PublicFunction.toLoadItemScene(data, false, "");
        });
    }
}
