namespace DRASALOR.Legacy
{
    /// <summary>
    /// 消息ID of the path animations and drag items; the values are the literal ids their Core
    /// twins send (MeshAnim 6005/6006/6009, DragItemByRay 3018/6038)
    /// </summary>
    public enum LegacyGameMsgID : ushort
    {
        DragItemOnComplete = 3018,
        PlayMeshAnimAngleResp = 6005,
        PlayMeshAnimOutScreenResp = 6006,
        PlayMeshAnimAngleList3O = 6009,
        MatchSuccessResp = 6038,
    }
}
