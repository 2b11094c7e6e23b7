/// <summary>
/// One sale entry of a book, holding its key, site name and purchase URL.
/// </summary>
public class BookSaleInfoBean
{
    public int id;
    public int bookid;

    public object salekey;
    public string webname;
    public string saleurl;
}
