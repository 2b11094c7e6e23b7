namespace DRASALOR.App
{
    /// <summary>
    /// 燃料热值课程消息ID: the design result (MsgParam&lt;int, float, bool&gt;) reaches the lesson on the
    /// first operate id, 6078.
    /// </summary>
    public enum MsgEvent : ushort
    {
        热值设计 = 6078,
    }
}
