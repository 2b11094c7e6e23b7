public class ProductType
{
	//购买类型
	public static string product = "1";//实物产品//apppay接口携带
	public static string theme = "2";//专题//apppay接口携带
	public static string book = "3";//图书//apppay接口携带
}
