namespace DRASALOR.Core
{
    /// <summary>
    /// 音效名：ToString() is the clip name looked up in AudioMgr.audioClip
    /// </summary>
    public enum AudioClipName
    {
        CLIP_UI60_COMMON,
    }
}
