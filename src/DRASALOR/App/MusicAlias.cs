namespace DRASALOR.App
{
    /// <summary>
    /// 音效名：each value is the clip name played on the other channel.
    /// </summary>
    public static class MusicAlias
    {
        public const string PhysicsShowPanelOpen = "PhysicsShowPanelOpen";
        public const string PhysicsShowPanelClose = "PhysicsShowPanelClose";
    }
}
