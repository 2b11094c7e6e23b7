namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// 课程名：index of a lesson in LegacyMsgId.GetDetailMsgId
    /// </summary>
    public enum LessonName
    {
        SoundswapMachineGunOperate,
    }
}
