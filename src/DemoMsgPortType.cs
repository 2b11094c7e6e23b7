/// <summary>
/// 消息端口 (TestStoneDensity): the same id as the literal 3008 (page text / progress) the other lessons send
/// </summary>
public static class DemoMsgPortType
{
    public const ushort ProgressChange = 3008;
}
