namespace DRASALOR.EVVETO
{
    /// <summary>
    /// 测电阻课程消息ID: the page text switch of the main panel (MsgParam<BtnState, int>, 3008).
    /// </summary>
    public enum MyEventECourse : ushort
    {
        MeasConcept = 3008,
    }
}
