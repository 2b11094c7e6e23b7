namespace DRASALOR.EVVETO
{
    /// <summary>
    /// 认识电流展示面板消息ID: closed/opened, as the show panels send 6017/6016.
    /// </summary>
    public enum EMsg : ushort
    {
        ShowHide = 6017,
        ShowShow = 6016,
    }
}
