/// <summary>
/// One scene resource of a book, with separate resource files for Android, iOS and PC.
/// </summary>
public class BookSceneBean
{
    public int id;
    public int bookid;
    public string productname;
    public string resourcefileAndroid;
    public string resourcefileIos;
    public string resourcefilePc;
}
