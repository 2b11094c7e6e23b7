namespace DRASALOR.Legacy
{
    /// <summary>
    /// 角色名：ToString() is the character GameObject's name in LegacyCharacterMgr
    /// </summary>
    public enum LegacyCharacterName
    {
        Character,
    }
}
