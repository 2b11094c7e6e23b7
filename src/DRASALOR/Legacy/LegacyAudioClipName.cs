namespace DRASALOR.Legacy
{
    /// <summary>
    /// 音效名：ToString() is the clip's asset name in LegacyAudioMgr
    /// </summary>
    public enum LegacyAudioClipName
    {
        GuideVoice35,
        GuideVoice36,
        GuideVoice37,
        SB05_D01_变形,
        SB05_D02_打击,
        SB36_D14_滑动,
        SB36_D16_旋转,
        SimpleClick,
        惯性分离,
        推入轨道舱,
        放回舱口,
        滑行,
        调姿动作开始,
        起飞,
        过场1,
    }
}
