namespace DRASALOR.Manager
{
    /// <summary>
    /// 机械效率滑轮展示面板消息ID: opened/closed, as the show panels send 6016/6017.
    /// </summary>
    public static class MC
    {
        public const ushort physics_mecha_pully_ShowOpenSuccess = 6016;
        public const ushort physics_mecha_pully_ShowCloseSuccess = 6017;
    }
}
