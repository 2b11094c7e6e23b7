namespace DRASALOR.Legacy
{
    /// <summary>
    /// 管理器ID：each manager owns a block of 3000 message ids starting at its value
    /// </summary>
    public enum LegacyManagerID : ushort
    {
        UIMgr = 3000,
        CharactorMgr = 6000,
        SceneMgr = 9000,
        ModelMgr = 12000,
        AudioMgr = 15000,
        RoleMgr = 18000,
    }
}
