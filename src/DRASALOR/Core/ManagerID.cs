namespace DRASALOR.Core
{
    /// <summary>
    /// 管理器ID：each manager owns a block of 3000 message ids starting at its value
    /// </summary>
    public enum ManagerID : ushort
    {
        AppMgr = 0,
        UIMgr = 3000,
        CharacterMgr = 6000,
    }
}
