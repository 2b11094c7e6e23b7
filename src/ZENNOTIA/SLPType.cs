/*
 * Pages take values 0 to 2; 类型1 to 类型3 take 3 to 5.
 */
namespace ZENNOTIA
{
    // 水罗盘页面与类型
    public enum SLPType
    {
        初始页面,
        类型页面,
        制作方法,
        类型1,
        类型2,
        类型3,
    }
}
