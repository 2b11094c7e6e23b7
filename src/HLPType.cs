/// <summary>
/// HLPMainUI 的页面与模型类型
/// </summary>
public enum HLPType
{
    初始页面,
    类型页面,
    制作方法,
    类型1,
    类型2,
    类型3
}
