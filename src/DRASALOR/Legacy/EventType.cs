namespace DRASALOR.Legacy
{
    /// <summary>
    /// 标签消息ID (LegacyTagItem); declared here so it wins over UnityEngine.EventType. The values
    /// are the literal ids Core/TagItem sends.
    /// </summary>
    public enum EventType : ushort
    {
        RotateAngle = 6005,
        TargetNotInScreen = 6006,
        DownDirOver = 6007,
        RotateDownDirAngle = 6008,
    }
}
