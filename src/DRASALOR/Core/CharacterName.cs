namespace DRASALOR.Core
{
    /// <summary>
    /// 角色名：ToString() is the GameObject name the character registers under in CharacterMgr
    /// </summary>
    public enum CharacterName
    {
        Character,
    }
}
