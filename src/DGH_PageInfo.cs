/// <summary>
/// 一个页面的文案：顶部标题、底部提示、中间描述，每个子页一条
/// </summary>
public class DGH_PageInfo
{
    /// <summary>
    /// Used as the dictionary key in SC_DataInfo, so it must be unique there.
    /// </summary>
    public string PageName;
    public string[] TopStr;
    public string[] tipsStr;
    public string[] mainStr;
}
